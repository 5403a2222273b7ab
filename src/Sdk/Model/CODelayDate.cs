/*
 * Carries one record's settlement serial number, market, dates, branch, accounts, security,
 * currency and correction figures as plain settable properties, with no validation.
 */
namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
    public class CODelayDate
    {
        public string SettSerialNo { get; set; }

        public string ExchangeType { get; set; }

        public int InitDate { get; set; }

        public int BranchNo { get; set; }

        public int BusinessFlag { get; set; }

        public string FundAccount { get; set; }

        public string StockAccount { get; set; }

        public string ReportAccount { get; set; }

        public string StockCode { get; set; }

        public string MoneyType { get; set; }

        /// <summary>
        /// CorrectBalance and CorrectAmount are doubles, so their sums carry binary floating-point
        /// rounding.
        /// </summary>
        public double CorrectBalance { get; set; }

        public double CorrectAmount { get; set; }

        public int DateClear { get; set; }

        public string Premark { get; set; }
    }
}
