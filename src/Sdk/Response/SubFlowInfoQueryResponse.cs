/*
 * Gathers sub-flow definitions into SubFlowInfos. Each unpacker parse adds one SubFlowInfo holding
 * the flow id, sub-flow id, name and parameter data. The list is never cleared, so it grows with
 * every call.
 */
using System.Collections.Generic;
using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    public class SubFlowInfoQueryResponse : IResponse
    {
        public SubFlowInfoQueryResponse()
        {
            this.SubFlowInfos = new List<SubFlowInfo>();
        }

        public List<SubFlowInfo> SubFlowInfos
        {
            get;
            internal set;
        }

        public void Parser(object info)
        {
        }

        public void Parser(IT2UnPacker unpacker)
        {
            SubFlowInfo subFlowInfos = new SubFlowInfo();
            subFlowInfos.FlowId = unpacker.GetStr("busiflow_id");
            subFlowInfos.SubFlowId = unpacker.GetStr("sub_businflow_id");
            subFlowInfos.SubFlowName = unpacker.GetStr("sub_businflow_name");
            // param_data is the only field here read through the two-argument GetStr overload.
            subFlowInfos.SubFlowParam = unpacker.GetStr("param_data", "");
            this.SubFlowInfos.Add(subFlowInfos);
        }
    }
}
