/*
 * Calls function 315008 directly through BusinessRequest. It filters by dates, batch, ordinal, a
 * level string and two flow ids, and sends request_num and position_str alongside them, with
 * results coming back as SettFlowLogQueryResponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class SettFlowLogQueryRequest : BusinessRequest<SettFlowLogQueryResponse>
    {
        public int Ordinal { get; set; }

        public int InitDate { get; set; }

        public int ExecuteDate { get; set; }

        public string LogLevels { get; set; }

        public string BusiflowId { get; set; }

        public string SubBusinflowId { get; set; }

        public int BatchNo { get; set; }

        /// <summary>
        /// Sent as request_num, and 1000 unless the caller sets another value.
        /// </summary>
        public int RequestNum { get; set; } = 1000;

        /// <summary>
        /// PositionStr has no default, so it is sent unset unless the caller fills it.
        /// </summary>
        public string PositionStr { get; set; }

        public override int FunctionNo => 315008;
        protected override void AddParams(IT2Packer packer)
        {

            packer.AddField("execute_date", SysHeadDefine.T_INT, ExecuteDate);
            packer.AddField("sett_batch_no", SysHeadDefine.T_INT, BatchNo);
            packer.AddField("ordinal", SysHeadDefine.T_INT, Ordinal);
            packer.AddField("init_date", SysHeadDefine.T_INT, InitDate);
            // LogLevels is sent under the key en_occur_level.
            packer.AddField("en_occur_level", SysHeadDefine.T_STRING, LogLevels);
            packer.AddField("busiflow_id", SysHeadDefine.T_STRING, BusiflowId);
            packer.AddField("sub_businflow_id", SysHeadDefine.T_STRING, SubBusinflowId);
            packer.AddField("request_num", SysHeadDefine.T_INT, RequestNum);
            packer.AddField("position_str", SysHeadDefine.T_STRING, PositionStr);
        }
    }
}
