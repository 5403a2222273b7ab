/*
 * Collects reconciliation rows into SettlementCheckModelList. Each Parser(IT2UnPacker) call builds
 * one SettlementCheckModel and appends it, and Parser(object) does nothing. The list setter is
 * internal, so only this assembly can replace the list.
 */
using System.Collections.Generic;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;
using PELVORIO.Wpf.Core.Sdk;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    public class SettlementCheckQueryResponse : IResponse
    {
        public SettlementCheckQueryResponse()
        {
            SettlementCheckModelList = new List<SettlementCheckModel>();
        }
        /// <summary>
        /// 交收对帐专用查询反馈
        /// </summary>
        public List<SettlementCheckModel> SettlementCheckModelList { get; internal set; }

        public void Parser(IT2UnPacker unpacker)
        {
            // Each row pairs an exchange-side balance with a system-side balance, both doubles. It
            // is keyed by exchange type, check id, exchange id, business flag, stock type, sub
            // stock type and entrust_bs, and no difference is computed here.
            var model = new SettlementCheckModel
            {
                ExchangeType = unpacker.GetStr("exchange_type"),
                CheckId = unpacker.GetStr("check_id"),
                ExchangeId = unpacker.GetStr("exchange_id"),
                BusinessFlag = unpacker.GetInt("business_flag"),
                StockType = unpacker.GetStr("stock_type"),
                SubStockType = unpacker.GetStr("sub_stock_type"),
                EntrustBs = unpacker.GetChar("entrust_bs"),
                CheckName = unpacker.GetStr("check_name"),
                ExchangeBalance = unpacker.GetDouble("exchange_balance"),
                SysBalance = unpacker.GetDouble("sys_balance")
            };
            SettlementCheckModelList.Add(model);
        }

        public void Parser(object info)
        {
            
        }
    }
}
