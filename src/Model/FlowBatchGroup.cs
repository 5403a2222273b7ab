/*
 * Tracks a named, timed group of settlement batches for display and derives the group's status and
 * progress from its flows. After SettBatches is set, GetAllFlows gathers every flow of every batch
 * and subscribes to its status change; each change recounts the gathered flows to set FlowStatus
 * and ProgressValue, whose setters raise PropertyChanged for bindings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELVORIO.Plugins.SettleDomain.Interface;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    public class FlowBatchGroup : BaseNotifyPropertyChanged, IBatchGroup
    {
        #region Model

        private double m_ProgressValue;
        private bool m_IsExpend;

        /// <summary>
        /// 名称
        /// </summary>
        public string BatchGroupName { get; }

        /// <summary>
        /// 组的开始时间
        /// </summary>
        public DateTime GroupTime { get; }

        /// <summary>
        /// Filled only by GetAllFlows; the status handler counts over this list.
        /// </summary>
        private IList<IFlow> flows;
        private IReadOnlyDictionary<int, IBatch> batches;

        /// <summary>
        /// 组中的批次
        /// </summary>
        public IReadOnlyDictionary<int, IBatch> SettBatches
        {
            get
            {
                return this.batches;
            }
            internal set
            {
                this.batches = value;
                this.OnPropertyChanged(nameof(SettBatches));
            }
        }
        
        /// <summary>
        /// 进度
        /// </summary>
        public double ProgressValue
        {
            get
            {
                return this.m_ProgressValue;
            }
            set
            {
                this.m_ProgressValue = value;
                this.OnPropertyChanged(nameof(ProgressValue));
            }
        }
        
        private FlowStatus m_FlowStatus;

        public FlowBatchGroup(string groupName, DateTime time)
        {
            this.BatchGroupName = groupName;
            this.GroupTime = time;
            this.flows = new List<IFlow>();
        }

        /// <summary>
        /// 流程组状态
        /// </summary>
        public FlowStatus FlowStatus
        {
            get
            {
                return this.m_FlowStatus;
            }
            private set
            {
                this.m_FlowStatus = value;
                this.OnPropertyChanged(nameof(FlowStatus));
            }
        }

        /// <summary>
        /// 是否展开组
        /// </summary>
        public bool IsExpend
        {
            get
            {
                return this.m_IsExpend;
            }
            set
            {
                this.m_IsExpend = value;
                this.OnPropertyChanged(nameof(IsExpend));
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// Needs SettBatches to be set first, since it walks its Values; flows added to batches
        /// afterwards are not tracked.
        /// </summary>
        internal void GetAllFlows()
        {
            foreach (var batch in this.SettBatches.Values)
            {
                foreach (var flow in batch.Flows.Values)
                {
                    flow.FlowStatusChanged += this.Flow_FlowStatusChanged;
                    this.flows.Add(flow);
                }
            }
        }

        /// <summary>
        /// Runs under a lock on the batches dictionary, so concurrent status events recount one at
        /// a time. All Normal gives Normal with progress 0, which also holds for an empty list; all
        /// Finished gives Finished with 1; anything else gives Play with the finished share
        /// truncated to whole percent.
        /// </summary>
        private void Flow_FlowStatusChanged(object sender, FlowStatus oldstatus, FlowStatus newstatus)
        {
            lock (this.SettBatches)
            {
                int flowsTotal = this.flows.Count;
                if (this.flows.Where(i => i.FlowStatus == FlowStatus.Normal).Count() == flowsTotal)
                {
                    this.FlowStatus = FlowStatus.Normal;
                    this.ProgressValue = 0;
                    return;
                }

                int flowsFinishCnt = this.flows.Where(i => i.FlowStatus == FlowStatus.Finished).Count();

                if (flowsFinishCnt == flowsTotal)
                {
                    this.FlowStatus = FlowStatus.Finished;
                    this.ProgressValue = 1;
                    return;
                }

                // Example: 3 of 7 finished gives 42.857, truncated to 42, so progress is 0.42 on a
                // 0 to 1 scale.
                double p = (double)flowsFinishCnt / this.flows.Count * 100;
                this.ProgressValue = Math.Truncate(p) / 100;
                this.FlowStatus = FlowStatus.Play;
            }
        }

        #endregion
    }
}
