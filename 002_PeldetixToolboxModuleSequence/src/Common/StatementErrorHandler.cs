using System;
using System.Activities;
using System.Linq;
using System.Threading;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Sequence.Editors;
using Peldetix.Toolbox.Module.Sequence.Properties;
using Peldetix.Toolbox.Module.Sequence.Resources;
using Peldetix.Toolbox.Module.Sequence.Statements.TypeConverters;
using Peldetix.Toolbox.Module.Sequence.ViewModel;
using System.Net.Mail;
using System.Net;
using System.Globalization;

namespace Peldetix.Toolbox.Module.Sequence.Common
{
    /// <summary>
    /// Static class for handling all errors in the sequence
    /// </summary>
    internal static class StatementErrorHandler
    {
        /// <summary>
        /// Shared logger for handled errors and ignored-error warnings.
        /// </summary>
        public static readonly ILog log = LogManager.GetLogger(typeof(StatementErrorHandler));

        /// <summary>
        /// Determine if the current covered action is valid, then invoke the coressponded action
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="action"></param>
        /// <param name="activity"></param>
        /// <param name="data"></param>
        public static void Handle(Exception ex, ActionOnError action, Activity activity, IWorkflowDataService data)
        {
            // Handling runs first. The exception is logged afterwards with its stack trace, in
            // addition to the message-only entry written by the string overload.
            Handle(ex.Message, action, activity, data);
            log.Error(ex.Message, ex);
        }

        /// <summary>
        /// Determine if the current convered action is valid then invoke the coressponded action
        /// </summary>
        /// <param name="error"></param>
        /// <param name="action"></param>
        /// <param name="activity"></param>
        /// <param name="data"></param>
        public static void Handle(string error, ActionOnError action, Activity activity, IWorkflowDataService data)
        {
            // The task which will abort the program
            var abortTask = new Action(() =>
            {
                var message = string.IsNullOrEmpty(error) ? activity.DisplayName + " Error" : activity.DisplayName + " error";
                // Abort receives a text built from the activity's display name only.
                data.Abort(message);
            });

            switch (action)
            {
                case ActionOnError.Stop:
                    {
                        abortTask();

                        break;
                    }

                case ActionOnError.Ask:
                    {
                        var message = string.Format(
                            CultureInfo.InvariantCulture,
                            StaticUi.ACTIVITY_EXECUTION_ERROR,
                            activity.DisplayName,
                            error);
                        // Blocks the calling thread, polling every 1 ms until the dialog callback
                        // stores a result other than None. This only returns if the callback runs
                        // before Send returns or on another thread.
                        var dialogResult = MessageBoxResult.None;
                        Messenger.Default.Send(
                            new QuestionDialogMessage(
                                message,
                                r => dialogResult = r,
                                MessageBoxButton.YesNo));
                        while (dialogResult == MessageBoxResult.None)
                        {
                            Thread.Sleep(1);
                        }

                        // Yes aborts. No lets execution continue, though the error is still mailed
                        // and logged under Ask.
                        if (dialogResult == MessageBoxResult.Yes)
                        {
                            abortTask();
                        }

                        break;
                    }

                case ActionOnError.Default:
                    {
                        // The nested call sends its own message and log entry. A Default error is
                        // therefore reported once with the resolved action and again below with
                        // Default.
                        HandleDefaultActionOnError(error, action, activity, data);

                        break;
                    }
            }

            // Ignore reaches only this line: nothing aborts, and the error is mailed and logged as
            // a warning.
            SendMessageAndWriteLogEntry(error, action, activity);
        }

