/*
 * Queries fund accounts for delayed settlement, sent through SettNodeFuncTransferRequest with the
 * real function id 315818. It takes the same InitDate and ExchangeType as TSDelayDateDealRequest,
 * without a fund account, and writes them as init_date and exchange_type. The reply is typed as
 * TSDelayDateFundAccountQueryResponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class TSDelayDateFundAccountQueryRequest : SettNodeFuncTransferRequest<TSDelayDateFundAccountQueryResponse>
    {
        public int InitDate { get; set; }
        public string ExchangeType { get; set; }
        public override int RealFuncId
        {
            get
            {
                return 315818;
            }
        }

        public override string RealFuncName
        {
            get
            {
                return "LS_在途业务延迟交收设置_临时停市资产帐号获取";
            }
        }

        protected override void AddFuncParams(IT2Packer packer)
        {
            packer.AddField("init_date",T2Type.I, this.InitDate);
            packer.AddField("exchange_type",T2Type.S, this.ExchangeType);
        }

        public override string ToString()
        {
            // Lists MenuId, InitDate and ExchangeType.
            System.Text.StringBuilder resultStrBuider = new System.Text.StringBuilder();
            resultStrBuider.Append("{");
            resultStrBuider.Append("\"MenuId\":\"" + this.MenuId + "\"");
            resultStrBuider.Append("\"InitDate\":\"" + this.InitDate + "\"");
            resultStrBuider.Append("\"ExchangeType\":\"" + this.ExchangeType + "\"");
            resultStrBuider.Append("}");
            return resultStrBuider.ToString();
        }
    }
}
