/*
 * Holds one dependency record: a batch number and flow id, the batch number and flow id they
 * depend on, and a remark.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
    public class BatchDep
    {
        public int BatchNo { get; set; }
        public string BusiflowId { get; set; }
        public int DepBatchNo { get; set; }
        public string DepBusiflowId { get; set; }
        public string Remark { get; set; }
    }
}
