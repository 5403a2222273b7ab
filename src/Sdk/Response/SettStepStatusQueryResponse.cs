/*
 * Collects per-step progress rows into SettStepStatusInfos. Each Parser(IT2UnPacker) call builds
 * one SettStepStatus and appends it, and Parser(object) does nothing. The setter is internal, so
 * only code in this assembly can replace the list.
 */
using System.Collections.Generic;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    public class SettStepStatusQueryResponse : PELVORIO.Wpf.Core.Sdk.IResponse
    {
        public SettStepStatusQueryResponse()
        {
            SettStepStatusInfos = new List<SettStepStatus>();
        }
        /// <summary>
        /// 交收步骤进度信息
        /// </summary>
        public List<SettStepStatus> SettStepStatusInfos { get; internal set; }

        public void Parser(IT2UnPacker unpacker)
        {
            // Begin and end are kept as separate int date and time fields. busin_flow is read as a
            // string here, and status as a single char.
            var model = new SettStepStatus()
            {
                InitDate = unpacker.GetInt("init_date"),
                Ordinal = unpacker.GetInt("ordinal"),
                BusinFlow = unpacker.GetStr("busin_flow"),
                BusiFlowId = unpacker.GetStr("busiflow_id"),
                BusiFlowName = unpacker.GetStr("busiflow_name"),
                BeginDate = unpacker.GetInt("begin_date"),
                BeginTime = unpacker.GetInt("begin_time"),
                EndDate = unpacker.GetInt("end_date"),
                EndTime = unpacker.GetInt("end_time"),
                Status = unpacker.GetChar("status"),
                ParamData = unpacker.GetStr("param_data")
            };
            SettStepStatusInfos.Add(model);
        }

        public void Parser(object info)
        { }
    }
}
