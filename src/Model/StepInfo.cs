/*
 * A plain data holder for one step of a main or sub business flow: its flow code, identifier, name
 * and caption, an assembly name and entry string, and its flow entries.
 */
using PELVORIO.Plugins.SettleDomain.Interface;
using System.Collections.Generic;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    /// <summary>
    /// 明细业务----主子流程步骤信息
    /// </summary>
    public class StepInfo
    {
        public char BusinFlow { get; set; }
        public string BusinFlowId { get; set; }
        public string BusinFlowName { get; set; }
        public string BusinFlowCaption { get; set; }
        public string DllName { get; set; }
        public string AssemblyEntry { get; set; }
        public IEnumerable<IFlowEntry> FlowEntries { get; set; }
    }
}
