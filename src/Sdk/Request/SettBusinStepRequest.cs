/*
 * Request for function 315002 that carries no fields of its own and types its reply as
 * SettBusinStepResponse. ToString renders just MenuId inside braces for display.
 */
using System.Text;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class SettBusinStepRequest : BusinessRequest<SettBusinStepResponse>
    {
        public override int FunctionNo { get { return 315002; } }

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
