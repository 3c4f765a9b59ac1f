// Stand-in for the MahApps.Metro control library (assembly "MahApps.Metro").
// Only the types and members the Toolbox code and XAML use (007, 014, 041, 049), built on WPF's
// own controls: MetroWindow is a plain Window, ProgressRing a plain Control, and the message
// dialogs of DialogManager are WPF message boxes owned by the window. Nothing is drawn in Metro style.
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]
[assembly: XmlnsPrefix("http://metro.mahapps.com/winfx/xaml/controls", "controls")]

namespace MahApps.Metro.Controls
{
    /// <summary>Window with the Metro look: here a plain window.</summary>
    public class MetroWindow : Window
    {
        public static readonly DependencyProperty GlowBrushProperty =
            DependencyProperty.Register(nameof(GlowBrush), typeof(Brush), typeof(MetroWindow), new PropertyMetadata(null));

        /// <summary>Brush of the glow around the window border.</summary>
        public Brush GlowBrush
        {
            get => (Brush)GetValue(GlowBrushProperty);
            set => SetValue(GlowBrushProperty, value);
        }
    }

    /// <summary>Busy indicator: here a plain control.</summary>
    public class ProgressRing : Control
    {
    }
}

namespace MahApps.Metro.Controls.Dialogs
{
    /// <summary>Buttons a message dialog offers.</summary>
    public enum MessageDialogStyle
    {
        Affirmative = 0,
        AffirmativeAndNegative = 1,
        AffirmativeAndNegativeAndSingleAuxiliary = 2,
        AffirmativeAndNegativeAndDoubleAuxiliary = 3
    }

    /// <summary>Button the user chose in a message dialog.</summary>
    public enum MessageDialogResult
    {
        Canceled = -1,
        Negative = 0,
        Affirmative = 1,
        FirstAuxiliary,
        SecondAuxiliary
    }

    /// <summary>Button texts of a message dialog.</summary>
    public class MetroDialogSettings
    {
        public string AffirmativeButtonText { get; set; } = "OK";

        public string NegativeButtonText { get; set; } = "Cancel";

        public string FirstAuxiliaryButtonText { get; set; }
    }

    /// <summary>Shows message dialogs over a MetroWindow.</summary>
    public static class DialogManager
    {
        /// <summary>
        /// Shows a modal message box owned by the window on its dispatcher and maps the pressed
        /// button to the dialog result: Yes/OK = Affirmative, No = Negative, Cancel = FirstAuxiliary
        /// (or Negative when the style has no auxiliary button).
        /// </summary>
        public static Task<MessageDialogResult> ShowMessageAsync(this MetroWindow window, string title, string message,
            MessageDialogStyle style = MessageDialogStyle.Affirmative, MetroDialogSettings settings = null)
        {
            MessageBoxButton buttons;
            switch (style)
            {
                case MessageDialogStyle.Affirmative:
                    buttons = MessageBoxButton.OK;
                    break;
                case MessageDialogStyle.AffirmativeAndNegative:
                    buttons = MessageBoxButton.YesNo;
                    break;
                default:
                    buttons = MessageBoxButton.YesNoCancel;
                    break;
            }

            var operation = window.Dispatcher.InvokeAsync(() => MessageBox.Show(window, message ?? string.Empty, title ?? string.Empty, buttons));
            return operation.Task.ContinueWith(t =>
            {
                switch (t.Result)
                {
                    case MessageBoxResult.OK:
                    case MessageBoxResult.Yes:
                        return MessageDialogResult.Affirmative;
                    case MessageBoxResult.No:
                        return MessageDialogResult.Negative;
                    case MessageBoxResult.Cancel:
                        return buttons == MessageBoxButton.YesNoCancel ? MessageDialogResult.FirstAuxiliary : MessageDialogResult.Canceled;
                    default:
                        return MessageDialogResult.Canceled;
                }
            }, TaskScheduler.Default);
        }
    }
}
