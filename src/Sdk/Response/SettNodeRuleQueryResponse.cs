/*
 * Gathers node rule rows into SettNodeRules. Each Parser(IT2UnPacker) call reads a match-rule
 * char, start and end config strings and a node id into a new SettNodeRule and appends it.
 * Parser(object) ignores its input.
 */
using System.Collections.Generic;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;
using PELVORIO.Wpf.Core.Sdk;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    public class SettNodeRuleQueryResponse : IResponse
    {
        public SettNodeRuleQueryResponse()
        {
            SettNodeRules = new List<SettNodeRule>();
        }
        /// <summary>
        /// 系统节点规则反馈
        /// </summary>
       public List<SettNodeRule> SettNodeRules { get; private set; }

        public void Parser(IT2UnPacker unpacker)
        {
            var model = new SettNodeRule
                {
                    NodeMatchRule = unpacker.GetChar("node_match_rule"),
                    StartConfigStr = unpacker.GetStr("start_config_str"),
                    EndConfigStr = unpacker.GetStr("end_config_str"),
                    NodeId = unpacker.GetInt("node_id")
                };
            // The list only grows, and one node id may appear in several rules because nothing
            // checks for repeats.
            SettNodeRules.Add(model);
        }

        public void Parser(object info)
        {
        }
    }
}
