/*
 * Gathers batch rows into BatchDeps, which the constructor starts empty so it can be read before
 * any row arrives. Each Parser(IT2UnPacker) call reads only the unpacker's current row and leaves
 * advancing to the caller.
 */
using System.Collections.Generic;
using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    /// <summary>
    /// Flow dependencies of the batches.
    /// </summary>
    public class SettBatchDepQueryResponse : IResponse
    {
        public SettBatchDepQueryResponse()
        {
            this.BatchDeps = new List<BatchDep>();
        }

        public List<BatchDep> BatchDeps
        {
            get;
            internal set;
        }

        public void Parser(object info)
        {
        }

        /// <summary>
        /// Called once per returned row; each call appends one BatchDep.
        /// </summary>
        public void Parser(IT2UnPacker unpacker)
        {
            // Each model pairs a batch number and flow id with a second batch number and flow id
            // from the dep_ columns. Batch numbers are read as ints, flow ids and the remark as
            // strings.
            var model = new BatchDep
            {
                BatchNo = unpacker.GetInt("sett_batch_no"),
                BusiflowId = unpacker.GetStr("busiflow_id"),
                DepBatchNo = unpacker.GetInt("dep_sett_batch_no"),
                DepBusiflowId = unpacker.GetStr("dep_busiflow_id"),
                Remark = unpacker.GetStr("remark")
            };
            this.BatchDeps.Add(model);
        }
    }
}
