/*
 * Holds an init date and execute date as ints, plus the system type, name and mode.
 */
namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
public class SettDate
{
	public int InitDate { get; set; }

	public int ExecuteDate { get; set; }

	public char SystemType { get; set; }

	public string SystemName { get; set; }

	public char SettsysMode { get; set; }
}
}
