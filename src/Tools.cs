/*
 * Static helpers for a WPF plugin: walking the visual tree, showing message boxes on the UI
 * thread, searching a menu tree, converting between JSON and objects, packing dates and times into
 * integers, looking up dictionary prompts, building grid columns from attributes, turning an
 * unpacker row into a dynamic object, and creating instances from an assembly file. The methods
 * share no state; each reads only its arguments and returns a result. Most converters swallow
 * exceptions and return null, an empty string or a default value, so callers must check for those
 * instead of catching.
 */
using TORREBEX.WPF.Controls;
using PELVORIO.Framework;
using PELVORIO.Plugins.SettleDomain.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using TORREBEX.Communication;
using TORREBEX.WPF.Core;
using PELVORIO.Framework.Models.LocalStorage;
using PELVORIO.Plugins.SettleDomain.Sdk;
using System.Linq;

namespace PELVORIO.Plugins.SettleDomain
{
    public sealed class Tools
    {
        /// <summary>
        /// Depth-first search that returns the first descendant of type T whose Name equals
        /// childName. A child of the right type but the wrong name is still searched below before
        /// its next sibling is tried. Returns null when nothing matches.
        /// </summary>
        public static T FindFirstVisualChild<T>(DependencyObject obj, string childName) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);

                if (child != null && child is T && child.GetValue(FrameworkElement.NameProperty).ToString() == childName)
                {
                    return (T)child;
                }
                else
                {
                    var childOfChild = FindFirstVisualChild<T>(child, childName);

                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first search for the first descendant of type T, ignoring names; obj itself is
        /// never tested, and a null obj yields null.
        /// </summary>
        public static T FindSingleVisualChildren<T>(DependencyObject obj) where T:DependencyObject
        {
            T t = null;
            if (obj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    var child = VisualTreeHelper.GetChild(obj, i);
                    if (child != null && child is T)
                    {
                        t = child as T;
                        break;
                    }
                    // Only reached when the child is not a T, so its whole subtree is searched
                    // before moving on to the next sibling.
                    t = FindSingleVisualChildren<T>(child);
                    if (t!=null)
                    {
                        break;
                    }
                }
            }

            return t;
        }

        /// <summary>
        /// Walks up through the visual parents starting with obj itself, so obj is returned when it
        /// is already a T; null comes back once the root's parent is reached.
        /// </summary>
        public static T FindVisualParent<T>(DependencyObject obj) where T : class
        {
            while (obj != null)
            {
                if (obj is T)
                    return obj as T;

                obj = VisualTreeHelper.GetParent(obj);
            }
            return null;
        }

        /// <summary>
        /// Maps the result's ErrorLevel to a box type; any level other than Info, Warn or Error
        /// leaves None, which shows the text with no title or icon.
        /// </summary>
        public static void MessageBox(ITaskResult result)
        {
            MessageBoxEm type = MessageBoxEm.None;
            switch (result.ErrorLevel)
            {
                case ErrorLevel.Info:
                    type = MessageBoxEm.Info;
                    break;
                case ErrorLevel.Warn:
                    type = MessageBoxEm.Warning;
                    break;
                case ErrorLevel.Error:
                    type = MessageBoxEm.Error;
                    break;
            }
            MessageBox(result.ErrorInfo, type, MessageBoxButton.OK);
        }

        public static void MessageBox(string info, MessageBoxEm type = MessageBoxEm.Info, MessageBoxButton btn = MessageBoxButton.OK)
        {
            string title = string.Empty;
            var image = MessageBoxImage.None;
            // Error and any value not listed fall into the default branch; only None leaves the
            // title empty.
            switch (type)
            {
                case MessageBoxEm.Info:
                    title = "提示";
                    image = MessageBoxImage.Asterisk;
                    break;
                case MessageBoxEm.Warning:
                    title = "警告";
                    image = MessageBoxImage.Exclamation;
                    break;
                case MessageBoxEm.None:
                    break;
                default:
                    title = "错误";
                    image = MessageBoxImage.Hand;
                    break;
            }
            // Dispatcher.Invoke runs the call on the UI thread and waits for it, so this method
            // can be used from a worker thread; the main window is the owner.
            Application.Current.Dispatcher.Invoke(() =>
               {
                   HsMessageBox.Show(Application.Current.MainWindow, info, title, btn, image);
               });
        }

