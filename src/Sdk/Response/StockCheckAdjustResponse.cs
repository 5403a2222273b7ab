/*
 * Implements IResponse for a stock adjustment reply with nothing to read: both Parser overloads
 * ignore their argument.
 */
using TORREBEX.Communication;
using PELVORIO.Wpf.Core.Sdk;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    /// <summary>
    /// 库存调平响应
    /// </summary>
    public class StockCheckAdjustResponse : IResponse
    {
        public void Parser(object info)
        {
            
        }

        public void Parser(IT2UnPacker unpacker)
        {
           
        }
    }
}
