/*
 * Holds the row count returned after clearing settlement nodes. Each Parser(IT2UnPacker) call
 * overwrites RowCount, so after several calls only the last value remains; before any call it is
 * 0.
 */
using System;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;
using PELVORIO.Wpf.Core.Sdk;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    /// <summary>
    /// 清理交收节点返回应答包
    /// </summary>
    public class SettNodeTableBackResponse : IResponse
    {
        public SettNodeTableBackResponse()
        {
        }
        /// <summary>
        /// 影响行数
        /// </summary>
        public Int32 RowCount { get; set; }

        public void Parser(object info)
        {
            
        }

        public void Parser(IT2UnPacker unpacker)
        {
            RowCount = unpacker.GetInt("rowcount");
        }
    }
}
