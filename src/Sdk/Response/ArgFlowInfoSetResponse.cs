using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    /// <summary>
    /// Answer of the argument file setting.
    /// </summary>
    public class ArgFlowInfoSetResponse : IResponse
    {
        /// <summary>
        /// The answer carries no fields, so both overloads are left empty.
        /// </summary>
        public void Parser(object info)
        {
        }

        public void Parser(IT2UnPacker unpacker)
        {
        }
    }
}
