/*
 * Holds one holdings check row as plain properties: market, account and security; CurrentAmount,
 * BourseAmount and CorrectAmount as doubles; credit and check types; branch, fund account and
 * holder name; stock type; and both SeatNo and OldSeatNo.
 */
namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
public class StockCheckModel
{
	/// <summary>
	/// 所在行，内部使用
	/// </summary>
	public int RowIndex { get; set; }

	public string ExchangeType { get; set; }

	public string StockAccount { get; set; }

	public string StockCode { get; set; }

	public double CurrentAmount { get; set; }

	public double BourseAmount { get; set; }

	public double CorrectAmount { get; set; }

	public char CreditType { get; set; }

	public int BranchNo { get; set; }

	public string FundAccount { get; set; }

	public string HolderName { get; set; }

	public string StockType { get; set; }

	public char CheckType { get; set; }

	public string SeatNo { get; set; }

	public string OldSeatNo { get; set; }
}
}
