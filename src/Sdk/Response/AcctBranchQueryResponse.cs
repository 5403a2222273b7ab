/*
 * Collects account and branch rows from a server answer. The host calls the unpacker overload once
 * for each returned row.
 */
using System.Collections.Generic;
using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    /// <summary>
    /// Account and branch rows.
    /// </summary>
    public class AcctBranchQueryResponse : IResponse
    {
        /// <summary>
        /// The list exists from construction, so an answer with no rows leaves it empty rather than
        /// null.
        /// </summary>
        public AcctBranchQueryResponse()
        {
            this.ClientInfos = new List<ClientInfo>();
        }

        public List<ClientInfo> ClientInfos
        {
            get;
            // Only code in this assembly can replace the list; callers read it.
            internal set;
        }

        /// <summary>
        /// Does nothing, so only the unpacker overload fills ClientInfos.
        /// </summary>
        public void Parser(object info)
        {
        }

        /// <summary>
        /// Called once per returned row; each call appends one ClientInfo.
        /// </summary>
        public void Parser(IT2UnPacker unpacker)
        {
            var model = new ClientInfo
            {
                FundAccount = unpacker.GetStr("fund_account"),
                BranchNo = unpacker.GetInt("branch_no"),
                ClientId = unpacker.GetStr("client_id")
            };
            // Rows are only appended, so parsing a second answer into the same instance adds to
            // the first.
            this.ClientInfos.Add(model);
        }
    }
}
