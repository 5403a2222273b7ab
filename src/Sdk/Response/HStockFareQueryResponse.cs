/*
 * Collects fee rows into Results. The host calls the unpacker overload once for each returned row.
 */
using System.Collections.Generic;
using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    /// <summary>
    /// Fee rows.
    /// </summary>
    public class HStockFareQueryResponse : IResponse
    {
        /// <summary>
        /// The list exists from construction, so an answer with no rows leaves it empty rather than
        /// null.
        /// </summary>
        public HStockFareQueryResponse()
        {
            this.Results = new List<HStockFare>();
        }

        public List<HStockFare> Results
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
        /// Called once per returned row; each call appends one HStockFare.
        /// </summary>
        public void Parser(IT2UnPacker unpacker)
        {
            // entrust_date, branch and company numbers are read as ints, and the amount and
            // balance as doubles. real_status is read as a single char and the remaining columns
            // as strings.
            var model = new HStockFare
            {
                EntrustDate = unpacker.GetInt("entrust_date"),
                ExchangeType = unpacker.GetStr("exchange_type"),
                ReportAccount = unpacker.GetStr("report_account"),
                StockCode = unpacker.GetStr("stock_code"),
                BranchNo = unpacker.GetInt("branch_no"),
                FundAccount = unpacker.GetStr("fund_account"),
                EntrustAmount = unpacker.GetDouble("entrust_amount"),
                ClearBalance = unpacker.GetDouble("clear_balance"),
                RealStatus = unpacker.GetChar("real_status"),
                CompanyNo = unpacker.GetInt("company_no"),
                CompanyName = unpacker.GetStr("company_name")
            };
            // Rows are only appended, so reusing the instance accumulates rows.
            this.Results.Add(model);
        }
    }
}
