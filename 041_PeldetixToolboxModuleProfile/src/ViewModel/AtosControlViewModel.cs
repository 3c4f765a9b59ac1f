/*
 * Runs a group of measurement drivers as one combined device and feeds their results to up to four
 * channel panels. The constructor starts an async path that loads the master device record, builds
 * drivers for its members (turn-ratio members are handed to a separate slave view via the module
 * messenger), connects them in parallel, checks licences and creates panels A to D. Start pushes a
 * configuration to each driver, tells the shared measurement handler which WR channels are active
 * and starts it. From then on, handler events drive status text, panel updates, database saves and
 * the stop path.
 */
#region Imports

using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using LibUsbDotNet;
using Peldetix.DataAdapter.Format;
using Peldetix.Device.Driver;
using Peldetix.Device.Driver.Atos;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.Helpers;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Device.Driver.Scheduling;
using Peldetix.Device.Driver.WRxx;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Common;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library;
using Peldetix.Toolbox.Library.Common;
using Peldetix.Toolbox.Library.Device;
using Peldetix.Toolbox.Library.Device.Atos;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.Resources;
using Peldetix.Toolbox.Module.Profile.View;
using Peldetix.Toolbox.Module.Profile.ViewModel.Extended;
#endregion

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    public class AtosControlViewModel : WrAtosControlBase, IAtosControlViewModel
    {
        /// <summary>
        /// Lock held by Disconnect and by Cleanup around ReleaseDrivers, so drivers are not
        /// disposed and removed while a disconnect pass is still looping over them.
        /// </summary>
        private readonly object disconnectObject = new object();

        /// <summary>
        /// One log4net logger for every instance of this view model.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(
            typeof(AtosControlViewModel));

        /// <summary>
        /// Created once in InitalizeAtosMeasurementHandler. DataReceived and Message stay attached
        /// for the object's lifetime, while PoolResult and OnMeasurementOver are attached on each
        /// start and detached when the measurement ends.
        /// </summary>
        private IAtosMeasurement atosMeasurementHandler;
        /// <summary>
        /// Messenger taken from the controller configuration and shared with slave view models; the
        /// messages exchanged on it are told apart by fixed notification strings.
        /// </summary>
        private IMessenger atosMessenger;
        /// <summary>
        /// Backing field for DoSequentialMeasurementStart; StartCommandExecutedAsync passes its
        /// negation as the first argument of StartMeasurementAsync.
        /// </summary>
        private bool doSequentialMeasurementStart;
        /// <summary>
        /// One entry per non-turn-ratio member, added by InitializeDevice during the first connect.
        /// ReleaseDrivers nulls each entry's Driver and clears the list.
        /// </summary>
        private readonly List<DriverInformationCombo> driverCollection;
        /// <summary>
        /// Set only by a completed IntializeDriverCollectionAsync; OnConnectionStatusMessageAsync
        /// reconnects only when this is true.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// Panels in creation order A, B, C, D, skipping letters that have no channel
        /// configuration.
        /// </summary>
        private readonly List<IWrResultPanelViewModel> resultViewModelCollection;

        /// <summary>
        /// Last status text per driver. InitializeStatusTextCollection replaces the whole
        /// dictionary with "-" for every current driver, and BuildAndSendStatusText requires each
        /// reporting driver to already have a key here.
        /// </summary>
        private Dictionary<DriverInformationCombo, string> statusTextCollection;

        /// <summary>
        /// Construction order matters: the shared messenger must be set before ModeControl is built
        /// with it. The measurement handler and commands must exist before
        /// InitializeAtosSystemAsync starts connecting, because the connect path raises
        /// DemagCommand state and relies on the handler.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public AtosControlViewModel(IMeasurementController measurementController)
            : base(measurementController)
        {
            // In the designer everything below is skipped, so the collections stay null;
            // DemagCommandCanExecute and MeasurementCommandCanExecute test driverCollection for
            // null.
            if (IsInDesignModeStatic)
                return;

            InitalizeAtosMessengers();
            driverCollection = new List<DriverInformationCombo>();
            ModeControl = new AtosModeControlModel(atosMessenger);
            resultViewModelCollection = new List<IWrResultPanelViewModel>();
            statusTextCollection = new Dictionary<DriverInformationCombo, string>();

            InitalizeAtosMeasurementHandler();
            InitializeCommands();

            identNumber = 0;

            SendNavigationMessage();

            // Both handlers are attached to the same event. ControllerOnCloseTabLocal removes
            // both, so after the first close neither runs again.
            controller.CloseTab += ControllerOnCloseTab;
            controller.CloseTab += ControllerOnCloseTabLocal;
            controller.TrafoCheckChanged += ControllerOnTrafoCheckChanged;
            // OnConnectionStatusMessageAsync is async void, so the messenger only starts it and
            // does not wait for a reconnect or disconnect to finish.
            MessengerInstance.Register<InternalMessage<KeyValuePair<ConnectionType, DeviceConnectionStatus>>>(this,
                m => { OnConnectionStatusMessageAsync(m); });

            // Not awaited: the constructor returns while the database lookup and the connection
            // are still in progress.
            InitializeAtosSystemAsync();

            // Defaults to WR mode and sequential start; the sequential flag is inverted when the
            // measurement is actually started.
            ModeControl.IsWrMode = true;
            DoSequentialMeasurementStart = true;
        }

        /// <summary>
        /// Detaches every handler this instance attached to the controller, the measurement handler
        /// and the four panels, and cleans up the panels and mode control. It then unregisters from
        /// both messengers and releases all drivers under disconnectObject before the base cleanup
        /// runs.
        /// </summary>
        public override void Cleanup()
        {
            if (controller != null)
            {
                controller.CloseTab -= ControllerOnCloseTab;
                controller.CloseTab -= ControllerOnCloseTabLocal;
                controller.TrafoCheckChanged -= ControllerOnTrafoCheckChanged;
            }

            if (atosMeasurementHandler != null)
            {
                atosMeasurementHandler.PoolResult -= atosMeasurementHandler_PoolResult;
                atosMeasurementHandler.OnMeasurementOver -= OnAtosMeasurementHandlerMeasurementOver;
                atosMeasurementHandler.DataReceived -= AtosMeasurementHandlerOnDataReceived;
                atosMeasurementHandler.Message -= AtosMeasurementHandlerOnMessage;
            }

            if (FirstDisplayContext != null)
            {
                FirstDisplayContext.PropertyChanged -= DisplayContextPropertyChanged;
                FirstDisplayContext.CaptionSourceChanged -= DisplayContextOnCaptionSourceChanged;
                FirstDisplayContext.Cleanup();
            }

            if (SecondDisplayContext != null)
            {
                SecondDisplayContext.PropertyChanged -= DisplayContextPropertyChanged;
                SecondDisplayContext.CaptionSourceChanged -= DisplayContextOnCaptionSourceChanged;
                SecondDisplayContext.Cleanup();
            }

            if (ThirdDisplayContext != null)
            {
                ThirdDisplayContext.PropertyChanged -= DisplayContextPropertyChanged;
                ThirdDisplayContext.CaptionSourceChanged -= DisplayContextOnCaptionSourceChanged;
                ThirdDisplayContext.Cleanup();
            }

            if (FourthDisplayContext != null)
            {
                FourthDisplayContext.PropertyChanged -= DisplayContextPropertyChanged;
                FourthDisplayContext.CaptionSourceChanged -= DisplayContextOnCaptionSourceChanged;
                FourthDisplayContext.Cleanup();
            }

            // ModeControl is null only when the constructor stopped early in design mode.
            ModeControl?.Cleanup();


            MessengerInstance.Unregister(this);
            atosMessenger.Unregister(this);

            // Same lock as Disconnect, so disposal cannot interleave with a running disconnect
            // loop.
            lock (disconnectObject)
            {
                ReleaseDrivers();
            }

            base.Cleanup();
        }

        /// <summary>
        /// Re-sends the base navigation message each time the controller's TrafoCheck selection
        /// changes.
        /// </summary>
        private void ControllerOnTrafoCheckChanged(object sender, EventArgs e)
        {
            SendNavigationMessage();
        }

        #region IAtosControlViewModel

        /// <summary>
        /// Raised only by ConnectAsync, after the panels, demag dropdown values and mux
        /// configurations are in place.
        /// </summary>
        public event EventHandler AtosConnected;

        /// <summary>
        /// Loaded in InitializeAtosSystemAsync together with its members, their devices and
        /// temperature sensor configs, its channel configs with devices, and its IO config. It
        /// stays null in unit tests.
        /// </summary>
        public AtosDevice AtosMasterDevice { get; private set; }

        public bool IsAtosDevice => true;

        /// <summary>
        /// Raises change notification on every set, even when the value is unchanged.
        /// </summary>
        public bool DoSequentialMeasurementStart
        {
            get => doSequentialMeasurementStart;
            set
            {
                doSequentialMeasurementStart = value;
                RaisePropertyChanged("DoSequentialMeasurementStart");
            }
        }

        /// <summary>
        /// Returns this same instance through the base interface.
        /// </summary>
        public IWrAtosControlBase Base => this;

        public IAtosModeControlModel ModeControl { get; private set; }

        /// <summary>
        /// Builds a new read-only wrapper on each read. The wrapper is a view over the live list,
        /// so it reflects panels added later rather than being a snapshot.
        /// </summary>
        public ReadOnlyCollection<IWrResultPanelViewModel> ResultPanelModelCollection =>
            new ReadOnlyCollection<IWrResultPanelViewModel>(resultViewModelCollection);

        /// <summary>
        /// A driver whose Sequence licence has no value counts as unlicensed. With an empty driver
        /// list, All returns true.
        /// </summary>
        public bool SequenceLicenceOk => driverCollection.All(
            d => d.Driver.License.Sequence.HasValue && d.Driver.License.Sequence.Value);

        /// <summary>
        /// Assigned only from a notification on the shared messenger in
        /// AddTurnRatioModelObjectAsAtosSlave.
        /// </summary>
        public ITrControlViewModel TurnRatioSlave { get; private set; }

        #endregion

        #region Messaging & Event Handler

        /// <summary>
        /// Only a message carrying the one fixed notification string is accepted. Other
        /// TrControlViewModel messages on the shared messenger leave TurnRatioSlave unchanged.
        /// </summary>
        private void AddTurnRatioModelObjectAsAtosSlave(
            NotificationMessage<TrControlViewModel> message)
        {
            if (message.Notification == "{A97CD6FA-B027-4421-8D42-185C50A9DA2C}")
                TurnRatioSlave = message.Content;
        }

        /// <summary>
        /// Detaches the per-start handler events first, so further pool or end events are not
        /// received until the next start reattaches them. It then stops and runs the common
        /// end-of-measurement path.
        /// </summary>
        private void OnAtosMeasurementHandlerMeasurementOver(object sender, EventArgs e)
        {
            atosMeasurementHandler.PoolResult -= atosMeasurementHandler_PoolResult;
            atosMeasurementHandler.OnMeasurementOver -= OnAtosMeasurementHandlerMeasurementOver;

            StopCommand.Execute(null);
            DriverOnMeasurementOver(this, EventArgs.Empty);
        }

        /// <summary>
        /// Marshals to the UI thread, bumps the result counter and saves the last measurement of
        /// each active panel as a non-store save.
        /// </summary>
        private void atosMeasurementHandler_PoolResult(object sender, EventArgs e)
        {
            ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
            {
                ModeTabContext.SetResultCounter();
                HandleSaveResultsAsync(false);
            });
        }

        /// <summary>
        /// Runs only when a turn-ratio slave has registered. It waits one second before each of the
        /// two notifications it sends to the slaves on the shared messenger.
        /// </summary>
        private async void AtosSlavesGuiInitalizationAsync()
        {
            if (TurnRatioSlave == null)
                return;

            await Task.Delay(1000);
            atosMessenger.Send(new NotificationMessage(this,
                "{1AAF2ABE-CA2A-4DD2-B4AA-B4400835AED1}"));

            await Task.Delay(1000);
            atosMessenger.Send(new NotificationMessage(this,
                "{AD3393FE-BA17-40C2-8B1A-35BF5B84929C}"));
        }

        /// <summary>
        /// Example: with devices named D1 and D2 and D1 reporting "Chg. It=0.500 A", the dictionary
        /// becomes {D1: that text, D2: "-"}, and the status line is "[D1]Chg. It=0.500 A" followed
        /// by "[D2]-", one per line. Single throws if the driver has no key or matches more than
        /// one.
        /// </summary>
        private void BuildAndSendStatusText(IWRxxAdapter driver, string text)
        {
            // Null or empty text, as produced for status V0 or any unlisted status, leaves the
            // previous status text untouched.
            if (string.IsNullOrEmpty(text))
                return;

            StringBuilder statusText = new StringBuilder();
            // The lock is taken on the dictionary's ICollection.SyncRoot. The string is built
            // inside the lock but sent outside it.
            lock (((ICollection)statusTextCollection).SyncRoot)
            {
                DriverInformationCombo key = statusTextCollection.Single(
                    k => k.Key.Driver.Equals(driver)).Key;

                statusTextCollection[key] = text;

                foreach (KeyValuePair<DriverInformationCombo, string> item in statusTextCollection)
                    statusText.AppendLine(string.Format(CultureInfo.InvariantCulture, "[{0}]{1}",
                        item.Key.DbMember.Device.Name, item.Value));
            }

            controller.SetStatus(statusText.ToString());
        }

        /// <summary>
        /// Works in two phases. First, every driver must have a value for the Atos, RemoteToolbox
        /// and Fimware licences. Then every one of those values must be true. Example: one driver
        /// with Fimware null fails in phase one. An empty driver list passes both phases, because
        /// All on an empty list is true.
        /// </summary>
        private bool CheckLicensesForStartExecution()
        {
            bool hasLicence = driverCollection.All(d => d.Driver.License.Atos.HasValue);

            if (hasLicence)
                hasLicence = driverCollection.All(d => d.Driver.License.RemoteToolbox.HasValue);

            if (hasLicence)
                hasLicence = driverCollection.All(d => d.Driver.License.Fimware.HasValue);

            bool flag = false;

            if (hasLicence)
            {
                flag = driverCollection.All(d => d.Driver.License.Atos == true);

                if (flag)
                    flag = driverCollection.All(d => d.Driver.License.RemoteToolbox == true);

                if (flag)
                    flag = driverCollection.All(d => d.Driver.License.Fimware == true);
            }

            return hasLicence && flag;
        }

        /// <summary>
        /// When no TrafoCheck is selected yet, it blocks a thread-pool thread until
        /// TrafoCheckChanged fires once, with no timeout. When one is already selected, it returns
        /// at once. The temporary handler is removed in finally even if waiting throws.
        /// </summary>
        private async Task CheckTrafoCheckAsync()
        {
            if (controller.CurrentTrafoCheck == null)
                await Task.Run(() =>
                {
                    using (var autoreset = new AutoResetEvent(false))
                    {
                        EventHandler trafoCheckChangedHandler = (s, e) => { autoreset.Set(); };

                        try
                        {
                            controller.TrafoCheckChanged += trafoCheckChangedHandler;

                            autoreset.WaitOne();
                        }
                        finally
                        {
                            controller.TrafoCheckChanged -= trafoCheckChangedHandler;
                        }
                    }
                });
        }

        /// <summary>
        /// Connects all drivers, checks licences and builds the panels. Exceptions are routed by
        /// type: NullReferenceException is only logged. Any other exception first disconnects, then
        /// shows device errors as popups, ends quietly for ToolboxException, and rethrows the rest
        /// to the awaiting caller.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private async Task ConnectAsync()
        {
            try
            {
                MessengerInstance.Send(new ConsoleMessage(MessageCollection.Connecting));

                InitializeSelectionSources();

                // The driver list is built only on the first connect; later reconnects reuse the
                // existing drivers. If members are busy or a turn-ratio member fails its check,
                // the method returns here without connecting.
                if (driverCollection.Count < 1)
                {
                    initialized = await IntializeDriverCollectionAsync();

                    if (!initialized)
                        return;
                }

                if (driverCollection.Count > 0)
                {
                    // Connects the drivers in parallel. Failures are queued per worker. Stop only
                    // prevents new iterations, so drivers already in progress still finish
                    // connecting.
                    ConcurrentQueue<Exception> exceptions = new ConcurrentQueue<Exception>();

                    await
                        Task.Run(
                            () =>
                                Parallel.ForEach(driverCollection, (d, s) =>
                                {
                                    try
                                    {
                                        d.Driver.Connect();
                                        d.Driver.OnDeviceMessage += DriverOnDeviceMessage;
                                        d.Driver.SwitchedToLocal += DriverSwitchedToLocal;
                                        // Puts the safety checker under automatic management with
                                        // a start delay of 2000, subscribes to its results and
                                        // starts it. StopSafeUnsafeChekers and
                                        // DriverOnMeasurementOver later stop and restart it around
                                        // measurements.
                                        d.Driver.SafeUnsafeChecker.AutoManagament = true;
                                        d.Driver.SafeUnsafeChecker.StartDelay = 2000;
                                        d.Driver.SafeUnsafeChecker.OnResultReceived += SafeUnsafeChecker_OnResultReceived;
                                        d.Driver.SafeUnsafeChecker.Start();

                                        // Calls SetChannelOff for channels 1, 2 and 3 on each
                                        // adapter after connecting.
                                        for (int c = 1; c <= 3; c++)
                                            ((IWRxxAdapter)d.Driver).SetChannelOff(c);
                                    }
                                    catch (Exception ex)
                                    {
                                        exceptions.Enqueue(ex);
                                        s.Stop();
                                    }
                                }));

                    // Any queued failure becomes an AggregateException, which the outer catch
                    // handles after disconnecting.
                    if (exceptions.Count > 0)
                        throw new AggregateException(exceptions);

                    List<ILicenseInfo> licenseList = driverCollection.Select(d => d.Driver.License).ToList();

                    // On a failed licence check, the drivers are disconnected on a thread-pool
                    // thread and the method returns without marking the device connected.
                    if (!LicenceChecker.CheckAtos(controller, new Collection<ILicenseInfo>(licenseList)))
                    {
                        await Task.Run(() => Disconnect());
                        return;
                    }


                    SetCommandsExecutionState();
                    controller.IsConnected = true;

                    MessengerInstance.Send(new ConsoleMessage(MessageCollection.ConnectionOk));

                    // Panels are built only after connection and licence checks pass. On a false
                    // result everything is disconnected again, and AtosConnected is not raised.
                    bool intializeResult = InitializeDataResultDisplayContext();

                    if (intializeResult)
                    {
                        FillButtonDropDownValues();
                        // Reads mux info from every driver in parallel. A failure there throws an
                        // AggregateException into the outer catch after IsConnected was already
                        // set true; that catch then disconnects.
                        SetChannelMuxConfigurations();

                        EventHandler handler = AtosConnected;
                        handler?.Invoke(this, EventArgs.Empty);
                    }
                    else
                        await Task.Run(() => Disconnect());
                }
                else
                {
                    // Reached when driver initialization succeeded but no driver was added, for
                    // example when every member is a turn-ratio device or no USB device with the
                    // member's serial was found.
                    MessengerInstance.Send(new PopupMessage(MessageType.Warning,
                        MessageCollection.AbortingAtosConnection));
                    MessengerInstance.Send(new ConsoleMessage(
                        MessageCollection.AbortingAtosConnection));
                }
            }
            catch (NullReferenceException e)
            {
                // Logged at warning level only; drivers are not disconnected on this path.
                log.Warn(e.Message, e);
            }
            catch (Exception ex)
            {
                // Disconnects before reporting, so the command states refreshed afterwards reflect
                // the disconnected devices.
                await Task.Run(() => Disconnect());

                log.Error(ex.Message, ex);
                MessengerInstance.Send(new ConsoleMessage(ex.Message));
                DemagCommand.RaiseCanExecuteChanged();

                // Inner exceptions are checked in order. The first firmware, communication or
                // driver-connection error shows a popup and ends the method. Others are collected
                // and rethrown once two have gathered. Example: [IOException,
                // CommunicationException] shows the second one's popup; [IOException,
                // InvalidOperationException] rethrows both.
                if (ex is AggregateException)
                {
                    AggregateException aggregateException = ex as AggregateException;

                    var restEx = new List<Exception>();

                    foreach (Exception exception in aggregateException.InnerExceptions)
                    {
                        if (exception is FirmwareVersionException
                            || exception is CommunicationException
                            || exception is DriverConnectionException)
                        {
                            MessengerInstance.Send(new PopupMessage(MessageType.Error, exception.Message));

                            return;
                        }

                        restEx.Add(exception);

                        if (restEx.Count > 1)
                            throw new AggregateException(restEx);
                    }
                }
                else
                {
                    // For a single exception, device errors become an error popup,
                    // ToolboxException ends without rethrow, and anything else is rethrown wrapped
                    // with the same message.
                    if (ex is FirmwareVersionException
                        || ex is CommunicationException
                        || ex is DriverConnectionException)
                        MessengerInstance.Send(new PopupMessage(MessageType.Error, ex.Message));
                    else if (!(ex is ToolboxException))
                        throw new Exception(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Removing both handlers inside the event does not stop the current raise, because the
        /// invocation list is fixed when the event is raised. Later raises reach neither handler.
        /// </summary>
        private void ControllerOnCloseTabLocal(object sender, EventArgs e)
        {
            controller.CloseTab -= ControllerOnCloseTab;
            controller.CloseTab -= ControllerOnCloseTabLocal;

            // The slave's measurement controller is unregistered from the module controller only
            // when a turn-ratio slave was attached.
            if (TurnRatioSlave != null)
                controller.ModuleControllerInstance.UnregisterMeasurementController(
                    TurnRatioSlave.MeasurementControllerInstance);
        }

        /// <summary>
        /// Example: the base header gets the device name prefixed with "ATOS ". Driver serials 123
        /// and 456 build "123;456;", and the trailing separator is trimmed to "123;456". If
        /// DeviceSerial starts out null, C# string concatenation treats it as empty.
        /// </summary>
        private void CreateHeaderObject()
        {
            WRHeader header = GetBaseHeaderObject();

            header.DeviceName = "ATOS " + AtosMasterDevice.Name;

            driverCollection.ForEach(
                d => { header.DeviceSerial += $"{d.Driver.DeviceSerial};"; });

            // Trim removes surrounding whitespace first, so a trailing ';' followed by whitespace
            // is still removed.
            header.DeviceSerial = header.DeviceSerial.Trim().TrimEnd(';');

            SendHeaderIdentAsync(header);
        }

        /// <summary>
        /// Returns false when the list is null or any driver's licence object is null. Otherwise it
        /// requires passing start licences, at least one driver, the device connected and neither
        /// measuring nor unsafe, plus a true RemoteToolbox licence on every driver.
        /// </summary>
        private bool DemagCommandCanExecute(params object[] args)
        {
            if (driverCollection == null || driverCollection.Any(d => d.Driver.License == null))
                return false;

            bool demagActive = false;

            if (CheckLicensesForStartExecution())
            {
                demagActive = controller.IsConnected && !(controller.IsMeasuring || controller.IsUnsafe);

                if (driverCollection.Count < 1)
                {
                    demagActive = false;
                    return demagActive;
                }

                lock (((ICollection)driverCollection).SyncRoot)
                {
                    demagActive = driverCollection.All(d => d.Driver.License != null);

                    if (demagActive)
                        demagActive = driverCollection.All(d =>
                            d.Driver.License.RemoteToolbox.HasValue && d.Driver.License.RemoteToolbox.Value);
                }

                if (controller.IsMeasuring || controller.IsUnsafe)
                    demagActive = false;
            }

            return demagActive;
        }

        /// <summary>
        /// args[0] selects the path. When it is true, a dialog lets the user pick one switched-on
        /// panel. Otherwise args[1] is the adapter to demagnetize directly.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly",
            MessageId = "Demag")]
        private async void DemagCommandExecutedAsync(params object[] args)
        {
            if ((bool)args[0])
            {
                Dictionary<IDriverBase, string>
                    demagSources = driverCollection.ToDictionary(d => d.Driver,
                        d => d.DbMember.Device.Name + " [" + d.Driver.DeviceName + "]");

                var view = new AtosDemagSelectionDialogView(resultViewModelCollection.Where(
                        m => m.OnOffSelection == (int)WrResultPanelViewModel.SwitchButtonState.On)
                    .Select(m => $"{m.Channel.Value}: {m.Title}"));

                // The dialog is sent on the default messenger to be shown; its callback runs
                // asynchronously with the user's selection.
                var dialog = new CustomContentDialog("Demag", new Size(314, 150), view,
                    async dialogResult =>
                    {
                        // A null result means the dialog was closed without a selection, so
                        // nothing changes.
                        if (dialogResult == null) return;

                        // The list entries are formatted "<letter>: <title>". Example: "B: HV"
                        // splits at ':' into "B", giving the char 'B', which is then matched
                        // against each panel's channel letter.
                        char selectedChannel = ((string)dialogResult[0]).Trim().Split(':').First()[0];

                        IWrResultPanelViewModel model =
                            resultViewModelCollection.Single(m => m.Channel.Value.Equals(selectedChannel));

                        // Every other panel is switched off before the demag, so only the selected
                        // channel stays on.
                        foreach (IWrResultPanelViewModel wrResultModelItem in
                            resultViewModelCollection.Where(m => !Equals(m.Channel.Key, model.Channel.Key)))
                            wrResultModelItem.OnOffSelection = (int)WrResultPanelViewModel.SwitchButtonState.Off;

                        // Waits one second after switching the other panels off before starting
                        // the demag.
                        await Task.Delay(1000);

                        await StartDemagAsync(model.DriverInstance);
                    });

                Messenger.Default.Send(dialog);
            }
            else
                await StartDemagAsync((IWRxxAdapter)args[1]);
        }

        /// <summary>
        /// Disconnects all drivers in parallel under disconnectObject. It always ends with the
        /// connected flag cleared, the security mode recomputed and a console message, even when a
        /// driver fails.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void Disconnect()
        {
            // Also returns at once for an empty list, since All on an empty list is true.
            if (driverCollection.All(d => d.Driver == null))
                return;

            lock (disconnectObject)
            {
                log.Info("Disconnecting ATOS device...");

                StopCommand.Execute(null);

                try
                {
                    var exceptions = new ConcurrentQueue<Exception>();
                    Parallel.ForEach(driverCollection,
                        d =>
                        {
                            try
                            {
                                // Null drivers and drivers that are already disconnected are
                                // skipped, but their handlers are still detached below.
                                if (d.Driver?.IsConnected ?? false)
                                    d.Driver.Disconnect();
                            }
                            catch (Exception ex)
                            {
                                exceptions.Enqueue(ex);
                            }
                            finally
                            {
                                // Runs even when Disconnect threw, so the handlers attached in
                                // ConnectAsync never outlive the connection. ConnectionChanged
                                // stays attached until ReleaseDrivers removes it.
                                d.Driver.OnDeviceMessage -= DriverOnDeviceMessage;
                                d.Driver.SwitchedToLocal -= DriverSwitchedToLocal;

                                if (d.Driver.SafeUnsafeChecker != null)
                                    d.Driver.SafeUnsafeChecker.OnResultReceived -= SafeUnsafeChecker_OnResultReceived;
                            }
                        });
                    // The AggregateException is thrown only after the outer finally has run,
                    // reaching the caller, which is usually a Task.Run wrapper.
                    if (exceptions.Count > 0)
                        throw new AggregateException(exceptions);
                }
                finally
                {
                    // Security mode is switched off, and the emergency flag passed is true if any
                    // driver reports its emergency button pressed.
                    SetCommandsExecutionState();
                    controller.IsConnected = false;
                    controller.SetSecurityMode(false, driverCollection.Any(d => d.Driver.IsEmergencyPressed));
                    MessengerInstance.Send(new ConsoleMessage(MessageCollection.ConnectionClosed));

                    log.Info("Disconnecting ATOS device OK");
                }
            }
        }

        /// <summary>
        /// The sender is cast to WrResultPanelViewModel, so only those panels may be subscribed.
        /// Switching a channel on or off, or changing its activation, refills the demag dropdown.
        /// </summary>
        private void DisplayContextPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            WrResultPanelViewModel displayModel = (WrResultPanelViewModel)sender;

            switch (e.PropertyName)
            {
                case "IsChannelOff":
                case "IsActivated":
                    FillButtonDropDownValues();
                    break;
            }
        }

        /// <summary>
        /// Any single driver's change overwrites the group flag. One driver dropping marks the
        /// whole device disconnected, and one reconnecting marks it connected again.
        /// </summary>
        private void driver_ConnectionChanged(object sender, ConnectionEventArgs e)
        {
            log.Info($"Driver {((IDriverBase)sender).DeviceName} connection state changed to {e.IsConnected}");

            if (controller.IsConnected != e.IsConnected)
                controller.IsConnected = e.IsConnected;
        }

        /// <summary>
        /// Every device message is forwarded to the UI through the helper. An Error type message
        /// also stops the running measurement.
        /// </summary>
        private void DriverOnDeviceMessage(
            object sender, DeviceMessageEventArgs e)
        {
            Helper.DriverMessageHandler(
                MessengerInstance, e);

            // Only errors stop the measurement; other message types are forwarded only.
            if (e.MessageType == DeviceMessageType.Error)
            {
                log.Warn($"Error message from device {((IDriverBase)sender).DeviceName} received, executing STOP action");
                StopCommand.Execute(null);
            }
        }

        /// <summary>
        /// Common end path. It is used by the handler's end event and by start failures, so it must
        /// be safe to run when the measurement never fully started. Detaching events that are not
        /// attached is harmless here.
        /// </summary>
        private void DriverOnMeasurementOver(object sender, EventArgs e)
        {
            log.Info("Driver measurement over event received.");

            atosMeasurementHandler.PoolResult -= atosMeasurementHandler_PoolResult;
            atosMeasurementHandler.OnMeasurementOver -= OnAtosMeasurementHandlerMeasurementOver;

            controller.IsMeasuring = false;
            controller.ResetStatusText();

            ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
            {
                MessengerInstance.Send(new ConsoleMessage(MessageCollection.MeasurementStop));
                MessengerInstance.Send(new WrEnabledSelectionMessage(true));
            });
            SetCommandsExecutionState();
            InitializeStatusTextCollection();
            SetCommandsExecutionState();

            // Restarts the safety checkers that StopSafeUnsafeChekers stopped at start; every
            // driver is expected to have one.
            driverCollection.ForEach(
                d =>
                {
                    log.Info($"Starting security monitor for device {d.Driver.DeviceName}");
                    d.Driver.SafeUnsafeChecker.Start();
                });
        }

        /// <summary>
        /// Stores the measurement in the base field currentResult. Status V0 marks the reporting
        /// driver as idle. Any other status marks it active and forces security mode on. Single
        /// throws if the event's driver is not in the list.
        /// </summary>
        private void DriverOnSendResult(ReceivedDataEventArgs e)
        {
            currentResult = e.Measurement;
            DriverInformationCombo source = driverCollection.Single(d => d.Driver == e.Driver);

            // Status text is built only for Charge, Discharge and Measure. Example: Charge with
            // ITestActual 1.23456 gives "Chg. It=1.235 A". Other statuses give null, which leaves
            // the status line unchanged.
            if (currentResult.Status == WRxxMeasurementStatus.V0)
                source.MeasurementStatusOn = false;
            else
            {
                source.MeasurementStatusOn = true;
                controller.SetSecurityMode(true, source.Driver.IsEmergencyPressed);
            }

            string statusText = null;

            switch (currentResult.Status)
            {
                case WRxxMeasurementStatus.Charge:
                    statusText = string.Format(CultureInfo.InvariantCulture, "Chg. It={0:0.000} A",
                        currentResult.ITestActual);
                    break;
                case WRxxMeasurementStatus.Discharge:
                    statusText = string.Format(CultureInfo.InvariantCulture, "Dschg. It={0:0.000} A",
                        currentResult.ITestActual);
                    break;
                case WRxxMeasurementStatus.Measure:
                    statusText = string.Format(CultureInfo.InvariantCulture, "Meas. It={0:0.000} A",
                        currentResult.ITestActual);
                    break;
            }

            BuildAndSendStatusText(e.Driver, statusText);
            MeasurementDisplayText(e.Driver, e.Measurement);
        }

        /// <summary>
        /// Only clears the connected flag; the driver itself is not disconnected here.
        /// </summary>
        private void DriverSwitchedToLocal(object sender, EventArgs e)
        {
            if (controller.IsConnected)
            {
                log.Info($"Device {((IDriverBase)sender).DeviceName} switched to local mode, disconnecting");
                controller.IsConnected = false;
            }
        }

        /// <summary>
        /// Takes the first panel that is both activated and switched on, and fills the dropdown
        /// with its driver's demag values. When no panel qualifies, the existing items are kept.
        /// </summary>
        private void FillButtonDropDownValues()
        {
            IWrResultPanelViewModel displayContext = resultViewModelCollection.Where(m => m.IsActivated)
                .Where(m => !m.IsChannelOff)
                .FirstOrDefault();

            if (displayContext != null)
            {
                DemagButtonModel.Items.Clear();
                DemagButtonModel.FillItemsSource(displayContext.DriverInstance.DemagParameterValues);
            }
        }

        /// <summary>
        /// Returns the first config for the channel letter with WrChannel above zero, or null.
        /// Entries with zero or negative WrChannel are ignored.
        /// </summary>
        private AtosChannelConfig GetChannelConfig(string channel)
        {
            return AtosMasterDevice.AtosChannelConfig
                .Where(d => d.AtosChannel == channel)
                .FirstOrDefault(d => d.WrChannel > 0);
        }

        /// <summary>
        /// USB members are found by serial, and their driver module is chosen by the USB product
        /// string. Members whose interface contains "com" anywhere (case-insensitive) get the
        /// module for the device type and use that interface as the port name. A member with any
        /// other interface, or no matching device or module, only logs a warning.
        /// </summary>
        private void InitializeDevice(AtosMember member)
        {
            log.Info($"Initializing device for ATOS member {member.Id}...");

            IDriverBase driver = null;
            Lazy<IDriver, IDriverMetadata> driverMetaData = null;

            // A USB driver module is looked up by product string only after the device with the
            // member's serial was found.
            if (member.Interface.Equals("usb", StringComparison.OrdinalIgnoreCase))
            {
                log.Info($"Searching for USB device S/N {member.Device.Serial}...");

                IUsbDevice usbDevice = Helper.GetDeviceWithSerial(member.Device.Serial);

                if (usbDevice != null)
                {
                    log.Info($"USB device with S/N {member.Device.Serial} found OK.");

                    driverMetaData = DriverManager.Instance.GetModuleByProductString(usbDevice.Info.ProductString);
                    driver = driverMetaData.Value.DeviceControlDriver;
                    driver.SetUsbCommunicationMode();
                    driver.UsbDevice = usbDevice;
                }
                else
                {
                    log.Warn($"USB device with S/N {member.Device.Serial} could not be found. Maybe it is not connected.");
                }
            }
            else if (member.Interface.ToLowerInvariant().Contains("com"))
            {
                log.Info($"Preparing device with S/N {member.Device.Serial} for communication on COM port {member.Interface}");

                // For serial connections the module is chosen by device type, because there is no
                // USB product string to read.
                driverMetaData = DriverManager.Instance.GetModule(member.Device.Type);

                if (driverMetaData != null)
                {
                    driver = driverMetaData.Value.DeviceControlDriver;
                    driver.SetSerialCommunicationMode();
                    driver.SerialPortName = member.Interface;
                }
            }

            // Both the driver and its metadata are needed to build the entry. ConnectionChanged is
            // attached here and detached only in ReleaseDrivers.
            if (driver != null && driverMetaData != null)
            {
                driver.ConnectionChanged += driver_ConnectionChanged;
                driverCollection.Add(new DriverInformationCombo
                {
                    DriverMetadata = driverMetaData.Metadata,
                    DbMember = member,
                    Driver = driver
                });

                if (driverCollection.Count > 0)
                    ModeControl.IsWrSwitchEnabled = true;

                WrRangeViewModel rangeModel = new WrRangeViewModel();
                // Range models are keyed by the driver instance; ReleaseDrivers looks them up with
                // the same instance.
                RangeTabContextCollection.Add(driver, rangeModel);
                rangeModel.Initialize((IWRxxAdapter)driver);
                rangeModel.SelectionChanged += RangeModelSelectionChanged;

                // Rebuilt after every added driver so each driver has a key, which resets all
                // status texts to "-".
                InitializeStatusTextCollection();
            }
            else
                log.Warn($"Device init for ATOS member with id {member.Id} failed");
        }

        /// <summary>
        /// Resolves the adapter whose member device is the config's Device, comparing entity
        /// references. A null config yields null. A device with no driver shows an error dialog and
        /// a console message, then throws ToolboxException, which ConnectAsync ends on without
        /// rethrowing.
        /// </summary>
        private IWRxxAdapter GetDriverAdapter(AtosChannelConfig config)
        {
            if (config == null)
                return null;

            // Reports the missing member's device name and serial in the error dialog before
            // aborting.
            if (driverCollection.FirstOrDefault(d => d.DbMember.Device == config.Device) == null)
            {
                string error = string.Format(CultureInfo.InvariantCulture,
                    StaticUi.ATOS_MEMBER_NOT_FOUND_ERROR_MESSAGE,
                    config.Device.Name, config.Device.Serial);

                Messenger.Default.Send(new ErrorDialogMessage(error, c => { }));
                MessengerInstance.Send(
                    new ConsoleMessage(MessageCollection.FormatErrorMessage("Device not found")));

                throw new ToolboxException("Action aborted");
            }

            // The matched driver is cast to IWRxxAdapter; every driver built here is used through
            // that interface.
            return (IWRxxAdapter)driverCollection
                .First(d => d.DbMember.Device == config.Device)
                .Driver;
        }

        /// <summary>
        /// Reads the complete mux info of every driver in parallel into its entry. All failures are
        /// collected and thrown together once every driver has finished.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void GetMuxInfos()
        {
            var exceptions = new ConcurrentQueue<Exception>();

            Parallel.ForEach(driverCollection,
                d =>
                {
                    try
                    {
                        d.MuxInfoCollection = ((IWRxxAdapter)d.Driver).GetCompleteMuxInfos();
                    }
                    catch (Exception e)
                    {
                        exceptions.Enqueue(e);
                    }
                });

            if (exceptions.Count > 0)
                throw new AggregateException(exceptions);
        }


        /// <summary>
        /// Saves one WRResult per activated, switched-on panel with a last measurement, in a new
        /// database context. Validation runs after each add, and the first error shows a report and
        /// returns before anything is saved. A save validation exception is only shown; SetupTap
        /// references are then loaded and update messages sent.
        /// </summary>
        private async void HandleSaveResultsAsync(bool isStoreCommand)
        {
            log.Info($"Saving result, is store command {isStoreCommand}");

            List<WRResult> resultList = new List<WRResult>();

            using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities(true))
            {
                foreach (IWrResultPanelViewModel displayContext in
                    resultViewModelCollection.Where(r => r.LastMeasurementObj != null).ToList())
                {
                    // Example: TimeRel 12.36 s with no pre-timer becomes 12.41 s, that is
                    // 124,100,000 ticks. The format shows tenths, giving "00:00:12.4". Because
                    // tenths are cut off rather than rounded, the added 0.05 makes this round to
                    // the nearest tenth.
                    TimeSpan timespan =
                        new TimeSpan((long)((displayContext.LastMeasurementObj.TimeRel + intervalPreTimerSeconds + 0.05f) * 1e7f));
                    string timer = timespan.ToString("hh':'mm':'ss'.'f", CultureInfo.InvariantCulture);

                    // Inactive or switched-off panels are skipped even when they hold a
                    // measurement.
                    if (!displayContext.IsActivated || displayContext.IsChannelOff)
                        continue;

                    WRResult result = new WRResult();

                    CommonResults(result, displayContext.LastMeasurementObj);

                    // Result formatting differs only in whether the panel's device type is WR215.
                    FormatWR format = FormatWR.FormatWRxx(displayContext.DriverInstance.DeviceType ==
                                                          WRDeviceType.WR215);

                    result.TimeRel = timer;
                    result.SetupTapId = displayContext.SetupTapId;
                    result.Connect = displayContext.Title;
                    result.Phase = displayContext.Phase;

                    // The WR channel (1 to 3) selects which unformatted resistance value of the
                    // measurement is stored.
                    switch (displayContext.WrChannel)
                    {
                        case 1:
                            result.RPreValue = displayContext.LastMeasurementObj.R1_Unformatted;
                            break;

                        case 2:
                            result.RPreValue = displayContext.LastMeasurementObj.R2_Unformatted;
                            break;

                        case 3:
                            result.RPreValue = displayContext.LastMeasurementObj.R3_Unformatted;
                            break;
                    }

                    result.RPre = format.FormatResult(result.I.Value, result.RPreValue.Value, result.IRange.Value);
                    result.UUChannel = (int)displayContext.WrChannel;

                    result.WRHeaderId = currentHeader.Key.Id;

                    result.CalculateRcorrValue(currentHeader.Key, controller.ModuleControllerInstance.CurrentProfile,
                        displayContext.WindingSystemObject);

                    context.WRResults.Add(result);
                    resultList.Add(result);

                    // GetValidationErrors checks every tracked entity, including results added in
                    // earlier iterations.
                    IEnumerable<DbEntityValidationResult> validationResult = context.GetValidationErrors();

                    if (validationResult?.Count() > 0)
                    {
                        string report = Helpers.GetValidationErrorReport(context);

                        Messenger.Default.Send(new ErrorDialogMessage(report, m => { }));
                        log.Warn(report);

                        return;
                    }
                }

                // Awaited inside the using block, so the context is not disposed before the save
                // completes.
                try
                {
                    await context.SaveChangesAsync();
                }
                catch (DbEntityValidationException e)
                {
                    Messenger.Default.Send(
                        new ErrorDialogMessage(Helpers.GetValidationErrorMessage(e), null));
                }

                // Loads each result's SetupTap reference on a thread-pool thread through the same
                // context, before the context is disposed, so the update messages carry it.
                await Task.Run(() =>
                {
                    resultList.ForEach(r => { context.Entry(r).Reference(x => x.SetupTap).Load(); });
                });

                // Sent even after a failed save, with the results as they stand.
                SendUpdateMessages(resultList);
            }
        }

        /// <summary>
        /// Subscribes PropertyChanged on each existing panel; CaptionSourceChanged was already
        /// attached when each panel was created.
        /// </summary>
        private void InitailizeDisplayContextPropertyChangeEvents()
        {
            if (FirstDisplayContext != null)
                FirstDisplayContext.PropertyChanged += DisplayContextPropertyChanged;

            if (SecondDisplayContext != null)
                SecondDisplayContext.PropertyChanged += DisplayContextPropertyChanged;

            if (ThirdDisplayContext != null)
                ThirdDisplayContext.PropertyChanged += DisplayContextPropertyChanged;

            if (FourthDisplayContext != null)
                FourthDisplayContext.PropertyChanged += DisplayContextPropertyChanged;
        }

        /// <summary>
        /// Only DataReceived and Message are attached here. PoolResult and OnMeasurementOver are
        /// attached per start in StartCommandExecutedAsync.
        /// </summary>
        private void InitalizeAtosMeasurementHandler()
        {
            atosMeasurementHandler = new AtosMeasurement();

            atosMeasurementHandler.DataReceived += AtosMeasurementHandlerOnDataReceived;
            atosMeasurementHandler.Message += AtosMeasurementHandlerOnMessage;
        }

        private void AtosMeasurementHandlerOnMessage(object sender, EventArgsGeneric<string> e)
        {
            MessengerInstance.Send(new ConsoleMessage(e.Value));
        }

        private void AtosMeasurementHandlerOnDataReceived(object sender, ReceivedDataEventArgs e)
        {
            DriverOnSendResult(e);
        }

        /// <summary>
        /// Registers on the messenger shared with slave views: one message type sets the turn-ratio
        /// slave, and another returns this instance through its callback.
        /// </summary>
        private void InitalizeAtosMessengers()
        {
            atosMessenger = controller.Configuration.AtosMessengerInstance;

            atosMessenger.Register<NotificationMessage<TrControlViewModel>>(
                this,
                AddTurnRatioModelObjectAsAtosSlave);
            atosMessenger.Register<NotificationMessageWithCallback>(
                this,
                m =>
                {
                    // Only the callback message carrying this fixed string runs its callback with
                    // this view model.
                    if (m.Notification == "{DCEAD720-A1F6-4C57-819D-266DF98B2CAA}")
                        m.Execute(this);
                });
        }

        /// <summary>
        /// Async void, started from the constructor. It loads the master device whose Name equals
        /// the configuration key, then connects. A missing record throws ToolboxException; more
        /// than one match makes SingleOrDefaultAsync throw.
        /// </summary>
        private async void InitializeAtosSystemAsync()
        {
            using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities())
            {
                MessengerInstance.Send(new ConsoleMessage(MessageCollection.InitializingAtosSystem));

                // In unit tests both the database lookup and the connect are skipped; only the
                // console messages and the slave notifications run.
                bool isUnitTest = UnitTestDetector.IsInUnitTest;

                if (!isUnitTest)
                {
                    // Eager loading brings in members, their devices and temperature configs, and
                    // channel configs with devices. Later code reads these after the context is
                    // disposed.
                    AtosMasterDevice = await context.AtosDeviceSet.Include(
                        x => x.AtosMember.Select(d => d.Device))
                        .Include(x => x.AtosMember.Select(d => d.TempSensorConfig))
                        .Include(x => x.AtosChannelConfig.Select(d => d.Device))
                        .Include(x => x.AtosIOConfig)
                        .SingleOrDefaultAsync(a => a.Name == controller.Configuration.Key);


                    // Thrown from async void, so it is not returned to the constructor.
                    if (AtosMasterDevice == null)
                        throw new ToolboxException("ATOS virtual device could not be found");
                }

                MessengerInstance.Send(new ConsoleMessage(MessageCollection.IntializingAtosSystemOk));

                if (!isUnitTest)
                    await ConnectAsync();
            }

            // Runs after the context is disposed and regardless of whether the connect succeeded.
            AtosSlavesGuiInitalizationAsync();
        }

        /// <summary>
        /// Store is enabled only while measuring. Start, Demag and Stop each use their own
        /// CanExecute method.
        /// </summary>
        private void InitializeCommands()
        {
            StartCommand = new RelayCommand(StartCommandExecutedAsync,
                MeasurementCommandCanExecute);

            StoreCommand = new RelayCommand(StoreCommandExecuted,
                () => controller.IsMeasuring);

            DemagCommand = new RelayCommand<object[]>(
                DemagCommandExecutedAsync,
                DemagCommandCanExecute);

            StopCommand = new RelayCommand(StopCommandExecutedAsync,
                StopCommandCanExecute);
        }

        /// <summary>
        /// Builds panels A to D in that order. Each panel is created only when its channel config
        /// exists and the panel is not already set, so a reconnect keeps existing panels. Missing
        /// letters are skipped, and a null adapter returns false.
        /// </summary>
        private bool InitializeDataResultDisplayContext()
        {
            channels = 0;
            AtosChannelConfig channelA = GetChannelConfig("A");

            // The same steps repeat for B, C and D with channel keys 2, 3 and 4.
            if (channelA != null && FirstDisplayContext == null)
            {
                IWRxxAdapter driverAdapter = GetDriverAdapter(channelA);

                if (driverAdapter != null)
                {
                    // Single throws unless exactly one member's serial matches the adapter's
                    // serial, compared as string against number.
                    AtosMember dbMember = AtosMasterDevice.AtosMember.Single(m =>
                        Helper.CompareStringAndInt(m.Device.Serial, driverAdapter.DeviceSerial));

                    FirstDisplayContext = new WrResultPanelViewModel(controller,
                        driverAdapter, true, dbMember, channelA)
                    {
                        TapViewSourceCollection = TapViewSourceCollection,
                        Channel = new KeyValuePair<int, char>(1, 'A'),
                        WrChannel = channelA.WrChannel
                    };

                    RaisePropertyChanged(() => FirstDisplayContext);
                    FirstDisplayContext.CaptionSourceChanged += DisplayContextOnCaptionSourceChanged;
                    resultViewModelCollection.Add(FirstDisplayContext);
                }
                else
                    return false;
            }

            AtosChannelConfig channelB = GetChannelConfig("B");

            if (channelB != null && SecondDisplayContext == null)
            {
                IWRxxAdapter driverAdapter = GetDriverAdapter(channelB);

                if (driverAdapter != null)
                {
                    AtosMember dbMember = AtosMasterDevice.AtosMember.Single(m =>
                        Helper.CompareStringAndInt(m.Device.Serial, driverAdapter.DeviceSerial));

                    SecondDisplayContext = new WrResultPanelViewModel(controller,
                        driverAdapter, true, dbMember, channelB)
                    {
                        TapViewSourceCollection = TapViewSourceCollection,
                        Channel = new KeyValuePair<int, char>(2, 'B'),
                        WrChannel = channelB.WrChannel
                    };

                    RaisePropertyChanged(() => SecondDisplayContext);
                    SecondDisplayContext.CaptionSourceChanged += DisplayContextOnCaptionSourceChanged;
                    resultViewModelCollection.Add(SecondDisplayContext);
                }
                else
                    return false;
            }

            AtosChannelConfig channelC = GetChannelConfig("C");

            if (channelC != null && ThirdDisplayContext == null)
            {
                IWRxxAdapter driverAdapter = GetDriverAdapter(channelC);

                if (driverAdapter != null)
                {
                    AtosMember dbMember = AtosMasterDevice.AtosMember.Single(m =>
                        Helper.CompareStringAndInt(m.Device.Serial, driverAdapter.DeviceSerial));

                    ThirdDisplayContext = new WrResultPanelViewModel(controller,
                        driverAdapter, true, dbMember, channelC)
                    {
                        TapViewSourceCollection = TapViewSourceCollection,
                        Channel = new KeyValuePair<int, char>(3, 'C'),
                        WrChannel = channelC.WrChannel
                    };

                    RaisePropertyChanged(() => ThirdDisplayContext);
                    ThirdDisplayContext.CaptionSourceChanged += DisplayContextOnCaptionSourceChanged;
                    resultViewModelCollection.Add(ThirdDisplayContext);
                }
                else
                    return false;
            }

            AtosChannelConfig channelD = GetChannelConfig("D");

            if (channelD != null && FourthDisplayContext == null)
            {
                IWRxxAdapter driverAdapter = GetDriverAdapter(channelD);

                if (driverAdapter != null)
                {
                    AtosMember dbMember = AtosMasterDevice.AtosMember.Single(m =>
                        Helper.CompareStringAndInt(m.Device.Serial, driverAdapter.DeviceSerial));

                    FourthDisplayContext = new WrResultPanelViewModel(controller,
                        driverAdapter, true, dbMember, channelD)
                    {
                        TapViewSourceCollection = TapViewSourceCollection,
                        Channel = new KeyValuePair<int, char>(4, 'D'),
                        WrChannel = channelD.WrChannel
                    };

                    RaisePropertyChanged(() => FourthDisplayContext);
                    FourthDisplayContext.CaptionSourceChanged += DisplayContextOnCaptionSourceChanged;
                    resultViewModelCollection.Add(FourthDisplayContext);
                }
                else
                    return false;
            }

            InitailizeDisplayContextPropertyChangeEvents();

            // Start's CanExecute depends on the panels, so it is refreshed on the UI thread once
            // they exist.
            ExtendedDispatcher.CheckBeginInvokeOnUI(StartCommand.RaiseCanExecuteChanged);

            return true;
        }

        private void DisplayContextOnCaptionSourceChanged(object sender, EventArgs e)
        {
            StartCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Example: two drivers give {first: "-", second: "-"}. The dictionary is replaced rather
        /// than cleared.
        /// </summary>
        private void InitializeStatusTextCollection()
        {
            statusTextCollection = driverCollection.ToDictionary(k => k, v => "-");
        }

        /// <summary>
        /// Builds drivers for the sorted members only when all members are free. Turn-ratio members
        /// are handed to another module via a configuration message; every other member gets a
        /// driver. Finally the handler's Drivers is bound to the list.
        /// </summary>
        private async Task<bool> IntializeDriverCollectionAsync()
        {
            List<AtosMember> members = AtosMasterDevice.GetSortedDeviceList().ToList();

            // A busy member returns false before any driver or message is created.
            if (!members.AllAtosMemberAreFree())
                return false;

            foreach (AtosMember member in members)
            {
                // A device type beginning with "tr" (case-insensitive) marks a turn-ratio member.
                if (member.Device.Type.StartsWith("tr", StringComparison.OrdinalIgnoreCase))
                {
                    MessengerInstance.Send(new ConsoleMessage(MessageCollection.ConfigurationContainsTr));
                    MessengerInstance.Send(new ConsoleMessage(MessageCollection.OpeningTrView));

                    IUsbDevice usbDevice = null;
                    CommunicationTypes comType = CommunicationTypes.None;

                    // The connection type comes from the member interface: "USB" takes priority,
                    // then "COM". Otherwise it stays None.
                    if (member.Interface.ToUpperInvariant().Contains("USB"))
                    {
                        usbDevice = Helper.GetDeviceWithSerial(member.Device.Serial);
                        comType = CommunicationTypes.Usb;
                    }
                    else if (member.Interface.ToUpperInvariant().Contains("COM"))
                        comType = CommunicationTypes.Serial;

                    // A USB turn-ratio member needs a connected device with its serial whose
                    // product string starts with "tr"; otherwise an error popup appears and false
                    // is returned. Drivers already added stay in the list.
                    if (comType == CommunicationTypes.Usb &&
                        (usbDevice == null || !usbDevice.Info.ProductString.StartsWith("tr", StringComparison.OrdinalIgnoreCase)))
                    {
                        MessengerInstance.Send(new PopupMessage(MessageType.Error, MessageCollection.CheckConfiguration));

                        return false;
                    }

                    // Every member waits until a TrafoCheck is selected, because the slave
                    // configuration carries it.
                    await CheckTrafoCheckAsync();

                    // The slave configuration links back through this setup's name and shared
                    // messenger. The port name is set only for COM interfaces.
                    ConfigurationParameter configParameter =
                        new ConfigurationParameter(ConfigurationMode.TurnRatio, comType,
                            controller.CurrentId, usbDevice)
                        {
                            IsAtosSlave = true,
                            AtosSetupName = controller.Configuration.Key,
                            AtosMessengerInstance = controller.Configuration.AtosMessengerInstance,
                            Key = member.Device.Name,
                            DriverModuleKey = member.Device.Type,
                            ComPortName = member.Interface.ToUpperInvariant().Contains("COM")
                                ? member.Interface
                                : null,
                            TrafoCheckObject = controller.CurrentTrafoCheck
                        };

                    InternalMessage<IConfigurationParameter> message =
                        new InternalMessage<IConfigurationParameter>(
                            controller.ModuleControllerInstance.CurrentId, configParameter);
                    // Sent on the module messenger to the module that creates the turn-ratio view.
                    controller.ModuleControllerInstance.ModuleMessenger.Send(message);

                    ModeControl.IsTrSwitchEnabled = true;
                }
                else
                {
                    await CheckTrafoCheckAsync();
                    InitializeDevice(member);
                }
            }

            // Select and Cast are deferred. The handler sees the list's contents when it
            // enumerates, including drivers added later or an empty list after ReleaseDrivers.
            atosMeasurementHandler.Drivers = driverCollection.Select(d => d.Driver).Cast<IWRxxAdapter>();

            return true;
        }

        /// <summary>
        /// Detaches every handler attached to each driver and its safety checker, cleans up its
        /// range model, disposes it, nulls the entry and clears the list. Cleanup calls this while
        /// holding disconnectObject.
        /// </summary>
        private void ReleaseDrivers()
        {
            foreach (DriverInformationCombo driver in driverCollection)
            {
                IDriverBase driverBase = driver.Driver;

                if (driverBase == null)
                    continue;

                driverBase.ConnectionChanged -= driver_ConnectionChanged;
                driverBase.OnDeviceMessage -= DriverOnDeviceMessage;
                driverBase.SwitchedToLocal -= DriverSwitchedToLocal;
                driverBase.OnMeasurementOver -= DriverOnMeasurementOver;

                if (driverBase is IWRxxAdapter adapter)
                    adapter.DemagResultReceived -= AdapterDemagResultReceived;

                if (driverBase.SafeUnsafeChecker != null)
                    driverBase.SafeUnsafeChecker.OnResultReceived -= SafeUnsafeChecker_OnResultReceived;

                if (RangeTabContextCollection.TryGetValue(driverBase, out IWrRangeViewModel rangeModel))
                {
                    rangeModel.SelectionChanged -= RangeModelSelectionChanged;
                    rangeModel.Cleanup();
                }

                ((IDisposable)driverBase).Dispose();
                // The entry's driver is nulled after disposal so code that still holds the entry
                // sees no driver.
                driver.Driver = null;
            }

            // Clearing the list also empties the handler's deferred Drivers sequence.
            driverCollection.Clear();
        }

        /// <summary>
        /// Requires at least one driver, every driver connected over serial or USB, no measurement,
        /// no unsafe state, no demag, at least one usable panel, and passing start licences.
        /// </summary>
        private bool MeasurementCommandCanExecute()
        {
            bool canExecute = false;

            if (driverCollection?.Count > 0)
            {
                // The controller and demag conditions are checked inside the per-driver lambda, so
                // they apply once however many drivers there are.
                bool driversConnected = driverCollection.All(
                    d => (d.Driver.IsSerialConnected || d.Driver.IsUsbConnected)
                         && !controller.IsMeasuring
                         && !controller.IsUnsafe
                         && !demagActiv);

                bool channelIsEnabled = false;

                // A panel counts as usable if it is deactivated or has at least one caption.
                // Example: A activated with one caption and B deactivated gives true. Only when
                // every existing panel is activated with no captions, or there are no panels, is
                // the result false.
                if (FirstDisplayContext != null)
                {
                    channelIsEnabled |= !FirstDisplayContext.IsActivated
                                        || FirstDisplayContext.CaptionItemsSource.Count >= 1;
                }

                if (SecondDisplayContext != null)
                {
                    channelIsEnabled |= !SecondDisplayContext.IsActivated
                                        || SecondDisplayContext.CaptionItemsSource.Count >= 1;
                }

                if (ThirdDisplayContext != null)
                {
                    channelIsEnabled |= !ThirdDisplayContext.IsActivated
                                        || ThirdDisplayContext.CaptionItemsSource.Count >= 1;
                }

                if (FourthDisplayContext != null)
                {
                    channelIsEnabled |= !FourthDisplayContext.IsActivated
                                        || FourthDisplayContext.CaptionItemsSource.Count >= 1;
                }

                // Licences are checked last, and only when the cheaper conditions already pass.
                canExecute = driversConnected & channelIsEnabled;

                if (canExecute)
                    canExecute = CheckLicensesForStartExecution();
            }

            return canExecute;
        }

        /// <summary>
        /// Updates every activated panel bound to this exact driver instance. It then takes the
        /// temperature configs of the first member whose serial matches the driver's serial; First
        /// throws if none matches.
        /// </summary>
        private void MeasurementDisplayText(object driver, WRxxMeasurement result)
        {
            bool qualityFlag = ModeTabContext.IsQualityAssistantEnabled;

            resultViewModelCollection.Where(m => m.IsActivated)
                .Where(m => m.DriverInstance != null)
                .Where(m => m.DriverInstance == driver)
                .ToList()
                .ForEach(m => m.Update(result, qualityFlag));

            // The configs are copied to an array because UpdateTempView indexes them by position.
            TempSensorConfig[] tempConfigs = AtosMasterDevice.AtosMember
                .Where(m => DriverHelper.SerialsAreEqual(m.Device.Serial, ((IDriverBase)driver).DeviceSerial))
                .Select(d => d.TempSensorConfig).First()
                .ToArray();

            UpdateTempView(result, tempConfigs);
        }

        /// <summary>
        /// The ConnectionType in the message key is ignored; only the status value decides what
        /// happens.
        /// </summary>
        private async void OnConnectionStatusMessageAsync(
            InternalMessage<KeyValuePair<ConnectionType, DeviceConnectionStatus>> message)
        {
            log.Info($"Connection status message received, value {message.Content.Value}");

            switch (message.Content.Value)
            {
                case DeviceConnectionStatus.Connected:
                    // Reconnects only after a completed first initialization and only while
                    // disconnected, so repeated Connected messages do not reconnect twice.
                    if (initialized && !controller.IsConnected)
                    {
                        await ConnectAsync();
                    }
                    break;
                case DeviceConnectionStatus.Disconnected:
                    // Every Disconnected message runs a disconnect on a thread-pool thread, even
                    // when already disconnected.
                    await Task.Run(Disconnect);
                    break;
            }
        }

        /// <summary>
        /// Example: range headers "X" and "Y" give the button text "X / Y", in the dictionary's
        /// enumeration order.
        /// </summary>
        private void RangeModelSelectionChanged(object sender, EventArgs e)
        {
            StartButtonText = string.Join(" / ", RangeTabContextCollection.Values.Select(x => x.HeaderContent));
        }

        /// <summary>
        /// Ignored while demag runs. Otherwise the group is safe only if every driver with a
        /// checker reports a true CurrentResult. Example: two drivers, one reporting false,
        /// switches security mode on.
        /// </summary>
        private void SafeUnsafeChecker_OnResultReceived(object sender, TaskerResultArgs e)
        {
            if (demagActiv)
                return;

            // Drivers without a safety checker are left out of the check, and with none left All
            // returns true.
            bool safeResult = driverCollection.Where(d => d.Driver.SafeUnsafeChecker != null)
                .All(
                    d =>
                        d.Driver.SafeUnsafeChecker
                            .CurrentResult);

            controller.SetSecurityMode(!safeResult, driverCollection.Any(d => d.Driver.IsEmergencyPressed));
        }

        /// <summary>
        /// Mux information must be read from the drivers before the panels can apply their mux
        /// configuration.
        /// </summary>
        private void SetChannelMuxConfigurations()
        {
            GetMuxInfos();

            FirstDisplayContext?.SetMuxConfiguration(driverCollection);
            SecondDisplayContext?.SetMuxConfiguration(driverCollection);
            ThirdDisplayContext?.SetMuxConfiguration(driverCollection);
            FourthDisplayContext?.SetMuxConfiguration(driverCollection);
        }

        /// <summary>
        /// Sends each driver its configuration only when it differs from the one on the device. The
        /// result is false when a CommunicationException stopped the loop. Other failures are
        /// thrown together as an AggregateException.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private async Task<bool> SetConfigurationAsync()
        {
            log.Info("Checking current device configurations...");

            var exceptions = new ConcurrentQueue<Exception>();
            // The handler gets a configuration built without a driver; each driver then gets its
            // own below.
            atosMeasurementHandler.Configuration = BuildConfiguration(null);

            ParallelLoopResult result = await Task.Run(() => Parallel.ForEach(driverCollection, (combo, state) =>
                  {
                      try
                      {
                          log.Info($"Set configuration for device {combo.Driver.DeviceName}...");

                          // Measurement mode 'I' and the interval count and time values are fixed
                          // for every driver.
                          WRxxConfiguration config = BuildConfiguration(combo.Driver);
                          config.SetMeasurementMode('I');
                          config.SetIntervalCountAndTime(2000, 900);

                          WRxxConfiguration currentConfiguration =
                              combo.Driver.GetConfiguration<WRxxConfiguration>();

                          // This return ends only this driver's iteration; the other drivers are
                          // still checked.
                          if (ConfigurationsAreEqual(currentConfiguration, config))
                          {
                              log.Info($"Configuration for device {combo.Driver.DeviceName} " +
                                       "matches current configuration, exiting.");

                              return;
                          }

                          log.Info($"Configurations for device {combo.Driver.DeviceName} " +
                                   "dows not match current configuration, sending current configuration.");

                          MessengerInstance.Send(new ConsoleMessage(MessageCollection.SetConfiguration));

                          combo.Driver.SetConfiguration(config);

                          MessengerInstance.Send(new ConsoleMessage(MessageCollection.SetConfigurationOk));
                      }
                      catch (CommunicationException ex)
                      {
                          // Communication errors show a popup and stop the loop without being
                          // queued, so the method returns false instead of throwing.
                          log.Error(ex.Message, ex);

                          MessengerInstance.Send(new PopupMessage(
                              MessageType.Error, ex.Message));

                          StopCommandExecutedAsync();

                          state.Stop();
                      }
                      catch (Exception ex)
                      {
                          // Any other failure is queued and rethrown after the loop, and the
                          // measurement is also stopped.
                          exceptions.Enqueue(ex);

                          StopCommandExecutedAsync();

                          state.Stop();
                      }
                  }));

            if (exceptions.Count > 0)
                throw new AggregateException(exceptions);

            log.Info("Checking device configurations OK");

            // IsCompleted is false once any iteration called Stop.
            return result.IsCompleted;
        }

        /// <summary>
        /// Rebuilds the handler's per-driver channel flags from the switched-on panels. Example:
        /// panels A on WR channel 1 and C on WR channel 3 of the same driver give (driver, true,
        /// false, true). Drivers with no active channel are left out.
        /// </summary>
        private void SetHandlerDriverChannelConfiguration()
        {
            atosMeasurementHandler.AdapterActiveChannels.Clear();

            foreach (var drv in atosMeasurementHandler.Drivers.ToList())
            {
                var displayContextList = new List<IWrResultPanelViewModel>();

                if (FirstDisplayContext?.IsChannelOff == false &&
                    FirstDisplayContext.DriverInstance.DeviceSerial == drv.DeviceSerial)
                {
                    displayContextList.Add(FirstDisplayContext);
                }

                if (SecondDisplayContext?.IsChannelOff == false &&
                    SecondDisplayContext.DriverInstance.DeviceSerial == drv.DeviceSerial)
                {
                    displayContextList.Add(SecondDisplayContext);
                }

                if (ThirdDisplayContext?.IsChannelOff == false &&
                    ThirdDisplayContext.DriverInstance.DeviceSerial == drv.DeviceSerial)
                {
                    displayContextList.Add(ThirdDisplayContext);
                }

                if (FourthDisplayContext?.IsChannelOff == false &&
                    FourthDisplayContext.DriverInstance.DeviceSerial == drv.DeviceSerial)
                {
                    displayContextList.Add(FourthDisplayContext);
                }

                // Index 0, 1 and 2 stand for WR channels 1, 2 and 3; any other WrChannel value
                // sets nothing.
                var activeChannels = new bool[3];

                // Besides the serial match above, the panel's driver must also equal this driver.
                foreach (var item in displayContextList.Where(p => p.DriverInstance.Equals(drv)))
                {
                    switch (item.WrChannel)
                    {
                        case 1:
                            activeChannels[0] = true;
                            break;
                        case 2:
                            activeChannels[1] = true;
                            break;
                        case 3:
                            activeChannels[2] = true;
                            break;
                    }
                }

                // Adds only drivers with at least one active channel, so a driver with all panels
                // off gets no entry.
                if (activeChannels.Any(v => v))
                    atosMeasurementHandler.AdapterActiveChannels.Add(Tuple.Create(drv, activeChannels[0], activeChannels[1], activeChannels[2]));
            }
        }

        /// <summary>
        /// Stops each driver's safety checker while a measurement is started;
        /// DriverOnMeasurementOver starts them again.
        /// </summary>
        public void StopSafeUnsafeChekers()
        {
            driverCollection.ForEach(d =>
            {
                d.Driver.SafeUnsafeChecker?.Stop();
            });
        }

        /// <summary>
        /// Resets displays and header, stops the safety checkers and configures the drivers. Only
        /// when configuration succeeded does it attach the handler events, set channels and
        /// watchdogs and start measuring. DeviceLockedException ends with an error dialog; other
        /// errors run the end path and are rethrown from this async void.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private async void StartCommandExecutedAsync()
        {
            log.Info("Executing START command.");

            atosMessenger.Send(new NotificationMessage("{F559A095-57DB-4A3B-825A-1C9F5BB68F55}"));

            ResetDisplays();

            // In interval mode with the timer running, the elapsed time becomes an offset.
            // Example: 4500 ms gives 4.5 s, added to each saved result's relative time.
            if (ModeTabContext.IsIntervalModeChecked && TimerActive)
                intervalPreTimerSeconds = stopwatch.ElapsedMilliseconds * 0.001f;
            else
                intervalPreTimerSeconds = 0;

            try
            {
                TempGridModel.Reset();
                CreateHeaderObject();
                // Stopped before security mode is forced on, so checker results do not switch it
                // back off during the start.
                StopSafeUnsafeChekers();
                controller.SetSecurityMode(true, driverCollection.Any(d => d.Driver.IsEmergencyPressed));

                // The drivers must be configured before the handler events are attached and the
                // measurement starts.
                bool startResult = await SetConfigurationAsync();

                controller.SetStatus(MessageCollection.Measuring);

                // Set even when configuration failed; the Stop call further down clears it again
                // in that case.
                controller.IsMeasuring = true;

                if (startResult)
                {
                    // Attached per start and detached again in the end handlers.
                    atosMeasurementHandler.OnMeasurementOver += OnAtosMeasurementHandlerMeasurementOver;
                    atosMeasurementHandler.PoolResult += atosMeasurementHandler_PoolResult;
                    await SetAllChannelStatusAsync();
                    SetHandlerDriverChannelConfiguration();
                    MessengerInstance.Send(new ConsoleMessage(MessageCollection.MeasurementStart));
                    await atosMeasurementHandler.SetWatchDogForAllAsync(10);
                    atosMeasurementHandler.StartKeepAliveService();
                    // Sequential start passes false here, and parallel start passes true.
                    await atosMeasurementHandler.StartMeasurementAsync(!DoSequentialMeasurementStart, true);
                }

                SetCommandsExecutionState();

                MessengerInstance.Send(new WrEnabledSelectionMessage(false));

                // A failed configuration still runs Stop, so the handler and the flags return to
                // idle.
                if (!startResult)
                    StopCommand.Execute(null);
            }
            catch (DeviceLockedException ex)
            {
                // The end path runs before the dialog, so the commands and safety checkers are
                // back to idle when the error is shown.
                DriverOnMeasurementOver(this, EventArgs.Empty);
                Messenger.Default.Send(new ErrorDialogMessage(ex.Message, null));
                MessengerInstance.Send(new ConsoleMessage(ex.Message));
            }
            catch (Exception ex)
            {
                // Cleans up first, then rethrows wrapped from async void, so the exception goes to
                // the synchronization context.
                DriverOnMeasurementOver(this, EventArgs.Empty);
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Attaches the demag result handler, shows progress, forces security mode on and runs the
        /// blocking demag on a thread-pool thread. Only execution and communication errors are
        /// caught and undone.
        /// </summary>
        private async Task StartDemagAsync(IWRxxAdapter adapter)
        {
            log.Info("Executing DEMAG command.");

            try
            {
                // Attached on every call; ReleaseDrivers detaches it when the driver is released.
                adapter.DemagResultReceived += AdapterDemagResultReceived;

                MessengerInstance.Send(new PopupMessage(MessageType.DemagProgress, string.Empty));

                float demagValue = DemagButtonModel.SelectedValue;

                string consoleDemagMessage = string.Format(CultureInfo.InvariantCulture,
                    MessageCollection.DemageStart, demagValue);

                MessengerInstance.Send(new ConsoleMessage(consoleDemagMessage));

                controller.SetSecurityMode(true, driverCollection.Any(d => d.Driver.IsEmergencyPressed));
                // While demagActiv is set, safe/unsafe results are ignored (see
                // SafeUnsafeChecker_OnResultReceived) and starting a measurement is blocked.
                // HandleDemagException clears the flag after a communication or execution error.
                demagActiv = true;
                SetCommandsExecutionState();

                // The adapter's blocking Demag call runs on a thread-pool thread, so the UI stays
                // responsive while it runs.
                await Task.Run(() => adapter.Demag(demagValue));
            }
            catch (ExecutionException ex)
            {
                // Both handled exception types share the same recovery; any other exception passes
                // out of this method.
                HandleDemagException(ex);
            }
            catch (CommunicationException ex)
            {
                HandleDemagException(ex);
            }
        }

        /// <summary>
        /// Reports the error, clears demagActiv and refreshes command states, then switches
        /// security mode back off while passing the current emergency state.
        /// </summary>
        private void HandleDemagException(Exception ex)
        {
            MessengerInstance.Send(new PopupMessage(MessageType.Warning, ex.Message));
            MessengerInstance.Send(new ConsoleMessage(ex.Message));
            demagActiv = false;
            SetCommandsExecutionState();
            controller.SetSecurityMode(false, driverCollection.Any(d => d.Driver.IsEmergencyPressed));
            log.Warn(ex.Message, ex);
        }

        /// <summary>
        /// Clears the pre-timer and stops keep-alive and measurement. The finally always clears the
        /// measuring flag, refreshes commands and notifies the slaves, even when stopping fails.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Parallel exception handling")]
        private async void StopCommandExecutedAsync()
        {
            log.Info("Executing STOP command.");

            try
            {
                intervalPreTimerSeconds = 0;
                atosMeasurementHandler.StopKeepAliveService();
                await atosMeasurementHandler.StopMeasurementAsync();
            }
            finally
            {
                // Runs before any exception from StopMeasurementAsync leaves this async void.
                controller.IsMeasuring = false;
                SetCommandsExecutionState();

                atosMessenger.Send(new NotificationMessage("{60558E0A-E41D-4FA6-B316-4CE9E010DF28}"));
            }
        }

        /// <summary>
        /// Saves only when the handler holds at least one last measurement. A null collection makes
        /// the lifted comparison false, so the invalid-argument message is shown instead.
        /// </summary>
        private void StoreCommandExecuted()
        {
            log.Info("Execution STORE command.");

            // Passes true so the save is recorded as coming from the Store command.
            if (atosMeasurementHandler.LastMeasurements?.Count() > 0)
                HandleSaveResultsAsync(true);
            else
                controller.ModuleControllerInstance.ModuleMessenger.Send(new ConsoleMessage(
                    MessageCollection.StoreResultInvalidArgument));
        }

        /// <summary>
        /// Sensor configs using internal channels 1, 2 and 3 fill the first three temperature
        /// columns; configs using 4, 5 and 6 fill the last three. The other columns get NaN. Any
        /// other layout leaves the grid unchanged.
        /// </summary>
        private void UpdateTempView(WRxxMeasurement result, TempSensorConfig[] tempConfigs)
        {
            // Index 0 is always read, so an empty array throws. Indices 1 and 2 are read only
            // while the earlier ones match.
            if (tempConfigs[0].InternalCh == "1" &&
                tempConfigs[1].InternalCh == "2" &&
                tempConfigs[2].InternalCh == "3")
            {
                TempGridModel.FullUpdatePreserveExisting(
                    result.Temperature_1,
                    result.Temperature_2,
                    result.Temperature_3,
                    float.NaN,
                    float.NaN,
                    float.NaN);
            }
            else if (tempConfigs[0].InternalCh == "4" &&
                     tempConfigs[1].InternalCh == "5" &&
                     tempConfigs[2].InternalCh == "6")
            {
                TempGridModel.FullUpdatePreserveExisting(
                    float.NaN,
                    float.NaN,
                    float.NaN,
                    result.Temperature_1,
                    result.Temperature_2,
                    result.Temperature_3);
            }
        }

        #endregion
    }
}
