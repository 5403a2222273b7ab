/*
 * Calls function 315905 through the node transfer wrapper with no function-specific fields, so the
 * inner parameter buffer holds only the operator fields the base class adds. Results come back as
 * SettExchArgQueryResponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using System.Text;


namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class SettExchArgQueryRequest : SettNodeFuncTransferRequest<SettExchArgQueryResponse>
    {
        public override int RealFuncId => 315905;

        public override string RealFuncName => "LS_证券清算_证券交易参数查询";

        protected override void AddFuncParams(IT2Packer packer)
        {
        }

        public override string ToString()
        {
            StringBuilder outJson = new StringBuilder();
            outJson.Append("{");
            outJson.Append("\"MenuId\":\"" + MenuId + "\"");
            outJson.Append("}");
            return outJson.ToString();
        }
    }
}
