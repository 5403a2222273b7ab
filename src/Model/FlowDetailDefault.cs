/*
 * Gives the plain flow detail: a FlowDetail over FlowLog entries, adding no behaviour of its own.
 */
using PELVORIO.Plugins.SettleDomain.Interface;

namespace PELVORIO.Plugins.SettleDomain.Model
{

    /// <summary>
    ///     提供 流程详细信息 默认
    /// </summary>
    public class FlowDetailDefault : FlowDetail<FlowLog>
    {

        public FlowDetailDefault(IBatch batch, StepInfo step) : base(batch, step)
        {
        }

    }

}
