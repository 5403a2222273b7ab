/*
 * Collects sub-step progress rows into SettSubStepStatusInfos, one SettSubStepStatus per
 * Parser(IT2UnPacker) call; Parser(object) does nothing. Each row carries busiflow_id and ordinal,
 * which SettStepStatusQueryResponse also reads, alongside its own sub_businflow_id.
 */
using System.Collections.Generic;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;
using PELVORIO.Wpf.Core.Sdk;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    public class SettSubStepStatusQueryResponse : IResponse
    {
        public SettSubStepStatusQueryResponse()
        {
            SettSubStepStatusInfos = new List<SettSubStepStatus>();
        }
        /// <summary>
        /// 交收子步骤进度信息
        /// </summary>
        public List<SettSubStepStatus> SettSubStepStatusInfos { get; internal set; }

        public void Parser(IT2UnPacker unpacker)
        {
            // Only param_data and subflow_data are read with an empty-string fallback argument.
            // Begin and end stay split into int date and time fields.
            var model = new SettSubStepStatus()
            {
                InitDate = unpacker.GetInt("init_date"),
                Ordinal = unpacker.GetInt("ordinal"),
                BusiFlowId = unpacker.GetStr("busiflow_id"),
                SubBusinFlowId = unpacker.GetStr("sub_businflow_id"),
                SubBusinFlowName = unpacker.GetStr("sub_businflow_name"),
                BeginDate = unpacker.GetInt("begin_date"),
                BeginTime = unpacker.GetInt("begin_time"),
                EndDate = unpacker.GetInt("end_date"),
                EndTime = unpacker.GetInt("end_time"),
                Status = unpacker.GetChar("status"),
                Remark = unpacker.GetStr("remark"),
                ParamData = unpacker.GetStr("param_data",""),
                SubflowData = unpacker.GetStr("subflow_data","")
            };
            // Appends, so rows from earlier calls are kept.
            SettSubStepStatusInfos.Add(model);
        }

        public void Parser(object info)
        { }
    }
}
