/*
 * Starts a clearing flow through function 300900, sending its id, name, start information and
 * batch number, and receives a FlowExecuteResponse. It matches CheckFlowResquest field for field;
 * only the function id, the name and the response type differ.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using PELVORIO.Wpf.Core.Sdk;
using System;
using System.Text;
using PELVORIO.Plugins.SettleDomain.Utils;
using TORREBEX.WPF.Core.Com.Mgr;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class FlowExecuteRequest : SettNodeFuncTransferRequest<FlowExecuteResponse>
    {
        /// <summary>
        /// 流程编号
        /// </summary>
        public String FlowId { get; set; }
        /// <summary>
        /// 流程名称
        /// </summary>
        public String FlowName { get; set; }

        /// <summary>
        /// 流程启动信息
        /// </summary>
        public String FlowStartInfo { get; set; }

        /// <summary>
        /// 批次号
        /// </summary>
        public int BatchNo { get; set; }

        public override int RealFuncId => 300900;
        public override string RealFuncName => "清算流程执行";

        /// <summary>
        /// The three strings go as 'S' fields, and BatchNo goes as the 'I' field sett_batch_no, in
        /// the order shown.
        /// </summary>
        protected override void AddFuncParams(IT2Packer packer)
        {
            packer.AddField("flow_id", 'S', this.FlowId);
            packer.AddField("flow_name", 'S', this.FlowName);
            packer.AddField("flow_start_info", 'S', this.FlowStartInfo);
            packer.AddField("sett_batch_no", 'I', this.BatchNo);
        }

        /// <summary>
        /// Renders MenuId and the three strings as "Name":"value" pairs, with nulls shown as empty.
        /// BatchNo is packed but not shown.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("{");
            builder.Append("\"MenuId\":\"" + MenuId + "\"");
            builder.Append("\"FlowId\":\"" + FlowId + "\"");
            builder.Append("\"FlowName\":\"" + FlowName + "\"");
            builder.Append("\"FlowStartInfo\":\"" + FlowStartInfo + "\"");
            builder.Append("}");

            return builder.ToString();
        }
    }
}
