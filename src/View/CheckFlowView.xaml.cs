using System.Windows;
using System.Windows.Controls;
using TORREBEX.WPF.Controls;
using PELVORIO.Plugins.SettleDomain.ViewModel;

namespace PELVORIO.Plugins.SettleDomain.View
{
    /// <summary>
    /// CheckFlowView.xaml 的交互逻辑
    /// </summary>
    public partial class CheckFlowView :HsWindow
    {
        public CheckFlowView()
        {
            InitializeComponent();
        }
    }
}
