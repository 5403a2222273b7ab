/*
 * Builds a stop request for a settlement flow, sent through SettNodeFuncTransferRequest with the
 * real function id 300901 and a fixed display name. FlowId and FlowName are the only inputs, and
 * AddFuncParams writes them as the string fields flow_id and flow_name. The reply is typed as
 * FlowStopResponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using System.Text;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class FlowStopRequest: SettNodeFuncTransferRequest<FlowStopResponse>
    {
        public string FlowId { get; set; }

        public string FlowName { get; set; }

        public override int RealFuncId
        {
            get
            {
                return 300901;
            }
        }

        public override string RealFuncName
        {
            get
            {
                return "清算流程停止";
            }
        }

        protected override void AddFuncParams(IT2Packer packer)
        {
            // Field names and T2Type codes are what the target function reads, so renaming a
            // property must not change these strings.
            packer.AddField("flow_id",T2Type.S, this.FlowId);
            packer.AddField("flow_name",T2Type.S, this.FlowName);
        }

        public override string ToString()
        {
            // String concatenation turns a null FlowId or FlowName into an empty quoted value
            // rather than throwing.
            StringBuilder resultStrBuider = new StringBuilder();
            resultStrBuider.Append("{");
            resultStrBuider.Append("\"MenuId\":\"" + this.MenuId + "\"");
            resultStrBuider.Append("\"FlowId\":\"" + this.FlowId + "\"");
            resultStrBuider.Append("\"FlowName\":\"" + this.FlowName + "\"");
            resultStrBuider.Append("}");
            return resultStrBuider.ToString();
        }
    }
}
