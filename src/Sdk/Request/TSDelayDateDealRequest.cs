/*
 * Applies a delayed-settlement setting for one fund account, sent through
 * SettNodeFuncTransferRequest with the real function id 315819. AddFuncParams writes InitDate,
 * ExchangeType and FundAccount as init_date, exchange_type and fund_account. The reply is typed as
 * NoReturnResponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class TSDelayDateDealRequest : SettNodeFuncTransferRequest<NoReturnResponse>
    {
        public int InitDate { get; set; }
        public string ExchangeType { get; set; }
        /// <summary>
        /// Only one fund account is carried per request, as a single string.
        /// </summary>
        public string FundAccount { get; set; }

        public override int RealFuncId
        {
            get
            {
                return 315819;
            }
        }

        public override string RealFuncName
        {
            get
            {
                return "LS_在途业务延迟交收设置_临时停市业务设置";
            }
        }

        protected override void AddFuncParams(IT2Packer packer)
        {
            packer.AddField("init_date",T2Type.I, this.InitDate);
            packer.AddField("exchange_type",T2Type.S, this.ExchangeType);
            packer.AddField("fund_account",T2Type.S, this.FundAccount);
        }

        public override string ToString()
        {
            // Lists MenuId and all three properties; a null ExchangeType or FundAccount shows as
            // an empty quoted value.
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append("{");
            stringBuilder.Append("\"MenuId\":\"" + this.MenuId + "\"");
            stringBuilder.Append("\"InitDate\":\"" + this.InitDate + "\"");
            stringBuilder.Append("\"ExchangeType\":\"" + this.ExchangeType + "\"");
            stringBuilder.Append("\"FundAccount\":\"" + this.FundAccount + "\"");
            stringBuilder.Append("}");
            return stringBuilder.ToString();
        }
    }
}
