/*
 * Stores the rowcount field as MaxRowCount. Each parse replaces the previous value, and
 * MaxRowCount stays 0 until a parse runs.
 */
using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    public class TableMaxRowCountQueryResponse : IResponse
    {
        public TableMaxRowCountQueryResponse()
        {

        }

        public int MaxRowCount
        {
            get;
            private set;
        }
        public void Parser(object info)
        {
        }

        public void Parser(IT2UnPacker unpacker)
        {
            this.MaxRowCount = unpacker.GetInt("rowcount");
        }
    }
}
