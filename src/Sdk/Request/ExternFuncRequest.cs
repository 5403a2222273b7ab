/*
 * Reads the external function configuration through function 315026 for a flow id, an enable
 * status and a batch number. It works through BusinessRequest, so menu_id is packed first. The
 * constructor takes the menu id and seeds the two non-numeric inputs.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using TORREBEX.WPF.Core.Com.Mgr;
using PELVORIO.Wpf.Core.Sdk;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class ExternFuncRequest : BusinessRequest<ExternFuncResponse>
    {
        /// <summary>
        /// BusiFLowID starts as string.Empty and EnableStatus as a space, so both have values even
        /// if the caller sets neither. SettBatchNo stays 0 unless assigned.
        /// </summary>
        public ExternFuncRequest(int menuId)
        {
            this.MenuId = menuId;
            this.BusiFLowID = string.Empty;
            this.EnableStatus = ' ';
        }

        public string BusiFLowID { get; set; }

        public char EnableStatus { get; set; }

        public int SettBatchNo { get; set; }

        public override int FunctionNo
        {
            get
            {
                return 315026;
            }
        }

        protected override void AddParams(IT2Packer packer)
        {
            packer.AddField("busiflow_id", 'S', this.BusiFLowID);
            packer.AddField("enable_status", 'C', this.EnableStatus);
            packer.AddField("sett_batch_no", 'I', this.SettBatchNo);
        }
    }
}
