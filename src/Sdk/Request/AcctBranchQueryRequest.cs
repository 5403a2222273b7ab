/*
 * Builds the request for remote function 315903, which takes a stock account and a market type and
 * returns an AcctBranchQueryResponse. The two overrides supply the function id and its display
 * name, and AddFuncParams writes both inputs into the packer.
 */
using PELVORIO.Plugins.SettleDomain.Sdk.Response;
using TORREBEX.Communication;
using PELVORIO.Wpf.Core.Sdk;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Request
{
    public class AcctBranchQueryRequest : SettNodeFuncTransferRequest<AcctBranchQueryResponse>
    {
        public string StockAccount
        {
            get;
            set;
        }

        public string ExchangeType
        {
            get;
            set;
        }

        public override int RealFuncId
        {
            get
            {
                return 315903;
            }
        }

        public override string RealFuncName
        {
            get
            {
                return "LS_证券清算_资产账号和营业部获取";
            }
        }

        /// <summary>
        /// Both values are packed as 'S' fields under stock_account and exchange_type with no
        /// check, so a property left unset reaches the packer as null.
        /// </summary>
        protected override void AddFuncParams(IT2Packer packer)
        {
            packer.AddField("stock_account", 'S', StockAccount);
            packer.AddField("exchange_type", 'S', ExchangeType);
        }

    }
}
