/*
 * Result types for background queries: the non-generic class carries error state, and the generic
 * one adds a typed Result.
 */
namespace PELVORIO.Plugins.SettleDomain.Model
{
    public class TaskResult<T> : TaskResult,ITaskResult<T>
    {
        public T Result { get; set; }
    }

    public class TaskResult : ITaskResult
    {
        public bool IsError { get; set; }

        public int ReturnCode { get; set; }

        public string ErrorInfo { get; set; }

        public ErrorLevel ErrorLevel { get; set; } = ErrorLevel.Error;
    }
}
