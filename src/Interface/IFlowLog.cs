/*
 * Describes flow log records, the log and sub-flow collection markers, and adjustable check
 * records. A log record carries its time, batch, flow and sub-flow ids and names, ordinal, level,
 * category, content and data. Every log field is settable so a reader can fill one in. IFlowLogs
 * is limited to IFlowLog types.
 */
using System;

namespace PELVORIO.Plugins.SettleDomain.Interface
{
    /// <summary>
    /// 流程日志
    /// </summary>
    public interface IFlowLog
    {
        string LogId { get; set; }

        DateTime LogTime { get; set; }

        int BatchNo { get; set; }

        string FlowId { get; set; }

        string FlowName { get; set; }

        string SubFlowId { get; set; }

        string SubFlowName { get; set; }

        int Ordinal { get; set; }

        int LogLevel { get; set; }

        int LogCategory { get; set; }

        string LogContent { get; set; }

        string LogData { get; set; }
    }

    /// <summary>
    /// 自定义日志
    /// </summary>
    public interface ICustomLog
    {
    }

    /// <summary>
    /// 流程日志集合
    /// </summary>
    public interface IFlowLogs<T> where T : IFlowLog
    {
    }

    /// <summary>
    /// 子流程集合
    /// </summary>
    public interface IFlowSubs
    {
    }

    /// <summary>
    /// 可调整的对账记录
    /// </summary>
    public interface ICheckAdjust
    {
        /// <summary>
        /// Read-only here, while the adjustment fields below can be set.
        /// </summary>
        bool IsChecked { get; }

        /// <summary>
        /// Nullable, so the flag has three states: true, false and null.
        /// </summary>
        bool? IsAdjust { get; set; }

        string AdjustInfo { get; set; }
    }
}
