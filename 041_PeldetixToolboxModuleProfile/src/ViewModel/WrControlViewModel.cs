/*
 * Runs a winding-resistance device from one profile tab. Messenger messages supply the driver, the
 * USB device, the serial port name and connect or disconnect requests. The driver message must
 * come first, because the other three handlers dereference `driver`. Connecting wires up the
 * driver events and switches channels off. It then builds up to four result panels, maps
 * multiplexers to them and switches relays. The start, stop, store and demag commands drive
 * measurements. Their enablement depends on shared state: the controller's IsConnected,
 * IsMeasuring and IsUnsafe, plus `demagActiv`. Driver result events feed the status text, the
 * panels and the database rows, which are saved through `validResultToStore` and
 * `intervalPreTimerSeconds`.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Peldetix.Device.Driver;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Device.Driver.Scheduling;
using Peldetix.Device.Driver.WRxx;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Common;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Database.Queries;
using Peldetix.Toolbox.Library.Extensions;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.ViewModel.Extended;
using Peldetix.DataAdapter.Format;
using Peldetix.Toolbox.Library.Device;
using Peldetix.Toolbox.Module.Profile.Properties;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    public class WrControlViewModel : WrAtosControlBase
    {
        /// <summary>
        /// Status line formats for the charge, discharge and measuring phases. They are filled with
        /// the actual test current to three decimals under the invariant culture, so 1.5 becomes
        /// "Charge It=1.500 A".
        /// </summary>
        private const string CHARGE = "Charge It={0:0.000} A";
        private const string DISCHARGE = "Discharge It={0:0.000} A";
        private const string MEASURE = "Measuring It={0:0.000} A";
        private static readonly ILog log = LogManager.GetLogger(typeof(WrControlViewModel));

        /// <summary>
        /// Lock shared by Disconnect and Cleanup, so a disconnect and the final driver release
        /// (which disposes and nulls `driver`) cannot interleave.
        /// </summary>
        private readonly object disconnectObject = new object();

        /// <summary>
        /// In designer mode nothing is wired. Otherwise the commands are built before the messenger
        /// registrations, because a connection message can reach Disconnect, which executes
        /// StopCommand. The controller events subscribed here are removed again in Cleanup.
        /// </summary>
        public WrControlViewModel(IMeasurementController measurementController) : base(measurementController)
        {
            if (IsInDesignModeStatic)
                return;

            InitializeCommands();
            InitializeMessenger();
            identNumber = 0;
            SendNavigationMessage();
            controller.CloseTab += ControllerOnCloseTab;
            controller.TrafoCheckChanged += ControllerOnTrafoCheckChanged;
        }

        /// <summary>
        /// Undoes the constructor and the connection wiring in reverse: controller events, each
        /// existing panel's caption subscription and cleanup, the messenger registrations, and then
        /// the driver release under the disconnect lock. The base cleanup runs last.
        /// </summary>
        public override void Cleanup()
        {
            controller.CloseTab -= ControllerOnCloseTab;
            controller.TrafoCheckChanged -= ControllerOnTrafoCheckChanged;
            
            if (FirstDisplayContext != null)
            {
                FirstDisplayContext.CaptionSourceChanged -= DisplayContextOnCaptionSourceChanged;
                FirstDisplayContext.Cleanup();
            }
            if (SecondDisplayContext != null)
            {
                SecondDisplayContext.CaptionSourceChanged -= DisplayContextOnCaptionSourceChanged;
                SecondDisplayContext.Cleanup();
            }
            if (ThirdDisplayContext != null)
            {
                ThirdDisplayContext.CaptionSourceChanged -= DisplayContextOnCaptionSourceChanged;
                ThirdDisplayContext.Cleanup();
            }
            if (FourthDisplayContext != null)
            {
                FourthDisplayContext.CaptionSourceChanged -= DisplayContextOnCaptionSourceChanged;
                FourthDisplayContext.Cleanup();
            }

            // Unregistering before the release keeps further driver or connection messages from
            // reaching an instance whose driver is being disposed.
            MessengerInstance.Unregister(this);
            lock (disconnectObject)
            {
                ReleaseDriver();
            }
            base.Cleanup();
        }

        /// <summary>
        /// A change of the current transformer check only re-sends the navigation message.
        /// </summary>
        private void ControllerOnTrafoCheckChanged(object sender, EventArgs e)
        {
            SendNavigationMessage();
        }

        /// <summary>
        /// Returns false when there is no driver or no license object. When the license is an
        /// ILicenseInfo, both the firmware flag and the RemoteToolbox flag must be true; a null
        /// flag counts as false. A license of any other type passes on being non-null alone.
        /// </summary>
        private bool CheckLicensesForStartExecution()
        {
            bool result = driver?.License != null;
            if (result &&
                driver.License is ILicenseInfo license)
            {
                result &= license.Fimware.HasValue && license.Fimware.Value;
                result &= license.RemoteToolbox.HasValue && license.RemoteToolbox.Value;
            }
            return result;
        }

        /// <summary>
        /// Called from InitializeConnectionAsync on a Connected request. The blocking
        /// driver.Connect runs on the thread pool and is skipped when the chosen link is already
        /// up. After the license check passes, the driver and safe/unsafe events are subscribed and
        /// all three adapter channels are switched off. Then the demag values, the panels, the mux
        /// mapping and the relays are set up, in that order.
        /// </summary>
        private async Task ConnectAsync()
        {
            try
            {
                MessengerInstance.Send(new ConsoleMessage(MessageCollection.Connecting));
                // The controller is marked connected before the link exists. A failure anywhere
                // below reaches the catch block, whose Disconnect resets it to false.
                controller.IsConnected = true;
                switch (connectionType)
                {
                    case ConnectionType.USB:
                        if (!driver.IsUsbConnected)
                        {
                            driver.SetUsbCommunicationMode();
                            await Task.Run(() => driver.Connect());
                        }
                        break;

                    case ConnectionType.Serial:
                        if (!driver.IsSerialConnected)
                        {
                            driver.SetSerialCommunicationMode();
                            await Task.Run(() => driver.Connect());
                        }
                        break;
                }
                // On a failed license check the method disconnects and returns before any event is
                // subscribed. The unsubscribes in Disconnect are then harmless no-ops.
                if (LicenceChecker.Check(controller, driver.License) == false)
                {
                    await Task.Run(Disconnect);
                    return;
                }
                SetCommandsExecutionState();
                driver.OnDeviceMessage += DriverOnDeviceMessage;
                driver.OnSendResult += DriverOnSendResultAsync;
                driver.SwitchedToLocal += DriverSwitchedToLocal;
                // With automatic management and a start delay of 2000, the checker reports safe or
                // unsafe results to SafeUnsafeCheckerOnResultReceived. StartCommandExecutedAsync
                // stops it while a measurement runs.
                driver.SafeUnsafeChecker.AutoManagament = true;
                driver.SafeUnsafeChecker.StartDelay = 2000;
                driver.SafeUnsafeChecker.OnResultReceived += SafeUnsafeCheckerOnResultReceived;
                driver.SafeUnsafeChecker.Start();
                IWRxxAdapter adapter = (IWRxxAdapter)driver;
                // Channel numbers 1 to 3 inclusive are switched off, whatever channel count the
                // adapter reports later.
                for (int iCh = 1; iCh <= 3; iCh++)
                {
                    adapter.SetChannelOff(iCh);
                }
                MessengerInstance.Send(new ConsoleMessage(MessageCollection.ConnectionOk));
                FillButtonDropDownValues();
                // The panels must exist before the mux mapping and the relay switching, because
                // both of those steps only touch panels that are non-null.
                InitializeDataResultDisplayContext();
                await SetChannelMuxConfigurationsAsync();
                UpdateTrafoCheckInfosAsync();
                // Relays are switched only for panels whose channel is on. A missing panel yields
                // null, which never equals false, so it is skipped.
                if (FirstDisplayContext?.IsChannelOff == false)
                    await FirstDisplayContext.SwitchRelaysAsync();
                if (SecondDisplayContext?.IsChannelOff == false)
                    await SecondDisplayContext.SwitchRelaysAsync();
                if (ThirdDisplayContext?.IsChannelOff == false)
                    await ThirdDisplayContext.SwitchRelaysAsync();
                if (FourthDisplayContext?.IsChannelOff == false)
                    await FourthDisplayContext.SwitchRelaysAsync();
            }
            catch (Exception ex)
            {
                // Any failure first disconnects, then logs the error, echoes it to the console and
                // refreshes the demag button. The three device-level exception types become an
                // error popup and end here; every other exception is rethrown with its stack
                // intact.
                await Task.Run(Disconnect);
                log.Error(ex.Message, ex);
                MessengerInstance.Send(new ConsoleMessage(ex.Message));
                ExtendedDispatcher.CheckBeginInvokeOnUI(() => DemagCommand.RaiseCanExecuteChanged());
                if (ex is FirmwareVersionException || ex is CommunicationException || ex is DriverConnectionException)
                    MessengerInstance.Send(new PopupMessage(MessageType.Error, ex.Message));
                else
                    throw;
            }
        }

        /// <summary>
        /// Runs inside the start task. The device info is split on commas: field 0 becomes the
        /// device name and field 2 the serial number, so "A,B,C" yields name A and serial C. At
        /// least three fields are needed, or indexing split[2] throws.
        /// </summary>
        private void CreateHeaderObject()
        {
            WRHeader model = GetBaseHeaderObject();
            string[] split = driver.GetDeviceInfo().Split(',');
            model.DeviceName = split[0];
            model.DeviceSerial = split[2];
            SendHeaderIdentAsync(model);
        }

        /// <summary>
        /// Demag is enabled only with a driver and license, passing license flags, a connected
        /// controller, a safe state, no running measurement and a RemoteToolbox flag that is set.
        /// It reads the controller's IsConnected rather than the driver's link flags.
        /// </summary>
        private bool DemagCommandCanExecute(params object[] args)
        {
            if (driver == null || driver.License == null)
            {
                return false;
            }

            bool result = false;
            if (CheckLicensesForStartExecution())
            {
                result = controller.IsConnected && !controller.IsUnsafe && !controller.IsMeasuring;
                if (driver == null || driver.License == null)
                {
                    result = false;
                }
                else if (driver.License.RemoteToolbox == null || driver.License.RemoteToolbox.Value == false)
                {
                    result = false;
                }

                if (controller.IsMeasuring || controller.IsUnsafe)
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// The handler for DemagResultReceived is attached before the demag starts, so a fast
        /// result is not lost. The security mode, `demagActiv` and the command refresh are all set
        /// before adapter.Demag. This keeps StartCommand disabled while the demag runs. Only
        /// communication and execution errors are caught; this method is async void, so anything
        /// else escapes to the synchronization context.
        /// </summary>
        private async void DemagCommandExecuted(params object[] args)
        {
            var adapter = (IWRxxAdapter) driver;
            // Shared rollback for both caught exception types. It reports the error, detaches the
            // result handler, clears `demagActiv` and leaves security mode.
            Action<Exception> actionOnError = ex =>
            {
                MessengerInstance.Send(new PopupMessage(MessageType.Warning, ex.Message));
                MessengerInstance.Send(new ConsoleMessage(ex.Message));
                adapter.DemagResultReceived -= AdapterDemagResultReceived;
                demagActiv = false;
                controller.SetSecurityMode(false, driver.IsEmergencyPressed);
            };

            try
            {
                adapter.DemagResultReceived += AdapterDemagResultReceived;
                await SetAllChannelStatusAsync();
                MessengerInstance.Send(new PopupMessage(MessageType.DemagProgress, string.Empty));
                var value = DemagButtonModel.SelectedValue;
                // The selected drop-down value is inserted into the start message under the
                // invariant culture.
                string message = string.Format(CultureInfo.InvariantCulture, MessageCollection.DemageStart, value);
                MessengerInstance.Send(new ConsoleMessage(message));
                controller.SetSecurityMode(true, driver.IsEmergencyPressed);
                demagActiv = true;
                SetCommandsExecutionState();
                adapter.Demag(value);
            }
            catch (CommunicationException ex)
            {
                actionOnError.Invoke(ex);
            }
            catch (ExecutionException ex)
            {
                actionOnError.Invoke(ex);
            }
        }

        /// <summary>
        /// Does nothing when there is no driver. Under the lock it first requests a stop of any
        /// running measurement, then disconnects if the driver is connected. The finally block
        /// always unsubscribes the handlers and resets the controller state, even when
        /// driver.Disconnect throws. The command states are refreshed after the lock is released.
        /// </summary>
        private void Disconnect()
        {
            if (driver == null)
            {
                return;
            }
            lock (disconnectObject)
            {
                StopCommand.Execute(null);
                try
                {
                    if (driver.IsConnected)
                    {
                        driver.Disconnect();
                    }
                }
                finally
                {
                    driver.OnSendResult -= DriverOnSendResultAsync;
                    driver.OnDeviceMessage -= DriverOnDeviceMessage;
                    driver.SwitchedToLocal -= DriverSwitchedToLocal;
                    if (driver.SafeUnsafeChecker != null)
                        driver.SafeUnsafeChecker.OnResultReceived -= SafeUnsafeCheckerOnResultReceived;
                    controller.IsConnected = false;
                    controller.SetSecurityMode(false, driver.IsEmergencyPressed);
                    MessengerInstance.Send(new ConsoleMessage(MessageCollection.ConnectionClosed));
                }
            }
            SetCommandsExecutionState();
        }

        /// <summary>
        /// Mirrors the driver's connection state onto the controller, writing only when the two
        /// values differ.
        /// </summary>
        private void driver_ConnectionChanged(object sender, Peldetix.Device.Driver.Common.ConnectionEventArgs e)
        {
            if (controller.IsConnected != e.IsConnected)
                controller.IsConnected = e.IsConnected;
        }

        /// <summary>
        /// Every device message goes to the shared helper. A PreTestOff message also stops the
        /// measurement.
        /// </summary>
        private void DriverOnDeviceMessage(object sender, DeviceMessageEventArgs e)
        {
            Helper.DriverMessageHandler(MessengerInstance, e);
            if (e.MessageType == DeviceMessageType.PreTestOff)
                StopCommand.Execute(null);
        }

        /// <summary>
        /// Ends one measurement. It unsubscribes itself, because StartCommandExecutedAsync
        /// subscribes it anew on each start. It resets the pre-timer offset, posts the console and
        /// selection messages on the UI thread, and clears the security, measuring and status
        /// state. Single mode saves the last Measuring result here; interval mode already saved
        /// results as they arrived. Start's catch blocks also call this method directly as a
        /// rollback.
        /// </summary>
        private async void DriverOnMeasurementOver(object sender, EventArgs e)
        {
            driver.OnMeasurementOver -= DriverOnMeasurementOver;
            intervalPreTimerSeconds = 0;
            ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
            {
                MessengerInstance.Send(new ConsoleMessage(MessageCollection.MeasurementStop));
                MessengerInstance.Send(new WrEnabledSelectionMessage(true));
            });
            controller.SetSecurityMode(false, driver.IsEmergencyPressed);
            controller.IsMeasuring = false;
            controller.ResetStatusText();
            if (ModeTabContext.IsSingleModeChecked)
            {
                await SaveAndSendResultAsync(validResultToStore);
            }

            SetCommandsExecutionState();
        }

        /// <summary>
        /// Handles each intermediate result from the driver. Any status other than Ok puts the
        /// controller into security mode. The status text follows the phase, and only a Measuring
        /// result becomes `validResultToStore`, the value used by Store and the single-mode save.
        /// In interval mode, a result flagged StoreResult bumps the counter and is saved at once.
        /// Every result updates the panel text.
        /// </summary>
        private async void DriverOnSendResultAsync(object sender, MeasurementResultArgs e)
        {
            currentResult = (WRxxMeasurement) e.Result;
            if (currentResult.Status != WRxxMeasurementStatus.Ok)
            {
                controller.SetSecurityMode(true, driver.IsEmergencyPressed);
            }
            CultureInfo culture = CultureInfo.InvariantCulture;
            switch (currentResult.Status)
            {
                case WRxxMeasurementStatus.Launch:
                    controller.SetStatus(string.Format(culture, CHARGE, currentResult.ITestActual));
                    break;

                case WRxxMeasurementStatus.Discharging:
                    controller.SetStatus(string.Format(culture, DISCHARGE, currentResult.ITestActual));
                    break;

                case WRxxMeasurementStatus.Measuring:
                    controller.SetStatus(string.Format(culture, MEASURE, currentResult.ITestActual));
                    validResultToStore = currentResult;
                    break;
            }
    
            if (ModeTabContext.IsIntervalModeChecked && currentResult.StoreResult)
            {
                ModeTabContext.SetResultCounter();
                await SaveAndSendResultAsync(currentResult);
            }
            MeasurementDisplayText(currentResult);
        }

        /// <summary>
        /// When the device switches to local control, the controller is marked disconnected. The
        /// driver itself is not touched.
        /// </summary>
        private void DriverSwitchedToLocal(object sender, EventArgs e)
        {
            if (controller.IsConnected)
                controller.IsConnected = false;
        }

        private void FillButtonDropDownValues()
        {
            // The demag drop-down is filled from the adapter's parameter values on each connect.
            this.DemagButtonModel.FillItemsSource(((IWRxxAdapter) driver).DemagParameterValues);
        }

        private void InitializeCommands()
        {
            StartCommand = new RelayCommand(StartCommandExecutedAsync, MeasurementCommandCanExecute);
            // Store is enabled only while a measurement is running.
            StoreCommand = new RelayCommand(StoreCommandExecutedAsync, () => controller.IsMeasuring);
            DemagCommand = new RelayCommand<object[]>(DemagCommandExecuted, DemagCommandCanExecute);
            StopCommand = new RelayCommand(StopCommandExecuted, StopCommandCanExecute);
        }

        /// <summary>
        /// The message Key is the connection type and the Value is the requested status. A message
        /// repeating the current type and status is ignored while either link is up, so duplicate
        /// requests do not reconnect. Status values other than Connected and Disconnected only
        /// update the stored fields. A driver must already be set.
        /// </summary>
        private async void InitializeConnectionAsync(InternalMessage<KeyValuePair<ConnectionType, DeviceConnectionStatus>> message)
        {
            if (connectionStatus == message.Content.Value &&
                connectionType == message.Content.Key &&
                (driver.IsSerialConnected || driver.IsUsbConnected))
            {
                return;
            }
            connectionType = message.Content.Key;
            connectionStatus = message.Content.Value;
            switch (connectionStatus)
            {
                case DeviceConnectionStatus.Connected:
                    await ConnectAsync();
                break;
                case DeviceConnectionStatus.Disconnected:
                await Task.Run(Disconnect);
                break;
            }
        }

        /// <summary>
        /// The channel count comes from the adapter only in WindingResistance mode. Sequence mode
        /// throws, and any other mode leaves 0, so no panels are created. Panel n is created when
        /// the count is at least n and the panel does not exist yet; 3 channels give panels 1/A,
        /// 2/B and 3/C. Existing panels are kept across reconnects with their caption
        /// subscriptions.
        /// </summary>
        private void InitializeDataResultDisplayContext()
        {
            channels = 0;
            IWRxxAdapter adapter = (IWRxxAdapter)driver;
            switch (controller.Configuration.Mode)
            {
                case ConfigurationMode.WindingResistance:
                    channels = adapter.Channels;
                    break;
                case ConfigurationMode.Sequence:
                    throw new NotSupportedException("Atos not implemented");
            }
            InitializeSelectionSources();
            if (channels > 0 && FirstDisplayContext == null)
            {
                this.FirstDisplayContext = new WrResultPanelViewModel(controller, adapter)
                {
                    TapViewSourceCollection = this.TapViewSourceCollection ,
                    Channel = new KeyValuePair<int, char>(1, 'A'),
                    WrChannel = 1
                };
                this.RaisePropertyChanged(() => this.FirstDisplayContext);
                FirstDisplayContext.CaptionSourceChanged += DisplayContextOnCaptionSourceChanged;
            }
            if (channels > 1 && SecondDisplayContext == null)
            {
                this.SecondDisplayContext = new WrResultPanelViewModel(controller, adapter)
                {
                    TapViewSourceCollection = this.TapViewSourceCollection,
                    Channel = new KeyValuePair<int, char>(2, 'B'),
                    WrChannel = 2
                };
                this.RaisePropertyChanged(() => this.SecondDisplayContext);
                SecondDisplayContext.CaptionSourceChanged += DisplayContextOnCaptionSourceChanged;
            }
            if (channels > 2 && ThirdDisplayContext == null)
            {
                this.ThirdDisplayContext = new WrResultPanelViewModel(controller, adapter)
                {
                    TapViewSourceCollection = this.TapViewSourceCollection,
                    Channel = new KeyValuePair<int, char>(3, 'C'),
                    WrChannel = 3
                };
                this.RaisePropertyChanged(() => this.ThirdDisplayContext);
                ThirdDisplayContext.CaptionSourceChanged += DisplayContextOnCaptionSourceChanged;
            }
            if (channels > 3 && FourthDisplayContext == null)
            {
                this.FourthDisplayContext = new WrResultPanelViewModel(controller, adapter)
                {
                    TapViewSourceCollection = this.TapViewSourceCollection,
                    Channel = new KeyValuePair<int, char>(4, 'D'),
                    WrChannel = 4
                };
                this.RaisePropertyChanged(() => this.FourthDisplayContext);
                FourthDisplayContext.CaptionSourceChanged += DisplayContextOnCaptionSourceChanged;
            }
            // StartCommand depends on the panels, so its enablement is re-queried on the UI
            // thread.
            ExtendedDispatcher.CheckBeginInvokeOnUI(() => StartCommand.RaiseCanExecuteChanged());
        }

        /// <summary>
        /// Caption changes alter the panel-readiness part of MeasurementCommandCanExecute.
        /// </summary>
        private void DisplayContextOnCaptionSourceChanged(object sender, EventArgs e)
        {
            StartCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// One handler per content type. Every plain string message is taken as a serial port name.
        /// </summary>
        private void InitializeMessenger()
        {
            MessengerInstance.Register<InternalMessage<Lazy<IDriver,IDriverMetadata>>>(this, SetDeviceDriverApplication);
            MessengerInstance.Register<InternalMessage<LibUsbDotNet.IUsbDevice>>(this, SetUsbDevice);
            MessengerInstance.Register<InternalMessage<string>>(this, SetSerialChannel);
            MessengerInstance.Register<InternalMessage<KeyValuePair<ConnectionType, DeviceConnectionStatus>>>(this, InitializeConnectionAsync);
        }

        /// <summary>
        /// Start needs a driver, passing license flags, a serial or USB link, a safe state, no
        /// measurement and no demag, plus ready panels. Each existing panel is ANDed in. With no
        /// panels `display` stays false, so Start is disabled. For example, an active first panel
        /// with two captions and an inactive second panel give true.
        /// </summary>
        private bool MeasurementCommandCanExecute()
        {
            bool result = false;
            if (driver != null)
            {
                if (CheckLicensesForStartExecution())
                {
                    bool serial = driver.IsSerialConnected && !controller.IsUnsafe && !controller.IsMeasuring && !demagActiv;
                    bool usb = driver.IsUsbConnected && !controller.IsUnsafe && !controller.IsMeasuring && !demagActiv;
                    bool display = false;
                    if (FirstDisplayContext != null)
                    {
                        // Every existing context must be ready for the result to be true. An
                        // inactive panel counts as ready; an active panel needs at least one
                        // caption item.
                        display = !FirstDisplayContext.IsActivated || FirstDisplayContext.CaptionItemsSource.Count >= 1;
                    }
                    if (SecondDisplayContext != null)
                    {
                        display &= !SecondDisplayContext.IsActivated || SecondDisplayContext.CaptionItemsSource.Count >= 1;
                    }
                    if (ThirdDisplayContext != null)
                    {
                        display &= !ThirdDisplayContext.IsActivated || ThirdDisplayContext.CaptionItemsSource.Count >= 1;
                    }
                    if (FourthDisplayContext != null)
                    {
                        display &= !FourthDisplayContext.IsActivated || FourthDisplayContext.CaptionItemsSource.Count >= 1;
                    }
                    result = (serial || usb) && display;
                }
            }
            return result;
        }

        /// <summary>
        /// Each of the first three activated panels shows its formatted resistance and, with the
        /// quality assistant on, its quality value. Temperatures update on every result.
        /// </summary>
        private void MeasurementDisplayText(WRxxMeasurement result)
        {
            bool checkQA = ModeTabContext.IsQualityAssistantEnabled;
            if (FirstDisplayContext?.IsActivated == true)
            {
                FirstDisplayContext.DisplayText = result.R1_Formatted;
                if(checkQA)
                    FirstDisplayContext.QualityParmeter = result.Quality_1;
            }
            if (SecondDisplayContext?.IsActivated == true)
            {
                SecondDisplayContext.DisplayText = result.R2_Formatted;
                if (checkQA)
                    SecondDisplayContext.QualityParmeter = result.Quality_2;
            }
            if (ThirdDisplayContext?.IsActivated == true)
            {
                ThirdDisplayContext.DisplayText = result.R3_Formatted;
                if (checkQA)
                    ThirdDisplayContext.QualityParmeter = result.Quality_3;
            }
            TempGridModel.Update(result.Temperature_1, result.Temperature_2, result.Temperature_3);
        }

        private void SafeUnsafeCheckerOnResultReceived(object sender, TaskerResultArgs e)
        {
            // A true checker result clears security mode and a false one sets it; the
            // emergency-stop state is passed through.
            controller.SetSecurityMode(!e.Result, driver.IsEmergencyPressed);
        }

        /// <summary>
        /// Runs through TaskHelper with the type and method name, and does nothing for a null
        /// result. The relative time is TimeRel plus the interval offset plus 0.05 s. Formatting
        /// with ".f" then cuts to tenths, so the offset rounds to the nearest tenth: 12.36 s
        /// becomes 12.41 s, shown as "00:00:12.4".
        /// </summary>
        private async Task SaveAndSendResultAsync(WRxxMeasurement result)
        {
            await TaskHelper.RunSimpleTaskAsync(async () =>
            {
                if (result == null)
                    return;
                
                using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities(true))
                {
                    var resultList = new List<WRResult>();
                    var timeSpan = new TimeSpan((long) ((result.TimeRel + intervalPreTimerSeconds + 0.05f) * TimeSpan.TicksPerSecond));
                    string time = timeSpan.ToString("hh':'mm':'ss'.'f", CultureInfo.InvariantCulture);
                    // The result formatter depends on whether the device type is A5W.
                    FormatWR format = FormatWR.FormatWRxx(((IWRxxAdapter) driver).DeviceType == WRDeviceType.A5W);
                    if (FirstDisplayContext?.IsActivated == true && FirstDisplayContext.IsChannelOff == false)
                    {
                        WRResult firstChannelReselt = new WRResult();
                        CommonResults(firstChannelReselt, result);
                        firstChannelReselt.TimeRel = time;
                        firstChannelReselt.SetupTapId = FirstDisplayContext.SetupTapId;
                        firstChannelReselt.Connect = FirstDisplayContext.Title;
                        firstChannelReselt.Phase = FirstDisplayContext.Phase;
                        firstChannelReselt.RPreValue = result.R1_Unformatted;
                        firstChannelReselt.RPre = format.FormatResult(firstChannelReselt.I.Value, firstChannelReselt.RPreValue.Value, firstChannelReselt.IRange.Value);
                        firstChannelReselt.UUChannel = 1;
                        firstChannelReselt.WRHeaderId = currentHeader.Key.Id;
                        firstChannelReselt.CalculateRcorrValue(currentHeader.Key, controller.ModuleControllerInstance.CurrentProfile, 
                            FirstDisplayContext.WindingSystemObject);
                        context.WRResults.Add(firstChannelReselt);
                        resultList.Add(firstChannelReselt);
                    }
                    if (SecondDisplayContext?.IsActivated == true && SecondDisplayContext.IsChannelOff == false)
                    {
                        WRResult secondChannelResult = new WRResult();
                        CommonResults(secondChannelResult, result);
                        secondChannelResult.SetupTapId = SecondDisplayContext.SetupTapId;
                        secondChannelResult.TimeRel = time;
                        secondChannelResult.Connect = SecondDisplayContext.Title;
                        secondChannelResult.Phase = SecondDisplayContext.Phase;
                        secondChannelResult.RPreValue = result.R2_Unformatted;
                        secondChannelResult.RPre = format.FormatResult(secondChannelResult.I.Value,
                            secondChannelResult.RPreValue.Value, secondChannelResult.IRange.Value);
                        secondChannelResult.UUChannel = 2;
                        secondChannelResult.WRHeaderId = currentHeader.Key.Id;
                        secondChannelResult.R = secondChannelResult.RPre;
                        secondChannelResult.CalculateRcorrValue(currentHeader.Key, controller.ModuleControllerInstance.CurrentProfile, 
                            SecondDisplayContext.WindingSystemObject);
                        context.WRResults.Add(secondChannelResult);
                        resultList.Add(secondChannelResult);
                    }
                    if (ThirdDisplayContext?.IsActivated == true && ThirdDisplayContext.IsChannelOff == false)
                    {
                        WRResult secondChannelResult = new WRResult();
                        CommonResults(secondChannelResult, result);
                        secondChannelResult.SetupTapId = ThirdDisplayContext.SetupTapId;
                        secondChannelResult.TimeRel = time;
                        secondChannelResult.Connect = ThirdDisplayContext.Title;
                        secondChannelResult.Phase = ThirdDisplayContext.Phase;
                        secondChannelResult.RPreValue = result.R3_Unformatted;
                        secondChannelResult.RPre = format.FormatResult(secondChannelResult.I.Value,
                            secondChannelResult.RPreValue.Value, secondChannelResult.IRange.Value);
                        secondChannelResult.UUChannel = 3;
                        secondChannelResult.WRHeaderId = currentHeader.Key.Id;
                        secondChannelResult.R = secondChannelResult.RPre;
                        secondChannelResult.CalculateRcorrValue(currentHeader.Key, controller.ModuleControllerInstance.CurrentProfile, 
                            ThirdDisplayContext.WindingSystemObject);
                        context.WRResults.Add(secondChannelResult);
                        resultList.Add(secondChannelResult);
                    }
                    // Validation failures are shown in an error dialog and not rethrown. The
                    // SetupTap load and the update messages below still run; other save errors
                    // propagate to TaskHelper.
                    try
                    {
                        LongTimeoutSaver.Save(context);
                    }
                    catch (DbEntityValidationException ex)
                    {
                        Messenger.Default.Send(new ErrorDialogMessage(Helpers.GetValidationErrorMessage(ex)));
                    }
                    // Each row's SetupTap reference is loaded while the context is still open. The
                    // update messages are then sent on the UI thread before the context is
                    // disposed.
                    resultList.ForEach(r => context.Entry(r).Reference(w => w.SetupTap).Load());
                    await ExtendedDispatcher.RunAsync(() => SendUpdateMessages(resultList));
                }
            }, GetType(), nameof(SaveAndSendResultAsync));
        }

        /// <summary>
        /// The mux infos are read off the UI thread. Each panel gets the one mux whose Channel
        /// equals its channel number, keyed by the mux letter. With no match, SingleOrDefault
        /// returns a default pair whose Key is '\0', and the panel's mux is cleared. More than one
        /// match throws InvalidOperationException.
        /// </summary>
        private async Task SetChannelMuxConfigurationsAsync()
        {
            IDictionary<char, MuxInfo> muxes = await Task.Run(() => ((IWRxxAdapter) driver).GetCompleteMuxInfos());
            if (this.FirstDisplayContext != null)
            {
                var pair = muxes.SingleOrDefault(m => m.Value.Channel == FirstDisplayContext.Channel.Key);
                if (pair.Key != default(char))
                {
                    FirstDisplayContext.Mux = pair.Key.ToString();
                    FirstDisplayContext.MuxInfoObject = pair.Value;
                }
                else
                {
                    FirstDisplayContext.Mux = null;
                    FirstDisplayContext.MuxInfoObject = null;
                }

            }
            if (this.SecondDisplayContext != null)
            {
                var pair = muxes.SingleOrDefault(m => m.Value.Channel == SecondDisplayContext.Channel.Key);
                if (pair.Key != default(char))
                {
                    SecondDisplayContext.Mux = pair.Key.ToString();
                    SecondDisplayContext.MuxInfoObject = pair.Value;
                }
                else
                {
                    SecondDisplayContext.Mux = null;
                    SecondDisplayContext.MuxInfoObject = null;
                }
            }
            if (this.ThirdDisplayContext != null)
            {
                var pair = muxes.SingleOrDefault(m => m.Value.Channel == ThirdDisplayContext.Channel.Key);
                if (pair.Key != default(char))
                {
                    ThirdDisplayContext.Mux = pair.Key.ToString();
                    ThirdDisplayContext.MuxInfoObject = pair.Value;
                }
                else
                {
                    ThirdDisplayContext.Mux = null;
                    ThirdDisplayContext.MuxInfoObject = null;
                }
            }
            if (this.FourthDisplayContext != null)
            {
                var pair = muxes.SingleOrDefault(m => m.Value.Channel == FourthDisplayContext.Channel.Key);
                if (pair.Key != default(char))
                {
                    FourthDisplayContext.Mux = pair.Key.ToString();
                    FourthDisplayContext.MuxInfoObject = pair.Value;
                }
                else
                {
                    FourthDisplayContext.Mux = null;
                    FourthDisplayContext.MuxInfoObject = null;
                }
            }
        }

        private void SetConfiguration()
        {
            IWRxxConfiguration deviceConfiguration = null;
            IWRxxConfiguration currentConfiguration = null;
            // Reads the device configuration and builds the wanted one in parallel. The device is
            // written only when the two differ, which skips redundant writes on repeated starts.
            Parallel.Invoke(()=> deviceConfiguration = driver.GetConfiguration<WRxxConfiguration>(),
                ()=> currentConfiguration = BuildConfiguration(driver));
            if (ConfigurationsAreEqual(deviceConfiguration, currentConfiguration))
                return;
            MessengerInstance.Send(new ConsoleMessage(MessageCollection.SetConfiguration));
            driver.SetConfiguration<WRxxConfiguration>((WRxxConfiguration)currentConfiguration);
            MessengerInstance.Send(new ConsoleMessage(MessageCollection.SetConfigurationOk));
        }

        /// <summary>
        /// Ignores a null driver or the one already in use. The old driver is released first, so
        /// its handlers and range model are detached. The new range view model is stored under the
        /// driver as its key; ReleaseDriver looks it up by the same key.
        /// </summary>
        private void SetDeviceDriverApplication(InternalMessage<Lazy<IDriver, IDriverMetadata>> message)
        {
            if (deviceApplication == message.Content || message.Content == null)
            {
                return;
            }
            ReleaseDriver();
            deviceApplication = message.Content;
            driver = deviceApplication.Value.DeviceControlDriver;
            driver.ConnectionChanged += driver_ConnectionChanged;
            var wrRangeViewModel = new WrRangeViewModel();
            RangeTabContextCollection.Add(driver, wrRangeViewModel);
            wrRangeViewModel.Initialize((IWRxxAdapter)driver);
            wrRangeViewModel.SelectionChanged += WrRangeModelOnSelectionChanged;
        }

        private void WrRangeModelOnSelectionChanged(object sender, EventArgs e)
        {
            // The start button text follows the header of the selected range.
            if (sender is WrRangeViewModel model)
            {
                StartButtonText = model.HeaderContent;
            }
        }

        /// <summary>
        /// Detaches every handler this class may have attached to the driver; removing a handler
        /// that was never added does nothing. It then cleans up the range model stored for the
        /// driver, and disposes and clears `driver`. Later calls return early until a new driver
        /// arrives.
        /// </summary>
        private void ReleaseDriver()
        {
            if (driver == null)
                return;
            driver.ConnectionChanged -= driver_ConnectionChanged;
            driver.OnDeviceMessage -= DriverOnDeviceMessage;
            driver.OnSendResult -= DriverOnSendResultAsync;
            driver.SwitchedToLocal -= DriverSwitchedToLocal;
            driver.OnMeasurementOver -= DriverOnMeasurementOver;
            ((IWRxxAdapter) driver).DemagResultReceived -= AdapterDemagResultReceived;
            if (driver.SafeUnsafeChecker != null)
                driver.SafeUnsafeChecker.OnResultReceived -= SafeUnsafeCheckerOnResultReceived;
            if (RangeTabContextCollection.TryGetValue(driver, out IWrRangeViewModel wrRangeModel))
            {
                wrRangeModel.SelectionChanged -= WrRangeModelOnSelectionChanged;
                wrRangeModel.Cleanup();
            }

            driver.Dispose();
            driver = null;
        }

        /// <summary>
        /// A name equal to the current port is ignored, and only names containing "COM" are
        /// applied. A driver must already be set.
        /// </summary>
        private void SetSerialChannel(InternalMessage<string> message)
        {
            if (driver.SerialPortName == message.Content)
                return;
            if (message.Content.Contains("COM"))
                driver.SerialPortName = message.Content;
        }
        /// <summary>
        /// An open USB device is closed before it is handed over. It is assigned only when the
        /// driver has none, so later devices are ignored while one is set.
        /// </summary>
        private void SetUsbDevice(InternalMessage<LibUsbDotNet.IUsbDevice> message)
        {
            if (message.Content.IsOpen)
            {
                message.Content.Close();
            }
            if (driver.UsbDevice == null)
            {
                driver.UsbDevice = message.Content;
            }
        }

        /// <summary>
        /// In interval mode with a running timer, the stopwatch time becomes an offset in seconds
        /// added to the saved result times; 2500 ms gives 2.5. MeasurementOver is subscribed before
        /// the start so the end cannot be missed. The safe/unsafe checker is stopped so it cannot
        /// change the security mode during the run. The device work runs on the thread pool, where
        /// blocking on the channel-status task with Wait only holds that worker.
        /// </summary>
        private async void StartCommandExecutedAsync()
        {
            if (ModeTabContext.IsIntervalModeChecked && TimerActive)
            {
                intervalPreTimerSeconds = stopwatch.ElapsedMilliseconds * 0.001f;
            }
            else
            {
                intervalPreTimerSeconds = 0;
            }
            this.ResetDisplays();
            // Clearing the pending result also makes the rollback's single-mode save a no-op,
            // because SaveAndSendResultAsync returns on null.
            validResultToStore = null;
            try
            {
                
                driver.OnMeasurementOver += DriverOnMeasurementOver;
                driver.SafeUnsafeChecker.Stop();
                controller.IsMeasuring = true;
                controller.SetSecurityMode(true, driver.IsEmergencyPressed);
                controller.SetStatus(MessageCollection.Measuring);
                await Task.Run(()=>
                {
                    TempGridModel.Reset();
                    CreateHeaderObject();
                    SetConfiguration();
                    SetAllChannelStatusAsync().Wait();
                    MessengerInstance.Send(new ConsoleMessage(MessageCollection.MeasurementStart));
                    driver.StartMeasure<WRxxMeasurementMode>(WRxxMeasurementMode.SendResult, IntermediateResultDisplay.Show);
                });
                SetCommandsExecutionState();
                MessengerInstance.Send(new WrEnabledSelectionMessage(false));
             }
            catch (DeviceLockedException ex)
            {
                // A locked device rolls back the measuring state and is reported. Any other
                // exception also rolls back, then is wrapped and rethrown; since the method is
                // async void, it goes to the synchronization context.
                DriverOnMeasurementOver(this, EventArgs.Empty);
                Messenger.Default.Send(new ErrorDialogMessage(ex.Message));
                MessengerInstance.Send(new ConsoleMessage(ex.Message));
            }
            catch (Exception ex)
            {
                DriverOnMeasurementOver(this, EventArgs.Empty);
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Resets the interval offset and asks the driver to stop. A missing driver is tolerated,
        /// and the end of the run then arrives through DriverOnMeasurementOver.
        /// </summary>
        private void StopCommandExecuted()
        {
            intervalPreTimerSeconds = 0;
            driver?.StopMeasure();
        }

        /// <summary>
        /// Saves the last Measuring result. If there is none, a console message goes through the
        /// module messenger.
        /// </summary>
        private async void StoreCommandExecutedAsync()
        {
            if (validResultToStore != null)
            {
                await SaveAndSendResultAsync(validResultToStore);
            }
            else
            {
                controller.ModuleControllerInstance.ModuleMessenger.Send(
                    new ConsoleMessage(MessageCollection.StoreResultInvalidArgument));
            }
        }

        /// <summary>
        /// Called without await from ConnectAsync. It acts only when a link is up and the device
        /// info has at least three comma-separated fields. It then loads the current transformer
        /// check and its WRHeaders collection in a short-lived database context.
        /// </summary>
        private async void UpdateTrafoCheckInfosAsync()
        {
            if (driver.IsSerialConnected || driver.IsUsbConnected == true)
            {
                string[] split = driver.GetDeviceInfo().Split(',');
                if (split.Length < 3)
                    return;
                using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities())
                {
                    int id = controller.CurrentTrafoCheck.Id;
                    TrafoCheck checkModel = await context.TrafoChecks.FindAsync(id);
                    await context.Entry(checkModel).Collection(t => t.WRHeaders).LoadAsync();
                }
            }
        }
    }
}
