/*
 * Extends the flow detail with per-subflow check boxes. The header check state is pushed to every
 * subflow, and a click on one subflow sets the header once all subflows agree. Before a flow
 * starts, at least one checked subflow is required when subflows exist, and the checked IDs are
 * serialized to JSON as the start data. Saved parameters can later re-check subflows by ID. It
 * also adds five grid columns for the check box, name, duration, progress and messages.
 */
using System.Collections.Generic;
using System.Linq;
using PELVORIO.Plugins.SettleDomain.Interface;
using Newtonsoft.Json;
using PELVORIO.Plugins.SettleDomain.Sdk.Request;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;
using System.Collections.ObjectModel;
using System.Windows;

namespace PELVORIO.Plugins.SettleDomain.Model
{

    /// <summary>
    ///     提供 表格 含选择框 的流程详细信息 默认
    /// </summary>
    public class FlowDetailChecked<T> : FlowDetail<T> where T : IFlowLog, new()
    {
        /// <summary>
        ///     表头选择状态
        /// </summary>
        private bool isHeaderChecked = true;

        public FlowDetailChecked(IBatch batch, StepInfo step) : base(batch, step)
        {
        }

        /// <summary>
        ///     表头选择状态 取反 - 全部子流程 选择
        /// </summary>
        public bool IsHeaderChecked
        {
            get { return this.isHeaderChecked; }
            // The header starts checked. Setting it raises its own notification first, then
            // assigns the new state only to subflows whose state differs, so those already
            // matching are not touched.
            set
            {
                this.isHeaderChecked = value;
                this.OnPropertyChanged("IsHeaderChecked");
                if (this.SubFlows != null && this.SubFlows.Count > 0)
                {
                    foreach (SubFlowModel sub in this.SubFlows?.Values)
                    {
                        if (sub.IsChecked != this.isHeaderChecked)
                            sub.IsChecked = this.isHeaderChecked;
                    }
                }
            }
        }

        /// <summary>
        ///     准备业务提交数据
        /// </summary>
        /// <returns></returns>
        protected override string PrepareFlowStartInfo()
        {
            // The base result is discarded; this method's return value is built only from the
            // subflow check states.
            base.PrepareFlowStartInfo();

            var data = "";
            var selSubFlows = new List<string>();
            var startInfo = new FlowStartInfo();

            // 获取子流程选择情况
            selSubFlows.Clear();
            if (this.SubFlows != null && this.SubFlows.Count > 0)
            {
                foreach (SubFlowModel sub in this.SubFlows.Values)
                {
                    if (sub.IsChecked)
                        selSubFlows.Add(sub.SubFlowId);
                }
            }

            // 有需要变更则附加此数据
            if (selSubFlows.Count > 0)
            {
                // With subflows A and C checked, the data is the JSON of a FlowStartInfo whose
                // SelectedSubFlowId is ["A","C"]; with nothing checked or no subflows, the empty
                // string is returned.
                startInfo.SelectedSubFlowId = selSubFlows.ToArray();
                data = JsonConvert.SerializeObject(startInfo);
            }

            return data;
        }

        /// <summary>
        ///     业务开始前 回调
        /// </summary>
        /// <returns>是否可以继续</returns>
        protected override bool BeginBefore()
        {
            // 验证子流程选择情况
            if (this.SubFlows != null && this.SubFlows.Count > 0)
            {
                // Returns true as soon as one subflow is checked; a flow with no subflows is never
                // blocked.
                if (this.SubFlows?.Values?.FirstOrDefault(s => { return s.IsChecked; }) != null)
                    return true;

                // Shows an information box naming the flow, and the start is refused.
                Tools.MessageBox($"{this.FlowName}未选中任何子流程!", MessageBoxEm.Info, MessageBoxButton.OK);

                return false;
            }

            return true;
        }

        /// <summary>
        ///     显示参数处理
        /// </summary>
        /// <param name="value"></param>
        protected override void ParamDataDeal(object value)
        {
            // The value must be a dictionary with a StartInfo key; that entry and its
            // SelectedSubFlowId are then read through dynamic member access.
            if (value is IDictionary<string, object> param && // 属性正常
                param.ContainsKey("StartInfo"))
            {
                // 恢复 流程提交 的相关数据
                dynamic infos = ((dynamic)param).StartInfo;
                if (infos is IDictionary<string, object> paramFlow && paramFlow.ContainsKey("SelectedSubFlowId"))
                {
                    // SelectedSubFlowId is read as a comma-separated string, e.g. "S1,S3" checks
                    // S1 and S3; unknown IDs are ignored, and subflows not listed keep their
                    // current state.
                    var subFlows = (string)((dynamic)paramFlow).SelectedSubFlowId;
                    if (!string.IsNullOrWhiteSpace(subFlows)) // 有子流程提交信息
                    {
                        foreach (string sub in subFlows.Split(','))
                        {
                            if (this.SubFlows.TryGetValue(sub, out SubFlowModel subFlow))
                                subFlow.IsChecked = true;
                        }
                    }
                }
            }
        }

        #region 父类的虚方法实现

        /// <summary>
        ///     增加追加列
        /// </summary>
        /// <param name="appendColumns"></param>
        protected override void AddAppedColumns(ObservableCollection<AppendColumn> appendColumns)
        {
            // 增加 是否选中 列
            var column = new AppendColumn
            {
                Ordinal = 0,
                Header = "是否选中",
                SortMemberPath = "",
                HeaderTempKey = "CheckedHeaderTemplate",
                CellTempKey = "CheckedTemplate"
            };
            // Ordinal values 0 to 4 give the column positions; the check box column uses templates
            // looked up by key and an empty sort path.
            appendColumns.Add(column);

            // 增加 子流程 列
            column = new AppendColumn
            {
                Ordinal = 1,
                Header = "子流程",
                BindingField = "SubFlowName"
            };
            appendColumns.Add(column);

            // 增加 历时 列
            column = new AppendColumn
            {
                Ordinal = 2,
                Header = "历时",
                BindingField = "ExecuteTimeStr",
                SortMemberPath = "ExecuteTime"
            };
            // Shows ExecuteTimeStr but sorts by the raw ExecuteTime value.
            appendColumns.Add(column);

            // 增加 进度 列
            column = new AppendColumn
            {
                Ordinal = 3,
                Header = "进度",
                SortMemberPath = "SubFlowProgress",
                CellTempKey = "ProgressTemplate"
            };
            appendColumns.Add(column);

            // 增加 子流程消息 列
            column = new AppendColumn
            {
                Ordinal = 4,
                Header = "子流程消息",
                SortMemberPath = "SubFlowFormatData",
                CellTempKey = "SubFlowInfoTemplate"
            };
            appendColumns.Add(column);
        }

        /// <summary>
        ///     子流程 点击回调 （单击处理）
        /// </summary>
        /// <param name="subFlowModel">当前子流程实例</param>
        /// <remarks>WPF: Grid SingleLeftClickCommand 事件处理回调</remarks>
        protected override void OnSubFlowChecked(SubFlowModel subFlowModel)
        {
            base.OnSubFlowChecked(subFlowModel);

            // 所有子流程选择状态一致时,表头同步为该状态
            var bChecked = subFlowModel.IsChecked;
            // If no subflow differs from the clicked one, the header takes its state; e.g.
            // unchecking the last checked of three subflows sets the header to false, and the
            // setter's propagation then changes nothing. A mixed state leaves the header as it
            // was.
            if (this.SubFlows?.Values?.FirstOrDefault(s => { return s.IsChecked != bChecked; }) == null)
                this.IsHeaderChecked = bChecked;
        }

        #endregion

    }

}
