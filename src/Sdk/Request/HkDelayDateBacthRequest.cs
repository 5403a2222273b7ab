/*
 * Calls function 315821 through the transfer wrapper with a date and an exchange type, and reads
 * only the shared NoReturnResponse. InitDate goes out under the key jour_initdate, not init_date
 * as in HkDelayDateQueryRequest, so the property name and the wire key differ.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using System.Text;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class HkDelayDateBacthRequest : SettNodeFuncTransferRequest<NoReturnResponse>
    {
        public int InitDate { get; set; }

        public string ExchangeType { get; set; }

        public override int RealFuncId => 315821;

        public override string RealFuncName => "LS_在途业务延迟交收设置_批量延迟所有记录";

        protected override void AddFuncParams(IT2Packer packer)
        {
            packer.AddField("jour_initdate", SysHeadDefine.T_INT, InitDate);
            packer.AddField("exchange_type", SysHeadDefine.T_STRING, ExchangeType);
        }

        public override string ToString()
        {
            // Renders MenuId, InitDate and ExchangeType as quoted pairs inside braces.
            StringBuilder outJson = new StringBuilder();
            outJson.Append("{");
            outJson.Append("\"MenuId\":\"" + MenuId + "\"");
            outJson.Append("\"InitDate\":\"" + InitDate + "\"");
            outJson.Append("\"ExchangeType\":\"" + ExchangeType + "\"");
            outJson.Append("}");
            return outJson.ToString();
        }
    }
}
