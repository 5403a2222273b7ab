// Stand-in for the settlement server: a plain in-process server, not a settlement system. It
// unpacks each request, unwraps the transfer function 300915 (RealFuncId, RealFuncParam), and
// answers from the rows it holds for the function id (loaded from a data file, or given by a
// test), or with an error for a function it has no rows for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;

namespace SettlementServerStub
{
    /// <summary>A request as the server received it: the function id and every field, inner fields included.</summary>
    public class ServerRequest
    {
        public int FunctionNo { get; set; }
        public Dictionary<string, object> Fields { get; set; }
    }

    public class SettleServer
    {
        /// <summary>The transfer function that wraps a real function call.</summary>
        public const int TransferFunction = 300915;

        /// <summary>A row key with this prefix is a condition on the request field of that name, not a column.</summary>
        public const string MatchPrefix = "@";

        private readonly object sync = new object();
        private readonly Dictionary<int, List<Dictionary<string, object>>> rows = new Dictionary<int, List<Dictionary<string, object>>>();
        private readonly Dictionary<int, string> errors = new Dictionary<int, string>();

        public List<ServerRequest> Received { get; } = new List<ServerRequest>();

        /// <summary>Sets the rows answered for a function (an empty set answers no rows).</summary>
        public void Rows(int functionNo, params Dictionary<string, object>[] data)
        {
            lock (sync)
            {
                errors.Remove(functionNo);
                rows[functionNo] = data.ToList();
            }
        }

        /// <summary>Makes the function answer an error with this message.</summary>
        public void Fail(int functionNo, string message)
        {
            lock (sync) errors[functionNo] = message;
        }

        public void Clear()
        {
            lock (sync)
            {
                rows.Clear();
                errors.Clear();
                Received.Clear();
            }
        }

        /// <summary>Loads a data file: an object whose keys are function ids and whose values are arrays of rows.</summary>
        public void Load(string path)
        {
            foreach (var function in JObject.Parse(File.ReadAllText(path)).Properties())
            {
                Rows(int.Parse(function.Name), function.Value.Select(row => ((JObject)row).Properties()
                    .ToDictionary(p => p.Name, p => FromJson((JValue)p.Value))).ToArray());
            }
        }

        private static object FromJson(JValue value)
        {
            return value.Value is long l && l >= int.MinValue && l <= int.MaxValue ? (int)l : value.Value;
        }

        /// <summary>The transport: takes a request packet, returns the answer packet.</summary>
        public byte[] Handle(byte[] data)
        {
            var request = new T2UnPacker(data);
            var fields = request.Fields();
            int functionNo = request.GetInt(ApiHandler.FunctionField);
            if (functionNo == TransferFunction)
            {
                functionNo = request.GetInt("RealFuncId");
                foreach (var inner in new T2UnPacker(request.GetRaw("RealFuncParam")).Fields())
                    fields[inner.Key] = inner.Value;
            }
            List<Dictionary<string, object>> answer;
            string error;
            lock (sync)
            {
                Received.Add(new ServerRequest { FunctionNo = functionNo, Fields = fields });
                rows.TryGetValue(functionNo, out answer);
                if (!errors.TryGetValue(functionNo, out error) && answer == null)
                    error = $"功能号{functionNo}无应答数据";
            }
            if (error != null)
                return Pack(new[] { new Dictionary<string, object> { { ApiHandler.ErrorNoField, -1 }, { ApiHandler.ErrorInfoField, error } } });
            IEnumerable<Dictionary<string, object>> result = answer.Where(row => row.Where(c => c.Key.StartsWith(MatchPrefix))
                .All(c => fields.TryGetValue(c.Key.Substring(MatchPrefix.Length), out object v) && Equals(v, c.Value)));
            if (fields.TryGetValue("begin_index", out object begin) && fields.TryGetValue("row_count", out object count) && (int)count > 0)
                result = result.Skip((int)begin).Take((int)count);
            return Pack(result.Select(row => row.Where(c => !c.Key.StartsWith(MatchPrefix)).ToDictionary(c => c.Key, c => c.Value)));
        }

        private static byte[] Pack(IEnumerable<Dictionary<string, object>> answer)
        {
            using (var packer = new T2Packer())
            {
                packer.BeginPack();
                foreach (var row in answer)
                {
                    packer.NewRow();
                    foreach (var field in row)
                    {
                        switch (field.Value)
                        {
                            case int i: packer.AddField(field.Key, 'I', i); break;
                            case char c: packer.AddField(field.Key, 'C', c); break;
                            case double d: packer.AddField(field.Key, (sbyte)'D', d); break;
                            default: packer.AddField(field.Key, 'S', Convert.ToString(field.Value)); break;
                        }
                    }
                }
                packer.EndPack();
                return packer.PackerBuffer;
            }
        }
    }
}
