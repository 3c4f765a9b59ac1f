/*
 * View model that edits SMTP notification settings stored in the application Settings. The
 * constructor subscribes to Settings.PropertyChanged and copies the stored values into its
 * properties, and any later settings change copies them in again. The IDataErrorInfo indexer
 * checks one field per call and keeps a set of failure keys, and HasError, derived from that set,
 * gates the Save and Send Test Email commands. Save writes only changed values back, with the
 * settings handler detached so the writes do not reload the fields. Send Test Email builds a mail
 * from the current fields and sends it over SmtpClient.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using Peldetix.Toolbox.Library.Common;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.MessageHandling;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Sequence.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Mail;
using System.Windows;

namespace Peldetix.Toolbox.Module.Sequence.ViewModel
{
    internal class NotificationSettingsViewModel : ViewModelBase, IDataErrorInfo, INotificationSettingsViewModel
    {
        /// <summary>
        /// Holds the distinct keys of the fields that currently fail, and HasError is true while it
        /// is non-empty. The From, To and CC address checks share the same message text, so each
        /// gets a letter suffix ("a", "b", "c"). That keeps one address passing from clearing
        /// another's error.
        /// </summary>
        private readonly List<string> errorMessages;

        #region Constructors

        public NotificationSettingsViewModel()
        {
            errorMessages = new List<string>();

            // Commands are created before LoadValues because the indexer calls
            // RaiseCanExecuteChanged on them. Both can-execute checks read HasError, which changes
            // only when the indexer runs.
            SaveCommand = new RelayCommand(SaveCommandExecuted, () => !HasError);
            SendTestEmailCommand = new RelayCommand(SendTestEmailCommandCommandExecutedAsync, () => !HasError);
            // Lets the view release the subscription on the static settings object through
            // Cleanup.
            CleanModelCommand = new RelayCommand(Cleanup);


            // The event source is the static Settings.Default, so the handler keeps this instance
            // referenced until Cleanup removes it.
            Properties.Settings.Default.PropertyChanged += SettingsPropertyChanged;

            LoadValues();
        }

        #endregion

        #region Properties (Public)

        private string ccEmailList;
        public string CcEmailList
        {
            get { return ccEmailList; }
            set
            {
                ccEmailList = value;
                RaisePropertyChanged(nameof(CcEmailList));
            }
        }

        public RelayCommand CleanModelCommand { get; private set; }

        /// <summary>
        /// Holds the result of the most recent indexer call, whichever column it checked, so it is
        /// not a summary of all errors.
        /// </summary>
        public string Error { get; private set; }

        private string fromEmail;
        public string FromEmail
        {
            get { return fromEmail; }
            set
            {
                fromEmail = value;
                RaisePropertyChanged(nameof(FromEmail));
            }
        }

        private string fromName;
        public string FromName
        {
            get { return fromName; }
            set
            {
                fromName = value;
                RaisePropertyChanged(nameof(FromName));
            }
        }

        private bool hasError;
        public bool HasError
        {
            get { return hasError; }
            set
            {
                hasError = value;
                RaisePropertyChanged(nameof(HasError));
            }
        }

        private bool isBusy;
        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                RaisePropertyChanged(nameof(IsBusy));
            }
        }

        private int port;
        public int Port
        {
            get { return port; }
            set
            {
                port = value;
                RaisePropertyChanged(nameof(Port));
            }
        }

        public RelayCommand SaveCommand { get; private set; }

        private bool sendOnEnd;
        public bool SendOnEnd
        {
            get { return sendOnEnd; }
            set
            {
                sendOnEnd = value;
                RaisePropertyChanged(nameof(SendOnEnd));
            }
        }

        private bool sendOnError;
        public bool SendOnError
        {
            get { return sendOnError; }
            set
            {
                sendOnError = value;
                RaisePropertyChanged(nameof(SendOnError));
            }
        }

        public RelayCommand SendTestEmailCommand { get; private set; }

        private string smtpLogin;
        public string SmtpLogin
        {
            get { return smtpLogin; }
            set
            {
                smtpLogin = value;
                RaisePropertyChanged(nameof(SmtpLogin));
            }
        }

        private string smtpPassword;
        public string SmtpPassword
        {
            get { return smtpPassword; }
            set
            {
                smtpPassword = value;
                RaisePropertyChanged(nameof(SmtpPassword));

                // need also manually notify for the second fly, where password and password confirmation are identical
                RaisePropertyChanged(() => SmtpPasswordVerification);
            }
        }

        private string smtpPasswordVerification;
        public string SmtpPasswordVerification
        {
            get { return smtpPasswordVerification; }
            set
            {
                smtpPasswordVerification = value;
                RaisePropertyChanged(nameof(SmtpPasswordVerification));
            }
        }

        private string smtpServer;
        public string SmtpServer
        {
            get { return smtpServer; }
            set
            {
                smtpServer = value;
                RaisePropertyChanged(nameof(SmtpServer));
            }
        }

        private string toEmail;
        public string ToEmail
        {
            get { return toEmail; }
            set
            {
                toEmail = value;
                RaisePropertyChanged(nameof(ToEmail));
            }
        }

        private bool useSmtpSecureConnection;
        public bool UseSmtpSecureConnection
        {
            get { return useSmtpSecureConnection; }
            set
            {
                useSmtpSecureConnection = value;
                RaisePropertyChanged(nameof(UseSmtpSecureConnection));
            }
        }

        #endregion

        #region Indexers

        /// <summary>
        /// Checks only the named column and returns its message, or null when it passes. On every
        /// call it also updates errorMessages and HasError, overwrites Error and re-queries both
        /// commands. A column name not listed here leaves the set untouched but still resets Error
        /// to null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string result = null;
                switch (columnName)
                {
                    case "FromName":
                        if (string.IsNullOrEmpty(FromName))
                        {
                            result = StaticUi.INVALID_FROM_NAME;
                            AddErrorMessage(StaticUi.INVALID_FROM_NAME);
                        }
                        else
                        {
                            RemoveErrorMessage(StaticUi.INVALID_FROM_NAME);
                        }
                        break;
                    case "FromEmail":
                        if (!EmailHandler.IsEmail(FromEmail))
                        {
                            result = StaticUi.INVALID_EMAIL_FORMAT;
                            AddErrorMessage(StaticUi.INVALID_EMAIL_FORMAT + "a");
                        }
                        else
                        {
                            RemoveErrorMessage(StaticUi.INVALID_EMAIL_FORMAT + "a");
                        }
                        break;
                    case "ToEmail":
                        if (!EmailHandler.IsEmail(ToEmail))
                        {
                            result = StaticUi.INVALID_EMAIL_FORMAT;
                            AddErrorMessage(StaticUi.INVALID_EMAIL_FORMAT + "b");
                        }
                        else
                        {
                            RemoveErrorMessage(StaticUi.INVALID_EMAIL_FORMAT + "b");
                        }
                        break;
                    case "Port":
                        // Valid ports are 0 to 65535 inclusive, so 65536 and -1 are rejected.
                        if (Port < 0 || Port > 65535)
                        {
                            result = StaticUi.INVALID_PORT_NUMBER;
                            AddErrorMessage(StaticUi.INVALID_PORT_NUMBER);
                        }
                        else
                        {
                            RemoveErrorMessage(StaticUi.INVALID_PORT_NUMBER);
                        }
                        break;

                    case "CcEmailList":
                        // An empty or null CC list counts as valid. Otherwise each entry between
                        // semicolons is trimmed and checked.
                        if (!string.IsNullOrEmpty(CcEmailList))
                        {
                            string[] cceamils = CcEmailList.Split(';');
                            for (int i = 0; i < cceamils.Length; i++)
                            {
                                if (!EmailHandler.IsEmail(cceamils[i].Trim()))
                                {
                                    // The returned text adds the how-to hint for the list format,
                                    // but the stored key is the same suffixed key used for the
                                    // other address checks.
                                    result = StaticUi.INVALID_EMAIL_FORMAT + Environment.NewLine + StaticUi.CCLIST_HOW_TO;
                                    AddErrorMessage(StaticUi.INVALID_EMAIL_FORMAT + "c");
                                    break;
                                }
                            }
                        }
                        // The CC key is cleared only when no entry failed, which also covers an
                        // empty list.
                        if (string.IsNullOrEmpty(result))
                        {
                            RemoveErrorMessage(StaticUi.INVALID_EMAIL_FORMAT + "c");
                        }
                        break;
                    case "SmtpPasswordVerification":
                        // The check is ordinal and case-sensitive, so two null values match, and a
                        // null password against an empty verification does not.
                        if (!string.Equals(SmtpPassword, SmtpPasswordVerification, StringComparison.Ordinal))
                        {
                            result = StaticUi.PASSWORD_VALIDATION_ERROR;
                            AddErrorMessage(StaticUi.PASSWORD_VALIDATION_ERROR);
                        }
                        else
                        {
                            RemoveErrorMessage(StaticUi.PASSWORD_VALIDATION_ERROR);
                        }
                        break;
                    case "SmtpServer":
                        if (string.IsNullOrEmpty(SmtpServer))
                        {
                            result = StaticUi.SMTP_SERVER_NAME_VALIDATION_ERROR;
                            AddErrorMessage(StaticUi.SMTP_SERVER_NAME_VALIDATION_ERROR);
                        }
                        else { RemoveErrorMessage(StaticUi.SMTP_SERVER_NAME_VALIDATION_ERROR); }
                        break;
                }

                Error = result;
                // The Error change is raised after every check, whichever column was asked for.
                RaisePropertyChanged(() => Error);

                // The buttons re-enable or disable as soon as the error set changes.
                SendTestEmailCommand.RaiseCanExecuteChanged();
                SaveCommand.RaiseCanExecuteChanged();

                return result;
            }
        }

        #endregion

        #region Methods (Public)

        public override void Cleanup()
        {
            base.Cleanup();
            // Detaching stops later settings changes from reloading into a view model that is no
            // longer used.
            Properties.Settings.Default.PropertyChanged -= SettingsPropertyChanged;
        }

        /// <summary>
        /// Runs every field check from code, for example before the view has asked the indexer
        /// about each field.
        /// </summary>
        public void ForceValidation()
        {
            var propertyNames = new List<string> { "FromName", "FromEmail", "ToEmail", "Port", "CcEmailList", "SmtpPasswordVerification", "SmtpServer" };
            // Each name goes through the indexer in order so its error state is recorded.
            // TrueForAll stops at the first name that returns a message, and its return value is
            // not used.
            propertyNames.TrueForAll(p => string.IsNullOrEmpty(this[p]));
        }

        #endregion

        #region Methods (Private)

        private void AddErrorMessage(string message)
        {
            // The guard keeps keys unique, so repeated failing checks of the same field still
            // count as one error.
            if (!errorMessages.Contains(message))
            {
                errorMessages.Add(message);
            }

            HasError = errorMessages.Count > 0;
        }

        /// <summary>
        /// Copies each stored setting into its property only when the two differ, so values that
        /// are already equal raise no change notification.
        /// </summary>
        private void LoadValues()
        {
            var settings = Properties.Settings.Default;

            if (!string.Equals(settings.SmtpServer, SmtpServer, StringComparison.Ordinal))
            {
                SmtpServer = settings.SmtpServer;
            }

            if (!string.Equals(settings.SmtpLogin, SmtpLogin, StringComparison.Ordinal))
            {
                SmtpLogin = settings.SmtpLogin;
            }

            if (Port != settings.SmtpPort)
            {
                Port = settings.SmtpPort;
            }

            // An empty stored password clears SmtpPassword but leaves SmtpPasswordVerification as
            // it was.
            if (string.IsNullOrEmpty(settings.SmtpPassword))
            {
                SmtpPassword = null;
            }
            else
            {
                // The stored value is encrypted. When the decrypted text differs from the current
                // field, both the password and its verification are set to it, so the match check
                // passes after loading.
                string decryptedPassword = Security.Decrypt(settings.SmtpPassword);
                if (!string.Equals(SmtpPassword, decryptedPassword))
                {
                    SmtpPassword = decryptedPassword;
                    SmtpPasswordVerification = decryptedPassword;
                }
            }

            if (UseSmtpSecureConnection != settings.UseSmtpSecureConnection)
            {
                UseSmtpSecureConnection = settings.UseSmtpSecureConnection;
            }

            if (!string.Equals(FromName, settings.MailFromName))
            {
                FromName = settings.MailFromName;
            }

            if (!string.Equals(FromEmail, settings.MailFromAddress))
            {
                FromEmail = settings.MailFromAddress;
            }

            if (!string.Equals(ToEmail, settings.MailToAddress))
            {
                ToEmail = settings.MailToAddress;
            }

            if (!string.Equals(CcEmailList, settings.MailCcList))
            {
                CcEmailList = settings.MailCcList;
            }

            if (SendOnError != settings.NotificationSendOnError)
            {
                SendOnError = settings.NotificationSendOnError;
            }

            if (SendOnEnd != settings.NotificationSendOnEnd)
            {
                SendOnEnd = settings.NotificationSendOnEnd;
            }
        }

        /// <summary>
        /// HasError is recomputed on every call, even when the key was not present.
        /// </summary>
        private void RemoveErrorMessage(string message)
        {
            if (errorMessages.Contains(message))
            {
                errorMessages.Remove(message);
            }

            HasError = errorMessages.Count > 0;
        }

        private void SaveCommandExecuted()
        {
            // Each assignment below raises Settings.PropertyChanged, and without this line
            // LoadValues would run mid-save. It would overwrite fields not yet written with their
            // old stored values.
            Properties.Settings.Default.PropertyChanged -= SettingsPropertyChanged;

            try
            {
                var settings = Properties.Settings.Default;

                if (!string.Equals(settings.SmtpServer, SmtpServer))
                {
                    settings.SmtpServer = SmtpServer;
                }

                if (!string.Equals(settings.SmtpLogin, SmtpLogin))
                {
                    settings.SmtpLogin = SmtpLogin;
                }

                if (Port != settings.SmtpPort)
                {
                    settings.SmtpPort = Port;
                }

                // An empty password is stored as null. A non-empty one is stored only in encrypted
                // form, and only when that form differs from the stored value.
                if (string.IsNullOrEmpty(SmtpPassword))
                {
                    settings.SmtpPassword = null;
                }
                else
                {
                    string encryptedPassword = Security.Encrypt(SmtpPassword);
                    if (!string.Equals(settings.SmtpPassword, encryptedPassword))
                    {
                        settings.SmtpPassword = encryptedPassword;
                    }
                }

                if (UseSmtpSecureConnection != settings.UseSmtpSecureConnection)
                {
                    settings.UseSmtpSecureConnection = UseSmtpSecureConnection;
                }

                if (!string.Equals(FromName, settings.MailFromName))
                {
                    settings.MailFromName = FromName;
                }

                if (!string.Equals(FromEmail, settings.MailFromAddress))
                {
                    settings.MailFromAddress = FromEmail;
                }

                if (!string.Equals(ToEmail, settings.MailToAddress))
                {
                    settings.MailToAddress = ToEmail;
                }

                if (!string.Equals(CcEmailList, settings.MailCcList))
                {
                    settings.MailCcList = CcEmailList;
                }

                if (SendOnError != settings.NotificationSendOnError)
                {
                    settings.NotificationSendOnError = SendOnError;
                }

                if (SendOnEnd != settings.NotificationSendOnEnd)
                {
                    settings.NotificationSendOnEnd = SendOnEnd;
                }

                // Persists all the assignments above in one call.
                settings.Save();
            }
            finally
            {
                // Runs even when Save throws, so reloading from settings is always restored.
                Properties.Settings.Default.PropertyChanged += SettingsPropertyChanged;
            }
        }

        /// <summary>
        /// Runs as async void from the command. IsBusy stays true while the mail is sent and is
        /// reset in finally.
        /// </summary>
        private async void SendTestEmailCommandCommandExecutedAsync()
        {
            IsBusy = true;

            try
            {
                using (MailMessage message = new MailMessage())
                {
                    // The sender gets the display name FromName. ToEmail is the single direct
                    // recipient.
                    message.From = new MailAddress(FromEmail, FromName);

                    message.To.Add(new MailAddress(ToEmail));
                    if (!string.IsNullOrEmpty(CcEmailList))
                    {
                        string[] emails = CcEmailList.Split(';');
                        // Uses the same semicolon-and-trim splitting as the CC validation, with
                        // each entry added as a CC address string.
                        foreach (var item in emails) { message.CC.Add(item.Trim()); }
                    }

                    message.Subject = StaticUi.TBASE_TESTMAIL_SUBJECT;
                    message.Body = StaticUi.TBASE_TESTMAIL_CONTENT;

                    using (SmtpClient mailClient = new SmtpClient(SmtpServer, Port))
                    {
                        mailClient.EnableSsl = UseSmtpSecureConnection;
                        // The timeout is 10000 ms, which is 10 seconds.
                        mailClient.Timeout = 10000;

                        // Credentials are attached only when a login is given. Otherwise the
                        // client sends without setting any.
                        if (!string.IsNullOrEmpty(SmtpLogin))
                        {
                            mailClient.Credentials = new System.Net.NetworkCredential(SmtpLogin, SmtpPassword);
                        }

                        await mailClient.SendMailAsync(message);
                    }
                }

                MessageBoxFactory.ShowInformation(StaticUi.EMAIL_TEST_SUCCESS, MessageBoxButton.OK);
            }
            catch (SmtpException ex)
            {
                // SMTP failures are shown to the user as a warning with the exception text. Other
                // exception types are not handled here.
                MessageBoxFactory.ShowWarning(ex.Message, MessageBoxButton.OK);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void SettingsPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any change to any setting reloads every field. A field whose stored value differs
            // from the current edit gets the stored value back.
            LoadValues();
        }

        #endregion
    }
}
