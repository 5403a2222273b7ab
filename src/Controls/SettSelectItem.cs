/*
 * A selectable WPF item that lives inside a SettSelectControl. A left click on the item itself
 * focuses it and sets IsSelected. Each real change of that dependency property is reported to the
 * parent control first, and then the parent's Selected or Unselected routed event is raised from
 * the item. The parent is found lazily by walking up the visual tree and is then cached. When a
 * selected item's content changes, the parent's SelectedContent is updated to match.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PELVORIO.Plugins.SettleDomain.Controls
{
    [System.ComponentModel.DefaultEvent("IsSelectedChanged")]
    public class SettSelectItem : HeaderedContentControl
    {
        /// <summary>
        /// Cached parent, which is null until the first successful lookup or until it is set
        /// explicitly.
        /// </summary>
        private SettSelectControl settSelectControlParent;
        public static readonly DependencyProperty IsSelectedProperty;

        /// <summary>
        /// 构造函数
        /// </summary>
        public SettSelectItem()
        {
            DefaultStyleKey = typeof(SettSelectItem);
        }

        /// <summary>
        /// 静态构造函数
        /// </summary>
        static SettSelectItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SettSelectItem), new FrameworkPropertyMetadata(typeof(SettSelectItem)));

            // The default is false, and the callback runs only when the stored value really
            // changes, so setting true twice raises the events only once.
            IsSelectedProperty = DependencyProperty.Register(nameof(IsSelected), typeof(bool), typeof(SettSelectItem), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnIsSelectedChanged)));
        }


        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// 父级控件
        /// </summary>
        public SettSelectControl SettSelectControlParent
        {
            get
            {
                if (settSelectControlParent == null)
                {
                    // The lookup can only succeed once the item is in the visual tree. A null
                    // result is not cached, so a later read tries again.
                    settSelectControlParent = Tools.FindVisualParent<SettSelectControl>(this);
                }

                return settSelectControlParent;
            }
            set
            {
                settSelectControlParent = value;
            }
        }

        /// <summary>
        /// 左键按下事件
        /// </summary>
        /// <param name="e">MouseButtonEventArgs</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            //响应点击
            if (e.Source == this && !IsSelected && Focus())
            {
                // This is reached only when the click's Source is the item itself, not a child
                // element, and only if focus succeeds. Clicking an item that is already selected
                // does nothing here.
                IsSelected = true;
                e.Handled = true;
            }

            base.OnMouseLeftButtonDown(e);
        }

        /// <summary>
        /// 选择状态改变事件
        /// </summary>
        /// <param name="d">DependencyObject</param>
        /// <param name="e">DependencyPropertyChangedEventArgs</param>
        private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is registered only on this type, so d is a SettSelectItem or a
            // subclass.
            SettSelectItem @this = d as SettSelectItem;
            bool newValue = (bool)e.NewValue;

            //响应控件的父级
            SettSelectControl parent = @this.SettSelectControlParent;
            // The parent is told before the routed event is raised, so its state is already
            // updated when handlers of Selected or Unselected run.
            if (parent != null)
                parent.RaiseIsSelectedChanged(@this, newValue);

            //触发事件
            if (newValue)
                @this.OnSelected(new RoutedEventArgs(SettSelectControl.SelectedEvent, @this));
            else
                @this.OnUnselected(new RoutedEventArgs(SettSelectControl.UnselectedEvent, @this));
        }

        /// <summary>
        /// 选择事件
        /// </summary>
        /// <param name="e">RoutedEventArgs</param>
        protected virtual void OnSelected(RoutedEventArgs e)
        {
            HandleIsSelectedChanged(true, e);
        }

        /// <summary>
        /// 取消选择事件
        /// </summary>
        /// <param name="e">RoutedEventArgs</param>
        protected virtual void OnUnselected(RoutedEventArgs e)
        {
            HandleIsSelectedChanged(false, e);
        }

        /// <summary>
        /// 事件触发器
        /// </summary>
        /// <param name="newValue">更新值</param>
        /// <param name="e">RoutedEventArgs</param>
        private void HandleIsSelectedChanged(bool newValue, RoutedEventArgs e)
        {
            // The event is raised from this item, and it travels along the route given by its
            // definition in SettSelectControl.
            RaiseEvent(e);
        }

        /// <summary>
        /// 控件内容发生改变后
        /// </summary>
        /// <param name="oldContent">原内容</param>
        /// <param name="newContent">新内容</param>
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);

            // Only a selected item pushes its new content to the parent. Content changes on
            // unselected items leave the parent's SelectedContent untouched.
            if (IsSelected)
            {
                //获取父级Parent
                SettSelectControl parent = SettSelectControlParent;
                if (parent != null)
                    parent.SelectedContent = newContent;
            }
        }
    }
}
