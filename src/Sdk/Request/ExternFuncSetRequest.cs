/*
 * Writes one external function configuration to function 315027. Most values come from an
 * ExternFuncModel, and the request adds an action code and a where clause. The constructor stores
 * only the menu id, so EfModel, ActionIn and WhereStr must be assigned before the fields are
 * packed.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using PELVORIO.Plugins.SettleArg.Model;
using TORREBEX.WPF.Core.Com.Mgr;
using PELVORIO.Wpf.Core.Sdk;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class ExternFuncSetRequest : SettNodeFuncTransferRequest<ExternFuncSetResponse>
    {
        public ExternFuncSetRequest(int menuId)
        {
            this.MenuId = menuId;
        }

        public int ActionIn { get; set; }

        public string WhereStr { get; set; }

        /// <summary>
        /// Must be set before AddFuncParams runs, since every model field is read through it. A
        /// null model throws NullReferenceException.
        /// </summary>
        public ExternFuncModel EfModel { get; set; }

        public override int RealFuncId
        {
            get
            {
                return 315027;
            }
        }

        public override string RealFuncName
        {
            get
            {
                return "LS_分布式清算_清算外挂配置设置";
            }
        }

        /// <summary>
        /// Seventeen model fields go in first, ending with BusinessCategory under the key
        /// en_function_type, and then action_in and where_str follow. StageFlag and EnableStatus
        /// are 'C' fields, while ServiceNo, OrderNo and TimeOut are 'I' fields.
        /// </summary>
        protected override void AddFuncParams(IT2Packer packer)
        {
            packer.AddField("sett_batch_no", 'S', this.EfModel.SettBatchNo);
            packer.AddField("busiflow_id", 'S', this.EfModel.BusiflowID);
            packer.AddField("sub_businflow_id", 'S', this.EfModel.SubBusiflowID);
            packer.AddField("sub_businflow_name", 'S', this.EfModel.SubBusiflowName);
            packer.AddField("service_no", 'I', this.EfModel.ServiceNo);
            packer.AddField("service_name", 'S', this.EfModel.ServiceName);
            packer.AddField("stage_flag", 'C', this.EfModel.StageFlag);
            packer.AddField("order_no", 'I', this.EfModel.OrderNo);
            packer.AddField("time_out", 'I', this.EfModel.TimeOut);
            packer.AddField("condition", 'S', this.EfModel.Condition);
            packer.AddField("condition_str", 'S', this.EfModel.ConditionStr);
            packer.AddField("param_data", 'S', this.EfModel.ParamData);
            packer.AddField("ext_param_data", 'S', this.EfModel.ExtParamData);
            packer.AddField("control_name", 'S', this.EfModel.ControlName);
            packer.AddField("pre_step_str", 'S', this.EfModel.PreStepStr);
            packer.AddField("enable_status", 'C', this.EfModel.EnableStatus);
            packer.AddField("en_function_type", 'S', this.EfModel.BusinessCategory);
            packer.AddField("action_in", 'S', this.ActionIn);
            packer.AddField("where_str", 'S', this.WhereStr);
        }
    }
}
