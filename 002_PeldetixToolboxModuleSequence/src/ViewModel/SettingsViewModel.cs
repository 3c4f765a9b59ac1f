/*
 * Settings view model built on its own WorkflowDataService. It edits one delay value that is
 * written to both the pre- and post-delay, and it lists the delay labels offered for selection. A
 * command sends a dialog request holding the email settings view through the messenger.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Sequence.Common;
using Peldetix.Toolbox.Module.Sequence.Resources;
using Peldetix.Toolbox.Module.Sequence.View;
using System.Collections.Generic;
using System.Windows;


namespace Peldetix.Toolbox.Module.Sequence.ViewModel
{
    internal class SettingsViewModel : ViewModelBase
    {
        private readonly IWorkflowDataService dataService;

        public SettingsViewModel()
        {
            dataService = new WorkflowDataService();
            OpenNotificationSettingsCommand = new RelayCommand(OpenNotificationSettingsCommandExecuted);
        }

        /// <summary>
        /// Reads only the pre-delay. A setter call writes the same value to both delays, so a
        /// differing post-delay set elsewhere is not shown here.
        /// </summary>
        public int PrePostDelayValue
        {
            get { return dataService.PreDelayDuration; }
            set
            {
                dataService.PreDelayDuration = value;
                dataService.PostDelayDuration = value;
                RaisePropertyChanged(() => PrePostDelayValue);
            }
        }

        public RelayCommand OpenNotificationSettingsCommand { get; private set; }

        public IEnumerable<string> PrePostDelayValues
        {
            get
            {
                // A new list of 14 labels is built on every read, running from "0.1 s" to "5 s".
                return new List<string>
                {
                    "0.1 s", "0.2 s", "0.3 s", "0.4 s", "0.5 s", "0.6 s", "0.7 s",
                    "0.8 s", "0.9 s", "1 s", "2 s", "3 s", "4 s", "5 s"
                };
            }
        }

        private void OpenNotificationSettingsCommandExecuted()
        {
            // The dialog is requested at 600 by 450 units.
            var size = new Size(600, 450);
            var content = new EmailSettingsView();
            // The request is only sent as a message, so a messenger recipient must handle it for a
            // dialog to appear.
            MessengerInstance.Send(new CustomContentDialog(StaticUi.EMAIL_SETTINGS, size, content, null));
        }
    }
}
