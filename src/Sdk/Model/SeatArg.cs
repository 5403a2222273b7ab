namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
/// <summary>
/// 席位号
/// </summary>
public class SeatArg
{
	/// <summary>
	/// 席位号
	/// </summary>
	public string SeatNo { get; set; }

	/// <summary>
	/// 部门号
	/// </summary>
	public int BranchNo { get; set; }

	/// <summary>
	/// 市场
	/// </summary>
	public string ExchangeType { get; set; }
}
}
