/*
 * Queries function 315817 for the entries that match a trade date, a security code and a market
 * type, and receives them in a CODelayDateQueryResponse. AddFuncParams packs the three filters,
 * and ToString renders them with MenuId.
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
    /// 权益修正回冲查询
    /// </summary>
    public class CODelayDateQueryRequest : SettNodeFuncTransferRequest<CODelayDateQueryResponse>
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

        public override int RealFuncId
        {
            get
            {
                return 315817;
            }
        }

        public override string RealFuncName
        {
            get
            {
                return "LS_在途业务延迟交收设置_权益修正信息查询";
            }
        }

        protected override void AddFuncParams(IT2Packer packer)
        {
            // Here the date is packed under the key init_date, while the adjust and batch requests
            // send their InitDate under jour_initdate. The security code and the market type are
            // 'S' fields.
            packer.AddField("init_date", 'I', this.InitDate);
            packer.AddField("stock_code", 'S', this.StockCode);
            packer.AddField("exchange_type", 'S', this.ExchangeType);
        }

        /// <summary>
        /// Builds brace-wrapped "Name":"value" pairs in which nulls show as empty. Example: MenuId
        /// 12 and InitDate 3 produce the pairs "MenuId":"12" and "InitDate":"3".
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("{");
            builder.Append("\"MenuId\":\"" + MenuId + "\"");
            builder.Append("\"InitDate\":\"" + InitDate + "\"");
            builder.Append("\"StockCode\":\"" + StockCode + "\"");
            builder.Append("\"ExchangeType\":\"" + ExchangeType + "\"");
            builder.Append("}");

            return builder.ToString();
        }
    }
}
