/*
 * Implements IResponse for a stop reply that carries nothing to read: both Parser overloads ignore
 * their argument and the class keeps no state.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;
using PELVORIO.Wpf.Core.Sdk;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    /// <summary>
    /// 中止任务响应
    /// </summary>
    public class FlowStopResponse :IResponse
    {
        public void Parser(object info)
        {
           
        }

        public void Parser(IT2UnPacker unpacker)
        {
           
        }
    }
}
