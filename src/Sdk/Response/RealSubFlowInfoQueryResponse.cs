using System.Collections.Generic;
using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    /// <summary>
    /// Answer of the node transfer variant of the sub-flow information query (300903); its
    /// columns carry the node service's names, not those of the direct query.
    /// </summary>
    public class RealSubFlowInfoQueryResponse : IResponse
    {
        public RealSubFlowInfoQueryResponse()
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

        /// <summary>
        /// Called once per returned row; each call appends one SubFlowInfo.
        /// </summary>
        public void Parser(IT2UnPacker unpacker)
        {
            SubFlowInfo subFlowInfos = new SubFlowInfo();
            subFlowInfos.FlowId = unpacker.GetStr("flow_id");
            subFlowInfos.SubFlowId = unpacker.GetStr("sub_flow_id");
            subFlowInfos.SubFlowName = unpacker.GetStr("sub_flow_name");
            subFlowInfos.SubFlowParam = unpacker.GetStr("sub_flow_param", "");
            this.SubFlowInfos.Add(subFlowInfos);
        }
    }
}
