/*
 * Carries one delayed-settlement record with the same seventeen properties that open HKDelayDate,
 * without its correction and date-clear fields. No base type is shared, so a field added to one
 * class is not added to the other.
 */
namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
/// <summary>
/// 投资者交收延迟交收日期
/// </summary>
public class TSDelayDate
{
	public string ExchangeType { get; set; }

	public int InitDate { get; set; }

	public string FundAccount { get; set; }

	public string StockAccount { get; set; }

	public string StockCode { get; set; }

	public char BusinessType { get; set; }

	public int BusinessFlag { get; set; }

	public double ClearBalance { get; set; }

	public double FrozenBalance { get; set; }

	public double UnFrozenBalance { get; set; }

	public int FundDateBack { get; set; }

	public char FundRealStatus { get; set; }

	public int StockDateBack { get; set; }

	public char StockRealStatus { get; set; }

	public char EntrustBs { get; set; }

	public double BusinessPrice { get; set; }

	/// <summary>
	/// The last property here; there are no CorrectBalance, CorrectAmount or DateClear
	/// counterparts.
	/// </summary>
	public double OccurAmount { get; set; }
}
}
