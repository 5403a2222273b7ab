/*
 * Holds one business log entry as plain properties: date and time as ints, operator and station,
 * menu, log level, category and stage, batch number, flow and sub-flow ids and names with ordinal,
 * log and parameter data, source module, server address and a position string.
 */
namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
public class SettBusinLog
{
	public int InitDate { get; set; }

	public string ClearSerialNo { get; set; }

	public int CurrDate { get; set; }

	public int CurrTime { get; set; }

	public string OperatorNo { get; set; }

	public string OpStation { get; set; }

	public int MenuId { get; set; }

	public int LogLevel { get; set; }

	/// <summary>
	/// An int here, not the UCF.LogHelper.LogCategory enum that LogCategoryConverter casts to.
	/// </summary>
	public int LogCategory { get; set; }

	public string LogData { get; set; }

	public string SourceModule { get; set; }

	public int LogStage { get; set; }

	public int SettBatchNo { get; set; }

	public string BusiflowId { get; set; }

	public string BusiflowName { get; set; }

	public int Ordinal { get; set; }

	public string SubBusinflowId { get; set; }

	public string SubBusinflowName { get; set; }

	public string ParamData { get; set; }

	public string ServerAddress { get; set; }

	public string PositionStr { get; set; }
}
}
