/*
 * Pairs a batch number with a business flow id, name and remark; data only.
 */
namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
public class BatchItem
{
	public int BatchNo { get; set; }

	public string BusiflowId { get; set; }

	public string BusiflowName { get; set; }

	public string Remark { get; set; }
}
}
