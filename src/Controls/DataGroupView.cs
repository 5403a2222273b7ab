/*
 * Shows hierarchical data as a tree whose rows line up under grid columns with sortable headers.
 * Columns are declared into Columns directly or come from AppendColumns, whose entries
 * CreateColumn turns into cached DataGroupViewColumn objects that pass through _appendcolumns,
 * whose handler mirrors them into Columns. A sort from SortCommand runs PrepareForSort,
 * PerformSort and DefaultSort. The column's direction cycles ascending, descending, none, and the
 * descriptions go onto the default view of each top-level item's child collection, which is found
 * by reflection. The header presenter found after template application holds the headers whose
 * attached SortDirection mirrors that state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using PELVORIO.Plugins.SettleDomain.Model;
using TORREBEX.WPF.Core;

namespace PELVORIO.Plugins.SettleDomain.Controls
{
    /// <summary>
    /// 多列树形Gridview列表(多级组)
    /// </summary>
    [TemplatePart(Name = "PART_HeaderPresenter", Type = typeof(DataGroupViewHeaderPresenter))]
    public class DataGroupView : TreeView
    {

        #region Fields
        //列头容器
        private DataGroupViewHeaderPresenter _headerPresenter;
        //附加列容器
        private ObservableCollection<DataGroupViewColumn> _appendcolumns;
        //附加列与Gridview列的对应
        private IDictionary<AppendColumn, DataGroupViewColumn> _diccolumns;
        //附加列集合变化的处理（替换集合时从旧集合上移除）
        private NotifyCollectionChangedEventHandler _appendcolumnshandler;
        #endregion

        #region ctor
        /// <summary>
        /// 多列树形Gridview列表(多级组)
        /// </summary>
        public DataGroupView()
        {
            DefaultStyleKey = typeof(DataGroupView);
            // Columns is get-only and created once here, so it is never replaced; columns declared
            // in markup and columns generated from AppendColumns both live in this same
            // collection.
            Columns = new GridViewColumnCollection();
            // Subscribed before any column can be added, so every column added later gets the
            // auto-width check below.
            Columns.CollectionChanged += Columns_CollectionChanged;
            // Cache from each AppendColumn to the column built for it, so a column is built once
            // and the same instance can be found again for removal; this class only ever adds
            // entries to it, never removes them.
            _diccolumns = new Dictionary<AppendColumn, DataGroupViewColumn>();
            _appendcolumns = new ObservableCollection<DataGroupViewColumn>();
            // Append columns reach Columns only through this collection and its handler,
            // Appendcolumns_CollectionChanged.
            _appendcolumns.CollectionChanged += Appendcolumns_CollectionChanged;
        }

        /// <summary>
        /// Only Add changes are inspected. A DataGroupViewColumn whose Width is NaN, meaning no
        /// fixed width was given, is marked AutoWidth; columns of other types, and columns arriving
        /// through any other action, are left as they are.
        /// </summary>
        private void Columns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var item in e.NewItems)
                {
                    // Plain GridViewColumn entries fail this cast and are skipped.
                    DataGroupViewColumn dataGroupViewColumn = item as DataGroupViewColumn;

                    if (dataGroupViewColumn != null && double.IsNaN(dataGroupViewColumn.Width))
                    {
                        dataGroupViewColumn.AutoWidth = true;
                    }
                }
            }
        }

        #endregion

        #region dependency property
        /// <summary>
        /// 注册<see cref="DataGroupView"/>类的依赖项属性。
        /// </summary>
        static DataGroupView()
        {
            // The metadata override makes the default style keyed by DataGroupView apply instead
            // of the one for TreeView.
            DataGroupView.DefaultStyleKeyProperty.OverrideMetadata(typeof(DataGroupView), new FrameworkPropertyMetadata(typeof(DataGroupView)));
            
            // Properties registered without metadata take their type's default: null for reference
            // types, an all-zero value for CornerRadius and Thickness.
            GroupTemplateProperty = DependencyProperty.Register("GroupTemplate", typeof(DataTemplate), typeof(DataGroupView));

            ColumnHeaderContainerStyleProperty =
            DependencyProperty.Register("ColumnHeaderContainerStyle", typeof(Style), typeof(DataGroupView));

            ColumnHeaderTemplateProperty =
            DependencyProperty.Register("ColumnHeaderTemplate", typeof(DataTemplate), typeof(DataGroupView));

            ColumnHeaderTemplateSelectorProperty =
            DependencyProperty.Register("ColumnHeaderTemplateSelector", typeof(DataTemplateSelector), typeof(DataGroupView));

            // Column reordering defaults to allowed.
            AllowsColumnReorderProperty =
            DependencyProperty.Register("AllowsColumnReorder", typeof(bool), typeof(DataGroupView), new PropertyMetadata(true));

            ColumnHeaderToolTipProperty =
            DependencyProperty.Register("ColumnHeaderToolTip", typeof(object), typeof(DataGroupView));

            ColumnHeaderStringFormatProperty =
            DependencyProperty.Register("ColumnHeaderStringFormat", typeof(string), typeof(DataGroupView));

            ColumnHeaderContextMenuProperty =
            DependencyProperty.Register("ColumnHeaderContextMenu", typeof(ContextMenu), typeof(DataGroupView));

            CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(DataGroupView));

            SubItemMouseOverBackgroundBrushProperty =
            DependencyProperty.Register("SubItemMouseOverBackgroundBrush", typeof(Brush), typeof(DataGroupView));

            SubItemSelectedBackgroundBrushProperty =
            DependencyProperty.Register("SubItemSelectedBackgroundBrush", typeof(Brush), typeof(DataGroupView));

            // Default row height is 30; DataGroupViewItem registers its own LineHeight with the
            // same default, and the two are separate properties.
            LineHeightProperty = DependencyProperty.Register("LineHeight", typeof(double), typeof(DataGroupView), new PropertyMetadata(30D));

            // AppendColumns defaults to null; OnAppendColumnsChanged runs whenever a different
            // collection is assigned, and it is where columns are built and the collection's
            // change events are hooked.
            AppendColumnsProperty = DependencyProperty.Register("AppendColumns", typeof(ObservableCollection<AppendColumn>), typeof(DataGroupView), new UIPropertyMetadata(default(ObservableCollection<AppendColumn>), OnAppendColumnsChanged));

            ColumnHeaderBackgroundProperty =
            DependencyProperty.Register("ColumnHeaderBackground", typeof(Brush), typeof(DataGroupView));
            
            ColumnsMarginProperty = DependencyProperty.Register("ColumnsMargin", typeof(Thickness), typeof(DataGroupView), new PropertyMetadata(default(Thickness)));
            
            RowMarginProperty = DependencyProperty.Register("RowMargin", typeof(Thickness), typeof(DataGroupView), new PropertyMetadata(default(Thickness)));

            // SortDirection is attached to GridViewColumnHeader objects, not set on the view; its
            // default is null, meaning unsorted.
            SortDirectionProperty = DependencyProperty.RegisterAttached("SortDirection",
                typeof(ListSortDirection?),
                typeof(DataGroupView)
                );
        }

        public static readonly DependencyProperty SortDirectionProperty;


        /// <summary>
        /// Typed accessors for the attached SortDirection; PerformSort and PrepareForSort use the
        /// setter to copy a column's direction onto its header.
        /// </summary>
        public static void SetSortDirection(GridViewColumnHeader header, ListSortDirection? value)
        {
            header.SetValue(SortDirectionProperty, value);
        }
        public static ListSortDirection? GetSortDirection(
            GridViewColumnHeader header)
        {
            return (ListSortDirection?)
                header.GetValue(SortDirectionProperty);
        }

        /// <summary>
        /// 标识 AppendColumns 依赖项属性。
        /// </summary>
        public static readonly DependencyProperty AppendColumnsProperty;

        /// <summary>
        /// 获取或设置附加列。
        /// </summary>
        [Bindable(true), Description("获取或设置附加列。")]
        public ObservableCollection<AppendColumn> AppendColumns
        {
            get
            {
                return (ObservableCollection<AppendColumn>)GetValue(AppendColumnsProperty);
            }

            set
            {
                SetValue(AppendColumnsProperty, value);
            }
        }

        #region GroupTemplateProperty
        public static readonly DependencyProperty GroupTemplateProperty;
        public DataTemplate GroupTemplate
        {
            get
            {
                return (DataTemplate)GetValue(GroupTemplateProperty);
            }
            set
            {
                SetValue(GroupTemplateProperty, value);
            }
        }
        #endregion

        #region ColumnHeaderContainerStyleProperty
        /// <summary>
        /// 标识 ColumnHeaderContainerStyle 依赖属性
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderContainerStyleProperty;
        public Style ColumnHeaderContainerStyle
        {
            get
            {
                return (Style)GetValue(ColumnHeaderContainerStyleProperty);
            }
            set
            {
                SetValue(ColumnHeaderContainerStyleProperty, value);
            }
        }
        #endregion

        #region ColumnHeaderTemplateProperty
        public static readonly DependencyProperty ColumnHeaderTemplateProperty;
        public DataTemplate ColumnHeaderTemplate
        {
            get
            {
                return (DataTemplate)GetValue(ColumnHeaderTemplateProperty);
            }
            set
            {
                SetValue(ColumnHeaderTemplateProperty, value);
            }
        }
        #endregion

        #region ColumnHeaderTemplateSelectorProperty
        public static readonly DependencyProperty ColumnHeaderTemplateSelectorProperty;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataTemplateSelector ColumnHeaderTemplateSelector
        {
            get
            {
                return (DataTemplateSelector)GetValue(ColumnHeaderTemplateSelectorProperty);
            }
            set
            {
                SetValue(ColumnHeaderTemplateSelectorProperty, value);
            }
        }
        #endregion

        #region CornerRadiusProperty
        public static readonly DependencyProperty CornerRadiusProperty;
        public CornerRadius CornerRadius
        {
            get
            {
                return (CornerRadius)GetValue(CornerRadiusProperty);
            }
            set
            {
                SetValue(CornerRadiusProperty, value);
            }
        }
        #endregion

        #region SubItemMouseOverBackgroundBrushProperty
        public static readonly DependencyProperty SubItemMouseOverBackgroundBrushProperty;
        
        public Brush SubItemMouseOverBackgroundBrush
        {
            get
            {
                return (Brush)GetValue(SubItemMouseOverBackgroundBrushProperty);
            }
            set
            {
                SetValue(SubItemMouseOverBackgroundBrushProperty, value);
            }
        }
        #endregion

        #region SubItemSelectedBackgroundBrushProperty
        public static readonly DependencyProperty SubItemSelectedBackgroundBrushProperty;
        public Brush SubItemSelectedBackgroundBrush
        {
            get
            {
                return (Brush)GetValue(SubItemSelectedBackgroundBrushProperty);
            }
            set
            {
                SetValue(SubItemSelectedBackgroundBrushProperty, value);
            }
        }
        #endregion

        #region AllowsColumnReorderProperty
        public static readonly DependencyProperty AllowsColumnReorderProperty;
        public bool AllowsColumnReorder
        {
            get
            {
                return (bool)GetValue(AllowsColumnReorderProperty);
            }
            set
            {
                SetValue(AllowsColumnReorderProperty, value);
            }
        }
        #endregion

        #region ColumnHeaderToolTipProperty
        public static readonly DependencyProperty ColumnHeaderToolTipProperty;
        public object ColumnHeaderToolTip
        {
            get
            {
                return GetValue(ColumnHeaderToolTipProperty);
            }
            set
            {
                SetValue(ColumnHeaderToolTipProperty, value);
            }
        }
        #endregion

        #region ColumnHeaderStringFormatProperty
        public static readonly DependencyProperty ColumnHeaderStringFormatProperty;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ColumnHeaderStringFormat
        {
            get
            {
                return (string)GetValue(ColumnHeaderStringFormatProperty);
            }
            set
            {
                SetValue(ColumnHeaderStringFormatProperty, value);
            }
        }
        #endregion

        #region ColumnHeaderContextMenuProperty
        public static readonly DependencyProperty ColumnHeaderContextMenuProperty;
        public ContextMenu ColumnHeaderContextMenu
        {
            get
            {
                return (ContextMenu)GetValue(ColumnHeaderContextMenuProperty);
            }
            set
            {
                SetValue(ColumnHeaderContextMenuProperty, value);
            }
        }
        #endregion

        #region LineHeightProperty
        public static readonly DependencyProperty LineHeightProperty;
        [Localizability(LocalizationCategory.None, Readability = Readability.Unreadable), TypeConverter(typeof(LengthConverter))]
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
        #endregion

        #region ColumnHeaderBackgroundProperty
        public static readonly DependencyProperty ColumnHeaderBackgroundProperty;
        public Brush ColumnHeaderBackground
        {
            get
            {
                return (Brush)GetValue(ColumnHeaderBackgroundProperty);
            }
            set
            {
                SetValue(ColumnHeaderBackgroundProperty, value);
            }
        }
        #endregion

        #region ColumnsMarginProperty
        public static readonly DependencyProperty ColumnsMarginProperty;
        public Thickness ColumnsMargin
        {
            get
            {
                return (Thickness)GetValue(ColumnsMarginProperty);
            }
            set
            {
                SetValue(ColumnsMarginProperty, value);
            }
        }
        #endregion

        #region RowMarginProperty
        public static readonly DependencyProperty RowMarginProperty;
        public Thickness RowMargin
        {
            get
            {
                return (Thickness)GetValue(RowMarginProperty);
            }
            set
            {
                SetValue(RowMarginProperty, value);
            }
        }
        #endregion

        #region Columns
        /// <summary>
        /// Holds every column shown; the constructor's handler marks added NaN-width columns
        /// AutoWidth.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridViewColumnCollection Columns { get; }
        #endregion

        #endregion

        #region 重写方法

        /// <summary>                                                                          
        /// Invoked when a descendent in the visual tree calls ApplyTemplate().  
        /// There is no guarantee that the current instance is associated with 
        /// the visual tree when this method is executed.                      
        /// </summary>   
        public override void OnApplyTemplate()
        {
            // Do not remove this! Always call the method on the base class
            // ApplyTemplates passes the call on the the current
            // shown ControlTemplate. If the template is changed, the new 
            // template will get the call.
            base.OnApplyTemplate();

            // The header presenter is found by a depth-first search of the applied visual tree
            // rather than by template part name; it stays null when the template has none, and
            // SortCommand searches again while it is null.
            _headerPresenter = GetVisualChild<DataGroupViewHeaderPresenter>(this);

        }

        /// <summary>
        /// Depth-first search: each child is tested, and when it is not a T its own subtree is
        /// searched before the next sibling, so the first match in that order wins. Returns null
        /// when there are no children or no match; parent itself is never tested.
        /// </summary>
        private T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);

            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }

        /// <summary>
        /// Containers are always DataGroupViewItem: an item already of that type is its own
        /// container, any other item gets a new DataGroupViewItem, and DataGroupViewItem repeats
        /// this for nested levels.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is DataGroupViewItem;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {

            return new DataGroupViewItem();
        }

        /// <summary>
        /// Copies changes of _appendcolumns into Columns; new columns go to the end of Columns,
        /// after whatever it already holds. This class only calls Add and Remove on _appendcolumns,
        /// so each event carries either NewItems or OldItems.
        /// </summary>
        private void Appendcolumns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (DataGroupViewColumn newItem in e.NewItems.Cast<DataGroupViewColumn>())
                {
                    Columns.Add(newItem);
                }
            }

            if (e.OldItems != null)
            {
                foreach (DataGroupViewColumn oldItem in e.OldItems.Cast<DataGroupViewColumn>())
                {
                    Columns.Remove(oldItem);
                }
            }
        }

        /// <summary>
        /// AppendColumns 依赖项属性 changed 
        /// </summary>
        private static void OnAppendColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = d as DataGroupView;

            if (view != null)
            {
                // Columns of the previous collection leave the view but stay cached in
                // _diccolumns, and later edits of that collection no longer reach the view.
                var oldvalue = e.OldValue as ObservableCollection<AppendColumn>;
                // The stored handler is the one attached when this collection was assigned, so -=
                // removes exactly that delegate; entries with no cached column are skipped.
                if (oldvalue != null)
                {
                    oldvalue.CollectionChanged -= view._appendcolumnshandler;
                    foreach (AppendColumn col in oldvalue)
                    {
                        if (view._diccolumns.ContainsKey(col))
                        {
                            DataGroupViewColumn column = view._diccolumns[col];
                            view._appendcolumns.Remove(column);
                        }
                    }
                }
                var newValue = e.NewValue as ObservableCollection<AppendColumn>;
                if (newValue != null)
                {

                    // Each entry reuses its cached column or gets a new one that is then cached,
                    // and columns are appended in the collection's order. Example: assigning [A,
                    // B] and then [B, C] removes the columns of A and B, re-adds B's cached column
                    // and builds C's.
                    foreach (AppendColumn col in newValue)
                    {
                        DataGroupViewColumn column = null;
                        if (view._diccolumns.ContainsKey(col))
                        {
                            column = view._diccolumns[col];
                        }
                        else
                        {
                            // Building can throw when a HeaderTempKey or CellTempKey names a
                            // missing resource; the columns added before that stay in place and no
                            // handler is attached to the new collection.
                            column = CreateColumn(view, col);
                            if (column != null)
                            {

                                view._diccolumns.Add(col, column);
                            }
                        }

                        if (column != null)
                        {
                            // Adding here raises Appendcolumns_CollectionChanged, which puts the
                            // column into Columns.
                            view._appendcolumns.Add(column);
                        }
                    }


                    //订阅附加列集合的变化
                    view._appendcolumnshandler = delegate (object s, NotifyCollectionChangedEventArgs args)
                    {
                        // Keeps the view in step with later changes to this collection. Adds run
                        // before removes, so a Replace first appends the new column and then drops
                        // the old one. A moved column is already shown and keeps its place; a
                        // Reset (Clear) carries no old items, so every appended column leaves.
                        if (args.Action == NotifyCollectionChangedAction.Move)
                        {
                            return;
                        }
                        if (args.Action == NotifyCollectionChangedAction.Reset)
                        {
                            // ToList takes a copy first, because removing items from
                            // _appendcolumns while enumerating it directly would throw.
                            foreach (DataGroupViewColumn column in view._appendcolumns.ToList())
                            {
                                view._appendcolumns.Remove(column);
                            }
                        }
                        if (args.NewItems != null)
                        {
                            // New entries take the same cache-or-build step as the initial load
                            // and are appended at the end of Columns, whatever index they were
                            // inserted at in the source collection.
                            foreach (AppendColumn col in args.NewItems.Cast<AppendColumn>())
                            {
                                DataGroupViewColumn column = null;
                                if (view._diccolumns.ContainsKey(col))
                                {
                                    column = view._diccolumns[col];
                                }
                                else
                                {
                                    column = CreateColumn(view, col);
                                    if (column != null)
                                    {
                                        view._diccolumns.Add(col, column);
                                    }
                                }
                                if (column != null)
                                {
                                    view._appendcolumns.Add(column);
                                }
                            }
                        }
                        if (args.OldItems != null)
                        {
                            // A removed entry takes its cached column out of Columns but stays in
                            // the cache, so adding the same AppendColumn again reuses that column
                            // object.
                            foreach (AppendColumn col in args.OldItems.Cast<AppendColumn>())
                            {
                                if (view._diccolumns.ContainsKey(col))
                                {
                                    DataGroupViewColumn column = view._diccolumns[col];
                                    view._appendcolumns.Remove(column);
                                }
                            }
                        }
                    };
                    // The handler is kept on the view so the next assignment of AppendColumns can
                    // detach it.
                    newValue.CollectionChanged += view._appendcolumnshandler;
                }
            }
        }

        /// <summary>
        /// 创建附加列
        /// </summary>
        private static DataGroupViewColumn CreateColumn(FrameworkElement element, AppendColumn append)
        {
            // Builds a column from an AppendColumn description; the result is null only when
            // append is null.
            DataGroupViewColumn column = null;
            if (append != null)
            {
                // A null Width becomes NaN, which marks the column AutoWidth just below.
                column = new DataGroupViewColumn()
                {
                    SortMemberPath = append.SortMemberPath,
                    Header = append.Header,
                    Width = append.Width ?? double.NaN
                };
                if (double.IsNaN(column.Width))
                {
                    column.AutoWidth = true;
                }
                // A display binding is made only when BindingField is non-blank; its path is
                // evaluated against each row's data. Example: BindingField "Amount" with
                // StringFormat "N2" shows 1234.5 as 1,234.50 under an en-US culture.
                if (!string.IsNullOrWhiteSpace(append.BindingField))
                {
                    var binding = new Binding(append.BindingField)
                    {
                        Mode = append.BindingMode,
                        UpdateSourceTrigger = append.Trigger,
                    };
                    if (!string.IsNullOrWhiteSpace(append.StringFormat))
                    {
                        binding.StringFormat = append.StringFormat;
                    }

                    // ConverterParameter is applied only together with a Converter; a parameter
                    // given without a converter is dropped.
                    if (append.Converter != null)
                    {
                        binding.Converter = append.Converter;
                        if (append.ConverterParameter != null)
                        {
                            binding.ConverterParameter = append.ConverterParameter;
                        }
                    }
                    // A GridViewColumn with a DisplayMemberBinding does not use its CellTemplate,
                    // so when BindingField and CellTempKey are both set the cell template has no
                    // effect.
                    column.DisplayMemberBinding = binding;
                }
                // Keys are resolved with FindResource from the view up through its ancestors and
                // the application resources; FindResource throws when the key is not found, and
                // the cast throws when the resource is not a DataTemplate.
                if (!string.IsNullOrWhiteSpace(append.HeaderTempKey))
                {
                    column.HeaderTemplate = (DataTemplate)element.FindResource(append.HeaderTempKey);
                }

                if (!string.IsNullOrWhiteSpace(append.CellTempKey))
                {
                    column.CellTemplate = (DataTemplate)element.FindResource(append.CellTempKey);
                }
            }

            return column;
        }

        private void PerformSort(DataGroupViewColumn sortColumn)
        {
            PrepareForSort(sortColumn);
            // Next direction from the column's current one: null becomes Ascending, Ascending
            // becomes Descending, Descending becomes null. Three clicks on an unsorted column give
            // Ascending, Descending, then unsorted.
            ListSortDirection? dir = ListSortDirection.Ascending;

            switch (sortColumn.SortDirection)
            {
                case ListSortDirection.Ascending://顺序->倒序
                    dir = ListSortDirection.Descending;
                    break;
                case ListSortDirection.Descending://倒序->取消排序
                    dir = null;
                    break;
            }

            if (this.ItemsSource != null)
            {
                // The element type comes from the source type's generic arguments, e.g.
                // ObservableCollection<Group> gives [Group]; an array yields none, so no child
                // property is found and nothing is sorted, although PrepareForSort has already
                // run.
                Type[] arguments = this.ItemsSource.GetType().GetGenericArguments();
                string childPath = string.Empty;
                // The child collection name is the ItemsSource binding path of a
                // HierarchicalDataTemplate item template, e.g. {Binding Children} gives
                // "Children"; with any other item template it stays empty.
                if (ItemTemplate is HierarchicalDataTemplate template)
                {
                    if (template.ItemsSource is Binding binding)
                    {
                        childPath = this.GetPathFromBinding(binding);
                    }
                }
                PropertyInfo childProperty = null;
                if (arguments.Length != 0)
                {
                    // The first generic argument with a public property of that name wins.
                    foreach (Type objectPropertyType in arguments)
                    {
                        childProperty = objectPropertyType.GetProperty(childPath);
                        if (childProperty != null)
                            break;
                    }
                }
                if (childProperty != null)
                {
                    // Only the child collections of top-level items are sorted, one view per item;
                    // the top level itself and deeper levels are not touched. The default view is
                    // the one WPF shares with bindings to that collection, so the shown children
                    // reorder.
                    foreach (object item in ItemsSource)
                    {
                        var obj = childProperty.GetValue(item, null);
                        if (obj != null)
                        {
                            ICollectionView view = CollectionViewSource.GetDefaultView(obj);
                            // Shift is read again for each item, with the same test PrepareForSort
                            // used.
                            this.DefaultSort(view, sortColumn, !((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift), dir);
                            try
                            {
                                // If applying the descriptions throws, they are cleared so the
                                // view is left unsorted, and the error is rethrown wrapped, which
                                // also stops the loop for the remaining items.
                                view.Refresh();
                            }
                            catch (InvalidOperationException ex)
                            {
                                view.SortDescriptions.Clear();
                                throw new InvalidOperationException("DataGroupView排序异常", ex);
                            }
                        }
                    }

                    // The arrow comes from sortColumn.SortDirection, which only DefaultSort
                    // changes; when no item had a child collection or SortMemberPath is empty, the
                    // column keeps its old direction and the header shows that.
                    DataGroupViewHeaderPresenter headerpresenter = this._headerPresenter;

                    var col = headerpresenter?.Headers.FirstOrDefault(header => header.Column == sortColumn);
                    if (col != null)
                    {
                        SetSortDirection(col, sortColumn.SortDirection);
                    }
                }

            }
        }

        /// <summary>
        /// Without Shift, every other DataGroupViewColumn loses its direction and header arrow, so
        /// only the clicked one counts as sorted; with Shift all are kept. The clicked column is
        /// untouched so its current direction still drives PerformSort's cycle. Nothing happens
        /// while no header presenter has been found.
        /// </summary>
        private void PrepareForSort(DataGroupViewColumn sortColumn)
        {
            if ((System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift)
            {
                if (_headerPresenter?.Headers != null)
                {
                    foreach (GridViewColumnHeader headerToSort in _headerPresenter.Headers)
                    {
                        //不是当前点击的排序列
                        var column = headerToSort.Column as DataGroupViewColumn;
                        if ((column != null) && (column != sortColumn))
                        {
                            column.SortDirection = null;
                            //清空排序箭头
                            SetSortDirection(headerToSort, null);

                        }
                    }
                }
            }
        }
        // Note that the Shift setting pertains to whether or not the previous
        // sort is cleared. This allows for multiple sort descriptions. Also 
        // note that it does not mean reverse the current sort. If we choose
        // to re-sort on the same property we simply replace that entry in the 
        // collection of sort descriptions.
        private void DefaultSort(ICollectionView view, DataGroupViewColumn column, bool clearExistingSortDescriptions, ListSortDirection? listSortDirection)
        {
            // Edits one view's descriptions for the column's SortMemberPath; an empty path leaves
            // both the view and the column's direction unchanged.
            String sortPath = column.SortMemberPath;
            if (!String.IsNullOrEmpty(sortPath))
            {
                try
                {
                    // DeferRefresh gathers the clear, remove, replace and add into a single
                    // refresh when the block ends.
                    using (view.DeferRefresh())
                    {
                        int sortPropPresent = -1;

                        if (clearExistingSortDescriptions)
                        {
                            view.SortDescriptions.Clear();
                        }
                        else
                        {
                            // The existing entry for this path is only searched for when
                            // descriptions are kept; matching is ordinal and case-sensitive, so
                            // "amount" does not match "Amount".
                            int count = view.SortDescriptions.Count;
                            for (int i = 0; i < count; i++)
                            {
                                if (String.Compare(view.SortDescriptions[i].PropertyName, sortPath, StringComparison.Ordinal) == 0)
                                {
                                    sortPropPresent = i;
                                    break;
                                }
                            }
                        }

                        // A null direction adds nothing and drops this path's kept description,
                        // so the view no longer sorts by this column.
                        if (listSortDirection == null && sortPropPresent >= 0)
                        {
                            view.SortDescriptions.RemoveAt(sortPropPresent);
                        }
                        if (listSortDirection != null)
                        {
                            SortDescription oSortDesc = new SortDescription(sortPath, listSortDirection.Value);

                            // Example with Shift held and [Name Asc, Amount Asc]: clicking Amount
                            // gives Descending, so index 1 is replaced, giving [Name Asc, Amount
                            // Desc]; clicking again gives null and index 1 is removed, leaving
                            // [Name Asc]. Without Shift the list holds only the new entry, or
                            // nothing when the direction is null.
                            if (sortPropPresent >= 0)
                            {
                                view.SortDescriptions[sortPropPresent] = oSortDesc;
                            }
                            else
                            {
                                view.SortDescriptions.Add(oSortDesc);
                            }
                        }

                    }
                    // Set only after the deferred refresh has completed without throwing.
                    column.SortDirection = listSortDirection;
                }
                catch (InvalidOperationException ex)
                {
                    // Every description is dropped on failure, not only this column's, before the
                    // error is rethrown wrapped.
                    view.SortDescriptions.Clear();
                    throw new InvalidOperationException("DataGroupView排序异常", ex);
                }
            }
        }

        /// <summary>
        /// Clears SortDirection on all the columns for changed ItemsSource
        /// </summary>
        private void ClearSortDescriptionsOnItemsSourceChange()
        {
            // Only the columns' SortDirection is reset here; header arrows and the views' sort
            // descriptions are left as they are.
            foreach (GridViewColumn col in Columns)
            {
                if (col is DataGroupViewColumn dataColumn)
                {
                    dataColumn.SortDirection = null;
                }
            }
        }

        /// <summary>
        /// Provides a handler for the ItemsSourceChanged event
        /// </summary>
        /// <param name="oldValue">Old ItemsSource value being replaced</param>
        /// <param name="newValue">New ItemsSource value being set</param>
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            // Directions are reset only when the source becomes null; switching to another
            // non-null source keeps them.
            if (newValue == null)
            {
                ClearSortDescriptionsOnItemsSourceChange();
            }
        }

        /// <summary>
        /// Raises a mouse double click event only when an item is hit.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            // Hit-tests at the mouse point and walks up the visual parents; the base double-click
            // runs only when a DataGroupViewItem is found, so double-clicks on headers or empty
            // space are swallowed.
            Point mousePoint = e.GetPosition(this);
            DependencyObject obj = InputHitTest(mousePoint) as DependencyObject;
            while (obj != null)
            {
                // A hit element that is not a Visual, such as a content element inside text, ends
                // the walk, and that double-click is swallowed too.
                Visual visual = obj as Visual;
                if (visual != null)
                {
                    if (obj is DataGroupViewItem)
                    {
                        base.OnMouseDoubleClick(e);
                        return;
                    }
                    obj = VisualTreeHelper.GetParent(visual);
                }
                else break;
            }
        }

        /// <summary>
        /// Returns the binding's XPath when set, otherwise its Path string, or null when the
        /// binding is null or has neither.
        /// </summary>
        private string GetPathFromBinding(System.Windows.Data.Binding binding)
        {
            if (binding != null)
            {
                if (!string.IsNullOrEmpty(binding.XPath))
                {
                    return binding.XPath;
                }
                if (binding.Path != null)
                {
                    return binding.Path.Path;
                }
            }
            return null;
        }
        #endregion

        #region 命令
        /// <summary>
        /// 排序
        /// </summary>
        public ICommand SortCommand
        {
            get
            {
                // Each read of SortCommand creates a new RelayCommand; its parameter is the column
                // to sort, and a null column does nothing.
                return new RelayCommand<DataGroupViewColumn>((column) =>
                {
                    if (Columns != null && column != null)
                    {
                        // The header presenter is searched for again when OnApplyTemplate did not
                        // find it, so header arrows can still be updated.
                        if (this._headerPresenter == null)
                        {
                            this._headerPresenter = this.GetVisualChild<DataGroupViewHeaderPresenter>(this);
                        }

                        this.PerformSort(column);
                    }
                });
            }
        }

        #endregion
    }
}
