/*
 * Describes one export file by number: its name, directory, type, note, separator, role rights,
 * result number and note, and enable flag, all as plain properties.
 */
namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
public class DataExportConfig
{
	public int FileNo { get; set; }

	public string FileName { get; set; }

	public string FileDir { get; set; }

	public char ExpfileType { get; set; }

	public string FileNote { get; set; }

	/// <summary>
	/// A string, so the separator is not limited to one character.
	/// </summary>
	public string SplitChar { get; set; }

	public string RoleRights { get; set; }

	public string Remark { get; set; }

	public int ResultNo { get; set; }

	public string ResultNote { get; set; }

	public char EnableStatus { get; set; }
}
}
