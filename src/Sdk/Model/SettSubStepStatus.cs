/*
 * Holds the status of one sub-step, identified by date, ordinal, flow id and its own id, with
 * begin and end dates and times, status, remark and two data strings. Unlike SettStepStatus it
 * defines no ordering, so sorting needs an explicit key.
 */
namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
public class SettSubStepStatus
{
	public int InitDate { get; set; }

	public int Ordinal { get; set; }

	public string BusiFlowId { get; set; }

	public string SubBusinFlowId { get; set; }

	public string SubBusinFlowName { get; set; }

	public int BeginDate { get; set; }

	public int BeginTime { get; set; }

	public int EndDate { get; set; }

	public int EndTime { get; set; }

	public char Status { get; set; }

	public string Remark { get; set; }

	public string ParamData { get; set; }

	public string SubflowData { get; set; }
}
}
