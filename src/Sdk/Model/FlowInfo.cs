namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
    /// <summary>
    /// 交易信息返回表模型
    /// </summary>
    public class FlowInfo
    {
        /// <summary>
        /// 动作次序
        /// </summary>
        public int Ordinal { get; set; }

        /// <summary>
        /// 流水状态
        /// </summary>
        public char FlowStatus { get; set; }

        /// <summary>
        /// 是否完成, 1已完成,0未完成
        /// </summary>
        public char IsFinished { get; set; }

        /// <summary>
        /// 当前进度
        /// </summary>
        public double FlowProgress { get; set; }
    }
}
