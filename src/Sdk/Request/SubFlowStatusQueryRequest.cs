/*
 * Queries sub-flow status through SettNodeFuncTransferRequest with the real function id 300904. It
 * sends the same three fields as RealSubFlowInfoQueryRequest, flow_id, flow_name and
 * sett_batch_no, but with a different function id, and types its reply as
 * SubFlowStatusQueryResponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class SubFlowStatusQueryRequest : SettNodeFuncTransferRequest<SubFlowStatusQueryResponse>
    {
        /// <summary>
        /// Sent as the integer sett_batch_no, after the flow fields; 0 when unset.
        /// </summary>
        public int BatchNo { get; set; }
        //清算流程号
        public string FlowId { get; set; }
        //清算流程名称
        public string FlowName { get; set; }

        public override int RealFuncId
        {
            get
            {
                return 300904;
            }
        }

        public override string RealFuncName
        {
            get
            {
                return "清算子流程状态查询";
            }
        }

        protected override void AddFuncParams(IT2Packer packer)
        {
            packer.AddField("flow_id",T2Type.S, this.FlowId);
            packer.AddField("flow_name",T2Type.S, this.FlowName);
            packer.AddField("sett_batch_no", T2Type.I, this.BatchNo);
        }

        public override string ToString()
        {
            // Covers MenuId, FlowId and FlowName; BatchNo is not included.
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append("{");
            stringBuilder.Append("\"MenuId\":\"" + this.MenuId + "\"");
            stringBuilder.Append("\"FlowId\":\"" + this.FlowId + "\"");
            stringBuilder.Append("\"FlowName\":\"" + this.FlowName + "\"");
            stringBuilder.Append("}");
            return stringBuilder.ToString();
        }
    }
}
