/*
 * Carries one delayed-settlement record as plain properties: market, date, accounts and security;
 * business type and flag; clearing, frozen and unfrozen balances; fund and stock return dates,
 * each with its own status code; side, price, occurred amount and correction figures.
 */
namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
public class HKDelayDate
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

	public double OccurAmount { get; set; }

	/// <summary>
	/// The first seventeen properties match TSDelayDate's by name and type. This property,
	/// CorrectAmount and DateClear are extra here, and the two classes share no base type.
	/// </summary>
	public double CorrectBalance { get; set; }

	public double CorrectAmount { get; set; }

	public int DateClear { get; set; }
}
}
