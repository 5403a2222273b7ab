/*
 * Calls function 314154 through the transfer wrapper with a date, an exchange type, a
 * one-character detail flag, a stock-type string and the batch number. The results are read into
 * OneLevelCheckQueryResponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using System.Text;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class OneLevelCheckQueryRequest : SettNodeFuncTransferRequest<OneLevelCheckQueryResponse>
    {
        public int BatchNo { get; set; }

        public int InitDate { get; set; }

        public string ExchangeType { get; set; }

        public string EnStockType { get; set; }

        public char DetailFlag { get; set; }

        public override int RealFuncId => 314154;

        public override string RealFuncName => "LS_一级对账_汇总查询";

        protected override void AddFuncParams(IT2Packer packer)
        {
            packer.AddField("init_date", SysHeadDefine.T_INT, InitDate);
            packer.AddField("exchange_type", SysHeadDefine.T_STRING, ExchangeType);
            // DetailFlag is a char sent as T_CHAR, and it holds '\0' when never set.
            packer.AddField("detail_flag", SysHeadDefine.T_CHAR, DetailFlag);
            // EnStockType is passed through as one string, and this class neither splits nor
            // checks its contents.
            packer.AddField("en_stock_type", SysHeadDefine.T_STRING, EnStockType);
            packer.AddField("sett_batch_no", SysHeadDefine.T_INT, BatchNo);
        }

        public override string ToString()
        {
            StringBuilder outJson = new StringBuilder();
            outJson.Append("{");
            outJson.Append("\"MenuId\":\"" + MenuId + "\"");
            outJson.Append("\"InitDate\":\"" + InitDate + "\"");
            outJson.Append("\"ExchangeType\":\"" + ExchangeType + "\"");
            outJson.Append("\"DetailFlag\":\"" + DetailFlag + "\"");
            outJson.Append("\"EnStockType\":\"" + EnStockType + "\"");
            outJson.Append("\"BatchNo\":\"" + BatchNo + "\"");
            outJson.Append("}");
            return outJson.ToString();
        }
    }
}
