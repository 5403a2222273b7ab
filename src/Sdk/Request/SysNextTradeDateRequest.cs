/*
 * Requests next-trade-date data through function 110147. AddParams writes InitDate, ExchangeType,
 * FinanceType and StageNum as init_date, exchange_type, finance_type and stage_num. The reply is
 * typed as SysNextTradeDateResponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using System.Text;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class SysNextTradeDateRequest : BusinessRequest<SysNextTradeDateResponse>
    {
        public int InitDate { get; set; }

        /// <summary>
        /// 交易场所：1：上海市场，2：深圳市场
        /// </summary>
        public string ExchangeType { get; set; } = "1";

        /// <summary>
        /// 金融品种：1 股票
        /// </summary>
        public char FinanceType { get; set; } = '1';

        /// <summary>
        /// Sent as stage_num; 0 when unset.
        /// </summary>
        public int StageNum { get; set; }

        public override int FunctionNo
        {
            get
            {
                return 110147;
            }
        }

        protected override void AddParams(IT2Packer packer)
        {
            // With the defaults, a caller who sets only InitDate and StageNum still sends
            // exchange_type "1" and finance_type '1'.
            packer.AddField("init_date",T2Type.I, this.InitDate);
            packer.AddField("exchange_type",T2Type.S, this.ExchangeType);
            packer.AddField("finance_type",T2Type.C, this.FinanceType);
            packer.AddField("stage_num",T2Type.I, this.StageNum);
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("{");
            stringBuilder.Append("\"InitDate\":\"" + this.InitDate + "\"");
            stringBuilder.Append("\"ExchangeType\":\"" + this.ExchangeType + "\"");
            stringBuilder.Append("\"FinanceType\":\"" + this.FinanceType.ToString() + "\"");
            stringBuilder.Append("\"StageNum\":\"" + this.StageNum + "\"");
            stringBuilder.Append("\"MenuId\":\"" + this.MenuId + "\"");
            stringBuilder.Append("}");
            return stringBuilder.ToString();
        }
    }
}
