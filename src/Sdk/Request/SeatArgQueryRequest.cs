/*
 * Calls function 315904 through the transfer wrapper with a branch number and an exchange type,
 * and reads SeatArgQueryResponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using System.Text;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class SeatArgQueryRequest : SettNodeFuncTransferRequest<SeatArgQueryResponse>
    {
        public int BranchNo { get; set; }

        /// <summary>
        /// Starts as a single space rather than null, so a caller that sets only BranchNo still
        /// sends a non-null exchange_type string.
        /// </summary>
        public string ExchangeType { get; set; } = " ";

        public override int RealFuncId => 315904;

        public override string RealFuncName => "LS_证券清算_席位查询";


        protected override void AddFuncParams(IT2Packer packer)
        {
            // BranchNo stays 0 when unset and is sent as given.
            packer.AddField("branch_no", SysHeadDefine.T_INT, BranchNo);
            packer.AddField("exchange_type", SysHeadDefine.T_STRING, ExchangeType);
        }

        public override string ToString()
        {
            StringBuilder outJson = new StringBuilder();
            outJson.Append("{");
            outJson.Append("\"BranchNo\":\"" + BranchNo + "\"");
            outJson.Append("\"ExchangeType\":\"" + ExchangeType + "\"");
            outJson.Append("\"MenuId\":\"" + MenuId + "\"");
            outJson.Append("}");
            return outJson.ToString();
        }
    }
}
