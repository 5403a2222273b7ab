/*
 * Collects business-step settings into SettBusinStepInfos. The constructor starts the list empty,
 * and only Parser(IT2UnPacker) adds to it, one SettBusinStepInfo per call, so the list holds as
 * many entries as there were calls. Parser(object) ignores its input and leaves the list
 * unchanged.
 */
using TORREBEX.Communication;
using PELVORIO.Plugins.SettleDomain.Sdk.Model;
using PELVORIO.Wpf.Core.Sdk;
using System;
using System.Collections.Generic;

namespace PELVORIO.Plugins.SettleDomain.Sdk.Response
{
    /// <summary>
    /// 业务步骤设置
    /// </summary>
    public class SettBusinStepResponse : IResponse
    {
        public SettBusinStepResponse()
        {
            SettBusinStepInfos = new List<SettBusinStepInfo>();
        }
        /// <summary>
        /// 系统业务步骤反馈
        /// </summary>
        public List<SettBusinStepInfo> SettBusinStepInfos { get; private set; }

        public void Parser(object info)
        {
        }

        public void Parser(IT2UnPacker unpacker)
        {
            // Maps each field by its wire name. The caption's underscores become CR LF line
            // breaks, so "Start_Day" is stored as "Start", a line break, then "Day". dll_name and
            // assembly_entry are the only fields read with an explicit "" fallback argument.
            var model = new SettBusinStepInfo
                {
                    BusinFlow = unpacker.GetChar("busin_flow"),
                    BusinFlowId = unpacker.GetStr("busiflow_id"),
                    BusinFlowName = unpacker.GetStr("busiflow_name"),
                    BusinFlowCaption = unpacker.GetStr("busiflow_caption").Replace("_", "\r\n"),
                    MenuId = unpacker.GetInt("menu_id"),
                    WarnType = unpacker.GetChar("warn_type"),
                    PreStepStr = unpacker.GetStr("pre_step_str"),
                    AutoType = unpacker.GetChar("auto_type"),
                    EnableStatus = unpacker.GetChar("enable_status"),
                    AppSystemVersion = unpacker.GetStr("app_system_version"),
                    DllName = unpacker.GetStr("dll_name", ""),
                    AssemblyEntry = unpacker.GetStr("assembly_entry", "")
                };
            // Appends rather than replaces, so entries from earlier calls stay, and nothing here
            // clears the list.
            SettBusinStepInfos.Add(model);
        }
    }
}
