using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    /// <summary>
    /// 流程执行响应：服务器生成的执行编号
    /// </summary>
    public class FlowExecuteResponse : IResponse
    {
        public int Ordinal
        {
            get;
            private set;
        }

        public void Parser(object info)
        {
        }

        /// <summary>
        /// Reads ordinal; if several rows arrive, the last one wins.
        /// </summary>
        public void Parser(IT2UnPacker unpacker)
        {
            this.Ordinal = unpacker.GetInt("ordinal");
        }
    }
}
