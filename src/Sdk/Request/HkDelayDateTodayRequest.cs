/*
 * Calls function 315822 through the transfer wrapper with jour_initdate taken from InitDate plus
 * exchange_type. Apart from the function id and name, this matches the batch and to-date requests,
 * and the reply is the shared NoReturnResponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using System.Text;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class HkDelayDateTodayRequest : SettNodeFuncTransferRequest<NoReturnResponse>
    {
        public int InitDate { get; set; }

        public string ExchangeType { get; set; }

        public override int RealFuncId => 315822;

        public override string RealFuncName => "LS_在途业务延迟交收设置_延迟交收日为今天的记录";

        protected override void AddFuncParams(IT2Packer packer)
        {
            // InitDate is renamed to jour_initdate on the wire.
            packer.AddField("jour_initdate", SysHeadDefine.T_INT, InitDate);
            packer.AddField("exchange_type", SysHeadDefine.T_STRING, ExchangeType);
        }

        public override string ToString()
        {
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
