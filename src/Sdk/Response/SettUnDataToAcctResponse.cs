/*
 * Collects pre-clearing rows into SettPreClearInfos, using the same SettPreClearInfo model as
 * SettPreClearQueryResponse but reading fewer fields. The constructor starts the list empty,
 * Parser(IT2UnPacker) appends one model per call, and Parser(object) ignores its input.
 */
using System.Collections.Generic;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    public class SettUnDataToAcctResponse : PELVORIO.Wpf.Core.Sdk.IResponse
    {
        public SettUnDataToAcctResponse()
        {
            SettPreClearInfos = new List<SettPreClearInfo>();
        }
        /// <summary>
        /// 预清算信息反馈
        /// </summary>
        public List<SettPreClearInfo> SettPreClearInfos { get; private set; }

        public void Parser(object info)
        {
        }

        public void Parser(IT2UnPacker unpacker)
        {
            // Nineteen fields are read. business_flag, occur_amount, clear_balance, frozen_amount
            // and frozen_balance are not, so those properties keep whatever value a new
            // SettPreClearInfo starts with.
            var model = new SettPreClearInfo
            {
                ExchangeType = unpacker.GetStr("exchange_type"),
                SeatNo = unpacker.GetStr("seat_no"),
                ReportAccount = unpacker.GetStr("report_account"),
                StockCode = unpacker.GetStr("stock_code"),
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
                BranchNo = unpacker.GetInt("branch_no")
            };
            // Rows from earlier calls remain in the list.
            SettPreClearInfos.Add(model);
        }
    }
}
