/*
 * Calls function 315023 directly through BusinessRequest with no parameters and reads
 * SettDateResponse. ToString shows only MenuId, since the class holds no other state.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using System.Text;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class SettDateRequest : BusinessRequest<SettDateResponse>
    {
        public override int FunctionNo => 315023;
        protected override void AddParams(IT2Packer packer)
        {
        }

        public override string ToString()
        {
            StringBuilder outJson = new StringBuilder();
            outJson.Append("{");
            outJson.Append("\"MenuId\":\"" + MenuId + "\"");
            outJson.Append("}");
            return outJson.ToString();
        }
    }
}
