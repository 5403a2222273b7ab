/*
 * Builds a list of TSDelayDate rows, one per parse of the unpacker. Each row covers the market,
 * account, security and business fields, three balances, and separate date and status fields for
 * the fund side and the stock side. The list is created once and never cleared, so repeated calls
 * accumulate rows.
 */
using System.Collections.Generic;
using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    public class TSDelayDateQueryResponse : IResponse
    {
        public TSDelayDateQueryResponse()
        {
            this.DelayDateList = new List<TSDelayDate>();
        }

        public List<TSDelayDate> DelayDateList
        {
            get;
            private set;
        }
        public void Parser(object info)
        {
          
        }

        public void Parser(IT2UnPacker unpacker)
        {
            TSDelayDate delayDate=new TSDelayDate();
            delayDate.ExchangeType = unpacker.GetStr("exchange_type");
            delayDate.InitDate = unpacker.GetInt("init_date");
            delayDate.FundAccount = unpacker.GetStr("fund_account");
            delayDate.StockAccount = unpacker.GetStr("stock_account");
            delayDate.StockCode = unpacker.GetStr("stock_code");
            delayDate.BusinessType = unpacker.GetChar("business_type");
            delayDate.BusinessFlag = unpacker.GetInt("business_flag");
            // The three balances are read through the two-argument GetDouble with 0 as the second
            // argument. The other numeric fields use the single-argument reads.
            delayDate.ClearBalance = unpacker.GetDouble("clear_balance",0);
            delayDate.FrozenBalance = unpacker.GetDouble("frozen_balance", 0);
            delayDate.UnFrozenBalance = unpacker.GetDouble("unfrozen_balance", 0);
            delayDate.FundDateBack = unpacker.GetInt("fund_date_back");
            delayDate.FundRealStatus = unpacker.GetChar("fund_real_status");
            delayDate.StockDateBack = unpacker.GetInt("stock_date_back");
            delayDate.StockRealStatus = unpacker.GetChar("stock_real_status");
            delayDate.EntrustBs = unpacker.GetChar("entrust_bs");
            // business_price and occur_amount are read with GetInt, while the balances above are
            // read as doubles.
            delayDate.BusinessPrice = unpacker.GetInt("business_price");
            delayDate.OccurAmount = unpacker.GetInt("occur_amount");

            this.DelayDateList.Add(delayDate);
        }
    }
}
