/*
 * Request for function 315065 that names a table and a settlement system node. AddParams sends
 * TableName as the string table_name and SettSysNodeId as the integer sett_sysnode_id, and the
 * reply is typed as SettNodeTableBackResponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using System.Text;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class SettNodeTableBackRequest : BusinessRequest<SettNodeTableBackResponse>
    {
        public string TableName { get; set; }

        /// <summary>
        /// An integer; it is sent as 0 when unset.
        /// </summary>
        public int SettSysNodeId { get; set; }

        public override int FunctionNo { get { return 315065; } }

        protected override void AddParams(IT2Packer packer)
        {
            packer.AddField("table_name",T2Type.S, this.TableName);
            packer.AddField("sett_sysnode_id",T2Type.I, this.SettSysNodeId);
        }

        public override string ToString()
        {
            // SettSysNodeId is an int but is written between quotes here, the same way as the
            // string fields.
            StringBuilder resultStrBuider = new StringBuilder();
            resultStrBuider.Append("{");
            resultStrBuider.Append("\"MenuId\":\"" + this.MenuId + "\"");
            resultStrBuider.Append("\"TableName\":\"" + this.TableName + "\"");
            resultStrBuider.Append("\"SettSysNodeId\":\"" + this.SettSysNodeId + "\"");
            resultStrBuider.Append("}");
            return resultStrBuider.ToString();
        }
    }
}
