/*
 * Represents one flow step of a settlement batch as a bindable object and runs that flow on the
 * server when ExecuteCommand fires. The command runs its checks in order: predecessors finished,
 * redo confirmation and no conflicting flow playing, settle node available. It then rechecks the
 * server status, calls the BeginBefore hook, queries the check results and maybe shows a dialog,
 * and finally sends the execute request. Server calls go through
 * SettleDomainContext.CommandManager synchronously inside Task.Run, and their responses are copied
 * into ITaskResult objects. When wired as a FlowStatusChanged handler, OnFlowStatusChanged
 * recomputes this flow's status from its Children or PreFlows, and subclasses customise behaviour
 * through the protected virtual hooks.
 */
using TORREBEX.WPF.Core;
using TORREBEX.WPF.Controls;
using PELVORIO.Plugins.SettleDomain.Interface;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;
using PELVORIO.Plugins.SettleDomain.Sdk.Request;
using PELVORIO.Plugins.SettleDomain.View;
using PELVORIO.Plugins.SettleDomain.ViewModel;
using PELVORIO.Wpf.Core.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    /// <summary>
    /// 流程模型
    /// </summary>
    public class FlowModel : BaseNotifyPropertyChanged, IFlow, IFlowLayout
    {
        private bool m_IsActive;
        private FlowStatus m_FlowStatus;
        private DateTime m_StartTime;
        private string m_RemainingTime = string.Empty;
        private DateTime m_EndTime;
        private double m_ProgressValue;
        private FlowStatus m_PreFlowStatus;
        private string m_EstimatedTime = string.Empty;
        /// <summary>
        /// Copies the flow identity from the step and MenuId from the batch, so batch must not be
        /// null; Children and PreFlows start empty.
        /// </summary>
        public FlowModel(IBatch batch, StepInfo step)
        {
            OwnBatch = batch;
            BusinFlow = step.BusinFlow;
            FlowID = step.BusinFlowId;
            FlowName = step.BusinFlowName;
            FlowCaption = step.BusinFlowCaption;
            MenuId = batch.MenuId;
            PreFlows = new List<IFlow>();
            Children = new List<IFlow>();

        }
        /// <summary>
        /// 所属批次
        /// </summary>
        public IBatch OwnBatch { get; }
        /// <summary>
        /// 建模的流程编号
        /// </summary>
        public int McIndexNo{ get; set; }
        /// <summary>
        /// 当前编号（服务器生成）
        /// </summary>
        public int Ordinal { get; set; }
        /// <summary>
        /// 业务流程类型
        /// </summary>
        public char BusinFlow { get; }
        /// <summary>
        /// 建模菜单编号（即模块）
        /// </summary>
        public int MenuId { get; }
        /// <summary>
        /// 流程编码
        /// </summary>
        public string FlowID { get; }
        /// <summary>
        /// 流程名称
        /// </summary>
        public string FlowName { get; }
        /// <summary>
        /// 流程别名
        /// </summary>
        public string FlowCaption { get; }
        /// <summary>
        /// 子Flow集合
        /// </summary>
        public IList<IFlow> Children { get; }
        /// <summary>
        /// 依赖Flow集合
        /// </summary>
        public IList<IFlow> PreFlows { get; }
        /// <summary>
        /// 结算日
        /// </summary>
        public ISettleDate SettleDate
        {
            get
            {
                return OwnBatch?.SettleDate;
            }
        }
        /// <summary>
        /// 结算节点
        /// </summary>
        public ISettleNode SettleNode
        {
            get { return OwnBatch?.SettleNode; }
        }
        /// <summary>
        /// 流程状态
        /// </summary>
        public FlowStatus FlowStatus
        {
            get { return m_FlowStatus; }
            // Raises PropertyChanged before FlowStatusChanged, so bindings refresh before
            // listeners react; both fire even when the new value equals the old one.
            set
            {
                // The previous value is captured before the overwrite so handlers receive both the
                // old and the new status.
                var oldStatus = m_FlowStatus;
                m_FlowStatus = value;
                OnPropertyChanged("FlowStatus");
                FlowStatusChanged?.Invoke(this, oldStatus, value);
            }
        }
        private char flowStatusChar;

        public char FlowStatusChar
        {
            get { return flowStatusChar; }
            set { flowStatusChar = value;
                OnPropertyChanged("FlowStatusChar");
            }
        }

        public string EstimatedTime
        {
            get { return m_EstimatedTime; }
            set
            {
                m_EstimatedTime = value;
                OnPropertyChanged("EstimatedTime");
            }
        }
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime StartTime
        {
            get { return m_StartTime; }
            set
            {
                m_StartTime = value;
                OnPropertyChanged("StartTime");
            }
        }
        /// <summary>
        /// 执行剩余时间
        /// </summary>
        public string RemainingTime
        {
            get { return m_RemainingTime; }
            set
            {
                m_RemainingTime = value;
                OnPropertyChanged("RemainingTime");
            }
        }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime
        {
            get { return m_EndTime; }
            set
            {
                m_EndTime = value;
                OnPropertyChanged("EndTime");
            }
        }
        /// <summary>
        /// 进度值
        /// </summary>
        public double ProgressValue
        {
            get { return m_ProgressValue; }
            set
            {
                m_ProgressValue = value;
                OnPropertyChanged("ProgressValue");
            }
        }
        /// <summary>
        /// 前序流程状态
        /// </summary>
        public FlowStatus PreFlowStatus
        {
            get { return m_PreFlowStatus; }
            set
            {
                m_PreFlowStatus = value;
                OnPropertyChanged("PreFlowStatus");
            }
        }
        /// <summary>
        /// Setting ParamData notifies bindings first and then hands the value to ParamDataDeal,
        /// which does nothing unless overridden.
        /// </summary>
        private object m_ParamData;
        /// <summary>
        /// 控件发出的参数
        /// </summary>
        public object ParamData
        {
            get { return m_ParamData; }
            set
            {
                m_ParamData = value;
                OnPropertyChanged("ParamData");
                ParamDataDeal(value);
            }
        }
        /// <summary>
        /// 活动标识
        /// </summary>
        public bool IsActive
        {
            get { return m_IsActive; }
            set
            {
                m_IsActive = value;
                OnPropertyChanged("IsActive");
            }
        }
        /// <summary>
        /// 状态改变事件
        /// </summary>
        public event FlowStatusChangedHandler FlowStatusChanged;
        /// <summary>
        /// Layout and IsLastFlow can only be set from inside this assembly.
        /// </summary>
        public FlowLayoutEnum Layout
        {
            get;
            internal set;
        }
        public bool IsLastFlow
        {
            get;
            internal set;
        }
        public ICommand ExecuteCommand
        {
            get
            {
                // Each read of the property builds a fresh RelayCommand around the same async
                // sequence.
                return new RelayCommand(async () =>
                {
                    // Each validator shows its own message box on failure; IsActive is not set
                    // yet, so these early returns need no reset.
                    if (!PreFlowsValidated())
                    {
                        return;
                    }
                    if(!FlowsValidated())
                    {
                        return;
                    }
                    if(!SettNodeValidated())
                    {
                        return;
                    }
                    // IsActive stays true while the sequence runs, and every later exit path sets
                    // it back to false.
                    IsActive = true;
                    // If the local status says Play, the server is asked for the real status. The
                    // run is refused only if the server also reports Play, so a flow stuck in Play
                    // locally can be rerun once the server shows another status.
                    if (FlowStatus == FlowStatus.Play)
                    {
                        var info = await Task.Run(() => 
                        {
                            return FlowInfoQuery();
                        });
                        if(!info.IsError)
                        {
                            var fs = SettleDomainContext.CharToFlowStatus(info.Result.FlowStatus);
                            if (fs == FlowStatus.Play)
                            {
                                Tools.MessageBox("当前流程正在进行中...", MessageBoxEm.Warning, MessageBoxButton.OK);
                                IsActive = false;
                                return;
                            }
                        }
                        else
                        {
                            // A failed status query aborts the run instead of assuming the flow is
                            // idle.
                            Tools.MessageBox(info.ErrorInfo, MessageBoxEm.Error, MessageBoxButton.OK);
                            IsActive = false;
                            return;
                        }
                        
                    }
                    if (!BeginBefore())
                    {
                        IsActive = false;
                        return;
                    }
                    // The same start info string is sent to both the check query and the execute
                    // request.
                    var startinfo = PrepareFlowStartInfo();
                    // isExecute starts true and is cleared only by a failed check query or by
                    // CheckFlowView when its dialog is not confirmed.
                    var isExecute = true;
                    var checkresult = await Task.Run(() => 
                    {
                        return QueryCheckFlowResult(startinfo);
                    });
                    if(!checkresult.IsError)
                    {
                        // A null or empty check result skips the dialog, and execution goes ahead
                        // directly.
                        if (checkresult.Result?.Count > 0)
                        {
                            CheckFlowView(ref isExecute, checkresult.Result, startinfo);
                        }
                    }
                    else
                    {
                        Tools.MessageBox(checkresult.ErrorInfo, MessageBoxEm.Error, MessageBoxButton.OK);
                        isExecute = false;
                    }
                    if (isExecute)
                    {
                        var result = await Task.Run(() => 
                        {
                            return ExecuteFlow(startinfo); 
                        });
                        
                        if(!result.IsError)
                        {
                            // On success, the status moves to Play, which fires FlowStatusChanged.
                            // Ordinal takes the number returned by the server, and progress
                            // restarts at 0.
                            this.FlowStatus = FlowStatus.Play;
                            Ordinal = result.Result;
                            ProgressValue = 0;
                            // Triggers the heartbeat right away, then waits one second before
                            // calling BeginAfter.
                            SettleDomainContext.FlowMC.HeartBeat.Execute();
                            await Task.Delay(1000);
                            BeginAfter();
                        }
                        else
                        {
                            // On an execute error only the message is shown; status, Ordinal and
                            // progress keep their previous values.
                            Tools.MessageBox(result.ErrorInfo, MessageBoxEm.Error, MessageBoxButton.OK);
                        }
                    }
                    IsActive = false;
                });
            }
        }
        /// <summary>
        /// 内部流程状态改变时执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="oldstatus"></param>
        /// <param name="newstatus"></param>
        internal void OnFlowStatusChanged(object sender, FlowStatus oldstatus, FlowStatus newstatus)
        {
            // The sender must be an IFlow, or the cast throws. A flow that is both a child and a
            // predecessor updates both aggregate statuses.
            var flow = (IFlow)sender;
            if(Children.Count>0 && Children.Contains(flow))
            {
                this.FlowStatus = GetFlowsStatus(Children);
            }
            if(PreFlows.Count>0 && PreFlows.Contains(flow))
            {
                this.PreFlowStatus = GetFlowsStatus(PreFlows);
            }
        }

        /// <summary>
        /// Blocks the calling thread until ExecuteSync's callback has filled the result.
        /// ExecuteCommand therefore calls it on a worker thread through Task.Run.
        /// </summary>
        public ITaskResult<List<CheckFlowModel>> QueryCheckFlowResult(string flowStartInfo)
        {
            ITaskResult<List<CheckFlowModel>> result = new TaskResult<List<CheckFlowModel>>();
            var request = new CheckFlowResquest
            {
                FlowId = this.FlowID,
                FlowName = this.FlowName,
                FlowStartInfo = flowStartInfo,
                MenuId = this.MenuId,
                BatchNo=this.OwnBatch.BatchNo
            };
            SettleDomainContext.CommandManager.CheckFlowCommand.ExecuteSync(request, res => 
            {
                result.IsError = res.IsError;
                if (!res.IsError)
                {
                    // Result is set only on success; on error, ErrorInfo holds the server message
                    // followed by the error path.
                    result.Result = res.Result;
                }
                else
                {
                    result.ErrorInfo = $"{res.ErrorMessage} {res.ErrorPath}";
                }
            });
            return result;
        }

        /// <summary>
        /// The default start info is an empty string; subclasses override this to send
        /// flow-specific parameters.
        /// </summary>
        protected virtual string PrepareFlowStartInfo()
        {
            return "";
        }
        /// <summary>
        /// Returns true when there are no predecessors, and false as soon as any predecessor is not
        /// Finished. The warning is shown once, not once per unfinished flow.
        /// </summary>
        protected virtual bool PreFlowsValidated()
        {
            bool result = true;
            if (PreFlows !=null && PreFlows.Count>0)
            {
                foreach (var i in PreFlows)
                {
                    if (i.FlowStatus != FlowStatus.Finished)
                    {
                        result = false;
                        break;
                    }
                }
            }
            if(!result)
            {
                Tools.MessageBox("前序流程未完成!", MessageBoxEm.Warning, MessageBoxButton.OK);
            }
            return result;
        }
        /// <summary>
        /// For a Finished flow, the user must answer Yes to redo it. The method then looks for
        /// another flow of the batch that is in Play and would conflict.
        /// </summary>
        protected virtual bool FlowsValidated()
        {
            if(FlowStatus == FlowStatus.Finished)
            {
                var ret = HsMessageBox.Show(Application.Current.MainWindow,"是否需要重做该流程？",
                    "提示", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
                if(ret!=MessageBoxResult.Yes)
                {
                    //确认不重做
                    return false;
                }
            }
            IFlow playing = null;
            // A flow with BusinFlow '0' conflicts with every other playing flow. Any other type
            // conflicts only with playing flows of type '0' or of its own type. For example, with
            // BusinFlow '1', a playing '2' flow does not block, but a playing '0' or '1' flow
            // does.
            if (BusinFlow == '0')
            {
                playing = OwnBatch.Flows.Values.FirstOrDefault(i => (!i.Equals(this))&& i.FlowStatus== FlowStatus.Play);
            }
            else
            {
                playing = OwnBatch.Flows.Values.FirstOrDefault(i =>
                {
                    if (i.BusinFlow == '0' || i.BusinFlow == BusinFlow)
                    {
                        return (!i.Equals(this)) && i.FlowStatus == FlowStatus.Play;
                    }
                    else
                    {
                        return false;
                    }
                });
            }
            if(playing!=null)
            {
                Tools.MessageBox($"流程[{playing.FlowName}]正在执行!", MessageBoxEm.Warning, MessageBoxButton.OK);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Passes only when the batch's settle node lists at least one available node. A null node
        /// or a null list makes the lifted comparison false.
        /// </summary>
        protected virtual bool SettNodeValidated()
        {
            if (this.SettleNode?.AvailableNodes?.Count>0)
            {
                return true;
            }
            else
            {
                Tools.MessageBox(Constant.SETT_NODE_NOT_EXIST, MessageBoxEm.Error, MessageBoxButton.OK);
                return false;
            }
        }
        /// <summary>
        /// 流程执行之前
        /// </summary>
        /// <returns></returns>
        protected virtual bool BeginBefore()
        {
            return true;
        }
        /// <summary>
        /// 流程执行之后
        /// </summary>
        protected virtual void BeginAfter()
        {
        }
        /// <summary>
        /// 处理控件发来的参数
        /// </summary>
        /// <param name="value"></param>
        protected virtual void ParamDataDeal(object value)
        {
        }
        /// <summary>
        /// The default answer is true, and CheckFlowView passes it to the dialog model as
        /// IsContinue.
        /// </summary>
        protected virtual bool CheckFlowContinue(IList<CheckFlowModel> checkFlowResult)
        {
            return true;
        }

        /// <summary>
        /// Shows the check results modally. Any dialog result other than true cancels execution
        /// through the ref flag.
        /// </summary>
        protected virtual void CheckFlowView(ref bool isExecute, IList<CheckFlowModel> checkFlows, string startinfo)
        {
            var view = new CheckFlowView();
            // MainWindow is null when there is no main window, and the dialog then opens without
            // an owner.
            view.Owner = Application.Current.MainWindow;
            var model = new CheckFlowViewModel(this, checkFlows);
            model.IsContinue = CheckFlowContinue(checkFlows);
            view.DataContext = model;
            if(!view.ShowDialog().Value)
            {
                isExecute = false;
            }
        }
        /// <summary>
        /// Unlike the two query helpers, this copies ErrorInfo and Result whether or not the call
        /// failed. On success, Result is the ordinal that ExecuteCommand stores.
        /// </summary>
        private ITaskResult<int> ExecuteFlow(string flowstartinfo)
        {
            ITaskResult<int> result = new TaskResult<int>();
            var request = new FlowExecuteRequest
            {
                FlowId = this.FlowID,
                FlowName = this.FlowName,
                FlowStartInfo = flowstartinfo,
                MenuId = this.MenuId,
                BatchNo = this.OwnBatch.BatchNo
            };
            SettleDomainContext.CommandManager.FlowExecuteCommand.ExecuteSync(request, res => 
            {
                result.IsError = res.IsError;
                result.ErrorInfo = $"{res.ErrorMessage} {res.ErrorPath}";
                result.Result = res.Result;
            });
            return result;
        }
        /// <summary>
        /// Asks the server for this flow's current info in the owning batch; ExecuteCommand only
        /// reads its FlowStatus char.
        /// </summary>
        private ITaskResult<FlowInfo> FlowInfoQuery()
        {
            ITaskResult<FlowInfo> result = new TaskResult<FlowInfo>();
            var request = new FlowInfoQueryRequest
            {
                BatchNo = OwnBatch.BatchNo,
                FlowId = FlowID,
                MenuId = MenuId
            };
            SettleDomainContext.CommandManager.FlowInfoQueryCommand.ExecuteSync(request, res => 
            {
                result.IsError = res.IsError;
                if(!result.IsError)
                {
                    result.Result = res.Result;
                }
                else
                {
                    result.ErrorInfo = $"{res.ErrorMessage} {res.ErrorPath}";
                }
            });
            return result;
        }
        /// <summary>
        /// Rules are applied in this order: all Normal gives Normal, all Finished gives Finished,
        /// any Failed gives Failed, and anything else gives Play. For example, {Finished, Normal}
        /// gives Play and {Finished, Failed, Play} gives Failed. An empty set counts as all Normal.
        /// </summary>
        private FlowStatus GetFlowsStatus(IEnumerable<IFlow> flows)
        {
            var state = FlowStatus.Normal;
            var count = flows.Count();
            //如果所有流程都是正常，状态设置为正常
            if (flows.Count(i => i.FlowStatus == FlowStatus.Normal) == flows.Count())
            {
                state = FlowStatus.Normal;
            }
            //如果所有流程都是完成，状态设置为完成
            else if (flows.Count(i => i.FlowStatus == FlowStatus.Finished) == count)
            {
                state = FlowStatus.Finished;
            }
            else
            {
                //如果流程的状态在失败则流程状态设置为失败
                var item = flows.FirstOrDefault(i => i.FlowStatus == FlowStatus.Failed);
                if (item != null)
                {
                    state = item.FlowStatus;
                }
                else //其它都是设置为执行中
                {
                    state = FlowStatus.Play;
                }
            }
            return state;
        }

    }
}
