/*
 * Collects export field rows into DataExportFieldList. The host calls the unpacker overload once
 * for each returned row.
 */
using System.Collections.Generic;
using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    /// <summary>
    /// Data export field rows.
    /// </summary>
    public class DataExportFieldQueryResponse : IResponse
    {
        /// <summary>
        /// The list exists from construction, so an answer with no rows leaves it empty rather than
        /// null.
        /// </summary>
        public DataExportFieldQueryResponse()
        {
            this.DataExportFieldList = new List<DataExportField>();
        }

        public List<DataExportField> DataExportFieldList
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
        /// Called once per returned row; each call appends one DataExportField.
        /// </summary>
        public void Parser(IT2UnPacker unpacker)
        {
            // Order, length and decimals are read as ints and field_type as a single char; the
            // other columns are strings.
            var model = new DataExportField
            {
                FileNo = unpacker.GetInt("file_no"),
                ResultNo = unpacker.GetInt("result_no"),
                FieldOrder = unpacker.GetInt("field_order"),
                FieldName = unpacker.GetStr("field_name"),
                FieldCaption = unpacker.GetStr("field_caption"),
                FieldType = unpacker.GetChar("field_type"),
                FieldLen = unpacker.GetInt("field_len"),
                FieldDec = unpacker.GetInt("field_dec"),
                SysField = unpacker.GetStr("sys_field")
            };
            // Rows are only appended, so reusing the instance accumulates rows.
            this.DataExportFieldList.Add(model);
        }
    }
}
