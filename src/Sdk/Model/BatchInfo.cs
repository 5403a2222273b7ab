/*
 * Holds one batch's number, names, business property, remark, group and start time as plain
 * properties with no logic.
 */
namespace PELVORIO.Plugins.SettleDomain.Sdk.Model
{
    using System;

    public class BatchInfo
    {
        public int BatchNo { get; set; }

        public string BatchName { get; set; }

        public string BatchCaption { get; set; }

        public char BusinessProp { get; set; }

        public string Remark { get; set; }

        public string GroupName { get; set; }

        public int BeginTime { get; set; }

        /// <summary>
        /// Separate from BeginTime; nothing here keeps the int and DateTime forms in step.
        /// </summary>
        public DateTime BeginTimeEx { get; set; }
    }
}
