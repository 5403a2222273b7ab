/*
 * Collects flow items of batches into BatchItems, an empty list from the constructor. Each
 * Parser(IT2UnPacker) call reads the unpacker's current row and leaves moving to the next row to
 * the caller.
 */
using System.Collections.Generic;
using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    /// <summary>
    /// Flow items of the batches.
    /// </summary>
    public class SettBatchItemQueryResponse : IResponse
    {
        public SettBatchItemQueryResponse()
        {
            this.BatchItems = new List<BatchItem>();
        }

        public List<BatchItem> BatchItems
        {
            get;
            internal set;
        }

        public void Parser(object info)
        {
        }

        /// <summary>
        /// Called once per returned row; each call appends one BatchItem.
        /// </summary>
        public void Parser(IT2UnPacker unpacker)
        {
            // The batch number is read as an int; the flow id, flow name and remark are read as
            // strings.
            var model = new BatchItem
            {
                BatchNo = unpacker.GetInt("sett_batch_no"),
                BusiflowId = unpacker.GetStr("busiflow_id"),
                BusiflowName = unpacker.GetStr("busiflow_name"),
                Remark = unpacker.GetStr("remark")
            };
            this.BatchItems.Add(model);
        }
    }
}
