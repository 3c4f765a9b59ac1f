using System.Linq;
using System.Windows;
using Forms = System.Windows.Forms;

namespace Peldetix.Toolbox.Library.MessageHandling
{
    /// <summary>
    /// Shows the standard message boxes of the Toolbox. The WPF boxes (Window owner, MessageBoxButton,
    /// MessageBoxResult) serve the WPF Toolbox; without an owner they open over DefaultOwner. The
    /// WinForms boxes (text and title) serve the old add-in Toolbox.
    /// </summary>
    public static class MessageBoxFactory
    {
        private const string ERROR_CAPTION = "Error";
        private const string WARNING_CAPTION = "Warning";
        private const string INFORMATION_CAPTION = "Information";
        private const string QUESTION_CAPTION = "Question";

        /// <summary>
        /// The active window of the application, else its main window; null without a WPF application.
        /// </summary>
        public static Window DefaultOwner
        {
            get
            {
                var application = Application.Current;
                if (application == null)
                {
                    return null;
                }

                return application.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? application.MainWindow;
            }
        }

        // The WinForms overloads stand before the WPF ones: Mono resolves a call from another assembly by
        // comparing the signatures of the same-named methods in order, and a WPF signature would load
        // PresentationFramework, which Mono does not have.
        #region WinForms

        /// <summary>
        /// Error box with the given title. The icon parameter keeps ShowError(null, text) on the WPF
        /// overload.
        /// </summary>
        public static Forms.DialogResult ShowError(string text, string title, Forms.MessageBoxIcon icon = Forms.MessageBoxIcon.Error)
        {
            return Forms.MessageBox.Show(text, title, Forms.MessageBoxButtons.OK, icon);
        }

        public static Forms.DialogResult ShowWarning(string text, string title)
        {
            return Forms.MessageBox.Show(text, title, Forms.MessageBoxButtons.OK, Forms.MessageBoxIcon.Warning);
        }

        public static Forms.DialogResult ShowSimpleQuestion(string text, string title)
        {
            return Forms.MessageBox.Show(text, title, Forms.MessageBoxButtons.YesNo, Forms.MessageBoxIcon.Question);
        }

        #endregion

        #region WPF

        public static MessageBoxResult ShowError(string message)
        {
            return ShowError(null, message);
        }

        public static MessageBoxResult ShowError(Window owner, string message)
        {
            return Show(owner, message, ERROR_CAPTION, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public static MessageBoxResult ShowWarning(string message, MessageBoxButton button)
        {
            return ShowWarning(null, message, button);
        }

        public static MessageBoxResult ShowWarning(Window owner, string message, MessageBoxButton button)
        {
            return Show(owner, message, WARNING_CAPTION, button, MessageBoxImage.Warning);
        }

        public static MessageBoxResult ShowInformation(string message, MessageBoxButton button)
        {
            return ShowInformation(null, message, button);
        }

        public static MessageBoxResult ShowInformation(Window owner, string message, MessageBoxButton button)
        {
            return Show(owner, message, INFORMATION_CAPTION, button, MessageBoxImage.Information);
        }

        public static MessageBoxResult ShowQuestion(string message, MessageBoxButton button)
        {
            return ShowQuestion(null, message, button);
        }

        public static MessageBoxResult ShowQuestion(Window owner, string message, MessageBoxButton button)
        {
            return Show(owner, message, QUESTION_CAPTION, button, MessageBoxImage.Question);
        }

        private static MessageBoxResult Show(Window owner, string message, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            owner = owner ?? DefaultOwner;
            return owner != null
                ? MessageBox.Show(owner, message, caption, button, image)
                : MessageBox.Show(message, caption, button, image);
        }

        #endregion
    }
}
