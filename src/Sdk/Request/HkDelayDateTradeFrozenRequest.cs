/*
 * Calls function 315824 through the transfer wrapper with exchange_type as its only
 * function-specific field, on top of the operator fields the base class adds. It reads the shared
 * NoReturnResponse and matches HkDelayDateTradeUnFrozenRequest except for the function id and
 * name.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using System.Text;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class HkDelayDateTradeFrozenRequest : SettNodeFuncTransferRequest<NoReturnResponse>
    {
        public string ExchangeType { get; set; }

        public override int RealFuncId => 315824;

        public override string RealFuncName => "LS_在途业务延迟交收设置_交易冻结";

        protected override void AddFuncParams(IT2Packer packer)
        {
            packer.AddField("exchange_type", SysHeadDefine.T_STRING, ExchangeType);
        }

        public override string ToString()
        {
            StringBuilder outJson = new StringBuilder();
            outJson.Append("{");
            outJson.Append("\"MenuId\":\"" + MenuId + "\"");
            outJson.Append("\"ExchangeType\":\"" + ExchangeType + "\"");
            outJson.Append("}");
            return outJson.ToString();
        }
    }
}
