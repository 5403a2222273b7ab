/*
 * Sends a business flow id with two on/off switches to function 315003 through BusinessRequest, so
 * menu_id is packed ahead of these fields. The constructor takes every input and turns the two
 * booleans into characters before AddParams writes them.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using TORREBEX.WPF.Core.Com.Mgr;
using PELVORIO.Wpf.Core.Sdk;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class ArgFlowInfoSetRequest : BusinessRequest<ArgFlowInfoSetResponse>
    {
        public string BusiFlowID { get; set; }

        public char EnableStatus { get; set; }

        public char AutoType { get; set; }

        /// <summary>
        /// Each boolean becomes '1' or '0': enableStatus true with autoType false gives
        /// EnableStatus '1' and AutoType '0'. menu_id must be nonzero, since InitParams throws on
        /// 0.
        /// </summary>
        public ArgFlowInfoSetRequest(int menu_id, string busiflow_id, bool enableStatus, bool autoType)
        {
            this.MenuId = menu_id;
            this.BusiFlowID = busiflow_id;
            this.EnableStatus = enableStatus ? '1' : '0';
            this.AutoType = autoType ? '1' : '0';
        }


        public override int FunctionNo
        {
            get
            {
                return 315003;
            }
        }

        /// <summary>
        /// The two flag characters go as 'C' fields after the 'S' field busiflow_id.
        /// </summary>
        protected override void AddParams(IT2Packer packer)
        {
            packer.AddField("busiflow_id", 'S', this.BusiFlowID);
            packer.AddField("enable_status", 'C', this.EnableStatus);
            packer.AddField("auto_type", 'C', this.AutoType);
        }

    }
}
