/*
 * View model for a dialog that emails a message text with file attachments. The sender address is
 * checked in its setter, saved to settings on each accepted change, and decides whether
 * SendCommand can run. Attachments starts from the constructor arguments, and any change to it
 * rebuilds AttachmentsFieldText. A send is wrapped in start and stop progress messages that share
 * one Guid id. It adds a newly created system-info text file as an extra attachment and deletes
 * that file afterwards.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Component.Properties;
using Peldetix.Toolbox.Library.Common;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MessageHandling;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.Extended;
using CommonMessages = Peldetix.Toolbox.Library.MVVM.CommonMessages;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using System;
using System.Text;

namespace Peldetix.Toolbox.Component.Dialog {
    internal class MailClientDialogViewModel : ViewModelBase {
        private readonly string[] attachments;
        private readonly Settings settings;
        private string text;
        private string senderEmail;

        /// <summary>
        /// Called with no arguments, Attachments is empty and AttachmentsFieldText stays null.
        /// </summary>
        public MailClientDialogViewModel(params string[] attachments) {
            this.attachments = attachments;
            SendCommand = new RelayCommand(SendCommandExecuted, SendCommandCanExecute);

            settings = new Settings();
            SenderEmail = settings.LastSenderEmail;

            Attachments = new ObservableCollection<string>(attachments);
            Attachments.CollectionChanged += (s, e) => FillAttachmentText();
            FillAttachmentText();
        }

        public RelayCommand SendCommand { get; private set; }

        public ObservableCollection<string> Attachments { get; private set; }

        public string Text {
            get { return text; }
            set {
                text = value;
                RaisePropertyChanged(() => Text);
            }
        }

        public string SenderEmail {
            get { return senderEmail; }
            set {
                // On an invalid value, change notification is raised for the unchanged field and
                // then the exception is thrown, so senderEmail and the saved setting keep their
                // previous values.
                if(!EmailHandler.IsEmail(value)) {
                    RaisePropertyChanged(() => SenderEmail);
                    throw new ToolboxException("Invalid E-Mail address.");
                }
                senderEmail = value;
                // Re-checks SendCommand, so the send button follows the address's validity.
                SendCommand.RaiseCanExecuteChanged();

                settings.LastSenderEmail = senderEmail;
                // The address is persisted on every accepted change, not only when a mail is sent.
                settings.Save();
            }
        }

        public string AttachmentsFieldText { get; private set; }

        private async void SendCommandExecuted() {
            // The same id goes into the Start message and the Stop message in the finally block,
            // so the receiver can end the matching progress indicator.
            var id = Guid.NewGuid().ToString();
            // Stays null until the system-info file exists, which tells the finally block whether
            // there is a file to delete.
            string sysInfoPath = null;
            try {
                StatusProgressMessage progressMessage = new StatusProgressMessage(id) {
                    Action = CommonMessages.ShowProgressAction.Start, IsContinuos = true, Text = "Sending Mail..."
                };
                Messenger.Default.Send(progressMessage);

                var mail = new EmailHandler(SenderEmail, Text, Attachments);

                var sysInfoFile = SystemInfo.CreateSystemInfoTextFile();
                sysInfoPath = sysInfoFile.FullName;
                mail.Attachments.Add(sysInfoFile.FullName);

                await mail.SendToPeldetixAsync("<mail-password>");
            }
            catch(Exception ex) {
                // The user is told that the mail was not sent.
                MessageBoxFactory.ShowError(ex.Message);
            }
            finally {
                // Failing to delete the temporary file is ignored.
                // The file is deleted whether or not sending succeeds.
                if(sysInfoPath != null) {
                    try {
                        File.Delete(sysInfoPath);
                    }
                    catch(IOException) { }
                }
                // Sent in the finally block, so the progress indicator stops whether sending
                // succeeded or failed.
                Messenger.Default.Send(new StatusProgressMessage(id) { Action = CommonMessages.ShowProgressAction.Stop });
            }
        }

        private bool SendCommandCanExecute() {
            return EmailHandler.IsEmail(SenderEmail);
        }

        private void FillAttachmentText() {
            // An empty collection leaves the previous text in place. For example, "a.log" and
            // "b.txt" give "a.log; b.txt; ", with a trailing separator.
            if(Attachments.Count > 0) {
                var sb = new StringBuilder();
                Attachments.ToList().ForEach(a => sb.Append(a + "; "));
                AttachmentsFieldText = sb.ToString();
                // The auto-property raises no notification itself, so it is raised here after each
                // rebuild.
                RaisePropertyChanged(() => AttachmentsFieldText);
            }
        }
    }
}
