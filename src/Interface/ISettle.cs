/*
 * Describes the settlement date and node sources. Each refreshes itself for a menu id through
 * Update, returning false with a reason in errorMsg.
 */
using System.Collections.Generic;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Interface
{
    /// <summary>
    /// 结算日期
    /// </summary>
    public interface ISettleDate
    {
        int SettDate { get; }

        int ExecuteDate { get; }

        bool Update(int menuid, out string errorMsg);
    }

    /// <summary>
    /// 结算节点
    /// </summary>
    public interface ISettleNode
    {
        /// <summary>
        /// A read-only list of SettNode, alongside a single MainNode.
        /// </summary>
        IReadOnlyList<SettNode> AvailableNodes { get; }

        SettNode MainNode { get; }

        bool Update(int menuid, out string errorMsg);
    }
}
