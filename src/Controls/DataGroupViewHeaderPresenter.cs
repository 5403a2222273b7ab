/*
 * Exposes the real column headers of a grid view header row by walking the presenter's direct
 * visual children.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace PELVORIO.Plugins.SettleDomain.Controls
{
    /// <summary>
    /// DataGroupView的列头容器
    /// </summary>
    public class DataGroupViewHeaderPresenter : GridViewHeaderRowPresenter
    {
        /// <summary>
        /// 各列的列头，不含末尾的填充列头
        /// </summary>
        public IEnumerable<GridViewColumnHeader> Headers
        {
            get
            {
                // Evaluated on each enumeration; dropping headers whose Column is null leaves out
                // the trailing fill header, and before the children exist the result is empty.
                return Enumerable.Range(0, VisualTreeHelper.GetChildrenCount(this))
                                 .Select(i => VisualTreeHelper.GetChild(this, i))
                                 .OfType<GridViewColumnHeader>()
                                 .Where(h => h.Column != null);
            }
        }
    }
}
