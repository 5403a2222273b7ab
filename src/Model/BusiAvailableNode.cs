/*
 * Holds the available settlement nodes in two read-only lists, one for the account side and one
 * for the product side, both settable by callers.
 */
using PELVORIO.Plugins.SettleDomain.Sdk.Model;
using System.Collections.Generic;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    public class BusiAvailableNode
    {
        /// <summary>
        /// 可用账户侧节点集合
        /// </summary>
        public IReadOnlyList<SettNode> AcctAvailableNodes { get; set; }

        /// <summary>
        /// 可用产品侧节点集合
        /// </summary>
        public IReadOnlyList<SettNode> ProdAvailableNodes { get; set; }
    }
}
