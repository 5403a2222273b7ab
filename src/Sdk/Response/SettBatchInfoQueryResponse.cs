/*
 * Collects a menu's batch rows into BatchInfos, which starts empty in the constructor. Each
 * Parser(IT2UnPacker) call maps the unpacker's current row onto a new BatchInfo and never moves
 * the row cursor itself.
 */
using System.Collections.Generic;
using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    /// <summary>
    /// Batch rows of a menu.
    /// </summary>
    public class SettBatchInfoQueryResponse : IResponse
    {
        public SettBatchInfoQueryResponse()
        {
            this.BatchInfos = new List<BatchInfo>();
        }

        public List<BatchInfo> BatchInfos
        {
            get;
            internal set;
        }

        public void Parser(object info)
        {
        }

        /// <summary>
        /// Called once per returned row; each call appends one BatchInfo.
        /// </summary>
        public void Parser(IT2UnPacker unpacker)
        {
            // business_prop is read as a single char and begin_time as a plain int, not as a time
            // value. The name, caption, remark and group name are strings.
            var model = new BatchInfo
            {
                BatchNo = unpacker.GetInt("sett_batch_no"),
                BatchName = unpacker.GetStr("batch_name"),
                BatchCaption = unpacker.GetStr("batch_caption"),
                BusinessProp = unpacker.GetChar("business_prop"),
                Remark = unpacker.GetStr("remark"),
                GroupName = unpacker.GetStr("group_name"),
                BeginTime = unpacker.GetInt("begin_time")
            };
            this.BatchInfos.Add(model);
        }
    }
}
