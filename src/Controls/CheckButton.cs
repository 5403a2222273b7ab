/*
 * Extends ToggleButton with dependency properties that only store appearance values: state brushes
 * for foreground, background and border, a corner radius, checked-state content, icon resource
 * keys, and icon size and margin. Both constructors point the default style key at this type.
 * Nothing in the class reads these values, so they take effect only where a style or template
 * binds to them.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace PELVORIO.Plugins.SettleDomain.Controls
{
    /// <summary>
    /// Checked state, IsChecked and click toggling all come from ToggleButton; this class adds only
    /// storage for look-related values.
    /// </summary>
    public class CheckButton : ToggleButton
    {
        /// <summary>
        /// 构造CheckButton的新实例。
        /// </summary>
        public CheckButton()
        {
            //这里重写属性DefaultStyleKey的目的是：以标识类型（type identifier）为键（key）查找其默认样式
            //标识类型是一个标记用途的类型，未显示实例。
            this.DefaultStyleKey = typeof(CheckButton);
        }

        /// <summary>
        /// Runs once, before the first instance is built; the metadata override makes the theme
        /// style keyed by typeof(CheckButton) the default for this type and for subclasses that do
        /// not override it again.
        /// </summary>
        static CheckButton()
        {
            // The instance constructor sets the same key as a local value, so both paths resolve
            // to one style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CheckButton),
                new FrameworkPropertyMetadata(typeof(CheckButton)));
        }

        /// <summary>
        /// 标识 ForegroundPressed 依赖属性。
        /// </summary>
        public static readonly DependencyProperty ForegroundPressedBrushProperty =
            DependencyProperty.Register("ForegroundPressedBrush", typeof(SolidColorBrush), typeof(CheckButton));

        /// <summary>
        /// 获取或设置鼠标按下时前景的画刷。
        /// </summary> 
        [Description("获取或设置鼠标按下时前景的画刷。")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public SolidColorBrush ForegroundPressedBrush
        {
            // Registered without metadata, so an unset brush reads as null and the cast succeeds;
            // SetValue with another brush type, such as a gradient brush, throws because the
            // property type is SolidColorBrush.
            get { return (SolidColorBrush)GetValue(ForegroundPressedBrushProperty); }
            // XAML and bindings call SetValue on the identifier directly and skip this wrapper, so
            // logic placed here would not run for values set that way.
            set { SetValue(ForegroundPressedBrushProperty, value); }
        }

        /// <summary>
        /// 标识 ForegroundMouseOver 依赖属性。
        /// </summary>
        public static readonly DependencyProperty ForegroundMouseOverBrushProperty =
            DependencyProperty.Register("ForegroundMouseOverBrush", typeof(SolidColorBrush), typeof(CheckButton));

        /// <summary>
        /// 获取或设置鼠标悬停时前景的画刷。
        /// </summary> 
        [Description("获取或设置鼠标悬停时前景的画刷。")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public SolidColorBrush ForegroundMouseOverBrush
        {
            // Same pattern as the pressed brush: no default and no change callback, so nothing in
            // this class reacts when it changes.
            get { return (SolidColorBrush)GetValue(ForegroundMouseOverBrushProperty); }
            set { SetValue(ForegroundMouseOverBrushProperty, value); }
        }

        /// <summary>
        /// 标识 ForegroundDisabled 依赖属性。
        /// </summary>
        public static readonly DependencyProperty ForegroundDisabledBrushProperty =
            DependencyProperty.Register("ForegroundDisabledBrush", typeof(SolidColorBrush), typeof(CheckButton));

        /// <summary>
        /// 获取或设置禁用时前景的画刷。
        /// </summary> 
        [Description("获取或设置禁用时前景的画刷。")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public SolidColorBrush ForegroundDisabledBrush
        {
            // A null result means no disabled brush was given; this class does not fall back to
            // Foreground.
            get { return (SolidColorBrush)GetValue(ForegroundDisabledBrushProperty); }
            set { SetValue(ForegroundDisabledBrushProperty, value); }
        }

        /// <summary>
        /// 标识 BackgroundPressed 依赖属性。
        /// </summary>
        public static readonly DependencyProperty BackgroundPressedBrushProperty =
            DependencyProperty.Register("BackgroundPressedBrush", typeof(SolidColorBrush), typeof(CheckButton));

        /// <summary>
        /// 获取或设置鼠标按下时背景的画刷。
        /// </summary>
        [Description("获取或设置鼠标按下时背景的画刷。")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public SolidColorBrush BackgroundPressedBrush
        {
            // The name string passed to Register must match this property name for XAML and
            // bindings to resolve it.
            get { return (SolidColorBrush)GetValue(BackgroundPressedBrushProperty); }
            set { SetValue(BackgroundPressedBrushProperty, value); }
        }

        /// <summary>
        /// 标识 BackgroundMouseOver 依赖属性。
        /// </summary>
        public static readonly DependencyProperty BackgroundMouseOverBrushProperty =
            DependencyProperty.Register("BackgroundMouseOverBrush", typeof(SolidColorBrush), typeof(CheckButton));

        /// <summary>
        /// 获取或设置鼠标悬停时背景的画刷。
        /// </summary> 
        [Description("获取或设置鼠标悬停时背景的画刷。")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public SolidColorBrush BackgroundMouseOverBrush
        {
            // Mouse-over and pressed brushes are stored separately; which one wins when both apply
            // is decided by whatever style reads them.
            get { return (SolidColorBrush)GetValue(BackgroundMouseOverBrushProperty); }
            set { SetValue(BackgroundMouseOverBrushProperty, value); }
        }

        /// <summary>
        /// 标识 BackgroundDisabled 依赖属性。
        /// </summary>
        public static readonly DependencyProperty BackgroundDisabledBrushProperty =
            DependencyProperty.Register("BackgroundDisabledBrush", typeof(SolidColorBrush), typeof(CheckButton));

        /// <summary>
        /// 获取或设置禁用时背景的画刷。
        /// </summary> 
        [Description("获取或设置禁用时背景的画刷。")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public SolidColorBrush BackgroundDisabledBrush
        {
            get { return (SolidColorBrush)GetValue(BackgroundDisabledBrushProperty); }
            set { SetValue(BackgroundDisabledBrushProperty, value); }
        }

        /// <summary>
        /// 标识 BorderPressed 依赖属性。
        /// </summary>
        public static readonly DependencyProperty BorderPressedBrushProperty =
            DependencyProperty.Register("BorderPressedBrush", typeof(SolidColorBrush), typeof(CheckButton));

        /// <summary>
        /// 获取或设置鼠标按下时边框的画刷。
        /// </summary>
        [Description("获取或设置鼠标按下时边框的画刷。")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public SolidColorBrush BorderPressedBrush
        {
            get { return (SolidColorBrush)GetValue(BorderPressedBrushProperty); }
            set { SetValue(BorderPressedBrushProperty, value); }
        }

        /// <summary>
        /// 标识 BorderMouseOver 依赖属性。
        /// </summary>
        public static readonly DependencyProperty BorderMouseOverBrushProperty =
            DependencyProperty.Register("BorderMouseOverBrush", typeof(SolidColorBrush), typeof(CheckButton));

        /// <summary>
        /// 获取或设置鼠标悬停时边框的画刷。
        /// </summary> 
        [Description("获取或设置鼠标悬停时边框的画刷。")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public SolidColorBrush BorderMouseOverBrush
        {
            get { return (SolidColorBrush)GetValue(BorderMouseOverBrushProperty); }
            set { SetValue(BorderMouseOverBrushProperty, value); }
        }

        /// <summary>
        /// 标识 BorderDisabled 依赖属性。
        /// </summary>
        public static readonly DependencyProperty BorderDisabledBrushProperty =
            DependencyProperty.Register("BorderDisabledBrush", typeof(SolidColorBrush), typeof(CheckButton));

        /// <summary>
        /// 获取或设置禁用时边框的画刷。
        /// </summary> 
        [Description("获取或设置禁用时边框的画刷。")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public SolidColorBrush BorderDisabledBrush
        {
            // Last of the nine state brushes, one for each pairing of foreground, background or
            // border with pressed, mouse-over or disabled.
            get { return (SolidColorBrush)GetValue(BorderDisabledBrushProperty); }
            set { SetValue(BorderDisabledBrushProperty, value); }
        }

        /// <summary>
        /// 标识 CornerRadius 依赖属性。
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius",
                typeof(CornerRadius), typeof(CheckButton));

        /// <summary>
        /// 获取或设置此元素的角倒圆的程度。
        /// </summary>
        [Description("获取或设置此元素的角倒圆的程度。")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public CornerRadius CornerRadius
        {
            // CornerRadius is a struct, so an unset value unboxes to the default instance with all
            // four radii 0 rather than null.
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }


        /// <summary>
        /// 标识CheckedContent依赖属性。
        /// </summary>
        public static readonly DependencyProperty CheckedContentProperty =
            DependencyProperty.Register("CheckedContent", typeof(object), typeof(CheckButton));

        /// <summary>
        /// 获取或设置选中后状态显示内容。
        /// </summary>
        [Description("获取或设置选中后状态显示内容。")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public object CheckedContent
        {
            // Typed as object, so any content, such as a string or a UIElement, is stored and
            // returned without a cast; unset it is null.
            get { return GetValue(CheckedContentProperty); }
            set { SetValue(CheckedContentProperty, value); }
        }


        /// <summary>
        /// 标识CheckedIconResourceKey依赖属性。
        /// </summary>
        public static readonly DependencyProperty CheckedIconResourceKeyProperty =
            DependencyProperty.Register("CheckedIconResourceKey", typeof(string), typeof(CheckButton));

        /// <summary>
        /// 获取或设置选中状态下图标资源的key值。
        /// </summary>
        [Description("获取或设置选中状态下图标资源的key值。")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string CheckedIconResourceKey
        {
            // Holds only the key string; no resource lookup happens in this class, and null is
            // returned when unset.
            get { return (string)GetValue(CheckedIconResourceKeyProperty); }
            set { SetValue(CheckedIconResourceKeyProperty, value); }
        }

        /// <summary>
        /// 标识UnCheckIconResourceKey依赖属性。
        /// </summary>
        public static readonly DependencyProperty UnCheckIconResourceKeyProperty =
            DependencyProperty.Register("UnCheckIconResourceKey", typeof(string), typeof(CheckButton));

        /// <summary>
        /// 获取或设置未选中状态下图标资源的key值。
        /// </summary>
        [Description("获取或设置未选中状态下图标资源的key值。")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string UnCheckIconResourceKey
        {
            // Independent of CheckedIconResourceKey; setting one neither sets nor clears the
            // other.
            get { return (string)GetValue(UnCheckIconResourceKeyProperty); }
            set { SetValue(UnCheckIconResourceKeyProperty, value); }
        }

        /// <summary>
        /// 标识IconWidth依赖属性。
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty =
            DependencyProperty.Register("IconWidth", typeof(double), typeof(CheckButton));

        /// <summary>
        /// 获取或设置图标元素的宽度。
        /// </summary>
        [Description("获取或设置图标元素的宽度。")]
        [System.Windows.Localizability(LocalizationCategory.None, Readability = Readability.Unreadable)]
        [TypeConverter(typeof(LengthConverter))]
        public double IconWidth
        {
            // Unset, the double default is 0; the LengthConverter on the wrapper lets XAML give
            // "Auto", which becomes NaN, or lengths with units such as "12pt" or "1in", converted
            // to device-independent pixels.
            get { return (double)GetValue(IconWidthProperty); }
            // Values set from code skip the converter, and with no validation callback registered,
            // NaN and negative numbers are stored as given.
            set { SetValue(IconWidthProperty, value); }
        }

        /// <summary>
        /// 标识IconHeight依赖属性。
        /// </summary>
        public static readonly DependencyProperty IconHeightProperty =
            DependencyProperty.Register("IconHeight", typeof(double), typeof(CheckButton));

        /// <summary>
        /// 获取或设置图标元素的高度。
        /// </summary>
        [Description("获取或设置图标元素的高度。")]
        [System.Windows.Localizability(LocalizationCategory.None, Readability = Readability.Unreadable)]
        [TypeConverter(typeof(LengthConverter))]
        public double IconHeight
        {
            // Same conversion and default as IconWidth; the two are stored separately, so a
            // non-square icon size is allowed.
            get { return (double)GetValue(IconHeightProperty); }
            set { SetValue(IconHeightProperty, value); }
        }

        /// <summary>
        /// 标识IconMargin依赖属性。
        /// </summary>
        public static readonly DependencyProperty IconMarginProperty =
            DependencyProperty.Register("IconMargin", typeof(Thickness), typeof(CheckButton));

        /// <summary>
        /// 获取或设置图标元素的外边距。
        /// </summary>
        [Description("获取或设置图标元素的外边距。")]
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public Thickness IconMargin
        {
            // Thickness is a struct, so unset this is a zero margin on all four sides.
            get { return (Thickness)GetValue(IconMarginProperty); }
            set { SetValue(IconMarginProperty, value); }
        }
    }
}
