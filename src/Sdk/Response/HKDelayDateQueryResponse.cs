/*
 * Collects delayed settlement rows into DelayDateList as HKDelayDate, which carries more columns
 * than the CODelayDate answer. The host calls the unpacker overload once for each returned row.
 */
using System.Collections.Generic;
using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    /// <summary>
    /// Hong Kong delayed settlement rows.
    /// </summary>
    public class HKDelayDateQueryResponse : IResponse
    {
        /// <summary>
        /// The list exists from construction, so an answer with no rows leaves it empty rather than
        /// null.
        /// </summary>
        public HKDelayDateQueryResponse()
        {
            this.DelayDateList = new List<HKDelayDate>();
        }

        public List<HKDelayDate> DelayDateList
        {
            get;
            // Only code in this assembly can replace the list.
            internal set;
        }

        /// <summary>
        /// Does nothing, so only the unpacker overload fills the list.
        /// </summary>
        public void Parser(object info)
        {
        }

        /// <summary>
        /// Called once per returned row; each call appends one HKDelayDate.
        /// </summary>
        public void Parser(IT2UnPacker unpacker)
        {
            // Balances, price and amounts are read as doubles, and dates and the business flag as
            // ints. Type, status and entrust_bs are read as single chars. Fund and stock each have
            // their own date-back and real-status pair.
            var model = new HKDelayDate
            {
                ExchangeType = unpacker.GetStr("exchange_type"),
                InitDate = unpacker.GetInt("init_date"),
                FundAccount = unpacker.GetStr("fund_account"),
                StockAccount = unpacker.GetStr("stock_account"),
                StockCode = unpacker.GetStr("stock_code"),
                BusinessType = unpacker.GetChar("business_type"),
                BusinessFlag = unpacker.GetInt("business_flag"),
                ClearBalance = unpacker.GetDouble("clear_balance"),
                FrozenBalance = unpacker.GetDouble("frozen_balance"),
                UnFrozenBalance = unpacker.GetDouble("unfrozen_balance"),
                FundDateBack = unpacker.GetInt("fund_date_back"),
                FundRealStatus = unpacker.GetChar("fund_real_status"),
                StockDateBack = unpacker.GetInt("stock_date_back"),
                StockRealStatus = unpacker.GetChar("stock_real_status"),
                EntrustBs = unpacker.GetChar("entrust_bs"),
                BusinessPrice = unpacker.GetDouble("business_price"),
                OccurAmount = unpacker.GetDouble("occur_amount"),
                CorrectBalance = unpacker.GetDouble("correct_balance"),
                CorrectAmount = unpacker.GetDouble("correct_amount"),
                DateClear = unpacker.GetInt("date_clear")
            };
            // Rows are only appended, never cleared, so reusing the instance accumulates rows.
            this.DelayDateList.Add(model);
        }
    }
}
