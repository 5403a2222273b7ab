/*
 * Listens for settlement pushes on three topics (flow status, sub-flow info and flow logs) through
 * one message subscriber, and routes each push to a callback looked up by its subscription id.
 * Flow-status rows update the matching IFlow objects held by every registered IFlowManager and
 * then raise FlowInfoMsgHundler. Sub-flow and log rows are unpacked into message lists and passed
 * to their events. Subscribe registers a manager and subscribes the flow and log topics;
 * SubscribeFlow adds the sub-flow topic. Removing the last manager cancels the subscriptions, and
 * Dispose, called directly or on application exit, drops the subscriber, the callbacks and the
 * heartbeat.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using TORREBEX.WPF.Core;
using PELVORIO.Framework;
using PELVORIO.Plugins.SettleDomain.Interface;
using PELVORIO.Plugins.SettleFlow.Interface;
using TORREBEX.Communication;
using System.Diagnostics;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    /// <summary>
    /// 结算流程消息处理
    /// </summary>
    public sealed class FlowMC : IDisposable
    {
        /// <summary>
        /// 订阅器
        /// </summary>
        private IList<IFlowManager> registers;
        /// <summary>
        /// 所有子流程
        /// </summary>
        private IList<IFlow> flows;
        /// <summary>
        /// 消息订阅类
        /// </summary>
        private IMC2Subscriber subScriber = null;
        /// <summary>
        /// 订阅消息处理回调
        /// </summary>
        private IDictionary<int, Action<IT2UnPacker>> actions;
        /// <summary>
        /// 流程信息消息处理
        /// </summary>
        public event FlowInfoMsgHundler FlowInfoMsgHundler;
        /// <summary>
        /// 子流程信息消息处理
        /// </summary>
        public event SubFlowInfoMsgHundler SubFlowInfoMsgHundler;
        /// <summary>
        /// 流程输出日志消息处理
        /// </summary>
        public event FlowLogMsgHandler FlowLogMsgHandler;
        /// <summary>
        /// 结算完成的事件处理
        /// </summary>
        public event SettleFinshedHandlder SettleFinshedHandlder;
        /// <summary>
        /// 是否已经释放
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// 消息订阅处理构造
        /// </summary>
        public FlowMC()
        {
            registers = new List<IFlowManager>();
            flows = new List<IFlow>();
            // Maps the id returned by subScriber.Subscribe to the callback that unpacks that
            // topic's rows; SettSubScriber_OnPublished looks each push up here by its subscribeID.
            actions = new Dictionary<int, Action<IT2UnPacker>>();
            // The subscriber name joins the settlement constant, the operator number, the
            // machine's MAC and the current process id, so two processes of the same operator on
            // one machine get different names; 30000 is passed through as given.
            subScriber = UcfContext.GetSubscriber(
                 string.Format("{0}_{1}_{2}_{3}", Constant.SETTLE_SUBSCRIBER, PelvorioContext.CurrOpeartor.OperatorNo,
                 UcfContext.T2.SelfMac, Process.GetCurrentProcess().Id), 30000);
            // One handler serves every topic on this subscriber; it tells topics apart only by
            // subscribeID.
            subScriber.OnPublished += new OnReceivedPubMsgEventHandler(SettSubScriber_OnPublished);
            // Invoke runs this hookup synchronously on the application's dispatcher, whatever
            // thread builds FlowMC; on exit, Current_Exit disposes this instance.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Application.Current.Exit += Current_Exit;
            }));
        }

        /// <summary>
        /// Passing false skips the subscriber and the Exit handler and only clears registers,
        /// actions and the heartbeat.
        /// </summary>
        ~FlowMC()
        {
            Dispose(false);
        }

        /// <summary>
        /// 获取数量
        /// </summary>
        public int RegisterCount { get { return registers.Count; } }

        /// <summary>
        /// Set by callers; flow-status pushes start it while a flow plays and stop it otherwise,
        /// and Dispose stops and clears it.
        /// </summary>
        public HeartBeat HeartBeat { get; set; }

        /// <summary>
        /// 消息订阅
        /// </summary>
        /// <param name="handle">订阅器</param>
        public void Subscribe(IFlowManager handle)
        {
            // A manager that is already registered is not added twice. Both topic subscriptions
            // are attempted on every call, but SubscribeMessage skips topics already subscribed,
            // so repeat calls add no second callback.
            if (!registers.Contains(handle))
            {
                registers.Add(handle);
            }
            SubscribeSettFlow();
            SubscribeSettLog();
        }

        /// <summary>
        /// 取消消息订阅
        /// </summary>
        /// <param name="handle">订阅器</param>
        public void DeSubscribe(IFlowManager handle)
        {
            // Once no managers remain, the subscriptions are cancelled and the callbacks cleared
            // even if the cancel throws, so later pushes find no action and are ignored.
            if (registers.Contains(handle))
            {
                registers.Remove(handle);
            }
            if (registers.Count == 0)
            {
                try
                {
                    subScriber.CancelSubscribe();
                }
                catch (Exception ex)
                {
                    UcfContext.LogException(ex);
                }
                actions.Clear();
            }
        }

        /// <summary>
        /// 订阅
        /// </summary>
        /// <param name="flow"></param>
        public void SubscribeFlow(IFlow flow)
        {
            // The sub-flow topic is subscribed only when a flow not seen before is added.
            if (!flows.Contains(flow))
            {
                flows.Add(flow);
                SubscribeSettSubFlow();
            }
        }

        /// <summary>
        /// 取消订阅
        /// </summary>
        /// <param name="flow"></param>
        public void DeSubscribeFlow(IFlow flow)
        {
            if (flows.Contains(flow))
            {
                flows.Remove(flow);
            }
            // The sub-flow topic is cancelled only when the last flow is gone and the subscriber
            // reports the topic as subscribed; a failure is only logged.
            if (flows.Count == 0 && subScriber.HasSubscribed(Constant.TOPIC_SETT_SUBFLOW))
            {
                try
                {
                    subScriber.CancelSubscribe(Constant.TOPIC_SETT_SUBFLOW);
                }
                catch (Exception ex)
                {
                    UcfContext.LogException(ex);
                }
            }
        }

        /// <summary>
        /// 收到消息处理
        /// </summary>
        /// <param name="subscribeID">订阅ID</param>
        /// <param name="data">消息数据</param>
        private void SettSubScriber_OnPublished(int subscribeID, byte[] data, SubscribeRecvData appendData)
        {
            // Null pushes and pushes of 20 bytes or fewer are dropped before any unpacker is
            // taken.
            if (data == null || data.Length <= 20)
            {
                return;
            }
            IT2UnPacker unPacker = UcfContext.T2.GetT2UnPacker(data);
            // Empty pushes, and pushes whose subscription id has no callback, for example after
            // actions were cleared or dropped by Dispose, are ignored; both are still released.
            Action<IT2UnPacker> action = null;
            if (!unPacker.IsEmpty && actions?.TryGetValue(subscribeID, out action) == true)
            {
                action(unPacker);
            }
            // The unpacker is released right after the callback returns, so callbacks must read
            // all rows synchronously and must not keep it.
            UcfContext.T2.ReleaseT2UnPacker(unPacker);
            appendData.Dispose();
        }

        /// <summary>
        /// 应用程序退出处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Current_Exit(object sender, ExitEventArgs e)
        {
            // Runs on application exit and disposes this instance.
            this.Dispose();
        }

        /// <summary>
        /// 订阅流程信息推送
        /// </summary>
        /// <returns></returns>
        private bool SubscribeSettFlow()
        {
            bool result = false;
            try
            {
                MC2SubscribeParameter subparam = new MC2SubscribeParameter
                {
                    TopicName = Constant.TOPIC_SETT_FLOW
                };
                SubscribeMessage(subparam, unPacker =>
                {
                    // Iterating a snapshot keeps managers added or removed during the push from
                    // breaking the loops; after Dispose, registers is null and the push is
                    // skipped.
                    var registerArr = registers?.ToArray();
                    if (!unPacker.IsEmpty && registerArr != null)
                    {
                        bool settFinalFinished = false;
                        // Each row is one flow update. Its batch number and flow id are looked up
                        // in every registered manager, so the same flow id is updated in each
                        // manager that holds that batch.
                        while (!unPacker.IsEOF)
                        {
                            string flowid = unPacker.GetStr("flow_id");
                            int batchNo = unPacker.GetInt("sett_batch_no");

                            foreach (IFlowManager item in registerArr)
                            {
                                IBatch batch;
                                if (item.BatchManager.AllBatch.TryGetValue(batchNo, out batch) &&
                                    batch.Flows.TryGetValue(flowid, out IFlow flow))
                                {
                                    // Locking the flow keeps the index check and the field updates
                                    // together when pushes for the same flow overlap.
                                    lock (flow)
                                    {
                                        int indexno = unPacker.GetInt("indexno", 0);
                                        // Rows older than the last applied one are skipped: with
                                        // McIndexNo 5, a row with indexno 3 is ignored and one
                                        // with 6 is applied. Index 0 is always applied and resets
                                        // McIndexNo to 0.
                                        if (indexno == 0 || indexno > flow.McIndexNo)
                                        {
                                            flow.McIndexNo = indexno;
                                            flow.FlowStatusChar = unPacker.GetChar("flow_status", ' ');
                                            // A status char of '5' is shown as Play unless
                                            // is_finished is '1'; every other case is mapped
                                            // through CharToFlowStatus.
                                            if (unPacker.GetChar("is_finished", ' ') != '1' && flow.FlowStatusChar == '5')
                                            {
                                                flow.FlowStatus = FlowStatus.Play;
                                            }
                                            else
                                            {
                                                flow.FlowStatus = SettleDomainContext.CharToFlowStatus(flow.FlowStatusChar);
                                            }
                                            int ordinal = unPacker.GetInt("ordinal", 0);
                                            double progressValue = unPacker.GetDouble("flow_progress", 0);
                                            // Progress is truncated to two decimals, for example
                                            // 0.4567 becomes 0.45 and 0.999 becomes 0.99. A full 1
                                            // is held at 0.99 until the flow's status is Finished.
                                            progressValue = Math.Truncate(progressValue * 100) / 100;
                                            if (progressValue == 1 && flow.FlowStatus != FlowStatus.Finished)
                                            {
                                                progressValue = 0.99;
                                            }
                                            // Progress only moves forward within one ordinal. A
                                            // new ordinal allows it to drop, for example from 0.80
                                            // at ordinal 1 to 0.10 at ordinal 2.
                                            if (progressValue > flow.ProgressValue || ordinal != flow.Ordinal)
                                            {
                                                flow.ProgressValue = progressValue;
                                                flow.Ordinal = ordinal;
                                            }
                                            // Begin and end times arrive as "yyyyMMdd HHmmss"
                                            // strings, and the time left arrives as an int that
                                            // FormatFlowTime converts.
                                            flow.StartTime = Tools.FormatDateTime(unPacker.GetStr("flow_begin_time", ""), "yyyyMMdd HHmmss");
                                            flow.EndTime = Tools.FormatDateTime(unPacker.GetStr("flow_end_time", ""), "yyyyMMdd HHmmss");
                                            flow.RemainingTime = Tools.FormatFlowTime(unPacker.GetInt("flow_left_time", 0));
                                            FlowInfoMsgHundler?.Invoke(flow);
                                            // The heartbeat follows each applied row in turn, so
                                            // when one push carries several flows, the last
                                            // applied row decides whether it runs.
                                            if (flow.FlowStatus == FlowStatus.Play)
                                            {
                                                HeartBeat?.Execute();
                                            }
                                            else
                                            {
                                                HeartBeat?.Stop();
                                            }
                                            string message;
                                            // When the system-init flow finishes, the flow's
                                            // settle date is refreshed; a failed Update only logs
                                            // its message.
                                            if (flow.FlowID == Constant.FLOW_SYSINIT && flow.FlowStatus == FlowStatus.Finished && !flow.SettleDate.Update(flow.MenuId, out message))
                                            {
                                                UcfContext.LogError(message);
                                            }
                                            if (flow.FlowID == Constant.FLOW_SETTFINAL && flow.FlowStatus == FlowStatus.Finished)
                                            {
                                                settFinalFinished = true;
                                            }
                                        }
                                    }
                                }
                            }
                            unPacker.Next();
                        }
                        // Runs after all rows are read. If the final settlement flow finished,
                        // every flow of every batch in every manager goes back to its initial
                        // state, and each manager's settle date is refreshed before
                        // SettleFinshedHandlder fires.
                        if (settFinalFinished)
                        {
                            foreach (IFlowManager item in registerArr)
                            {
                                foreach (IBatch batch in item.BatchManager.AllBatch.Values)
                                {
                                    foreach (IFlow f in batch.Flows.Values)
                                    {
                                        f.FlowStatus = FlowStatus.Normal;
                                        f.Ordinal = 0;
                                        f.McIndexNo = 0;
                                        f.ProgressValue = 0;
                                        f.FlowStatusChar = '0';
                                        f.StartTime = default(DateTime);
                                        f.EndTime = default(DateTime);
                                        f.ParamData = null;
                                    }
                                }
                                if (!item.BatchManager.SettleDate.Update(item.BatchManager.MenuId, out string msg))
                                {
                                    UcfContext.LogError(msg);
                                }
                            }
                            SettleFinshedHandlder?.Invoke();
                            // Forces a full garbage collection after the reset.
                            GC.Collect();
                        }
                    }
                });
                // True means the topic is now subscribed or already was. Subscribe and
                // SubscribeFlow ignore this value; failures show an error box naming the topic.
                result = true;
            }
            catch (Exception ex)
            {
                Tools.MessageBox(string.Format("主题:{0},{1}", Constant.TOPIC_SETT_FLOW, ex.Message), MessageBoxEm.Error, MessageBoxButton.OK);
            }
            return result;
        }

        /// <summary>
        /// 订阅子流程信息推送
        /// </summary>
        /// <returns></returns>
        private bool SubscribeSettSubFlow()
        {
            bool result = false;
            try
            {
                MC2SubscribeParameter subparam = new MC2SubscribeParameter
                {
                    TopicName = Constant.TOPIC_SETT_SUBFLOW
                };
                SubscribeMessage(subparam, unPacker =>
                {
                    // Every row becomes one SubFlowInfoMsg, and the whole push reaches
                    // SubFlowInfoMsgHundler in a single list.
                    if (!unPacker.IsEmpty)
                    {
                        var items = new List<SubFlowInfoMsg>();
                        while (!unPacker.IsEOF)
                        {
                            SubFlowInfoMsg item = new SubFlowInfoMsg();
                            item.BatchNo = unPacker.GetInt("sett_batch_no", 0);
                            item.McIndexNo = unPacker.GetInt("indexno", 0);
                            item.FromServiceName = unPacker.GetStr("from_service_name");
                            item.FlowId = unPacker.GetStr("flow_id");
                            item.SubFlowId = unPacker.GetStr("sub_flow_id");
                            item.SubFlowName = unPacker.GetStr("sub_flow_name");
                            item.SubFlowStatus = unPacker.GetChar("sub_flow_status");
                            item.SubFlowProgress = unPacker.GetDouble("sub_flow_progress");
                            item.SubFlowData = unPacker.GetStr("sub_flow_data");
                            item.SubFlowFormatData = unPacker.GetStr("sub_flow_format_data");
                            item.BeginDate = unPacker.GetInt("begin_date");
                            item.BeginTime = unPacker.GetInt("begin_time");
                            item.EndDate = unPacker.GetInt("end_date");
                            item.EndTime = unPacker.GetInt("end_time");
                            item.IsFinished = unPacker.GetChar("is_finished");
                            item.IsStarted = unPacker.GetChar("is_started");
                            item.CurrDate = unPacker.GetInt("curr_date");
                            item.CurrTime = unPacker.GetInt("curr_time");
                            items.Add(item);
                            unPacker.Next();
                        }
                        // Raised once per non-empty push, after all rows are read.
                        SubFlowInfoMsgHundler?.Invoke(items);
                    }
                });
                result = true;
            }
            catch (Exception ex)
            {
                Tools.MessageBox(string.Format("主题:{0},{1}", Constant.TOPIC_SETT_SUBFLOW, ex.Message), MessageBoxEm.Error, MessageBoxButton.OK);
            }
            return result;
        }

        /// <summary>
        /// 订阅子输出日志数据
        /// </summary>
        /// <returns></returns>
        private bool SubscribeSettLog()
        {
            bool result = false;
            try
            {
                MC2SubscribeParameter subparam = new MC2SubscribeParameter
                {
                    TopicName = Constant.TOPIC_SETT_LOG
                };
                SubscribeMessage(subparam, unPacker =>
                {
                    // Same pattern as the sub-flow topic: one FlowLogMsg per row, delivered as one
                    // list per push.
                    if (!unPacker.IsEmpty)
                    {
                        var items = new List<FlowLogMsg>();
                        while (!unPacker.IsEOF)
                        {
                            FlowLogMsg item = new FlowLogMsg();
                            item.LogId = unPacker.GetStr("log_id");
                            item.LogTime = unPacker.GetStr("log_time");
                            item.FlowId = unPacker.GetStr("flow_id");
                            item.FlowName = unPacker.GetStr("flow_name");
                            item.SubFlowId = unPacker.GetStr("sub_flow_id");
                            item.SubFlowName = unPacker.GetStr("sub_flow_name");
                            item.LogLevel = unPacker.GetInt("log_level");
                            item.Ordinal = unPacker.GetInt("ordinal");
                            item.LogCategory = unPacker.GetInt("log_category");
                            // Only the log content is trimmed; the other string fields are kept as
                            // received.
                            item.LogContent = unPacker.GetStr("log_content").Trim();
                            item.LogData = unPacker.GetStr("log_data");
                            item.SettBatchNo = unPacker.GetInt("sett_batch_no");
                            items.Add(item);
                            unPacker.Next();
                        }
                        // Raised once per non-empty push with all of its rows.
                        FlowLogMsgHandler?.Invoke(items);
                    }
                });
                result = true;
            }
            catch (Exception ex)
            {
                Tools.MessageBox(string.Format("主题:{0},{1}", Constant.TOPIC_SETT_LOG, ex.Message), MessageBoxEm.Error, MessageBoxButton.OK);
            }
            return result;
        }

        /// <summary>
        /// 订阅消息
        /// </summary>
        /// <param name="subparam">消息参数</param>
        /// <param name="unPackerAction">消息处理</param>
        private void SubscribeMessage(IMC2SubscribeParameter subparam, Action<IT2UnPacker> unPackerAction)
        {
            // Each topic gets at most one callback. If Subscribe returned an id already in
            // actions, Dictionary.Add would throw, and the calling method shows that as an error
            // box.
            if (!subScriber.HasSubscribed(subparam.TopicName))
            {
                // 10000u is passed through as given; the returned id is the key
                // SettSubScriber_OnPublished uses.
                actions.Add(subScriber.Subscribe(subparam, 10000u), unPackerAction);
            }
        }

        /// <summary>
        /// The disposed flag turns repeat calls into no-ops. Only the disposing path touches the
        /// subscriber and the application's Exit event; both paths clear registers, actions and the
        /// heartbeat.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                if (subScriber != null)
                {
                    // Removing a new delegate built from the same method and target detaches the
                    // handler added in the constructor.
                    subScriber.OnPublished -= new OnReceivedPubMsgEventHandler(SettSubScriber_OnPublished);
                    subScriber.Dispose();
                    subScriber = null;
                }
                Application.Current.Exit -= Current_Exit;
            }
            registers = null;
            // Once actions is null, the null-conditional lookup in SettSubScriber_OnPublished
            // finds no callback and ignores any later push.
            actions = null;
            if (HeartBeat != null)
            {
                HeartBeat.Stop();
                HeartBeat = null;
            }
            disposed = true;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The finalizer is suppressed because cleanup has already run with disposing set to
            // true.
            GC.SuppressFinalize(this);
        }
    }
}
