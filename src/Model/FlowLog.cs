/*
 * Flow log and flow start types. FlowLogMsg maps message element names to properties through
 * MC2Element. FlowStartInfo carries the selected sub-flow IDs, and FlowStartInfo_SysInit adds a
 * target init date. FlowLog is a bindable log entry implementing IFlowLog, and only its flow and
 * sub-flow names raise change notifications.
 */
using System;
using PELVORIO.Framework.Core.MC;

using PELVORIO.Plugins.SettleDomain.Interface;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    public class FlowLogMsg
    {
        [MC2Element("from_service_name")]
        public string FromServiceName { get; set; }
        [MC2Element("log_id")]
        public string LogId { get; set; }
        /// <summary>
        /// Level and category are integers here; LogTime stays a string in this message type, while
        /// FlowLog holds a DateTime.
        /// </summary>
        [MC2Element("log_level")]
        public int LogLevel { get; set; }
        [MC2Element("log_category")]
        public int LogCategory { get; set; }
        [MC2Element("log_time")]
        public string LogTime { get; set; }
        [MC2Element("log_provider")]
        public string LogProvider { get; set; }
        [MC2Element("log_stage")]
        public string LogStage { get; set; }
        [MC2Element("flow_id")]
        public string FlowId { get; set; }
        [MC2Element("flow_name")]
        public string FlowName { get; set; }
        [MC2Element("sub_flow_id")]
        public string SubFlowId { get; set; }
        [MC2Element("sub_flow_name")]
        public string SubFlowName { get; set; }
        [MC2Element("log_content")]
        public string LogContent { get; set; }
        [MC2Element("log_data")]
        public string LogData { get; set; }
        /// <summary>
        /// These two properties carry no MC2Element attribute, unlike the properties above.
        /// </summary>
        public int Ordinal { get; set; }
        public int SettBatchNo { get; set; }
    }


    public class FlowStartInfo
    {
        public string[] SelectedSubFlowId { get; set; }
    }

    public class FlowStartInfo_SysInit : FlowStartInfo
    {
        public int TargetInitDate { get; set; }
    }

    public class FlowLog : BaseNotifyPropertyChanged, IFlowLog

    {
        public int BatchNo { get; set; }
        public string LogId { get; set; }

        public DateTime LogTime { get; set; }
        public int Ordinal { get; set; }
        public string FlowId { get; set; }
        /// <summary>
        /// Only this property and SubFlowName raise PropertyChanged, so other properties changed
        /// after binding do not refresh the view.
        /// </summary>
        public string FlowName
        {
            get => flowName; set
            {
                flowName = value;
                OnPropertyChanged("FlowName");
            }
        }

        public string SubFlowId { get; set; }
        public string SubFlowName
        {
            get => subFlowName; set
            {
                subFlowName = value;
                OnPropertyChanged("SubFlowName");
            }
        }
        public int LogLevel { get; set; }
        public int LogCategory { get; set; }

        public string LogSource { get; set; }
        public string LogContent { get; set; }
        public string LogData { get; set; }

        public string PositionStr { get; set; }

        /// <summary>
        /// Both backing fields start as empty strings, so the getters return "" rather than null
        /// until a value is assigned.
        /// </summary>
        private string flowName = "";
        private string subFlowName = "";
    }
}
