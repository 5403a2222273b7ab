/*
 * Collects external function rows into ExternFuncModelList, a model type from the SettleArg
 * plug-in. The host calls the unpacker overload once for each returned row.
 */
using System.Collections.Generic;
using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleArg.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    /// <summary>
    /// External function rows.
    /// </summary>
    public class ExternFuncResponse : IResponse
    {
        /// <summary>
        /// The list exists from construction, so an answer with no rows leaves it empty rather than
        /// null.
        /// </summary>
        public ExternFuncResponse()
        {
            this.ExternFuncModelList = new List<ExternFuncModel>();
        }

        public List<ExternFuncModel> ExternFuncModelList
        {
            get;
            // Only code in this assembly can replace the list.
            internal set;
        }

        /// <summary>
        /// Does nothing, so only the unpacker overload fills the list.
        /// </summary>
        public void Parser(object info)
        {
        }

        /// <summary>
        /// Called once per returned row; each call appends one ExternFuncModel.
        /// </summary>
        public void Parser(IT2UnPacker unpacker)
        {
            // Some property names differ from their columns: SubBusiflowID and SubBusiflowName
            // read the sub_businflow_* columns and BusinessCategory reads en_function_type.
            // LastExcuteDate is read as a string, unlike the int columns.
            var model = new ExternFuncModel
            {
                SettBatchNo = unpacker.GetInt("sett_batch_no"),
                BusiflowID = unpacker.GetStr("busiflow_id"),
                SubBusiflowID = unpacker.GetStr("sub_businflow_id"),
                SubBusiflowName = unpacker.GetStr("sub_businflow_name"),
                ServiceNo = unpacker.GetInt("service_no"),
                ServiceName = unpacker.GetStr("service_name"),
                BusinessCategory = unpacker.GetStr("en_function_type"),
                StageFlag = unpacker.GetChar("stage_flag"),
                OrderNo = unpacker.GetInt("order_no"),
                TimeOut = unpacker.GetInt("time_out"),
                Condition = unpacker.GetStr("condition"),
                ConditionStr = unpacker.GetStr("condition_str"),
                ParamData = unpacker.GetStr("param_data"),
                ExtParamData = unpacker.GetStr("ext_param_data"),
                ControlName = unpacker.GetStr("control_name"),
                PreStepStr = unpacker.GetStr("pre_step_str"),
                EnableStatus = unpacker.GetChar("enable_status"),
                LastExcuteDate = unpacker.GetStr("last_excute_date")
            };
            // Rows are only appended, so reusing the instance accumulates rows.
            this.ExternFuncModelList.Add(model);
        }
    }
}
