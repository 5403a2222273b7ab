/*
 * Collects system configuration entries; each parse builds one SysConfig from the unpacker and
 * appends it. The list is set once in the constructor, and with the private setter only this class
 * can replace it. The object overload of Parser does nothing.
 */
using System.Collections.Generic;
using PELVORIO.Wpf.Core.Sdk;
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    public class SysConfigQueryResponse : IResponse
    {
        public SysConfigQueryResponse()
        {
            this.SysConfigList = new List<SysConfig>();
        }

        public List<SysConfig> SysConfigList
        {
            get;
            private set;
        }
        public void Parser(object info)
        {
          
        }

        public void Parser(IT2UnPacker unpacker)
        {
            // Each entry carries three value slots, char_config, int_config and str_config, and
            // all three are read whatever data_type holds.
            SysConfig sc = new SysConfig()
            {
                BranchNo = unpacker.GetInt("branch_no"),
                ConfigNo = unpacker.GetInt("config_no"),
                ConfigName = unpacker.GetStr("config_name"),
                ConfigType = unpacker.GetChar("config_type"),
                ManageLevel = unpacker.GetChar("manage_level"),
                AccessLevel = unpacker.GetChar("access_level"),
                DataType = unpacker.GetChar("data_type"),
                CharConfig = unpacker.GetChar("char_config"),
                IntConfig = unpacker.GetInt("int_config"),
                StrConfig = unpacker.GetStr("str_config"),
                Remark = unpacker.GetStr("remark"),
                CompanyType = unpacker.GetChar("company_type"),
                SysbusiType = unpacker.GetChar("sysbusi_type")
            };


            this.SysConfigList.Add(sc);
        }
    }
}
