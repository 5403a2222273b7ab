/*
 * Gathers exchange parameter rows into SettExchArgList. Each Parser(IT2UnPacker) call reads an
 * exchange type and name into a new SettExchArg and appends it, while Parser(object) does nothing.
 */
using System.Collections.Generic;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    public class SettExchArgQueryResponse : PELVORIO.Wpf.Core.Sdk.IResponse
    {
        public SettExchArgQueryResponse()
        {
            SettExchArgList = new List<SettExchArg>();
        }

        /// <summary>
        /// 交易所参数反馈
        /// </summary>
        public List<SettExchArg> SettExchArgList { get; private set; }

        public void Parser(IT2UnPacker unpacker)
        {
            var model = new SettExchArg
            {
                ExchangeType = unpacker.GetStr("exchange_type"),
                ExchangeName = unpacker.GetStr("exchange_name")
            };
            // Earlier entries are kept, so the list only grows across calls.
            SettExchArgList.Add(model);
        }

        public void Parser(object info)
        {
        }
    }
}
