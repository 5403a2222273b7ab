/*
 * Holds the display state of one node: its child and grandchild names, a status text and a
 * visibility flag. FlowStatusChange is the entry point. It first notifies subscribers with the raw
 * status, then maps that status to a Chinese label for StrStatus and sets IsShow. The properties
 * store their values through the base class's expression-based GetValue and SetValue.
 */
using System;
using System.Windows.Controls;
using TORREBEX.WPF.Core;
using System.Runtime.CompilerServices;
using System.Linq.Expressions;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    /// <summary>
    /// 清算业务状态
    /// </summary>
    public class BusiDetailModel : ViewModelBase
    {
        #region Constructor
        public BusiDetailModel()
        {
        }
        #endregion
        /// <summary>
        /// 子节点的名称
        /// </summary>
        public string ChildName
        {
            get { return GetValue(() => ChildName); }
            set { SetValue(() => ChildName, value); }
        }

        /// <summary>
        /// 子子节点的名称
        /// </summary>
        public string ChildOfChildName
        {
            get { return GetValue(() => ChildOfChildName); }
            set { SetValue(() => ChildOfChildName, value); }
        }

        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IsShow
        {
            get { return GetValue(() => IsShow); }
            set { SetValue(() => IsShow, value); }
        }
        /// <summary>
        /// 节点 对应的状态
        /// </summary>
        public string StrStatus
        {
            get { return GetValue(() => StrStatus); }
            set { SetValue(() => StrStatus, value); }
        }

        /// <summary>
        /// Raised with this model and the raw status before StrStatus and IsShow are updated, so
        /// handlers still see the previous values.
        /// </summary>
        public event Action<BusiDetailModel, FlowStatus> BusiDetailStatusChanged;

        public void FlowStatusChange(FlowStatus status)
        {
            BusiDetailStatusChanged?.Invoke(this, status);
            string s = string.Empty;
            // Each of the four known statuses has its own label; any other value falls through to
            // the 未知 label.
            switch (status)
            {
                case FlowStatus.Normal:
                    s = "未开始";
                    break;

                case FlowStatus.Play:
                    s= "进行中";
                    break;

                case FlowStatus.Finished:
                    s = "已完成";
                    break;

                case FlowStatus.Failed:
                    s = "失败";
                    break;

                default:
                    s = "未知";
                    break;
            }
            StrStatus = s;
            // IsShow is true only for Play. For example, Finished sets StrStatus to 已完成 and IsShow
            // to false.
            IsShow = status == FlowStatus.Play;
        }
    }
}
