/*
 * Data holders for entries in ignore files. SeatData groups IgnoreSeatData rows under a segment
 * flag and seat number. IgnoreSeatData and IgnorePrefixData each record where a row sits, by
 * RecordIndex and FilePath, plus the fields that identify it. None of these types has behavior,
 * and every property is freely settable.
 */
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    #region SeatData
    /// <summary>
    /// Children is not created here and starts null until a caller assigns it.
    /// </summary>
    public class SeatData
    {
        //对应分段标记
        public string ExchangeType
        {
            get;set;
        }

        //席位号
        public string SeatNo
        {
            get; set;
        }

        //子节点
        public ObservableCollection<IgnoreSeatData> Children
        {
            get;set;
        }
    }
    #endregion

    #region IgnoreSeatData
    /// <summary>
    /// Identifies an ignored row by seat or customer number, business kind, stock code and market.
    /// </summary>
    public class IgnoreSeatData
    {
        /// <summary>
        /// 数据在忽略文件的行数
        /// </summary>
        public int RecordIndex
        {
            get; set;
        }

        /// <summary>
        /// 文件所在的路径
        /// </summary>
        public string FilePath
        {
            get; set;
        }

        /// <summary>
        /// 席位/客户号
        /// </summary>
        public string SeatNo
        {
            get; set;
        }

        public string BusinessKind
        {
            get; set;
        }
        /// <summary>
        /// 证券代码
        /// </summary>
        public string StockCode
        {
            get; set;
        }

        /// <summary>
        /// 市场代码
        /// </summary>
        public string ExchangeType
        {
            get; set;
        }
    }
    #endregion

    #region IgnorePrefixData
    /// <summary>
    /// Identifies an ignored row by trade id, business kind, stock account and stock code, with no
    /// seat number.
    /// </summary>
    public class IgnorePrefixData
    {
        /// <summary>
        /// 数据在忽略文件的行数
        /// </summary>
        public int RecordIndex
        {
            get; set;
        }

        /// <summary>
        /// 文件所在的路径
        /// </summary>
        public string FilePath
        {
            get; set;
        }

        public string TradeId
        {
            get; set;
        }

        public string BusinessKind
        {
            get; set;
        }

        public string StockAccount
        {
            get; set;
        }

        public string StockCode
        {
            get; set;
        }

    }
    #endregion

}
