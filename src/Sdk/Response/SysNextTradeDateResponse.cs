/*
 * Holds the next trade date read from the next_trade_date field. Each parse overwrites it, so
 * after several calls the last value remains, and it is 0 before any call.
 */
using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    public class SysNextTradeDateResponse: IResponse
    {
        public SysNextTradeDateResponse()
        {

        }

        public int NextTradeDate
        {
            get;
            private set;
        }
        public void Parser(object info)
        {
        }

        public void Parser(IT2UnPacker unpacker)
        {
            this.NextTradeDate = unpacker.GetInt("next_trade_date");
        }
    }
}
