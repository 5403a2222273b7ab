/*
 * Splits a log line into a front part ending with a start marker, a middle part and a back part
 * starting with an end marker, so the middle can be shown apart.
 */
using PELVORIO.Plugins.SettleDomain.Interface;
using System;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    /// <summary>
    /// 快讯记录
    /// </summary>
    public class CustomLog : FlowLog, ICustomLog
    {
        /// <summary>
        /// 记录
        /// </summary>
        public string LogContentFront { get; set; }

        /// <summary>
        /// 记录
        /// </summary>
        public string LogContentMid { get; set; }

        /// <summary>
        /// 记录
        /// </summary>
        public string LogContentBehind { get; set; }
    }

    public static class CustomLogEx
    {
        /// <summary>
        /// For "abc[x]def" with start "[": Front "abc[", Mid "x", Behind "]def". Without the start
        /// marker nothing is set; without the end marker Mid keeps the rest and Behind is
        /// untouched.
        /// </summary>
        public static void FlowLogContenSplit(this CustomLog log, string start, string end = "]")
        {
            string content = log.LogContent;
            var begin = log.LogContent.IndexOf(start);

            if (begin > -1)
            {
                log.LogContentFront = content.Substring(0, begin + start.Length);
                log.LogContentMid = content.Substring(begin + start.Length);

                begin = log.LogContentMid.IndexOf(end);

                if (begin > -1)
                {
                    log.LogContentBehind = log.LogContentMid.Substring(begin);
                    log.LogContentMid = log.LogContentMid.Substring(0, begin);
                }
            }
        }
    }
}
