/*
 * Sends fourteen values to function 315009 through the node transfer wrapper, and the reply comes
 * back as SettLogRecordResponse. Each property maps one-to-one onto a packed field in the order
 * AddFuncParams lists them: date, serial number, numeric level and category, free text, source
 * module and stage, flow and sub-flow ids and names with an ordinal, parameter text and a server
 * address.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class SettLogRecordRequest : SettNodeFuncTransferRequest<SettLogRecordResponse>
    {

        public int InitDate { get; set; }

        public string ClearSerialNo { get; set; }

        public int LogLevel { get; set; }

        public int LogCategory { get; set; }

        public string LogData { get; set; }

        public string SourceModule { get; set; }

        public string LogStage { get; set; }

        public string BusiflowId { get; set; }

        public string BusiflowName { get; set; }

        public int Ordinal { get; set; }

        public string SubBusinflowId { get; set; }

        public string SubBusinflowName { get; set; }

        public string ParamData { get; set; }

        public string ServerAddress { get; set; }

        public override int RealFuncId => 315009;

        public override string RealFuncName => "LS_分布式清算_清算日志记录";
        protected override void AddFuncParams(IT2Packer packer)
        {
            packer.AddField("init_date", SysHeadDefine.T_INT, InitDate);
            packer.AddField("clear_serial_no", SysHeadDefine.T_STRING, ClearSerialNo);
            // LogLevel and LogCategory are ints, unlike the string LogLevels filter on
            // SettFlowLogQueryRequest.
            packer.AddField("log_level", SysHeadDefine.T_INT, LogLevel);
            packer.AddField("log_category", SysHeadDefine.T_INT, LogCategory);
            packer.AddField("log_data", SysHeadDefine.T_STRING, LogData);
            packer.AddField("source_module", SysHeadDefine.T_STRING, SourceModule);
            packer.AddField("log_stage", SysHeadDefine.T_STRING, LogStage);
            packer.AddField("busiflow_id", SysHeadDefine.T_STRING, BusiflowId);
            packer.AddField("busiflow_name", SysHeadDefine.T_STRING, BusiflowName);
            packer.AddField("ordinal", SysHeadDefine.T_INT, Ordinal);
            packer.AddField("sub_businflow_id", SysHeadDefine.T_STRING, SubBusinflowId);
            packer.AddField("sub_businflow_name", SysHeadDefine.T_STRING, SubBusinflowName);
            // ParamData and ServerAddress are passed as plain strings, and no length limit or
            // format is applied here.
            packer.AddField("param_data", SysHeadDefine.T_STRING, ParamData);
            packer.AddField("server_address", SysHeadDefine.T_STRING, ServerAddress);
        }
    }

}
