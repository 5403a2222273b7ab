/*
 * Collects pre-run check rows into CheckFlowModels. The host calls the unpacker overload once for
 * each returned row.
 */
using System.Collections.Generic;
using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    /// <summary>
    /// Pre-run check rows of a flow.
    /// </summary>
    public class CheckFlowResponse : IResponse
    {
        /// <summary>
        /// The list exists from construction, so an answer with no rows leaves it empty rather than
        /// null.
        /// </summary>
        public CheckFlowResponse()
        {
            this.CheckFlowModels = new List<CheckFlowModel>();
        }

        public List<CheckFlowModel> CheckFlowModels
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
        /// Called once per returned row; each call appends one CheckFlowModel.
        /// </summary>
        public void Parser(IT2UnPacker unpacker)
        {
            // Every column here is read as a string, including check_result and param_data.
            var model = new CheckFlowModel
            {
                FlowId = unpacker.GetStr("flow_id"),
                SubFlowId = unpacker.GetStr("sub_flow_id"),
                SubFlowName = unpacker.GetStr("sub_flow_name"),
                CheckResult = unpacker.GetStr("check_result"),
                ParamData = unpacker.GetStr("param_data")
            };
            // Rows are only appended, so reusing the instance accumulates rows.
            this.CheckFlowModels.Add(model);
        }
    }
}
