/*
 * Queries sub-flow information through function 315123. It derives from BusinessRequest, not from
 * SettNodeFuncTransferRequest. AddParams sends six fields, and the reply is typed as
 * SubFlowInfoQueryResponse. ToString shows only MenuId and FlowId.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using System.Linq;
using System.Text;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class SubFlowInfoQueryRequest : BusinessRequest<SubFlowInfoQueryResponse>
    {
        //清算流程号
        public string FlowId { get; set; }
        /// <summary>
        /// Sent under the field name sub_businflow_id.
        /// </summary>
        public string SubFlowId { get; set; }
        public int BatchNo { get; set; }
        public int InitDate { get; set; }

        public int ExecuteDate { get; set; }

        public int Ordinal { get; set; }
        public override int FunctionNo { get { return 315123; } }

        protected override void AddParams(IT2Packer packer)
        {
            // FlowId is written as busiflow_id, not as the flow_id used by the transfer-based flow
            // requests.
            packer.AddField("busiflow_id",T2Type.S, this.FlowId);
            packer.AddField("sub_businflow_id",T2Type.S, this.SubFlowId);
            packer.AddField("sett_batch_no",T2Type.I, this.BatchNo);
            packer.AddField("init_date", T2Type.I, this.InitDate);
            packer.AddField("execute_date", T2Type.I, this.ExecuteDate);
            // Ordinal is written last here, whereas SettSubStepStatusQueryRequest writes it first.
            packer.AddField("ordinal", T2Type.I, this.Ordinal);
        }

        public override string ToString()
        {
            StringBuilder resultStrBuider = new StringBuilder();
            resultStrBuider.Append("{");
            resultStrBuider.Append("\"MenuId\":\"" + this.MenuId + "\"");
            resultStrBuider.Append("\"FlowId\":\"" + this.FlowId + "\"");
            resultStrBuider.Append("}");
            return resultStrBuider.ToString();
        }
    }
}
