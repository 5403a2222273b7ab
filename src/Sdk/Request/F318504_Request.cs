/*
 * Request for the fixed function number 318504 that adds no fields of its own and types its reply
 * as SettNodeRuleQueryResponse, the same response type SettNodeRuleQueryRequest uses with 315012.
 * ToString renders only MenuId inside braces.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using System.Text;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class F318504_Request : BusinessRequest<SettNodeRuleQueryResponse>
    {
        public override int FunctionNo
        {
            get
            {
                return 318504;
            }
        }
        /// <summary>
        /// Adds nothing, so no fields of this class go onto the packer.
        /// </summary>
        protected override void AddParams(IT2Packer packer)
        {
        }
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("{");
            stringBuilder.Append("\"MenuId\":\"" + this.MenuId + "\"");
            stringBuilder.Append("}");
            return stringBuilder.ToString();
        }
    }
}
