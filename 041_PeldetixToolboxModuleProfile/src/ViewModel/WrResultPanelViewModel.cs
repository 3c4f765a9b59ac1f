/*
 * Drives one resistance-result panel: it shows the formatted reading and quality for the channel
 * in WrChannel, and turns the user's winding-system, caption and on/off choices into relay, mux
 * and caption calls on the IWRxxAdapter, which run on background tasks. Setting Channel loads
 * WsSource and picks a winding system. That runs FillSourcesAsync, which checks the off state,
 * swaps in that system's tap view from TapViewSourceCollection and refills CaptionItemsSource.
 * Setting CaptionSelection then switches relays, sets the caption and notifies ATOS.
 * captionSourceLock guards CaptionItemsSource across these async paths. In ATOS mode, messenger
 * notifications toggle isTrControlMode and send relay configurations. Moving the tap view in
 * automatic mode pulses tap relays one step at a time.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using static Peldetix.DataAdapter.DataAdapter;
using Peldetix.DataAdapter.Mux;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Device.Driver.WRxx;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.Extensions;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.Properties;
using Peldetix.Toolbox.Module.Profile.ViewModel.Extended;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;

namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
	/// <summary>
	/// Built by either constructor; the ATOS one runs the plain one first. TapViewSourceCollection
	/// must be assigned and SetMuxConfiguration called before relay and tap features have anything
	/// to act on.
	/// </summary>
	public class WrResultPanelViewModel : ViewModelBase, IWrResultPanelViewModel
	{
		/// <summary>
		/// Index of the ON and OFF entries in OnOffChannelSelectionSource.
		/// </summary>
		public enum SwitchButtonState
		{
			On = 0,
			Off = 1
		}


		/// <summary>
		/// Trace of the on/off state: the plain constructor sets IsAtosControl false, which moves
		/// OnOffSelection from its default 0 to -1. Setting it true here then moves it to 0 (ON)
		/// and fills OnOffChannelSelectionSource.
		/// </summary>
		public WrResultPanelViewModel(
			IMeasurementController controller,
			IWRxxAdapter driver,
			bool isAtosControl,
			AtosMember atosMember,
			AtosChannelConfig channelConfig)
			: this(controller, driver)
		{
			IsAtosControl = isAtosControl;
			this.atosMember = atosMember;
			this.channelConfig = channelConfig;
			// Gives TrySetRelayConfigAsync a non-null value to compare against, so the first relay
			// command is always sent.
			lastRelayCommand = string.Empty;
			// Subscribed only here; the unsubscribe in Cleanup is harmless for panels built by the
			// other constructor.
			controller.ConnectionStateChanged += controller_ConnectionStateChangedAsync;
			// Async void and not awaited, so the constructor returns before MemberDetails and
			// MemberChannel are filled.
			HandleAtosControlAsync(driver, atosMember, channelConfig);
		}

		public WrResultPanelViewModel(IMeasurementController controller, IWRxxAdapter driver)
		{
			this.driver = driver;
			this.controller = controller;
			// The first WR-mode handling only clears this flag instead of sending "T0", and
			// HandleTrMode ignores replies while it is set.
			skipInitialRelayConfig = true;
			lastMuxRelayCommand = string.Empty;
			driver.OnMeasurementStarted += Driver_OnMeasurementStarted;
			driver.OnMeasurementOver += Driver_OnMeasurementOver;
			IsAtosControl = false;
			IsActivated = true;
			IsActive = false;
			CaptionItemsSource = new ObservableDictionary<string, string>();
			// The collection's SyncRoot serves as the one lock for every read or rebuild of the
			// caption list.
			captionSourceLock = ((System.Collections.ICollection)CaptionItemsSource).SyncRoot;
			TapChangerSource = new ObservableDictionary<int, string>();
			// Only a starting view; FillSourcesAsync later swaps in the view for the selected
			// winding system.
			TapChangerCollectionView = CollectionViewSource.GetDefaultView(TapChangerSource);
			OnOrOffloadTapChanger = 0;
			DisplayText = DEFAULT_DISPLAY_TEXT;
			InitializeCommands();
			// The mux grid must exist before messenger handlers can call
			// FillCaptionSelectionSourceAsync, which uses it.
			InitMuxGridModel();
			InitializeMessenger();
			controller.MeasurementStateChanged += OnUpdateVisualState;
			controller.SafeUnsafeChanged += OnUpdateVisualState;
			QualityAssistantEnabled = true;
			TapSwitchTime = DEFAULT_TAPSWITCH_WAIT_TIME;
		}

		/// <summary>
		/// Detaches every handler this class attaches, including those on whichever tap view is
		/// current at this point.
		/// </summary>
		public override void Cleanup()
		{
			if (controller != null)
			{
				controller.ConnectionStateChanged -= controller_ConnectionStateChangedAsync;
				controller.MeasurementStateChanged -= OnUpdateVisualState;
				controller.SafeUnsafeChanged -= OnUpdateVisualState;
				controller.Configuration?.AtosMessengerInstance?.Unregister(this);
				controller.ModuleControllerInstance?.ModuleMessenger?.Unregister(this);
			}

			if (driver != null)
			{
				driver.OnMeasurementStarted -= Driver_OnMeasurementStarted;
				driver.OnMeasurementOver -= Driver_OnMeasurementOver;
			}

			if (TapChangerCollectionView != null)
			{
				TapChangerCollectionView.CurrentChanging -= TapChangerCollectionView_CurrentChanging;
				TapChangerCollectionView.CurrentChanged -= TapChangerCollectionView_CurrentChangedAsync;
			}

			if (MuxGridModel != null)
			{
				MuxGridModel.Changed -= MuxGridModel_Changed;
				MuxGridModel.Reset -= MuxGridModel_Reset;
			}

			base.Cleanup();
		}

		private void OnUpdateVisualState(object sender, EventArgs e)
		{
			UpdateVisualState();
		}

		private void Driver_OnMeasurementOver(object sender, EventArgs e)
		{
			IsActive = false;
		}

		private void Driver_OnMeasurementStarted(object sender, EventArgs e)
		{
			IsActive = true;
		}

		public event EventHandler CaptionSourceChanged;

		/// <summary>
		/// Filled by SendSettingRelayPopupAndConsoleMessage while an automatic tap change is
		/// running.
		/// </summary>
		public string BusyContentText
		{
			get
			{
				return tapChangeBusyText;
			}
			private set
			{
				tapChangeBusyText = value;
				RaisePropertyChanged("BusyContentText");
			}
		}

		public ObservableDictionary<string, string> CaptionItemsSource
		{
			get;
			private set;
		}

		/// <summary>
		/// The setter clamps an out-of-range index to 0, raises the change, then starts relay and
		/// caption work without awaiting it. Writing the same value again still repeats that work.
		/// </summary>
		public int CaptionSelection
		{
			get
			{
				return captionSelection;
			}
			set
			{
				captionSelection = GetValidCaptionSelection(value);
				RaisePropertyChanged("CaptionSelection");
				CaptionSelectionActions();
			}
		}

		/// <summary>
		/// Async void: the property setter returns at once, and the steps then run in order:
		/// relays, then caption, then the ATOS notification.
		/// </summary>
		private async void CaptionSelectionActions()
		{
			await SwitchRelaysAsync();
			await SetCaptionAsync();
			SendAtosSystemNotification();
		}

		/// <summary>
		/// Key is the driver channel used by SetCaption outside ATOS and by SetChannelOff. Setting
		/// it reloads WsSource and reselects a winding system.
		/// </summary>
		public KeyValuePair<int, char> Channel
		{
			get
			{
				return channel;
			}
			set
			{
				channel = value;
				FillWindingSystemSelectionSource();
				SetInitialWsSelection();
			}
		}

		public string DisplayText
		{
			get
			{
				return displayText;
			}
			set
			{
				// Example: "12.3 mOhm" is stored and shown as "12.3 mΩ".
				string rText = value;
				if (!string.IsNullOrEmpty(value) && value.Contains("Ohm"))
				{
					rText = value.Replace("Ohm", "Ω");
				}
				displayText = rText;
				RaisePropertyChanged("DisplayText");
			}
		}

		public IWRxxAdapter DriverInstance
		{
			get
			{
				return driver;
			}
		}
		public RelayCommand GoToFirstTapCommand
		{
			get;
			private set;
		}

		public RelayCommand GoToLastTapCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Deactivating shows "---.-" again and resets quality to 0.
		/// </summary>
		public bool IsActivated
		{
			get
			{
				return isActivated;
			}
			set
			{
				isActivated = value;
				if (!isActivated)
				{
					ResetDisplay();
				}
				RaisePropertyChanged("IsActivated");
			}
		}

		public bool IsActive
		{
			get
			{
				return isActive;
			}
			private set
			{
				isActive = value;
				RaisePropertyChanged("IsActive");
			}
		}

		public bool IsAtosControl
		{
			get
			{
				return isAtosControl;
			}
			set
			{
				isAtosControl = value;
				RaisePropertyChanged("IsAtosControl");
				SetAlternativeOnOffSelectionIfInAtosMode();
			}
		}

		public bool IsAutomaticTapChanger
		{
			get
			{
				return isAutomaticTapChanger;
			}
			set
			{
				isAutomaticTapChanger = value;
				RaisePropertyChanged("IsAutomaticTapChanger");
			}
		}

		public bool IsChannelOff
		{
			get
			{
				return isChannelOff;
			}
			set
			{
				isChannelOff = value;
				RaisePropertyChanged("IsChannelOff");
				// In ATOS mode, switching off also moves the ON/OFF switch to OFF. That sets
				// IsChannelOff to true again, but OnOffSelection is then 1, so the recursion stops
				// there.
				if (IsAtosControl && IsChannelOff && OnOffSelection == 0)
				{
					OnOffSelection = 1;
				}
			}
		}

		/// <summary>
		/// Computed; UpdateVisualState raises its change when measuring or the safe state changes.
		/// </summary>
		public bool IsEnabled
		{
			get
			{
				return !(controller.IsMeasuring || controller.IsUnsafe);
			}
		}

		public bool IsTapchangeActive
		{
			get
			{
				return isTapChangeActive;
			}
			private set
			{
				isTapChangeActive = value;
				RaisePropertyChanged("IsTapchangeActive");
			}
		}

		/// <summary>
		/// On/off-load value 1 enables the tap changer whatever the channel state. Otherwise it
		/// depends on the reply to an ATOS query.
		/// </summary>
		public bool IsTapChangerEnabled
		{
			get
			{
				bool isEabled = false;
				if (OnOrOffloadTapChanger == 1)
				{
					isEabled = true;
				}
				else
				{
					bool isInTrMode = false;
					if (IsAtosControl)
					{
						// The reply callback must run during Send, because isInTrMode is read
						// right after; with no reply it stays false and the channel-state rule
						// applies.
						string notification = "{7847DDDE-79A7-48A9-A2F2-CD608FDE1D00}";
						controller.Configuration.AtosMessengerInstance.Send(
							new NotificationMessageAction<bool>(notification, r => { isInTrMode = r; }));
					}
					if (isInTrMode)
					{
						isEabled = !controller.IsUnsafe && !controller.IsMeasuring;
					}
					else
					{
						isEabled = !IsChannelOff && IsEnabled;
					}
				}
				return isEabled;
			}
		}

		public WRxxMeasurement LastMeasurementObj
		{
			get;
			private set;
		}

		public string MemberChannel
		{
			get
			{
				return memberChannel;
			}
			set
			{
				memberChannel = value;
				RaisePropertyChanged("MemberChannel");
			}
		}

		public string MemberDetails
		{
			get
			{
				return memberDetail;
			}
			private set
			{
				memberDetail = value;
				RaisePropertyChanged("MemberDetails");
			}
		}

		public string Mux
		{
			get
			{
				return mux;
			}
			set
			{
				mux = value;
				RaisePropertyChanged("Mux");
			}
		}

		public IMuxSettingsGridViewModel MuxGridModel
		{
			get;
			private set;
		}

		public MuxInfo MuxInfoObject
		{
			get;
			set;
		}

		public RelayCommand NextTapCommand
		{
			get;
			private set;
		}

		public string[] OnOffChannelSelectionSource
		{
			get;
			private set;
		}

		/// <summary>
		/// 0 is ON and 1 is OFF (SwitchButtonState), and -1 outside ATOS. Acts only on a real
		/// change: it derives IsChannelOff and then refills all sources.
		/// </summary>
		public int OnOffSelection
		{
			get
			{
				return onOffSelection;
			}
			set
			{
				if (onOffSelection != value)
				{
					onOffSelection = value;
					RaisePropertyChanged(() => OnOffSelection);
					IsChannelOff = value == 1;
					FillSourcesAsync();
				}
			}
		}

		public int OnOrOffloadTapChanger
		{
			get
			{
				return onOrOffloadTapChanger;
			}
			set
			{
				onOrOffloadTapChanger = value;
				RaisePropertyChanged("OnOrOffloadTapChanger");
				// IsTapChangerEnabled depends on this value, so its change is raised as well.
				RaisePropertyChanged(() => IsTapChangerEnabled);
			}
		}

		/// <summary>
		/// Display text of the selected caption, read under the caption lock; CaptionSelection must
		/// be a valid index.
		/// </summary>
		public string Phase
		{
			get
			{
				lock (captionSourceLock)
				{
					var itemSelection = CaptionItemsSource.ElementAt(CaptionSelection);
					return itemSelection.Value;
				}
			}
		}
		public RelayCommand PreviousTapCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Writes are dropped while the quality assistant is hidden, so ResetDisplay leaves quality
		/// unchanged then.
		/// </summary>
		public int Quality
		{
			get
			{
				return quality;
			}
			set
			{
				if (QualityAssistantEnabled)
				{
					quality = value;
					RaisePropertyChanged("Quality");
				}
			}
		}

		/// <summary>
		/// No separate field: enabled means the assistant is visible.
		/// </summary>
		public bool QualityAssistantEnabled
		{
			get
			{
				return QualityAssistantVisibility == Visibility.Visible;
			}
			set
			{
				if (value)
				{
					QualityAssistantVisibility = Visibility.Visible;
				}
				else
				{
					QualityAssistantVisibility = Visibility.Collapsed;
				}
			}
		}

		public Visibility QualityAssistantVisibility
		{
			get
			{
				return qualityAssistantVisibility;
			}
			private set
			{
				qualityAssistantVisibility = value;
				RaisePropertyChanged("QualityAssistantVisibility");
			}
		}

		/// <summary>
		/// Write-only mapping: Excellent 0, Good 1, Moderate 2, Poor 3, and any other value 0.
		/// </summary>
		public WRxxMeasurementQuality QualityParmeter
		{
			set
			{
				switch (value)
				{
					case WRxxMeasurementQuality.Excellent:
						Quality = 0;
						break;
					case WRxxMeasurementQuality.Good:
						Quality = 1;
						break;
					case WRxxMeasurementQuality.Moderate:
						Quality = 2;
						break;
					case WRxxMeasurementQuality.Poor:
						Quality = 3;
						break;
					default:
						Quality = 0;
						break;
				}
			}
		}

		/// <summary>
		/// Key of the tap item current in the active tap view.
		/// </summary>
		public int SetupTapId
		{
			get
			{
				return ((KeyValuePair<int, string>?)TapChangerCollectionView.CurrentItem).Value.Key;
			}
		}

		public RelayCommand SwitchTapModeCommand
		{
			get;
			private set;
		}

		public ICollectionView TapChangerCollectionView
		{
			get;
			private set;
		}

		public ObservableDictionary<int, string> TapChangerSource
		{
			get;
			private set;
		}

		public float TapSwitchTime
		{
			get;
			set;
		}

		/// <summary>
		/// Keyed by winding system and text; FillSourcesAsync matches entries by winding-system Id
		/// only.
		/// </summary>
		public Dictionary<KeyValuePair<WindingSystem, string>, ICollectionView> TapViewSourceCollection
		{
			get;
			set;
		}

		public string Title
		{
			get
			{
				return title;
			}
			set
			{
				title = value;
				RaisePropertyChanged("Title");
			}
		}

		/// <summary>
		/// Stored in the mux grid; the terminal-names handler compares messages against it.
		/// </summary>
		public WS WindingSystem
		{
			get
			{
				return MuxGridModel.WindingSystem;
			}
			set
			{
				MuxGridModel.WindingSystem = value;
			}
		}

		/// <summary>
		/// Requires WsSelection to be a valid index into WsSource.
		/// </summary>
		public WindingSystem WindingSystemObject
		{
			get
			{
				return WsSource.ElementAt(WsSelection).Key;
			}
		}

		/// <summary>
		/// Picks which of R1 to R3 Update shows and which mux SetMuxConfiguration assigns.
		/// </summary>
		public short WrChannel
		{
			get;
			set;
		}

		public int WsSelection
		{
			get
			{
				return wsSelection;
			}
			set
			{
				if (wsSelection != value)
				{
					wsSelection = value;
					// FillSourcesAsync indexes WsSource with this value, so -1 is not passed
					// on to it.
					if (value >= 0)
					{
						FillSourcesAsync();
					}
					RaisePropertyChanged(nameof(WsSelection));
				}
			}
		}

		public IDictionary<WindingSystem, string> WsSource
		{
			get;
			private set;
		}

		public void ResetDisplay()
		{
			DisplayText = DEFAULT_DISPLAY_TEXT;
			Quality = 0;
		}

		/// <summary>
		/// Takes the combo whose driver is this panel's driver. SingleOrDefault yields a default
		/// pair with key '\0' when no mux has WrChannel, so the key check sends that case to
		/// clearing Mux and MuxInfoObject; two matches throw.
		/// </summary>
		public void SetMuxConfiguration(ICollection<DriverInformationCombo> arg)
		{
			IDictionary<char, MuxInfo> muxInfoCollection = arg.FirstOrDefault(d => d.Driver == DriverInstance).MuxInfoCollection;
			KeyValuePair<char, MuxInfo>? muxInfoPair = muxInfoCollection.SingleOrDefault(m => m.Value.Channel == WrChannel);
			if (muxInfoPair != null)
			{
				if (muxInfoPair.Value.Key != '\0')
				{
					Mux = muxInfoPair.Value.Key.ToString();
					MuxInfoObject = muxInfoPair.Value.Value;
					return;
				}
			}
			Mux = null;
			MuxInfoObject = null;
		}

		/// <summary>
		/// Skipped in TR control mode. Example for an off channel: selected key "T2" is sent as the
		/// relay command, then SetChannelOff runs because it starts with "T". Otherwise the
		/// selection goes through SetMuxAsync.
		/// </summary>
		public async Task SwitchRelaysAsync()
		{
			if (isTrControlMode)
			{
				return;
			}
			if (IsChannelOff == true && MuxInfoObject != null)
			{
				if (CaptionItemsSource.Count > 0)
				{
					string command = null;
					lock (captionSourceLock)
					{
						// A selection of -1 falls back to the first item.
						command = CaptionItemsSource.ElementAt(CaptionSelection < 0 ? 0 : CaptionSelection).Key;
					}
					await SetRelayAndChannelAsync(command);
				}
			}
			else
			{
				await SetMuxAsync(captionSelection);
			}
		}

		/// <summary>
		/// Only channels 1 to 3 update the display; any other WrChannel just stores the
		/// measurement. An off channel keeps its text but still gets quality updates.
		/// </summary>
		public void Update(WRxxMeasurement measurement, bool qualityEnabled)
		{
			switch (WrChannel)
			{
				case 1:
					if (IsChannelOff != true)
					{
						DisplayText = measurement.R1_Formatted;
					}
					if (qualityEnabled)
					{
						QualityParmeter = measurement.Quality_1;
					}
					break;

				case 2:
					if (IsChannelOff != true)
					{
						DisplayText = measurement.R2_Formatted;
					}
					if (qualityEnabled)
					{
						QualityParmeter = measurement.Quality_2;
					}
					break;

				case 3:
					if (IsChannelOff != true)
					{
						DisplayText = measurement.R3_Formatted;
					}
					if (qualityEnabled)
					{
						QualityParmeter = measurement.Quality_3;
					}
					break;
			}
			LastMeasurementObj = measurement;
		}

		public void UpdateTapsSelectionSource()
		{
			// A channel switched off outside ATOS control has no tap view.
			if (TapChangerCollectionView != null)
			{
				// Detached here because FillSourcesAsync attaches them again, which would
				// otherwise leave duplicates.
				TapChangerCollectionView.CurrentChanging -= TapChangerCollectionView_CurrentChanging;
				TapChangerCollectionView.CurrentChanged -= TapChangerCollectionView_CurrentChangedAsync;
			}
			FillSourcesAsync();
		}

		public string lastMuxConfigString;
		private const string BYPASS = "Bypass";
		private const string DEFAULT_DISPLAY_TEXT = "---.-";
		private const float DEFAULT_TAPSWITCH_WAIT_TIME = 1f;
		private const string OFF = "OFF";
		private readonly AtosMember atosMember;
		/// <summary>
		/// One logger shared by all panels of this class.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
		private int captionSelection;
		private readonly object captionSourceLock;
		/// <summary>
		/// Set while MuxGridModel_Changed selects a caption. Setting CaptionSelection reaches
		/// SetMuxGridItemSelection synchronously before its first await, and this flag stops it
		/// from reactivating grid items.
		/// </summary>
		private bool captionUpdateFlag;
		private KeyValuePair<int, char> channel;
		private readonly AtosChannelConfig channelConfig;
		private readonly IMeasurementController controller;
		private string displayText;
		private readonly IWRxxAdapter driver;
		private bool isActivated;
		private bool isActive;
		private bool isAtosControl;
		private bool isAutomaticTapChanger;
		private bool isChannelOff;
		private bool isTapChangeActive;
		/// <summary>
		/// True after the ATOS notification that enters this mode; then relay commands come only
		/// from ATOS messages.
		/// </summary>
		private bool isTrControlMode;
		private string lastAtosModeNotification;
		private readonly string lastMuxRelayCommand;
		private string lastRelayCommand;
		private string memberChannel;
		private string memberDetail;
		private string mux;
		private int onOffSelection;
		private int onOrOffloadTapChanger;
		private int quality;
		private Visibility qualityAssistantVisibility;
		private bool skipInitialRelayConfig;
		private string tapChangeBusyText;
		/// <summary>
		/// Start key is captured in CurrentChanging and target key in CurrentChanged;
		/// RunAutoTapChangeAsync steps between them.
		/// </summary>
		private int tapStartPositionKey;
		private int tapTargetPositionKey;
		private string title;
		private int wsSelection;

		/// <summary>
		/// Decides the off state. A winding system whose text is "off" (any case) always counts as
		/// off; in ATOS mode, OFF on the switch does too.
		/// </summary>
		private void CheckIsChannelOff(KeyValuePair<WindingSystem, string> selection)
		{
			bool isChannelOffSelected = selection.Value.Equals("off", StringComparison.OrdinalIgnoreCase);
			if (IsAtosControl == true)
			{
				bool isTrConfig = false;
				if (CaptionItemsSource.Count > 0)
				{
					// In ATOS mode, a caption key starting with "to" (any case) under the OFF
					// switch keeps the current state unchanged, unless the winding system itself
					// is "off".
					isTrConfig = CaptionItemsSource.ElementAt(CaptionSelection).Key.StartsWith("to", StringComparison.InvariantCultureIgnoreCase);
				}

				if (IsAtosControl && OnOffSelection == 1 && !isChannelOffSelected && isTrConfig)
				{
					return;
				}
			}

			// Reset first; the branches below switch it back on through SetCaptionOffChannelState.
			IsChannelOff = false;
			if (IsAtosControl == true)
			{
				if (isChannelOffSelected || OnOffSelection == 1)
				{
					SetCaptionOffChannelState();
				}
			}
			else if (isChannelOffSelected)
			{
				SetCaptionOffChannelState();
			}
			RaisePropertyChanged(() => IsTapChangerEnabled);
		}

		/// <summary>
		/// Off the UI thread the action is marshalled to the UI scheduler and waited on, blocking
		/// the caller until it ends.
		/// </summary>
		private void CheckThreadAndDoAction(Action action)
		{
			if (TaskHelper.IsNotMainThread(Thread.CurrentThread))
			{
				TaskHelper.RunFromUiTaskSchedulerAsync(action, GetType(), MethodBase.GetCurrentMethod().Name).Wait();
			}
			else
			{
				action?.Invoke();
			}
		}

		/// <summary>
		/// Returns whether the winding system has stored WR configs. Without them, captions come
		/// from the mux grid's configurations and index 1 is chosen; the setter turns that into 0
		/// when fewer than two items exist.
		/// </summary>
		private bool CheckWindingSystem(WindingSystem wsystem)
		{
			var hasConfigs = !string.IsNullOrEmpty(wsystem.WRConfigs);
			if (!hasConfigs)
			{
				CaptionItemsSource.Clear();
				MuxGridModel.ShowNeutrals = wsystem.HasNeutrals();
				foreach (var item in MuxGridModel.ConfigurationCollection)
				{
					CaptionItemsSource.Add(item.Configuration, MuxGridModel.GetDisplayString(item.Configuration));
				}
				CaptionSelection = 1;
				FireCaptionSelectionChangedEvent();
			}
			return hasConfigs;
		}

		/// <summary>
		/// Acts only on connecting: TR mode asks ATOS for the relay configuration again, and WR
		/// mode sends "T0" plus the mux setting.
		/// </summary>
		private async void controller_ConnectionStateChangedAsync(object sender, ConnectionStateEventArgs e)
		{
			if (e.IsConnected)
			{
				if (isTrControlMode)
				{
					HandleTrMode();
				}
				else
				{
					await HandleWrModeAsync();
				}
			}
		}

		/// <summary>
		/// Passing null makes the overload reload the selected winding system from the database.
		/// </summary>
		private async Task FillCaptionSelectionSourceAsync()
		{
			await FillCaptionSelectionSourceAsync(null);
		}

		private async Task FillCaptionSelectionSourceAsync(WindingSystem ws)
		{
			// An ATOS channel switched OFF keeps its bypass captions.
			if (IsAtosControl && OnOffSelection == 1)
			{
				return;
			}

			WindingSystem wSystem;
			if (ws != null)
			{
				wSystem = ws;
			}
			else
			{
				using (var context = new ToolboxDatabaseEntities())
				{
					// Takes the WsSource entry at WsSelection and reloads it from the database by
					// Id, so WRConfigs is current; SingleAsync throws unless exactly one row
					// matches.
					var cs = WsSource.FirstOrDefault(w => w.Key == WsSource.ElementAt(WsSelection).Key);
					wSystem = await context.WindingSystems.SingleAsync(w => w.Id == cs.Key.Id);
				}
			}

			if (!CheckWindingSystem(wSystem))
			{
				return;
			}

			// Keeps the old index, treating -1 as 0. The setter clamps it if the new list is
			// shorter: with 2 items, index 3 gives 2 < 4, so 0.
			int tempSelection = 0;
			if (CaptionSelection > 0)
			{
				tempSelection = CaptionSelection;
			}

			lock (captionSourceLock)
			{
				CaptionItemsSource.Clear();
				// Entries are split on ';' and repeats are skipped, so "a;b;a" yields two
				// captions.
				var configCollection = wSystem.WRConfigs.Split(';');
				foreach (var config in configCollection)
				{
					if (!CaptionItemsSource.Keys.Contains(config))
					{
						CaptionItemsSource.Add(config, MuxGridModel.GetDisplayString(config));
					}
				}
				CaptionSelection = tempSelection;
				FireCaptionSelectionChangedEvent();
			}
		}

		/// <summary>
		/// Async void. It needs WsSource, TapViewSourceCollection and a valid WsSelection, and it
		/// runs its steps in order: off check, tap view swap, mux grid setup, then the caption
		/// refill.
		/// </summary>
		private async void FillSourcesAsync()
		{
			if (WsSource != null)
			{
				var selection = WsSource.FirstOrDefault(ws => ws.Key == WsSource.ElementAt(WsSelection).Key);
				CheckIsChannelOff(selection);
				// Outside ATOS an off channel stops here; CheckIsChannelOff has already cleared
				// the tap view and set the bypass captions.
				if (!IsAtosControl)
				{
					if (IsChannelOff)
					{
						return;
					}
				}
				if (TapChangerCollectionView != null)
				{
					TapChangerCollectionView.CurrentChanging -= TapChangerCollectionView_CurrentChanging;
					TapChangerCollectionView.CurrentChanged -= TapChangerCollectionView_CurrentChangedAsync;
				}
				// Each winding system has its own tap view; handlers move from the old view to the
				// new one.
				var currentPair = TapViewSourceCollection.FirstOrDefault(s => s.Key.Key.Id == selection.Key.Id);
				TapChangerCollectionView = currentPair.Value;
				TapChangerCollectionView.CurrentChanging += TapChangerCollectionView_CurrentChanging;
				TapChangerCollectionView.CurrentChanged += TapChangerCollectionView_CurrentChangedAsync;
				RaisePropertyChanged(() => TapChangerCollectionView);
				// Handlers are already attached, so this move raises CurrentChanged and refreshes
				// the first/last command states.
				if (TapChangerCollectionView != null && TapChangerCollectionView.CurrentItem == null)
				{
					TapChangerCollectionView.MoveCurrentToFirst();
				}
				MuxGridModel.SetTerminalNames(selection.Key.TermNames);
				WindingSystem = (WS)selection.Key.WS;
				// In TR control mode captions are left as they are.
				if (!isTrControlMode)
				{
					await FillCaptionSelectionSourceAsync(selection.Key);
				}
			}
		}

		private void FillWindingSystemSelectionSource()
		{
			// Setting -1 first makes the later SetInitialWsSelection a real change even when the
			// index is the same, so sources are always refilled.
			WsSelection = -1;
			WsSource = controller.WSSelectionSource.Value;
			RaisePropertyChanged(() => WsSource);
		}

		/// <summary>
		/// Raised on the UI dispatcher and skipped when there are no subscribers.
		/// </summary>
		private void FireCaptionSelectionChangedEvent()
		{
			if (CaptionSourceChanged != null)
			{
				ExtendedDispatcher.CheckBeginInvokeOnUI(() => { CaptionSourceChanged?.Invoke(this, EventArgs.Empty); });
			}
		}

		/// <summary>
		/// Example with 3 captions: index 3 gives 3 &lt; 4, so 0; index 2 stays 2. Negative values
		/// such as -1 pass through unchanged.
		/// </summary>
		private int GetValidCaptionSelection(int elementIndex)
		{
			if (CaptionItemsSource.Count < (elementIndex + 1))
			{
				return 0;
			}
			return elementIndex;
		}

		/// <summary>
		/// Enabled unless the current tap is the first key in the source dictionary's order.
		/// </summary>
		private bool GoToFirstTapCommandCanExecute()
		{
			if (TapChangerCollectionView == null || TapChangerCollectionView.CurrentItem == null)
			{
				return false;
			}
			var source = (ObservableDictionary<int, string>)TapChangerCollectionView.SourceCollection;
			var selectedItemPair = (KeyValuePair<int, string>)TapChangerCollectionView.CurrentItem;
			if (source.Count > 0)
			{
				return source.First().Key != selectedItemPair.Key;
			}
			return false;
		}

		/// <summary>
		/// The move runs on the UI thread because the view raises change events bound to the UI.
		/// </summary>
		private void GoToFirstTapCommandExecuted()
		{
			Action action = () => TapChangerCollectionView.MoveCurrentToFirst();
			CheckThreadAndDoAction(action);
		}

		/// <summary>
		/// Mirror of the first-tap check, comparing against the last key.
		/// </summary>
		private bool GoToLastTapCommandCanExecute()
		{
			if (TapChangerCollectionView == null || TapChangerCollectionView.CurrentItem == null)
			{
				return false;
			}
			var source = (ObservableDictionary<int, string>)TapChangerCollectionView.SourceCollection;
			var selectedItemPair = (KeyValuePair<int, string>)TapChangerCollectionView.CurrentItem;
			if (source.Count > 0)
			{
				return source.Last().Key != selectedItemPair.Key;
			}
			return false;
		}

		private void GoToLastTapCommandExecuted()
		{
			Action action = () => TapChangerCollectionView.MoveCurrentToLast();
			CheckThreadAndDoAction(action);
		}

		/// <summary>
		/// The database query runs on a worker task; Single throws if the member is missing.
		/// Example: WrChannel 2 gives MemberChannel "CH: 2".
		/// </summary>
		private async void HandleAtosControlAsync(IWRxxAdapter driver, AtosMember atosMember, AtosChannelConfig channelConfig)
		{
			if (IsAtosControl == true)
			{
				using (var context = new ToolboxDatabaseEntities(true))
				{
					var deviceName = await Task.Run(() => context.AtosMemberSet.Single(m => m.Id == atosMember.Id).Device.Name);
					MemberDetails = string.Format(CultureInfo.InvariantCulture, "{0} [{1}]", deviceName, driver.DeviceName);
					MemberChannel = string.Format(CultureInfo.InvariantCulture, "CH: {0}", channelConfig.WrChannel);
				}
			}
		}

		/// <summary>
		/// Both cases use the message content as the suffix after "T" in a relay command. The first
		/// applies only when the bool reply to its query is true; the second applies only in TR
		/// control mode.
		/// </summary>
		private async void HandleNotificatinsWithPrameterAsync(NotificationMessage<string> m)
		{
			switch (m.Notification)
			{
				case "{A9600A54-796A-476E-9A9B-3A11E7B60967}":
					controller.Configuration.AtosMessengerInstance.Send(
						new NotificationMessageAction<bool>(
							"{7847DDDE-79A7-48A9-A2F2-CD608FDE1D00}",
							async (bool isTrMode) =>
							{
								if (isTrMode)
								{
									await TrySetRelayConfigAsync(m.Content, true, false);
								}
							}));
					break;

				case "{9C112760-500A-44BF-8E61-2539DBB0885A}":
					if (isTrControlMode)
					{
						await TrySetRelayConfigAsync(m.Content, true, false);
					}
					break;
			}
		}

		private async Task HandleNotificationsAsync(string notification)
		{
			switch (notification)
			{
				// The two mode notifications record themselves in lastAtosModeNotification and
				// switch isTrControlMode before acting; the other two leave the mode alone.
				case "{1AAF2ABE-CA2A-4DD2-B4AA-B4400835AED1}":
					isTrControlMode = true;
					lastAtosModeNotification = notification;
					HandleTrMode();
					break;

				case "{AD3393FE-BA17-40C2-8B1A-35BF5B84929C}":
					isTrControlMode = false;
					lastAtosModeNotification = notification;
					await HandleWrModeAsync();
					break;

				case "{052C8F6E-A321-4FE5-97AD-76096546A936}":
					HandleTrMode();
					break;

				case "{B2138788-76EB-4281-9227-606F9E16FACA}":
					// Only updates the mux for the current caption; no relay command is sent.
					await HandleWsSelectionWrModeAsync();
					break;
			}
		}

		/// <summary>
		/// Asks ATOS for a configuration string and applies it unless the reply is null or the
		/// initial skip flag is still set.
		/// </summary>
		private void HandleTrMode()
		{
			controller.Configuration.AtosMessengerInstance.Send(new NotificationMessageAction<string>(
				"{0BD576BA-BC42-4EDB-8BF4-CA39F7929985}",
				async (string c) =>
				{
					if (!skipInitialRelayConfig && c != null)
					{
						await TrySetRelayConfigAsync(c, true, false);
					}
				}));
		}

		private async Task HandleWrModeAsync()
		{
			// The first call only consumes the flag; later calls send relay "T0" and then the mux
			// setting.
			if (skipInitialRelayConfig)
			{
				skipInitialRelayConfig = false;
			}
            else
            {
				await TrySetRelayConfigAsync("0", true, true);
            }
		}

		private async Task HandleWsSelectionWrModeAsync()
		{
			await TrySetRelayConfigAsync("0", false, true);
		}

		private void InitializeCommands()
		{
			// Previous and next have no CanExecute and clamp at the ends instead; first and last
			// are requeried on every tap change.
			GoToFirstTapCommand = new RelayCommand(GoToFirstTapCommandExecuted, GoToFirstTapCommandCanExecute);
			PreviousTapCommand = new RelayCommand(PreviousTapCommandExecuted);
			NextTapCommand = new RelayCommand(NextTapCommandExecuted);
			GoToLastTapCommand = new RelayCommand(GoToLastTapCommandExecuted, GoToLastTapCommandCanExecute);
			// Toggles whether selecting a tap drives the relays.
			SwitchTapModeCommand = new RelayCommand(() => IsAutomaticTapChanger = !IsAutomaticTapChanger);
		}

		private void InitializeMessenger()
		{
			// Module messages rebuild captions. Terminal-name changes do so only for this panel's
			// winding system.
			var messenger = controller.ModuleControllerInstance.ModuleMessenger;

			messenger.Register<InternalMessage<TerminalNamesChangeMessage>>(this, async m =>
			{
				if (WindingSystem == m.Content.WS)
				{
					await FillCaptionSelectionSourceAsync();
				}
			});
			messenger.Register<InternalMessage<Actions>>(this, async m =>
			{
				if (m.Content == Actions.UpdateCaptionSources)
				{
					await FillCaptionSelectionSourceAsync();
				}
			});
			// ATOS messages are handled only in ATOS configuration with a messenger present;
			// visual state is refreshed after each plain notification.
			if (controller.Configuration.Mode == ConfigurationMode.ATOS && controller.Configuration.AtosMessengerInstance != null)
			{
				controller.Configuration.AtosMessengerInstance.Register<NotificationMessage>(this, async m =>
				{
					await HandleNotificationsAsync(m.Notification);
					UpdateVisualState();
				});
				controller.Configuration.AtosMessengerInstance.Register<NotificationMessage<string>>(this, HandleNotificatinsWithPrameterAsync);
			}
		}

		private void InitMuxGridModel()
		{
			MuxGridModel = new MuxSettingsGridViewModel(controller.ModuleControllerInstance.ModuleMessenger);
			// The group is activated before handlers are attached.
			MuxGridModel.ActivateGroup();
			MuxGridModel.Changed += MuxGridModel_Changed;
			MuxGridModel.Reset += MuxGridModel_Reset;
		}

		/// <summary>
		/// Reactivates the grid item for the current caption's profile part, the text after the
		/// first ':'; keys without ':' are ignored.
		/// </summary>
		private void MuxGridModel_Reset(object sender, EventArgs e)
		{
			lock (captionSourceLock)
			{
				var arr = CaptionItemsSource.ElementAt(CaptionSelection).Key.Split(':');
				if (arr.Length > 1)
				{
					SetMuxGridItemSelection(arr[1]);
				}
			}
		}

		/// <summary>
		/// For each active grid configuration, adds a missing caption and selects it; when several
		/// are active, the last one wins. A missing key shows up as a default pair with null key.
		/// </summary>
		private void MuxGridModel_Changed(object sender, EventArgs e)
		{
			lock (captionSourceLock)
			{
				MuxGridModel.ShowNeutrals = WsSource.ElementAt(WsSelection).Key.HasNeutrals();
				foreach (var configuration in MuxGridModel.ConfigurationCollection)
				{
					if (configuration.IsActiv)
					{
						captionUpdateFlag = true;
						var pair = CaptionItemsSource.SingleOrDefault(i => i.Key == configuration.Configuration);
						if (pair.Key == null || pair.Value == null)
						{
							CaptionItemsSource.Add(configuration.Configuration, MuxGridModel.GetDisplayString(configuration.Configuration));
							pair = CaptionItemsSource.SingleOrDefault(i => i.Key == configuration.Configuration);
						}
						CaptionSelection = CaptionItemsSource.ToList().IndexOf(pair);
						captionUpdateFlag = false;
					}
				}
			}
		}

		/// <summary>
		/// MoveCurrentToNext past the end leaves the view after the last item, so it is pulled back
		/// onto the last item.
		/// </summary>
		private void NextTapCommandExecuted()
		{
			TapChangerCollectionView.MoveCurrentToNext();
			if (TapChangerCollectionView.IsCurrentAfterLast)
			{
				TapChangerCollectionView.MoveCurrentToLast();
			}
		}

		/// <summary>
		/// Same clamp at the start.
		/// </summary>
		private void PreviousTapCommandExecuted()
		{
			TapChangerCollectionView.MoveCurrentToPrevious();
			if (TapChangerCollectionView.IsCurrentBeforeFirst)
			{
				TapChangerCollectionView.MoveCurrentToFirst();
			}
		}

		/// <summary>
		/// Returns at once if a change is already running; CurrentChanged updates the target key
		/// anyway, and the loop rereads it on each step, so a new target redirects the run.
		/// Example: start index 2, target 5 gives three Up pulses on Relay13.
		/// </summary>
		private async Task RunAutoTapChangeAsync()
		{
			if (IsTapchangeActive)
			{
				return;
			}
			List<KeyValuePair<int, string>> itemList = null;
			int targetPositionIndex = 0;
			int currenPositionIndex = 0;
			bool hasError = false;
			try
			{
				IsTapchangeActive = true;
				itemList = TapChangerCollectionView.SourceCollection.Cast<KeyValuePair<int, string>>().ToList();
				targetPositionIndex = itemList.IndexOf(itemList.Single(i => i.Key == tapTargetPositionKey));
				currenPositionIndex = itemList.IndexOf(itemList.Single(i => i.Key == tapStartPositionKey));
				var settings = new Settings();
				while (targetPositionIndex != currenPositionIndex)
				{
					// Reloading each step applies edited settings to the next pulse.
					settings.Reload();
					if (targetPositionIndex < currenPositionIndex)
					{
						var currenIndex = --currenPositionIndex;
						string message = "Down";
						var currentItem = itemList[currenIndex];

						SendSettingRelayPopupAndConsoleMessage(message, currentItem.Value);
						await Task.Run(() =>
						{
							driver.SetRelay(MuxInfoObject, WRxxMuxRelays.Relay12, settings.TapSwitchRelayTime);
						});
					}
					else
					{
						var currenIndex = ++currenPositionIndex;
						string message = "Up";
						var currentItem = itemList[currenIndex];

						SendSettingRelayPopupAndConsoleMessage(message, currentItem.Value);
						await Task.Run(() =>
						{
							driver.SetRelay(MuxInfoObject, WRxxMuxRelays.Relay13, settings.TapSwitchRelayTime);
						});
					}

					// Example: interval 3 and relay time 1.4 round to 1, a 4000 ms pause;
					// Math.Round rounds 2.5 to 2.
					await Task.Delay(
						(settings.AutoTapSwitchInterval +
						(int)Math.Round(settings.TapSwitchRelayTime)) * 1000);
					targetPositionIndex = itemList.IndexOf(itemList.Single(i => i.Key == tapTargetPositionKey));
				}

			}
			catch (CommunicationException ex)
			{
				controller.ControllerMessenger.Send(
					new ConsoleMessage(MessageCollection.FormatErrorMessage(string.Format("Mux {0}: Setup failed", MuxInfoObject.Adress))));
				controller.ControllerMessenger.Send(new PopupMessage(MessageType.Error, ex.Message));
				log.Error(ex.Message, ex);
				hasError = true;
			}
			catch
			{
				hasError = true;
				throw;
			}
			finally
			{
				// Always clears the busy flag; only a run without error reports the final tap.
				IsTapchangeActive = false;
				if (!hasError)
				{
					controller.ControllerMessenger.Send(new ConsoleMessage("Mux "
						+ MuxInfoObject.Adress + ": Tap "
						+ itemList[targetPositionIndex].Value));
				}
			}
		}

		private void SendAtosSystemNotification()
		{
			// Only an ATOS slave notifies the system of caption changes.
			if (controller.Configuration.IsAtosSlave)
			{
				controller.Configuration.AtosMessengerInstance.Send(new NotificationMessage("{BD24EC50-DF2E-45BF-876F-5316A7096CBB}"));
			}
		}

		/// <summary>
		/// Example: mux A going up to item x shows "MUX A: SET RELAY UP, ACTUAL: X" and logs "Mux
		/// A: Rel  Up".
		/// </summary>
		private void SendSettingRelayPopupAndConsoleMessage(string upOrDown, string currentItem)
		{
			string result = string.Format("Mux {0}: Set relay {1}, actual: {2}", MuxInfoObject.Adress, upOrDown, currentItem);
			BusyContentText = result.ToUpperInvariant();
			var consoleMessage = string.Format("Mux {0}: Rel  {1}", MuxInfoObject.Adress, upOrDown);
			controller.ControllerMessenger.Send(new ConsoleMessage(consoleMessage));
		}

		private void SetAlternativeOnOffSelectionIfInAtosMode()
		{
			// ATOS gets entries indexed as in SwitchButtonState; outside ATOS there is no switch
			// and the selection is -1.
			OnOffChannelSelectionSource = IsAtosControl ?
				new string[]
				{
					"ON",
					 OFF
				} : null;
			RaisePropertyChanged(() => OnOffChannelSelectionSource);
			OnOffSelection = IsAtosControl ? 0 : -1;
		}

		private async Task SetCaptionAsync()
		{
			// An off channel is titled "OFF" whatever caption is selected.
			if (IsChannelOff)
			{
				Title = OFF;
			}
			else if (CaptionItemsSource?.Count > 0 && CaptionSelection != -1)
			{
				var title = CaptionItemsSource.ElementAt(CaptionSelection).Value;
				// A second character ':' marks a two-character prefix that is dropped, so "x:abc"
				// becomes "abc".
				if (title[1] == ':')
				{
					title = title.Remove(0, 2);
				}
				Title = title;
			}
			await Task.Run(() =>
			{
				// ATOS panels address the configured WR channel; others use Channel.Key.
				return driver.SetCaption(IsAtosControl ? channelConfig.WrChannel : Channel.Key, Title);
			});
		}

		/// <summary>
		/// Leaves Bypass ("T0") as the only caption and selects it. Outside ATOS it also drops the
		/// tap view and adds TR entries by mux address: A gets T2 and T3, while B and C get T2.
		/// </summary>
		private void SetCaptionOffChannelState()
		{
			IsChannelOff = true;
			lock (captionSourceLock)
			{
				CaptionItemsSource.Clear();
				CaptionItemsSource.Add("T0", BYPASS);
				if (!IsAtosControl)
				{
					TapChangerCollectionView = null;
					RaisePropertyChanged(() => TapChangerCollectionView);
					if (MuxInfoObject != null)
					{
						switch (MuxInfoObject.Adress)
						{
							case 'A':
								CaptionItemsSource.Add("T2", "TR A:B");
								CaptionItemsSource.Add("T3", "TR A:C");
								break;

							case 'B':
							case 'C':
								CaptionItemsSource.Add("T2", "TR");
								break;
						}
					}
				}
				// Setting this starts the relay and caption work for Bypass.
				CaptionSelection = 0;
				TapChangerSource.Clear();
			}
		}

		private void SetInitialWsSelection()
		{
			// Example with 3 winding systems: channel key 2 selects index 2, and key 3 falls back
			// to 1.
			WsSelection = WsSource.Count > Channel.Key ? Channel.Key : 1;
		}

		private async Task SetMuxAsync(int elementIndex)
		{
			// Skipped without a mux or a selection; a key without ':' sends nothing.
			if (MuxInfoObject != null && elementIndex != -1)
			{
				string[] arr = null;
				lock (captionSourceLock)
				{
					if (CaptionItemsSource.Count > 0)
					{
						arr = CaptionItemsSource.ElementAt(elementIndex).Key.Split(':');
					}
				}
				if (arr != null && arr.Length > 1)
				{
					var profileString = arr[1];
					SetMuxGridItemSelection(profileString);
					// The profile part is turned into a mux command. Communication failures are
					// shown to the user, not rethrown.
					var command = MuxString.ConvertProfilString2MuxString(profileString);

					try
					{
						await SetRelayAndChannelAsync(command);
					}
					catch (CommunicationException ex)
					{
						controller.ControllerMessenger.Send(new PopupMessage(MessageType.Error, ex.Message));
						controller.ControllerMessenger.Send(new ConsoleMessage(ex.Message));
					}
				}
			}
		}

		private void SetMuxGridItemSelection(string arg)
		{
			// Suppressed while MuxGridModel_Changed drives the selection.
			if (captionUpdateFlag)
			{
				return;
			}
			// Activates the one configuration containing the text; several matches throw.
			var muxConfig = MuxGridModel.ConfigurationCollection.SingleOrDefault(m => m.Configuration.Contains(arg));
			if (muxConfig != null)
			{
				muxConfig.IsActiv = true;
			}
		}

		private async Task SetRelayAndChannelAsync(string command)
		{
			await Task.Run(() =>
			{
				driver.SetRelayConfig(MuxInfoObject, command);
			});
			// Commands starting with "T", such as "T0", also switch the channel off on the driver
			// after the relay configuration is sent.
			if (command.StartsWith("T", StringComparison.OrdinalIgnoreCase))
			{
				await Task.Run(() =>
				{
					return driver.SetChannelOff(Channel.Key);
				});
			}
		}

		private async void TapChangerCollectionView_CurrentChangedAsync(object sender, EventArgs e)
		{
			GoToFirstTapCommand.RaiseCanExecuteChanged();
			GoToLastTapCommand.RaiseCanExecuteChanged();
			// Stepping needs automatic mode, a current item and a mux.
			if (IsAutomaticTapChanger && TapChangerCollectionView.CurrentItem != null)
			{
				tapTargetPositionKey = ((KeyValuePair<int, string>)TapChangerCollectionView.CurrentItem).Key;
				if (MuxInfoObject != null)
				{
					await RunAutoTapChangeAsync();
				}
			}
		}

		/// <summary>
		/// Captures the position before the move, as the start for an automatic tap change.
		/// </summary>
		private void TapChangerCollectionView_CurrentChanging(object sender, CurrentChangingEventArgs e)
		{
			if (TapChangerCollectionView.CurrentItem != null)
			{
				tapStartPositionKey = ((KeyValuePair<int, string>)TapChangerCollectionView.CurrentItem).Key;
			}
		}

		private async Task TrySetRelayConfigAsync(string arg, bool setRelay, bool setMux)
		{
			try
			{
				if (setRelay)
				{
					// Example: arg "0" builds "T0". A second "T0" in a row is skipped, while the
					// mux step still runs when requested.
					string command = "T" + arg;
					if (!lastRelayCommand.Equals(command, StringComparison.Ordinal))
					{
						log.Info("Set relay configuration with command: " + command);
						lastRelayCommand = command;
						await SetRelayAndChannelAsync(command);
					}
				}
				if (setMux)
				{
					await SetMuxAsync(CaptionSelection);
				}
			}
			catch (CommunicationException ex)
			{
				// Failures go to an error dialog through the default messenger.
				Messenger.Default.Send(new ErrorDialogMessage(ex.Message, null));
			}
		}

		private void UpdateVisualState()
		{
			RaisePropertyChanged(nameof(IsEnabled));
			RaisePropertyChanged(() => IsTapChangerEnabled);
			// Quality resets to 0 whenever no measurement is running.
			if (!controller.IsMeasuring)
			{
				Quality = 0;
			}
		}
	}
}
