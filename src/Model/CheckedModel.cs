/*
 * Base model with two bindable flags, IsChecked and IsEnabled. Each raises a change notification
 * on every assignment, even when the value does not change.
 */
using PELVORIO.Wpf.Core.Threading;

namespace PELVORIO.Plugins.SettleDomain.Model
{
    /// <summary>
    /// 勾选事件的Model基类
    /// </summary>
    public class CheckedModel : BaseNotifyPropertyChanged
    {
        #region 判断是否选中
        private bool isChecked;
        public bool IsChecked
        {
            get { return isChecked; }
            set { isChecked = value; OnPropertyChanged(nameof(IsChecked)); }
        }
        #endregion

        #region 逐笔详细信息根据IsChecked勾选状态
        /// <summary>
        /// Starts true, so an item is enabled until something sets it otherwise.
        /// </summary>
        private bool isEnabled=true;
        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; OnPropertyChanged(nameof(IsEnabled)); }
        }
        #endregion
    }
}
