/*
 * Defines the contracts for the batch hierarchy. A batch manager exposes batches keyed by int,
 * plus the settlement date and menu id it works for. Each batch holds its flows keyed by string,
 * its settlement date and node, and a map from flow to opened DependencyObject. The flow manager
 * reaches everything through its BatchManager.
 */
using System.Collections.Generic;
using System.Windows;

namespace PELVORIO.Plugins.SettleDomain.Interface
{
    /// <summary>
    /// 批次
    /// </summary>
    public interface IBatch
    {
        int BatchNo { get; }

        int MenuId { get; }

        ISettleDate SettleDate { get; }

        ISettleNode SettleNode { get; }

        IReadOnlyDictionary<string, IFlow> Flows { get; }

        IDictionary<IFlow, DependencyObject> OpendPlugins { get; }

        /// <summary>
        /// Reports failure through the bool result, with the reason in errorMsg.
        /// </summary>
        bool UpdateFlowStatus(int settdate, out string errorMsg);
    }

    /// <summary>
    /// 批次组
    /// </summary>
    public interface IBatchGroup
    {
    }

    /// <summary>
    /// 批次管理器
    /// </summary>
    public interface IBatchManager
    {
        IReadOnlyDictionary<int, IBatch> AllBatch { get; }

        ISettleDate SettleDate { get; }

        int MenuId { get; }
    }

    /// <summary>
    /// 流程管理器，向FlowMC订阅推送
    /// </summary>
    public interface IFlowManager
    {
        IBatchManager BatchManager { get; }
    }
}
