/*
 * Requests function 315827 to change the clearing date of one entry, identified by its trade date
 * and clearing serial number. The call returns no data, so the response type is NoReturnResponse.
 * AddFuncParams packs the three inputs, and ToString renders them together with MenuId as text.
 */
using System.Text;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using PELVORIO.Wpf.Core.Sdk;
using PELVORIO.Plugins.SettleDomain.Utils;
using TORREBEX.WPF.Core.Com.Mgr;
namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    /// <summary>
    /// 权益修正回冲调整
    /// </summary>
    public class CODelayDateAdjuetRequest : SettNodeFuncTransferRequest<NoReturnResponse>
    {
        /// <summary>
        /// 交易日期
        /// </summary>
        public int InitDate
        {
            get;
            set;
        }

        /// <summary>
        /// 清算流水号
        /// </summary>
        public string SettSerialNo
        {
            get;
            set;
        }

        /// <summary>
        /// 清算日期
        /// </summary>
        public int DateClear
        {
            get;
            set;
        }

        public override int RealFuncId
        {
            get
            {
                return 315827;
            }
        }

        public override string RealFuncName
        {
            get
            {
                return "LS_在途业务延迟交收设置_权益修正回冲清算日期调整";
            }
        }

        /// <summary>
        /// InitDate is sent under the key jour_initdate, not init_date as in
        /// CODelayDateQueryRequest. The two dates are 'I' fields and the serial number is an 'S'
        /// field.
        /// </summary>
        protected override void AddFuncParams(IT2Packer packer)
        {
            packer.AddField("jour_initdate", 'I', this.InitDate);
            packer.AddField("settserial_no", 'S', this.SettSerialNo);
            packer.AddField("date_clear", 'I', this.DateClear);
        }

        /// <summary>
        /// Each value is placed in a "Name":"value" pair between braces. A null SettSerialNo shows
        /// as an empty value, because string concatenation treats null as empty. Example: with
        /// MenuId 12 the text begins {"MenuId":"12".
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("{");
            builder.Append("\"MenuId\":\"" + MenuId + "\"");
            builder.Append("\"InitDate\":\"" + InitDate + "\"");
            builder.Append("\"SettSerialNo\":\"" + SettSerialNo + "\"");
            builder.Append("\"DateClear\":\"" + DateClear + "\"");
            builder.Append("}");

            return builder.ToString();
        }

    }
}
