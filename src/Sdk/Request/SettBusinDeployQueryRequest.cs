/*
 * Calls function 315031 directly through BusinessRequest, sending the one-character BusinFlow as
 * busin_flow, and reads SettBusinDeployQueryResponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using System.Text;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class SettBusinDeployQueryRequest : BusinessRequest<SettBusinDeployQueryResponse>
    {
        public char BusinFlow { get; set; }

        public override int FunctionNo => 315031;

        protected override void AddParams(IT2Packer packer)
        {
            packer.AddField("busin_flow", SysHeadDefine.T_CHAR, BusinFlow);
        }

        /// <summary>
        /// Renders BusinFlow and MenuId as quoted pairs in braces, and an unset BusinFlow prints as
        /// the '\0' character.
        /// </summary>
        public override string ToString()
        {
            StringBuilder outJson = new StringBuilder();
            outJson.Append("{");
            outJson.Append("\"BusinFlow\":\"" + BusinFlow + "\"");
            outJson.Append("\"MenuId\":\"" + MenuId + "\"");
            outJson.Append("}");
            return outJson.ToString();
        }
    }
}
