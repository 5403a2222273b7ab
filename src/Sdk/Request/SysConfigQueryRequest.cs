/*
 * Queries system configuration through function 110006. AddParams writes RequestNum, PositionStr,
 * SysbusiType and ActionIn as request_num, position_str, sysbusi_type and action_in, and the reply
 * is typed as SysConfigQueryResponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class SysConfigQueryRequest : BusinessRequest<SysConfigQueryResponse>
    {
        /// <summary>
        /// No initializer, unlike the RequestNum of SettPreClearQueryRequest, so request_num goes
        /// out as 0 unless the caller sets it.
        /// </summary>
        public int RequestNum { get; set; }
        public string PositionStr { get; set; }
        /// <summary>
        /// A char sent with T2Type.C; its default is '\0' when unset.
        /// </summary>
        public char SysbusiType { get; set; }
        public int ActionIn { get; set; }
        public override int FunctionNo
        {
            get
            {
                return 110006;
            }
        }

        protected override void AddParams(IT2Packer packer)
        {
            packer.AddField("request_num",T2Type.I, this.RequestNum);
            packer.AddField("position_str",T2Type.S, this.PositionStr);
            packer.AddField("sysbusi_type",T2Type.C, this.SysbusiType);
            packer.AddField("action_in",T2Type.I, this.ActionIn);
        }

        public override string ToString()
        {
            // Lists all four properties after MenuId, with SysbusiType turned into a one-character
            // string.
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append("{");
            stringBuilder.Append("\"MenuId\":\"" + this.MenuId + "\"");
            stringBuilder.Append("\"RequestNum\":\"" + this.RequestNum + "\"");
            stringBuilder.Append("\"PositionStr\":\"" + this.PositionStr + "\"");
            stringBuilder.Append("\"SysbusiType\":\"" + this.SysbusiType.ToString() + "\"");
            stringBuilder.Append("\"ActionIn\":\"" + this.ActionIn + "\"");
            stringBuilder.Append("}");
            return stringBuilder.ToString();
        }
    }
}
