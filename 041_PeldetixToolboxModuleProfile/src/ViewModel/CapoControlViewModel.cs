/*
 * Connects a measurement device driver and runs single, continuous, interval and sweep
 * measurements on it. The driver, USB device, serial port and connection state all arrive as
 * messages on the measurement controller's shared messenger. Each start command checks the trigger
 * flag, resets the result panel, sends a configuration and starts the driver. Driver events then
 * create a header record when a run starts, turn each result into a result record, and clear the
 * measuring state when the run ends. Continuous runs keep their header and results in memory until
 * the store command saves them, while every other mode saves as it goes. The ground, trigger and
 * connection flags feed many computed properties, whose change notifications are raised together
 * by RefreshControlStates.
 */
using System.Reflection;
using System.Windows;
using LibUsbDotNet;
using log4net;
using Peldetix.Device.Driver;
using Peldetix.Device.Driver.CAPO;
using Peldetix.Device.Driver.CAPO.Format;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Device.Driver.Scheduling;
using Peldetix.Toolbox.Component.Resources;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Module.Profile.Common;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
  /// <summary>
  /// Holds the state of one device session: the driver, the current header and the per-mode sweep
  /// lists. Most getters read mMeasurementController, so the instance needs the constructor that
  /// takes a controller.
  /// </summary>
  public class CapoControlViewModel : ViewModelBase, IDeviceControllerModel {

    /// <summary>
    /// Shared controller that owns IsMeasuring, IsConnected, the current trafo check and the
    /// messenger used by this view model.
    /// </summary>
    protected readonly IMeasurementController mMeasurementController;
    /// <summary>
    /// Last connection status and type received; InitializeConnectionAsync compares them with each
    /// new message to skip repeats.
    /// </summary>
    protected DeviceConnectionStatus mConnectionStatus;
    /// <summary>
    /// Set only by SetDeviceDriverApplication and nulled by ReleaseDriver; several members cast it
    /// to ICapoAdapter.
    /// </summary>
    protected IDriverBase mDriver;
    protected ConnectionType mConnectionType;
    /// <summary>
    /// Compared by reference so that a repeated message carrying the same driver is ignored.
    /// </summary>
    protected Lazy<IDriver, IDriverMetadata> mDeviceApplication;
    /// <summary>
    /// Incremented at every run start and used with a colour as the identity key of the published
    /// header.
    /// </summary>
    protected int mHeaderId;

    private static readonly ILog mLogger = log4net.LogManager.GetLogger(typeof(CapoControlViewModel));
    /// <summary>
    /// Header of the running or last run; results are appended to its CapoResults collection as
    /// they arrive.
    /// </summary>
    private CAPOHeader mCurrentHeader;
    /// <summary>
    /// First relative time of the run, subtracted from later results; zero means it has not been
    /// captured yet.
    /// </summary>
    private double mTimeCorrection = 0;
    private CapoMeasurementMode mMeasurementMode;
    /// <summary>
    /// Starts true, so every start button stays disabled until the device or status checker reports
    /// the switch closed.
    /// </summary>
    private bool mIsTriggerOpen = true;
    private bool mIsGroundOpen = false;
    private bool mIsConnected = false;
    protected RandomPastelColorGenerator mColorGenerator = new RandomPastelColorGenerator();
    private String mRelTime = String.Empty;
    /// <summary>
    /// Becomes true when a continuous run ends, and is cleared when a new one starts and after
    /// storing.
    /// </summary>
    private bool mIsStoreEnabled = false;
    private String mSelectedFrequency = "10 Hz";
    private String mSelectedConfig = "UST A";
    
    /// <summary>
    /// Formatted relative time of the latest result; it is cleared when a run ends.
    /// </summary>
    public String RelTime
    {
      get => mRelTime;
      set
      {
        mRelTime = value;
        RaisePropertyChanged("RelTime");
      }
    }

    /// <summary>
    /// Static, so every instance shares these entries; unlike FrequencyComboSource it has no ±
    /// entries.
    /// </summary>
    public static ObservableCollection<String> FrequencySweepComboSource { get; set; } = new ObservableCollection<String> { "10 Hz", "15 Hz", "20 Hz", "30 Hz", "45 Hz", "55 Hz", "65 Hz", "80 Hz", "105 Hz", "140 Hz", "175 Hz", "220 Hz", "270 Hz", "335 Hz", "400 Hz" };
    public CapoResultPanelViewModel PanelContext { get; set; } = new CapoResultPanelViewModel();
    /// <summary>
    /// Serializes Disconnect, which runs on a thread-pool task, with ReleaseDriver during Cleanup.
    /// </summary>
    private readonly Object disconnectObject = new Object();
    /// <summary>
    /// Records which of the three sweep modes was chosen last through the sweep radio properties.
    /// </summary>
    public CapoMeasurementMode LastSelectedSweepMode { get; private set; } = CapoMeasurementMode.VoltageSweep;
    /// <summary>
    /// Filled on connect with the same voltages as VoltageComboSource.
    /// </summary>
    public static ObservableCollection<decimal> VoltageSweepComboSource { get; set; } = new ObservableCollection<decimal>(); 

    public String SelectedSweepFrequency { get; set; } = "10 Hz";

    public decimal SelectedSweepVoltage { get; set; } = 50;

    public String SelectedSweepConfig { get; set; } = "UST A";
    
    public static ObservableCollection<String> ConfigSweepComboSource { get; } = new ObservableCollection<String> {"UST A", "UST B", "UST A+B", "GST A+B", "GSTg A", "GSTg B", "GSTg A+B"};


    public static ObservableCollection<decimal> VoltageComboSource { get; set; } = new ObservableCollection<decimal>();
    
    /// <summary>
    /// GetFrequencyListIntegers parses these entries, including the "±" ones, to derive the
    /// frequency bounds.
    /// </summary>
    public static ObservableCollection<String> FrequencyComboSource { get; set; } = new ObservableCollection<String> { "10 Hz", "15 Hz", "20 Hz", "30 Hz", "45 Hz", "50 Hz ± 5%", "55 Hz", "60 Hz ± 5%", "65 Hz", "80 Hz", "105 Hz", "140 Hz", "175 Hz", "220 Hz", "270 Hz", "335 Hz", "400 Hz" };
    public static ObservableCollection<String> ConfigComboSource { get; } = new ObservableCollection<String> { "UST A", "UST B", "UST A+B", "GST A+B", "GSTg A", "GSTg B", "GSTg A+B" };
    public static ObservableCollection<CapoMeasurementTime> MeasurementTimeComboSource { get; } = new ObservableCollection<CapoMeasurementTime> { CapoMeasurementTime.Short, CapoMeasurementTime.Normal, CapoMeasurementTime.Long };

    private String mSweepValues = String.Empty;
    /// <summary>
    /// Remembered frequency sweep list, joined with ';'; it starts as the full
    /// FrequencySweepComboSource list.
    /// </summary>
    private String mCurrentFrequencySweepValues = "10 Hz;15 Hz;20 Hz;30 Hz;45 Hz;55 Hz;65 Hz;80 Hz;105 Hz;140 Hz;175 Hz;220 Hz;270 Hz;335 Hz;400 Hz";
    /// <summary>
    /// Remembered lists for the voltage and config sweeps; SweepValues writes into the one matching
    /// the current mode.
    /// </summary>
    private String mCurrentVoltageSweepValues = String.Empty;
    private String mCurrentConfigSweepValues = String.Empty;
    private String mCaption = "";

    /// <summary>
    /// Minimum gap in seconds between two recorded results in interval mode.
    /// </summary>
    public int IntervalSeconds { get; set; } = 5;
    /// <summary>
    /// Interval mode stops the driver once the current header holds this many results.
    /// </summary>
    public int IntervalSamples { get; set; } = 2;
    /// <summary>
    /// Defaults to Normal, the middle entry; its shortcut is appended to the mode shortcut sent to
    /// the driver.
    /// </summary>
    public CapoMeasurementTime SelectedMeasurementTime { get; set; } = MeasurementTimeComboSource[1];
    #region ctor

    /// <summary>
    /// ctor
    /// </summary>
    /// <param name="measurementController"></param>
    public CapoControlViewModel(IMeasurementController measurementController)
    {
      // The controller event is hooked first; InitializeMessenger must then run before any send,
      // because it swaps MessengerInstance for the controller's messenger.
      mMeasurementController = measurementController;
      mMeasurementController.TrafoCheckChanged += ControllerOnTrafoCheckChanged;

      InitializeMessenger();
      InitializeCommands();
    }

    /// <summary>
    /// Creates an instance with no controller, messenger registration or commands.
    /// </summary>
    public CapoControlViewModel()
    {

    }

    #endregion

    #region MVVM pattern

    /// <summary>
    /// Undoes the constructor's subscriptions and disposes the driver inside the disconnect lock,
    /// so this cannot overlap a Disconnect running on another thread.
    /// </summary>
    public override void Cleanup()
    {
      mMeasurementController.TrafoCheckChanged -= ControllerOnTrafoCheckChanged;
      MessengerInstance.Unregister(this);

      lock (disconnectObject)
      {
        ReleaseDriver();
      }

      base.Cleanup();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Forwards the controller's current trafo check on the shared messenger, tagged with a fixed
    /// token string that receivers match on.
    /// </summary>
    private void ControllerOnTrafoCheckChanged(object sender, EventArgs e)
    {
      MessengerInstance.Send(new NotificationMessage<TrafoCheck>(mMeasurementController.CurrentTrafoCheck, "{94460A7F-033C-4BE5-BBB8-8D8CDC7BC0EF}"));
    }

    #endregion

    #region Properties

    public IMeasurementController MeasurementControllerInstance => mMeasurementController;

    /// <summary>
    /// The setter refreshes every control state; the sweep radio properties write mMeasurementMode
    /// directly and refresh themselves.
    /// </summary>
    public CapoMeasurementMode MeasurementMode
    {
      get => mMeasurementMode;
      set
      {
        mMeasurementMode = value;
        RefreshControlStates();
      }
    }

    #region Start Single

    /// <summary>
    /// Starts the single measurement command.
    /// </summary>
    public RelayCommand StartSingleMeasurementCommand { get; private set; }

    /// <summary>
    /// Shows "Stop" only while a measurement runs in Single mode; otherwise it shows "Start".
    /// </summary>
    public String StartSingleMeasurementButtonText
    {
      get
      {
        if (!mMeasurementController.IsMeasuring || MeasurementMode != CapoMeasurementMode.Single)
        {
          return "Start";
        }

        return "Stop";
      }
    }

    /// <summary>
    /// Needs ground and trigger closed and a connection, and then either no measurement running or
    /// a single run in progress, so the button can stop it.
    /// </summary>
    public Boolean StartSingleMeasurementButtonEnabled
    {
      get
      {
        return !IsGroundOpen
            && !IsTriggerOpen
            && IsConnected
            && ((mMeasurementController.IsMeasuring && MeasurementMode == CapoMeasurementMode.Single)
            || !mMeasurementController.IsMeasuring);
      }
    }

    /// <summary>
    /// Starts or stops the single measurement.
    /// </summary>
    private void StartSingleMeasurementCommandExecutedAsync()
    {
      // When the trigger flag is open, a console message is posted and nothing else happens.
      if(!CheckSafetySwitch())
      {
        return;
      }

      // While measuring, the command acts as Stop and returns; IsMeasuring itself is cleared later
      // by driver_OnMeasurementOver.
      if(mMeasurementController.IsMeasuring){
        mDriver.StopMeasure();
        return;
      }

      PanelContext.Reset();
      // The mode must be set before Configure, because Configure takes its measure-mode string
      // from mMeasurementMode.
      MeasurementMode = CapoMeasurementMode.Single;
      Configure();
      // Only requests the start; the header and the IsMeasuring flag are set when the driver
      // raises OnMeasurementStarted.
      mDriver.StartMeasure(CapoMeasurementModeDummyEnum.Null);
    }

    /// <summary>
    /// Maps four exact device strings onto the ground and trigger flags and leaves the flags
    /// unchanged for any other message.
    /// </summary>
    private void driver_OnDeviceMessage(object sender, DeviceMessageEventArgs e)
    {
      if ("HVGnd,Closed".Equals(e.Message))
      {
        IsGroundOpen = false;
      }
      else if ("HVGnd,Open".Equals(e.Message))
      {
        IsGroundOpen = true;
      }

      if("Safety,Closed".Equals(e.Message))
      {
        IsTriggerOpen = false;
      } else if("Safety,Open".Equals(e.Message))
      {
        IsTriggerOpen = true;
      }

      // Every message except a disconnect notice is passed on to the shared driver message
      // handler.
      if(e.MessageType != DeviceMessageType.Disconnected)
      {
        Helper.DriverMessageHandler(MessengerInstance, e);
      }
    }

    /// <summary>
    /// Polled status results refresh the flags: an open HV loop counts as ground open, and the
    /// trigger flag is the inverse of the switch-closed state.
    /// </summary>
    private void StatusChecker_OnResultReceived(object sender, TaskerResultArgs e)
    {
      IsGroundOpen = ((ICapoAdapter)mDriver).IsHVLoopOpen;
      IsTriggerOpen = !((ICapoAdapter)mDriver).IsTriggerSwitchClose;
      // Passes the device's unsafe state and the emergency state to the controller.
      mMeasurementController.SetSecurityMode(((ICapoAdapter)mDriver).IsCapoUnSafe, mDriver.IsEmergencyPressed);
    }

    #endregion

    #region Start Continuous

    public RelayCommand StartContinuousMeasurementCommand { get; private set; }
    public RelayCommand StoreContinuousMeasurementCommand { get; private set; }

    public String StartContinuousMeasurementButtonText
    {
      get
      {
        if (!mMeasurementController.IsMeasuring || MeasurementMode != CapoMeasurementMode.Continuous)
        {
          return "Start";
        }

        return "Stop";
      }
    }

    public Boolean StartContinuousMeasurementButtonEnabled
    {
      get
      {
        return !IsGroundOpen
               && !IsTriggerOpen
               && IsConnected
               && ((mMeasurementController.IsMeasuring && MeasurementMode == CapoMeasurementMode.Continuous)
               || !mMeasurementController.IsMeasuring);
      }
    }

    /// <summary>
    /// Requires an idle continuous run whose header holds at least one result and that has not yet
    /// been stored.
    /// </summary>
    public Boolean StoreContinuousMeasurementButtonEnabled
    {
      get
      {
        return !mMeasurementController.IsMeasuring
               && MeasurementMode == CapoMeasurementMode.Continuous
               && mCurrentHeader != null
               && mCurrentHeader.CapoResults.Count > 0
               && mIsStoreEnabled;
      }
    }

    private void StartContinuousMeasurementCommandExecutedAsync()
    {
      if (!CheckSafetySwitch())
      {
        return;
      }

      if(mMeasurementController.IsMeasuring) {
        mDriver.StopMeasure();
        return;
      }
      // Cleared first so the previous run's results cannot be stored once a new run has begun.
      mIsStoreEnabled = false;

      PanelContext.Reset();
      MeasurementMode = CapoMeasurementMode.Continuous;
      Configure();
      mDriver.StartMeasure(CapoMeasurementModeDummyEnum.Null);
    }

    /// <summary>
    /// Saves the finished continuous measurement and publishes its results.
    /// </summary>
    private void StoreContinuousMeasurementCommandExecutedAsync()
    {
      Identity<int, System.Windows.Media.SolidColorBrush> identity;
      // The header is first added to the database here. Entity Framework's Add also inserts the
      // result objects reachable through its CapoResults collection.
      using (var context = new ToolboxDatabaseEntities())
      {
        context.CAPOHeaders.Add(mCurrentHeader);
        context.SaveChanges();
      }
      // Publishes the header and its results with the same two messages that non-continuous runs
      // send after each result.
      identity = new Identity<int, System.Windows.Media.SolidColorBrush>(mHeaderId, mColorGenerator.GetNextFromFixedColorList());
      var identDataSource = new IdentDataSource<CAPOHeader>(mCurrentHeader, identity);

      MessengerInstance.Send(identDataSource);
      MessengerInstance.Send(new NotificationMessage<IReadOnlyCollection<CAPOResult>>(new ReadOnlyCollection<CAPOResult>(mCurrentHeader.CapoResults.ToList()), "{887E059E-2070-4936-8E1B-8526CB8899D8}"));

      // Storing is allowed once per finished run.
      mIsStoreEnabled = false;
      RefreshControlStates();
    }

    #endregion

    #region Start Interval
    public RelayCommand StartIntervalMeasurementCommand { get; private set; }

    public String StartIntervalMeasurementButtonText
    {
      get
      {
        if (!mMeasurementController.IsMeasuring || MeasurementMode != CapoMeasurementMode.Interval)
        {
          return "Start";
        }
        return "Stop";
      }
    }

    public Boolean StartIntervalMeasurementButtonEnabled
    {
      get
      {
        return !IsGroundOpen
               && !IsTriggerOpen
               && IsConnected
               && ((mMeasurementController.IsMeasuring && MeasurementMode == CapoMeasurementMode.Interval)
               || !mMeasurementController.IsMeasuring);
      }
    }

    /// <summary>
    /// Same flow as the single start; interval spacing and the sample limit are applied in
    /// DriverSendResult.
    /// </summary>
    private void StartIntervalMeasurementCommandExecutedAsync()
    {
      if (!CheckSafetySwitch())
      {
        return;
      }

      if (mMeasurementController.IsMeasuring)
      {
        mDriver.StopMeasure();
        return;
      }

      PanelContext.Reset();
      MeasurementMode = CapoMeasurementMode.Interval;
      Configure();
      mDriver.StartMeasure(CapoMeasurementModeDummyEnum.Null);
    }
    #endregion
    #region StartSweepMeasurement

    /// <summary>
    /// Radio binding. A false value is ignored, because selecting the other radio switches the
    /// mode. Selecting this one loads its remembered list into SweepValues.
    /// </summary>
    public Boolean IsFrequencySweepSelected
    {
      get
      {
        return mMeasurementMode == CapoMeasurementMode.FrequencySweep;
      }
      set
      {
        if (!value || mMeasurementMode == CapoMeasurementMode.FrequencySweep)
          return;
        // The mode is set before SweepValues so that the setter stores the list into this mode's
        // memory and not the previous one's.
        mMeasurementMode = CapoMeasurementMode.FrequencySweep;
        SweepValues = mCurrentFrequencySweepValues;
        LastSelectedSweepMode = mMeasurementMode;
        RefreshControlStates();
      }
    }

    public Boolean IsVoltageSweepSelected
    {
      get
      {
        return mMeasurementMode == CapoMeasurementMode.VoltageSweep;
      }
      set
      {
        if (!value || mMeasurementMode == CapoMeasurementMode.VoltageSweep)
          return;
        mMeasurementMode = CapoMeasurementMode.VoltageSweep;
        SweepValues = mCurrentVoltageSweepValues;
        LastSelectedSweepMode = mMeasurementMode;
        RefreshControlStates();
      }
    }

    public Boolean IsConfigSweepSelected
    {
      get
      {
        return mMeasurementMode == CapoMeasurementMode.ConfigSweep;
      }
      set
      {
        if (!value || mMeasurementMode == CapoMeasurementMode.ConfigSweep)
          return;
        mMeasurementMode = CapoMeasurementMode.ConfigSweep;
        SweepValues = mCurrentConfigSweepValues;
        LastSelectedSweepMode = mMeasurementMode;
        RefreshControlStates();
      }
    }

    /// <summary>
    /// The setter also copies the value into the remembered list of the current sweep mode; outside
    /// the sweep modes only mSweepValues changes.
    /// </summary>
    public String SweepValues
    {
      get => mSweepValues;
      set
      {
        mSweepValues = value;
        if (mMeasurementMode == CapoMeasurementMode.VoltageSweep) { mCurrentVoltageSweepValues = mSweepValues; }
        if (mMeasurementMode == CapoMeasurementMode.FrequencySweep) { mCurrentFrequencySweepValues = mSweepValues; }
        if (mMeasurementMode == CapoMeasurementMode.ConfigSweep) { mCurrentConfigSweepValues = mSweepValues; }
        RaisePropertyChanged(nameof(SweepValues));
      }
    }

    /// <summary>
    /// Enabled when the list has text and the common controls are enabled.
    /// </summary>
    public Boolean IsClearSweepStepButtonEnabled => SweepValues.Length > 0 && CommonControlsEnabled;

    public RelayCommand ClearSweepStepCommand { get; private set; }

    private void ClearSweepStepCommandExecutedAsync()
    {
      SweepValues = String.Empty;
      // Raised by hand because IsClearSweepStepButtonEnabled is computed and raises no
      // notification of its own.
      RaisePropertyChanged(nameof(IsClearSweepStepButtonEnabled));
    }

    public RelayCommand AddSweepStepCommand { get; private set; }

    /// <summary>
    /// Appends the chosen value of the active sweep kind. For example, "100;250" with voltage 500
    /// becomes "100;250;500". Each += goes through the SweepValues setter.
    /// </summary>
    private void AddSweepStepCommandExecutedAsync()
    {
      if(SweepValues.Length != 0) { SweepValues += ";"; }
      if (mMeasurementMode == CapoMeasurementMode.VoltageSweep) { SweepValues += SelectedSweepVoltage.ToString(); }
      else if (mMeasurementMode == CapoMeasurementMode.FrequencySweep) { SweepValues += SelectedSweepFrequency; }
      else if (mMeasurementMode == CapoMeasurementMode.ConfigSweep) { SweepValues += SelectedSweepConfig; }
      RaisePropertyChanged(nameof(IsClearSweepStepButtonEnabled));
    }

    public RelayCommand StartSweepMeasurementCommand { get; private set; }

    public String StartSweepMeasurementButtonText
    {
      get
      {
        // The sweep button shows Stop while any frequency, voltage or config sweep is running.
        if (!mMeasurementController.IsMeasuring || (MeasurementMode != CapoMeasurementMode.FrequencySweep
            && MeasurementMode != CapoMeasurementMode.VoltageSweep && MeasurementMode != CapoMeasurementMode.ConfigSweep))
        {
          return "Start";
        }
        return "Stop";
      }
    }

    /// <summary>
    /// Like the other start buttons, but it also needs a non-empty sweep list.
    /// </summary>
    public Boolean StartSweepMeasurementButtonEnabled
    {
      get
      {
        return !IsGroundOpen
               && !IsTriggerOpen
               && SweepValues != null
               && SweepValues.Length > 0
               && IsConnected
               && ((mMeasurementController.IsMeasuring && (MeasurementMode == CapoMeasurementMode.FrequencySweep
                   || MeasurementMode == CapoMeasurementMode.VoltageSweep || MeasurementMode == CapoMeasurementMode.ConfigSweep))
               || !mMeasurementController.IsMeasuring);
      }
    }

    /// <summary>
    /// Starts a sweep. The mode is already set by the sweep radio properties, so MeasurementMode
    /// and Configure are not called here.
    /// </summary>
    private void StartSweepMeasurementCommandExecutedAsync()
    {
      if (!CheckSafetySwitch())
      {
        return;
      }

      if (mMeasurementController.IsMeasuring)
      {
        mDriver.StopMeasure();
        return;
      }

      PanelContext.Reset();

      // Builds one configuration for each ';'-separated entry, starting from the current single
      // selections and replacing the swept field. For example, "10 Hz;20 Hz" at 500 V and UST A
      // gives two settings that differ only in Freq.
      List<CapoConfiguration> settings = new List<CapoConfiguration>();
      String[] values = SweepValues.Split(';');
      foreach (String value in values)
      {
        CapoConfiguration setting = new CapoConfiguration();
        setting.Freq = SelectedFrequency;
        setting.Caption = Caption;
        setting.Utest_V = SelectedVoltage.ToString();
        setting.TestMode = SelectedConfig;
        setting.MeasureMode = GetMeasurementModeString(MeasurementMode);
        if (mMeasurementMode == CapoMeasurementMode.FrequencySweep) { setting.Freq = value; }
        else if (mMeasurementMode == CapoMeasurementMode.VoltageSweep) { setting.Utest_V = value; }
        else if (mMeasurementMode == CapoMeasurementMode.ConfigSweep) { setting.TestMode = value; }
        settings.Add(setting);
      }

      ((ICapoAdapter)mDriver).StartMeasure(settings);

    }

    #endregion

    /// <summary>
    /// Reports the first problem in priority order: no connection, then ground, then trigger; it
    /// returns an empty string when none applies.
    /// </summary>
    public String StatusMessage
    {
      get
      {
        if (!IsConnected)
        {
          return "NOT CONNECTED";
        }

        if (IsGroundOpen)
        {
          return "CONNECT GROUND";
        }

        if (IsTriggerOpen)
        {
          return "PUSH AND HOLD SAFETY SWITCH TO MEASURE";
        }

        return String.Empty;
      }
    }

    #endregion
    /// <summary>
    /// Each flag setter mirrors its value to the result panel and refreshes all control states.
    /// </summary>
    public Boolean IsTriggerOpen
    {
      get { return mIsTriggerOpen; }
      set
      {
        mIsTriggerOpen = value;
        PanelContext.IsTriggerOpen = value;
        RefreshControlStates();
      }
    }

    public Boolean IsGroundOpen
    {
      get { return mIsGroundOpen; }
      set
      {
        mIsGroundOpen = value;
        PanelContext.IsGroundOpen = value;
        RefreshControlStates();
      }
    }

    public Boolean IsConnected
    {
      get { return mIsConnected; }
      set
      {
        mIsConnected = value;
        PanelContext.IsConnected = value;
        // Also pushes the value to the shared controller, which CommonControlsEnabled and
        // ConfigControlsEnabled read.
        mMeasurementController.IsConnected = value;
        RefreshControlStates();
      }
    }

    #region Private methods


    private void RefreshButtons()
    {
      RaisePropertyChanged("StartSingleMeasurementButtonText");
      RaisePropertyChanged("StartSingleMeasurementButtonEnabled");

      RaisePropertyChanged("StartContinuousMeasurementButtonText");
      RaisePropertyChanged("StartContinuousMeasurementButtonEnabled");
      RaisePropertyChanged("StoreContinuousMeasurementButtonEnabled");

      RaisePropertyChanged("StartIntervalMeasurementButtonText");
      RaisePropertyChanged("StartIntervalMeasurementButtonEnabled");

      RaisePropertyChanged("StartSweepMeasurementButtonText");
      RaisePropertyChanged("StartSweepMeasurementButtonEnabled");
    }

    /// <summary>
    /// The computed properties raise no notifications themselves, so any new state-dependent
    /// property must be added to this list.
    /// </summary>
    private void RefreshControlStates()
    {
      RefreshButtons();
      RaisePropertyChanged("FrequencyDropDownEnabled");
      RaisePropertyChanged("CommonControlsEnabled");
      RaisePropertyChanged("ConfigControlsEnabled");
      RaisePropertyChanged("IsTriggerOpen");
      RaisePropertyChanged("IsGroundOpen");
      RaisePropertyChanged("IsConnected");
      RaisePropertyChanged("StatusMessage");
      RaisePropertyChanged("AllowPercentInFrequency");
      RaisePropertyChanged("IsVoltageSweepSelected");
      RaisePropertyChanged("IsConfigSweepSelected");
      RaisePropertyChanged("IsFrequencySweepSelected");
      RaisePropertyChanged("FrequencyDropDownEnabled");
      RaisePropertyChanged("VoltageDropDownEnabled");
      RaisePropertyChanged("ConfigDropDownEnabled");
      RaisePropertyChanged("IsClearSweepStepButtonEnabled");
      RaisePropertyChanged("IsMeasuring");
    }

    /// <summary>
    /// Disabled when the controller is disconnected or ground is open. A continuous run keeps the
    /// controls enabled while it runs, because the voltage, frequency and config setters
    /// reconfigure the driver live.
    /// </summary>
    public Boolean CommonControlsEnabled
    {
      get
      {
        if (!mMeasurementController.IsConnected || IsGroundOpen)
        {
          return false;
        }

        if (MeasurementMode == CapoMeasurementMode.Continuous)
        {
          return true;
        }

        return !mMeasurementController.IsMeasuring;
      }
    }

    public Boolean FrequencyDropDownEnabled => MeasurementMode != CapoMeasurementMode.FrequencySweep;
    public Boolean VoltageDropDownEnabled => MeasurementMode != CapoMeasurementMode.VoltageSweep;
    public Boolean ConfigDropDownEnabled => MeasurementMode != CapoMeasurementMode.ConfigSweep;
    /// <summary>
    /// Only single mode offers the tolerance entries of the frequency list.
    /// </summary>
    public Boolean AllowPercentInFrequency => MeasurementMode == CapoMeasurementMode.Single;


    /// <summary>
    /// Like CommonControlsEnabled, but disabled during any running measurement, continuous
    /// included.
    /// </summary>
    public Boolean ConfigControlsEnabled
    {
      get
      {
        if (!mMeasurementController.IsConnected || IsGroundOpen)
        {
          return false;
        }

        return !mMeasurementController.IsMeasuring;
      }
    }

    public String Caption
    {
      get => mCaption;
      set
      {
        if (value == mCaption) return;
        mCaption = value;
        RaisePropertyChanged(nameof(Caption));
      }
    }

    #region Combobox

    private Decimal mSelectedVoltage;
    private Decimal mVoltageMinimumValue;
    private Decimal mVoltageMaximumValue;

    /// <summary>
    /// During a continuous run each change is sent to the driver at once through Configure.
    /// </summary>
    public Decimal SelectedVoltage
    {
      get => mSelectedVoltage;
      set
      {
        mSelectedVoltage = value;
        if (mMeasurementController.IsMeasuring && mMeasurementMode == CapoMeasurementMode.Continuous)
        {
          Configure();
        }
        RaisePropertyChanged(nameof(SelectedVoltage));
      }
    }

    public Decimal VoltageMinimumValue
    {
      get => mVoltageMinimumValue;
      set
      {
        if (value == mVoltageMinimumValue) return;
        mVoltageMinimumValue = value;
        RaisePropertyChanged(nameof(VoltageMinimumValue));
      }
    }

    public Decimal VoltageMaximumValue
    {
      get => mVoltageMaximumValue;
      set
      {
        if (value == mVoltageMaximumValue) return;
        mVoltageMaximumValue = value;
        RaisePropertyChanged(nameof(VoltageMaximumValue));
      }
    }

    /// <summary>
    /// Raises no change notification itself; only Configure raises one when it rewrites the value.
    /// </summary>
    public String SelectedFrequency
    {
      get
      {
        return mSelectedFrequency;
      }

      set
      {
        mSelectedFrequency = value;
        if (mMeasurementController.IsMeasuring && mMeasurementMode == CapoMeasurementMode.Continuous)
        {
          Configure();
        }
      }
    }

    /// <summary>
    /// Derived from FrequencyComboSource; with the current entries the range is 10 to 400, and
    /// int.Parse throws if an entry does not reduce to a number.
    /// </summary>
    public float FrequencyMinimumValue => GetFrequencyListIntegers().Min();

    public float FrequencyMaximumValue => GetFrequencyListIntegers().Max() ;

    /// <summary>
    /// Parses the frequency combo entries into distinct whole Hz values.
    /// </summary>
    private List<int> GetFrequencyListIntegers()
    {
      List<int> frequencies = new List<int>();
      foreach (String entry in FrequencyComboSource)
      {
        // Upper-cases the text, strips spaces and "HZ", then cuts at "±". For example, "50 Hz ±
        // 5%" becomes "50±5%" and then "50". Repeated values are kept once.
        String text = entry.ToUpper();
        text = text.Replace(" ", String.Empty);
        text = text.Replace("HZ", String.Empty);
        if (text.Contains("±"))
        {
          text = text.Substring(0, text.IndexOf("±"));
        }
        if (!frequencies.Contains(int.Parse(text)))
        {
          frequencies.Add(int.Parse(text));
        }
      }
      return frequencies;
    }

    public String SelectedConfig
    {
      get
      {
        return mSelectedConfig;
      }

      set
      {
        mSelectedConfig = value;
        if (mMeasurementController.IsMeasuring && mMeasurementMode == CapoMeasurementMode.Continuous)
        {
          Configure();
        }
      }
    }

    #endregion

    #region Commands
    /// <summary>
    /// Called by the messenger for connection messages. It returns early when status and type are
    /// unchanged and the driver is already connected over serial or USB.
    /// </summary>
    private async void InitializeConnectionAsync(InternalMessage<KeyValuePair<ConnectionType, DeviceConnectionStatus>> message)
    {
      if (mConnectionStatus == message.Content.Value)
      {
        if (mConnectionType == message.Content.Key)
        {
          if (mDriver.IsSerialConnected || mDriver.IsUsbConnected)
          {
            return;
          }
        }
      }

      // The new values are stored before dispatching, so the next message is compared against
      // them.
      mConnectionType = message.Content.Key;
      mConnectionStatus = message.Content.Value;

      switch (mConnectionStatus)
      {
        case DeviceConnectionStatus.Connected:
          await ConnectAsync();
          break;
        case DeviceConnectionStatus.Disconnected:
          // Disconnect runs on the thread pool because it blocks on the lock and the driver call.
          await Task.Run(() => Disconnect());
          break;
        default:
          break;
      }
    }

    private void InitializeCommands()
    {
      StartSingleMeasurementCommand = new RelayCommand(StartSingleMeasurementCommandExecutedAsync);
      StartContinuousMeasurementCommand = new RelayCommand(StartContinuousMeasurementCommandExecutedAsync);
      StoreContinuousMeasurementCommand = new RelayCommand(StoreContinuousMeasurementCommandExecutedAsync);
      StartIntervalMeasurementCommand = new RelayCommand(StartIntervalMeasurementCommandExecutedAsync);
      StartSweepMeasurementCommand = new RelayCommand(StartSweepMeasurementCommandExecutedAsync);
      AddSweepStepCommand = new RelayCommand(AddSweepStepCommandExecutedAsync);
      ClearSweepStepCommand = new RelayCommand(ClearSweepStepCommandExecutedAsync);
    }

    #endregion

    /// <summary>
    /// Returns false and posts a console message while the trigger flag is open; it does not query
    /// the device.
    /// </summary>
    private Boolean CheckSafetySwitch()
    {
      if (IsTriggerOpen)
      {
        MessengerInstance.Send(new ConsoleMessage(StaticUi.SAFETY_SWITCH_OPEN));
        return false;
      }
      return true;
    }

    #region High Voltage step
    
    /// <summary>
    /// Sends a configuration built from the current caption, selections and mode.
    /// </summary>
    private void Configure()
    {
      Configure(this.Caption, this.SelectedFrequency, this.SelectedVoltage, this.SelectedConfig, mMeasurementMode);
    }

    /// <summary>
    /// The measure-mode string combines the mode's shortcut with the selected measurement time.
    /// </summary>
    private void Configure(String caption, String frequency, Decimal voltage, String config, CapoMeasurementMode mode)
    {
      // Combobox frequency values sometimes have a +/- tag.
      if (frequency.Contains("+/-"))
      {
        // Single mode keeps the tolerance by turning the "+/-" marker into a space and dropping
        // "%". Other modes cut the text at the marker and write it back to SelectedFrequency.
        if (mode == CapoMeasurementMode.Single)
        {
          frequency = frequency.Replace("+/-", " ");
          frequency = frequency.Replace("%", "");
        }
        else
        {
          frequency = frequency.Substring(0, frequency.IndexOf("+/-"));
          // During a continuous run this setter calls Configure again; the truncated value no
          // longer contains the marker, so that nested call does not truncate.
          SelectedFrequency = frequency;
          RaisePropertyChanged(nameof(SelectedFrequency));
        }
      }
      var setting = new CapoConfiguration
      {
        Caption = caption,
        Freq = frequency.ToString(),
        Utest_V = voltage.ToString(),
        TestMode = config,
        MeasureMode = GetMeasurementModeString(mode)
      };

      // The second console message follows only if SetConfiguration returns without throwing.
      MessengerInstance.Send(new ConsoleMessage(MessageCollection.SetConfiguration));
      mDriver.SetConfiguration(setting);
      MessengerInstance.Send(new ConsoleMessage(MessageCollection.SetConfigurationOk));

    }
    #endregion

    /// <summary>
    /// Connects over the chosen link, checks the licence, hooks the driver events, starts status
    /// polling and fills the voltage lists. Any failure disconnects, logs and reports the error.
    /// </summary>
    private async Task ConnectAsync()
    {
      try
      {
        MessengerInstance.Send(new ConsoleMessage(MessageCollection.Connecting));

        switch (mConnectionType)
        {
          case ConnectionType.USB:
            {
              if (!mDriver.IsUsbConnected)
              {
                // The communication mode is set before Connect, which runs on the thread pool and
                // is skipped when the link is already up.
                mDriver.SetUsbCommunicationMode();
                await Task.Run(() => { mDriver.Connect(); });
              }
              break;
            }
          case ConnectionType.Serial:
            {
              if (!mDriver.IsSerialConnected)
              {
                mDriver.SetSerialCommunicationMode();
                await Task.Run(() => { mDriver.Connect(); });
              }
              break;
            }
        }
        // When the licence check fails, the driver is disconnected before any event handler is
        // attached.
        if (!LicenceChecker.Check(mMeasurementController, mDriver.License))
        {
          await Task.Run(() => Disconnect());
          return;
        }
        mDriver.SwitchedToLocal += DriverSwitchedToLocal;
        mDriver.OnSendResult += DriverSendResult;
        mDriver.OnMeasurementOver += driver_OnMeasurementOver;
        mDriver.OnMeasurementStarted += driver_OnMeasurementStarted;
        mDriver.OnDeviceMessage += driver_OnDeviceMessage;

        ((ICapoAdapter)mDriver).StatusChecker.Start();
        ((ICapoAdapter)mDriver).StatusChecker.OnResultReceived += StatusChecker_OnResultReceived;

        // The IsConnected setter already updates the panel and control states.
        IsConnected = true;
        PanelContext.IsConnected = true;
        RefreshControlStates();

        MessengerInstance.Send(new ConsoleMessage(MessageCollection.ConnectionOk));

        // Init Voltage Combo Box

        if (IsConnected)
        {
          // Default voltage steps; a device name starting with "CAPO12" replaces them with the
          // larger list.
          var values = new List<decimal>() { 100, 250, 500, 750, 1000, 1300, 1700, 2000, 2250, 2500 };
          if (mDriver.DeviceName.StartsWith("CAPO12"))
          {
            values.Clear();
            values.AddRange(new decimal[] { 100, 250, 500, 1000, 2000, 3000, 5000, 7500, 10000, 12000 });
          }
          
          // The steps joined with ';', for example "100;250;500;…", become the remembered voltage
          // sweep list.
          mCurrentVoltageSweepValues = string.Join(";", values);
          SweepValues = mCurrentVoltageSweepValues;

          VoltageComboSource.Clear();
          VoltageSweepComboSource.Clear();
          foreach (decimal voltage in values)
          {
            VoltageComboSource.Add(voltage);
            VoltageSweepComboSource.Add(voltage);
          }
          // The bounds come from the same list: 100 to 2500 by default, 100 to 12000 for the
          // CAPO12 list.
          VoltageMinimumValue = values.Min();
          VoltageMaximumValue = values.Max();

          SelectedSweepVoltage = values[0];
          // SelectedSweepVoltage is an auto-property, so its change is raised by hand; the
          // SelectedVoltage setter raises its own.
          RaisePropertyChanged(nameof(SelectedSweepVoltage));
          SelectedVoltage = values[0];
        }
      }
      catch (Exception ex)
      {
        await Task.Run(() => Disconnect());

        mLogger.Error(ex.Message, ex);

        MessengerInstance.Send(new ConsoleMessage(ex.Message));

        // These three exception types are reported in a popup; any other exception is re-thrown
        // after the disconnect and logging.
        if(ex is FirmwareVersionException || ex is CommunicationException || ex is DriverConnectionException)
        {
          MessengerInstance.Send(new PopupMessage(MessageType.Error, ex.Message));
        } else
        {
          throw;
        }
      }
    }

    /// <summary>
    /// Driver_s the on measurement over.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void driver_OnMeasurementOver(object sender, EventArgs e)
    {
      // Clears the measuring state everywhere before the mode-specific steps.
      mMeasurementController.IsMeasuring = false;
      RelTime = string.Empty;
      PanelContext.IsActive = false;
      RefreshControlStates();

      if (mMeasurementMode == CapoMeasurementMode.Interval)
      {
        // Resets the interval timestamp to its default, so the first result of the next interval
        // run is recorded at once.
        mLastIntervalMeasurement = new DateTime();
      }
      else if (mMeasurementMode == CapoMeasurementMode.Continuous)
      {
        // Only a finished continuous run becomes storable.
        mIsStoreEnabled = true;
      }
      MessengerInstance.Send(new ConsoleMessage(MessageCollection.MeasurementStop));
    }

    /// <summary>
    /// Driver_s the on measurement begin.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void driver_OnMeasurementStarted(object sender, EventArgs e)
    {
      // Starting a run resets the relative-time zero point and numbers a new header.
      mMeasurementController.IsMeasuring = true;
      PanelContext.IsActive = true;
      mTimeCorrection = 0;
      RefreshControlStates();
      MessengerInstance.Send(new ConsoleMessage(MessageCollection.MeasurementStart));

      mHeaderId++;
      using (var context = new ToolboxDatabaseEntities())
      {
        var formater = new FormatCapo.Volt<double>(d => d);
        mCurrentHeader = context.CAPOHeaders.Create();
        // Keeps only the first space-separated word of the device name.
        mCurrentHeader.DeviceName = mDriver.DeviceName.Split(' ')[0];
        mCurrentHeader.DeviceSerial = mDriver.DeviceSerial.ToString();
        mCurrentHeader.Date = DateTime.Now;
        mCurrentHeader.Guid = Guid.NewGuid();
        mCurrentHeader.Remarks = string.Empty;
        mCurrentHeader.LastChangeTime = DateTime.Now;
        mCurrentHeader.OilCorrectionTable = String.Empty;
        mCurrentHeader.TrafoCheckId = mMeasurementController.CurrentTrafoCheck.Id;
        mCurrentHeader.Mode = mMeasurementMode.Description;
        // Setting holds the formatted voltage, or the raw sweep list in the three sweep modes.
        mCurrentHeader.Setting = formater.Format(((double)SelectedVoltage)) ?? "";
        if (mMeasurementMode == CapoMeasurementMode.FrequencySweep
          || mMeasurementMode == CapoMeasurementMode.VoltageSweep
          || mMeasurementMode == CapoMeasurementMode.ConfigSweep)
          mCurrentHeader.Setting = mSweepValues;
        // Overwrites the empty value assigned above with the selected frequency plus " Hz".
        mCurrentHeader.OilCorrectionTable = SelectedFrequency + " Hz";
        mCurrentHeader.Cn = string.Empty;
        // A continuous run's header stays unsaved until the store command.
        if (mMeasurementMode != CapoMeasurementMode.Continuous)
        {
          context.CAPOHeaders.Add(mCurrentHeader);
          context.SaveChanges();
        }
      }
      // The header is linked to the current trafo check in every mode, saved or not.
      mMeasurementController.CurrentTrafoCheck.CAPOHeaders.Add(mCurrentHeader);
    }

    /// <summary>
    /// The default DateTime value means no interval result has been recorded in this run yet.
    /// </summary>
    private DateTime mLastIntervalMeasurement;

    /// <summary>
    /// Drivers the send result.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="MeasurementResultArgs"/> instance containing the event data.</param>
    private void DriverSendResult(object sender, MeasurementResultArgs e)
    {
      // Handles every result the driver sends and decides whether it becomes a stored record.
      CapoMeasurement measurement = (CapoMeasurement)e.Result;

      // Adjust zero offset of rel time when starts up
      if (mTimeCorrection == 0)
        mTimeCorrection = (double)measurement.RelTime_s.Value;

      // Rel Time
      if (measurement.RelTime_s.Value != 0)
      {
        // For example, a first RelTime of 12.4 s becomes the zero point, so that result shows 0
        // and a later 17.4 s shows 5.0. Results with a RelTime of 0 do not update the panel.
        measurement.RelTime_s.Value -= mTimeCorrection;
        PanelContext.CapoMeasurement = measurement;
        RelTime = measurement.RelTime_s.FmtValUnit();
      }

      // Single and sweep modes record only results flagged "L"; continuous and interval modes
      // record every result.
      if ((mMeasurementMode != CapoMeasurementMode.Continuous)
        && (mMeasurementMode != CapoMeasurementMode.Interval)
        && (!"L".Equals(measurement.Flags))) 
      {
        return;
      }

      // Interval measurement wait interval before print
      if (mMeasurementMode == CapoMeasurementMode.Interval)
      {
        // With 5 seconds, results arriving at 0, 2, 4 and 6 s are recorded at 0 and 6 s.
        if (mLastIntervalMeasurement == new DateTime() 
          ||     (DateTime.Now - mLastIntervalMeasurement).TotalMilliseconds >= IntervalSeconds * 1000
          )
        {
          mLastIntervalMeasurement = DateTime.Now;
        }
        else
        {
          return;
        }
      }

      MessengerInstance.Send(new ConsoleMessage(MessageCollection.Measuring));
      
      var formater = new FormatCapo.Volt<double>(d => d);
      Identity<int, System.Windows.Media.SolidColorBrush> identity;
      using (var context = new ToolboxDatabaseEntities())
      {
        // The result is built in a new context, and its header is set both as a navigation and as
        // an id.
        CAPOResult result = context.CAPOResults.Create();
        result.LastChangeTime = DateTime.Now;
        result.Date = DateTime.Now;
        result.FTand = (float)measurement.Tand.Value;
        result.Temp = (float)measurement.Temp.Value;
        result.Freq = (float)measurement.Freq.Value;
        result.Guid = Guid.NewGuid();
        result.CAPOHeader = mCurrentHeader;
        result.CAPOHeaderId = mCurrentHeader.Id;
        result.Config = measurement.TestSetup;
        result.Caption = Caption;
        result.FCx = (float)measurement.Cxp.Value;
        result.Utest = (float)measurement.Ux.Value;
        result.TimeRel = measurement.RelTime_s.Value;
        // Formatted voltage followed by its unit.
        result.UtestRange = formater.Format((double)SelectedVoltage) + " " + formater.Unit(((double)SelectedVoltage));
        result.FreqRange = SelectedFrequency + " Hz";
        result.Cx = measurement.Cxp.FmtValUnit();
        result.Tand = measurement.Tand.FmtVal();
        result.Ix = (float)measurement.Ix_mA.Value;
        result.It = (float)measurement.Itrms_mA.Value;
        result.In = (float)measurement.In_mA.Value;

        // The in-memory collection always grows; the database is written only outside continuous
        // mode, by attaching the saved header and adding the result.
        mCurrentHeader.CapoResults.Add(result);
        if (mMeasurementMode != CapoMeasurementMode.Continuous)
        {
          context.CAPOHeaders.Attach(mCurrentHeader);
          context.CAPOResults.Add(result);
          context.SaveChanges();
        }
      }
      identity = new Identity<int, System.Windows.Media.SolidColorBrush>(mHeaderId, mColorGenerator.GetNextFromFixedColorList());
      var identDataSource = new IdentDataSource<CAPOHeader>(mCurrentHeader, identity);

      // Outside continuous mode the header and a snapshot of all its results are published after
      // every recorded result.
      if (mMeasurementMode != CapoMeasurementMode.Continuous)
      {
        MessengerInstance.Send(identDataSource);
        MessengerInstance.Send(new NotificationMessage<IReadOnlyCollection<CAPOResult>>(new ReadOnlyCollection<CAPOResult>(mCurrentHeader.CapoResults.ToList()), "{887E059E-2070-4936-8E1B-8526CB8899D8}"));
      }
      // For example, with IntervalSamples 2 the driver is told to stop after the second recorded
      // result.
      if (mMeasurementMode == CapoMeasurementMode.Interval && mCurrentHeader.CapoResults.Count >= IntervalSamples)
      {
        mDriver.StopMeasure();
      }
    }


    /// <summary>
    /// drivers the on switched to local.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void DriverSwitchedToLocal(object sender, EventArgs e)
    {
      // Clears the controller's connection flag only; this view model's IsConnected is left
      // unchanged.
      MessengerInstance.Send(new ConsoleMessage(StaticUi.SWITCHED_LOCAL));
      if (mMeasurementController.IsConnected)
      {
        mMeasurementController.IsConnected = false;
      }
    }

    private void Disconnect()
    {
      // Returns when ReleaseDriver has already removed the driver.
      if (mDriver == null) { return; }

      lock (disconnectObject)
      {
        // The finally block detaches all handlers, stops polling and resets the flags, even when
        // the driver's Disconnect throws.
        try
        {
          if (mDriver.IsConnected)
            mDriver.Disconnect();
        }
        finally
        {
          mDriver.SwitchedToLocal -= DriverSwitchedToLocal;
          mDriver.OnSendResult -= DriverSendResult;
          mDriver.OnMeasurementOver -= driver_OnMeasurementOver;
          mDriver.OnMeasurementStarted -= driver_OnMeasurementStarted;
          mDriver.OnDeviceMessage -= driver_OnDeviceMessage;
          ((ICapoAdapter)mDriver).StatusChecker.Stop();
          ((ICapoAdapter)mDriver).StatusChecker.OnResultReceived -= StatusChecker_OnResultReceived;
          IsConnected = false;
          PanelContext.IsConnected = false;
          PanelContext.Reset();


          MessengerInstance.Send(new ConsoleMessage(MessageCollection.ConnectionClosed));
        }
      }
      // Refreshes outside the lock after the state has been reset.
      RefreshControlStates();
    }

    /// <summary>
    /// initialize all messages
    /// </summary>
    private void InitializeMessenger()
    {
      // Every later registration and send uses the controller's messenger, which other components
      // share.
      MessengerInstance = mMeasurementController.ControllerMessenger;
      MessengerInstance.Register<InternalMessage<Lazy<IDriver, IDriverMetadata>>>(this, SetDeviceDriverApplication);
      MessengerInstance.Register<InternalMessage<IUsbDevice>>(this, SetUsbDevice);
      // Every string InternalMessage on the shared messenger reaches SetSerialChannel.
      MessengerInstance.Register<InternalMessage<String>>(this, SetSerialChannel);
      MessengerInstance.Register<InternalMessage<KeyValuePair<ConnectionType, DeviceConnectionStatus>>>(this, InitializeConnectionAsync);
    }

    /// <summary>
    /// Ignores a repeated name and applies only names containing "COM".
    /// </summary>
    private void SetSerialChannel(InternalMessage<String> message)
    {
      if (mDriver.SerialPortName == message.Content)
      {
        return;
      }

      if (message.Content.Contains("COM"))
      {
        mDriver.SerialPortName = message.Content;
      }
    }

    /// <summary>
    /// An open device is closed before it is handed over, and it is assigned only when the driver
    /// has no USB device yet.
    /// </summary>
    private void SetUsbDevice(InternalMessage<IUsbDevice> message)
    {
      if (message.Content != null)
      {
        if (message.Content.IsOpen)
        {
          message.Content.Close();
        }

        if (mDriver.UsbDevice == null)
        {
          mDriver.UsbDevice = message.Content;
        }
      }
    }

    /// <summary>
    /// A null driver or the same one as before is ignored. Otherwise the old driver is released and
    /// disposed first. Only ConnectionChanged is hooked here; the measurement events are hooked in
    /// ConnectAsync.
    /// </summary>
    private void SetDeviceDriverApplication(InternalMessage<Lazy<IDriver, IDriverMetadata>> message)
    {
      if (mDeviceApplication == message.Content || message.Content == null)
      {
        return;
      }

      ReleaseDriver();
      mDeviceApplication = message.Content;
      mDriver = mDeviceApplication.Value.DeviceControlDriver;
      mDriver.ConnectionChanged += driver_ConnectionChanged;
    }

    /// <summary>
    /// Writes IsConnected only when it differs, but refreshes control states on every event.
    /// </summary>
    private void driver_ConnectionChanged(object sender, ConnectionEventArgs e)
    {
      if (IsConnected != e.IsConnected)
      {
        IsConnected = e.IsConnected;
      }

      RefreshControlStates();
    }

    /// <summary>
    /// Detaches every handler this class may have attached, stops polling, disposes the driver and
    /// nulls it, so a later Disconnect returns at once.
    /// </summary>
    private void ReleaseDriver()
    {
      if (mDriver == null)
      {
        return;
      }
      mDriver.ConnectionChanged -= driver_ConnectionChanged;
      mDriver.OnDeviceMessage -= driver_OnDeviceMessage;
      mDriver.OnSendResult -= DriverSendResult;
      mDriver.SwitchedToLocal -= DriverSwitchedToLocal;
      mDriver.OnMeasurementOver -= driver_OnMeasurementOver;
      mDriver.OnMeasurementStarted -= driver_OnMeasurementStarted;
      ((ICapoAdapter)mDriver).StatusChecker.Stop();
      ((ICapoAdapter)mDriver).StatusChecker.OnResultReceived -= StatusChecker_OnResultReceived;
      mDriver.Dispose();
      mDriver = null;
    }

    /// <summary>
    /// For example, the single-mode shortcut followed by the Normal time shortcut forms the
    /// MeasureMode string for a single run.
    /// </summary>
    private string GetMeasurementModeString(CapoMeasurementMode mode)
    {
      return mode.CommandShortcut + SelectedMeasurementTime.CommandShortcut;
    }
    #endregion
  }
}
