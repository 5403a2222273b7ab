/*
 * Holds one configuration entry for a branch as plain properties: number and name, type, manage
 * and access levels, a data type code, separate char, int and string value slots, remark, and
 * company and system types.
 */
namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
public class SysConfig
{
	public int BranchNo { get; set; }

	public int ConfigNo { get; set; }

	public string ConfigName { get; set; }

	public char ConfigType { get; set; }

	public char ManageLevel { get; set; }

	public char AccessLevel { get; set; }

	public char DataType { get; set; }

	public char CharConfig { get; set; }

	public int IntConfig { get; set; }

	public string StrConfig { get; set; }

	public string Remark { get; set; }

	public char CompanyType { get; set; }

	public char SysbusiType { get; set; }
}
}
