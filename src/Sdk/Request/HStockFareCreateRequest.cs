/*
 * Sends function 314400 through the node transfer wrapper with five parameters and reads the reply
 * into HStockFareCreateResponse. Callers fill the properties, the base class packs them into the
 * inner parameter buffer through AddFuncParams, and ToString echoes the same values plus MenuId.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using System.Text;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class HStockFareCreateRequest : SettNodeFuncTransferRequest<HStockFareCreateResponse>
    {
        public int BatchNo { get; set; }

        public int InitDate { get; set; }

        public int RequestDate { get; set; }

        public double BalanceRatio { get; set; }

        public double MaxFare { get; set; }

        public override int RealFuncId => 314400;

        public override string RealFuncName => "LS_H股全流通费用_股份托管费处理";

        protected override void AddFuncParams(IT2Packer packer)
        {
            packer.AddField("request_date", SysHeadDefine.T_INT, RequestDate);
            // The two double values use the type code 'D' cast to sbyte instead of a SysHeadDefine
            // constant, while the integer fields around them use T_INT.
            packer.AddField("balance_ratio", (sbyte)'D', BalanceRatio);
            packer.AddField("max_fare", (sbyte)'D', MaxFare);
            packer.AddField("init_date", SysHeadDefine.T_INT, InitDate);
            // The batch number is packed last, after the dates, which is not the order in which
            // the properties are declared.
            packer.AddField("sett_batch_no", SysHeadDefine.T_INT, BatchNo);
        }

        public override string ToString()
        {
            StringBuilder outJson = new StringBuilder();
            outJson.Append("{");
            outJson.Append("\"RequestDate\":\"" + RequestDate + "\"");
            outJson.Append("\"BalanceRatio\":\"" + BalanceRatio + "\"");
            outJson.Append("\"MaxFare\":\"" + MaxFare + "\"");
            outJson.Append("\"InitDate\":\"" + InitDate + "\"");
            outJson.Append("\"MenuId\":\"" + MenuId + "\"");
            outJson.Append("\"BatchNo\":\"" + BatchNo + "\"");
            outJson.Append("}");
            return outJson.ToString();
        }
    }
}
