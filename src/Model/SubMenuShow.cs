/*
 * Keeps a list of on/off flags, one per module position, filled from system configuration entry
 * 7643 for a menu. The constructor seeds 30 false flags. Refresh fetches all configuration entries
 * synchronously through QuerySysConfig, picks the one with that number in QuerySingleSysConfig,
 * and maps each character of its string to a flag.
 */
using PELVORIO.Plugins.SettleDomain.Sdk.Model;
using PELVORIO.Plugins.SettleDomain.Sdk.Request;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    public class SubMenuShow : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// 从SYS_CONFIG表中配置的模块开关字符串（0：关，1：开）
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<bool> menuShow;
        public System.Collections.ObjectModel.ObservableCollection<bool> MenuShow
        {
            get { return menuShow; }
            set { menuShow = value; OnPropertyChanged("MenuShow"); }
        }
        private int length = 30;
        public SubMenuShow()
        {
            MenuShow = new System.Collections.ObjectModel.ObservableCollection<bool>();
            // Seeding gives bindings to the first 30 positions a value before any refresh.
            for (int i = 0;i < length; i++)
            {
                MenuShow.Add(false);
            }
        }

        public void Refresh(int menuid)
        {
            var res_task = QuerySingleSysConfig(menuid, 7643);
            // A failed query shows a message box but does not stop here; with no entry or an empty
            // string, the flags are left unchanged.
            if (res_task.IsError)
            {
                Tools.MessageBox(res_task);
            }
            string show = res_task?.Result?.StrConfig;
            if (!string.IsNullOrEmpty(show))
            {
                char[] chars = show.ToCharArray() ;
                if (chars != null && chars.Length > 0)
                {
                    // '1' becomes true and any other character false, written in place. Positions
                    // past the end of the string keep their values, and extra characters are
                    // appended. For "101" the first three flags become true, false, true and the
                    // rest stay as they were.
                    for (int i = 0; i < chars.Length; i++)
                    {
                        bool flag = chars[i] == '1';
                        if (i < MenuShow.Count)
                        {
                            MenuShow[i] = flag;
                        }
                        else
                            MenuShow.Add(flag);
                    }
                }
            }
        }

        public ITaskResult<SysConfig> QuerySingleSysConfig(int menuid, int configNo)
        {
            ITaskResult<SysConfig> task_result = new TaskResult<SysConfig>();
            ITaskResult<List<SysConfig>> result = QuerySysConfig(menuid);
            // When the query returns nothing, the result reports no error and has a null Result.
            if (result!=null)
            {
                task_result.IsError = result.IsError;
                task_result.ErrorInfo = result.ErrorInfo;
                task_result.Result= result.Result?.AsParallel().FirstOrDefault(i => i.ConfigNo == configNo);
            }
            return task_result;
        }

        public ITaskResult<List<SysConfig>> QuerySysConfig(int menuid)
        {
            var task=Task.Factory.StartNew<ITaskResult<List<SysConfig>>>(() =>
            {
                ITaskResult<List<SysConfig>> task_result = new TaskResult<List<SysConfig>>();
                SettleDomainContext.CommandManager.SysConfigQueryQueryCommand.ExecuteSync(new SysConfigQueryRequest
                {
                    MenuId = menuid
                }, wr =>
                {
                    task_result.IsError = wr.IsError;
                    task_result.ErrorInfo = $"{wr.ErrorMessage}{wr.ErrorPath}";
                    if (!wr.IsError)
                    {
                        List<SysConfig> sysConfigs = new List<SysConfig>();
                        wr.Result.ForEach(w =>
                        {
                            sysConfigs.Add(w);
                        });
                        task_result.Result = sysConfigs;
                    }
                });
                return task_result;
            });
            // Waiting on the started task blocks the caller until the query has returned.
            // ErrorInfo is filled even on success, joining the message and the path.
            task.Wait();
            return task?.Result;
        }
    }
}
