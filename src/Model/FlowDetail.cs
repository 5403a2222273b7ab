/*
 * Holds the detail model behind a settlement flow's plug-in panel: it loads the flow's sub-flows
 * and logs when the panel opens, groups the sub-flows by status for display, and keeps them
 * current from pushed messages while the panel is open. Opening runs through OpenPluginCommand,
 * which starts the log and node queries in the background and then calls OpenedPlugin.
 * OpenedPlugin loads sub-flows through QueryData, runs the subclass OpenPlugin hook, and only then
 * subscribes the sub-flow, log and settle-finished handlers to SettleDomainContext.FlowMC.
 * ClosePluginCommand detaches those handlers and clears every collection. Sub-flow state lives in
 * SubFlows, keyed by sub-flow id, and a PropertyChanged handler on each item mirrors it into the
 * per-status groups. A one-second timer adds elapsed time to running sub-flows.
 */
namespace PELVORIO.Plugins.SettleDomain.Model
{
    using PELVORIO.Plugins.SettleDomain.Interface;
    using PELVORIO.Plugins.SettleDomain.Sdk.Request;
    using PELVORIO.Plugins.SettleFlowDetail.View;
    using PELVORIO.Plugins.SettleDomain.ViewModel;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using PELVORIO.Wpf.Core.Threading;
    using Timer = System.Timers.Timer;
    using System.Dynamic;
    using de.ZENLERO.UCF.Rule;
    using PELVORIO.Plugins.SettleDomain.Sdk.Model;
    using System.Windows.Data;
    using PELVORIO.Framework.VarParser;
    using System.Windows.Input;
    using TORREBEX.WPF.Core;
    using PELVORIO.Wpf.Ctrls;
    using TORREBEX.WPF.ControlsCore;
    using PELVORIO.Framework.UI;

    /// <summary>
    /// 流程详细模型
    /// </summary>
    /// <typeparam name="T">流程日志模型</typeparam>
    public class FlowDetail<T> : FlowModel, IFlowLogs<T>,IFlowSubs where T : IFlowLog, new()
    {
        /// <summary>
        /// Taken from the step and read only by the private OpenPlugin; if either this or
        /// assemblyEntry is empty, no panel is opened.
        /// </summary>
        private string dllName;
        private string assemblyEntry;
        /// <summary>
        /// Started by SubFlowInfoMsgHundler when a sub-flow message arrives. Elapsed is raised on a
        /// thread-pool thread, which is why its handler locks SubFlows, the same object the message
        /// handler locks.
        /// </summary>
        private Timer timer;
        /// <summary>
        /// Holds one group per FlowStatus value, all created in the constructor. Each SubFlowModel
        /// sits in the group that matches its current SubFlowStatus.
        /// </summary>
        private Dictionary<FlowStatus, GroupItem<FlowStatus, SubFlowModel>> m_GroupSubFlows;

        public FlowDetail(IBatch batch, StepInfo step) : base(batch, step)
        {
            this.dllName = step.DllName;
            this.assemblyEntry = step.AssemblyEntry;
            this.FlowLogs = new ObservableCollection<T>();
            this.AppendColumns = new ObservableCollection<AppendColumn>();
            this.m_GroupSubFlows = new Dictionary<FlowStatus, GroupItem<FlowStatus, SubFlowModel>>();

            //子流程执行计时
            this.timer = new Timer() { Interval = 1000, AutoReset = true };
            // Ticks once a second. It adds one second to every unfinished sub-flow in Play status
            // that has started, and stops the timer once no unfinished Play sub-flow is left.
            this.timer.Elapsed += (s, e) =>
            {
                // SubFlows is null until a query fills it, and BeginAfter sets it to null again. A
                // tick during that window does nothing and leaves the timer running.
                if (this.SubFlows != null)
                {
                    lock (this.SubFlows)
                    {
                        // Example: one Play sub-flow started at 00:00:05 and one Finished
                        // sub-flow. The first moves to 00:00:06 and sign turns false, so the timer
                        // keeps going. Once the first sub-flow finishes, no item clears sign and
                        // the next tick stops the timer.
                        var sign = true;
                        foreach (SubFlowModel item in this.SubFlows.Values)
                        {
                            if (!item.IsFinished && item.SubFlowStatus == FlowStatus.Play)
                            {
                                //是否已启动
                                if (item.IsStarted)
                                {
                                    // ExecuteTime stores a duration as an offset from
                                    // DateTime.MinValue (see GetExecuteTime), so adding one second
                                    // advances the elapsed time shown.
                                    item.ExecuteTime = item.ExecuteTime.AddSeconds(1);
                                }
                                // A Play sub-flow that has not started yet gets no time added, but
                                // it still keeps the timer alive.
                                sign = false;
                            }
                        }
                        if (sign)
                        {
                            this.timer.Stop();
                        }
                    }

                }
            };

            // Pre-filling a group for every enum value means the m_GroupSubFlows[status] lookups
            // in QueryData, BeginAfter and the status-change handler find a key for any defined
            // FlowStatus.
            foreach (FlowStatus item in Enum.GetValues(typeof(FlowStatus)))
            {
                var children = new ObservableCollection<SubFlowModel>();
                var group = new GroupItem<FlowStatus, SubFlowModel>(item, children);
                this.m_GroupSubFlows.Add(item, group);
            }
        }

        #region IFlowLogs 实现

        /// <summary>
        /// 按状态分组的子流程集合
        /// </summary>
        public IEnumerable<GroupItem<FlowStatus, SubFlowModel>> GroupSubFlows
        {
            // Returns the live dictionary values. OnSearch takes the default collection view of
            // this sequence to filter and expand the groups.
            get { return this.m_GroupSubFlows.Values; }
        }

        /// <summary>
        /// 子流程集合（Key：子业务编号 Value：子业务）
        /// </summary>
        public IDictionary<string, SubFlowModel> SubFlows
        {
            // Replaced as a whole by QueryData and BeginAfter, and cleared by ClosePluginCommand.
            // The timer and SubFlowInfoMsgHundler lock on this instance.
            get;
            private set;
        }

