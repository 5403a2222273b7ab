using System;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    /// <summary>
    /// Several attributes may sit on one property, each describing its own grid column; Ordinal
    /// sets the order of the generated columns.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
    public class FieldColumnAttribute : Attribute
    {
        /// <summary>
        /// 列序号（根据此属性顺序添加列）
        /// </summary>
        public int Ordinal { get; set; }

        /// <summary>
        /// 绑定属性
        /// </summary>
        public string Filed { get; set; }

        /// <summary>
        /// 列名称
        /// </summary>
        public string Header { get; set; }


        /// <summary>
        /// 数据绑定转换器类型
        /// </summary>
        public Type Converter { get; set; }


        /// <summary>
        /// 数据绑定转换器参数
        /// </summary>
        public object ConverterParameter { get; set; }


        /// <summary>
        /// 列标题DataTemplate Key
        /// </summary>
        public string HeadTempKey { get; set; }
        /// <summary>
        /// 单元格DataTemplate Key
        /// </summary>
        public string CellTempKey { get; set; }

        /// <summary>
        /// DataGrid 列宽度
        /// </summary>
        public double? Width { get; set; }

        /// <summary>
        /// 宽度单位
        /// </summary>
        public WidthUnitType WidthUnitType { get; set; }

        /// <summary>
        /// Format string applied to the bound cell value.
        /// </summary>
        public string StringFormat { get; set; }

        /// <summary>
        /// 对齐方式
        /// </summary>
        public ColumnAlign ColumnAlign { get; set; }
    }


}
