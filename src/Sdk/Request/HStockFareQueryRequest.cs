/*
 * Queries function 314401 through the transfer wrapper for one batch. PositionInt and RequestNum
 * travel as position_int and request_num next to sett_batch_no, and the results come back as
 * HStockFareQueryResponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using System.Text;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class HStockFareQueryRequest : SettNodeFuncTransferRequest<HStockFareQueryResponse>
    {
        public int BatchNo { get; set; }

        public int PositionInt { get; set; }

        public int RequestNum { get; set; }

        public override int RealFuncId => 314401;

        public override string RealFuncName => "LS_H股全流通费用_股份托管费查询";

        protected override void AddFuncParams(IT2Packer packer)
        {
            // Both values are plain ints that stay 0 when the caller leaves them unset, and the
            // node receives them exactly as given.
            packer.AddField("position_int", SysHeadDefine.T_INT, PositionInt);
            packer.AddField("request_num", SysHeadDefine.T_INT, RequestNum);
            packer.AddField("sett_batch_no", SysHeadDefine.T_INT, BatchNo);
        }

        public override string ToString()
        {
            StringBuilder outJson = new StringBuilder();
            outJson.Append("{");
            outJson.Append("\"PositionInt\":\"" + PositionInt + "\"");
            outJson.Append("\"RequestNum\":\"" + RequestNum + "\"");
            outJson.Append("\"MenuId\":\"" + MenuId + "\"");
            outJson.Append("\"BatchNo\":\"" + BatchNo + "\"");
            outJson.Append("}");
            return outJson.ToString();
        }
    }
}
