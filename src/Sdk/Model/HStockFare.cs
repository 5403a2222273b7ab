/*
 * Holds one row of entrust date, market, report account, security, branch, fund account, amount,
 * clearing balance, status and company number and name as plain properties.
 */
namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
public class HStockFare
{
	public int EntrustDate { get; set; }

	public string ExchangeType { get; set; }

	public string ReportAccount { get; set; }

	public string StockCode { get; set; }

	public int BranchNo { get; set; }

	public string FundAccount { get; set; }

	public double EntrustAmount { get; set; }

	public double ClearBalance { get; set; }

	public char RealStatus { get; set; }

	public int CompanyNo { get; set; }

	public string CompanyName { get; set; }
}
}
