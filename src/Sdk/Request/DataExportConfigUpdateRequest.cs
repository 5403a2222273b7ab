/*
 * Sends one export configuration record to function 315076. The record holds a file number,
 * directory, file name, menu rights, result function number, enable status, and the flow and
 * sub-flow ids. AddFuncParams packs the eight properties in a fixed order, and ToString renders
 * the same eight plus MenuId as text for output.
 */
using System;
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
    /// 数据导出配置更新
    /// </summary>
    public class DataExportConfigUpdateRequest : SettNodeFuncTransferRequest<DataExportConfigUpdateResponse>
    {
        /// <summary>
        /// 数据文件号
        /// </summary>
        public int FileNo { get; set; }
        /// <summary>
        /// 数据目录
        /// </summary>
        public String FileDir { get; set; }
        /// <summary>
        /// 数据文件名称
        /// </summary>
        public String FileName { get; set; }
        /// <summary>
        /// 菜单权限
        /// </summary>
        public String RoleRights { get; set; }
        /// <summary>
        /// 返回结果集功能号
        /// </summary>
        public int ResultNo { get; set; }
        /// <summary>
        /// 启动状态
        /// </summary>
        public char EnableStatus { get; set; }
        /// <summary>
        /// 流程编号
        /// </summary>
        public string BusiflowId { get; set; }
        /// <summary>
        /// 子流程编号
        /// </summary>
        public string SubBusinflowId { get; set; }

        public override int RealFuncId
        {
            get
            {
                return 315076;
            }
        }

        public override string RealFuncName
        {
            get
            {
                return "LS_分布式清算_清算数据导出配置更新";
            }
        }

        /// <summary>
        /// FileNo and ResultNo are packed as 'I' fields, EnableStatus as a 'C' field, and the five
        /// strings as 'S' fields. An unset EnableStatus is the char default '\0' and is still
        /// packed.
        /// </summary>
        protected override void AddFuncParams(IT2Packer packer)
        {
            packer.AddField("file_no", 'I', FileNo);
            packer.AddField("file_dir", 'S', FileDir);
            packer.AddField("file_name", 'S', FileName);
            packer.AddField("role_rights", 'S', RoleRights);
            packer.AddField("result_no", 'I', ResultNo);
            packer.AddField("enable_status", 'C', EnableStatus);
            packer.AddField("busiflow_id", 'S', BusiflowId);
            packer.AddField("sub_businflow_id", 'S', SubBusinflowId);
        }

        /// <summary>
        /// Unlike the other requests, MenuId comes last here. EnableStatus is turned into text
        /// through char.ToString, so '1' appears as "1". Null strings render as empty values.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("{");
            builder.Append("\"FileNo\":\"" + FileNo + "\"");
            builder.Append("\"FileDir\":\"" + FileDir + "\"");
            builder.Append("\"RoleRights\":\"" + RoleRights + "\"");
            builder.Append("\"FileName\":\"" + FileName + "\"");
            builder.Append("\"EnableStatus\":\"" + EnableStatus.ToString() + "\"");
            builder.Append("\"ResultNo\":\"" + ResultNo + "\"");
            builder.Append("\"BusiflowId\":\"" + BusiflowId + "\"");
            builder.Append("\"SubBusinflowId\":\"" + SubBusinflowId + "\"");
            builder.Append("\"MenuId\":\"" + MenuId + "\"");
            builder.Append("}");

            return builder.ToString();
        }
    }
}
