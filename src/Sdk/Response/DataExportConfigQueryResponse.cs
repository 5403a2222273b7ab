/*
 * Collects export file configuration rows into DataExportConfigList. The host calls the unpacker
 * overload once for each returned row.
 */
using System.Collections.Generic;
using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    /// <summary>
    /// Data export file configuration rows.
    /// </summary>
    public class DataExportConfigQueryResponse : IResponse
    {
        /// <summary>
        /// The list exists from construction, so an answer with no rows leaves it empty rather than
        /// null.
        /// </summary>
        public DataExportConfigQueryResponse()
        {
            this.DataExportConfigList = new List<DataExportConfig>();
        }

        public List<DataExportConfig> DataExportConfigList
        {
            get;
            // Only code in this assembly can replace the list.
            internal set;
        }

        /// <summary>
        /// Does nothing, so only the unpacker overload fills the list.
        /// </summary>
        public void Parser(object info)
        {
        }

        /// <summary>
        /// Called once per returned row; each call appends one DataExportConfig.
        /// </summary>
        public void Parser(IT2UnPacker unpacker)
        {
            // Numbers are read with GetInt and the single-character type and status columns with
            // GetChar. The remaining text columns, split_char among them, are read as strings.
            var model = new DataExportConfig
            {
                FileNo = unpacker.GetInt("file_no"),
                FileName = unpacker.GetStr("file_name"),
                FileDir = unpacker.GetStr("file_dir"),
                ExpfileType = unpacker.GetChar("expfile_type"),
                FileNote = unpacker.GetStr("file_note"),
                SplitChar = unpacker.GetStr("split_char"),
                RoleRights = unpacker.GetStr("role_rights"),
                Remark = unpacker.GetStr("remark"),
                ResultNo = unpacker.GetInt("result_no"),
                ResultNote = unpacker.GetStr("result_note"),
                EnableStatus = unpacker.GetChar("enable_status")
            };
            // Rows are only appended, never cleared, so reusing the instance accumulates rows.
            this.DataExportConfigList.Add(model);
        }
    }
}
