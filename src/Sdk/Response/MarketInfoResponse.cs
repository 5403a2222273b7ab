using System.Collections.Generic;
using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    /// <summary>
    /// Lists the markets and file sources; Order is taken from MarketToOrder.
    /// </summary>
    public class MarketInfoResponse : IResponse
    {
        public MarketInfoResponse()
        {
            this.MarketInfos = new List<MarketInfo>();
        }

        public List<MarketInfo> MarketInfos
        {
            get;
            internal set;
        }

        public void Parser(object info)
        {
        }

        /// <summary>
        /// Called once per returned row; each call appends one MarketInfo.
        /// </summary>
        public void Parser(IT2UnPacker unpacker)
        {
            var model = new MarketInfo
            {
                FileType = unpacker.GetInt("file_type"),
                ShortName = unpacker.GetStr("short_name"),
                Caption = unpacker.GetStr("caption"),
                FileSource = unpacker.GetStr("file_source")
            };
            model.Order = model.MarketToOrder(model.FileSource);
            this.MarketInfos.Add(model);
        }
    }
}
