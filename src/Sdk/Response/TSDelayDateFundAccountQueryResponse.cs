/*
 * Collects fund account strings. Each parse appends the unpacker's fund_account value, so the list
 * holds one entry per call in arrival order, duplicates included. The object overload adds
 * nothing.
 */
using System.Collections.Generic;
using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    public class TSDelayDateFundAccountQueryResponse : IResponse
    {
        public TSDelayDateFundAccountQueryResponse()
        {
            this.FundAccoutList = new List<string>();
        }

        public List<string> FundAccoutList
        {
            get;
            private set;
        }
        public void Parser(object info)
        {
          
        }

        public void Parser(IT2UnPacker unpacker)
        {
            this.FundAccoutList.Add(unpacker.GetStr("fund_account"));
        }
    }
}
