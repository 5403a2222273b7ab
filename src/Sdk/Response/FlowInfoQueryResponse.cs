/*
 * Reads the main settlement flow's execution state (ordinal, status, finish flag, progress) from
 * the server's answer into one FlowInfo.
 */
using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    /// <summary>
    /// 交收主流程执行信息
    /// </summary>
    public class FlowInfoQueryResponse : IResponse
    {
        public FlowInfoQueryResponse()
        {
            // Created here so Parser can assign fields directly; when the answer has no rows
            // Parser is never called, and FlowInfo stays this fresh instance, not null.
            FlowInfo = new FlowInfo();
        }

        public FlowInfo FlowInfo { get; private set; }

        public void Parser(object info)
        {
        }

        /// <summary>
        /// Each call overwrites every field, so only the last row is kept.
        /// </summary>
        public void Parser(IT2UnPacker unpacker)
        {
            FlowInfo.Ordinal = unpacker.GetInt("ordinal");
            FlowInfo.FlowStatus = unpacker.GetChar("flow_status", '0');
            FlowInfo.IsFinished = unpacker.GetChar("is_finished", '0');
            FlowInfo.FlowProgress = unpacker.GetDouble("flow_progress");
        }
    }
}
