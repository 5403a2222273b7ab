/*
 * Queries function 315815 through the transfer wrapper, filtered by date, stock code and exchange
 * type, and reads the rows into HKDelayDateQueryResponse. Unlike the batch, today and to-date
 * requests beside it, it sends the date as init_date rather than jour_initdate.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using System.Text;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class HkDelayDateQueryRequest : SettNodeFuncTransferRequest<HKDelayDateQueryResponse>
    {
        public int InitDate { get; set; }

        public string StockCode { get; set; }

        public string ExchangeType { get; set; }

        public override int RealFuncId => 315815;

        public override string RealFuncName => "LS_在途业务延迟交收设置_港股在途业务查询";

        protected override void AddFuncParams(IT2Packer packer)
        {
            packer.AddField("init_date", SysHeadDefine.T_INT, InitDate);
            // This class gives StockCode and ExchangeType no default value, unlike
            // SeatArgQueryRequest, which starts ExchangeType as a single space.
            packer.AddField("stock_code", SysHeadDefine.T_STRING, StockCode);
            packer.AddField("exchange_type", SysHeadDefine.T_STRING, ExchangeType);
        }

        public override string ToString()
        {
            StringBuilder outJson = new StringBuilder();
            outJson.Append("{");
            outJson.Append("\"MenuId\":\"" + MenuId + "\"");
            outJson.Append("\"InitDate\":\"" + InitDate + "\"");
            outJson.Append("\"StockCode\":\"" + StockCode + "\"");
            outJson.Append("\"ExchangeType\":\"" + ExchangeType + "\"");
            outJson.Append("}");
            return outJson.ToString();
        }
    }
}
