/*
 * Calls function 315906 through the transfer wrapper with the batch number as its only field and a
 * timeout of 10000 instead of the base 60000, and reads SettExistRepeatValueReponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class SettExistRepeatValueRequest : SettNodeFuncTransferRequest<SettExistRepeatValueReponse>
    {
        public int BatchNo { get; set; }

        public override int RealFuncId => 315906;

        public override string RealFuncName => "LS_证券清算_清算检查是否有重复值";

        public override int RealFuncTimeOut => 10000;

        protected override void AddFuncParams(IT2Packer packer)
        {
            packer.AddField("sett_batch_no", SysHeadDefine.T_INT, BatchNo);
        }
    }

}
