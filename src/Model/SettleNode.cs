/*
 * Holds the settlement node lists for a menu and reloads them in Update, which is serialized by a
 * lock on the instance. Update first runs the node query and the business deployment query in
 * parallel. The node query fills Nodes, AvailableNodes and MainNode, and gives a fresh
 * BusiAvailableNode every available node as an account node. If both queries succeed and an
 * enabled deployment entry with flow '1' exists, a second phase loads account node rules and
 * narrows those account nodes to the nodes the rules name.
 */
using PELVORIO.Plugins.SettleDomain.Interface;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;
using PELVORIO.Plugins.SettleDomain.Sdk.Request;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    public class SettleNode : ISettleNode
    {
        /// <summary>
        /// volatile, so IsUpdate can be read from other threads without taking the lock that Update
        /// holds.
        /// </summary>
        private volatile bool isUpdate;
        public bool IsUpdate
        {
            get { return isUpdate; }
        }
        public IReadOnlyList<SettNode> Nodes { get; private set; }
        public IReadOnlyList<SettNode> AvailableNodes { get; private set; }
        public SettNode MainNode { get; private set; }
        public BusiAvailableNode BusiAvailableNode { get; private set; }

        public bool Update(int menuid, out string errorMsg)
        {
            bool isSucc = true;
            string errMsg = "";
             
            lock (this)
            {
                // A new BusiAvailableNode is created before the tasks start, because QueryNode
                // writes its account node list into it.
                isUpdate = true;
                BusiAvailableNode = new BusiAvailableNode();
                List<Task<ITaskResult>> tasks = new List<Task<ITaskResult>>();
                 
                tasks.Add(Task.Run(() =>
                {
                    ITaskResult task_result = new TaskResult();
                    string err;
                    if (!QueryNode(menuid,out err))
                    {
                        task_result.IsError = true;
                        task_result.ErrorInfo = err;
                    }
                    return task_result;
                }));
                tasks.Add(Task.Run<ITaskResult>(() =>
                {
                    return SettleDomainContext.QuerySettBusinDeploy(menuid, ' ');
                }));
                // Both queries must finish before results are checked. The first failed task in
                // list order supplies the message, so a node query failure wins over a deployment
                // query failure.
                Task.WaitAll(tasks.ToArray());
                foreach (var item in tasks)
                {
                    if (item.Result.IsError)
                    {
                        isSucc = false;errMsg = item.Result.ErrorInfo;break;
                    }
                }

                if (isSucc)
                {
                    // The second phase runs only when the deployment result has this list form;
                    // otherwise Update reports success with only the node data loaded.
                    ITaskResult<List<SettBusinDeploy>> task_ret = tasks[1].Result as ITaskResult<List<SettBusinDeploy>>;
                    if (task_ret != null)
                    {
                        tasks.Clear();
                        // Picks the first entry whose EnableStatus and BusinFlow are both '1'. If
                        // there is none, the task list stays empty and WaitAll returns at once.
                        var settBusinDeploy= task_ret.Result.Where(i => i.EnableStatus=='1').Where(i=>i.BusinFlow=='1').FirstOrDefault();

                        if (settBusinDeploy!=null)
                        {
                            // This runs only after QueryNode succeeded, so AvailableNodes is
                            // non-null and non-empty when the rule lookup reads it.
                            tasks.Add(Task.Run(() =>
                            {
                                ITaskResult task_result = new TaskResult();
                                string err;
                                if (!QueryAcctNodeRule(menuid, out err))
                                {
                                    task_result.IsError = true;
                                    task_result.ErrorInfo = err;
                                }
                                return task_result;
                            }));
                        }
                        Task.WaitAll(tasks.ToArray());
                        var failed = tasks.FirstOrDefault(i => i.Result.IsError);
                        if (failed != null)
                        {
                            isSucc = false;errMsg = failed.Result.ErrorInfo;
                        }
                    }
                }
                 
                isUpdate = false;
            }
            errorMsg = errMsg;
            return isSucc;
        }

        private bool QueryNode(int menuid, out string errorMsg)
        {
            // isSucc and msg change only inside the callback; if it never runs, QueryNode returns
            // false with an empty message.
            var isSucc = false;
            string msg = "";

            SettleDomainContext.CommandManager.SettNodeQueryCommand.ExecuteSync(new SettNodeQueryRequest { MenuId = menuid },
                res =>
                {
                    isSucc = !res.IsError;
                    if (!res.IsError)
                    {
                        // Sorting in place first means AvailableNodes keeps the same order, and
                        // MainNode is the first node with SysNodeStatus '1' in that order.
                        res.Result?.Sort();
                        Nodes = res.Result;
                        AvailableNodes = res.Result?.Where(i => i.SysNodeStatus == '1')?.ToList();
                        MainNode = AvailableNodes?.FirstOrDefault();
                        // Every available node serves accounts unless the account node rules
                        // narrow them down.
                        BusiAvailableNode.AcctAvailableNodes = AvailableNodes;
                        // An empty or missing available list counts as a failure with the no-node
                        // message, even though the request succeeded; the properties above are
                        // already set by then.
                        if (AvailableNodes == null || AvailableNodes.Count == 0)
                        {
                            isSucc = false;
                            msg = Constant.SETT_NODE_NOT_EXIST;
                            return;
                        }
                    }
                    else
                        msg = $"{res.ErrorMessage} {res.ErrorPath}";
                });
            errorMsg = msg;
            return isSucc;
        }

        private bool QueryAcctNodeRule(int menuid,out string errorMsg)
        {
            bool isSucc = false;
            string msg = "";

            SettleDomainContext.CommandManager.F318504_Command.ExecuteSync(new F318504_Request { MenuId = menuid },
                res =>
                {
                    isSucc = !res.IsError;
                    if (!res.IsError)
                    {
                        // Keeps only rules with NodeMatchRule '8'. Each rule maps to the available
                        // node with the same NodeId; rules naming unavailable nodes are skipped
                        // and repeated nodes are added once. For rules on A, B, A and an
                        // unavailable C, the result is A and B, sorted.
                        var acctrule = res.Result?.Where(p => { return p.NodeMatchRule == '8'; });
                        var acctNodes = new List<SettNode>();
                        foreach (var rule in acctrule ?? Enumerable.Empty<SettNodeRule>())
                        {
                            var rulenode = AvailableNodes.FirstOrDefault(p => { return p.NodeId == rule.NodeId; });
                            if (rulenode!=null&& acctNodes.FindAll(p => { return p.NodeId == rule.NodeId; }).Count == 0)
                            {
                                acctNodes.Add(rulenode);
                            }
                        }
                        acctNodes.Sort();
                        // This replaces the list set by QueryNode, so if no rule of that kind
                        // exists, the account node list becomes empty.
                        BusiAvailableNode.AcctAvailableNodes = acctNodes;
                    }
                    else
                        msg = $"{res.ErrorMessage} {res.ErrorPath}";
                });
            errorMsg = msg;
            return isSucc;
        }
    }
}
