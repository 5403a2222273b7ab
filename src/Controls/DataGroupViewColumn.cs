using System.ComponentModel;
using System.Windows.Controls;

namespace PELVORIO.Plugins.SettleDomain.Controls
{
    /// <summary>
    /// DataGroupView的列：记录排序字段与当前排序方向
    /// </summary>
    public class DataGroupViewColumn : GridViewColumn
    {
        /// <summary>
        /// 宽度为NaN时自动适应内容
        /// </summary>
        public bool AutoWidth { get; set; }

        /// <summary>
        /// 排序字段，为空则不可排序
        /// </summary>
        public string SortMemberPath { get; set; }

        /// <summary>
        /// 当前排序方向，null为未排序
        /// </summary>
        public ListSortDirection? SortDirection { get; set; }
    }
}
