/*
 * Calls function 315084 directly through BusinessRequest, with no parameters of its own, and reads
 * SettBatchItemQueryResponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class SettBatchItemQueryRequest : BusinessRequest<SettBatchItemQueryResponse>
    {
        public override int FunctionNo => 315084;


        protected override void AddParams(IT2Packer packer)
        {
        }

    }
}
