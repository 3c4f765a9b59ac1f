/*
 * Shows the notification mail settings of a view model it creates itself; the password boxes are
 * copied by hand, from the model at start and into it on every change, and the model's clean
 * command runs on unload.
 */
using System.Windows;
using Peldetix.Toolbox.Extensibility;
using Peldetix.Toolbox.Module.Sequence.ViewModel;

namespace Peldetix.Toolbox.Module.Sequence.View
{
    /// <summary>
    /// SMTP-Einstellungen der Benachrichtigungen. Die Kennwortfelder sind PasswordBoxen und
    /// schreiben ihren Text selbst in das Modell; beim Schließen räumt das Modell auf.
    /// </summary>
    public partial class EmailSettingsView : DialogControlBase
    {
        private readonly NotificationSettingsViewModel model;

        public EmailSettingsView()
        {
            InitializeComponent();
            model = new NotificationSettingsViewModel();
            DataContext = model;
            // Null model passwords show as empty boxes.
            pwdPassword.Password = model.SmtpPassword ?? string.Empty;
            pwdVerification.Password = model.SmtpPasswordVerification ?? string.Empty;
            Unloaded += (s, e) => model.CleanModelCommand.Execute(null);
        }

        private void pwdPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            model.SmtpPassword = pwdPassword.Password;
        }

        private void pwdVerification_PasswordChanged(object sender, RoutedEventArgs e)
        {
            model.SmtpPasswordVerification = pwdVerification.Password;
            // Only a change of the verification box calls ForceValidation; editing the first
            // password alone does not.
            model.ForceValidation();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Close();
        }
    }
}
