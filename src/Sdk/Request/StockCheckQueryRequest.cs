/*
 * Describes a reconciliation query sent through SettNodeFuncTransferRequest with the real function
 * id 314012. AddFuncParams sends BeginIndex and RowCount first, then the filters (exchange type,
 * stock type, status, fund account, branch, difference flag, checking type, account flag and
 * filter type), and BatchNo last as sett_batch_no, which makes twelve fields. Most filters are
 * strings; AccountFlag is a char sent with T2Type.C. The reply is typed as
 * StockCheckQueryResponse.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using System.Linq;
using System.Text;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class StockCheckQueryRequest : SettNodeFuncTransferRequest<StockCheckQueryResponse>
    {
        /// <summary>
        /// The initializer sets 1000, so row_count=1000 is sent unless the caller changes it.
        /// </summary>
        public int RowCount { get; set; } = 1000;
        public int BatchNo { get; set; }
        /// <summary>
        /// No initializer; goes out as 0 and is the first field written.
        /// </summary>
        public int BeginIndex { get; set; }
        public string ExchangeType { get; set; }
        public string EnStockType { get; set; }
        public string EnStatus { get; set; }
        public string FundAccount { get; set; }
        public string EnBranchNo { get; set; }
        public string EnDiffFlag { get; set; }
        public string EnCheckingType { get; set; }
        /// <summary>
        /// A char whose default is '\0' when left unset.
        /// </summary>
        public char AccountFlag { get; set; }
        public string EnFilterType { get; set; }

        public override int RealFuncId
        {
            get
            {
                return 314012;
            }
        }

        public override string RealFuncName
        {
            get
            {
                return "LS_股份对账_对账查询";
            }
        }

        protected override void AddFuncParams(IT2Packer packer)
        {
            // The packer receives fields in the order written here, so the order of these calls is
            // the order on the request.
            packer.AddField("begin_index",T2Type.I, this.BeginIndex);
            packer.AddField("row_count",T2Type.I, this.RowCount);
            packer.AddField("exchange_type",T2Type.S, this.ExchangeType);
            packer.AddField("en_stock_type",T2Type.S, this.EnStockType);
            packer.AddField("en_status",T2Type.S, this.EnStatus);
            packer.AddField("fund_account",T2Type.S, this.FundAccount);
            packer.AddField("en_branch_no",T2Type.S, this.EnBranchNo);
            packer.AddField("en_diff_flag",T2Type.S, this.EnDiffFlag);
            packer.AddField("en_checking_type",T2Type.S, this.EnCheckingType);
            packer.AddField("account_flag",T2Type.C, this.AccountFlag);
            packer.AddField("en_filter_type",T2Type.S, this.EnFilterType);
            packer.AddField("sett_batch_no",T2Type.I, this.BatchNo);
        }

        public override string ToString()
        {
            // Lists MenuId, the filters and BatchNo, but neither BeginIndex nor RowCount.
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("{");
            stringBuilder.Append("\"MenuId\":\"" + this.MenuId + "\"");
            stringBuilder.Append("\"ExchangeType\":\"" + this.ExchangeType + "\"");
            stringBuilder.Append("\"EnStockType\":\"" + this.EnStockType + "\"");
            stringBuilder.Append("\"EnStatus\":\"" + this.EnStatus + "\"");
            stringBuilder.Append("\"FundAccount\":\"" + this.FundAccount + "\"");
            stringBuilder.Append("\"EnBranchNo\":\"" + this.EnBranchNo + "\"");
            stringBuilder.Append("\"EnDiffFlag\":\"" + this.EnDiffFlag + "\"");
            stringBuilder.Append("\"EnCheckingType\":\"" + this.EnCheckingType + "\"");
            stringBuilder.Append("\"AccountFlag\":\"" + this.AccountFlag.ToString() + "\"");
            stringBuilder.Append("\"EnFilterType\":\"" + this.EnFilterType + "\"");
            stringBuilder.Append("\"BatchNo\":\"" + this.BatchNo + "\"");
            stringBuilder.Append("}");
            return stringBuilder.ToString();
        }
    }
}