        /// <summary>
        /// 日志集合
        /// </summary>
        public ObservableCollection<T> FlowLogs
        {
            get;
        }

        /// <summary>
        /// 附加列集合
        /// </summary>
        public ObservableCollection<AppendColumn> AppendColumns
        {
            get;
        }

        /// <summary>
        /// Backing field for SelectedIndex. OpenedPlugin and Init reset it to 0.
        /// </summary>
        private int selectedIndex;
        /// <summary>
        /// 当前选中索引（详细页面打开准备时把该值设为0）
        /// </summary>
        public int SelectedIndex
        {
            get { return this.selectedIndex; }
            // Raises the change notification and calls the OnSelectedIndexChanged hook on every
            // assignment, even when the value does not change.
            set
            {
                this.selectedIndex = value;
                this.OnPropertyChanged("SelectedIndex");
                this.OnSelectedIndexChanged(value);
            }
        }

        /// <summary>
        /// 插件是否打开
        /// </summary>
        protected bool IsOpened { get; private set; }

        private string searchText;
        /// <summary>
        /// 搜索文本
        /// </summary>
        public string SearchText
        {
            get { return this.searchText; }
            // Each assignment re-runs OnSearch, so a bound text box filters the groups on every
            // change.
            set
            {
                this.searchText = value;
                this.OnPropertyChanged("SearchText");
                this.OnSearch();
            }
        }

        /// <summary>
        /// 详细命令
        /// </summary>
        public ICommand DetailCommand
        {
            get
            {
                // A new RelayCommand is built on each read. It opens the plug-in view through the
                // private OpenPlugin, which makes this model the view's DataContext.
                return new RelayCommand(() => {
                    this.OpenPlugin();
                });
            }
        }

