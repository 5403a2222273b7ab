/*
 * Pairs a market type code with its display name; data only.
 */
namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
public class SettExchArg
{
	public string ExchangeType { get; set; }

	public string ExchangeName { get; set; }
}
}
