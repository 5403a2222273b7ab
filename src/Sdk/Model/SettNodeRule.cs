namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
/// <summary>
/// Rule that sends records to a node. How StartConfigStr and EndConfigStr are read depends on
/// NodeMatchRule.
/// </summary>
public class SettNodeRule
{
	/// <summary>
	/// 匹配规则
	///<remarks>1 列表 2 范围  3 正则</remarks>
	/// </summary>
	public char NodeMatchRule { get; set; }

	/// <summary>
	/// 开始（+“|”+）结束
	/// </summary>
	public string StartConfigStr { get; set; }

	/// <summary>
	/// - 结束
	/// </summary>
	public string EndConfigStr { get; set; }

	/// <summary>
	/// 节点
	/// </summary>
	public int NodeId { get; set; }
}
}
