/*
 * Models one settlement batch whose flows are built later by Deal from step definitions and
 * dependency records. Deal creates one flow object per batch item with a known step, keyed by flow
 * id, then orders them with a depth-first topological sort. That sort also links each flow to its
 * predecessors and subscribes it to their status changes. When a flow has more than one
 * predecessor, the ordered list is rebuilt into a layout with synthetic group flows around each
 * fan-out. UpdateFlowStatus then queries step statuses synchronously and writes them onto the
 * flows matched by id.
 */
using PELVORIO.Framework;
using PELVORIO.Plugins.SettleDomain.Interface;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;
using PELVORIO.Plugins.SettleDomain.Sdk.Request;
using PELVORIO.Wpf.Core.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    public sealed class SettBatch : BaseNotifyPropertyChanged, IBatch
    {
        /// <summary>
        /// Keyed by FlowID; null until the first successful Deal, and read by the status query
        /// callback to match statuses to flows.
        /// </summary>
        private Dictionary<string, IFlow> flows;
        private IEnumerable<IFlow> sortFlows;
        /// <summary>
        /// Chooses the flow type in DealFlows: detail models from the step's entries or a default
        /// detail model when true, plain FlowModel when false.
        /// </summary>
        private bool isDetail = false;

        public SettBatch(BatchInfo batch, int menuId, bool isDetail, ISettleNode settleNode, ISettleDate settleDate)
        {
            this.BatchNo = batch.BatchNo;
            this.BatchName = batch.BatchName;
            this.BatchCaption = batch.BatchCaption;
            this.Remark = batch.Remark;
            this.MenuId = menuId;
            this.isDetail = isDetail;
            this.BatchGroupName = batch.GroupName;
            this.BeginTime = batch.BeginTimeEx;
            this.SettleNode = settleNode;
            this.SettleDate = settleDate;
            // Starts empty; the batch itself never adds to it.
            this.OpendPlugins = new Dictionary<IFlow, DependencyObject>();
        }

        public int BatchNo { get; }

        public string BatchName { get; }

        public string BatchCaption { get; }

        public char BusinessProp { get; }

        public string Remark { get; }

        public string BatchGroupName { get; }

        public DateTime BeginTime { get; }

        public int MenuId { get; }
        public ISettleDate SettleDate { get; }

        public ISettleNode SettleNode { get; }

        public IReadOnlyDictionary<string, IFlow> Flows => flows;

        /// <summary>
        /// Raises a change notification on each assignment so views bound to the ordered flows
        /// refresh after Deal.
        /// </summary>
        public IEnumerable<IFlow> SortFlows
        {
            get { return sortFlows; }
            internal set
            {
                sortFlows = value;
                OnPropertyChanged("SortFlows");
            }
        }

        public IDictionary<IFlow, DependencyObject> OpendPlugins { get; }

        /// <summary>
        /// Returns false with a fixed message when no flows exist yet, so it only reports success
        /// after Deal has built flows; otherwise the query's error state decides.
        /// </summary>
        public bool UpdateFlowStatus(int settdate, out string errorMsg)
        {
            if (flows?.Count > 0)
            {
                ITaskResult result = QueryFlowStepStatus(MenuId, settdate);
                errorMsg = result.ErrorInfo;
                return !result.IsError;
            }
            errorMsg = "流程不存在";
            return false;
        }

        /// <summary>
        /// Flows and SortFlows are replaced only when DealFlows succeeds; with null or empty batch
        /// items the previous flows stay in place. FlowSort throws on a dependency cycle, before
        /// either is replaced.
        /// </summary>
        internal void Deal(IDictionary<string, StepInfo> steps, IEnumerable<BatchItem> batchItems, IEnumerable<BatchDep> batchDeps)
        {
            Dictionary<string, IFlow> flows;
            if (DealFlows(steps, batchItems, out flows))
            {
                var sortFlows = FlowSort(batchDeps, flows);
                this.flows = flows;
                this.SortFlows = sortFlows;
            }
        }

        /// <summary>
        /// 查询流程步骤状态
        /// </summary>
        /// <param name="menuid"></param>
        /// <param name="settdate"></param>
        private ITaskResult QueryFlowStepStatus(int menuid, int settdate)
        {
            // The callback writes into result, and result is returned after ExecuteSync returns,
            // so the caller sees whatever the callback set by then.
            ITaskResult result = new TaskResult();
            SettleDomainContext.CommandManager.SettStepStatusQueryCommand.ExecuteSync(new SettStepStatusQueryRequest() { BatchNo = this.BatchNo, ExecuteDate = settdate, MenuId = menuid }, (IWorkResult<List<SettStepStatus>> res) =>
            {
                result.IsError = res.IsError;
                if (!res.IsError)
                {
                    foreach (SettStepStatus item in res.Result)
                    {
                        IFlow flow;
                        // Statuses whose BusiFlowId is not a flow of this batch are ignored.
                        if (flows.TryGetValue(item.BusiFlowId, out flow))
                        {
                            flow.FlowStatusChar = item.Status;
                            flow.FlowStatus = SettleDomainContext.CharToFlowStatus(item.Status);
                            flow.Ordinal = item.Ordinal;
                            // Start and end times are only overwritten when both date and time
                            // parts are positive; a zero part leaves the previous value in place.
                            if (item.BeginDate > 0 && item.BeginTime > 0)
                            {
                                flow.StartTime = Tools.IntToDateTime(item.BeginDate, item.BeginTime);
                            }
                            if (item.EndDate > 0 && item.EndTime > 0)
                            {
                                flow.EndTime = Tools.IntToDateTime(item.EndDate, item.EndTime);
                            }
                            // Blank ParamData keeps the flow's previous parameters; otherwise the
                            // JSON is converted to a dynamic object.
                            if (!String.IsNullOrWhiteSpace(item.ParamData))
                            {
                                //结果转换
                                flow.ParamData = Tools.JsonToExpandoObject(item.ParamData);
                            }
                            // Any running flow triggers a heartbeat, if a FlowMC is present.
                            if (flow.FlowStatus == FlowStatus.Play)
                            {
                                SettleDomainContext.FlowMC?.HeartBeat.Execute();
                            }
                        }
                    }
                }
                else
                {
                    // The error text is the message and the path joined by a space.
                    result.ErrorInfo = String.Format("{0} {1}", res.ErrorMessage, res.ErrorPath);
                }
            });
            return result;
        }

        /// <summary>
        /// 构件流程模型
        /// </summary>
        /// <param name="steps"></param>
        /// <param name="batchItems"></param>
        /// <param name="dicflows"></param>
        /// <returns></returns>
        private bool DealFlows(IDictionary<string, StepInfo> steps, IEnumerable<BatchItem> batchItems, out Dictionary<string, IFlow> dicflows)
        {
            // Stays null on the false path, which tells Deal to keep the existing flows.
            dicflows = null;
            // Null or empty items return false; steps must be non-null once items exist.
            if (batchItems != null && batchItems.Count() > 0)
            {
                dicflows = new Dictionary<string, IFlow>();
                foreach (BatchItem item in batchItems)
                {
                    StepInfo step;
                    // Items whose BusiflowId has no step definition are skipped without error.
                    if (steps.TryGetValue(item.BusiflowId, out step))
                    {
                        IFlow flow = null;
                        if (this.isDetail)
                        {
                            if (step.FlowEntries != null)
                            {
                                // The first entry that returns a non-null model wins, so the order
                                // of FlowEntries decides which model is used.
                                foreach (IFlowEntry entry in step.FlowEntries)
                                {
                                    flow = entry.GetFlowModel(this, step);
                                    if (flow != null)
                                    {
                                        break;
                                    }
                                }
                            }
                            if (flow == null)
                            {
                                flow = new FlowDetailDefault(this, step);
                            }
                        }
                        else
                        {
                            flow = new FlowModel(this, step);
                        }

                        // Add throws on a duplicate FlowID, which aborts Deal before any field is
                        // replaced.
                        dicflows.Add(flow.FlowID, flow);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Normal when every flow is Normal (an empty list counts as all Normal), Finished when
        /// every flow is Finished, else Failed if any flow failed, else Play. For example,
        /// {Finished, Normal} gives Play, and {Finished, Failed, Play} gives Failed.
        /// </summary>
        private FlowStatus GetFlowsStatus(IEnumerable<IFlow> list)
        {
            FlowStatus flowStatus = FlowStatus.Normal;
            int count = list.Count();
            if (list.Count(i => i.FlowStatus == FlowStatus.Normal) == count)
            {
                flowStatus = FlowStatus.Normal;
            }
            else if (list.Count(i => i.FlowStatus == FlowStatus.Finished) == count)
            {
                flowStatus = FlowStatus.Finished;
            }
            else
            {
                var item = list.FirstOrDefault(i => i.FlowStatus == FlowStatus.Failed);
                if (item != null)
                {
                    flowStatus = item.FlowStatus;
                }
                else
                {
                    flowStatus = FlowStatus.Play;
                }
            }
            return flowStatus;
        }

        private IEnumerable<IFlow> FlowSort(IEnumerable<BatchDep> deps, IDictionary<string, IFlow> flows)
        {
            // A flow maps to true while it is on the recursion stack and to false once it is added
            // to sort; Visit uses this to tell a cycle from a flow already done.
            List<IFlow> sort = new List<IFlow>();
            IDictionary<IFlow, bool> visited = new Dictionary<IFlow, bool>();

            // All flows are visited so that flows with no dependency links also reach the result.
            foreach (IFlow flow in flows.Values)
            {
                Visit(flow, sort, deps, flows, visited);
            }

            // The last flow in dependency order is marked as the final flow.
            if (sort.Count > 0)
            {
                ((FlowModel)sort.Last()).IsLastFlow = true;
            }

            // Flows with more than one predecessor are joins; only their presence switches to the
            // grouped layout.
            var joins = sort.Where(i => i.PreFlows.Count > 1);

            if (joins.Count() > 0)
            {
                List<IFlow> list = new List<IFlow>();
                // The first sorted flow has no in-batch dependencies, because the first flow Visit
                // appends had none left to visit. Aggregation walks forward from it through
                // successors, so flows not reachable from it are absent from the grouped list.
                IFlow first = sort.First();
                AssembleFlows(first, list, null, deps, flows);

                // Branch children of each group flow are reordered by their BusinFlow character;
                // Clear and re-add keep the same collection instance.
                foreach (IFlow item in list.Where(i => i.FlowID == Constant.FLOW_BUSINFLOW))
                {
                    if (item.Children?.Count > 1)
                    {
                        var sortedChildren = item.Children?.OrderBy(i => i.BusinFlow).ToList();
                        item.Children.Clear();
                        foreach (var c in sortedChildren)
                        {
                            item.Children.Add(c);
                        }
                    }
                }

                return list;
            }
            else
            {
                return sort;
            }
        }

        /// <summary>
        /// 微服务聚合，将特殊流程分块
        /// </summary>
        /// <param name="flow"></param>
        /// <param name="sort"></param>
        /// <param name="businflow"></param>
        /// <param name="deps"></param>
        /// <param name="flows"></param>
        private void AssembleFlows(IFlow flow, IList<IFlow> sort, IFlow businflow, IEnumerable<BatchDep> deps, IDictionary<string, IFlow> flows)
        {
            // Each reached flow is appended in walk order. Its layout is Top outside a group or
            // inside a DOWN group, and Bottom inside an UP group.
            sort.Add(flow);
            if (businflow == null || businflow.BusinFlow == Constant.FLOW_BUSINFLOW_DOWN)
            {
                ((FlowModel)flow).Layout = FlowLayoutEnum.Top;
            }
            else
            {
                ((FlowModel)flow).Layout = FlowLayoutEnum.Bottom;
            }
            // Successors are flows of this batch that depend on this flow.
            IEnumerable<IFlow> successors = GetLastFlows(flow, flows, deps);
            // On a fan-out, a group flow follows this flow in the list, alternating UP and DOWN at
            // successive fan-outs. Each successor gets a branch flow keyed by its BusinFlow that
            // holds the successor and its chain. Status changes are wired from the flow to the
            // group and to each branch, from each branch child to its branch, and from each branch
            // to the group.
            if (successors.Count() > 1)
            {
                if (businflow == null || businflow.BusinFlow == Constant.FLOW_BUSINFLOW_DOWN)
                {
                    businflow = GetBusinFlow(this, Constant.FLOW_BUSINFLOW_UP);
                }
                else
                {
                    businflow = GetBusinFlow(this, Constant.FLOW_BUSINFLOW_DOWN);
                }
                businflow.PreFlows.Add(flow);
                sort.Add(businflow);

                IFlow end = null;
                foreach (var item in successors)
                {
                    IFlow one = GetBusinFlow(this, item.BusinFlow);
                    one.PreFlows.Add(flow);
                    one.Children.Add(item);

                    flow.FlowStatusChanged += ((FlowModel)businflow).OnFlowStatusChanged;
                    flow.FlowStatusChanged += ((FlowModel)one).OnFlowStatusChanged;
                    businflow.Children.Add(one);

                    // The join node of the last branch that reaches one is kept, and aggregation
                    // continues from there.
                    end = AssembleChildren(item, one.Children, flows, deps) ?? end;

                    foreach (var succ in one.Children)
                    {
                        succ.FlowStatusChanged += ((FlowModel)one).OnFlowStatusChanged;
                    }
                    one.FlowStatusChanged += ((FlowModel)businflow).OnFlowStatusChanged;
                }
                //继续往下聚合
                if (end != null)
                {
                    // Aggregation resumes at the join with the current group as context, so the
                    // join's layout and the next group's type follow from it.
                    AssembleFlows(end, sort, businflow, deps, flows);
                }
            }
            else
            {
                // With one successor the walk simply continues; with none the chain ends here.
                foreach (IFlow item in successors)
                {
                    AssembleFlows(item, sort, businflow, deps, flows);
                }
            }
        }

        /// <summary>
        /// 深度优先算法
        /// </summary>
        /// <param name="flow"></param>
        /// <param name="sort"></param>
        /// <param name="deps"></param>
        /// <param name="flows"></param>
        /// <param name="visited"></param>
        private void Visit(IFlow flow, IList<IFlow> sort, IEnumerable<BatchDep> deps, IDictionary<string, IFlow> flows, IDictionary<IFlow, bool> visited)
        {
            bool isvisited;
            // A flow found with true is still on the recursion stack, which means the dependencies
            // form a cycle; one found with false is already sorted and is skipped.
            if (visited.TryGetValue(flow, out isvisited))
            {
                if (isvisited)
                {
                    throw new ArgumentException("流程配置异常，发现循环引用。");
                }
            }
            else
            {
                visited[flow] = true;
                IEnumerable<IFlow> dependFlows = GetDependFlows(flow, flows, deps);
                if (dependFlows != null)
                {
                    foreach (IFlow dependFlow in dependFlows)
                    {
                        Visit(dependFlow, sort, deps, flows, visited);
                        // Predecessor links and status subscriptions are made once per flow,
                        // because each flow is expanded only once.
                        flow.PreFlows.Add(dependFlow);
                        dependFlow.FlowStatusChanged += ((FlowModel)flow).OnFlowStatusChanged;
                    }
                }
                // The flow is appended only after its dependencies, giving post-order. For
                // example, if A depends on B, Visit(A) appends B and then A, producing [B, A].
                visited[flow] = false;
                sort.Add(flow);
            }
        }

        /// <summary>
        /// 获取特殊流程
        /// </summary>
        /// <param name="batch"></param>
        /// <param name="businflow"></param>
        /// <returns></returns>
        private IFlow GetBusinFlow(IBatch batch, char businflow)
        {
            // Each call creates a new group or branch flow from a synthetic step with the shared
            // FLOW_BUSINFLOW id, named by the type converter and centered.
            string name = SettleDomainContext.BusinFlowTypeConverter(businflow);
            var step = new StepInfo() { BusinFlow = businflow, BusinFlowId = Constant.FLOW_BUSINFLOW, BusinFlowCaption = name, BusinFlowName = name };
            return new FlowModel(batch, step) { Layout = FlowLayoutEnum.Center };
        }

        /// <summary>
        /// 获取依赖流程集合
        /// </summary>
        /// <param name="flow"></param>
        /// <param name="flowModels"></param>
        /// <param name="deps"></param>
        /// <returns></returns>
        private IEnumerable<IFlow> GetDependFlows(IFlow flow, IDictionary<string, IFlow> flowModels, IEnumerable<BatchDep> deps)
        {
            // Selects the records where this flow is the dependent. Same-batch dependencies
            // resolve directly by id; dependencies on another batch are traced through that
            // batch's own records back to a flow in this batch. Results are yielded lazily, so the
            // query reruns on each enumeration.
            IEnumerable<BatchDep> batchdeps = deps.Where(x => (x.BatchNo == flow.OwnBatch.BatchNo) && (x.BusiflowId == flow.FlowID));
            if (batchdeps != null)
            {
                foreach (BatchDep dep in batchdeps)
                {
                    if (dep.DepBatchNo == flow.OwnBatch.BatchNo)
                    {
                        IFlow dependFlow;
                        if (flowModels.TryGetValue(dep.DepBusiflowId, out dependFlow))
                        {
                            yield return dependFlow;
                        }
                    }
                    else
                    {
                        var dependFlow = GetDependFlowsByDep(flow, flowModels, deps, dep);
                        if (dependFlow != null)
                        {
                            yield return dependFlow;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取依赖流程
        /// </summary>
        /// <param name="flow"></param>
        /// <param name="flowModels"></param>
        /// <param name="deps"></param>
        /// <param name="sourceDep"></param>
        /// <returns></returns>
        private IFlow GetDependFlowsByDep(IFlow flow, IDictionary<string, IFlow> flowModels, IEnumerable<BatchDep> deps, BatchDep sourceDep, ISet<BatchDep> path = null)
        {
            // Direct hits back in this batch are checked before recursing. The dependencies on the
            // current recursion path are kept, so meeting one again is a cross-batch cycle.
            path = path ?? new HashSet<BatchDep>();
            if (!path.Add(sourceDep))
            {
                throw new ArgumentException("流程配置异常，发现循环引用。");
            }
            // These are the dependencies of the flow depended on in the other batch.
            IEnumerable<BatchDep> batchDeps = deps.Where(x => (x.BatchNo == sourceDep.DepBatchNo) && (x.BusiflowId == sourceDep.DepBusiflowId));
            if (batchDeps != null)
            {
                foreach (BatchDep dep in batchDeps)
                {
                    IFlow dependFlow;
                    if (dep.DepBatchNo == flow.OwnBatch.BatchNo)
                    {
                        if (flowModels.TryGetValue(dep.DepBusiflowId, out dependFlow))
                        {
                            return dependFlow;
                        }
                    }
                }
                foreach (BatchDep dep in batchDeps)
                {
                    var dependFlow = GetDependFlowsByDep(flow, flowModels, deps, dep, path);
                    if (dependFlow != null)
                    {
                        return dependFlow;
                    }
                }
            }
            // Removing the dependency on the way out lets a later, separate chain pass through it
            // without being taken for a cycle.
            path.Remove(sourceDep);
            return null;
        }

        /// <summary>
        /// 获取末尾流程集合
        /// </summary>
        /// <param name="flow"></param>
        /// <param name="flowModels"></param>
        /// <param name="deps"></param>
        /// <returns></returns>
        private IEnumerable<IFlow> GetLastFlows(IFlow flow, IDictionary<string, IFlow> flowModels, IEnumerable<BatchDep> deps)
        {
            // Finds successors: records of this batch whose depended-on flow id is this flow.
            IEnumerable<BatchDep> batchdeps = deps.Where(x => (x.DepBusiflowId == flow.FlowID) && (x.BatchNo == this.BatchNo));
            if (batchdeps != null)
            {
                foreach (BatchDep dep in batchdeps)
                {
                    IFlow successor;
                    if (flowModels.TryGetValue(dep.BusiflowId, out successor))
                    {
                        yield return successor;
                    }
                }
            }
        }

        /// <summary>
        /// Follows one branch chain from flow, appending successors to children until it reaches
        /// the join that closes the fan-out. It returns that join, or null when the chain just
        /// ends. children[0] is the branch's first flow, added by AssembleFlows.
        /// </summary>
        private IFlow AssembleChildren(IFlow flow, IList<IFlow> children, IDictionary<string, IFlow> flowModels, IEnumerable<BatchDep> deps)
        {
            var list = GetLastFlows(flow, flowModels, deps);
            //判断第一分支
            var firstBranch = list.Where(l => l.BusinFlow == children[0].BusinFlow);
            bool hasFirstBranch = firstBranch != null && firstBranch.Count() != 0;
            foreach (var last in list)
            {
                // A successor with several predecessors is the closing join when none of its
                // predecessors share its BusinFlow. If it belongs to another branch while the
                // first branch also has a successor here, it is skipped.
                if (last.PreFlows.Count > 1)
                {
                    var sameBranchPreFlows = last.PreFlows.Where(o => o.BusinFlow == last.BusinFlow);
                    //不考虑特殊多步操作的递归节点
                    if (sameBranchPreFlows == null || sameBranchPreFlows.Count() == 0)
                    {
                        return last;
                    }
                    else if (last.BusinFlow != children[0].BusinFlow && hasFirstBranch)
                    {
                        continue;
                    }
                }
                // Only the first successor that qualifies is followed, because both outcomes of
                // the loop body return.
                children.Add(last);
                return this.AssembleChildren(last, children, flowModels, deps);
            }
            return null;
        }
    }
}
