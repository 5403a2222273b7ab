/*
 * Asks function 300911 to check a clearing flow, given its id, name, start information and batch
 * number, and returns a CheckFlowResponse. Its properties and packing match FlowExecuteRequest,
 * which sends the same four values to 300900. The two classes differ only in function id, name and
 * response type.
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
    public class CheckFlowResquest : SettNodeFuncTransferRequest<CheckFlowResponse>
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

        public override int RealFuncId => 300911;
        public override string RealFuncName => "清算流程检查";

        /// <summary>
        /// BatchNo travels as the 'I' field sett_batch_no, and the other three values are 'S'
        /// fields, packed in the order shown.
        /// </summary>
        protected override void AddFuncParams(IT2Packer packer)
        {
            packer.AddField("flow_id", 'S', this.FlowId);
            packer.AddField("flow_name", 'S', this.FlowName);
            packer.AddField("flow_start_info", 'S', this.FlowStartInfo);
            packer.AddField("sett_batch_no", 'I', this.BatchNo);
        }

        /// <summary>
        /// The text covers MenuId and the three string properties. BatchNo goes into the packer but
        /// does not appear here.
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
