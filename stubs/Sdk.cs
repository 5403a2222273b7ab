// Stand-in for the host's API layer (PELVORIO.Wpf.Core.Sdk) and its work commands
// (PELVORIO.Wpf.Core.Threading): requests are packed, handed to a transport (the settlement
// server stand-in), and the answer is unpacked into the response, one Parser call a row.
using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using TORREBEX.Communication;

namespace PELVORIO.Wpf.Core.Sdk
{
    public interface IResponse
    {
        void Parser(object info);
        void Parser(IT2UnPacker unpacker);
    }

    public interface IRequest<T> where T : IResponse, new()
    {
        int FunctionNo { get; }
        void InitParams(IT2Packer packer);
    }

    /// <summary>An error answered by the server.</summary>
    public class ApiException : Exception
    {
        public ApiException(string message) : base(message)
        {
        }
    }

    public class ApiHandler
    {
        /// <summary>Field names of the packet's head and of an error answer.</summary>
        public const string FunctionField = "function_no";
        public const string ErrorNoField = "error_no";
        public const string ErrorInfoField = "error_info";

        private readonly Func<byte[], byte[]> transport;

        /// <param name="transport">sends a request packet and returns the answer packet</param>
        public ApiHandler(Func<byte[], byte[]> transport)
        {
            this.transport = transport;
        }

        public T Execute<T>(IRequest<T> request, uint timeout) where T : IResponse, new()
        {
            byte[] data;
            using (var packer = new T2Packer())
            {
                packer.BeginPack();
                packer.AddField(FunctionField, 'I', request.FunctionNo);
                request.InitParams(packer);
                packer.EndPack();
                data = packer.PackerBuffer;
            }
            // The transport runs on a thread of its own, so no call parks a pool thread waiting on another.
            byte[] answer = null;
            Exception error = null;
            var call = new Thread(() =>
            {
                try { answer = transport(data); }
                catch (Exception ex) { error = ex; }
            }) { IsBackground = true };
            call.Start();
            if (!call.Join(TimeSpan.FromMilliseconds(timeout)))
                throw new TimeoutException($"功能号{request.FunctionNo}调用超时");
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            var unpacker = new T2UnPacker(answer);
            int errorNo = unpacker.GetInt(ErrorNoField, 0);
            if (errorNo != 0)
                throw new ApiException(unpacker.GetStr(ErrorInfoField));
            var response = new T();
            while (!unpacker.IsEOF)
            {
                response.Parser(unpacker);
                unpacker.Next();
            }
            return response;
        }
    }
}

namespace PELVORIO.Wpf.Core.Threading
{
    public interface IWorkResult
    {
        bool IsError { get; }
        string ErrorMessage { get; }
        string ErrorPath { get; }
    }

    public interface IWorkResult<T> : IWorkResult
    {
        T Result { get; }
    }

    public interface IWorkCommand<TReq, TRes>
    {
        void ExecuteSync(TReq request, Action<IWorkResult<TRes>> callback);
    }

    public interface IWorkCommand<TReq>
    {
        void ExecuteSync(TReq request, Action<IWorkResult> callback);
    }

    public class WorkResult<T> : IWorkResult<T>
    {
        public bool IsError { get; set; }
        public string ErrorMessage { get; set; }
        public string ErrorPath { get; set; }
        public T Result { get; set; }

        /// <summary>Runs the call; an exception becomes IsError with its message and where it was thrown.</summary>
        internal static WorkResult<T> Run(Func<T> call)
        {
            try
            {
                return new WorkResult<T> { Result = call() };
            }
            catch (Exception ex)
            {
                var site = ex.TargetSite;
                return new WorkResult<T>
                {
                    IsError = true,
                    ErrorMessage = ex.Message,
                    ErrorPath = site == null ? "" : site.DeclaringType + "." + site.Name
                };
            }
        }
    }

    /// <summary>Runs the function on the caller's thread and calls back with its result.</summary>
    public class WorkCommand<TReq, TRes> : IWorkCommand<TReq, TRes>
    {
        private readonly Func<TReq, TRes> func;

        public WorkCommand(Func<TReq, TRes> func)
        {
            this.func = func;
        }

        public void ExecuteSync(TReq request, Action<IWorkResult<TRes>> callback)
        {
            callback?.Invoke(WorkResult<TRes>.Run(() => func(request)));
        }
    }

    public class WorkCommand<TReq> : IWorkCommand<TReq>
    {
        private readonly Action<TReq> action;

        public WorkCommand(Action<TReq> action)
        {
            this.action = action;
        }

        public void ExecuteSync(TReq request, Action<IWorkResult> callback)
        {
            callback?.Invoke(WorkResult<bool>.Run(() => { action(request); return true; }));
        }
    }
}