        /// <summary>
        /// 打开插件并查询子流程和日志信息命令
        /// </summary>
        public ICommand OpenPluginCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // The log query runs on the thread pool alongside the sub-flow loading in
                    // OpenedPlugin. Its errors are only logged, not shown to the user.
                    Task.Run(() =>
                    {
                        ITaskResult subFlowLogsResult = this.SubFlowLogsQuery();
                        if (subFlowLogsResult.IsError)
                        {
                            UcfContext.LogError(subFlowLogsResult.ErrorInfo, null);
                        }
                    });
                    Task.Run(() =>
                    {
                        string errorInfo;
                        // Update reports failure through its out parameter, and the error text is
                        // only logged.
                        if (!this.SettleNode.Update(this.MenuId, out errorInfo))
                        {
                            UcfContext.LogError(errorInfo, null);
                        }
                    });
                    // OpenedPlugin is async void, so the command returns at OpenedPlugin's first
                    // await, while loading continues.
                    this.OpenedPlugin();
                });
            }
        }

        /// <summary>
        /// 关闭触发命令
        /// </summary>
        public ICommand ClosePluginCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // The timer may already have stopped itself when no running sub-flow was left,
                    // so it is stopped only when still enabled.
                    if (this.timer.Enabled)
                    {
                        this.timer.Stop();
                    }

                    // These steps reverse the subscriptions made in OpenedPlugin, so pushed logs,
                    // sub-flow messages, finish events and heartbeat errors stop reaching
                    // collections that are about to be cleared.
                    SettleDomainContext.FlowMC.FlowLogMsgHandler -= FlowLogMsgHandler;
                    SettleDomainContext.FlowMC.SubFlowInfoMsgHundler -= SubFlowInfoMsgHundler;
                    SettleDomainContext.FlowMC.SettleFinshedHandlder -= SettleFinshedHandlder;
                    SettleDomainContext.FlowMC.HeartBeat.HeartBeatException -= HeartBeat_HeartBeatException;
                    SettleDomainContext.FlowMC.DeSubscribeFlow(this);

                    // OpenedPlugin adds the default columns again on every open, so clearing them
                    // here keeps a reopened panel from showing duplicate columns.
                    this.AppendColumns.Clear();
                    this.FlowLogs?.Clear();
                    // SubFlows is emptied but keeps its instance; the next QueryData replaces it.
                    this.SubFlows?.Clear();

                    // Empties every status group so the grouped grid shows nothing until the next
                    // load.
                    foreach (var item in this.m_GroupSubFlows)
                    {
                        item.Value.Children.Clear();
                    }
                    // The ClosedPlugin hook runs after handlers are detached and data is cleared,
                    // and before the panel entry is removed from the batch.
                    this.ClosedPlugin();
                    // Removes the entry that the private OpenPlugin added to the batch's
                    // OpendPlugins map under this model as key.
                    this.OwnBatch.OpendPlugins.Remove(this);
                    this.IsOpened = false;
                });
            }
        }

        /// <summary>
        /// 选中子流程时的命令
        /// </summary>
        public ICommand SelectedCommand
        {
            get
            {
                return new RelayCommand<object>(arg =>
                {
                    // Only SubFlowModel arguments are handled; any other argument does nothing.
                    if (arg is SubFlowModel model)
                    {
                        // Where is deferred, so logs is a query over FlowLogs; Count() enumerates
                        // it to decide whether to open the dialog.
                        var logs = FlowLogs.Where(i => i.SubFlowId == model.SubFlowId);
                        if (logs != null && logs.Count() > 0)
                        {
                            // The dialog opens modally with only this sub-flow's logs and is
                            // skipped when the sub-flow has none.
                            new FlowDetailLogView()
                            {
                                DataContext = new FlowDetailLogViewModel(logs)
                            }.ShowDialog();
                        }
                    }
                });
            }
        }
        #endregion

        /// <summary>
        /// 打开流程插件（内部会调用SubFlowInfoQuery、QuerySubFlowStatus等方法）
        /// </summary>
        protected async void OpenedPlugin()
        {
            // IsActive brackets the whole load and is set false again at the end, whether
            // QueryData returned an error or not.
            this.IsActive = true;
            this.IsOpened = true;
            this.SelectedIndex = 0;
            // Subscribed on each open, since ClosePluginCommand removes it.
            SettleDomainContext.FlowMC.HeartBeat.HeartBeatException += HeartBeat_HeartBeatException;
            // The default columns go in before any data arrives; subclasses can add more by
            // overriding AddAppedColumns.
            this.AddAppedColumns(this.AppendColumns);

            // Chooses the sub-flow source from FlowStatus and runs the status queries. An error
            // result is shown in a message box and skips both the hook and the subscriptions.
            var result = await this.QueryData();
            if (result.IsError)
            {
                Tools.MessageBox(result.ErrorInfo, MessageBoxEm.Error, MessageBoxButton.OK);
            }
            else
            {
                IList<Task<ITaskResult>> tasks = null;
                Action<IList<Task<ITaskResult>>> taskCallBack = null;
                // The base hook returns true with no tasks. An override can supply tasks to await
                // and a callback that receives them. If it returns false, the message handlers are
                // never attached, so the panel shows the loaded data without live updates.
                if (this.OpenPlugin(out tasks, out taskCallBack))
                {
                    if (tasks?.Count > 0)
                    {
                        await Task.WhenAll(tasks);
                        taskCallBack?.Invoke(tasks);
                    }
                    // Subscribing only after loading and the extra tasks have finished means
                    // pushed messages find SubFlows already filled.
                    SettleDomainContext.FlowMC.SubscribeFlow(this);
                    SettleDomainContext.FlowMC.SubFlowInfoMsgHundler += SubFlowInfoMsgHundler;
                    SettleDomainContext.FlowMC.FlowLogMsgHandler += FlowLogMsgHandler;
                    SettleDomainContext.FlowMC.SettleFinshedHandlder += SettleFinshedHandlder;
                }
               
            }
            this.IsActive = false;
        }

        protected override bool BeginBefore()
        {
            // Clears the logs and resets the selection before the base class starts the flow.
            this.Init();
            return base.BeginBefore();
        }

        /// <summary>
        /// After a flow start, reloads the sub-flows, but only when the panel is open. It follows
        /// the first half of QueryData synchronously: stored query first, real-time query if that
        /// returns nothing. It does not run the status queries.
        /// </summary>
        protected override void BeginAfter()
        {
            if (this.IsOpened)
            {
                foreach (var item in this.m_GroupSubFlows) {
                    item.Value.Children.Clear();
                }
                this.SubFlows?.Clear();
                // While SubFlows is null, the timer and SubFlowInfoMsgHundler skip their work, so
                // messages arriving during the reload are dropped.
                this.SubFlows = null;
                var result = this.SubFlowInfoQuery();
                if (result.IsError)
                {
                    Tools.MessageBox(result.ErrorInfo, MessageBoxEm.Error, MessageBoxButton.OK);
                    return;
                }
                // Both query methods return this generic result type; any other type leaves
                // SubFlows null and loads nothing.
                var subFlowResult = result as ITaskResult<IDictionary<string, SubFlowModel>>;
                if (subFlowResult != null)
                {
                    this.SubFlows = subFlowResult.Result;
                    //查询的子任务详单为空是调实时任务详单查询接口
                    if (this.SubFlows == null || this.SubFlows.Count == 0)
                    {
                        result = this.RealSubFlowInfoQuery();
                        if (result.IsError)
                        {
                            Tools.MessageBox(result.ErrorInfo, MessageBoxEm.Error, MessageBoxButton.OK);
                            return;
                        }
                        var realSubFlowResult = result as ITaskResult<IDictionary<string, SubFlowModel>>;
                        if (realSubFlowResult != null)
                        {
                            this.SubFlows = realSubFlowResult.Result;
                        }
                    }
                    // The real-time query may still produce no dictionary, so an empty panel is
                    // left without grouping.
                    if (this.SubFlows == null) {
                        return;
                    }
                    foreach (var item in this.SubFlows.Values)
                    {
                        this.m_GroupSubFlows[item.SubFlowStatus].Children.Add(item);
                        // Keeps group membership in step with each item's status. It reads
                        // OldValue and NewValue from BasePropertyChangedEventArgs and moves the
                        // item on the UI dispatcher, because statuses are also set from background
                        // threads such as the Task.Run queries.
                        item.PropertyChanged += (s, e) =>
                        {
                            if (e.PropertyName.Equals("SubFlowStatus"))
                            {
                                BasePropertyChangedEventArgs arg;
                                if ((arg = e as BasePropertyChangedEventArgs) != null)
                                {
                                    Application.Current.Dispatcher.Invoke(()=> {
                                        this.m_GroupSubFlows[(FlowStatus)arg.OldValue].Children.Remove(item);
                                        this.m_GroupSubFlows[(FlowStatus)arg.NewValue].Children.Add(item);
                                    });
                                }
                            }
                            // IsChecked changes go to the OnSubFlowChecked hook. The query methods
                            // set IsChecked to true before this handler is attached, so those
                            // initial values do not reach the hook.
                            if (e.PropertyName.Equals("IsChecked"))
                            {
                                this.OnSubFlowChecked(s as SubFlowModel);
                            }
                        };
                    }
                }
            }
        }

        /// <summary>
        /// 当日清算完成委托
        /// </summary>
        protected virtual void SettleFinshedHandlder() {
            // Puts every sub-flow back into its not-started state. Because SubFlowStatus becomes
            // Normal, the status handler moves each item into the Normal group.
            if (this.SubFlows != null) {
                foreach (var item in this.SubFlows.Values) {
                    item.SubFlowStatus = FlowStatus.Normal;
                    item.SubFlowProgress = 0;
                    item.SubFlowData = null;
                    item.McIndexNo = 0;
                    item.IsFinished = false;
                    item.IsStarted = false;
                    item.ExecuteTimeStr = "未开始";
                    item.SubFlowFormatData = "";
                }
            }
            // The time of the current first log is captured before Init clears the list, and
            // DateTime.Now is used when the list is empty.
            var firstLog = this.FlowLogs.FirstOrDefault();
            var maxTime = firstLog != null ? firstLog.LogTime : DateTime.Now;
            Init();
            lock (this.FlowLogs) { 
                // This entry is inserted at index 0 directly and never passes through DealLog, so
                // it appears even though its level 40 is above DealLog's limit of 30.
                var log = new T()
                {
                    LogId = "00000",
                    LogTime = maxTime,
                    FlowId = "",
                    FlowName = "",
                    SubFlowId = "",
                    SubFlowName = "",
                    LogLevel = 40,
                    Ordinal = 0,
                    LogCategory = 6,
                    LogContent = "当日清算已完成。",
                    LogData = "",
                    BatchNo = 0
                };
                // FlowLogs is bound to the view, so it is changed on the UI dispatcher.
                Application.Current.Dispatcher.Invoke(()=> {
                    FlowLogs.Insert(0, log);
                });
            }
        }

        /// <summary>
        /// 添加子流程表格附加列
        /// </summary>
        /// <param name="appendColumns">附加列集合</param>
        protected virtual void AddAppedColumns(ObservableCollection<AppendColumn> appendColumns)
        {
            // Four default columns with Ordinal 1 to 4. The progress and message columns render
            // through the cell templates named by CellTempKey and sort by SortMemberPath.
            // Overrides that add SubFlowParam.* columns also make those parameters searchable in
            // IsMatched.
            AppendColumn column = new AppendColumn() { Ordinal = 1, Header = "子流程", BindingField = "SubFlowName" };
            appendColumns.Add(column);

            column = new AppendColumn() { Ordinal = 2, Header = "历时", BindingField = "ExecuteTimeStr", SortMemberPath = "ExecuteTime" };
            appendColumns.Add(column);

            column = new AppendColumn() { Ordinal = 3, Header = "进度", SortMemberPath = "SubFlowProgress", CellTempKey = "ProgressTemplate" };
            appendColumns.Add(column);

            column = new AppendColumn() { Ordinal = 4, Header = "子流程消息", SortMemberPath = "SubFlowFormatData", CellTempKey = "SubFlowInfoTemplate" };
            appendColumns.Add(column);
        }

        /// <summary>
        /// 处理日志（10-信息 20-警告 30-异常 50-业务执行 90-读取指标）
        /// </summary>
        /// <param name="log">日志模型</param>
        /// <returns></returns>
        protected virtual bool DealLog(T log)
        {
            // Keeps levels up to 30 and every plug-in category entry, whatever its level.
            return log.LogLevel <= 30 || log.LogCategory == Constant.LOG_PLUG_IN;
        }

        /// <summary>
        /// 打开插件
        /// </summary>
        /// <param name="tasks"></param>
        /// <param name="taskCallBack"></param>
        protected virtual bool OpenPlugin(out IList<Task<ITaskResult>> tasks, out Action<IList<Task<ITaskResult>>> taskCallBack)
        {
            // The default leaves nothing extra to wait for, so OpenedPlugin goes straight on to
            // subscribing.
            tasks = null;
            taskCallBack = null;
            return true;
        }

        /// <summary>
        /// 关闭插件前
        /// </summary>
        protected virtual void ClosedPlugin()
        {
            // Does nothing by default; subclasses release their own state here.
            return;
        }

        /// <summary>
        /// 子流程信息处理
        /// </summary>
        /// <param name="subFlowInfoMsgs">子流程信息集合</param>
        protected virtual void SubFlowInfoMsgHundler(IEnumerable<SubFlowInfoMsg> subFlowInfoMsgs)
        {
            // Only the first message's FlowId is checked, so a batch is treated as belonging to a
            // single flow. Batches arriving while SubFlows is null are ignored.
            if ((subFlowInfoMsgs.Count() > 0) && (this.SubFlows != null) && (subFlowInfoMsgs.First().FlowId == this.FlowID))
            {
                lock (this.SubFlows)
                {
                    // The first accepted batch starts the timer; the timer stops itself again once
                    // no sub-flow is running.
                    if (!this.timer.Enabled)
                    {
                        this.timer.Start();
                    }
                    foreach (var item in subFlowInfoMsgs)
                    {
                        SubFlowModel subModel;
                        // Messages for sub-flow ids that are not in SubFlows are skipped.
                        if (this.SubFlows.TryGetValue(item.SubFlowId, out subModel))
                        {
                            //总控次序号为0，或1，或大于当前oldsubModel.McOrIndexNo值时，才处理
                            if (item.McIndexNo == 0 || item.McIndexNo == 1 || item.McIndexNo > subModel.McIndexNo)
                            {
                                // Example: with a stored McIndexNo of 5, a message numbered 7 is
                                // applied and a message numbered 3 is ignored. Messages numbered 0
                                // or 1 are always applied, and they set the stored number back to
                                // that value.
                                subModel.McIndexNo = item.McIndexNo;
                                subModel.SubFlowStatus = SettleDomainContext.CharToFlowStatus(item.SubFlowStatus);
                                // A progress of 1 on a sub-flow that is not Finished is shown as
                                // 0.99. Full progress appears only for Finished status or when
                                // IsFinished sets it to 1 below.
                                if (item.SubFlowProgress == 1d && subModel.SubFlowStatus != FlowStatus.Finished)
                                {
                                    subModel.SubFlowProgress = 0.99;
                                }
                                else
                                {
                                    subModel.SubFlowProgress = item.SubFlowProgress;
                                }

                                subModel.SubFlowFormatData = item.SubFlowFormatData;
                                // IsFinished and IsStarted arrive as characters, and '1' means
                                // true.
                                subModel.IsFinished = item.IsFinished == '1';
                                subModel.SubFlowData = Tools.JsonToExpandoObject(item.SubFlowData);

                                //数据转换(把任务数据里的字段转换输出参数里的字段)
                                this.DataTransform(subModel.SubFlowParam, subModel.SubFlowData);
                                // A finished sub-flow gets its duration from begin to end. A
                                // sub-flow that has just started gets begin-to-current time, and
                                // from then on the timer adds a second per tick. Items that were
                                // already started keep their timer-driven time.
                                if (subModel.IsFinished)
                                {
                                    subModel.SubFlowProgress = 1;
                                    subModel.ExecuteTime = this.GetExecuteTime(item.BeginDate, item.BeginTime, item.EndDate, item.EndTime);
                                }
                                else if ((!subModel.IsStarted) && item.IsStarted == '1')
                                {
                                    subModel.ExecuteTime = this.GetExecuteTime(item.BeginDate, item.BeginTime, item.CurrDate, item.CurrTime);
                                }
                                // Set last, so that the check above compares against the previous
                                // value.
                                subModel.IsStarted = item.IsStarted == '1';
                            }
                        }
                    }
                }
            }
        }

        protected virtual void OnSelectedIndexChanged(int value) { }

        protected virtual void OnSubFlowChecked(SubFlowModel subFlowModel) { }

        protected virtual void OnSearch() {
            // Filters each group's children by a case-insensitive match through ToUpper and
            // expands only groups with a match. Empty groups are skipped and keep their current
            // filter and expansion.
            var viewSubs = CollectionViewSource.GetDefaultView(this.GroupSubFlows);
            if (viewSubs == null)
            {
                return;
            }

            var isEmpty = string.IsNullOrEmpty(this.searchText);
            // Upper-cased once here; IsMatched upper-cases each candidate. Example: "abc" matches
            // the name "xABCy".
            var upperText = isEmpty ? null : this.searchText.ToUpper();

            foreach (var item in viewSubs)
            {
                GroupItem<FlowStatus, SubFlowModel> group;
                if ((group = item as GroupItem<FlowStatus, SubFlowModel>) != null)
                {
                    if (group.ItemsCount != 0)
                    {
                        // Only the filter lambda sets findChild. With empty search text no filter
                        // runs, so it stays false and every non-empty group collapses.
                        bool findChild = false;
                        var viewChild = CollectionViewSource.GetDefaultView(group.Children);
                        if (viewChild != null)
                        {
                            if (isEmpty)
                            {
                                viewChild.Filter = null;
                            }
                            else
                            {
                                viewChild.Filter = (targetChild) =>
                                {
                                    SubFlowModel child;
                                    if ((child = targetChild as SubFlowModel) != null)
                                    {
                                        if (IsMatched(child, upperText))
                                        {
                                            findChild = true;
                                            return true;
                                        }
                                    }
                                    return false;
                                };
                            }
                        }
                        group.IsExpanded = findChild;
                    }
                }
            }
            // Refreshes the group view so the new expansion states and filters take effect.
            viewSubs.Refresh();
        }

        /// <summary>
        /// Checks the name first, then the formatted data, then the parameter values; the first hit
        /// returns true.
        /// </summary>
        private bool IsMatched(SubFlowModel subFlow, string upperText)
        {
            if (subFlow.SubFlowName.ToUpper().Contains(upperText))
            {
                return true;
            }

            if (subFlow.SubFlowFormatData.ToUpper().Contains(upperText))
            {
                return true;
            }

            var subFlowParam = subFlow.SubFlowParam as IDictionary<string, object>;
            if (subFlowParam != null)
            {
                // Only parameters shown as a column, by binding or by sort path, are searched; any
                // of them that matches is enough.
                foreach (var item in subFlowParam)
                {
                    // Example: the parameter key Amount becomes "SubFlowParam.Amount", which
                    // matches a column whose BindingField or SortMemberPath is that exact string.
                    var bindingField = "SubFlowParam." + item.Key;
                    foreach (AppendColumn column in this.AppendColumns)
                    {
                        if (!string.IsNullOrEmpty(column.BindingField) && bindingField == column.BindingField)
                        {
                            // ToString() on the parameter value is upper-cased and tested the same
                            // way as the name.
                            if (item.Value.ToString().ToUpper().Contains(upperText)) return true;
                        }
                        else if (!string.IsNullOrEmpty(column.SortMemberPath) && bindingField == column.SortMemberPath)
                        {
                            if (item.Value.ToString().ToUpper().Contains(upperText)) return true;
                        }

                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 打开流程插件
        /// </summary>
        private void OpenPlugin()
        {
            // Any exception from loading the plug-in is shown in a message box and logged together
            // with the dll name and entry class.
            try
            {
                if (!string.IsNullOrEmpty(this.dllName) && !string.IsNullOrEmpty(this.assemblyEntry))
                {
                    // PluginID combines the flow id and the batch number, giving each flow in each
                    // batch its own panel id.
                    PluginOpenParam param = new PluginOpenParam()
                    {
                        DllName = this.dllName,
                        ClassFullName = this.assemblyEntry,
                        PluginID = string.Format("FlowId_{0} Batch_{1}", this.FlowID, this.OwnBatch.BatchNo),
                        Direction = DockDirection.RIGHT
                    };
                    PluginBase plugin = UcfContext.PluginOper.OpenPlugin(param);
                    if (plugin != null)
                    {
                        plugin.PluginTitle = string.Format("{0}(批次{1})", this.FlowName, this.OwnBatch.BatchNo);
                        plugin.DataContext = this;
                        // OpendPlugins is keyed by this model, so opening the same flow again does
                        // not add a second entry.
                        if (!this.OwnBatch.OpendPlugins.ContainsKey(this))
                        {
                            this.OwnBatch.OpendPlugins.Add(this, plugin);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Tools.MessageBox(ex.Message, MessageBoxEm.Error, MessageBoxButton.OK);
                UcfContext.LogError(ex.ToString() + "DllName: " + this.dllName + "  AssemblyEntry:" + this.assemblyEntry, null);
            }
        }

        /// <summary>
        /// A Normal flow is loaded straight from the real-time query. Any other status uses the
        /// stored query and falls back to the real-time query when that returns nothing. Non-Normal
        /// flows then refresh statuses: Play uses the live status query, and the rest use the
        /// step-status query. The result returned is the last query's, so a status-query error
        /// comes back after the sub-flows are already loaded.
        /// </summary>
        private async Task<ITaskResult> QueryData()
        {
            // Replaced in both branches below.
            ITaskResult result = new TaskResult();
            if (this.FlowStatus == FlowStatus.Normal)
            {
                result = await Task.Run(() => this.RealSubFlowInfoQuery());
            }
            else
            {
                result = await Task.Run(() => this.SubFlowInfoQuery());
            }
            if (result.IsError)
            {
                return result;
            }

            var subFlowResult = result as ITaskResult<IDictionary<string, SubFlowModel>>;
            if (subFlowResult != null)
            {
                this.SubFlows = subFlowResult.Result;
                //查询的子任务详单为空是调实时任务详单查询接口
                if (this.SubFlows == null || this.SubFlows.Count == 0)
                {
                    result = await Task.Run(() => this.RealSubFlowInfoQuery());
                    if (result.IsError)
                    {
                        return result;
                    }
                    var realSubFlowResult = result as ITaskResult<IDictionary<string, SubFlowModel>>;
                    if (realSubFlowResult != null)
                    {
                        this.SubFlows = realSubFlowResult.Result;
                    }
                }

                // Grouping and handler attachment work the same way as in BeginAfter.
                foreach (var item in this.SubFlows.Values)
                {
                    this.m_GroupSubFlows[item.SubFlowStatus].Children.Add(item);
                    item.PropertyChanged += (s, e) =>
                    {
                        if (e.PropertyName.Equals("SubFlowStatus"))
                        {
                            BasePropertyChangedEventArgs arg;
                            if ((arg = e as BasePropertyChangedEventArgs) != null)
                            {
                                Application.Current.Dispatcher.Invoke(() => {
                                    this.m_GroupSubFlows[(FlowStatus)arg.OldValue].Children.Remove(item);
                                    this.m_GroupSubFlows[(FlowStatus)arg.NewValue].Children.Add(item);
                                });
                            }
                        }
                        if (e.PropertyName.Equals("IsChecked"))
                        {
                            this.OnSubFlowChecked(s as SubFlowModel);
                        }
                    };
                }
            }

            if (this.FlowStatus != FlowStatus.Normal)
            {
                if (this.FlowStatus == FlowStatus.Play)
                {
                    result = await Task.Run(() => this.QuerySubFlowStatusByFlowPlay());
                }
                else
                {
                    result = await Task.Run(() => this.QuerySubFlowStatus());
                }
            }
            return result;
        }

        /// <summary>
        /// 普通查询流程执行日志
        /// </summary>
        /// <returns></returns>
        protected ITaskResult SubFlowLogsQuery()
        {
            ITaskResult taskResult = new TaskResult();
            // taskResult is filled only inside the callback and is returned after ExecuteSync.
            // Only levels 10, 20 and 30 are requested, the info, warning and error levels listed
            // on DealLog.
            SettleDomainContext.CommandManager.QuerySettFlowLogCommand.ExecuteSync(
                new SettFlowLogQueryRequest()
                {
                    Ordinal = this.Ordinal,
                    ExecuteDate = this.SettleDate.ExecuteDate,
                    BusiflowId = this.FlowID,
                    BatchNo = this.OwnBatch.BatchNo,
                    LogLevels = "10,20,30",
                    MenuId = this.MenuId,
                },
                (res) =>
                {
                    taskResult.IsError = res.IsError;
                    if (!res.IsError)
                    {
                        System.Action<SettBusinLog> handler = (i) =>
                        {
                            var log = new T()
                            {
                                LogId = i.ClearSerialNo,
                                LogTime = Tools.IntToDateTime(i.CurrDate, i.CurrTime),
                                FlowId = i.BusiflowId,
                                SubFlowId = i.SubBusinflowId,
                                SubFlowName = i.SubBusinflowName,
                                LogLevel = i.LogLevel,
                                Ordinal = i.Ordinal,
                                LogCategory = i.LogCategory,
                                LogContent = i.LogData,
                                LogData = i.ParamData,
                                BatchNo = i.SettBatchNo
                            };
                            // Each entry still passes through DealLog, so subclasses can narrow or
                            // widen what is kept.
                            if (this.DealLog(log))
                            {
                                SettleDomainContext.FlowLogSort<T>(this.FlowLogs, log);
                            }
                        };
                        // SubFlowLogsQuery runs from a Task.Run in OpenPluginCommand, so the bound
                        // FlowLogs is filled on the UI dispatcher through FlowLogSort.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            res.Result.ForEach(handler);
                        });
                    }
                    else
                    {
                        taskResult.ErrorInfo = string.Format("{0} {1}", res.ErrorMessage, res.ErrorPath);
                    }
                });
            return taskResult;
        }

        /// <summary>
        /// 查询子流程信息（list转为IDictionary<string, SubFlowModel>）
        /// </summary>
        private ITaskResult SubFlowInfoQuery()
        {
            // Makes up to five attempts, one second apart, while the query succeeds but returns
            // nothing; an error stops it at once. Example: empty three times, then data, returns
            // the data after about three seconds. Five empty replies cost five calls and about
            // five seconds, since the wait follows the last attempt too.
            ITaskResult<IDictionary<string, SubFlowModel>> taskResult = new TaskResult<IDictionary<string, SubFlowModel>>();
            int tries = 5;
            while (tries > 0)
            {
                SettleDomainContext.CommandManager.SubFlowInfoQueryCommand.ExecuteSync(
                    new SubFlowInfoQueryRequest()
                    {
                        InitDate = this.SettleDate.SettDate,
                        ExecuteDate = this.SettleDate.ExecuteDate,
                        FlowId = this.FlowID,
                        Ordinal = this.Ordinal,
                        MenuId = this.MenuId,
                        BatchNo = this.OwnBatch.BatchNo
                    },
                    (res) =>
                    {
                        taskResult.IsError = res.IsError;
                        if (!res.IsError)
                        {
                            // Each attempt builds a new dictionary. If a SubFlowId repeats, only
                            // its first row is kept, and every new model starts with IsChecked set
                            // to true.
                            taskResult.Result = new Dictionary<string, SubFlowModel>();
                            if (res.Result != null && res.Result.Count > 0)
                            {
                                res.Result.ForEach((i) =>
                                {
                                    if (!taskResult.Result.ContainsKey(i.SubFlowId))
                                    {
                                        var subModel = new SubFlowModel()
                                        {
                                            FlowId = i.FlowId,
                                            SubFlowId = i.SubFlowId,
                                            SubFlowName = i.SubFlowName,
                                            SubFlowParam = Tools.JsonToExpandoObject(i.SubFlowParam)
                                        };
                                        subModel.IsChecked = true;
                                        taskResult.Result.Add(subModel.SubFlowId, subModel);
                                    }
                                });
                            }
                        }
                        else
                        {
                            taskResult.ErrorInfo = string.Format("{0} {1}", res.ErrorMessage, res.ErrorPath);
                        }
                    });
                if (taskResult.IsError)
                {
                    tries = 0;
                }
                else if (taskResult.Result == null || taskResult.Result.Count == 0)
                {
                    tries--;
                    System.Threading.Thread.Sleep(1000);
                }
                else
                {
                    tries = 0;
                }
            }
           
            return taskResult;
        }

        /// <summary>
        /// Makes one attempt with the same row-to-model mapping as SubFlowInfoQuery: duplicate ids
        /// keep their first row, and new models start checked.
        /// </summary>
        private ITaskResult RealSubFlowInfoQuery()
        {
            ITaskResult<IDictionary<string, SubFlowModel>> taskResult = new TaskResult<IDictionary<string, SubFlowModel>>();

            SettleDomainContext.CommandManager.RealSubFlowInfoQueryCommand.ExecuteSync(
                new RealSubFlowInfoQueryRequest() { FlowId = this.FlowID, MenuId = this.MenuId ,BatchNo = this.OwnBatch.BatchNo },
                (res) =>
                {
                    taskResult.IsError = res.IsError;
                    if (!res.IsError)
                    {
                        taskResult.Result = new Dictionary<string, SubFlowModel>();
                        if (res.Result != null && res.Result.Count > 0)
                        {
                            res.Result.ForEach((i) =>
                            {
                                if (!taskResult.Result.ContainsKey(i.SubFlowId))
                                {
                                    var subModel = new SubFlowModel()
                                    {
                                        FlowId = i.FlowId,
                                        SubFlowId = i.SubFlowId,
                                        SubFlowName = i.SubFlowName,
                                        SubFlowParam = Tools.JsonToExpandoObject(i.SubFlowParam)
                                    };
                                    subModel.IsChecked = true;
                                    taskResult.Result.Add(subModel.SubFlowId, subModel);
                                }
                            });
                        }
                    }
                    else
                    {
                        taskResult.ErrorInfo = string.Format("{0} {1}", res.ErrorMessage, res.ErrorPath);
                    }
                });
            return taskResult;
        }

        /// <summary>
        /// 查询子流程状态(常规查询)
        /// </summary>
        /// <returns></returns>
        private ITaskResult QuerySubFlowStatus()
        {
            // Used for flows that are neither Normal nor Play. Each known sub-flow gets its
            // status, full progress, the remark as message and the begin-to-end duration; rows
            // with unknown ids are ignored.
            ITaskResult taskResult = new TaskResult();
            SettleDomainContext.CommandManager.SettSubStepStatusQueryCommand.ExecuteSync(new SettSubStepStatusQueryRequest()
            {
                Ordinal = this.Ordinal,
                BusiFlowId = this.FlowID,
                ExecuteDate = this.SettleDate.ExecuteDate,
                BatchNo = this.OwnBatch.BatchNo,//批次号
                MenuId = this.MenuId,
            }, (res) =>
            {
                taskResult.IsError = res.IsError;
                if (!res.IsError)
                {
                    res.Result?.ForEach(i =>
                    {
                        SubFlowModel subModel;
                        if (this.SubFlows.TryGetValue(i.SubBusinFlowId, out subModel))
                        {
                            subModel.SubFlowStatus = SettleDomainContext.CharToFlowStatus(i.Status);
                            subModel.SubFlowProgress = 1;
                            subModel.SubFlowFormatData = i.Remark;
                            subModel.ExecuteTime = this.GetExecuteTime(i.BeginDate, i.BeginTime, i.EndDate, i.EndTime);
                        }
                    });
                }
                else
                {
                    taskResult.ErrorInfo = string.Format("{0} {1}", res.ErrorMessage, res.ErrorPath);
                }
            });
            return taskResult;
        }

        /// <summary>
        /// Used for flows in Play. It copies live progress, parameters, data and flags. Finished
        /// sub-flows get a begin-to-end duration, started ones a begin-to-current duration, and the
        /// rest get the not-started text instead of a time.
        /// </summary>
        private ITaskResult QuerySubFlowStatusByFlowPlay()
        {
            ITaskResult taskResult = new TaskResult();
            SettleDomainContext.CommandManager.SubFlowStatusQueryCommand.ExecuteSync(new SubFlowStatusQueryRequest()
            {
                FlowId = this.FlowID,
                BatchNo = this.OwnBatch.BatchNo,
                MenuId = this.MenuId,
            }, (res) =>
            {
                taskResult.IsError = res.IsError;
                if (!res.IsError)
                {
                    if (res.Result?.Count > 0)
                    {
                        res.Result?.ForEach(i =>
                        {
                            SubFlowModel subModel;
                            if (this.SubFlows.TryGetValue(i.SubFlowId, out subModel))
                            {
                                subModel.SubFlowStatus = SettleDomainContext.CharToFlowStatus(i.SubFlowStatus);
                                subModel.SubFlowProgress = i.SubFlowProgress;
                                subModel.SubFlowFormatData = i.SubFlowFormatData;
                                subModel.SubFlowParam = Tools.JsonToExpandoObject(i.SubFlowParam);
                                subModel.IsFinished = (i.IsFinished == '1');
                                subModel.IsStarted = (i.IsStarted == '1');
                                subModel.SubFlowData = Tools.JsonToExpandoObject(i.SubFlowData);
                                if (subModel.IsFinished)
                                {
                                    subModel.ExecuteTime = GetExecuteTime(i.BeginDate, i.BeginTime, i.EndDate, i.EndTime);
                                }
                                else
                                {
                                    if (subModel.IsStarted)
                                    {
                                        subModel.ExecuteTime = GetExecuteTime(i.BeginDate, i.BeginTime, i.CurrDate, i.CurrTime);
                                    }
                                    else
                                    {
                                        subModel.ExecuteTimeStr = "未开始";
                                    }
                                }
                            }
                        });
                    }
                }
                else
                {
                    taskResult.ErrorInfo = string.Format("{0} {1}", res.ErrorMessage, res.ErrorPath);
                }
            });
            return taskResult;
        }

        /// <summary>
        /// Converts both integer date and time pairs with Tools.IntToDateTime and returns the span
        /// as an offset from DateTime.MinValue.
        /// </summary>
        private DateTime GetExecuteTime(int BeginDate, int BeginTime, int EndDate, int EndTime)
        {
            DateTime beginTimeDT = Tools.IntToDateTime(BeginDate, BeginTime);
            DateTime endTimeDT = Tools.IntToDateTime(EndDate, EndTime);
            return this.GetExecuteTime(beginTimeDT, endTimeDT);
        }

        /// <summary>
        /// Same as the integer overload, but with an end time that is already built.
        /// </summary>
        private DateTime GetExecuteTime(int BeginDate, int BeginTime, DateTime End)
        {
            DateTime beginTimeDT = Tools.IntToDateTime(BeginDate, BeginTime);
            return this.GetExecuteTime(beginTimeDT, End);
        }

        /// <summary>
        /// Example: 09:00:00 to 09:01:30 is 90 seconds, which gives MinValue plus 90 s, shown as
        /// 00:01:30. If End comes before Begin, the negative span makes AddSeconds throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private DateTime GetExecuteTime(DateTime Begin, DateTime End)
        {
            TimeSpan executeSpan = End - Begin;
            return DateTime.MinValue.AddSeconds(executeSpan.TotalSeconds);
        }

        /// <summary>
        /// 数据转换
        /// </summary>
        /// <param name="parm">输出参数</param>
        /// <param name="data">输出数据</param>
        private void DataTransform(dynamic parm, dynamic data)
        {
            // Copies data values into the parameters only for keys the parameters already have.
            // Example: parameters {A:0, B:0} and data {A:5, C:7} become {A:5, B:0}. Nothing
            // happens when either argument is not a string-keyed dictionary.
            IDictionary<string, object> subFlowParam;
            if ((subFlowParam = parm as IDictionary<string, object>) != null)
            {
                IDictionary<string, object> subFlowData;
                if ((subFlowData = data as IDictionary<string, object>) != null)
                {
                    foreach (string item in subFlowData.Keys)
                    {
                        if (subFlowParam.ContainsKey(item))
                        {
                            subFlowParam[item] = subFlowData[item];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 流程日志处理
        /// </summary>
        /// <param name="flowLogMsgs"></param>
        private void FlowLogMsgHandler(IEnumerable<FlowLogMsg> flowLogMsgs)
        {
            // The whole batch is handled in a single dispatcher call while FlowLogs is locked.
            lock (this.FlowLogs)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    foreach (var item in flowLogMsgs)
                    {
                        // Accepts entries for batch 0 or for this batch, and for this flow or with
                        // a blank flow id. Example: a batch-3 panel keeps entries tagged 0 or 3
                        // and drops those tagged 2.
                        if (item.SettBatchNo == 0 || item.SettBatchNo == this.OwnBatch.BatchNo)
                        {
                            if (item.FlowId == this.FlowID || string.IsNullOrWhiteSpace(item.FlowId))
                            {
                                var log = new T()
                                {
                                    LogId = item.LogId,
                                    LogTime = Tools.FormatDateTime(item.LogTime, "yyyyMMdd HHmmss"),
                                    FlowId = item.FlowId,
                                    SubFlowId = item.SubFlowId,
                                    SubFlowName = item.SubFlowName,
                                    LogLevel = item.LogLevel,
                                    Ordinal = item.Ordinal,
                                    LogCategory = item.LogCategory,
                                    LogContent = item.LogContent,
                                    LogData = item.LogData,
                                    BatchNo = item.SettBatchNo
                                };

                                if (this.DealLog(log))
                                {
                                    SettleDomainContext.FlowLogSort<T>(this.FlowLogs, log);
                                }
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // Clears the logs on the UI dispatcher only when there are any, then resets the
            // selection, which also calls the OnSelectedIndexChanged hook.
            if (this.FlowLogs?.Count > 0)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    this.FlowLogs.Clear();
                });
            }
            this.SelectedIndex = 0;
        }

        private void HeartBeat_HeartBeatException(string msg)
        {
            // Heartbeat errors are written to the top of the log list with the first log's time,
            // or DateTime.Now when the list is empty. They are inserted directly rather than
            // through DealLog.
            lock (this.FlowLogs)
            {
                var firstLog = this.FlowLogs.FirstOrDefault();
                var maxTime = firstLog != null ? firstLog.LogTime : DateTime.Now;

                var log = new T()
                {
                    LogId = "00000",
                    LogTime = maxTime,
                    FlowId = "",
                    FlowName = "",
                    SubFlowId = "",
                    SubFlowName = "",
                    LogLevel = 10,
                    Ordinal = 0,
                    LogCategory = 5,
                    LogContent = msg,
                    LogData = "",
                    BatchNo = 0
                };
                Application.Current.Dispatcher.Invoke(() =>
                {
                    this.FlowLogs.Insert(0, log);
                });
            }
        }
    }
}
