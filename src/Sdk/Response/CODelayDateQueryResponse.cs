/*
 * Collects delayed settlement rows from a server answer into DelayDateList. The host calls the
 * unpacker overload once for each returned row.
 */
using System.Collections.Generic;
using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    /// <summary>
    /// Delayed settlement rows.
    /// </summary>
    public class CODelayDateQueryResponse : IResponse
    {
        /// <summary>
        /// The list exists from construction, so an answer with no rows leaves it empty rather than
        /// null.
        /// </summary>
        public CODelayDateQueryResponse()
        {
            this.DelayDateList = new List<CODelayDate>();
        }

        public List<CODelayDate> DelayDateList
        {
            get;
            // Only code in this assembly can replace the list; callers read it.
            internal set;
        }

        /// <summary>
        /// Does nothing, so only the unpacker overload fills DelayDateList.
        /// </summary>
        public void Parser(object info)
        {
        }

        /// <summary>
        /// Called once per returned row; each call appends one CODelayDate.
        /// </summary>
        public void Parser(IT2UnPacker unpacker)
        {
            // Each property is read from its named column. Dates and flags are read as ints,
            // account and code fields as strings, and the two correction values as doubles.
            var model = new CODelayDate
            {
                SettSerialNo = unpacker.GetStr("settserial_no"),
                ExchangeType = unpacker.GetStr("exchange_type"),
                InitDate = unpacker.GetInt("init_date"),
                BranchNo = unpacker.GetInt("branch_no"),
                BusinessFlag = unpacker.GetInt("business_flag"),
                FundAccount = unpacker.GetStr("fund_account"),
                StockAccount = unpacker.GetStr("stock_account"),
                ReportAccount = unpacker.GetStr("report_account"),
                StockCode = unpacker.GetStr("stock_code"),
                MoneyType = unpacker.GetStr("money_type"),
                CorrectBalance = unpacker.GetDouble("correct_balance"),
                CorrectAmount = unpacker.GetDouble("correct_amount"),
                DateClear = unpacker.GetInt("date_clear"),
                Premark = unpacker.GetStr("premark")
            };
            // Rows are only appended, never cleared, so reusing the instance accumulates rows
            // across answers.
            this.DelayDateList.Add(model);
        }
    }
}
