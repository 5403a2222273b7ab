/*
 * Describes a flow inside a batch. A flow links back to its batch and forward to Children and
 * PreFlows, which lets flows form a graph within a batch. It carries settable run state: status in
 * enum and char form, ordinal, progress, times and remaining time. Status changes are announced
 * with both old and new values. A flow module's IFlowEntry builds the IFlow for a batch from a
 * StepInfo.
 */
using System;
using System.Collections.Generic;
using PELVORIO.Plugins.SettleDomain.Model;

namespace PELVORIO.Plugins.SettleDomain.Interface
{
    /// <summary>
    /// 流程状态改变委托
    /// </summary>
    public delegate void FlowStatusChangedHandler(object sender, FlowStatus oldStatus, FlowStatus newStatus);

    /// <summary>
    /// 流程
    /// </summary>
    public interface IFlow
    {
        /// <summary>
        /// Handlers receive the old and new FlowStatus together, so they can react to a particular
        /// transition.
        /// </summary>
        event FlowStatusChangedHandler FlowStatusChanged;

        IBatch OwnBatch { get; }

        string FlowID { get; }

        string FlowName { get; }

        char BusinFlow { get; }

        int MenuId { get; }

        IList<IFlow> Children { get; }

        IList<IFlow> PreFlows { get; }

        ISettleDate SettleDate { get; }

        FlowStatus FlowStatus { get; set; }

        char FlowStatusChar { get; set; }

        int Ordinal { get; set; }

        int McIndexNo { get; set; }

        double ProgressValue { get; set; }

        DateTime StartTime { get; set; }

        DateTime EndTime { get; set; }

        string RemainingTime { get; set; }

        object ParamData { get; set; }
    }

    /// <summary>
    /// 流程布局
    /// </summary>
    public interface IFlowLayout
    {
    }

    /// <summary>
    /// 流程项Dll的入口，由流程项Dll实现
    /// </summary>
    public interface IFlowEntry
    {
        /// <summary>
        /// Called with the owning batch and step description; the returned flow is expected to
        /// report that batch as OwnBatch.
        /// </summary>
        IFlow GetFlowModel(IBatch batch, StepInfo step);
    }
}
