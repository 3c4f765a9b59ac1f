/*
 * Runs a driver firmware update from a file as soon as the window has loaded, shows its progress,
 * and closes the window when the update ends. The Loaded handler awaits StartUpdateAsync. That
 * method subscribes to the driver's status event, runs StartFirmwareUpdate on a worker task, and
 * always unsubscribes and closes in its finally block. Status events are passed through the
 * Dispatcher to the progress bar and text. Cancel sets isCanceled and disconnects the driver, so a
 * resulting CommunicationException is shown as an abort warning instead of an error. A lost
 * connection also closes the window.
 */
using Fluent;
using Peldetix.Device.Driver;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Toolbox.Library.MessageHandling;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows;
using log4net;

namespace Peldetix.Toolbox.Component.Dialog {
    /// <summary>
    /// Interaction logic for FirmwareUpdateView.xaml
    /// </summary>
    public partial class FirmwareUpdateView : RibbonWindow {
        private static readonly ILog log = LogManager.GetLogger(typeof(FirmwareUpdateView));

        private readonly IDriverBase driver;
        private readonly string fileName;
        /// <summary>
        /// Set only by the cancel button, before it disconnects, so the Loaded handler can tell a
        /// user abort from a real failure.
        /// </summary>
        private bool isCanceled;

        public FirmwareUpdateView(IDriverBase driver, string fileName, System.Windows.Window owner = null) {
            this.InitializeComponent();

            // Without an owner the window keeps its default startup location.
            if(owner != null) {
                Owner = owner;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            this.driver = driver;
            this.fileName = fileName;

            Title = $"{ driver.DeviceName } Firmware update";
            Loaded += FirmwareUpdateView_LoadedAsync;
            // Removed again in OnClosed, so a closed window no longer reacts to connection
            // changes.
            this.driver.ConnectionChanged += Driver_ConnectionChanged; ;
            log.Info("Firmware update view for device " + driver.DeviceName + " started.");
        }

        protected override void OnClosed(EventArgs e) {
            driver.ConnectionChanged -= Driver_ConnectionChanged;
        }

        private void Driver_ConnectionChanged(object sender, ConnectionEventArgs e) {
            if(!e.IsConnected) {
                // Invoke runs Close on the UI thread, because the driver may raise this event on
                // another thread.
                this.Dispatcher.Invoke(Close);
            }
        }
        private async void FirmwareUpdateView_LoadedAsync(object sender, RoutedEventArgs e) {
            // Loaded can fire more than once in WPF, and unhooking first means a second Loaded
            // cannot start a second update.
            Loaded -= FirmwareUpdateView_LoadedAsync;

            try {
                await StartUpdateAsync();
            }
            catch(CommunicationException ex) {
                // Cancel disconnects the driver mid-transfer, so a communication failure is the
                // expected result of a user abort.
                if(isCanceled) {
                    MessageBoxFactory.ShowWarning("Firmware update aborted by user.", MessageBoxButton.OK);
                    log.Warn("Firmware update aborted by user.", ex);
                }
                else {
                    var message = String.Format("Firmware update failed: {0}", ex.Message);
                    MessageBoxFactory.ShowError(message);
                    log.Warn(message, ex);
                }
            }
        }

        private async Task StartUpdateAsync() {
            log.Info("Firmware updated started...");

            try {
                driver.OnFirmwareUpdateStatus += DriverOnFirmwareUpdateStatus;

                // StartFirmwareUpdate runs on a thread-pool task, which keeps the UI responsive;
                // status events are raised from that thread.
                await Task.Run(() => driver.StartFirmwareUpdate(fileName));
            }
            finally {
                // This runs on success and on failure, so the window closes either way, and any
                // exception still reaches the Loaded handler. The "finished" log is written only
                // on success.
                driver.OnFirmwareUpdateStatus -= DriverOnFirmwareUpdateStatus;

                this.Close();
            }

            log.Info("Firmware updated finished.");
        }

        /// <summary>
        /// BeginInvoke queues updates without blocking the driver thread. A positive ProgressMax
        /// means a countable transfer: for example, max 200 and current 50 show the bar at a
        /// quarter. Otherwise the bar spins and the status code is shown instead.
        /// </summary>
        private void DriverOnFirmwareUpdateStatus(object sender, FirmwareUpdateStatusEventArgs e) {
            this.Dispatcher.BeginInvoke(new Action(() => {
                if(e.ProgressMax > 0) {
                    pbUpdateProgress.IsIndeterminate = false;
                    pbUpdateProgress.Minimum = 0;
                    pbUpdateProgress.Maximum = e.ProgressMax;
                    pbUpdateProgress.Value = e.ProgressCurrent;

                    txtStatus.Text = "Transfering firmware file, please wait...";
                }
                else {
                    pbUpdateProgress.IsIndeterminate = true;
                    txtStatus.Text = String.Format("Code {0}: {1}, please wait...", e.StatusCode, e.Message);
                }
            }));
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnCancel_Click(object sender, RoutedEventArgs e) {
            log.Info("Canceling firmware update due to user interaction...");

            // Must be set before Disconnect, because disconnecting makes the running update throw.
            isCanceled = true;
            try {
                driver.Disconnect();
            }
            catch(Exception ex) {
                log.Error(ex.Message, ex);
            }
            finally {
                // Unsubscribed here so no further status updates are queued for a window that is
                // closing.
                driver.OnFirmwareUpdateStatus -= DriverOnFirmwareUpdateStatus;
                Close();
            }

            log.Info("Firmware update canceled by user.");
        }
    }
}
