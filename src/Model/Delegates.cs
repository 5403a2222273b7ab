using System.Collections.Generic;
using PELVORIO.Plugins.SettleDomain.Interface;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    /// <summary>
    /// 引导帧异常
    /// </summary>
    public delegate void HeartBeatExceptionHandler(string msg);

    /// <summary>
    /// 流程信息推送
    /// </summary>
    public delegate void FlowInfoMsgHundler(IFlow flow);

    /// <summary>
    /// 子流程信息推送
    /// </summary>
    public delegate void SubFlowInfoMsgHundler(IEnumerable<SubFlowInfoMsg> msgs);

    /// <summary>
    /// 流程日志推送
    /// </summary>
    public delegate void FlowLogMsgHandler(IEnumerable<FlowLogMsg> msgs);

    /// <summary>
    /// 结算完成
    /// </summary>
    public delegate void SettleFinshedHandlder();
}
