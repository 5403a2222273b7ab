/*
 * Calls function 314174 through the transfer wrapper with a date, an exchange type, two strings
 * sent as en_check_id and en_seat_no, and the batch number. The results are read into
 * SettlementCheckQueryResponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using System.Text;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class SettlementCheckQueryRequest : SettNodeFuncTransferRequest<SettlementCheckQueryResponse>
    {
        public int BatchNo { get; set; }

        public int InitDate { get; set; }

        public string ExchangeType { get; set; }

        public string EnCheckId { get; set; }

        public string EnSeatNo { get; set; }

        public override int RealFuncId => 314174;

        public override string RealFuncName => "LS_结算对账_汇总查询";

        protected override void AddFuncParams(IT2Packer packer)
        {
            packer.AddField("init_date", SysHeadDefine.T_INT, InitDate);
            packer.AddField("exchange_type", SysHeadDefine.T_STRING, ExchangeType);
            packer.AddField("en_check_id", SysHeadDefine.T_STRING, EnCheckId);
            packer.AddField("en_seat_no", SysHeadDefine.T_STRING, EnSeatNo);
            // The batch number is packed last, after the filters.
            packer.AddField("sett_batch_no", SysHeadDefine.T_INT, BatchNo);
        }

        /// <summary>
        /// Renders the filters first and MenuId and BatchNo last as quoted pairs in braces, in an
        /// order that differs from the packing order.
        /// </summary>
        public override string ToString()
        {
            StringBuilder outJson = new StringBuilder();
            outJson.Append("{");
            outJson.Append("\"InitDate\":\"" + InitDate + "\"");
            outJson.Append("\"ExchangeType\":\"" + ExchangeType + "\"");
            outJson.Append("\"EnCheckId\":\"" + EnCheckId + "\"");
            outJson.Append("\"EnSeatNo\":\"" + EnSeatNo + "\"");
            outJson.Append("\"MenuId\":\"" + MenuId + "\"");
            outJson.Append("\"BatchNo\":\"" + BatchNo + "\"");
            outJson.Append("}");
            return outJson.ToString();
        }
    }
}
