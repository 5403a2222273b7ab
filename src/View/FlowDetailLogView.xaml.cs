/*
 * Code-behind of a window whose constructor only loads its XAML layout.
 */
using System.Windows;

namespace PELVORIO.Plugins.SettleFlowDetail.View
{
    /// <summary>
    /// 子流程日志窗口，DataContext为FlowDetailLogViewModel
    /// </summary>
    public partial class FlowDetailLogView : Window
    {
        public FlowDetailLogView()
        {
            InitializeComponent();
        }
    }
}
