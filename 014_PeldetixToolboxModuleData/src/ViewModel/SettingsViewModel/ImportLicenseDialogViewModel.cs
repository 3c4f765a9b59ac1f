/*
 * Drives a dialog that connects to a device through a hosted DeviceConnectionViewModel and copies
 * the device's remaining heat run test count into a license record in the
 * HeatRunTestLicenseManager singleton. A change of the connection view model's CanConnect property
 * triggers a check of which driver is attached, and the handler subscribes to that driver's
 * ConnectionChanged event. Each connection change then refreshes the status text and re-queries
 * the import command. Closing the dialog drops the PropertyChanged subscription, sets IsConnected
 * to false if it was true and closes the window.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using System.Windows;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Toolbox.Component.Dialog;
using Peldetix.Toolbox.Library.Device;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Data.Resources;

namespace Peldetix.Toolbox.Module.Data.ViewModel.SettingsViewModel
{
    internal class ImportLicenseDialogViewModel : ViewModelBase, IImportLicenseDialogViewModel
    {
        /// <summary>
        /// Driver whose ConnectionChanged event this view model is subscribed to; compared by
        /// reference with ConnectionViewModel.DeviceDriver to skip repeated work.
        /// </summary>
        private IDriverBase currentDriver;
        private readonly IHeatRunTestLicenseManager licenseManager;
        private string status;

        public ImportLicenseDialogViewModel()
        {
            licenseManager = HeatRunTestLicenseManager.Instance;

            ImportLicenseCommand = new RelayCommand(ImportLicenseCommandExecuted, ImportLicenseCommandCanExecute);
            CloseDialogCommand = new RelayCommand<UIElement>(CloseDialogCommandExecuted);

            ConnectionViewModel = new DeviceConnectionViewModel();
            ((ObservableObject) ConnectionViewModel).PropertyChanged += ImportLicenseDialogViewModel_PropertyChanged;

            LiceseStatusText = StaticUi.NO_LICENCE_FOUND;
        }

        public RelayCommand<UIElement> CloseDialogCommand { get; }

        public virtual IDeviceConnectionViewModel ConnectionViewModel { get; }

        public RelayCommand ImportLicenseCommand { get; }

        public string LiceseStatusText
        {
            get => status;

            set
            {
                status = value;
                RaisePropertyChanged("LiceseStatusText");
            }
        }

        public UIElement ParentView { get; set; }

        #region Commands

        private void CloseDialogCommandExecuted(UIElement e)
        {
            ((ObservableObject) ConnectionViewModel).PropertyChanged -= ImportLicenseDialogViewModel_PropertyChanged;

            if (ConnectionViewModel.IsConnected)
            {
                ConnectionViewModel.IsConnected = false;
            }

            Window.GetWindow(e).Close();
        }

        #endregion

        #region Driver Connection

        private void DriverConnectionChanged(object sender, ConnectionEventArgs e)
        {
            ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
            {
                // Only a connected device with a non-null heat run test flag gets the formatted
                // status; a disconnect or a missing flag falls back to the no-license text.
                if (e.IsConnected && ConnectionViewModel.DeviceDriver.License.HeatRunTest.HasValue)
                {
                    SetLicenseStatusText();
                }
                else
                {
                    LiceseStatusText = StaticUi.NO_LICENCE_FOUND;
                }

                ImportLicenseCommand.RaiseCanExecuteChanged();
            });
        }

        private void HandleDriverConnection()
        {
            // Same instance as last time means it is already subscribed. A non-null driver is
            // stored and subscribed; a null driver drops the stored one's subscription.
            if (currentDriver == ConnectionViewModel.DeviceDriver)
            {
                return;
            }

            if (ConnectionViewModel.DeviceDriver != null)
            {
                currentDriver = ConnectionViewModel.DeviceDriver;

                currentDriver.ConnectionChanged += DriverConnectionChanged;
            }
            else if (currentDriver != null)
            {
                currentDriver.ConnectionChanged -= DriverConnectionChanged;
                currentDriver = null;
            }
        }

        #endregion

        #region Command

        /// <summary>
        /// All four checks must hold: connected, device license present, heat run test flag set to
        /// true, and a remaining count above zero. HeatRunTestRemaining is nullable, so a null
        /// count compares false against 0 and keeps the command disabled; a count of 0 does too,
        /// while 5 enables it.
        /// </summary>
        private bool ImportLicenseCommandCanExecute()
        {
            var connected = ConnectionViewModel.IsConnected;
            var license = connected && ConnectionViewModel.DeviceDriver.License != null;
            var licenseHeatRunTest = false;
            var licenseAvailable = false;

            if (ConnectionViewModel.DeviceDriver != null)
            {
                var deviceLicense = ConnectionViewModel.DeviceDriver.License;

                if (deviceLicense != null)
                {
                    licenseHeatRunTest = deviceLicense.HeatRunTest.HasValue && deviceLicense.HeatRunTest.Value;

                    if (licenseHeatRunTest)
                    {
                        licenseAvailable = deviceLicense.HeatRunTestRemaining > 0;
                    }
                }
            }

            return connected && license && licenseHeatRunTest && licenseAvailable;
        }

        private void ImportLicenseCommandExecuted()
        {
            var driver = ConnectionViewModel.DeviceDriver;
            // The record's count is the device's remaining heat run tests at the moment of import,
            // keyed by the device serial.
            var license = HeatRunTestLicense.Create(driver.DeviceSerial, DateTime.Now, driver.License.HeatRunTestRemaining.Value);
            licenseManager.Add(license);

            // Success is reported only if the manager then returns a license for that serial;
            // otherwise no message is shown.
            if (licenseManager.GetLicense(driver.DeviceSerial) != null)
            {
                MessengerInstance.Send(new InformationDialogMessage("License imported successfully", null));
            }
        }

        #endregion

        private void ImportLicenseDialogViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // CanConnect is the only property watched; its change is the signal to re-check which
            // driver is attached.
            if (e.PropertyName.Equals("CanConnect", StringComparison.Ordinal))
            {
                HandleDriverConnection();
            }
        }

        private void SetLicenseStatusText()
        {
            var info = ConnectionViewModel.DeviceDriver.License;

            var culture = CultureInfo.InvariantCulture;
            // Fills two placeholders of the resource message: OK or Invalid from the flag, and the
            // remaining count in invariant culture, shown as FULL when it is 999 or more. For
            // example 12 gives 12, while 999 and 1500 both give FULL.
            LiceseStatusText = string.Format(
                culture,
                StaticUi.HEAT_RUN_TEST_LICENSE_MESSAGE,
                info.HeatRunTest.Value ? "OK" : "Invalid",
                info.HeatRunTestRemaining.Value >= 999 ? "FULL" : info.HeatRunTestRemaining.Value.ToString(culture));
        }
    }
}
