/*
 * Implements a single-selection items control. Items that are SettSelectItem serve as their own
 * containers, and any other item is wrapped in a new SettSelectItem. RaiseIsSelectedChanged keeps
 * one item selected and mirrors its Content into the SelectedContent dependency property. Selected
 * and Unselected are bubbling routed events registered on this type.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace PELVORIO.Plugins.SettleDomain.Controls
{
    /// <summary>
    /// SettSelectItem的容器：同一时间只有一项选中，SelectedContent为选中项的内容
    /// </summary>
    public class SettSelectControl : ItemsControl
    {
        public static readonly RoutedEvent SelectedEvent = EventManager.RegisterRoutedEvent("Selected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SettSelectControl));

        public static readonly RoutedEvent UnselectedEvent = EventManager.RegisterRoutedEvent("Unselected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SettSelectControl));

        public static readonly DependencyProperty SelectedContentProperty = DependencyProperty.Register(nameof(SelectedContent), typeof(object), typeof(SettSelectControl));

        /// <summary>
        /// 选中项的内容
        /// </summary>
        public object SelectedContent
        {
            get { return GetValue(SelectedContentProperty); }
            set { SetValue(SelectedContentProperty, value); }
        }

        /// <summary>
        /// An item that is already a SettSelectItem is used directly; anything else gets the
        /// container built below.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is SettSelectItem;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new SettSelectItem();
        }

        /// <summary>
        /// 子项选中时取消其它项并显示其内容；选中项被取消时清空内容
        /// </summary>
        public void RaiseIsSelectedChanged(SettSelectItem item, bool isSelected)
        {
            // A selection clears the others and shows the new content. An unselect clears
            // SelectedContent only when the item's Content is the same reference as the shown one,
            // so unselecting another item leaves the display unchanged.
            if (isSelected)
            {
                // Falls back to the item itself when the generator returns no SettSelectItem
                // container for it.
                foreach (var other in Items.Cast<object>().Select(i => ItemContainerGenerator.ContainerFromItem(i) as SettSelectItem ?? i as SettSelectItem))
                {
                    // Skips items with no container and the item being selected, which keeps its
                    // own state.
                    if (other != null && other != item)
                        other.IsSelected = false;
                }
                SelectedContent = item.Content;
            }
            else if (SelectedContent == item.Content)
            {
                SelectedContent = null;
            }
        }
    }
}
