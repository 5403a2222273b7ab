namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
/// <summary>
/// Describes one business flow step as plain properties: flow code, id, name and caption, menu,
/// warning and automation types, enable flag, a prerequisite string, version, and DLL name and
/// assembly entry text.
/// </summary>
public class SettBusinStepInfo
{
	public char BusinFlow { get; set; }

	public string BusinFlowId { get; set; }

	public string BusinFlowName { get; set; }

	public string BusinFlowCaption { get; set; }

	public int MenuId { get; set; }

	public char WarnType { get; set; }

	public string PreStepStr { get; set; }

	public char AutoType { get; set; }

	public char EnableStatus { get; set; }

	public string AppSystemVersion { get; set; }

	public string DllName { get; set; }

	public string AssemblyEntry { get; set; }
}
}
