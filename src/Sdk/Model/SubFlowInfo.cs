/*
 * Reports one sub-flow as plain properties: FlowId, its own id and name, status and progress,
 * parameter, raw and formatted data, and begin, end and current dates and times as ints.
 */
namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
/// <summary>
/// 流程信息
/// </summary>
public class SubFlowInfo
{
	public string FlowId { get; set; }

	public string SubFlowId { get; set; }

	public string SubFlowName { get; set; }

	public char SubFlowStatus { get; set; }

	public double SubFlowProgress { get; set; }

	public string SubFlowParam { get; set; }

	public string SubFlowData { get; set; }

	public string SubFlowFormatData { get; set; }

	public int BeginDate { get; set; }

	public int BeginTime { get; set; }

	public int EndDate { get; set; }

	public int EndTime { get; set; }

	/// <summary>
	/// IsFinished and IsStarted are chars, not bools, so callers compare them with character codes.
	/// </summary>
	public char IsFinished { get; set; }

	public char IsStarted { get; set; }

	public int CurrDate { get; set; }

	public int CurrTime { get; set; }
}
}
