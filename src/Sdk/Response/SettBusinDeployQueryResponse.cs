/*
 * Collects business deployment rows into SettBusinDeployList, which the constructor starts empty.
 * Each Parser(IT2UnPacker) call reads the unpacker's current row into a new SettBusinDeploy
 * without advancing the cursor.
 */
using System.Collections.Generic;
using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    /// <summary>
    /// Business deployment rows.
    /// </summary>
    public class SettBusinDeployQueryResponse : IResponse
    {
        public SettBusinDeployQueryResponse()
        {
            this.SettBusinDeployList = new List<SettBusinDeploy>();
        }

        public List<SettBusinDeploy> SettBusinDeployList
        {
            get;
            internal set;
        }

        public void Parser(object info)
        {
        }

        /// <summary>
        /// Called once per returned row; each call appends one SettBusinDeploy.
        /// </summary>
        public void Parser(IT2UnPacker unpacker)
        {
            // busin_flow and enable_status are read as single chars, while busin_sys_name and
            // version_no are read as strings.
            var model = new SettBusinDeploy
            {
                BusinFlow = unpacker.GetChar("busin_flow"),
                BusinSysName = unpacker.GetStr("busin_sys_name"),
                EnableStatus = unpacker.GetChar("enable_status"),
                VersionNo = unpacker.GetStr("version_no")
            };
            this.SettBusinDeployList.Add(model);
        }
    }
}
