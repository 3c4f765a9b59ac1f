using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Device.Driver;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.WRxx;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Common;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.Resources;
using Peldetix.Toolbox.Module.Profile.ViewModel.Extended;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity.Validation;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Data;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    /// <summary>
    /// Viewmodel base for all WrAtos measurement views (online and offline)
    /// </summary>
    public abstract class WrAtosControlBase : ViewModelBase, IDeviceControllerModel, IWrAtosControlBase
    {
        /// <summary>
        /// The empty time const string
        /// </summary>
        protected const string EMPTY_TIME = "OFF";
        /// <summary>
        /// The instance log object
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(WrAtosControlBase));
        /// <summary>
        /// Channel size for internal display
        /// </summary>
        protected int channels;
        /// <summary>
        /// The color generator <see cref="Peldetix.Toolbox.Library.Helpers.RandomPastelColorGenerator"/>
        /// </summary>
        protected readonly RandomPastelColorGenerator colorGenerator;
        /// <summary>
        /// The connection status <see cref="DeviceConnectionStatus"/>
        /// </summary>
        protected DeviceConnectionStatus connectionStatus;
        /// <summary>
        /// The connection type <see cref="ConnectionType"/>
        /// </summary>
        protected ConnectionType connectionType;
        /// <summary>
        /// The current measurement controller <see cref="Common.IMeasurementController"/>
        /// </summary>
        protected readonly IMeasurementController controller;
        /// <summary>
        /// The current measurement object <see cref="WRHeader"/>
        /// </summary>
        protected Library.Data.IIdentDataSource<Database.Entities.WRHeader> currentHeader;
        /// <summary>
        /// The current result from driver device <see cref="WRxxMeasurement"/>
        /// </summary>
        protected WRxxMeasurement currentResult;
        /// <summary>
        /// The current time stopwatch
        /// </summary>
        protected string currentTime;

        /// <summary>
        /// The current demag enable state
        /// </summary>
        protected bool demagActiv;

        /// <summary>
        /// The device application
        /// </summary>
        protected Lazy<IDriver, IDriverMetadata> deviceApplication;
        /// <summary>
        /// The driver instance <see cref="IDriverBase"/>
        /// </summary>
        protected IDriverBase driver;
        /// <summary>
        /// The unique ident number
        /// </summary>
        protected int identNumber;
        /// <summary>
        /// The interval pre trigger time
        /// </summary>
        protected float intervalPreTimerSeconds;
        /// <summary>
        /// The current stopwatch object
        /// </summary>
        protected readonly Stopwatch stopwatch;
        /// <summary>
        /// The measurement time measurement.
        /// </summary>
        protected Timer timer;

        /// <summary>
        /// The current measurement current timer active 
        /// </summary>
        protected bool timerActiv;

        /// <summary>
        /// The result which is valid for storing
        /// </summary>
        protected WRxxMeasurement validResultToStore;

        /// <summary>
        /// The start button text
        /// </summary>
        private string startButtonText;

        /// <summary>
        /// Initializes a new instance of the <see cref="WrAtosControlBase"/> class.
        /// </summary>
        /// <param name="measurementController">The measurement controller <see cref="Common.IMeasurementController"/>.</param>
        protected WrAtosControlBase(IMeasurementController measurementController)
        {
            if (IsInDesignModeStatic)
            {
                return;
            }

            controller = measurementController;
            MessengerInstance = measurementController.ControllerMessenger;
            CurrentTime = EMPTY_TIME;
            stopwatch = new Stopwatch();


            InitializeDataContextObjects();
            InitializeMessenger();
            TapViewSourceCollection = new Dictionary<KeyValuePair<WindingSystem, string>, ICollectionView>();
            colorGenerator = new RandomPastelColorGenerator();

            InitializeControllerEventHandling();
            ShowDialogAtTimerStop = true;
        }

        /// <summary>
        /// Cleans up the view model instance
        /// </summary>
        public override void Cleanup()
        {
            if (controller != null)
            {
                controller.MeasurementStateChanged -= ControllerStateChanged;
                controller.SafeUnsafeChanged -= ControllerStateChanged;
                controller.ModuleControllerInstance.ModuleMessenger.Unregister(this);
            }

            if (ModeTabContext != null)
            {
                ModeTabContext.QualityAssistantChanged -= ModeTabContextQualityAssistantChanged;
                ModeTabContext.Cleanup();
            }

            TempCorrectionModel?.Cleanup();
            base.Cleanup();
        }

        /// <summary>
        /// Gets the auto tap switch context model
        /// </summary>
        public IWrAutoTapSwitchViewModel AutoTapSwitchSettingsModel { get; private set; }

        /// <summary>
        /// Gets the current measurement time as string
        /// </summary>
        public string CurrentTime
        {
            get
            {
                return currentTime;
            }

            private set
            {
                currentTime = value;
                RaisePropertyChanged(nameof(CurrentTime));
            }
        }

        /// <summary>
        /// Gets the demag button context model
        /// </summary>
        public WrDemagButtonViewModel DemagButtonModel { get; protected set; }

        /// <summary>
        /// Gets a command which is responsible to run a demag cycle.
        /// </summary>
        public RelayCommand<object[]> DemagCommand { get; protected set; }

        /// <summary>
        /// Gets the first result measurement display
        /// </summary>
        public IWrResultPanelViewModel FirstDisplayContext { get; protected set; }

        /// <summary>
        /// Gets the fourth result measurement display
        /// </summary>
        public IWrResultPanelViewModel FourthDisplayContext { get; protected set; }

        /// <summary>
        /// Gets the measurement lenght correction context model
        /// </summary>
        public WrLenghtCorrectionViewModel LenghtCorrectionModel { get; protected set; }

        /// <summary>
        /// Gets the measurement controller instance interface <see cref="Common.IMeasurementController"/>
        /// </summary>
        public IMeasurementController MeasurementControllerInstance
        {
            get
            {
                return controller;
            }
        }

        /// <summary>
        /// Gets the mode tab context
        /// </summary>
        public IWrModeViewModel ModeTabContext { get; protected set; }

        /// <summary>
        /// Gets the measurement range tab context
        /// </summary>
        public ObservableDictionary<IDriverBase, IWrRangeViewModel> RangeTabContextCollection { get; private set; }

        /// <summary>
        /// Gets the second reuslt measurement data display
        /// </summary>
        public IWrResultPanelViewModel SecondDisplayContext { get; protected set; }

        /// <summary>
        /// Gets or sets a value indicating whether the timer stop action should ask the use before he stops it.
        /// </summary>
        public bool ShowDialogAtTimerStop { get; set; }

        /// <summary>
        /// Gets or sets the start button text.
        /// </summary>
        public string StartButtonText
        {
            get
            {
                return startButtonText;
            }

            protected set
            {
                startButtonText = value;
                RaisePropertyChanged(nameof(StartButtonText));
            }
        }

        /// <summary>
        /// Gets a command which is responsible for start a measurement
        /// </summary>
        public RelayCommand StartCommand { get; protected set; }

        /// <summary>
        /// Gets a command which is responsible for stop a measurement
        /// </summary>
        public RelayCommand StopCommand { get; protected set; }

        /// <summary>
        /// Gets a command which is responsible for store a measurement
        /// </summary>
        public RelayCommand StoreCommand { get; protected set; }

        /// <summary>
        /// Gets tap view source collection <see cref="System.Windows.Data.CollectionViewSource"/>
        /// </summary>
        public Dictionary<KeyValuePair<WindingSystem, string>, ICollectionView> TapViewSourceCollection { get; private set; }

        /// <summary>
        /// Gets the temperature correction context model
        /// </summary>
        public IWrTempCorrectionViewModel TempCorrectionModel { get; protected set; }

        /// <summary>
        /// Gets the temeprature grid context model
        /// </summary>
        public WrTempGridViewModel TempGridModel { get; protected set; }

        /// <summary>
        /// Gets the third reuslt measurement data display
        /// </summary>
        public IWrResultPanelViewModel ThirdDisplayContext { get; protected set; }

        /// <summary>
        /// Gets or sets a value indicating whether the measurement time measurement is ACTIVE when true; otherwise false.
        /// </summary>
        public bool TimerActive
        {
            get
            {
                return timerActiv;
            }

            set
            {
                timerActiv = value;
                RaisePropertyChanged(nameof(TimerActive));
                if (timerActiv)
                {
                    StartTimerAsync();
                    return;
                }

                StopTimer();
            }
        }

        /// <summary>
        /// Initializes the controller event handling.
        /// </summary>
        private void InitializeControllerEventHandling()
        {
            controller.MeasurementStateChanged += ControllerStateChanged;
            controller.SafeUnsafeChanged += ControllerStateChanged;
        }

        /// <summary>
        /// Handles the DemagResultReceived event from adapter instance <see cref="IWRxxAdapter"/>
        /// </summary>
        /// <param name="sender">The sender adapter <see cref="Device.Driver.WRxx.IWRxxAdapter"/>.</param>
        /// <param name="e">The <see cref="WRxxDemagResultArgs"/> instance containing the event data.</param>
        protected void AdapterDemagResultReceived(object sender, WRxxDemagResultArgs e)
        {

            // The handler detaches itself once the demag cycle has stopped or reported errors, so
            // later events from the adapter are no longer handled by this view model.
            if (!e.IsRunning || e.HasErrors)
            {
                var adapter = (IWRxxAdapter)sender;
                adapter.DemagResultReceived -= AdapterDemagResultReceived;

                // The empty popup is sent first to clear the running progress text, then the final
                // demag result is shown.
                MessengerInstance.Send(PopupMessage.Empty);
                MessengerInstance.Send(new PopupMessage(MessageType.Information, $"Demag {e.DemagResult}"));
                MessengerInstance.Send(new ConsoleMessage(MessageCollection.DemagStop));

                // Security mode is released only after the cycle has ended, and the adapter's
                // current emergency state is passed along.
                controller.SetSecurityMode(false, adapter.IsEmergencyPressed);
                // The demag flag is cleared before the command states are refreshed, so their
                // can-execute checks see the cycle as finished.
                demagActiv = false;
                SetCommandsExecutionState();
            }
            else
            {
                // While the cycle is running, each event only updates the dynamic popup text with
                // status, power state, output voltage and output current, formatted with the
                // invariant culture.
                var message = string.Format(CultureInfo.InvariantCulture, "{0} Ps:{1} Uout={2}V Iout={3}A", e.Status, (e.IsRunning ? "On" : "Off"), e.Ux, e.Ix);
                MessengerInstance.Send(new DynamicPopupTextMessage(message));
            }
        }

        /// <summary>
        /// Builds the device configuration object from current view model values <see cref="Device.Driver.WRxx.WRxxConfiguration"/>
        /// </summary>
        /// <returns> <see cref="Device.Driver.WRxx.WRxxConfiguration"/> object with all required infos for the driver device object</returns>
        protected WRxxConfiguration BuildConfiguration(IDriverBase driver)
        {
            // WRxxConfiguration is filled through ref calls, so each context model writes its own
            // values into the same object in turn.
            var config = new WRxxConfiguration();
            // add important mode anyway
            this.ModeTabContext.WriteConfigurationValues(ref config);

            // With no driver, the first range tab is used. Otherwise the range tab whose key has
            // the same device serial as the driver is used. First throws if the collection is
            // empty or no serial matches.
            if (driver == null)
            {
                this.RangeTabContextCollection.First().Value.WriteConfigurationValues(ref config);
            }
            else
            {
                this.RangeTabContextCollection.First(d => d.Key.DeviceSerial == driver.DeviceSerial).Value.WriteConfigurationValues(ref config);
            }

            // every other value which could theoretically be modified will be build and set here
            WrTempCorrectionViewModel.WriteConfigurationValues(ref config);
            // Temperature and length correction are written after mode and range. If two models
            // write the same field, the later call wins.
            this.LenghtCorrectionModel.WriteConfigurationValues(ref config);

            return config;
        }

        /// <summary>
        /// Set common measurement values which are independent from the MODE
        /// </summary>
        /// <param name="r">The EF database result which will be initialized with the driver result values <see cref="Database.Entities.WRResult"/></param>
        /// <param name="result">The result coming from the driver device <see cref="WRxxMeasurement"/></param>
        protected void CommonResults(WRResult r, WRxxMeasurement result)
        {
            // Date and Guid are assigned twice in this method. The later assignments are the ones
            // that remain when it returns.
            r.Date = DateTime.Now;
            r.Guid = Guid.NewGuid();

            // The result date is taken from the current header, so currentHeader and its Date must
            // be set before this is called. Date.Value throws if the header date is null.
            r.Date = currentHeader.Key.Date.Value;
            r.I = result.ITest;
            r.IRange = currentHeader.Key.IRange;
            r.Temp1 = result.Temperature_1;
            r.Temp2 = result.Temperature_2;
            r.Temp3 = result.Temperature_3;
            // The external temperature comes from the view model, not from the device result.
            r.TempExt = TempCorrectionModel.ExternalTemperature;
            r.WRHeaderId = currentHeader.Key.Id;

            // Guid is assigned again here, so the value kept is the one from this line.
            r.LastChangeTime = DateTime.Now;
            r.Guid = Guid.NewGuid();
        }

        /// <summary>
        /// Compares the device configuration with the device configuration object coming from the driver device
        /// </summary>
        /// <param name="deviceCofiguration">The device cofiguration <see cref="Device.Driver.WRxx.IWRxxConfiguration"/></param>
        /// <param name="currentConfiguration">The current configuration from the driver device <see cref="Device.Driver.WRxx.IWRxxConfiguration"/></param>
        /// <returns>
        ///   <c>true</c> if the values are all equal; otherwise, <c>false</c>.
        /// </returns>
        protected bool ConfigurationsAreEqual(IWRxxConfiguration deviceCofiguration, IWRxxConfiguration currentConfiguration)
        {
            MessengerInstance.Send(new ConsoleMessage(MessageCollection.CheckConfiguration));
            // Both arguments are cast to the concrete WRxxConfiguration type. Passing another
            // IWRxxConfiguration implementation throws InvalidCastException.
            var isEqual = Device.Driver.Helpers.ConfigurationChecker.Equals((WRxxConfiguration)deviceCofiguration, (WRxxConfiguration)currentConfiguration);
            var newLine = Environment.NewLine;
            log.Info($"Comparing configurations.{newLine}Device:{newLine}{deviceCofiguration}{newLine}Local:{newLine}{currentConfiguration}{newLine}Result: {isEqual}");

            // Only a match is reported on the console. A mismatch is only logged, and the caller
            // has to react to the false result.
            if (isEqual)
            {
                MessengerInstance.Send(new ConsoleMessage(MessageCollection.ConfigurationOk));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Controllers the on close tab.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected void ControllerOnCloseTab(object sender, EventArgs e)
        {
            // Automatic USB reconnect is switched off on close, so the driver does not reconnect
            // after the tab is gone.
            if (driver != null)
            {
                driver.USBAutoReconnect = false;
            }

            // Save temp care state
            TempCorrectionModel.SaveSettings();
        }

        /// <summary>
        /// Gets the new header object with all current values from the context models filled. <see cref="WRHeader"/>
        /// </summary>
        /// <returns>A header <see cref="WRHeader"/></returns>
        protected WRHeader GetBaseHeaderObject()
        {
            // IRange is always taken from the first range tab, whichever driver the measurement
            // uses. Throws if there is no range tab.
            return new WRHeader
            {
                TrafoCheckId = controller.CurrentTrafoCheck.Id,
                TrafoCheckDate = controller.CurrentTrafoCheck.Date,
                Date = DateTime.Now,
                TCTEnable = TempCorrectionModel.Activated,
                TCT1Enable = TempCorrectionModel.T1_Activated,
                TCT2Enable = TempCorrectionModel.T2_Activated,
                TCT3Enable = TempCorrectionModel.T3_Activated,
                TCT4Enable = TempCorrectionModel.T4_Activated,
                TCT5Enable = TempCorrectionModel.T5_Activated,
                TCT6Enable = TempCorrectionModel.T6_Activated,
                TCTExtEnable = TempCorrectionModel.Te_Activated,
                IRange = RangeTabContextCollection.First().Value.IRange,
                LCEnabled = LenghtCorrectionModel.Activated,
                LCCCorrectTo = LenghtCorrectionModel.MeasurementUnit,
                LCLenght = LenghtCorrectionModel.LenghtTestObject.ToString(),
                FixIntervalTime = false,
                IntervalCount = ModeTabContext.IntervalCountValue,
                IntervalTime = (int)ModeTabContext.IntervalTimeSelection.Key,
                AutoStopAct = ModeTabContext.IsSingleModeChecked,
                AutoStopRel = (int)ModeTabContext.StopConditionProcSelection.Key,
                AutoStopTime = (int)ModeTabContext.StopConditionTimeSelection.Key,
                Mode = ModeTabContext.DBMode,
                Guid = Guid.NewGuid(),
                LastChangeTime = DateTime.Now
            };
        }

        /// <summary>
        /// Initializes the tap selection sources <see cref=" Library.Data.SelectionDataFactory.GetTapSelectionSources(int)"/>.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected void InitializeSelectionSources()
        {
            // GetTapSelectionSources
            var collection = SelectionDataFactory.GetTapSelectionSources(this.controller.WSSelectionSource.Value);
            // The collection is cleared and rebuilt, not merged, so tap sources from an earlier
            // winding-system selection do not remain.
            this.TapViewSourceCollection.Clear();
            foreach (var item in collection)
            {
                // Each entry is wrapped in the default collection view of its source, so bindings
                // on the same source share one view and its current item.
                TapViewSourceCollection.Add(item.Key, System.Windows.Data.CollectionViewSource.GetDefaultView(item.Value));
            }
        }

        /// <summary>
        /// Resets the display values.
        /// </summary>
        protected void ResetDisplays()
        {
            FirstDisplayContext?.ResetDisplay();

            SecondDisplayContext?.ResetDisplay();

            ThirdDisplayContext?.ResetDisplay();

            FourthDisplayContext?.ResetDisplay();
        }

        /// <summary>
        /// Sends the header ident to the result item header
        /// </summary>
        /// <param name="header">The header <see cref="WRHeader"/></param>
        protected async void SendHeaderIdentAsync(WRHeader header)
        {
            // SendHeaderIdentAsync is async void, so a caller cannot await it, and exceptions
            // other than validation errors go to the synchronization context, not to the caller.
            using (var context = new ToolboxDatabaseEntities())
            {
                try
                {
                    // Change detection is switched off before Add. The header is added directly,
                    // so it is still tracked as Added.
                    context.Configuration.AutoDetectChangesEnabled = false;
                    context.WRHeaders.Add(header);

                    await context.SaveChangesAsync();
                    // The header is reloaded after saving, so values set by the database, such as
                    // the Id, appear on the entity before it is used in the message.
                    await context.Entry(header).ReloadAsync();

                    // Headers are counted per trafo check, including the one just saved. For
                    // example, with two earlier headers the count is 3, so identNumber becomes 3.
                    var headerIdentCount = context.WRHeaders.Count(h => h.TrafoCheckId == controller.CurrentTrafoCheck.Id);

                    if (headerIdentCount > 0)
                    {
                        identNumber = headerIdentCount;
                    }
                    else
                    {
                        // A count of zero only comes up if saving failed. Then the ident continues
                        // from its previous value instead.
                        identNumber++; // Increment ident number
                    }
                }
                catch (DbEntityValidationException e)
                {
                    // A validation error is reported, but the method keeps going and still sends
                    // an update message with the unsaved header.
                    Messenger.Default.Send(new ErrorDialogMessage(e.GetValidationErrorMessage()));
                }
            }

            // The post-increment uses the current identNumber for this header and leaves it one
            // higher afterwards. Each header gets the next color from the fixed list of the color
            // generator.
            var ident = new Library.Data.Identity<int, System.Windows.Media.SolidColorBrush>(identNumber++, this.colorGenerator.GetNextFromFixedColorList());
            currentHeader = new IdentDataSource<Database.Entities.WRHeader>(header, ident);
            var trafoCheck = this.controller.CurrentTrafoCheck;
            var profileId = this.controller.ModuleControllerInstance.CurrentProfile.Id;
            var message = new WrResultUpdateMessage(profileId, trafoCheck, currentHeader);
            // The message goes to the module messenger and to the default messenger, and is sent
            // on the UI thread because the receivers update bound views.
            ExtendedDispatcher.CheckBeginInvokeOnUI(new Action(() =>
                                                                {
                                                                    this.MessengerInstance.Send(message);
                                                                    Messenger.Default.Send(message);
                                                                }));
        }

        /// <summary>
        /// Sends the module and trafo check data as navigation message to the internal module messenger.
        /// </summary>
        protected void SendNavigationMessage()
        {
            // Without a current trafo check there is nothing to navigate to, so no message is
            // sent.
            if (controller.CurrentTrafoCheck != null)
            {
                var currentProfile = controller.ModuleControllerInstance.CurrentProfile;
                var currentTrafoCheck = controller.CurrentTrafoCheck;
                MessengerInstance.Send(new NavigationMessage(
                    this,
                    currentProfile,
                    currentTrafoCheck,
                    NavigationTarget.MeasurementData,
                    NavigationAction.REFRESH_EDITOR_VIEW));
            }
        }

        /// <summary>
        /// Sends the update messages for each result to the internal module messenger
        /// </summary>
        /// <param name="resultList">The result list.<see cref="WRResult"/></param>
        /// <remarks>WR: result list will always contain 1 result. Because TR100I there is 1 and only 1 result</remarks>
        protected void SendUpdateMessages(List<WRResult> resultList)
        {
            var profileId = controller.ModuleControllerInstance.CurrentProfile.Id;
            var check = controller.CurrentTrafoCheck;
            resultList.ForEach(r =>
            {
                // currentHeader must already be set, because each result is tied to its ident and
                // color. r.SetupTap and its WindingSystem must be loaded, or this throws a null
                // reference.
                var resultDataSource = new IdentDataSource<WrResultCalculated>(new WrResultCalculated(r, r.SetupTap, r.SetupTap.WindingSystem.WS), currentHeader.Value);
                var message = new WrResultUpdateMessage(profileId, check, currentHeader, resultDataSource);
                MessengerInstance.Send(message);

                // If the module messenger is the default messenger, the message is not sent a
                // second time.
                if (!Equals(MessengerInstance, Messenger.Default))
                {
                    Messenger.Default.Send(message);
                }
            });
        }

        /// <summary>
        /// Set all channel status if the user has changed the channel status checkbox for each channel.
        /// </summary>
        protected async Task SetAllChannelStatusAsync()
        {
            // Channels are set one after another, not in parallel, so commands go to the device in
            // a fixed order: first, second, third, fourth display.
            if (FirstDisplayContext != null)
            {
                await SetChannelStatusAsync(FirstDisplayContext);
            }

            if (SecondDisplayContext != null)
            {
                await SetChannelStatusAsync(SecondDisplayContext);
            }

            if (ThirdDisplayContext != null)
            {
                await SetChannelStatusAsync(ThirdDisplayContext);
            }

            if (FourthDisplayContext != null)
            {
                await SetChannelStatusAsync(FourthDisplayContext);
            }
        }

        /// <summary>
        /// Sets the channel status for the individual display.
        /// </summary>
        /// <param name="model">The model <see cref="WrResultPanelViewModel"/>.</param>
        protected async Task SetChannelStatusAsync(IWrResultPanelViewModel model)
        {
            // Channel state always follows the checkbox. A checked "off" box sends SetChannelOff,
            // otherwise SetChannelOn is sent, even if the channel is already in that state.
            if (model.IsChannelOff)
            {
                // The driver call runs on a thread-pool thread so a blocking device call does not
                // freeze the UI.
                var result = await Task.Run(() => model.DriverInstance.SetChannelOff((int)model.WrChannel));

                // A false result from the driver is shown to the user as an error popup. It is not
                // thrown as an exception.
                if (!result)
                {
                    MessengerInstance.Send(new PopupMessage(MessageType.Error, $"Failed to set channel {model.WrChannel} status OFF"));
                }
                else
                {
                    log.Info($"Set channel {model.Channel} OFF OK");
                }
            }
            else
            {
                var result = await Task.Run(() => model.DriverInstance.SetChannelOn((int)model.WrChannel));

                if (!result)
                {
                    MessengerInstance.Send(new PopupMessage(MessageType.Error, $"Failed to set channel {model.WrChannel} status ON"));
                }
                else
                {
                    log.Info($"Set channel {model.Channel} ON OK");
                }
            }
        }

        /// <summary>
        /// Sets the commands execution state.
        /// </summary>
        protected void SetCommandsExecutionState()
        {
            // RaiseCanExecuteChanged must run on the UI thread, because command-bound controls
            // update from it. This method can be called from device-event threads.
            ExtendedDispatcher.CheckBeginInvokeOnUI(new Action(() =>
            {
                StartCommand.RaiseCanExecuteChanged();
                StopCommand.RaiseCanExecuteChanged();
                DemagCommand.RaiseCanExecuteChanged();
                StoreCommand.RaiseCanExecuteChanged();
            }));

            // Log for debugging command state
            if (log.IsDebugEnabled)
            {
                // The debug log calls CanExecute directly on the calling thread, so the logged
                // state can come before the UI refresh queued above has run.
                var sb = new StringBuilder();
                sb.AppendLine("Command execution state check");
                sb.AppendLine($"Start command can execute: {StartCommand.CanExecute(null)}");
                sb.AppendLine($"Stop command can execute: {StopCommand.CanExecute(null)}");
                sb.AppendLine($"Demag command can execute: {DemagCommand.CanExecute(null)}");
                sb.AppendLine($"Store command can execute: {StoreCommand.CanExecute(null)}");
                log.Debug(sb.ToString());
            }
        }

        /// <summary>
        /// Determines whether the stop comand can execute
        /// </summary>
        /// <returns><c>true</c> if this instance can execute [stop command can execute]; otherwise <c>false</c>.</returns>
        protected virtual bool StopCommandCanExecute()
        {
            // Stop stays available while the controller is unsafe even when no measurement is
            // running, so the unsafe state can always be ended.
            return controller.IsMeasuring || controller.IsUnsafe;
        }

        /// <summary>
        /// Controllers the state changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ControllerStateChanged(object sender, EventArgs args)
        {
            log.Debug("Controller state changed event.");
            // During an emergency, progress messages and command states are left unchanged.
            if (!controller.IsEmergency)
            {
                if (controller.IsMeasuring || controller.IsUnsafe)
                {
                    log.Debug($"Is measuring: {controller.IsMeasuring} | is unsafe: {controller.IsUnsafe}. Sending START MEASUREMENT STATUS message");
                    Messenger.Default.Send(new StatusProgressMessage(this.controller.MeasurementId)
                    {
                        Action = Library.MVVM.CommonMessages.ShowProgressAction.StartProgress,
                        IsContinuos = true,
                        Text = "MEASUREMENT!"
                    });
                }
                else
                {
                    log.Debug($"Is measuring: {controller.IsMeasuring} | is unsafe: {controller.IsUnsafe}. Sending STOP MEASUREMENT STATUS  message");
                    Messenger.Default.Send(new StatusProgressMessage(this.controller.MeasurementId)
                    {
                        Action = Library.MVVM.CommonMessages.ShowProgressAction.StopProgress,
                    });
                }

                SetCommandsExecutionState();
            }
        }

        /// <summary>
        /// Initializes the data context objects.
        /// </summary>
        private void InitializeDataContextObjects()
        {
            this.RangeTabContextCollection = new ObservableDictionary<Device.Driver.Common.IDriverBase, IWrRangeViewModel>();
            // Sequence mode is rejected before any context model is created, so the constructor
            // fails early for that configuration.
            if (controller.Configuration.Mode == ConfigurationMode.Sequence)
            {
                throw new NotSupportedException("Sequence is yet not supported");
            }

            ModeTabContext = new WrModeViewModel(controller);
            // This subscription is removed in Cleanup. Any new subscriptions added here need a
            // matching removal there.
            ModeTabContext.QualityAssistantChanged += ModeTabContextQualityAssistantChanged;

            this.TempCorrectionModel = new WrTempCorrectionViewModel(this.controller);
            this.RaisePropertyChanged(() => this.TempCorrectionModel);

            this.LenghtCorrectionModel = new WrLenghtCorrectionViewModel();
            this.RaisePropertyChanged(() => this.LenghtCorrectionModel);

            this.TempGridModel = new WrTempGridViewModel(this.controller);
            this.RaisePropertyChanged(() => this.TempGridModel);

            DemagButtonModel = new WrDemagButtonViewModel();
            this.RaisePropertyChanged(() => DemagButtonModel);

            AutoTapSwitchSettingsModel = new WrAutoTapSwitchViewModel();
            this.RaisePropertyChanged(() => this.AutoTapSwitchSettingsModel);
        }

        /// <summary>
        /// Initializes the messenger.
        /// </summary>
        private void InitializeMessenger()
        {
            controller.ModuleControllerInstance.ModuleMessenger.Register<InternalMessage<Actions>>(this, m =>
            {
                if (m.Content == Actions.UpdateTapSettings)
                {
                    // The tap sources are rebuilt first, and then each existing display gets the
                    // new dictionary and refreshes its tap selection.
                    InitializeSelectionSources();

                    if (FirstDisplayContext != null)
                    {
                        FirstDisplayContext.TapViewSourceCollection = TapViewSourceCollection;
                        FirstDisplayContext.UpdateTapsSelectionSource();
                    }

                    if (SecondDisplayContext != null)
                    {
                        SecondDisplayContext.TapViewSourceCollection = TapViewSourceCollection;
                        SecondDisplayContext.UpdateTapsSelectionSource();
                    }

                    if (ThirdDisplayContext != null)
                    {
                        ThirdDisplayContext.TapViewSourceCollection = TapViewSourceCollection;
                        ThirdDisplayContext.UpdateTapsSelectionSource();
                    }

                    if (FourthDisplayContext != null)
                    {
                        FourthDisplayContext.TapViewSourceCollection = TapViewSourceCollection;
                        FourthDisplayContext.UpdateTapsSelectionSource();
                    }
                }
            });
        }

        /// <summary>
        /// Handles the QualityAssistantChanged event of the ModeTabContext control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ModeTabContextQualityAssistantChanged(object sender, EventArgs e)
        {
            if (FirstDisplayContext != null)
            {
                // Each display that exists takes the quality assistant state from the mode tab.
                // Displays created later have to read it themselves.
                FirstDisplayContext.QualityAssistantEnabled = ModeTabContext.IsQualityAssistantEnabled;
            }

            if (SecondDisplayContext != null)
            {
                SecondDisplayContext.QualityAssistantEnabled = ModeTabContext.IsQualityAssistantEnabled;
            }

            if (ThirdDisplayContext != null)
            {
                ThirdDisplayContext.QualityAssistantEnabled = ModeTabContext.IsQualityAssistantEnabled;
            }

            if (FourthDisplayContext != null)
            {
                FourthDisplayContext.QualityAssistantEnabled = ModeTabContext.IsQualityAssistantEnabled;
            }
        }

        /// <summary>
        /// Starts the measurement time measurement.
        /// </summary>
        [SuppressMessage("Microsoft.Mobility", "CA1601:DoNotUseTimersThatPreventPowerStateChanges")]
        private async void StartTimerAsync()
        {
            log.Info("Starting timer...");
            // If a timer exists and the stopwatch is running, the call returns, so a repeated
            // start does not create a second timer.
            if ((timer != null) && stopwatch.IsRunning)
            {
                return;
            }

            try
            {
                if (driver != null)
                {
                    // The device timer is stopped first, off the UI thread, so only the local
                    // stopwatch keeps time.
                    await Task.Run(() => ((IWRxxAdapter)driver).StopTimer());
                }

                // Timer interval is 100 ms. The handler is attached after Start, so a tick can in
                // principle fire before the handler is attached and be missed.
                timer = new Timer(100);
                stopwatch.Start();
                timer.Start();
                timer.Elapsed += Timer_Elapsed;
            }
            catch (Exception ex)
            {
                CurrentTime = EMPTY_TIME;
                timer?.Dispose();
                // StartTimerAsync is async void, so this rethrow goes to the synchronization
                // context, not to the setter of TimerActive.
                throw new Exception(ex.Message, ex);
            }

            log.Info("Timer started OK");
        }

        /// <summary>
        /// Handles the Elapsed event of the Timer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ElapsedEventArgs"/> instance containing the event data.</param>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed runs on a thread-pool thread, and the check skips ticks queued after the
            // stopwatch was stopped.
            if (stopwatch.IsRunning)
            {
                var ts = TimeSpan.FromMilliseconds(stopwatch.ElapsedMilliseconds);
                // Hours are shown only from one hour on. For example, 75 s gives "01:15" and 3725
                // s gives "01:02:05".
                var formatedString = ts.Hours > 0 ? @"{0:00}:{1:00}:{2:00}" : @"{1:00}:{2:00}";
                CurrentTime = string.Format(CultureInfo.CurrentCulture, formatedString, ts.Hours, ts.Minutes, ts.Seconds);
            }
        }

        /// <summary>
        /// Stops the measurement time measurement.
        /// </summary>
        private void StopTimer()
        {
            log.Info("Stopping timer...");
            // While a measurement runs, the timer cannot be stopped. TimerActive is set back to
            // true so the toggle shows the running state again. The setter runs StartTimerAsync
            // again, which returns early because the timer is already running.
            if (controller.IsMeasuring)
            {
                MessengerInstance.Send(new ConsoleMessage(MessageCollection.TimerCannotBeStopped));
                if (!TimerActive)
                {
                    TimerActive = true;
                }
            }
            else
            {
                // Without the dialog, the timer stops right away. With it, the stop waits for the
                // user's answer in the callback.
                if (ShowDialogAtTimerStop)
                {
                    Messenger.Default.Send(new QuestionDialogMessage(StaticUi.STOP_TIMER_QUESTION,
                    r =>
                    {
                        if (r == MessageBoxResult.Yes)
                        {
                            StopTimerAction();
                            return;
                        }
                        // If the user says No, TimerActive is set back to true so the toggle
                        // matches the timer, which is still running.
                        if (!TimerActive)
                        {
                            TimerActive = true;
                        }
                        return;
                    }, MessageBoxButton.YesNo));
                    return;

                }

                StopTimerAction();
            }
        }

        /// <summary>
        /// Stops the timer action.
        /// </summary>
        private void StopTimerAction()
        {
            if (stopwatch.IsRunning)
            {
                stopwatch.Stop();
            }

            // Reset sets the elapsed time to zero, so the next start counts from 00:00.
            stopwatch.Reset();
            CurrentTime = EMPTY_TIME;
            // The timer field must not be null here. It is only set by StartTimerAsync, so this
            // throws if the timer was never started.
            timer.Stop();
            // The handler is removed before Dispose so that a tick still queued cannot update
            // CurrentTime after "OFF" has been set.
            timer.Elapsed -= Timer_Elapsed;
            timer.Dispose();
            log.Info("Timer stopped OK");
        }
    }
}
