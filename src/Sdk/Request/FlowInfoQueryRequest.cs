/*
 * Queries clearing flow information through function 300902 by batch number, flow id and flow
 * name, and returns a FlowInfoQueryResponse. Unlike the execute and check requests, it sends no
 * start information, and the batch number is packed first.
 */
using System;
using System.Linq;
using System.Text;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using TORREBEX.WPF.Core.Com.Mgr;
using PELVORIO.Wpf.Core.Sdk;
using PELVORIO.Plugins.SettleDomain.Utils;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class FlowInfoQueryRequest : SettNodeFuncTransferRequest<FlowInfoQueryResponse>
    {
        /// <summary>
        /// 批次号
        /// </summary>
        public int BatchNo { get; set; }
        /// <summary>
        /// 流程编号
        /// </summary>
        public String FlowId { get; set; }
        /// <summary>
        /// 流程名称
        /// </summary>
        public String FlowName { get; set; }

        public override int RealFuncId => 300902;

        public override string RealFuncName => "清算流程信息查询";

        /// <summary>
        /// sett_batch_no is packed as an 'I' field ahead of the two 'S' fields. Unset strings reach
        /// the packer as null.
        /// </summary>
        protected override void AddFuncParams(IT2Packer packer)
        {
            packer.AddField("sett_batch_no", 'I', this.BatchNo);
            packer.AddField("flow_id", 'S', this.FlowId);
            packer.AddField("flow_name", 'S', this.FlowName);
        }

        /// <summary>
        /// Every packed value appears here, along with MenuId. With BatchNo 4 the text contains
        /// "BatchNo":"4".
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("{");
            builder.Append("\"MenuId\":\"" + MenuId + "\"");
            builder.Append("\"BatchNo\":\"" + BatchNo + "\"");
            builder.Append("\"FlowId\":\"" + FlowId + "\"");
            builder.Append("\"FlowName\":\"" + FlowName + "\"");
            builder.Append("}");

            return builder.ToString();
        }
    }
}
