/*
 * Stores the end_index field as MaxIndex. Each parse replaces the previous value, and MaxIndex
 * stays 0 until a parse runs.
 */
using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    public class TableMaxIndexQueryResponse : IResponse
    {
        public TableMaxIndexQueryResponse()
        {

        }

        public int MaxIndex
        {
            get;
            private set;
        }
        public void Parser(object info)
        {
        }

        public void Parser(IT2UnPacker unpacker)
        {
            this.MaxIndex = unpacker.GetInt("end_index");
        }
    }
}
