/*
 * Forwards whichever function id FunctionId holds, 300910 by default, and adds no parameters
 * beyond the base class's operator fields. Results come back as MarketInfoResponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class MarketInfoRequest : SettNodeFuncTransferRequest<MarketInfoResponse>
    {
        public MarketInfoRequest()
        {
        }

        public int FunctionId { get; set; } = 300910;

        public override int RealFuncId
        {
            get { return FunctionId; }
        }

        public override string RealFuncName
        {
            get
            {
                // Only 300910 and 300912 have names, and any other id yields an empty string,
                // which is then sent as RealFuncName and hashed into the checksum.
                if (FunctionId == 300910)
                {
                    return "证券清算文件类型查询";
                }
                else if (FunctionId == 300912)
                {
                    return "期权清算文件类型查询";
                }
                return "";
            }
        }

        protected override void AddFuncParams(IT2Packer packer)
        {

        }
    }

}
