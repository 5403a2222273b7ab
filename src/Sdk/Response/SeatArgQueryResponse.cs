/*
 * Gathers seat argument rows into SeatArgList, which the constructor creates empty. Each
 * Parser(IT2UnPacker) call reads seat_no, branch_no and exchange_type from the unpacker's current
 * row and leaves the cursor alone.
 */
using System.Collections.Generic;
using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    /// <summary>
    /// Seat argument rows.
    /// </summary>
    public class SeatArgQueryResponse : IResponse
    {
        public SeatArgQueryResponse()
        {
            this.SeatArgList = new List<SeatArg>();
        }

        /// <summary>
        /// Only this assembly can replace the list; other code can read and change its contents.
        /// </summary>
        public List<SeatArg> SeatArgList
        {
            get;
            internal set;
        }

        public void Parser(object info)
        {
        }

        /// <summary>
        /// Called once per returned row; each call appends one SeatArg.
        /// </summary>
        public void Parser(IT2UnPacker unpacker)
        {
            var model = new SeatArg
            {
                SeatNo = unpacker.GetStr("seat_no"),
                BranchNo = unpacker.GetInt("branch_no"),
                ExchangeType = unpacker.GetStr("exchange_type")
            };
            this.SeatArgList.Add(model);
        }
    }
}
