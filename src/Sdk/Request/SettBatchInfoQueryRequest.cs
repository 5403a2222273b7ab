/*
 * Calls function 315083 directly through BusinessRequest with a batch number and one string. The
 * property is named BusinessProps, but it goes out under the key en_business_type.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class SettBatchInfoQueryRequest : BusinessRequest<SettBatchInfoQueryResponse>
    {
        public int BatchNo { get; set; }

        public string BusinessProps { get; set; }

        public override int FunctionNo => 315083;
        protected override void AddParams(IT2Packer packer)
        {
            packer.AddField("sett_batch_no", SysHeadDefine.T_INT, BatchNo);
            packer.AddField("en_business_type", SysHeadDefine.T_STRING, BusinessProps);
        }
    }

}
