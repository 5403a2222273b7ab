/*
 * Asks the settlement node to run function 315908 for one batch by way of the transfer base class.
 * The only function-specific field it sends is sett_batch_no, taken from BatchNo, and the reply is
 * read into the shared NoReturnResponse type.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using System.Text;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class HStockFareClearRequest : SettNodeFuncTransferRequest<NoReturnResponse>
    {
        public int BatchNo { get; set; }

        public override int RealFuncId => 315908;

        public override string RealFuncName => "LS_H股全流通费用_股份托管费清除";

        protected override void AddFuncParams(IT2Packer packer)
        {
            packer.AddField("sett_batch_no", SysHeadDefine.T_INT, BatchNo);
        }

        public override string ToString()
        {
            // Renders MenuId and then BatchNo as quoted key/value pairs inside braces.
            StringBuilder outJson = new StringBuilder();
            outJson.Append("{");
            outJson.Append("\"MenuId\":\"" + MenuId + "\"");
            outJson.Append("\"BatchNo\":\"" + BatchNo + "\"");
            outJson.Append("}");
            return outJson.ToString();
        }
    }
}
