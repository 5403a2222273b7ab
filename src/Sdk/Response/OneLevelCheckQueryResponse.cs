/*
 * Turns the rows of a check query into OneLevelCheckModel objects. The constructor starts an empty
 * list. Parser(IT2UnPacker) reads the unpacker's current row by column name into a new model. It
 * only reads and never calls Next, so the caller must advance the row cursor between calls.
 */
using System.Collections.Generic;
using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    /// <summary>
    /// Primary-market declaration check rows.
    /// </summary>
    public class OneLevelCheckQueryResponse : IResponse
    {
        /// <summary>
        /// The list is created here, so OneLevelCheckModels is not null after construction and
        /// stays empty when no row is parsed.
        /// </summary>
        public OneLevelCheckQueryResponse()
        {
            this.OneLevelCheckModels = new List<OneLevelCheckModel>();
        }

        /// <summary>
        /// The setter is internal, so other assemblies can read the list and add to it but cannot
        /// replace it.
        /// </summary>
        public List<OneLevelCheckModel> OneLevelCheckModels
        {
            get;
            internal set;
        }

        public void Parser(object info)
        {
        }

        /// <summary>
        /// Called once per returned row; each call appends one OneLevelCheckModel.
        /// </summary>
        public void Parser(IT2UnPacker unpacker)
        {
            // Each sys_-prefixed column has a partner without the prefix: buy and sell amount, buy
            // and sell balance, and first fare 1 to 5 and x. Both values land side by side in the
            // same model. sett_id is read as an int, the codes as strings, and every amount and
            // fare as a double.
            var model = new OneLevelCheckModel
            {
                SettId = unpacker.GetInt("sett_id"),
                ExchangeType = unpacker.GetStr("exchange_type"),
                StockCode = unpacker.GetStr("stock_code"),
                SeatNo = unpacker.GetStr("seat_no"),
                SysBuyBalance = unpacker.GetDouble("sys_buy_balance"),
                SysSellBalance = unpacker.GetDouble("sys_sell_balance"),
                SysBuyAmount = unpacker.GetDouble("sys_buy_amount"),
                SysSellAmount = unpacker.GetDouble("sys_sell_amount"),
                BuyAmount = unpacker.GetDouble("buy_amount"),
                BuyBalance = unpacker.GetDouble("buy_balance"),
                SellAmount = unpacker.GetDouble("sell_amount"),
                SellBalance = unpacker.GetDouble("sell_balance"),
                SysFirstFare1 = unpacker.GetDouble("sys_first_fare1"),
                SysFirstFare2 = unpacker.GetDouble("sys_first_fare2"),
                SysFirstFare3 = unpacker.GetDouble("sys_first_fare3"),
                SysFirstFare4 = unpacker.GetDouble("sys_first_fare4"),
                SysFirstFare5 = unpacker.GetDouble("sys_first_fare5"),
                SysFirstFarex = unpacker.GetDouble("sys_first_farex"),
                FirstFare1 = unpacker.GetDouble("first_fare1"),
                FirstFare2 = unpacker.GetDouble("first_fare2"),
                FirstFare3 = unpacker.GetDouble("first_fare3"),
                FirstFare4 = unpacker.GetDouble("first_fare4"),
                FirstFare5 = unpacker.GetDouble("first_fare5"),
                FirstFarex = unpacker.GetDouble("first_farex")
            };
            // Appending keeps the models in the order the rows were parsed.
            this.OneLevelCheckModels.Add(model);
        }
    }
}
