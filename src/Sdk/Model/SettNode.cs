namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
using System;

/// <summary>
/// Settlement nodes sort by NodeId alone.
/// </summary>
public class SettNode : IComparable<SettNode>
{
	/// <summary>
	/// 节点号
	/// </summary>
	public int NodeId { get; set; }

	/// <summary>
	/// 节点名称
	/// </summary>
	public string SysNodeName { get; set; }

	/// <summary>
	/// 状态
	///<remarks>0 未启用 1启用</remarks>
	/// </summary>
	public char SysNodeStatus { get; set; }

	/// <summary>
	/// 备注
	/// </summary>
	public string Remark { get; set; }

	public int CompareTo(SettNode other)
	{
		// int.CompareTo cannot overflow, so any NodeId orders correctly. A null other throws.
		return this.NodeId.CompareTo(other.NodeId);
	}
}
}
