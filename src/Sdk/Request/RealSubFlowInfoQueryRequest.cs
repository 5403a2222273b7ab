/*
 * Queries sub-flow information for a settlement flow, sent through SettNodeFuncTransferRequest
 * with the real function id 300903. AddFuncParams writes FlowId and FlowName as strings and
 * BatchNo as the integer sett_batch_no, and the reply is typed as RealSubFlowInfoQueryResponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class RealSubFlowInfoQueryRequest : SettNodeFuncTransferRequest<RealSubFlowInfoQueryResponse>
    {
        //清算流程号
        public string FlowId { get; set; }
        //清算流程名称
        public string FlowName { get; set; }
        /// <summary>
        /// Sent as the integer sett_batch_no; it goes out as 0 when the caller leaves it unset.
        /// </summary>
        public int BatchNo { get; set; }

        public override int RealFuncId
        {
            get
            {
                return 300903;
            }
        }

        public override string RealFuncName
        {
            get
            {
                return "清算子流程信息查询";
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
            // Covers MenuId, FlowId and FlowName only; BatchNo does not appear in this text.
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
