/*
 * Request for function 315020 that carries no fields of its own and types its reply as
 * SettNodeQueryResponse. ToString renders just MenuId inside braces for display.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using System.Text;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class SettNodeQueryRequest : BusinessRequest<SettNodeQueryResponse>
    {
        public override int FunctionNo { get { return 315020; } }

        protected override void AddParams(IT2Packer packer)
        {

        }

        public override string ToString()
        {
            StringBuilder resultStrBuider = new StringBuilder();
            resultStrBuider.Append("{");
            resultStrBuider.Append("\"MenuId\":\"" + this.MenuId + "\"");
            resultStrBuider.Append("}");
            return resultStrBuider.ToString();
        }

    }
}
