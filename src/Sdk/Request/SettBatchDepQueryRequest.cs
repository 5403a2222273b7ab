/*
 * Requests function 315085 directly through BusinessRequest, not the node transfer wrapper, and
 * adds no parameters of its own.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class SettBatchDepQueryRequest : BusinessRequest<SettBatchDepQueryResponse>
    {
        public override int FunctionNo => 315085;

        protected override void AddParams(IT2Packer packer)
        {

        }
    }
}
