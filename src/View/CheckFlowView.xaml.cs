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
            // The view model's DialogResult closes the dialog with that result.
            DataContextChanged += (s, e) =>
            {
                if (e.NewValue is CheckFlowViewModel model)
                    model.PropertyChanged += (o, a) => { if (a.PropertyName == nameof(model.DialogResult)) DialogResult = model.DialogResult; };
            };
        }
    }
}
