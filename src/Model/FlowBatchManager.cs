/*
 * Loads one menu's settlement configuration and turns it into time-ordered batch groups for
 * display. Update starts six parallel tasks: step info, batch info, batch items, batch
 * dependencies, settle date and settle node. While they run it refreshes the shared sub-menu on
 * the calling thread, then waits for all of them and fails with the first error in task order. On
 * success it builds StepInfo entries keyed by flow ID and, in detail mode, loads flow entries from
 * each step's assembly. It then builds one FlowBatchGroup per group name and begin time, holding
 * SettBatch objects that are also indexed in AllBatch. UpdateAllFlowStatus needs a prior
 * successful Update and refreshes every batch's flow status in parallel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PELVORIO.Plugins.SettleDomain.Interface;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;
using PELVORIO.Plugins.SettleDomain.Sdk.Request;
using PELVORIO.Wpf.Core.Threading;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    /// <summary>
    ///     流程批次管理器 实现类
    /// </summary>
    public sealed class FlowBatchManager : BaseNotifyPropertyChanged, IBatchManager
    {
        /// <summary>
        ///     结算节点 工作类
        /// </summary>
        private ISettleNode settleNode;

        /// <summary>
        ///     批次组 列表
        /// </summary>
        private IEnumerable<IBatchGroup> batchGroups;

        /// <summary>
        ///     所有批次 {索引 - 批次}
        /// </summary>
        private Dictionary<int, IBatch> allBatch;

        /// <summary>
        ///     全部结算步骤信息\n
        ///     流程ID - 流程业务配置
        /// </summary>
        private Dictionary<string, StepInfo> stepInfos;

        /// <summary>
        /// Fallback assembly and view type, used for any step whose configured DllName is blank
        /// and, in detail mode, for any step with no AssemblyEntry.
        /// </summary>
        private const string DefaultDllName       = "PELVORIO.Plugins.SettleFlow.dll";
        private const string DefaultAssemblyEntry = "PELVORIO.Plugins.SettleFlow.View.SettleFlowDetailView";

        /// <summary>
        /// Settle date and node are optional; when null, fresh SettleDate and SettleNode instances
        /// are created, and these same instances are later handed to every SettBatch built in
        /// Update.
        /// </summary>
        public FlowBatchManager(int menuid, bool isDetail, ISettleDate settleDate = null, ISettleNode settnode = null)
        {
            this.MenuId = menuid;
            this.IsDetail = isDetail;
            this.SettleDate = settleDate ?? new SettleDate();
            this.settleNode = settnode ?? new SettleNode();
            this.allBatch = new Dictionary<int, IBatch>();
            this.stepInfos = new Dictionary<string, StepInfo>();
        }

        /// <summary>
        ///     获取结算时间
        /// </summary>
        public ISettleDate SettleDate { get; }

        /// <summary>
        ///     菜单ID
        /// </summary>
        public int MenuId { get; }

        /// <summary>
        ///     批次组列表 只读 通知
        /// </summary>
        public IEnumerable<IBatchGroup> BatchGroups
        {
            get => this.batchGroups;
            // Private setter, so only this class replaces the groups; each assignment, including
            // null, raises the BatchGroups change notification.
            private set
            {
                this.batchGroups = value;
                this.OnPropertyChanged("BatchGroups");
            }
        }

        /// <summary>
        ///     所有批次 {索引 - 批次} 只读
        /// </summary>
        public IReadOnlyDictionary<int, IBatch> AllBatch => this.allBatch;

        /// <summary>
        ///     全部结算步骤信息 只读\n
        ///     流程ID - 流程业务配置
        /// </summary>
        public IReadOnlyDictionary<string, StepInfo> StepInfos => this.stepInfos;

        /// <summary>
        ///     是否是详细列表
        /// </summary>
        public bool IsDetail { get; }

        /// <summary>
        ///     更新批次信息
        /// </summary>
        /// <param name="errorMsg">错误信息</param>
        public bool Update(out string errorMsg)
        {
            errorMsg = "";
            // Both maps are cleared before the new data is loaded, so a failed update leaves them
            // empty rather than holding old entries, and it drops the old groups too.
            this.allBatch.Clear();
            this.stepInfos.Clear();

            // 同时开6个线程获取数据
            IList<Task<ITaskResult>> tasks = new List<Task<ITaskResult>>();
            // The position of each task matters: tasks 0 to 3 are read back by index after WaitAll
            // and cast to their typed results, while tasks 4 and 5 only report success or failure.
            tasks.Add(Task.Factory.StartNew(() => { return this.QuerySettBusinStepInfo(MenuId); }));
            tasks.Add(Task.Factory.StartNew(() => { return this.QueryBatchInfo(MenuId); }));
            tasks.Add(Task.Factory.StartNew(() => { return this.QueryBatchItem(MenuId); }));
            tasks.Add(Task.Factory.StartNew(() => { return this.QueryBatchDep(MenuId); }));
            tasks.Add(Task.Factory.StartNew(() =>
            {
                ITaskResult taskRes = new TaskResult();
                // The out error from the settle date update becomes this task's error info, so it
                // surfaces through the same result check as the queries.
                if (!this.SettleDate.Update(MenuId, out string err))
                {
                    taskRes.IsError = true;
                    taskRes.ErrorInfo = err;
                }

                return taskRes;
            }));
            tasks.Add(Task.Factory.StartNew(() =>
            {
                ITaskResult taskRes = new TaskResult();
                if (!this.settleNode.Update(MenuId, out string err))
                {
                    taskRes.IsError = true;
                    taskRes.ErrorInfo = err;
                }

                return taskRes;
            }));

            // 同步节点菜单
            if (SettleDomainContext.SubMenuShow == null)
                SettleDomainContext.SubMenuShow = new SubMenuShow();
            // Runs on the calling thread while the six tasks are still working; its outcome is not
            // checked and does not affect the return value.
            SettleDomainContext.SubMenuShow.Refresh(MenuId);

            // 等待线程完成
            Task.WaitAll(tasks.ToArray());

            // 检查线程返回结果
            foreach (var task in tasks)
            {
                // Results are checked in the order the tasks were added, not in completion order,
                // so when several fail the message of the earliest one in the list is returned;
                // the groups are set to null so bound views show nothing.
                if (task.Result.IsError)
                {
                    errorMsg = task.Result.ErrorInfo;
                    this.BatchGroups = null;
                    return false;
                }
            }

            // 重组所有结构
            // 结算步骤信息
            if (tasks[0].Result is ITaskResult<IList<SettBusinStepInfo>> taskStepInfo)
            {
                foreach (SettBusinStepInfo stepInfo in taskStepInfo.Result)
                {
                    var si = new StepInfo
                    {
                        BusinFlow        = stepInfo.BusinFlow,
                        BusinFlowId      = stepInfo.BusinFlowId,
                        BusinFlowName    = stepInfo.BusinFlowName,
                        BusinFlowCaption = stepInfo.BusinFlowCaption,
                        DllName          = stepInfo.DllName?.Trim(),
                        AssemblyEntry    = stepInfo.AssemblyEntry?.Trim(),
                    };
                    // A trimmed name without an extension gets one added, e.g. "Flow" becomes
                    // "Flow.dll"; a blank name replaces both DllName and AssemblyEntry with the
                    // defaults, discarding any configured entry.
                    if (!string.IsNullOrWhiteSpace(si.DllName))
                    {
                        if (!System.IO.Path.HasExtension(si.DllName))
                            si.DllName = System.IO.Path.ChangeExtension(si.DllName, "dll");
                    }
                    else // 为空则用默认
                    {
                        si.DllName       = DefaultDllName;
                        si.AssemblyEntry = DefaultAssemblyEntry;
                    }

                    // Dictionary.Add throws if two steps share a BusinFlowId, or if the ID is
                    // null.
                    this.stepInfos.Add(si.BusinFlowId, si);
                }

                // 详细列表，则读取每个流程项Dll中的视图和业务
                if (this.IsDetail)
                {
                    // Grouping by DllName loads each assembly once, and all steps in a group share
                    // the same loaded entries.
                    var dllGroups = this.stepInfos.Values.GroupBy(step => { return step.DllName; });
                    foreach (IGrouping<string, StepInfo> group in dllGroups)
                    {
                        // 加载相应的流程项Dll
                        if (Tools.GetInstanceByPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), group.Key),
                                                    out IEnumerable<IFlowEntry> entries))
                        {
                            // The assembly path is resolved against the directory of the executing
                            // assembly; if loading fails, the steps in that group are not given
                            // any FlowEntries.
                            foreach (StepInfo item in group)
                            {
                                item.FlowEntries = entries;
                                // Steps lacking an AssemblyEntry are switched to the default
                                // assembly and view after FlowEntries have already been taken from
                                // their own configured assembly.
                                if (string.IsNullOrWhiteSpace(item.AssemblyEntry))
                                {
                                    item.DllName       = DefaultDllName;
                                    item.AssemblyEntry = DefaultAssemblyEntry;
                                }
                            }
                        }
                    }
                }
            }

            // 批次信息
            if (tasks[1].Result is ITaskResult<IList<BatchInfo>> taskBatch)
            {
                // Groups are built only when all three typed results are present; otherwise
                // BatchGroups is not reassigned, and true is still returned.
                if (tasks[2].Result is ITaskResult<IList<BatchItem>> taskItem)
                {
                    if (tasks[3].Result is ITaskResult<IList<BatchDep>> taskDep)
                    {
                        var batchGroups = new List<IBatchGroup>();
                        // Batches arrive sorted by BatchNo; GroupBy keeps that order inside each
                        // group, and OrderBy is stable, so groups with an equal BeginTime keep the
                        // order of their first batch. Rows with the same GroupName but a different
                        // BeginTime form separate groups.
                        foreach (var grp in taskBatch.Result
                                                     .GroupBy(i => { return new { i.GroupName, i.BeginTime }; })
                                                     .OrderBy(i => i.Key.BeginTime)) // 按照时分秒计算
                        {
                            // BeginTime is an hhmmss integer, so numeric order is time-of-day
                            // order; e.g. 93015 gives hour 9, minute 30, second 15 on a fixed date
                            // of 1 January 1970. A value that is not a valid time, such as 246000,
                            // makes the DateTime constructor throw.
                            int hour = grp.Key.BeginTime / 10000;
                            int min = (grp.Key.BeginTime / 100) % 100;
                            int sec = grp.Key.BeginTime % 100;
                            var beginTime = new DateTime(1970, 1, 1, hour, min, sec);
                            var bGrp = new FlowBatchGroup(grp.Key.GroupName, beginTime);

                            var stbs = new Dictionary<int, IBatch>();
                            // The full dependency list is passed to every batch unfiltered, while
                            // the items are filtered to the batch's own BatchNo.
                            IList<BatchDep> deps = taskDep.Result; // 一个组共用一个依赖关系
                            foreach (BatchInfo batch in grp)
                            {
                                batch.BeginTimeEx = beginTime;
                                IEnumerable<BatchItem> items = taskItem.Result?.Where(i => { return i.BatchNo == batch.BatchNo; });
                                var stb = new SettBatch(batch, MenuId, this.IsDetail, this.settleNode, this.SettleDate);
                                stb.Deal(this.stepInfos, items, deps);
                                stbs.Add(batch.BatchNo, stb);
                                // Each batch is stored both in its group's map and in AllBatch; a
                                // BatchNo repeated anywhere in the result makes Add throw.
                                this.allBatch.Add(batch.BatchNo, stb);
                            }

                            bGrp.SettBatches = stbs;
                            bGrp.GetAllFlows();

                            batchGroups.Add(bGrp);
                        }

                        // Assigned once with the complete list, so a single change notification is
                        // raised after all groups are built.
                        this.BatchGroups = batchGroups;
                    }
                }
            }

            return true;
        }

        /// <summary>
        ///     更新所有流程状态
        /// </summary>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        public bool UpdateAllFlowStatus(out string errorMsg)
        {
            errorMsg = "";
            IList<Task<ITaskResult>> tasks = new List<Task<ITaskResult>>();

            // Without a successful Update there are no groups, and nothing to refresh.
            if (this.batchGroups?.Count() > 0)
            {
                // One task per batch in AllBatch; foreach gives each lambda its own batch
                // variable, so every task updates a different batch.
                foreach (IBatch batch in this.AllBatch.Values)
                {
                    tasks.Add(Task.Factory.StartNew(() =>
                    {
                        ITaskResult taskRes = new TaskResult();
                        // Every batch is refreshed for the same ExecuteDate, read from the shared
                        // SettleDate inside each task.
                        if (!batch.UpdateFlowStatus(this.SettleDate.ExecuteDate, out string err))
                        {
                            taskRes.IsError = true;
                            taskRes.ErrorInfo = err;
                        }

                        return taskRes;
                    }));
                }
            }
            else
            {
                // Returned when the groups are null or empty, e.g. before any Update or after a
                // failed one.
                errorMsg = "批次信息未加载";
                return false;
            }

            // 等待线程完成
            Task.WaitAll(tasks.ToArray());

            // 检查线程返回结果
            foreach (var task in tasks)
            {
                // As in Update, the first failing task in list order supplies the message; all
                // tasks have already finished by this point even when one of them failed.
                if (task.Result.IsError)
                {
                    errorMsg = task.Result.ErrorInfo;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        ///     查询 批次信息
        /// </summary>
        /// <param name="menuid">菜单ID</param>
        /// <returns></returns>
        private ITaskResult QueryBatchInfo(int menuid)
        {
            // Each query method returns an untyped ITaskResult wrapping a typed TaskResult filled
            // by the command's callback; an empty result set becomes an error with a
            // configuration-missing message, and a service error carries its message and path
            // joined by a space.
            var result = new TaskResult<IList<BatchInfo>>();
            SettleDomainContext.CommandManager.SettBatchInfoQueryCommand.ExecuteSync(new SettBatchInfoQueryRequest { MenuId = menuid }, res =>
            {
                result.IsError = res.IsError;
                if (!res.IsError)
                {
                    if (res.Result.Count == 0)
                    {
                        result.IsError = true;
                        result.ErrorInfo = "批次信息配置不存在";
                        return;
                    }

                    // Sorting by BatchNo here fixes the order in which batches are added to their
                    // groups in Update.
                    result.Result = res.Result?.OrderBy(i => i.BatchNo).ToList();
                }
                else
                    result.ErrorInfo = $"{res.ErrorMessage} {res.ErrorPath}";
            });

            return result;
        }

        /// <summary>
        ///     查询 批次流程项
        /// </summary>
        /// <param name="menuid">菜单ID</param>
        /// <returns></returns>
        private ITaskResult QueryBatchItem(int menuid)
        {
            var result = new TaskResult<IList<BatchItem>>();
            SettleDomainContext.CommandManager.SettBatchItemQueryCommand.ExecuteSync(new SettBatchItemQueryRequest { MenuId = menuid }, res =>
            {
                result.IsError = res.IsError;
                if (!res.IsError)
                {
                    if (res.Result.Count == 0)
                    {
                        result.IsError = true;
                        result.ErrorInfo = "批次流程项配置不存在";
                        return;
                    }

                    result.Result = res.Result;
                }
                else
                    result.ErrorInfo = $"{res.ErrorMessage} {res.ErrorPath}";
            });

            return result;
        }

        /// <summary>
        ///     查询 批次依赖
        /// </summary>
        /// <param name="menuid">菜单ID</param>
        /// <returns></returns>
        private ITaskResult QueryBatchDep(int menuid)
        {
            var result = new TaskResult<IList<BatchDep>>();
            SettleDomainContext.CommandManager.SettBatchDepQueryCommand.ExecuteSync(new SettBatchDepQueryRequest { MenuId = menuid }, res =>
            {
                result.IsError = res.IsError;
                if (!res.IsError)
                {
                    if (res.Result.Count == 0)
                    {
                        result.IsError = true;
                        result.ErrorInfo = "批次依赖配置不存在";
                        return;
                    }

                    result.Result = res.Result;
                }
                else
                    result.ErrorInfo = $"{res.ErrorMessage} {res.ErrorPath}";
            });

            return result;
        }

        /// <summary>
        ///     查询 结算菜单流程步骤明细配置
        /// </summary>
        /// <param name="menuid">菜单ID</param>
        /// <returns></returns>
        private ITaskResult QuerySettBusinStepInfo(int menuid)
        {
            var result = new TaskResult<IList<SettBusinStepInfo>>();
            // The service error is checked before the empty result; either failure leaves IsError
            // set and a message, with no Result.
            SettleDomainContext.CommandManager.SettBusinStepInfoQueryCommand.ExecuteSync(new SettBusinStepRequest { MenuId = menuid }, res =>
            {
                result.IsError = res.IsError;
                if (res.IsError)
                {
                    result.ErrorInfo = $"{res.ErrorMessage} {res.ErrorPath}";

                    return;
                }

                if (res.Result.Count == 0)
                {
                    result.IsError = true;
                    result.ErrorInfo = "流程步骤配置不存在";
                    return;
                }

                result.Result = res.Result;
            });

            return result;
        }

    }

}
