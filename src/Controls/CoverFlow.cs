/*
 * Stacks one item container per data item in a single template grid and spreads them horizontally
 * with animated transforms, enlarging the one at CurrentMidIndex. Replacing ItemsSource, or
 * applying the template, rebuilds the containers through CreateControl and resets the middle index
 * to 0. Changes to CurrentMidIndex, the two spacing properties or the middle scale call
 * ReLayoutVisual, which gets each container's offset and scale from GetTransformOfVisual and
 * animates the TransformGroup that CreateControl built.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using HSUCF.WPF.Controls;

namespace PELVORIO.Plugins.SettleDomain.Controls
{
    /// <summary>
    /// Position i in PART_Grid.Children holds the container for the i-th item of ItemsSource,
    /// because the grid is cleared and refilled in enumeration order; the layout math and the mouse
    /// handlers rely on that.
    /// </summary>
    public class CoverFlow : ContentControl
    {
        public CoverFlow()
        {
            this.DefaultStyleKey = typeof(CoverFlow);
        }

        static CoverFlow()
        {
            //这里重写属性DefaultStyleKey的目的是：以标识类型（type identifier）为键（key）查找其默认样式。
            //标识类型是一个标记用途的类型，未显示实例。
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CoverFlow),
                new FrameworkPropertyMetadata(typeof(CoverFlow)));
        }

        #region 部件声明

        private Grid PART_Grid;
        private HsButton PART_UpBtn;
        private HsButton PART_DownBtn;

        #endregion

        #region 依赖属性/路由事件/CLR事件声明和实现

        /// <summary>
        /// <see cref="ItemSize" />属性标识
        /// </summary>
        public static readonly DependencyProperty ItemSizeProperty =
            DependencyProperty.Register(nameof(ItemSize), typeof(Size), typeof(CoverFlow),
                new PropertyMetadata(new Size(300, 200)));

        /// <summary>
        /// Read by CreateControl for container size and scale centre and by GetTransformOfVisual
        /// for offsets; it has no change callback, so a new value leaves existing containers at
        /// their old size.
        /// </summary>
        public Size ItemSize
        {
            get => (Size)GetValue(ItemSizeProperty);
            set => SetValue(ItemSizeProperty, value);
        }

        /// <summary>
        /// <see cref="ItemTemplate" />属性标识
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(CoverFlow));

        /// <summary>
        /// While this is null no containers are built, and since it has no change callback, setting
        /// it later shows nothing until ItemsSource is replaced or the template is reapplied.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>
        /// <see cref="ItemsSource" />属性标识
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(CoverFlow),
                new FrameworkPropertyMetadata(OnItemsSourceChanged));

        /// <summary>
        /// Only assigning a new collection triggers a rebuild; items added to or removed from the
        /// same collection are not picked up, even if it raises collection-change events.
        /// </summary>
        [System.ComponentModel.Bindable(true)]
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null source only clears the old containers. Before the template is applied there
            // is no PART_Grid yet; OnApplyTemplate builds the containers for the source then.
            if (d is CoverFlow valControl && valControl.PART_Grid != null)
            {
                //清空原有显示
                valControl.PART_Grid.Children.Clear();
                // When called from OnApplyTemplate, e.NewValue is the current ItemsSource passed
                // in by hand, so one path serves both cases.
                if (valControl.ItemTemplate != null && e.NewValue != null)
                {
                    int index = 0;
                    // The index is copied into each container's mouse handler, so item i later
                    // sets CurrentMidIndex to i.
                    foreach (object itemData in e.NewValue as IEnumerable)
                        valControl.PART_Grid.Children.Add(valControl.CreateControl(itemData, index++));
                    //如果当前中间值不为0，则设为0，当设为0的时候会通过CurrentMidIndex的改变事件重新布局
                    if (valControl.CurrentMidIndex != 0)
                        valControl.CurrentMidIndex = 0;
                    //否则，就直接初始化布局
                    else
                        valControl.ReLayoutVisual();
                }
            }
        }

        /// <summary>
        /// <see cref="CurrentMidIndex" />属性标识
        /// </summary>
        public static readonly DependencyProperty CurrentMidIndexProperty =
            DependencyProperty.Register(nameof(CurrentMidIndex), typeof(int), typeof(CoverFlow),
                new FrameworkPropertyMetadata(CurrentMidIndexPropertyChangedCallback));

        /// <summary>
        /// Skips layout while ItemsSource is null; during OnItemsSourceChanged the new source is
        /// already stored when this runs, so the reset to 0 there does lay out.
        /// </summary>
        private static void CurrentMidIndexPropertyChangedCallback(DependencyObject sender,
            DependencyPropertyChangedEventArgs arg)
        {
            if (sender is CoverFlow valControl)
            {
                if (valControl.ItemsSource != null)
                    valControl.ReLayoutVisual();
            }
        }

        /// <summary>
        /// Not coerced: only the up and down buttons keep it within 0 to Count - 1, and a value
        /// outside that range leaves every container unenlarged and shifted to one side.
        /// </summary>
        public int CurrentMidIndex
        {
            get => (int)GetValue(CurrentMidIndexProperty);
            set => SetValue(CurrentMidIndexProperty, value);
        }

        /// <summary>
        /// <see cref="XDistanceBetweenModels" />属性标识
        /// </summary>
        public static readonly DependencyProperty XDistanceBetweenModelsProperty =
            DependencyProperty.Register(nameof(XDistanceBetweenModels), typeof(double), typeof(CoverFlow),
                new FrameworkPropertyMetadata(0.5, XDistanceBetweenModelsPropertyChangedCallback));

        private static void XDistanceBetweenModelsPropertyChangedCallback(DependencyObject sender,
            DependencyPropertyChangedEventArgs arg)
        {
            if (sender is CoverFlow valControl)
            {
                if (valControl.ItemsSource != null)
                    valControl.ReLayoutVisual();
            }
        }

        public double XDistanceBetweenModels
        {
            get => (double)GetValue(XDistanceBetweenModelsProperty);
            set => SetValue(XDistanceBetweenModelsProperty, value);
        }

        /// <summary>
        /// <see cref="MidModelDistance" />属性标识
        /// </summary>
        public static readonly DependencyProperty MidModelDistanceProperty =
            DependencyProperty.Register(nameof(MidModelDistance), typeof(double), typeof(CoverFlow),
                new FrameworkPropertyMetadata(1.5, MidModelDistancePropertyChangedCallback));

        private static void MidModelDistancePropertyChangedCallback(DependencyObject sender,
            DependencyPropertyChangedEventArgs arg)
        {
            if (sender is CoverFlow valControl)
            {
                if (valControl.ItemsSource != null)
                    valControl.ReLayoutVisual();
            }
        }

        public double MidModelDistance
        {
            get => (double)GetValue(MidModelDistanceProperty);
            set => SetValue(MidModelDistanceProperty, value);
        }

        /// <summary>
        /// <see cref="MidModelScale" />属性标识
        /// </summary>
        public static readonly DependencyProperty MidModelScaleProperty =
            DependencyProperty.Register(nameof(MidModelScale), typeof(double), typeof(CoverFlow),
                new FrameworkPropertyMetadata(1.2, MidModelScalePropertyChangedCallback));

        private static void MidModelScalePropertyChangedCallback(DependencyObject sender,
            DependencyPropertyChangedEventArgs arg)
        {
            if (sender is CoverFlow valControl)
            {
                if (valControl.ItemsSource != null)
                    valControl.ReLayoutVisual();
            }
        }

        public double MidModelScale
        {
            get => (double)GetValue(MidModelScaleProperty);
            set => SetValue(MidModelScaleProperty, value);
        }

        #endregion

        #region 功能方法函数

        /// <summary>
        /// Running again on each template application reattaches the click handlers to the new
        /// buttons and rebuilds the containers in the new grid.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Parts are looked up by name once base.OnApplyTemplate has created the template's
            // visuals.
            PART_Grid = Tools.FindFirstVisualChild<Grid>(this, "PART_Grid");
            PART_UpBtn = Tools.FindFirstVisualChild<HsButton>(this, "PART_UpBtn");
            PART_DownBtn = Tools.FindFirstVisualChild<HsButton>(this, "PART_DownBtn");
            // A source assigned before the template was applied gets its containers now.
            OnItemsSourceChanged(this, new DependencyPropertyChangedEventArgs(ItemsSourceProperty, null, ItemsSource));
            if (PART_UpBtn != null && PART_DownBtn != null)
            {
                PART_UpBtn.Click += (s, e) =>
                {
                    if (CurrentMidIndex > 0)
                        CurrentMidIndex -= 1;
                    e.Handled = true;
                };
                PART_DownBtn.Click += (s, e) =>
                {
                    // Stops at the last container, so with 5 items the index goes no higher than
                    // 4.
                    if (CurrentMidIndex < PART_Grid.Children.Count - 1)
                        CurrentMidIndex += 1;
                    e.Handled = true;
                };
            }
        }

        /// <summary>
        /// Animates each container from its current transform values to the target for the current
        /// CurrentMidIndex; it depends on CreateControl putting a ScaleTransform at child 0 and a
        /// TranslateTransform at child 1 of the RenderTransform group.
        /// </summary>
        public void ReLayoutVisual()
        {
            if (PART_Grid != null)
            {
                for (int index = 0; index < PART_Grid.Children.Count; index++)
                {
                    if (PART_Grid.Children[index] is FrameworkElement xSubControl)
                    {
                        double xOffsetX = 0;
                        double xScale = 1;
                        GetTransformOfVisual(index, CurrentMidIndex, out xOffsetX, out xScale);
                        // With positive sizes only the middle container has offset 0, so it draws
                        // on top; with defaults it spans 360 pixels wide, and a neighbour's near
                        // edge sits 151.5 from the centre, an overlap of 28.5.
                        Panel.SetZIndex(xSubControl, xOffsetX == 0 ? 1 : -1);
                        //创建时间轴
                        Duration xTimeSpan = new Duration(TimeSpan.FromSeconds(0.4));
                        // These animations set only a To value and a 0.4 second duration, so each
                        // starts from the current animated value and a relayout mid-animation
                        // continues without a jump; the default fill holds the end value.
                        DoubleAnimation xTransXAnima = new DoubleAnimation(xOffsetX, xTimeSpan);
                        DoubleAnimation xScaleXAnima = new DoubleAnimation(xScale, xTimeSpan);
                        DoubleAnimation xScaleYAnima = new DoubleAnimation(xScale, xTimeSpan);
                        //创建故事版
                        Storyboard xStoryboard = new Storyboard();
                        xStoryboard.Children.Add(xTransXAnima);
                        xStoryboard.Children.Add(xScaleXAnima);
                        xStoryboard.Children.Add(xScaleYAnima);
                        //设置故事板作用的目标对象
                        Storyboard.SetTarget(xTransXAnima, xSubControl);
                        Storyboard.SetTarget(xScaleXAnima, xSubControl);
                        Storyboard.SetTarget(xScaleYAnima, xSubControl);
                        //设置属性对应路径
                        Storyboard.SetTargetProperty(xScaleXAnima,
                            new PropertyPath(
                                "(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)"));
                        Storyboard.SetTargetProperty(xScaleYAnima,
                            new PropertyPath(
                                "(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleY)"));
                        // Beginning a new storyboard on the same properties replaces any animation
                        // still running there.
                        Storyboard.SetTargetProperty(xTransXAnima,
                            new PropertyPath(
                                "(UIElement.RenderTransform).(TransformGroup.Children)[1].(TranslateTransform.X)"));
                        //执行
                        xStoryboard.Begin();
                    }
                }
            }
        }

        /// <summary>
        /// Builds one fixed-size container with the item template, a mouse handler and the
        /// transforms ReLayoutVisual animates; it returns null when ItemTemplate is null.
        /// </summary>
        public UIElement CreateControl(object data, int index)
        {
            ContentControl xResultContainer = null;
            if (ItemTemplate != null)
            {
                xResultContainer = new ContentControl();
                xResultContainer.Width = ItemSize.Width;
                xResultContainer.Height = ItemSize.Height;
                xResultContainer.ContentTemplate = ItemTemplate;
                xResultContainer.Content = data;
                // PreviewMouseDown reaches the container before its children, so a press anywhere
                // inside an item, even on a button in its template, makes it the middle item.
                xResultContainer.PreviewMouseDown += (s, e) => { CurrentMidIndex = index; };
                TransformGroup xTransformGroup = new TransformGroup(); //设置动画的目标属性
                // The scale centre is the container's centre, (150, 100) for the default 300 by
                // 200, so the middle item grows evenly on all sides.
                xTransformGroup.Children.Add(new ScaleTransform(1, 1, ItemSize.Width / 2, ItemSize.Height / 2));
                // Order matters: the property paths in ReLayoutVisual address the scale as child 0
                // and the translation as child 1.
                xTransformGroup.Children.Add(new TranslateTransform());
                xResultContainer.RenderTransform = xTransformGroup;
            }

            return xResultContainer;
        }

        /// <summary>
        /// Depends only on the signed distance from the middle index; there is no vertical offset,
        /// and only the middle item gets a scale other than 1.
        /// </summary>
        private void GetTransformOfVisual(int index, int midIndex, out double offsetX, out double scale)
        {
            // Farther items step XDistanceBetweenModels + width beyond the first neighbour: with
            // defaults, relative position 3 gives 2 × 300.5 + 301.5 = 902.5, and -2 gives -300.5 -
            // 301.5 = -602.
            int xRelativePos = index - midIndex;
            offsetX = 0;
            scale = 1;
            // The middle item gets 0, and its direct neighbours get ±(MidModelDistance + width),
            // ±301.5 with the defaults.
            if (Math.Abs(xRelativePos) <= 1) //等于0或1
            {
                offsetX = xRelativePos * (MidModelDistance + ItemSize.Width);
            }
            else if (xRelativePos != 0)
            {
                //大于1
                offsetX = (xRelativePos > 0 ? xRelativePos - 1 : xRelativePos + 1) *
                    (XDistanceBetweenModels + ItemSize.Width) + (xRelativePos > 0
                        ? MidModelDistance + ItemSize.Width
                        : -MidModelDistance - ItemSize.Width);
            }

            if (xRelativePos == 0)
            {
                scale = MidModelScale;
            }
        }

        #endregion
    }
}
