/*
 * Requests function 315828 to set one clearing date across the entries selected by a start date, a
 * security code and a market type. CODelayDateAdjuetRequest instead targets a single serial
 * number. No data comes back. AddFuncParams packs the three filters and the new date, and ToString
 * renders them with MenuId.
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
    /// 权益修正回冲批量调整
    /// </summary>
    public class CODelayDateBatchRequest : SettNodeFuncTransferRequest<NoReturnResponse>
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        public int InitDate
        {
            get;
            set;
        }

        /// <summary>
        /// 证券代码
        /// </summary>
        public string StockCode
        {
            get;
            set;
        }

        /// <summary>
        /// 市场类型
        /// </summary>
        public string ExchangeType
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
                return 315828;
            }
        }

        public override string RealFuncName
        {
            get
            {
                return "LS_在途业务延迟交收设置_权益修正回冲清算日期批量调整";
            }
        }

        /// <summary>
        /// The packing order differs from the property order: exchange_type is packed last, after
        /// date_clear. InitDate again travels under the key jour_initdate.
        /// </summary>
        protected override void AddFuncParams(IT2Packer packer)
        {
            packer.AddField("jour_initdate", 'I', this.InitDate);
            packer.AddField("stock_code", 'S', this.StockCode);
            packer.AddField("date_clear", 'I', this.DateClear);
            packer.AddField("exchange_type", 'S', this.ExchangeType);
        }

        /// <summary>
        /// Uses the same "Name":"value" layout as the other requests. A null StockCode or
        /// ExchangeType renders as empty text through string concatenation. With DateClear 7 the
        /// text holds "DateClear":"7".
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("{");
            builder.Append("\"MenuId\":\"" + MenuId + "\"");
            builder.Append("\"InitDate\":\"" + InitDate + "\"");
            builder.Append("\"StockCode\":\"" + StockCode + "\"");
            builder.Append("\"DateClear\":\"" + DateClear + "\"");
            builder.Append("\"ExchangeType\":\"" + ExchangeType + "\"");
            builder.Append("}");

            return builder.ToString();
        }

    }
}
