/*
 * Queries sub-step status through function 315006. It takes the same flow, date and batch inputs
 * as SettStepStatusQueryRequest, plus an Ordinal. AddParams sends Ordinal first, then busiflow_id,
 * init_date, execute_date and sett_batch_no. The reply is typed as SettSubStepStatusQueryResponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using System.Text;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class SettSubStepStatusQueryRequest : BusinessRequest<SettSubStepStatusQueryResponse>
    {
        /// <summary>
        /// Sent as the integer field ordinal; 0 when unset.
        /// </summary>
        public int Ordinal { get; set; }

        public string BusiFlowId { get; set; }

        public int InitDate { get; set; }

        public int ExecuteDate { get; set; }
        public int BatchNo { get; set; }
        public override int FunctionNo { get { return 315006; } }

        protected override void AddParams(IT2Packer packer)
        {
            packer.AddField("ordinal", T2Type.I, this.Ordinal);
            packer.AddField("busiflow_id", T2Type.S, this.BusiFlowId);
            packer.AddField("init_date", T2Type.I, this.InitDate);
            packer.AddField("execute_date", T2Type.I, this.ExecuteDate);
            packer.AddField("sett_batch_no", T2Type.I, this.BatchNo);
        }

        public override string ToString()
        {
            // Renders Ordinal, BusiFlowId, InitDate and MenuId; ExecuteDate and BatchNo are left
            // out.
            StringBuilder resultStrBuider = new StringBuilder();
            resultStrBuider.Append("{");
            resultStrBuider.Append("\"Ordinal\":\"" + this.Ordinal + "\"");
            resultStrBuider.Append("\"BusiFlowId\":\"" + this.BusiFlowId + "\"");
            resultStrBuider.Append("\"InitDate\":\"" + this.InitDate + "\"");
            resultStrBuider.Append("\"MenuId\":\"" + this.MenuId + "\"");
            resultStrBuider.Append("}");
            return resultStrBuider.ToString();
        }
    }
}
