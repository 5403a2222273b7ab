/*
 * Request for function 315000 that carries a SQL text in SelectSql, sent as the string field
 * select_sql, and types its reply as SettSqlQueryResponse. ToString places the SQL text, as given,
 * ahead of MenuId.
 */
using System.Text;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class SettSqlQueryRequest:BusinessRequest<SettSqlQueryResponse>
    {
        public string SelectSql { get; set; }

        public override int FunctionNo
        {
            get { return 315000; }
        }

        protected override void AddParams(IT2Packer packer)
        {
            packer.AddField("select_sql",T2Type.S, this.SelectSql);
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("{");
            stringBuilder.Append("\"SelectSql\":\"" + this.SelectSql + "\"");
            stringBuilder.Append("\"MenuId\":\"" + this.MenuId + "\"");
            stringBuilder.Append("}");
            return stringBuilder.ToString();
        }
    }
}
