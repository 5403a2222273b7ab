/*
 * Queries step status for a business flow through function 315004. AddParams writes InitDate,
 * ExecuteDate, BusiFlowId and BatchNo as init_date, execute_date, busiflow_id and sett_batch_no,
 * and the reply is typed as SettStepStatusQueryResponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using System.Text;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class SettStepStatusQueryRequest : BusinessRequest<SettStepStatusQueryResponse>
    {
        /// <summary>
        /// Dates are plain ints; an unset date goes out as 0.
        /// </summary>
        public int InitDate { get; set; }

        public int ExecuteDate { get; set; }

        public string BusiFlowId { get; set; }
        public int BatchNo { get; set; }
        public override int FunctionNo { get { return 315004; } }

        protected override void AddParams(IT2Packer packer)
        {
            packer.AddField("init_date",T2Type.I, this.InitDate);
            packer.AddField("execute_date",T2Type.I, this.ExecuteDate);
            packer.AddField("busiflow_id",T2Type.S, this.BusiFlowId);
            packer.AddField("sett_batch_no", T2Type.I, this.BatchNo);
        }

        public override string ToString()
        {
            // Renders InitDate, BusiFlowId and MenuId; ExecuteDate and BatchNo are not included.
            StringBuilder resultStrBuider = new StringBuilder();
            resultStrBuider.Append("{");
            resultStrBuider.Append("\"InitDate\":\"" + this.InitDate + "\"");
            resultStrBuider.Append("\"BusiFlowId\":\"" + this.BusiFlowId + "\"");
            resultStrBuider.Append("\"MenuId\":\"" + this.MenuId + "\"");
            resultStrBuider.Append("}");
            return resultStrBuider.ToString();
        }
    }
}
