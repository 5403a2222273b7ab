/*
 * Supplies WPF binding converters for four jobs: a brush per flow status, a display name per log
 * category, a resource looked up by key, and a fallback that replaces null or blank values. Each
 * class stands alone, and the only state is the brush properties set on
 * FlowStatusToBrushConverter. Every ConvertBack except ValueTypeToStringConverter's throws
 * NotSupportedException, so bindings that use the other three must stay one-way.
 */
namespace PELVORIO.Plugins.SettleDomain.Converter
{
    using PELVORIO.Framework.Models.LocalStorage;
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;

    /// <summary>
    /// 流程状态转为背景带上图标
    /// </summary>
    public class FlowStatusToBrushConverter : IValueConverter
    {
        /// <summary>
        /// The four brushes are set by whoever declares the converter; a brush left unset makes its
        /// status return null.
        /// </summary>
        public Brush FlowBrushNormal { get; set; }

        public Brush FlowBrushPlay { get; set; }

        public Brush FlowBrushFinished { get; set; }

        public Brush FlowBrushFailed { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-FlowStatus value skips straight to the final return of
            // FlowBrushNormal.
            if (value != null && value is Model.FlowStatus)
            {
                // Only the exact string "1" selects the four-way mapping. Any other parameter,
                // including null, uses the two-way split below.
                if (parameter != null && parameter.ToString().Equals("1"))
                {
                    switch ((Model.FlowStatus)value)
                    {
                        case Model.FlowStatus.Normal:
                            return FlowBrushNormal;

                        case Model.FlowStatus.Play:
                            return FlowBrushPlay;

                        case Model.FlowStatus.Finished:
                            return FlowBrushFinished;

                        case Model.FlowStatus.Failed:
                            return FlowBrushFailed;

                        // Reached by any FlowStatus value other than the four cases above; it
                        // gives null, not FlowBrushNormal.
                        default:
                            return null;
                    }
                }
                else
                {
                    // Two-way mode: Finished gets FlowBrushFinished, and every other status,
                    // Failed and Play included, gets FlowBrushNormal.
                    if ((Model.FlowStatus)value != Model.FlowStatus.Finished)
                    {
                        return FlowBrushNormal;
                    }
                    else
                    {
                        return FlowBrushFinished;
                    }
                }
            }

            return FlowBrushNormal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// 处理类型转字符串
    /// </summary>
    public class ValueTypeToStringConverter : IValueConverter
    {
        /// <summary>
        /// A null value is shown as the parameter, so a binding can supply placeholder text; with
        /// no parameter the result stays null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return parameter;

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Blank input (null, empty or whitespace-only text) is replaced; any other value is
            // passed back unchanged.
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
            {
                if (parameter == null)
                {
                    // Without a parameter, the fallback is the default of the target type, matched
                    // by exact FullName: 0 for the numeric types, '\0' for char, false for bool
                    // and an empty string for string. A nullable target such as int? has a
                    // FullName starting "System.Nullable`1", matches none of these and gets null.
                    if (targetType.FullName == "System.Int32")
                        return GetDefault<int>();
                    else if (targetType.FullName == "System.Int64")
                        return GetDefault<Int64>();
                    else if (targetType.FullName == "System.Int16")
                        return GetDefault<Int16>();
                    else if (targetType.FullName == "System.Decimal")
                        return GetDefault<decimal>();
                    else if (targetType.FullName == "System.Char")
                        return GetDefault<char>();
                    else if (targetType.FullName == "System.Single")
                        return GetDefault<Single>();
                    else if (targetType.FullName == "System.Double")
                        return GetDefault<double>();
                    else if (targetType.FullName == "System.Boolean")
                        return GetDefault<bool>();
                    else if (targetType.FullName == "System.String")
                        return string.Empty;
                    else
                        return null;
                }
                else
                {
                    // A supplied parameter is returned as it is, whatever the target type.
                    return parameter;
                }
            }

            return value;
        }

        /// <summary>
        /// Boxes default(T) so that each branch above can return it as object.
        /// </summary>
        private object GetDefault<T>()
        {
            return default(T);
        }
    }

    /// <summary>
    /// 处理日志类型
    /// </summary>
    public class LogCategoryConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string log = "";
            if (value != null)
            {
                // The cast expects a boxed LogCategory; a value of an unrelated type throws
                // InvalidCastException. A null value gives the empty string, and a member with no
                // case below gives "未知".
                switch ((UCF.LogHelper.LogCategory)value)
                {
                    case UCF.LogHelper.LogCategory.OperationSystem: log = "操作系统"; break;
                    case UCF.LogHelper.LogCategory.Network: log = "网络"; break;
                    case UCF.LogHelper.LogCategory.Service: log = "服务"; break;
                    case UCF.LogHelper.LogCategory.Configuration: log = "配置"; break;
                    case UCF.LogHelper.LogCategory.Exception: log = "异常"; break;
                    case UCF.LogHelper.LogCategory.Message: log = "消息"; break;
                    case UCF.LogHelper.LogCategory.Flow: log = "流程"; break;
                    case UCF.LogHelper.LogCategory.Module: log = "模块"; break;
                    case UCF.LogHelper.LogCategory.Plug: log = "外挂"; break;
                    case UCF.LogHelper.LogCategory.Business: log = "业务处理"; break;
                    case UCF.LogHelper.LogCategory.SeatFilter: log = "席位过滤"; break;
                    case UCF.LogHelper.LogCategory.ContractPrefixFilter: log = "合同前缀过滤"; break;
                    default: log = "未知"; break;
                }
            }
            return log;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// 资源键转为资源（控件模板按键显示图标）
    /// </summary>
    public class ResourceKeyToResourceConverter : IValueConverter
    {
        /// <summary>
        /// Looks the key up in the application's resources; a missing key or no key gives null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The ?. also gives null when Application.Current is null, that is, when no WPF
            // Application object exists.
            return value == null ? null : System.Windows.Application.Current?.TryFindResource(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
