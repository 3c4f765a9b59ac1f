// Stand-in for Xceed.Wpf.Toolkit.MessageBox (Extended WPF Toolkit): shows the framework's own
// message box with the owner, text, caption, buttons and image the callers (007) pass.
using System.Windows;

namespace Xceed.Wpf.Toolkit
{
    public static class MessageBox
    {
        public static MessageBoxResult Show(Window owner, string messageText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return owner == null
                ? System.Windows.MessageBox.Show(messageText, caption, button, icon)
                : System.Windows.MessageBox.Show(owner, messageText, caption, button, icon);
        }
    }
}
