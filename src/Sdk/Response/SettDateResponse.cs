/*
 * Reads a date reply into the single SettDate made by the constructor. Each Parser(IT2UnPacker)
 * call overwrites its five fields instead of adding a record, and Parser(object) ignores its
 * input.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;
using PELVORIO.Wpf.Core.Sdk;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    /// <summary>
    /// 获取系统日期
    /// </summary>
    public class SettDateResponse : IResponse
    {
        public SettDateResponse()
        {
            SettDate = new SettDate();
        }

        public SettDate SettDate { get; private set; }

        public void Parser(object info)
        {
        }

        public void Parser(IT2UnPacker unpacker)
        {
            SettDate.InitDate = unpacker.GetInt("init_date");
            SettDate.ExecuteDate = unpacker.GetInt("execute_date");
            // System type, name and mode are read with a fallback argument ('0' or an empty
            // string), while the two dates are read without one.
            SettDate.SystemType = unpacker.GetChar("system_type", '0');
            SettDate.SystemName = unpacker.GetStr("system_name", string.Empty);
            SettDate.SettsysMode = unpacker.GetChar("settsys_mode", '0');
        }
    }
}
