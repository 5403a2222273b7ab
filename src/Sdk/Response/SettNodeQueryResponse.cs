/*
 * Collects settlement node rows into SettNodeList. Each Parser(IT2UnPacker) call adds one SettNode
 * holding an id, a name, a status char and a remark, and Parser(object) does nothing.
 */
using System.Collections.Generic;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;
using PELVORIO.Wpf.Core.Sdk;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    public class SettNodeQueryResponse : IResponse
    {
        public SettNodeQueryResponse()
        {
            SettNodeList = new List<SettNode>();
        }
        /// <summary>
        /// 交收节点信息反馈
        /// </summary>
        public List<SettNode> SettNodeList { get; internal set; }

        public void Parser(IT2UnPacker unpacker)
        {
            var model = new SettNode
            {
                NodeId = unpacker.GetInt("node_id"),
                SysNodeName = unpacker.GetStr("sysnode_name"),
                SysNodeStatus = unpacker.GetChar("sysnode_status"),
                Remark = unpacker.GetStr("remark")
            };
            // Adds to whatever list SettNodeList holds at that moment. Its setter is internal, so
            // code in the same assembly can replace the list, and later rows then go to the new
            // one.
            SettNodeList.Add(model);
        }

        public void Parser(object info)
        {
            
        }
    }
}
