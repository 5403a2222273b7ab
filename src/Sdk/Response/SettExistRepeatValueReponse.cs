/*
 * Collects pre-clearing detail rows into SettPreClearInfos. The constructor starts the list empty.
 * Each Parser(IT2UnPacker) call turns the unpacker's current fields into one SettPreClearInfo and
 * appends it, and Parser(object) leaves the list untouched. It reads the same field set, under the
 * same wire names, as SettPreClearQueryResponse.
 */
using System.Collections.Generic;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;
using PELVORIO.Wpf.Core.Sdk;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    public class SettExistRepeatValueReponse : IResponse
    {
        public SettExistRepeatValueReponse()
        {
            SettPreClearInfos = new List<SettPreClearInfo>();
        }
        /// <summary>
        /// 预清算信息反馈
        /// </summary>
        public List<SettPreClearInfo> SettPreClearInfos { get; private set; }

        public void Parser(IT2UnPacker unpacker)
        {
            // Reads twenty-four fields, none with a fallback argument. Identifiers such as seat,
            // account, stock code, order and client are strings. Flag, file type, date and branch
            // are ints. Amounts, price and balances are doubles, and entrust_bs, business type,
            // entrust type and match status are chars.
            var model = new SettPreClearInfo
            {
                ExchangeType = unpacker.GetStr("exchange_type"),
                SeatNo = unpacker.GetStr("seat_no"),
                ReportAccount = unpacker.GetStr("report_account"),
                StockCode = unpacker.GetStr("stock_code"),
                BusinessFlag = unpacker.GetInt("business_flag"),
                BusinessAmount = unpacker.GetDouble("business_amount"),
                BusinessPrice = unpacker.GetDouble("business_price"),
                BusinessBalance = unpacker.GetDouble("business_balance"),
                EntrustBs = unpacker.GetChar("entrust_bs"),
                BusinessType = unpacker.GetChar("business_type"),
                EntrustType = unpacker.GetChar("entrust_type"),
                BusinessId = unpacker.GetStr("business_id"),
                OrderId = unpacker.GetStr("order_id"),
                FileType = unpacker.GetInt("file_type"),
                MatchStatus = unpacker.GetChar("match_status"),
                FundAccount = unpacker.GetStr("fund_account"),
                InitDate = unpacker.GetInt("init_date"),
                SettserialNo = unpacker.GetStr("settserial_no"),
                ClientId = unpacker.GetStr("client_id"),
                BranchNo = unpacker.GetInt("branch_no"),
                OccurAmount = unpacker.GetDouble("occur_amount"),
                ClearBalance = unpacker.GetDouble("clear_balance"),
                FrozenAmount = unpacker.GetDouble("frozen_amount"),
                FrozenBalance = unpacker.GetDouble("frozen_balance")
            };
            // No row is compared with earlier ones, so identical rows are both kept in call order.
            SettPreClearInfos.Add(model);
        }

        public void Parser(object info)
        {
        }
    }
}
