/*
 * Gathers sub-flow run status into the same SubFlowInfo model that SubFlowInfoQueryResponse uses,
 * but reads differently named fields such as flow_id and sub_flow_id. It also fills status,
 * progress, data, and start, end and current times. Each parse appends one entry, and nothing
 * clears the list.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;
using PELVORIO.Wpf.Core.Sdk;
using System.Collections.Generic;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    public class SubFlowStatusQueryResponse : IResponse
    {
        public SubFlowStatusQueryResponse()
        {
            SubFlowInfos = new List<SubFlowInfo>();
        }

        public List<SubFlowInfo> SubFlowInfos { get; internal set; }

        public void Parser(object info)
        {
        }

        public void Parser(IT2UnPacker unpacker)
        {
            // Each date and each time comes as a separate int. Progress is a double, and the
            // status, finished and started flags are chars.
            SubFlowInfo info = new SubFlowInfo()
            {
                FlowId = unpacker.GetStr("flow_id"),
                SubFlowId = unpacker.GetStr("sub_flow_id"),
                SubFlowName = unpacker.GetStr("sub_flow_name"),
                SubFlowStatus = unpacker.GetChar("sub_flow_status"),
                SubFlowProgress = unpacker.GetDouble("sub_flow_progress"),
                SubFlowParam = unpacker.GetStr("sub_flow_param"),
                SubFlowData = unpacker.GetStr("sub_flow_data"),
                SubFlowFormatData = unpacker.GetStr("sub_flow_format_data"),
                BeginDate = unpacker.GetInt("begin_date"),
                BeginTime = unpacker.GetInt("begin_time"),
                EndDate = unpacker.GetInt("end_date"),
                EndTime = unpacker.GetInt("end_time"),
                IsFinished = unpacker.GetChar("is_finished"),
                IsStarted = unpacker.GetChar("is_started"),
                CurrDate = unpacker.GetInt("curr_date"),
                CurrTime = unpacker.GetInt("curr_time")
            };

            this.SubFlowInfos.Add(info);
        }
    }
}
