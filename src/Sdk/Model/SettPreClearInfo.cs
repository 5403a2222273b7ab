/*
 * Holds one pre-clearing trade record: market, seat, account and security; business flag, amount,
 * price and balance; side and types; business and order ids; file type and match status; client,
 * branch and serial number; occurred, cleared and frozen figures.
 */
namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
public class SettPreClearInfo
{
	public string ExchangeType { get; set; }

	public string SeatNo { get; set; }

	public string ReportAccount { get; set; }

	public string StockCode { get; set; }

	public int BusinessFlag { get; set; }

	public double BusinessAmount { get; set; }

	public double BusinessPrice { get; set; }

	public double BusinessBalance { get; set; }

	public char EntrustBs { get; set; }

	public char BusinessType { get; set; }

	public char EntrustType { get; set; }

	public string BusinessId { get; set; }

	public string OrderId { get; set; }

	public int FileType { get; set; }

	public char MatchStatus { get; set; }

	public string FundAccount { get; set; }

	public int InitDate { get; set; }

	public string ClientId { get; set; }

	public int BranchNo { get; set; }

	/// <summary>
	/// Differs in letter case from CODelayDate.SettSerialNo, so case-sensitive name matching treats
	/// the two as different.
	/// </summary>
	public string SettserialNo { get; set; }

	public double OccurAmount { get; set; }

	public double ClearBalance { get; set; }

	public double FrozenAmount { get; set; }

	public double FrozenBalance { get; set; }
}
}
