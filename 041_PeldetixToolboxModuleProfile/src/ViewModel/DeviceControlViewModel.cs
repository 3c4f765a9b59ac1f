using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Component.Dialog;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Graphics.View;
using Peldetix.Toolbox.Library.Common;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.View;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    /// <summary>
    /// Provides all properties and methods for the Measurementview
    /// </summary>
    public class DeviceControlViewModel : ViewModelBase, IControlTabItemViewModel
    {
        private bool isActive;
        private bool isBusy;
        private bool isConnected;
        private bool isEnabled;
        private bool isMeasuring;
        private bool isPopupCloseButtonVisible;
        private bool isPopupOpen;
        private Dictionary<string, BitmapImage> popupImageSource;
        private string popupText;
        private BitmapImage pupupImage;
        private int popupGeneration;

        private IMessenger atosMessengerInstance;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceControlViewModel" /> class.
        /// </summary>
        /// <param name="measurementController">an instance of a measurement controller inherited from
        /// base measurement controller</param>
        public DeviceControlViewModel(IMeasurementController measurementController)
        {
            // Everything below runs only at runtime, so the designer never touches the controller,
            // the database or the messengers.
            if (IsInDesignMode == false)
            {
                IsPopupOpen = false;
                IsEnabled = true;
                Controller = measurementController;
                // This must run before MessengerInstance is set and before the messengers are
                // registered. In ATOS mode SetAtosSharedControl reads DriverControlUI, so
                // SetControls has to create the driver view before it calls that method.
                SetControls(Controller.Configuration);
                MessengerInstance = Controller.ControllerMessenger;
                LoadPopupImageSource();
                InitializeMessenger();
                InitializeCommands();
                // The call is not awaited, so the IsConnected and IsMeasuring values read next may
                // still show the state from before initialization. The handlers subscribed below
                // update them later.
                Controller.InitializeMeasurementAsync();
                IsConnected = Controller.IsConnected;
                Controller.ConnectionStateChanged += Controller_ConnectionStateChanged;
                IsMeasuring = Controller.IsMeasuring;
                Controller.MeasurementStateChanged += ControllerMeasurementStateChanged;
                IsBusy = Controller.IsGeneratingMeasurements;
                SetMeasurementDescription();
                Controller.OnMasurementGeneratorStateChanged += Controller_OnMasurementGeneratorStateChanged;
                Controller.TrafoCheckChanged += Controller_TrafoCheckChanged;
                // A tab counts as ATOS when it is a linked slave or when it is the ATOS setup
                // itself.
                IsAtos = Controller.Configuration.IsAtosSlave || Controller.Configuration.Mode == ConfigurationMode.ATOS;
                // The call is not awaited. HeaderText stays null until the database lookup
                // finishes, and then a property change is raised.
                SetHeaderTextAsync();
            }
        }

        /// <summary>
        /// Gets the close popup command.
        /// </summary>
        /// <value>
        /// The close popup command.
        /// </value>
        public RelayCommand ClosePopupCommand { get; private set; }

        /// <summary>
        /// Gets the edit trafo check command.
        /// </summary>
        /// <value>
        /// The edit trafo check command.
        /// </value>
        public RelayCommand EditTrafoCheckCommand { get; private set; }

        /// <summary>
        /// Gets the controller.
        /// </summary>
        /// <value>
        /// The controller.
        /// </value>
        public IMeasurementController Controller { get; private set; }

        /// <summary>
        /// Gets the header text.
        /// </summary>
        /// <value>
        /// The header text.
        /// </value>
        public string HeaderText { get; private set; }

        /// <summary>
        /// Gets the atos shared control content.
        /// </summary>
        /// <value>
        /// The UI atos shared control content.
        /// </value>
        public FrameworkElement AtosSharedContent { get; private set; }

        /// <summary>
        /// Gets the connection control.
        /// </summary>
        /// <value>
        /// The connection control.
        /// </value>
        public FrameworkElement ConnectionControl { get; private set; }

        /// <summary>
        /// Gets the control content.
        /// </summary>
        /// <value>
        /// The control content.
        /// </value>
        public FrameworkElement ControlContent { get; private set; }

        /// <summary>
        /// Gets the user control for devic's data view.
        /// </summary>
        /// <value>
        /// The data control UI.
        /// </value>
        public FrameworkElement DataControlUI { get; private set; }

        /// <summary>
        /// Gets the UI control for devices driver view.
        /// </summary>
        /// <value>
        /// The Device driver control UI.
        /// </value>
        public FrameworkElement DriverControlUI { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is active.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is active; otherwise, <c>false</c>.
        /// </value>
        public bool IsActive
        {
            get { return isActive; }
            set
            {
                // The equality guard stops an endless loop. The activation message sent below
                // comes back through the ATOS messenger handler, which sets IsActive to true
                // again. Because the value is already true, that second set does nothing.
                if (isActive != value)
                {
                    isActive = value;

                    RaisePropertyChanged(() => IsActive);

                    if (value)
                    {
                        var configuration = Controller.Configuration;

                        // Tells the linked devices that the ATOS setup tab is now the active one.
                        if (configuration.Mode == ConfigurationMode.ATOS)
                        {
                            configuration.AtosMessengerInstance.Send(
                            new NotificationMessage(MessengerIdentifiers.ATOS_SETUP_DEVICE_ACITVATION));
                        }

                        // Only a turn ratio device that is an ATOS slave announces its own
                        // activation.
                        if (configuration.Mode == ConfigurationMode.TurnRatio && configuration.IsAtosSlave)
                        {
                            configuration.AtosMessengerInstance.Send(
                                new NotificationMessage(MessengerIdentifiers.ATOS_SLAVE_DEVICE_ACTIVATION));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is atos.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is atos; otherwise, <c>false</c>.
        /// </value>
        public bool IsAtos { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is busy.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is busy; otherwise, <c>false</c>.
        /// </value>
        public bool IsBusy
        {
            get
            {
                return isBusy;
            }

            private set
            {
                isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is connected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is connected; otherwise, <c>false</c>.
        /// </value>
        public bool IsConnected
        {
            get
            {
                return isConnected;
            }

            private set
            {
                isConnected = value;
                RaisePropertyChanged(() => IsConnected);
            }
        }

        /// <summary>
        /// Gets the boolean flag, that is indicating wether this instance is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }

            private set
            {
                // Unlike the other state setters, this one raises a change only when the value
                // really differs.
                if (IsEnabled != value)
                {
                    isEnabled = value;
                    RaisePropertyChanged(() => IsEnabled);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is measuring.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is measuring; otherwise, <c>false</c>.
        /// </value>
        public bool IsMeasuring
        {
            get
            {
                return isMeasuring;
            }

            private set
            {
                isMeasuring = value;
                RaisePropertyChanged(() => IsMeasuring);
            }
        }

        public bool IsPopupCloseButtonVisible
        {
            get
            {
                return isPopupCloseButtonVisible;
            }

            private set
            {
                isPopupCloseButtonVisible = value;
                RaisePropertyChanged(() => IsPopupCloseButtonVisible);
                // The progress bar is the inverse of the close button, so both bindings have to
                // refresh together.
                RaisePropertyChanged(() => IsPopupProgressBarVisible);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is popup open.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is popup open; otherwise, <c>false</c>.
        /// </value>
        public bool IsPopupOpen
        {
            get
            {
                return isPopupOpen;
            }

            private set
            {
                isPopupOpen = value;
                RaisePropertyChanged(() => IsPopupOpen);
            }
        }

        /// <summary>
        /// A popup without a close button shows a progress bar instead. The demag progress popup is
        /// the example.
        /// </summary>
        public bool IsPopupProgressBarVisible => !IsPopupCloseButtonVisible;

        public Visibility IsTabVisible
        {
            get
            {
                // A slave tab stays in the layout but is hidden, because the ATOS setup tab
                // presents its controls.
                return Controller.Configuration.IsAtosSlave ? Visibility.Hidden : Visibility.Visible;
            }
        }

        /// <summary>
        /// Gets the measurement description.
        /// </summary>
        /// <value>
        /// The measurement description.
        /// </value>
        public string MeasurementDescription { get; private set; }

        /// <summary>
        /// Gets the popup image.
        /// </summary>
        /// <value>
        /// The popup image.
        /// </value>
        public BitmapImage PopupImage
        {
            get { return pupupImage; }
            private set
            {
                pupupImage = value;
                RaisePropertyChanged(() => PopupImage);
            }
        }

        /// <summary>
        /// Gets the popup text.
        /// </summary>
        /// <value>
        /// The popup text.
        /// </value>
        public string PopupText
        {
            get { return popupText; }
            private set
            {
                popupText = value;
                RaisePropertyChanged(() => PopupText);
            }
        }

        /// <summary>
        /// Disconnected the transformer ratio from its device.
        /// </summary>
        public void Disconnect()
        {
            Controller.IsConnected = false;
        }

        /// <summary>
        /// Popup message handler for the popup action.
        /// </summary>
        /// <param name="message">the popup message.</param>
        public void PopupMessageAction(PopupMessage message)
        {
            // Any open popup is closed before the new message is shown, so only one popup is
            // visible at a time.
            popupGeneration++;
            if (IsPopupOpen)
            {
                IsPopupOpen = false;
            }

            switch (message.MessageType)
            {
                case MessageType.Warning:
                    // First throws if the key is missing. The keys used here must match the ones
                    // added in LoadPopupImageSource.
                    var image = popupImageSource.First(i => i.Key.Equals("warning")).Value;
                    var text = message.Content;
                    IsPopupCloseButtonVisible = true;
                    // Warnings and information notices close by themselves after the default 4000
                    // ms. Errors and demag progress stay open until they are closed.
                    ShowAutoClosePopupMessageAsync(image, text);
                    break;

                case MessageType.Error:
                    PopupImage = popupImageSource.First(i => i.Key.Equals("error")).Value;
                    PopupText = message.Content;
                    IsPopupCloseButtonVisible = true;
                    IsPopupOpen = true;
                    break;

                case MessageType.Information:
                    var info = popupImageSource.First(i => i.Key.Equals("information")).Value;
                    var txt = message.Content;
                    IsPopupCloseButtonVisible = true;
                    ShowAutoClosePopupMessageAsync(info, txt);
                    break;

                case MessageType.DemagProgress:
                    PopupImage = popupImageSource.First(i => i.Key.Equals("demag")).Value;
                    PopupText = message.Content;
                    // No close button is shown here. The popup stays open until a PopupMessage of
                    // type None arrives or another message replaces it.
                    IsPopupCloseButtonVisible = false;
                    IsPopupOpen = true;
                    break;

                case MessageType.None:
                    if (IsPopupOpen)
                    {
                        IsPopupOpen = false;
                    }

                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Signals the controller to close its tab.
        /// </summary>
        public void SetControllerToClose()
        {
            Controller.FireCloseTab();
        }

        /// <summary>
        /// Sets the popup text.
        /// </summary>
        /// <param name="message">the popup message to set.</param>
        public void SetPopupText(DynamicPopupTextMessage message)
        {
            // Text updates are ignored while no popup is open, so a late progress text cannot
            // reopen or pre-fill a popup that was already closed.
            if (IsPopupOpen)
            {
                PopupText = message.MessageText;
            }
        }

        /// <summary>
        /// Cleans up this instance, disconnects the device and unregisters all messengers.
        /// </summary>
        public override void Cleanup()
        {
            // The finally block makes sure the messenger registrations and the base cleanup still
            // run if disconnecting or closing the tab throws.
            try
            {
                Disconnect();
                SetControllerToClose();
                Controller.ConnectionStateChanged -= Controller_ConnectionStateChanged;
                Controller.MeasurementStateChanged -= ControllerMeasurementStateChanged;
                Controller.OnMasurementGeneratorStateChanged -= Controller_OnMasurementGeneratorStateChanged;
                Controller.TrafoCheckChanged -= Controller_TrafoCheckChanged;
                // Runs after the event handlers are removed, so no controller event can touch a
                // view that has already been released.
                CleanUi();
            }
            finally
            {
                MessengerInstance?.Unregister(this);
                atosMessengerInstance?.Unregister(this);
                base.Cleanup();
            }
        }

        /// <summary>
        /// Cleans up the instance and its components of user interface.
        /// </summary>
        private void CleanUi()
        {
            (DriverControlUI?.DataContext as ICleanup)?.Cleanup();
            DriverControlUI = null;

            (DataControlUI?.DataContext as ICleanup)?.Cleanup();
            DataControlUI = null;

            (ConnectionControl?.DataContext as ICleanup)?.Cleanup();
            ConnectionControl = null;

            ControlContent = null;
            AtosSharedContent = null;
        }

        /// <summary>
        /// Handles the state of the controller_ connection control.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="ConnectionStateEventArgs"/> object contains event data.</param>
        private void Controller_ConnectionStateChanged(object sender, ConnectionStateEventArgs e)
        {
            IsConnected = e.IsConnected;
        }

        /// <summary>
        /// Handles the state of the controller_ on masurement generator.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="MeasurementGeneratorEventArgs"/> object contains event data.</param>
        private void Controller_OnMasurementGeneratorStateChanged(object sender, MeasurementGeneratorEventArgs e)
        {
            IsBusy = e.IsGenerating;
        }

        /// <summary>
        /// Called when [trafo check changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Controller_TrafoCheckChanged(object sender, EventArgs e)
        {
            SetMeasurementDescription();
        }

        /// <summary>
        /// Controllers the measurement state changed.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="MeasurementStateEventArgs"/> object contains the event data.</param>
        private void ControllerMeasurementStateChanged(object sender, MeasurementStateEventArgs e)
        {
            // Measurement events may arrive on a worker thread. RaiseCanExecuteChanged and the
            // bound property have to be updated on the UI thread.
            ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
            {
                IsMeasuring = e.IsMeasuring;
                // Re-evaluates CanExecute, so the edit command is disabled while a measurement
                // runs.
                EditTrafoCheckCommand.RaiseCanExecuteChanged();
            });
        }

        /// <summary>
        /// Gets an atos device set's name from the configuration paramater asynchronously from the database.
        /// </summary>
        /// <param name="context">The toolbox database context.</param>
        /// <param name="cp">The configuration parameter.</param>
        /// <returns></returns>
        private static async Task<AtosDevice> GetAtosDeviceAsync(ToolboxDatabaseEntities context, IConfigurationParameter cp)
        {
            // A slave looks up the device set of its setup by AtosSetupName. A master or setup
            // looks it up by its own Key. The result is null when no set has that name.
            var searchKey = cp.IsAtosSlave ? cp.AtosSetupName : cp.Key;
            return await context.AtosDeviceSet.FirstOrDefaultAsync(d => d.Name == searchKey);
        }

        /// <summary>
        /// Determines whether this instance can execute the command.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance can execute ; otherwise, <c>false</c>.
        /// </returns>
        private bool CanExecute()
        {
            // The test record cannot be edited while a measurement is running.
            return Controller.IsMeasuring == false;
        }

        /// <summary>
        /// Executes the edit trafo check command.
        /// </summary>
        private void EditTrafoCheckCommandExecuted()
        {
            dynamic header = null;
            // The flag starts as true, so the record is reloaded only when the dialog callback
            // explicitly reports that it was not cancelled.
            var isCanceled = true;

            using (var context = new ToolboxDatabaseEntities())
            {
                var mode = Controller.Configuration.Mode;

                // Attaching the controller's record to this context is what allows the Reload call
                // below to refresh that same instance.
                context.TrafoChecks.Attach(Controller.CurrentTrafoCheck);

                switch (mode)
                {
                    case ConfigurationMode.TurnRatio:
                        header = context.TRHeaders
                            .FirstOrDefault(h => h.TrafoCheckId == Controller.CurrentTrafoCheck.Id);
                        break;

                    case ConfigurationMode.WindingResistance:
                    case ConfigurationMode.ATOS:
                        header = context.WRHeaders
                            .FirstOrDefault(h => h.TrafoCheckId == Controller.CurrentTrafoCheck.Id);
                        break;

                    case ConfigurationMode.CAPO:
                        header = context.CAPOHeaders
                            .FirstOrDefault(h => h.TrafoCheckId == Controller.CurrentTrafoCheck.Id);
                        break;

                    case ConfigurationMode.CT:
                        header = context.CTHeaders
                        .FirstOrDefault(h => h.TrafoCheckId == Controller.CurrentTrafoCheck.Id);
                        break;

                    // Sequence and any other mode pass a null header to the dialog.
                    default:
                        break;
                }

                // Only turn ratio mode requires a header. The other modes go on to the dialog even
                // when no header was found.
                if (mode == ConfigurationMode.TurnRatio && header == null)
                {
                    throw new ToolboxException("No header object could be found");
                }

                var trafoCheckEditDialog = new TrafoCheckEditDialog(Controller.CurrentTrafoCheck, header);

                var height = new Size(360, 360);
                // The MVVM Light messenger delivers synchronously, so the check below sees
                // whatever the dialog callback set during Send. The callback expects a bool in
                // r[0].
                Messenger.Default.Send(new CustomContentDialog("Transformer check editor", height, trafoCheckEditDialog, r => isCanceled = (bool)r[0]));

                if (isCanceled == false)
                {
                    // Reload overwrites the in-memory record with the stored values, so the
                    // description reflects the edits saved by the dialog.
                    context.Entry(Controller.CurrentTrafoCheck).Reload();
                    SetMeasurementDescription();
                }
            }
        }

        /// <summary>
        /// Initializes the atos messenger.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void InitializeAtosMessenger(IConfigurationParameter parameter)
        {
            atosMessengerInstance = parameter.AtosMessengerInstance;

            // Only the non-slave side answers requests for the shared UI, handing back its own
            // AtosSharedContent.
            if (!parameter.IsAtosSlave)
            {
                atosMessengerInstance.Register<NotificationMessageWithCallback>(this, m =>
                {
                    if (m.Notification == MessengerIdentifiers.ATOS_UI_EXTENSION_REQUEST)
                    {
                        m.Execute(AtosSharedContent);
                    }
                });
            }

            // Each notification is acted on only by the tab whose mode and slave flag match it.
            // The first match returns, so one message changes at most one property.
            atosMessengerInstance.Register<NotificationMessage>(this, m =>
            {
                var configuration = Controller.Configuration;

                if (m.Notification == MessengerIdentifiers.ATOS_SLAVE_DEVICE_ACTIVATION &&
                    configuration.Mode == ConfigurationMode.TurnRatio &&
                    configuration.IsAtosSlave)
                {
                    IsActive = true;
                    return;
                }

                if (m.Notification == MessengerIdentifiers.ATOS_SETUP_DEVICE_ACITVATION &&
                    configuration.Mode == ConfigurationMode.ATOS)
                {
                    IsActive = true;
                    return;
                }

                if (m.Notification == MessengerIdentifiers.ATOS_SETUP_DEVICE_DEACTIVATION &&
                    configuration.Mode == ConfigurationMode.ATOS)
                {
                    // Deactivation disables this tab instead of closing it. Reactivation turns it
                    // back on.
                    IsEnabled = false;
                    return;
                }

                if (m.Notification == MessengerIdentifiers.ATOS_SETUP_DEVICE_REACTIVATION &&
                    configuration.Mode == ConfigurationMode.ATOS)
                {
                    IsEnabled = true;
                    return;
                }

                if (m.Notification == MessengerIdentifiers.ATOS_SLAVE_DEVICE_DEACTIVATION &&
                    configuration.Mode == ConfigurationMode.TurnRatio && configuration.IsAtosSlave)
                {
                    IsEnabled = false;
                    return;
                }

                if (m.Notification == MessengerIdentifiers.ATOS_SLAVE_DEVICE_REACTIVATION &&
                    configuration.Mode == ConfigurationMode.TurnRatio && configuration.IsAtosSlave)
                {
                    IsEnabled = true;
                    return;
                }
            });
        }

        /// <summary>
        /// Initializes the commands.
        /// </summary>
        private void InitializeCommands()
        {
            ClosePopupCommand = new RelayCommand(() => IsPopupOpen = false);
            EditTrafoCheckCommand = new RelayCommand(EditTrafoCheckCommandExecuted, CanExecute);
        }

        /// <summary>
        /// Initializes the messenger.
        /// </summary>
        private void InitializeMessenger()
        {
            MessengerInstance.Register<PopupMessage>(this, PopupMessageAction);
            MessengerInstance.Register<DynamicPopupTextMessage>(this, SetPopupText);
        }

        /// <summary>
        /// Initializes procedure of the popup message.
        /// </summary>
        private void LoadPopupImageSource()
        {
            // The keys set here are the exact ones that PopupMessageAction looks up.
            popupImageSource = new Dictionary<string, BitmapImage>();

            var warning = new BitmapImage();
            warning.BeginInit();
            warning.UriSource = new Uri("../Images/warning.png", UriKind.RelativeOrAbsolute);
            warning.EndInit();
            popupImageSource.Add("warning", warning);

            var error = new BitmapImage();
            error.BeginInit();
            error.UriSource = new Uri("../Images/error.png", UriKind.RelativeOrAbsolute);
            error.EndInit();
            popupImageSource.Add("error", error);

            var info = new BitmapImage();
            info.BeginInit();
            info.UriSource = new Uri("../Images/note.png", UriKind.RelativeOrAbsolute);
            info.EndInit();
            popupImageSource.Add("information", info);

            var demag = new BitmapImage();
            demag.BeginInit();
            demag.UriSource = new Uri("../Images/demag.png", UriKind.RelativeOrAbsolute);
            demag.EndInit();
            popupImageSource.Add("demag", demag);
        }

        /// <summary>
        /// Sets the atos shared control.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void SetAtosSharedControl(IConfigurationParameter parameter)
        {
            InitializeAtosMessenger(parameter);

            // A slave asks the master through the ATOS messenger for its shared content and builds
            // its own view over the master's DataContext. If no master has registered yet, nobody
            // answers and AtosSharedContent stays null.
            if (parameter.IsAtosSlave)
            {
                Action<FrameworkElement> requestAction = f =>
                {
                    // The callback runs on the responder's side during Send, so this assignment
                    // happens before Send returns. No property change is raised for it.
                    AtosSharedContent = new AtosSharedControlView(null) { DataContext = f.DataContext };
                };

                parameter.AtosMessengerInstance.Send(new NotificationMessageWithCallback(MessengerIdentifiers.ATOS_UI_EXTENSION_REQUEST, requestAction));
            }
            else
            {
                // In this branch DriverControlUI must already be set, and its DataContext must be
                // an AtosControlViewModel, or the cast throws.
                AtosSharedContent = new AtosSharedControlView((AtosControlViewModel)DriverControlUI.DataContext);
            }
        }

        /// <summary>
        /// Sets the controls to the device content.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void SetControls(IConfigurationParameter parameter)
        {
            switch (parameter.Mode)
            {
                case ConfigurationMode.TurnRatio:
                    // A turn ratio slave registers with the ATOS messenger and requests the shared
                    // content before its own turn ratio views are created.
                    if (parameter.IsAtosSlave)
                    {
                        SetAtosSharedControl(parameter);
                    }

                    DriverControlUI = new TrControlView(Controller);
                    DataControlUI = new TrDataPresenterView(Controller);
                    break;

                case ConfigurationMode.WindingResistance:
                    DriverControlUI = new WrControlView(Controller);
                    DataControlUI = new WrDataPresenterView(Controller);
                    break;

                case ConfigurationMode.ATOS:
                    DriverControlUI = new WrControlView(Controller);
                    DataControlUI = new WrDataPresenterView(Controller);
                    SetAtosSharedControl(parameter);
                    break;

                case ConfigurationMode.CAPO:
                    DriverControlUI = new CapoControlView(Controller);
                    DataControlUI = new CapoMeasurementDataView(Controller.ControllerMessenger);
                    break;

                // Sequence mode gets no driver or data view. Those two properties stay null.
                case ConfigurationMode.Sequence:
                    break;

                default:
                    break;
            }

            ConnectionControl = new ConnectionView(Controller);
            ControlContent = new MeasurementView(this);
        }

        /// <summary>
        /// Sets the header depending of inherited type and measurment mode.
        /// </summary>
        private async Task SetHeaderTextAsync()
        {
            switch (Controller.Configuration.Mode)
            {
                case ConfigurationMode.ATOS:
                case ConfigurationMode.Sequence:
                    // ATOS and Sequence tabs are activated first, and then their header is taken
                    // from the device set name.
                    IsActive = true;
                    await SetAtosDeviceNameAsync();
                    break;

                default:
                    // A slave tab is not activated here. It waits for an activation message. The
                    // header comes from the setup's device set.
                    if (Controller.Configuration.IsAtosSlave)
                    {
                        await SetAtosDeviceNameAsync();
                    }
                    else
                    {
                        IsActive = true;
                        HeaderText = Controller.Configuration.Key;
                    }

                    break;
            }
        }

        /// <summary>
        /// Sets the atos device's name asynchronously from the system configuration
        /// .
        /// </summary>
        private async Task SetAtosDeviceNameAsync()
        {
            using (var context = new ToolboxDatabaseEntities(true))
            {
                var device = await GetAtosDeviceAsync(context, Controller.Configuration);

                if (device != null)
                {
                    // When no device set matches, HeaderText keeps its previous value, which is
                    // null on first load. The change is still raised.
                    HeaderText = device.Name;
                }

                RaisePropertyChanged(() => HeaderText);
            }
        }

        /// <summary>
        /// Sets the measurement description.
        /// </summary>
        private void SetMeasurementDescription()
        {
            // Without a current test record the previous description is kept unchanged.
            if (Controller.CurrentTrafoCheck == null)
            {
                return;
            }

            var trafoCheck = Controller.CurrentTrafoCheck;

            // The date and time follow the current culture's short patterns, even though the
            // format string below uses the invariant culture.
            var dateTime = trafoCheck.Date.ToShortDateString() + " " + trafoCheck.Date.ToShortTimeString();

            var firstName = string.IsNullOrEmpty(trafoCheck.OperatorFirstName) ? "-" : trafoCheck.OperatorFirstName;
            var surname = string.IsNullOrEmpty(trafoCheck.OperatorSurname) ? "-" : trafoCheck.OperatorSurname;
            var temperature = string.IsNullOrEmpty(trafoCheck.AddInfoTemperature) ? "-" : trafoCheck.AddInfoTemperature;
            var humidity = string.IsNullOrEmpty(trafoCheck.AddInfoRelativeHumidity) ? "-" : trafoCheck.AddInfoRelativeHumidity;

            // Empty fields are shown as "-". Example: operator "Ann" with no surname, temperature
            // "21" and no humidity gives "| <date> <time> | Ann - | 21 | - |".
            MeasurementDescription =
                string.Format(CultureInfo.InvariantCulture,"| {0} | {1} {2} | {3} | {4} |", dateTime, firstName, surname, temperature, humidity);

            RaisePropertyChanged(() => MeasurementDescription);
        }

        /// <summary>
        /// Calls the auto close popup task with specific timeout and content.
        /// An messenger action route is unsuitable, because of repeated message posting.
        /// </summary>
        /// <param name="image">the messages image.</param>
        /// <param name="text">the messages text.</param>
        /// <param name="timeout">the fie timeout time in ms (default is 4000).</param>
        private async void ShowAutoClosePopupMessageAsync(BitmapImage image, string text, int timeout = 4000)
        {
            PopupImage = image;

            PopupText = text;

            var generation = popupGeneration;

            var stopWatch = new Stopwatch();

            stopWatch.Start();

            IsPopupOpen = true;

            // The stopwatch is polled every 100 ms, so the popup closes between timeout and about
            // timeout plus 100 ms. With the default that is 4000 to about 4100 ms.
            await Task.Run(new Action(() =>
            {
                while (stopWatch.ElapsedMilliseconds < timeout)
                {
                    Thread.Sleep(100);
                }
            }));

            // This runs back on the calling context after the await. It closes the popup only if
            // no newer popup message has arrived in the meantime.
            if (generation == popupGeneration)
            {
                IsPopupOpen = false;
            }

            stopWatch.Stop();
        }
    }
}
