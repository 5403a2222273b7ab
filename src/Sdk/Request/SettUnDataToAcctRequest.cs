/*
 * Single-field request sent through SettNodeFuncTransferRequest with the real function id 315907.
 * It passes only BatchNo, as sett_batch_no, and types its reply as SettUnDataToAcctResponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class SettUnDataToAcctRequest : SettNodeFuncTransferRequest<SettUnDataToAcctResponse>
    {
        public int BatchNo { get; set; }

        public override int RealFuncId
        {
            get
            {
                return 315907;
            }
        }

        public override string RealFuncName
        {
            get
            {
                return "LS_证券清算_未入账清算结算检查";
            }
        }

        /// <summary>
        /// Overrides RealFuncTimeOut with 10000, as several other requests in this set do.
        /// </summary>
        public override int RealFuncTimeOut
        {
            get
            {
                return 10000;
            }
        }

        protected override void AddFuncParams(IT2Packer packer)
        {
            packer.AddField("sett_batch_no", T2Type.I, this.BatchNo);
        }
    }
}
