/*
 * Queries the export configuration through function 315075 with no filters. AddParams adds
 * nothing, so InitParams sends only menu_id.
 */
using System.Linq;
using System.Text;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using TORREBEX.WPF.Core.Com.Mgr;
using PELVORIO.Wpf.Core.Sdk;
using PELVORIO.Plugins.SettleDomain.Utils;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    /// <summary>
    /// 数据导出配置查询
    /// </summary>
    public class DataExportConfigQueryRequest : BusinessRequest<DataExportConfigQueryResponse>
    {
        #region request impletion
        public override int FunctionNo
        {
            get
            {
                return 315075;
            }
        }

        /// <summary>
        /// Empty, so the packet holds only the menu_id that InitParams writes first.
        /// </summary>
        protected override void AddParams(IT2Packer packer)
        {
        }
        #endregion


        /// <summary>
        /// With MenuId 12 this returns {"MenuId":"12"}. No constructor sets MenuId, so a caller
        /// must assign it, or InitParams throws.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("{");
            builder.Append("\"MenuId\":\"" + MenuId + "\"");
            builder.Append("}");

            return builder.ToString();
        }
    }
}
