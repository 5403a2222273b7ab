namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
    /// <summary>
    /// 清算对账模型
    /// </summary>
    public class CheckFlowModel
    {
        /// <summary>
        /// 节点速判标记
        /// </summary>
        public string FlowId { get; set; }

        /// <summary>
        /// 检查点速判标记
        /// </summary>
        public string SubFlowId { get; set; }

        /// <summary>
        /// 对账名称
        /// </summary>
        public string SubFlowName { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public string CheckResult { get; set; }

        /// <summary>
        /// 数据
        /// </summary>
        public string ParamData { get; set; }
    }
}
