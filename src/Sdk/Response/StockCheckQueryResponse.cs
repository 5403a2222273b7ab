/*
 * Collects stock check rows into StockCheckModels. Each Parser(IT2UnPacker) call reads one set of
 * named fields from the unpacker and appends one model, while the object overload does nothing.
 * The list is created in the constructor and never cleared, so repeated calls accumulate rows in
 * arrival order.
 */
using System.Collections.Generic;
using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    public class StockCheckQueryResponse : IResponse
    {
        public StockCheckQueryResponse()
        {
            this.StockCheckModels = new List<StockCheckModel>();
        }

        /// <summary>
        /// The internal setter lets code in the same assembly replace the list. The constructor
        /// makes sure it starts as an empty, non-null list.
        /// </summary>
        public List<StockCheckModel> StockCheckModels
        {
            get;
            internal set;
        }
        public void Parser(object info)
        {
          
        }

        public void Parser(IT2UnPacker unpacker)
        {


            // The three amounts are read as doubles, the row index and branch number as ints, and
            // credit_type and check_type as chars. The remaining fields are strings.
            StockCheckModel stock_check = new StockCheckModel
            {
                RowIndex = unpacker.GetInt("row_index"),
                ExchangeType = unpacker.GetStr("exchange_type"),
                StockAccount = unpacker.GetStr("stock_account"),
                StockCode = unpacker.GetStr("stock_code"),
                CurrentAmount = unpacker.GetDouble("current_amount"),
                BourseAmount = unpacker.GetDouble("bourse_amount"),
                CorrectAmount = unpacker.GetDouble("correct_amount"),
                CreditType = unpacker.GetChar("credit_type"),
                BranchNo = unpacker.GetInt("branch_no"),
                FundAccount = unpacker.GetStr("fund_account"),
                HolderName = unpacker.GetStr("holder_name"),
                StockType = unpacker.GetStr("stock_type"),
                CheckType = unpacker.GetChar("check_type"),
                SeatNo = unpacker.GetStr("seat_no"),
                OldSeatNo = unpacker.GetStr("old_seat_no")
            };

            this.StockCheckModels.Add(stock_check);
        }
    }
}
