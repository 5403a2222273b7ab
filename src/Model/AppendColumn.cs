/*
 * Describes one dynamically generated grid column: header and header template key, binding path
 * and mode, sort path, string format, width and its unit, cell template key, alignment, converter
 * with parameter, and update trigger. An Ordinal fixes its position, so sorting a list of these
 * with the default comparer orders columns by ascending Ordinal.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    #region AppendColumn
    /// <summary>
    /// 动态生成列所需属性
    /// </summary>
    public class AppendColumn : System.IComparable<AppendColumn>
    {
        public int Ordinal { get; set; }
        public string Header { get; set; }
        public string HeaderTempKey { get; set; }
        public string BindingField { get; set; }
        public BindingMode BindingMode { get; set; } = BindingMode.Default;
        public string SortMemberPath { get; set; }
        public string StringFormat { get; set; }
        public double? Width { get; set; }
        public WidthUnitType WidthUnitType { get; set; }
        public string CellTempKey { get; set; }
        public ColumnAlign ColumnAlign { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        /// 更新绑定
        public UpdateSourceTrigger Trigger { get; set; }

        #region IComparable<AppendColumn> 成员
        public int CompareTo(AppendColumn other)
        {
            // Only Ordinal is compared, so two columns with the same Ordinal compare as equal; a
            // null other throws NullReferenceException.
            return this.Ordinal.CompareTo(other.Ordinal);
        }
        #endregion
    }
    #endregion
}
