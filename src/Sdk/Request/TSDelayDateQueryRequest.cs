/*
 * Queries delayed-settlement business through SettNodeFuncTransferRequest with the real function
 * id 315816. AddFuncParams writes InitDate, StockCode and ExchangeType as init_date, stock_code
 * and exchange_type. The reply is typed as TSDelayDateQueryResponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class TSDelayDateQueryRequest : SettNodeFuncTransferRequest<TSDelayDateQueryResponse>
    {
        public int InitDate { get; set; }
        /// <summary>
        /// Sent as the string field stock_code; this is the one input that
        /// TSDelayDateFundAccountQueryRequest does not have.
        /// </summary>
        public string StockCode { get; set; }
        public string ExchangeType { get; set; }

        public override int RealFuncId
        {
            get
            {
                return 315816;
            }
        }

        public override string RealFuncName
        {
            get
            {
                return "LS_在途业务延迟交收设置_临时停市业务查询";
            }
        }

        protected override void AddFuncParams(IT2Packer packer)
        {
            packer.AddField("init_date",T2Type.I, this.InitDate);
            packer.AddField("stock_code",T2Type.S, this.StockCode);
            packer.AddField("exchange_type",T2Type.S, this.ExchangeType);
        }

        public override string ToString()
        {
            // Lists MenuId and all three properties, in the same order as the packer fields.
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append("{");
            stringBuilder.Append("\"MenuId\":\"" + this.MenuId + "\"");
            stringBuilder.Append("\"InitDate\":\"" + this.InitDate + "\"");
            stringBuilder.Append("\"StockCode\":\"" + this.StockCode + "\"");
            stringBuilder.Append("\"ExchangeType\":\"" + this.ExchangeType + "\"");
            stringBuilder.Append("}");
            return stringBuilder.ToString();
        }
    }
}
