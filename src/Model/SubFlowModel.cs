/*
 * A bindable view model for one sub-flow row: each notifying property stores its value and then
 * raises PropertyChanged under its own name. SubFlowStatus also passes the old and new values.
 * SubFlowFormatData derives IsFileError, and ExecuteTime derives the display text held in
 * ExecuteTimeStr.
 */
using PELVORIO.Plugins.SettleDomain.Sdk.Model;
using System;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    public class SubFlowModel : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// BatchNo and McIndexNo raise no change notification, so bindings see a later change only
        /// when they re-read the value.
        /// </summary>
        public int BatchNo { get; set; }
        /// <summary>
        /// MC处理步骤索引号
        /// </summary>
        public int McIndexNo { get; set; }
        /// <summary>
        /// String fields start empty rather than null, so bindings show blank text before the first
        /// assignment.
        /// </summary>
        private string flowId = "";
        /// <summary>
        /// 业务流程标识
        /// </summary>
        public string FlowId
        {
            get { return flowId; }
            set
            {
                flowId = value;
                OnPropertyChanged("FlowId");
            }
        }
        private string subFlowId = "";
        /// <summary>
        /// 子流程标识[MAIN.F318599.SEND.01]
        /// </summary>
        public string SubFlowId
        {
            get { return subFlowId; }
            set
            {
                subFlowId = value;
                OnPropertyChanged("SubFlowId");
            }
        }
        private string subFlowName = "";
        /// <summary>
        /// 子流程名称
        /// </summary>
        public string SubFlowName
        {
            get { return subFlowName; }
            set
            {
                subFlowName = value;
                OnPropertyChanged("SubFlowName");
            }
        }
        private FlowStatus subFlowStatus;
        public FlowStatus SubFlowStatus
        {
            get { return subFlowStatus; }
            set
            {
                // The event carries the new and old values and is raised after the field is
                // updated, so a handler reading SubFlowStatus sees the new value.
                var old = subFlowStatus;
                subFlowStatus = value;
                OnPropertyChanged("SubFlowStatus", value, old);
            }
        }
        private double subFlowProgress;
        public double SubFlowProgress
        {
            get { return subFlowProgress; }
            set
            {
                subFlowProgress = value;
                OnPropertyChanged("SubFlowProgress");
            }
        }
        private string subFlowFormatData = "";
        /// <summary>
        /// 子流程格式化数据
        /// </summary>
        public string SubFlowFormatData
        {
            get { return subFlowFormatData; }
            set
            {
                // IsFileError is set, and its notification raised, before the new text is stored.
                // It is true only when the text equals one of the two file-error constants. The
                // value must not be null, because Equals is called on it.
                IsFileError = value.Equals(Constant.FILE_NOT_EXIST_STR) || value.Equals(Constant.FILE_RECODE_EMPTY_STR);
                subFlowFormatData = value;
                OnPropertyChanged("SubFlowFormatData");
            }
        }

        /// <summary>
        /// Parameter and data are untyped; this class neither checks nor converts what is stored.
        /// </summary>
        private object subFlowParam;
        public object SubFlowParam
        {
            get { return subFlowParam; }
            set
            {
                subFlowParam = value;
                OnPropertyChanged("SubFlowParam");
            }
        }
        private object subFlowData;
        public object SubFlowData
        {
            get { return subFlowData; }
            set
            {
                subFlowData = value;
                OnPropertyChanged("SubFlowData");
            }
        }
        private bool isFileError;
        public bool IsFileError
        {
            get { return isFileError; }
            set { isFileError = value;OnPropertyChanged("IsFileError"); }
        }
        
        private bool isChecked;

        public bool IsChecked
        {
            get { return isChecked; }
            set { isChecked = value; OnPropertyChanged("IsChecked"); }
        }
        

        /// <summary>
        /// IsStarted and IsFinished are plain flags without change notification.
        /// </summary>
        public bool IsStarted { get; set; }
        public bool IsFinished { get; set; }

        /// <summary>
        /// Shows the not-started text until ExecuteTime is first set.
        /// </summary>
        private string executeTimeStr= "未开始";

        public string ExecuteTimeStr
        {
            get { return executeTimeStr; }
            set { executeTimeStr = value; OnPropertyChanged("ExecuteTimeStr"); }
        }

        private DateTime executeTime;
        /// <summary>
        /// 执行时间
        /// </summary>
        public DateTime ExecuteTime
        {
            get { return executeTime; }
            set
            {
                // Only the Hour, Minute and Second parts are read, so the date part and any
                // fraction of a second are dropped. The text is set through ExecuteTimeStr, which
                // raises its own change, while ExecuteTime itself raises none.
                executeTime = value;
                // For example, 1h02m05s shows as "1小时2分5秒", 2m05s as "2分5秒", and anything
                // under one second shows "小于1秒".
                if (value.Hour > 0)
                    ExecuteTimeStr = $"{executeTime.Hour}小时{executeTime.Minute}分{executeTime.Second}秒";
                else if (value.Minute > 0)
                    ExecuteTimeStr = $"{executeTime.Minute}分{executeTime.Second}秒";
                else
                    ExecuteTimeStr = value.Second==0?"小于1秒": $"{executeTime.Second}秒";
            }
        }
    }
}
