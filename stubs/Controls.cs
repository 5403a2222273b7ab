// Stand-in for the host's WPF controls (TORREBEX.WPF.Controls, HSUCF.WPF.Controls): plain
// subclasses and wrappers of the WPF types.
using System.Windows;
using System.Windows.Controls;

namespace TORREBEX.WPF.Controls
{
    public class HsWindow : Window
    {
    }

    public static class HsMessageBox
    {
        public static MessageBoxResult Show(Window owner, string text, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult = MessageBoxResult.None)
        {
            return owner == null
                ? MessageBox.Show(text, caption, button, icon, defaultResult)
                : MessageBox.Show(owner, text, caption, button, icon, defaultResult);
        }
    }
}

namespace HSUCF.WPF.Controls
{
    public class HsButton : Button
    {
    }
}
