/*
 * Serves as the row container for the grouped grid tree and makes nested levels use this same
 * container type, so its style and LineHeight reach every depth.
 */
using System.Windows;
using System.Windows.Controls;

namespace PELVORIO.Plugins.SettleDomain.Controls
{
    /// <summary>
    /// 多列树形Gridview列表(多级组)内项
    /// </summary>
    public class DataGroupViewItem : TreeViewItem
    {
        public static readonly DependencyProperty LineHeightProperty;
        static DataGroupViewItem()
        {
            // Separate from DataGroupView's LineHeight, with the same default of 30.
            LineHeightProperty = DependencyProperty.Register("LineHeight", typeof(double), typeof(DataGroupViewItem), new PropertyMetadata(30D));
        }

        public DataGroupViewItem()
        {
            this.DefaultStyleKey = typeof(DataGroupViewItem);
        }

        [System.Windows.Localizability(System.Windows.LocalizationCategory.None, Readability = System.Windows.Readability.Unreadable)]
        [System.ComponentModel.TypeConverter(typeof(System.Windows.LengthConverter))]
        public double LineHeight
        {
            get
            {
                return (double)GetValue(LineHeightProperty);
            }
            set
            {
                SetValue(LineHeightProperty, value);
            }
        }

        /// <summary>
        /// Each child item gets a DataGroupViewItem unless it already is one, keeping every nested
        /// level in this container type.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is DataGroupViewItem;
        }

        protected override System.Windows.DependencyObject GetContainerForItemOverride()
        {
            return new DataGroupViewItem();
        }
    }
}
