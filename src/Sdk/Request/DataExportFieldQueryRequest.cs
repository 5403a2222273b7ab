/*
 * Queries the export field configuration through function 315077. It sends no fields of its own
 * and returns a DataExportFieldQueryResponse.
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
    /// 数据导出字段配置查询
    /// </summary>
    public class DataExportFieldQueryRequest : SettNodeFuncTransferRequest<DataExportFieldQueryResponse>
    {
        public override int RealFuncId
        {
            get
            {
                return 315077;
            }
        }

        public override string RealFuncName
        {
            get
            {
                return "LS_分布式清算_清算数据导出字段配置查询";
            }
        }

        /// <summary>
        /// No fields are added here.
        /// </summary>
        protected override void AddFuncParams(IT2Packer packer)
        {

        }

        /// <summary>
        /// Renders only MenuId: with MenuId 12 the result is {"MenuId":"12"}.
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
