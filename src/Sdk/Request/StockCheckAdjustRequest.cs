/*
 * Builds a reconciliation adjustment request sent through SettNodeFuncTransferRequest with the
 * real function id 314013 and a RealFuncTimeOut of 10000. The target is identified by exchange
 * type, stock account, stock code, fund account, branch number and seat number, together with the
 * previous seat number. AddFuncParams writes all eight properties and puts BatchNo last as
 * sett_batch_no. The reply is typed as StockCheckAdjustResponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class StockCheckAdjustRequest : SettNodeFuncTransferRequest<StockCheckAdjustResponse>
    {
        public int BatchNo { get; set; }
        public string ExchangeType { get; set; }
        public string StockAccount { get; set; }
        public string StockCode { get; set; }
        public string FundAccount { get; set; }
        public int BranchNo { get; set; }
        public string SeatNo { get; set; }
        /// <summary>
        /// Sent as old_seat_no next to seat_no, so each call carries both the current and the
        /// previous seat.
        /// </summary>
        public string OldSeatNo { get; set; }

        public override int RealFuncId
        {
            get
            {
                return 314013;
            }
        }

        public override string RealFuncName
        {
            get
            {
                return "LS_股份对账_对账调账";
            }
        }

        /// <summary>
        /// Same fixed 10000 value as the other requests here that override the timeout.
        /// </summary>
        public override int RealFuncTimeOut
        {
            get
            {
                return 10000;
            }
        }

        protected override void AddFuncParams(IT2Packer packer)
        {
            packer.AddField("exchange_type",T2Type.S, this.ExchangeType);
            packer.AddField("stock_account",T2Type.S, this.StockAccount);
            packer.AddField("stock_code",T2Type.S, this.StockCode);
            packer.AddField("fund_account",T2Type.S, this.FundAccount);
            // BranchNo is the only int among the identifying fields, so it uses T2Type.I and goes
            // out as 0 when unset.
            packer.AddField("branch_no",T2Type.I, this.BranchNo);
            packer.AddField("seat_no",T2Type.S, this.SeatNo);
            packer.AddField("old_seat_no",T2Type.S, this.OldSeatNo);
            packer.AddField("sett_batch_no",T2Type.I, this.BatchNo);
        }

        public override string ToString()
        {
            // Field order differs from the packer order: MenuId appears between SeatNo and
            // OldSeatNo, and every property is listed.
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append("{");
            stringBuilder.Append("\"ExchangeType\":\"" + this.ExchangeType + "\"");
            stringBuilder.Append("\"StockAccount\":\"" + this.StockAccount + "\"");
            stringBuilder.Append("\"StockCode\":\"" + this.StockCode + "\"");
            stringBuilder.Append("\"FundAccount\":\"" + this.FundAccount + "\"");
            stringBuilder.Append("\"BranchNo\":\"" + this.BranchNo + "\"");
            stringBuilder.Append("\"SeatNo\":\"" + this.SeatNo + "\"");
            stringBuilder.Append("\"MenuId\":\"" + this.MenuId + "\"");
            stringBuilder.Append("\"OldSeatNo\":\"" + this.OldSeatNo + "\"");
            stringBuilder.Append("\"BatchNo\":\"" + this.BatchNo + "\"");
            stringBuilder.Append("}");
            return stringBuilder.ToString();
        }

    }
}
