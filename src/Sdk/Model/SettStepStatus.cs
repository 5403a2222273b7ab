/*
 * Holds the status of one flow step for an init date, with begin and end dates and times as ints.
 * CompareTo sorts such steps by Ordinal.
 */
namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
using System;

public class SettStepStatus : IComparable<SettStepStatus>
{
	public int InitDate { get; set; }

	public int Ordinal { get; set; }

	/// <summary>
	/// A string here, whereas SettBusinStepInfo.BusinFlow is a char.
	/// </summary>
	public string BusinFlow { get; set; }

	public string BusiFlowId { get; set; }

	public string BusiFlowName { get; set; }

	public int BeginDate { get; set; }

	public int BeginTime { get; set; }

	public int EndDate { get; set; }

	public int EndTime { get; set; }

	public char Status { get; set; }

	public string ParamData { get; set; }

	public int CompareTo(SettStepStatus other)
	{
		// Uses int.CompareTo on Ordinal, so steps sort by ascending Ordinal; other must not be
		// null.
		return this.Ordinal.CompareTo(other.Ordinal);
	}
}
}