        /// <summary>
        /// Depth-first pre-order search through menus and their Children. A menu matches when its
        /// Id string equals menuid.ToString(), so 7 matches "7" but not "07". Returns the first
        /// match, or null.
        /// </summary>
        public static MenuInfo SearchMenu(int menuid, IEnumerable<MenuInfo> menus)
        {
            foreach (var menu in menus)
            {
                if (menu.Id.Equals(menuid.ToString()))
                {
                    return menu;
                }
                if (menu.Children != null && menu.Children.Count > 0)
                {
                    var findmenu = SearchMenu(menuid, menu.Children);
                    if (findmenu != null)
                    {
                        return findmenu;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null both when the text does not look like JSON and when parsing fails; nested
        /// objects come back as ExpandoObjects through ExpandoObjectConverter.
        /// </summary>
        public static ExpandoObject JsonToExpandoObject(string jsonText)
        {
            try
            {
                if (IsJson(jsonText))
                {
                    return JsonConvert.DeserializeObject<ExpandoObject>(jsonText,
                        new ExpandoObjectConverter());
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Same null-on-failure rule as JsonToExpandoObject, but deserialises into T.
        /// </summary>
        public static T JsonToObject<T>(string jsonText) where T : class
        {
            try
            {
                if (IsJson(jsonText))
                {
                    return JsonConvert.DeserializeObject<T>(jsonText);
                }
                return null;

            }
            catch (Exception)
            {
                return null;

            }
        }

        /// <summary>
        /// Only a shape check: after trimming CR, LF and spaces (not tabs) the text must be at
        /// least two characters long and start and end with matching braces or brackets. "{x}"
        /// passes, so parsing may still fail afterwards.
        /// </summary>
        public static bool IsJson(string jsonText)
        {
            if (!string.IsNullOrEmpty(jsonText))
            {
                jsonText = jsonText.Trim(new char[] { '\r', '\n', ' ' });
                if (jsonText.Length > 1)
                {
                    char c1 = jsonText[0];
                    char c2 = jsonText[jsonText.Length - 1];
                    return (c1 == '{' && c2 == '}') || (c1 == '[' && c2 == ']');
                }
            }
            return false;
        }

        /// <summary>
        /// Null-valued members are left out of the output; any serialisation error yields an empty
        /// string.
        /// </summary>
        public static string ObjectToJson<T>(T obj) where T : class
        {
            try
            {
                return JsonConvert.SerializeObject(obj,
                    new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore,
                        MissingMemberHandling = MissingMemberHandling.Ignore
                    });
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Packs a date as year*10000 + month*100 + day, so month 3 and day 5 end the number in
        /// 0305; the time of day is dropped.
        /// </summary>
        public static int DateTimeToIntDate(DateTime date)
        {
            int result = 0;
            try
            {
                result = date.Year * 10000 + date.Month * 100 + date.Day;
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Parses with the given format and the current culture. Blank input and text that does not
        /// fit the format both return default(DateTime), which callers cannot tell apart from a
        /// real value equal to it.
        /// </summary>
        public static DateTime FormatDateTime(string dateTime, string format = "yyyyMMdd HHmmss")
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(dateTime))
                {
                    return DateTime.ParseExact(dateTime, format, CultureInfo.CurrentCulture);
                }
            }
            catch (Exception)
            {

            }
            return default(DateTime);
        }

        /// <summary>
        /// Inverse of DateTimeToIntDate plus a packed HHmmss time: the date's last four digits give
        /// month and day, and time 143005 gives 14:30:05. Invalid parts such as month 13 make the
        /// DateTime constructor throw, and nothing here catches it.
        /// </summary>
        public static DateTime IntToDateTime(int date, int time = 0)
        {
            int year = date / 10000;
            int month = (date % 10000) / 100;
            int day = date % 100;
            int hour = time / 10000;
            int min = (time % 10000) / 100;
            int second = time % 100;
            return new DateTime(year, month, day, hour, min, second);
        }

        /// <summary>
        /// Formats a duration in seconds as minutes and seconds; 125 becomes "2分5秒" and 120 becomes
        /// "2分", because a zero part is skipped.
        /// </summary>
        public static string FormatFlowTime(int Time)
        {
            string formattime = "";
            // An hour or more, or a negative time, is out of range.
            if (Time >= 3600 || Time < 0)
            {
                formattime = "???";
            }
            else if (Time < 60 && Time == 0)
            {
                formattime = Time + "秒";
            }
            else
            {
                int min = Time / 60;
                int sec = Time % 60;
                if (min > 0)
                    formattime = min + "分";
                if (sec > 0)
                    formattime = formattime + sec + "秒";
            }
            return formattime;
        }

        /// <summary>
        /// Looks up the display prompt of subEntry. A non-blank English dictionary name takes
        /// precedence over dictEntry; when both are blank or no item is found, subEntry itself is
        /// returned.
        /// </summary>
        public static string GetDictPrompt(string subEntry, string dicEnName = "", string dictEntry = "")
        {
            string name = subEntry;
            UfcDictionaryItem dic = null;
            if (string.IsNullOrWhiteSpace(dicEnName))
            {
                if (!string.IsNullOrWhiteSpace(dictEntry))
                {
                    dic = PelvorioContext.UfcDic.GetSysDictionaryByDictEntry(dictEntry, subEntry);
                }
            }
            else
            {
                dic = PelvorioContext.UfcDic.GetSysDictionaryByEnglishName(dicEnName, subEntry);
            }
            if (dic != null)
            {
                name = dic.DictPrompt;
            }
            return name;
        }

        /// <summary>
        /// Same precedence as GetDictPrompt, but returns the whole entry list; null when both names
        /// are blank.
        /// </summary>
        public static List<UfcDictionaryItem> GetDictEntry(string dicEnName = "", string dictEntry = "")
        {
            if (string.IsNullOrWhiteSpace(dicEnName))
            {
                if (!string.IsNullOrWhiteSpace(dictEntry))
                {
                    return PelvorioContext.UfcDic.GetSysDictionaryByDictEntry(dictEntry);
                }
            }
            else
            {
                return PelvorioContext.UfcDic.GetSysDictionaryByEnglishName(dicEnName);
            }
            return null;
        }

        /// <summary>
        /// Builds grid column definitions from every public property of T that carries
        /// FieldColumnAttribute. A property with several such attributes gives several columns, all
        /// bound to the property name.
        /// </summary>
        public static ObservableCollection<AppendColumn> GetFieldColumn<T>()
        {
            List<AppendColumn> col = new List<AppendColumn>();
            var properties = typeof(T).GetProperties();
            foreach (var item in properties)
            {
                if (item.IsDefined(typeof(FieldColumnAttribute), false))
                {
                    var cumAttrs = item.GetCustomAttributes(typeof(FieldColumnAttribute), false) as FieldColumnAttribute[];
                    foreach (var cumAttr in cumAttrs)
                    {
                        AppendColumn column = new AppendColumn()
                        {
                            Ordinal = cumAttr.Ordinal,
                            BindingField = item.Name,
                            Width = cumAttr.Width,
                            WidthUnitType = cumAttr.WidthUnitType,
                            Header = cumAttr.Header,
                            StringFormat = cumAttr.StringFormat,
                            HeaderTempKey = cumAttr.HeadTempKey,
                            CellTempKey = cumAttr.CellTempKey,
                            ColumnAlign = cumAttr.ColumnAlign
                        };
                        if (cumAttr.Converter != null)
                        {
                            // The converter type needs a public parameterless constructor and must
                            // implement IValueConverter, otherwise this line throws.
                            column.Converter = (IValueConverter)cumAttr.Converter.GetConstructor(Type.EmptyTypes).Invoke(null);
                            column.ConverterParameter = cumAttr.ConverterParameter;
                        }
                        col.Add(column);
                    }
                }
            }
            if (col.Count > 0)
            {
                // Sorted with AppendColumn's own comparison. When T has no annotated property the
                // method returns null rather than an empty collection.
                col.Sort();
                return new ObservableCollection<AppendColumn>(col);
            }
            return null;
        }

        /// <summary>
        /// Copies the current row of the unpacker into an ExpandoObject keyed by column name, so
        /// fields can be read as dynamic members; a null or empty unpacker gives null. Adding the
        /// same column name twice throws, so names must be unique.
        /// </summary>
        public static dynamic T2UnPackerByDynamic(IT2UnPacker unpacker)
        {
            if (null != unpacker && !unpacker.IsEmpty)
            {
                IDictionary<String, object> t2Object = new ExpandoObject();

                for (int i = 0; i < unpacker.ColumnCount; i++)
                {
                    t2Object.Add(unpacker.GetColName(i), GetValueByIndex(unpacker, i));
                }
                return t2Object;
            }
            return null;
        }

        /// <summary>
        /// 取得列值
        /// </summary>
        /// <param name="unpacker"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private static object GetValueByIndex(IT2UnPacker unpacker, int index)
        {


            //取得当前的列的数据类型
            char colType = (char)unpacker.GetColType(index);
            //取得列名
            var colName = unpacker.GetColName(index);
            // The column type code decides which getter is used: 'D' and 'F' both read a double,
            // strings are trimmed, and any other code throws NotSupportedException.
            switch (colType)
            {
                case 'S':
                    return unpacker.GetStr(colName).Trim();
                case 'I':
                    return unpacker.GetInt(colName);
                case 'L':
                    return unpacker.GetInt64(colName);
                case 'D':
                    return unpacker.GetDouble(colName);
                case 'C':
                    return unpacker.GetChar(colName);
                case 'R':
                    return unpacker.GetRaw(colName);
                case 'F':
                    return unpacker.GetDouble(colName);
                default:
                    throw new NotSupportedException("不支持的类型，目前只支持常量");
            }
        }


        /// <summary>
        /// Joins values with splitChar. For value types the items themselves are joined and
        /// splitField is ignored; for other types the named property of each item is read, and null
        /// is returned if T has no such property.
        /// </summary>
        public static string GetSplitStr<T>(IEnumerable<T> list, string splitField, char splitChar = ',')
        {
            if (list == null)
            {
                throw new ArgumentNullException("入参数据源不能为空");
            }
            var type = typeof(T);
            if (type.IsValueType)
            {
                return string.Join(splitChar.ToString(), list);
            }
            else
            {
                var property = type.GetProperty(splitField);
                if (property == null)
                {
                    return null;
                }
                List<string> field = new List<string>();
                foreach (T item in list)
                {
                    field.Add(property.GetValue(item).ToString());
                }
                return string.Join(splitChar.ToString(), field);
            }
        }

        /// <summary>
        /// Reverse of GetSplitStr: splits splitStr and collects the items whose splitField property
        /// text equals a token. Results follow token order, and a repeated token or one matching
        /// several items adds every match, so duplicates are kept. result is always a new list,
        /// left empty on null input, blank text or an unknown property.
        /// </summary>
        public static void GetSplitList<T>(IEnumerable<T> list, string splitStr, string splitField, out List<T> result, char splitChar = ',')
        {
            result = new List<T>();
            if (list == null || string.IsNullOrWhiteSpace(splitStr))
            {
                return;
            }
            PropertyInfo property = typeof(T).GetProperty(splitField);
            if (property == null)
            {
                return;
            }
            foreach (var token in splitStr.Split(splitChar))
            {
                foreach (T item in list)
                {
                    if (token == property.GetValue(item).ToString())
                    {
                        result.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// 通过当前File加载程序集类
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="path"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public static bool GetInstanceByPath<T>(string path, out IEnumerable<T> list)
        {
            list = null;
            if (File.Exists(path))
            {
                list = GetInstanceByDllPath<T>(path);
                // True whenever the file exists, even if loading failed and the returned list is
                // empty.
                return true;
            }
            return false;
        }

        /// <summary>
        /// 通过指定dll文件路径加载程序集类
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dllpath"></param>
        /// <returns></returns>
        public static IEnumerable<T> GetInstanceByDllPath<T>(string dllpath)
        {
            // Creates one instance of each non-abstract type in the assembly that is assignable to
            // T.
            var instances = new List<T>();
            Assembly assembly = null;
            try
            {
                assembly = Assembly.LoadFile(dllpath);
                foreach (Type type in assembly.GetTypes())
                {
                    // Abstract classes and interfaces have no instance to create.
                    if (typeof(T).IsAssignableFrom(type) && !type.IsAbstract)
                    {
                        // The type is created by its namespace-qualified name, which needs a
                        // public parameterless constructor.
                        var inst = assembly.CreateInstance(type.Namespace + "." + type.Name);
                        instances.Add((T)inst);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a load error or a failed cast, is logged, and the instances
                // made before it are still returned.
                UcfContext.LogException(ex);
            }
            return instances;
        }
    }
}
