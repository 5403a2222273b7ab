/*
 * Turns flow log rows into SettBusinLog entries in FlowLogs. Every Parser(IT2UnPacker) call builds
 * one entry from the unpacker's current fields and appends it, and Parser(object) ignores its
 * input. FlowLogs has no setter, so the list made in the constructor is the only one, though
 * callers can still add to it or clear it.
 */
using System;
using System.Collections.Generic;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    public class SettFlowLogQueryResponse : PELVORIO.Wpf.Core.Sdk.IResponse
    {
        public SettFlowLogQueryResponse()
        {
            FlowLogs = new List<SettBusinLog>();
        }
        /// <summary>
        /// 日志反馈
        /// </summary>
        public List<SettBusinLog> FlowLogs { get; }

        public void Parser(IT2UnPacker unpacker)
        {
            // Dates and times are read as ints, identifiers and names as strings. log_data is the
            // only field trimmed, so "  step done " is stored as "step done".
            var model = new SettBusinLog
            {
                InitDate = unpacker.GetInt("init_date"),
                ClearSerialNo = unpacker.GetStr("clear_serial_no"),

                CurrDate = unpacker.GetInt("curr_date"),
                CurrTime = unpacker.GetInt("curr_time"),
                OperatorNo = unpacker.GetStr("operator_no"),
                OpStation = unpacker.GetStr("op_station"),
                MenuId = unpacker.GetInt("menu_id"),
                LogLevel = unpacker.GetInt("log_level"),
                LogCategory = unpacker.GetInt("log_category"),
                LogData = unpacker.GetStr("log_data").Trim(),
                SourceModule = unpacker.GetStr("source_module"),
                LogStage = unpacker.GetInt("log_stage"),
                SettBatchNo = unpacker.GetInt("sett_batch_no"),
                BusiflowId = unpacker.GetStr("busiflow_id"),
                BusiflowName = unpacker.GetStr("busiflow_name"),
                Ordinal = unpacker.GetInt("ordinal"),
                SubBusinflowId = unpacker.GetStr("sub_businflow_id"),
                SubBusinflowName = unpacker.GetStr("sub_businflow_name"),
                ParamData = unpacker.GetStr("param_data"),
                ServerAddress = unpacker.GetStr("server_address"),
                PositionStr = unpacker.GetStr("position_str")
            };
            // Appending keeps every earlier entry, in call order.
            FlowLogs.Add(model);
        }

        public void Parser(object info)
        { }
    }
}
