/*
 * A message record for one sub-flow's state, with each property mapped by MC2Element to the
 * element name given in its attribute. It carries the batch number, step index, source service,
 * flow and sub-flow identifiers and name, status, progress, raw and formatted data, begin, end and
 * current date and time values, and start and finish flags. The class holds values only and
 * applies no checks or conversions.
 */
using PELVORIO.Framework.Core.MC;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    public class SubFlowInfoMsg
    {
        [MC2Element("sett_batch_no")]
        public int BatchNo { get; set; }

        /// <summary>
        /// MC处理步骤索引号
        /// </summary>
        [MC2Element("indexno")]
        public int McIndexNo { get; set; }

        [MC2Element("from_service_name")]
        public string FromServiceName { get; set; }

        [MC2Element("flow_id")]
        public string FlowId { get; set; }

        [MC2Element("sub_flow_id")]
        public string SubFlowId { get; set; }

        /// <summary>
        /// 子流程名称
        /// </summary>
        [MC2Element("sub_flow_name")]
        public string SubFlowName { get; set; }

        /// <summary>
        /// 1:未开始;2:进行中;3:成功;4:失败;5:人工处理;
        /// </summary>
        [MC2Element("sub_flow_status")]
        public char SubFlowStatus { get; set; }

        /// <summary>
        /// Progress is kept as the double received; this class enforces no range on it.
        /// </summary>
        [MC2Element("sub_flow_progress")]
        public double SubFlowProgress { get; set; }

        /// <summary>
        /// 子流程数据[ctp&flow&data样式column_name=column_data|column_name=column_data;row_end!column_name=column_data|column_name=column_data;row_end!page_end]
        /// </summary>
        [MC2Element("sub_flow_data")]
        public string SubFlowData { get; set; }

        /// <summary>
        /// 格式化子流程数据
        /// </summary>
        [MC2Element("sub_flow_format_data")]
        public string SubFlowFormatData { get; set; }

        /// <summary>
        /// 开始日期
        /// </summary>
        [MC2Element("begin_date")]
        public int BeginDate { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        [MC2Element("begin_time")]
        public int BeginTime { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        [MC2Element("end_date")]
        public int EndDate { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        [MC2Element("end_time")]
        public int EndTime { get; set; }

        /// <summary>
        /// The started and finished flags stay single characters and are not turned into bool here.
        /// </summary>
        [MC2Element("is_finished")]
        public char IsFinished { get; set; }

        [MC2Element("is_started")]
        public char IsStarted { get; set; }

        /// <summary>
        /// Like the begin and end fields, the current date and time are plain integers as carried
        /// in the message; nothing here turns them into a DateTime.
        /// </summary>
        [MC2Element("curr_date")]
        public int CurrDate { get; set; }

        [MC2Element("curr_time")]
        public int CurrTime { get; set; }
    }
}
