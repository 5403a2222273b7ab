/*
 * Calls function 315902 through the transfer wrapper with five identifying fields (date, serial
 * number, fund account, branch and client) and reads MatchStatusModifyResponse. Like
 * SettExistRepeatValueRequest, it shortens the node timeout to 10000 instead of the base default
 * of 60000.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using System.Text;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class MatchStatusModifyRequest : SettNodeFuncTransferRequest<MatchStatusModifyResponse>
    {
        public int InitDate { get; set; }

        public string SettserialNo { get; set; }

        public string FundAccount { get; set; }

        public int BranchNo { get; set; }

        public string ClientId { get; set; }

        public override int RealFuncId => 315902;

        public override string RealFuncName => "LS_证券清算_无主多头配对调整";

        /// <summary>
        /// The base class reads this property both for the packed RealFuncTimeOut field and for the
        /// checksum text, so both places see 10000.
        /// </summary>
        public override int RealFuncTimeOut => 10000;

        protected override void AddFuncParams(IT2Packer packer)
        {
            packer.AddField("init_date", SysHeadDefine.T_INT, InitDate);
            // SettserialNo is sent under the key settserial_no, and BranchNo is the only integer
            // besides the date.
            packer.AddField("settserial_no", SysHeadDefine.T_STRING, SettserialNo);
            packer.AddField("fund_account", SysHeadDefine.T_STRING, FundAccount);
            packer.AddField("branch_no", SysHeadDefine.T_INT, BranchNo);
            packer.AddField("client_id", SysHeadDefine.T_STRING, ClientId);
        }

        public override string ToString()
        {
            StringBuilder outJson = new StringBuilder();
            outJson.Append("{");
            outJson.Append("\"MenuId\":\"" + MenuId + "\"");
            outJson.Append("\"InitDate\":\"" + InitDate + "\"");
            outJson.Append("\"SettserialNo\":\"" + SettserialNo + "\"");
            outJson.Append("\"FundAccount\":\"" + FundAccount + "\"");
            outJson.Append("\"BranchNo\":\"" + BranchNo + "\"");
            outJson.Append("\"ClientId\":\"" + ClientId + "\"");
            outJson.Append("}");
            return outJson.ToString();
        }
    }
}
