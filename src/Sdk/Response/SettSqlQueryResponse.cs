/*
 * Stores rows of a free-form query as dynamic objects in ResultList. Each Parser(IT2UnPacker) call
 * builds one row through Tools.T2UnPackerByDynamic.
 */
using System.Collections.Generic;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    public class SettSqlQueryResponse : PELVORIO.Wpf.Core.Sdk.IResponse
    {
        public SettSqlQueryResponse()
        {
            ResultList = new List<dynamic>();
        }
        /// <summary>
        /// SQL反馈
        /// </summary>
        public List<dynamic> ResultList { get; private set; }


        public void Parser(IT2UnPacker unpacker)
        {
            var model = Tools.T2UnPackerByDynamic(unpacker);
            // A null result is skipped, so ResultList can end up shorter than the number of calls.
            if (model != null)
                ResultList.Add(model);
        }

        public void Parser(object info)
        {
            
        }
    }
}
