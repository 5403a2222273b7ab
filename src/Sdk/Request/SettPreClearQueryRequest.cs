/*
 * Describes an end-of-day clearing query sent through SettNodeFuncTransferRequest with the real
 * function id 315901. Callers fill in filter properties such as exchange type, file type, seat
 * string, match status, report account, stock code, direction, order id and business type.
 * AddFuncParams writes all twelve properties in a fixed order, with RequestNum and PositionInt
 * near the end and BatchNo last as sett_batch_no. The reply is typed as SettPreClearQueryResponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using System.Text;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class SettPreClearQueryRequest : SettNodeFuncTransferRequest<SettPreClearQueryResponse>
    {
        /// <summary>
        /// The property initializer sets 1000, so a caller who never touches RequestNum still sends
        /// request_num=1000; an explicit 0 is sent as 0.
        /// </summary>
        public int RequestNum { get; set; } = 1000;
        public int BatchNo { get; set; }
        public string ExchangeType { get; set; }
        public int FileType { get; set; }
        public string SeatNoStr { get; set; }
        public string EnMatchStatus { get; set; }
        public string ReportAccount { get; set; }
        public string StockCode { get; set; }
        /// <summary>
        /// A char, so its default is '\0' when the caller does not set it.
        /// </summary>
        public char EntrustBs { get; set; }
        public string OrderId { get; set; }
        public char BusinessType { get; set; }
        public int PositionInt { get; set; }

        public override int RealFuncId { get { return 315901; } }

        public override string RealFuncName { get { return "LS_证券清算_日终清算查询"; } }

        protected override void AddFuncParams(IT2Packer packer)
        {
            packer.AddField("exchange_type",T2Type.S, this.ExchangeType);
            packer.AddField("file_type",T2Type.I, this.FileType);
            packer.AddField("seat_no_str",T2Type.S, this.SeatNoStr);
            packer.AddField("en_match_status",T2Type.S, this.EnMatchStatus);
            packer.AddField("report_account",T2Type.S, this.ReportAccount);
            packer.AddField("stock_code",T2Type.S, this.StockCode);
            // EntrustBs and BusinessType are chars, so they use T2Type.C rather than T2Type.S.
            packer.AddField("entrust_bs",T2Type.C, this.EntrustBs);
            packer.AddField("order_id",T2Type.S, this.OrderId);
            packer.AddField("business_type",T2Type.C, this.BusinessType);
            // PositionInt has no initializer and goes out as 0 unless set.
            packer.AddField("position_int",T2Type.I, this.PositionInt);
            packer.AddField("request_num",T2Type.I, this.RequestNum);
            packer.AddField("sett_batch_no",T2Type.I, this.BatchNo);
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("{");
            stringBuilder.Append("\"MenuId\":\"" + this.MenuId + "\"");
            stringBuilder.Append("\"ExchangeType\":\"" + this.ExchangeType + "\"");
            stringBuilder.Append("\"FileType\":\"" + this.FileType + "\"");
            stringBuilder.Append("\"SeatNoStr\":\"" + this.SeatNoStr + "\"");
            stringBuilder.Append("\"EnMatchStatus\":\"" + this.EnMatchStatus + "\"");
            stringBuilder.Append("\"ReportAccount\":\"" + this.ReportAccount + "\"");
            stringBuilder.Append("\"StockCode\":\"" + this.StockCode + "\"");
            // Each char is turned into a one-character string; an unset EntrustBs or BusinessType
            // puts the '\0' character between the quotes.
            stringBuilder.Append("\"EntrustBs\":\"" + this.EntrustBs.ToString() + "\"");
            stringBuilder.Append("\"OrderId\":\"" + this.OrderId + "\"");
            stringBuilder.Append("\"BusinessType\":\"" + this.BusinessType.ToString() + "\"");
            stringBuilder.Append("\"PositionInt\":\"" + this.PositionInt + "\"");
            stringBuilder.Append("\"RequestNum\":\"" + this.RequestNum + "\"");
            stringBuilder.Append("\"BatchNo\":\"" + this.BatchNo + "\"");
            stringBuilder.Append("}");
            return stringBuilder.ToString();
        }
    }
}
