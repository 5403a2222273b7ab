/*
 * Records a business flow code, system name, enable flag and version number; data only.
 */
namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
public class SettBusinDeploy
{
	public char BusinFlow { get; set; }

	public string BusinSysName { get; set; }

	public char EnableStatus { get; set; }

	public string VersionNo { get; set; }
}
}
