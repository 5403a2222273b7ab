namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
/// <summary>
/// Describes one exported field: file and result numbers, order, name, caption, type code, length,
/// decimal count and system field, as plain properties.
/// </summary>
public class DataExportField
{
	public int FileNo { get; set; }

	public int ResultNo { get; set; }

	public int FieldOrder { get; set; }

	public string FieldName { get; set; }

	public string FieldCaption { get; set; }

	public char FieldType { get; set; }

	public int FieldLen { get; set; }

	public int FieldDec { get; set; }

	public string SysField { get; set; }
}
}
