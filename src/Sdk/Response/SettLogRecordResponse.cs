/*
 * Implements IResponse for a log copy reply with nothing to read; both Parser overloads are empty.
 */
using TORREBEX.Communication;
using PELVORIO.Wpf.Core.Sdk;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    /// <summary>
    /// 日志复制
    /// </summary>
    public class SettLogRecordResponse : IResponse
    {
        public void Parser(object info)
        {
        }

        public void Parser(IT2UnPacker unpacker)
        {
        }
    }
}
