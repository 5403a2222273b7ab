/*
 * Describes a task outcome as an error flag, error text and a read-only ErrorLevel. The generic
 * form adds a typed Result.
 */
namespace PELVORIO.Plugins.SettleDomain.Model
{
    /// <summary>
    /// 任务结果
    /// </summary>
    public interface ITaskResult
    {
        bool IsError { get; set; }

        string ErrorInfo { get; set; }

        /// <summary>
        /// Only a getter is declared, unlike IsError and ErrorInfo.
        /// </summary>
        ErrorLevel ErrorLevel { get; }
    }

    /// <summary>
    /// 带结果的任务结果
    /// </summary>
    public interface ITaskResult<T> : ITaskResult
    {
        T Result { get; set; }
    }

    /// <summary>
    /// 错误级别
    /// </summary>
    public enum ErrorLevel
    {
        Info,
        Warn,
        Error
    }
}