        /// <summary>
        /// Handle default action. If the sequence use default action, choose it from the global settings
        /// </summary>
        /// <param name="error"></param>
        /// <param name="action"></param>
        /// <param name="activity"></param>
        /// <param name="data"></param>
        private static void HandleDefaultActionOnError(string error, ActionOnError action, Activity activity, IWorkflowDataService data)
        {
            // DefaultActionOnError is an index into OnErrorActionCollection. ElementAt throws
            // ArgumentOutOfRangeException when it is out of range.
            var selectedAction = (ActionOnError)ActionOnErrorTypeConverter.StaticConvertFrom(
                WorkflowDataService.OnErrorActionCollection.ElementAt(data.DefaultActionOnError));

            Handle(error, selectedAction, activity, data);
        }

        /// <summary>
        /// Send message to the usr and write log entry
        /// </summary>
        /// <param name="error"></param>
        /// <param name="action"></param>
        /// <param name="activity"></param>
        private static void SendMessageAndWriteLogEntry(string error, ActionOnError action, Activity activity)
        {
            // Send email
            SendMessageAsync(error, action, activity);

            // Warning that the error has been ignored ( not existed ), otherwise, error.
            if (action == ActionOnError.Ignore)
            {
                // Ignored errors go to this class's logger as warnings. All others are logged as
                // errors under the activity type's logger.
                log.Warn(error + " (ignored)");
            }
            else
            {
                // Log the error
                LogManager.GetLogger(activity.GetType()).Error(error);
            }
        }

        /// <summary>
        /// Send message without blocking the process
        /// </summary>
        /// <param name="error"></param>
        /// <param name="action"></param>
        /// <param name="activity"></param>
        private static async void SendMessageAsync(string error, ActionOnError action, Activity activity)
        {
            // If the mail send error is not enable, return
            if (!Settings.Default.NotificationSendOnError)
            {
                // With the setting off, no mail is attempted.
                return;
            }

            // async void: the caller continues at the first await and never sees the result.
            // ArgumentException is swallowed and SMTP failures become an error dialog. Other
            // exceptions are not caught here.
            try
            {
                var viewModel = new NotificationSettingsViewModel();

                // Else, sending message
                if (viewModel.HasError)
                {
                    return;
                }

                // Use the using statement to ensure that the MailMessage object is disposed after it is used.
                using (var message = new MailMessage())
                {
                    message.From = new MailAddress(viewModel.FromEmail, viewModel.FromName);
                    message.To.Add(new MailAddress(viewModel.ToEmail));
                    if (!string.IsNullOrEmpty(viewModel.CcEmailList))
                    {
                        foreach (var email in viewModel.CcEmailList.Split(';'))
                        {
                            if (!string.IsNullOrWhiteSpace(email))
                            {
                                message.CC.Add(email.Trim());
                            }
                        }
                    }

                    message.Subject = StaticUi.SEQUENCE_EXECUTION_ERROR_NOTIFICATION;
                    var body = string.Format(
                        CultureInfo.InvariantCulture,
                        StaticUi.SEQUENCE_EXECUTION_ERROR_DESCRIPTION,
                        string.IsNullOrEmpty(error) ? string.Empty : error,
                        activity.DisplayName);

                    body += Environment.NewLine;
                    // The action is written by its enum name.
                    body += string.Format(CultureInfo.InvariantCulture, StaticUi.ERROR_HANDING_TYPE, action);
                    message.Body = body;

                    // SmtpClient object is used for sending email messages to an SMTP server for delivery.
                    using (var client = new SmtpClient(viewModel.SmtpServer, viewModel.Port))
                    {
                        client.EnableSsl = viewModel.UseSmtpSecureConnection;
                        // 10000 ms, that is 10 s.
                        client.Timeout = 10000;

                        if (!string.IsNullOrEmpty(viewModel.SmtpLogin))
                        {
                            client.Credentials = new NetworkCredential(
                                viewModel.SmtpLogin,
                                viewModel.SmtpPassword);
                        }

                        await client.SendMailAsync(message);
                    }
                }
            }
            catch (ArgumentException)
            {
            }
            catch (SmtpException ex)
            {
                Messenger.Default.Send(new ErrorDialogMessage(ex.Message));
            }
        }
    }
}
