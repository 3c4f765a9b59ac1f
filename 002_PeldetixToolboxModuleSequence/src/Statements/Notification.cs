/*
 * Sends an email through SMTP as a workflow step, using the addresses and server settings held in
 * a settings view model. Execute stores the send as the ExecutionAction of a helper child activity
 * and schedules that child. It captures the workflow data service so that errors can be passed to
 * StatementErrorHandler with the chosen Error action. CacheMetadata registers the helper as an
 * implementation child and rejects invalid settings or an empty Subject or Content.
 */
using System;
using System.Activities;
using System.Activities.Tracking;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Net;
using System.Net.Mail;
using System.ComponentModel;
using Peldetix.Toolbox.Module.Sequence.Common;
using Peldetix.Toolbox.Module.Sequence.Editors;
using Peldetix.Toolbox.Module.Sequence.ViewModel;
using Peldetix.Toolbox.Module.Sequence.Resources;
using Peldetix.Toolbox.Module.Sequence.Statements.TypeConverters;

namespace Peldetix.Toolbox.Module.Sequence.Statements
{
    [ToolboxBitmap(typeof(Notification), "Notification.png")]
    public sealed class Notification : NativeActivity, ICustomTracking
    {
        /// <summary>
        /// Created once per activity object in the constructor and reused by every execution.
        /// CacheMetadata must register it as an implementation child before it can be scheduled.
        /// </summary>
        private readonly HelperActivity innerActivity;
        private readonly NotificationSettingsViewModel notificationViewModel;

        public Notification()
        {
            this.DisplayName = "Notification";
            this.Subject = StaticUi.NOTIFICATION_ACTIVITY_SUBJECT;
            this.innerActivity = new HelperActivity();
            this.notificationViewModel = new NotificationSettingsViewModel();
            this.Error = ActionOnError.Default;
        }

        [DisplayName("On error")]
        [Category("Notification Settings")]
        [TypeConverter(typeof(ActionOnErrorTypeConverter))]
        public ActionOnError Error { get; set; }

        [Category("Notification Settings")]
        public string Subject { get; set; }

        [Category("Notification Settings")]
        public string Content { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
            IWorkflowDataService dataservice = context.GetExtension<IWorkflowDataService>();
            // Reassigned on each execution, so the closure holds the data service of the current
            // context.
            this.innerActivity.ExecutionAction = () =>
            {
                this.SendNotification(dataservice);
            };

            Track(context);
            context.ScheduleActivity(this.innerActivity);
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
            metadata.AddImplementationChild(this.innerActivity);

            if (this.notificationViewModel.HasError)
            {
                metadata.AddValidationError("Invalid notification settings.");
            }

            if (string.IsNullOrEmpty(Subject))
            {
                metadata.AddValidationError("Subject cannot be empty");
            }

            if (string.IsNullOrEmpty(Content))
            {
                metadata.AddValidationError("Notification content cannot be empty.");
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void SendNotification(IWorkflowDataService dataService)
        {
            try
            {
                using (MailMessage mail = new MailMessage())
                {
                    mail.Subject = Subject;
                    mail.From = new MailAddress(this.notificationViewModel.FromEmail, this.notificationViewModel.FromName);
                    mail.To.Add(new MailAddress(this.notificationViewModel.ToEmail));

                    if (!string.IsNullOrEmpty(this.notificationViewModel.CcEmailList))
                    {
                        foreach (string emailAddress in this.notificationViewModel.CcEmailList.Split(';'))
                        {
                            mail.CC.Add(emailAddress.Trim());
                        }
                    }

                    mail.Body = Content;

                    using (SmtpClient smtpClient = new SmtpClient(this.notificationViewModel.SmtpServer, this.notificationViewModel.Port))
                    {
                        smtpClient.EnableSsl = this.notificationViewModel.UseSmtpSecureConnection;
                        // The timeout is in milliseconds, so a send gets 10 seconds before it
                        // fails.
                        smtpClient.Timeout = 10000;

                        // Credentials are set only when a login is given; otherwise none are
                        // assigned.
                        if (!string.IsNullOrEmpty(this.notificationViewModel.SmtpLogin))
                        {
                            smtpClient.Credentials = new NetworkCredential(this.notificationViewModel.SmtpLogin, this.notificationViewModel.SmtpPassword);
                        }

                        smtpClient.Send(mail);
                    }
                }
            }
            catch (Exception exception)
            {
                // Exceptions from building or sending the mail, including unparsable addresses and
                // SMTP failures, are passed to the handler with the configured Error action
                // instead of being thrown.
                StatementErrorHandler.Handle(exception, this.Error, this, dataService);
            }
        }

        /// <summary>
        /// The args are ignored; the record only marks that a notification is being sent.
        /// </summary>
        public void Track(NativeActivityContext context, params object[] args)
        {
            CustomTrackingRecord record = new CustomTrackingRecord("Notification", TraceLevel.Info);
            record.Data.Add("Sending notification", null);
            context.Track(record);
        }
    }
}
