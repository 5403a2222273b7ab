/*
 * Holds one settlement check row as plain properties: ids and order number, business flag,
 * security types, side and check name, with ExchangeBalance and SysBalance side by side as
 * doubles.
 */
namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
public class SettlementCheckModel
{
	public int SettId { get; set; }

	public string ExchangeType { get; set; }

	public int OrderNo { get; set; }

	public string CheckId { get; set; }

	public string ExchangeId { get; set; }

	public int BusinessFlag { get; set; }

	public string StockType { get; set; }

	public string SubStockType { get; set; }

	public char EntrustBs { get; set; }

	public string CheckName { get; set; }

	public double ExchangeBalance { get; set; }

	public double SysBalance { get; set; }
}
}
