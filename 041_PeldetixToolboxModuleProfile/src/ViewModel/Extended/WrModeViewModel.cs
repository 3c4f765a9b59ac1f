/*
 * Holds the measurement-mode choices (single, continuous or interval), the interval count and
 * time, the auto-stop conditions and the quality-assistant switch, and writes them into a device
 * configuration. The constructor builds the option lists first and then takes defaults from them.
 * The percent stop choice is saved to application settings as its position in its list. When a
 * controller is supplied, its measuring and safe/unsafe events refresh ControlEnabled and start or
 * clear a countdown of remaining interval steps, and SetResultCounter lowers that countdown by one
 * for each result. Changing any mode flag turns the quality assistant back on, which raises
 * QualityAssistantChanged, and Cleanup detaches the controller handlers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Peldetix.Device.Driver.WRxx;
using Peldetix.Toolbox.Library.Data;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using MahApps.Metro;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.Properties;
using log4net;

namespace Peldetix.Toolbox.Module.Profile.ViewModel.Extended
{
    /// <summary>
    /// If more than one mode flag is set, DBMode and WriteConfigurationValues both use the first
    /// one in the order single, continuous, interval.
    /// </summary>
    public class WrModeViewModel : ViewModelBase, IWrModeViewModel
    {
        /// <summary>
        /// May be null; then ControlEnabled stays true and no controller events are attached.
        /// </summary>
        private readonly IMeasurementController controller;
        private int intervalCountValue;
        private SerializableKeyValuePair<WRxxIntervalTime, string> intervalTimeSelection;
        private bool isContiniousModeChecked;
        private bool isIntervalModeChecked;
        private bool isQualityAssistentEnabled;
        private bool isSingleModeChecked;
        /// <summary>
        /// Countdown of interval results; null means no interval run is being counted.
        /// </summary>
        private int? remainintIntevalSteps;
        private SerializableKeyValuePair<WRxxAutoStopR, string> stopConditionProcSelection;
        private SerializableKeyValuePair<WRxxAutoStopTime, string> stopConditionTimeSelection;

        /// <summary>
        /// Calls the parameterless constructor first, so the lists and defaults exist before the
        /// controller events are attached; after that the view model uses the controller's
        /// messenger instead of its own.
        /// </summary>
        public WrModeViewModel(IMeasurementController controller) : this()
        {
            this.controller = controller;

            if (this.controller != null)
            {
                this.controller.MeasurementStateChanged += OnControllerStatusChanged;
                this.controller.SafeUnsafeChanged += OnControllerStatusChanged;
                MessengerInstance = this.controller.ControllerMessenger;
            }
        }

        public WrModeViewModel()
        {
            // Built from this instance's hash code, so each instance gets its own group name for
            // its mode options.
            GroupName = GetHashCode().ToString(CultureInfo.InvariantCulture);
            // Any change to a mode flag also switches the quality assistant on; no handler can be
            // attached to its event at this point.
            IsSingleModeChecked = true;

            IntervalCountValue = 10;

            // Must run before SetDefaultValues and the interval selection below, because both
            // index into these lists.
            FillSelectionSources();
            SetDefaultValues();

            // Index 1 selects the "2 s" entry.
            IntervalTimeSelection = IntervalTimeSource.ElementAt(1);
            // Reset restores only the two stop-condition selections, not the mode, the interval
            // count or the interval time.
            ResetCommand = new RelayCommand(new Action(SetDefaultValues));
        }

        /// <summary>
        /// Removes both controller handlers before the base cleanup, so the controller's events no
        /// longer reference this instance.
        /// </summary>
        public override void Cleanup()
        {
            if (controller != null)
            {
                controller.MeasurementStateChanged -= OnControllerStatusChanged;
                controller.SafeUnsafeChanged -= OnControllerStatusChanged;
            }

            base.Cleanup();
        }

        public event EventHandler QualityAssistantChanged;

        /// <summary>
        /// Each list pairs an enum key with its display label; the order matters because selections
        /// and the saved setting refer to positions in these lists.
        /// </summary>
        private void FillSelectionSources()
        {
            var o = new List<SerializableKeyValuePair<WRxxAutoStopR, string>>();
            o.Add(new SerializableKeyValuePair<WRxxAutoStopR, string>(WRxxAutoStopR.Percent_0_02, "0.02 %"));
            o.Add(new SerializableKeyValuePair<WRxxAutoStopR, string>(WRxxAutoStopR.Percent_0_05, "0.05 %"));
            o.Add(new SerializableKeyValuePair<WRxxAutoStopR, string>(WRxxAutoStopR.Percent_0_10, "0.10 %"));
            o.Add(new SerializableKeyValuePair<WRxxAutoStopR, string>(WRxxAutoStopR.Percent_0_20, "0.20 %"));
            StopConditionProcSource = o;

            var t = new List<SerializableKeyValuePair<WRxxAutoStopTime, string>>();
            t.Add(new SerializableKeyValuePair<WRxxAutoStopTime, string>(WRxxAutoStopTime.t_5s, "5 s"));
            t.Add(new SerializableKeyValuePair<WRxxAutoStopTime, string>(WRxxAutoStopTime.t_10s, "10 s"));
            t.Add(new SerializableKeyValuePair<WRxxAutoStopTime, string>(WRxxAutoStopTime.t_15s, "15 s"));
            t.Add(new SerializableKeyValuePair<WRxxAutoStopTime, string>(WRxxAutoStopTime.t_30s, "30 s"));
            t.Add(new SerializableKeyValuePair<WRxxAutoStopTime, string>(WRxxAutoStopTime.t_60s, "60 s"));
            
            StopConditionTimeSource = t;

            var i = new List<SerializableKeyValuePair<WRxxIntervalTime, string>>();
            i.Add(new SerializableKeyValuePair<WRxxIntervalTime, string>(WRxxIntervalTime.Time1, "1 s"));
            i.Add(new SerializableKeyValuePair<WRxxIntervalTime, string>(WRxxIntervalTime.Time2, "2 s"));
            i.Add(new SerializableKeyValuePair<WRxxIntervalTime, string>(WRxxIntervalTime.Time3, "3 s"));
            i.Add(new SerializableKeyValuePair<WRxxIntervalTime, string>(WRxxIntervalTime.Time4, "4 s"));
            i.Add(new SerializableKeyValuePair<WRxxIntervalTime, string>(WRxxIntervalTime.Time5, "5 s"));
            i.Add(new SerializableKeyValuePair<WRxxIntervalTime, string>(WRxxIntervalTime.Time10, "10 s"));
            i.Add(new SerializableKeyValuePair<WRxxIntervalTime, string>(WRxxIntervalTime.Time15, "15 s"));
            i.Add(new SerializableKeyValuePair<WRxxIntervalTime, string>(WRxxIntervalTime.Time30, "30 s"));
            i.Add(new SerializableKeyValuePair<WRxxIntervalTime, string>(WRxxIntervalTime.Time60, "60 s"));
            i.Add(new SerializableKeyValuePair<WRxxIntervalTime, string>(WRxxIntervalTime.Time90, "90 s"));
            i.Add(new SerializableKeyValuePair<WRxxIntervalTime, string>(WRxxIntervalTime.Time120, "120 s"));
            i.Add(new SerializableKeyValuePair<WRxxIntervalTime, string>(WRxxIntervalTime.Time180, "180 s"));
            i.Add(new SerializableKeyValuePair<WRxxIntervalTime, string>(WRxxIntervalTime.Time240, "240 s"));
            i.Add(new SerializableKeyValuePair<WRxxIntervalTime, string>(WRxxIntervalTime.Time300, "300 s"));
            i.Add(new SerializableKeyValuePair<WRxxIntervalTime, string>(WRxxIntervalTime.Time360, "360 s"));
            i.Add(new SerializableKeyValuePair<WRxxIntervalTime, string>(WRxxIntervalTime.Time600, "600 s"));
            i.Add(new SerializableKeyValuePair<WRxxIntervalTime, string>(WRxxIntervalTime.Time900, "900 s"));
            IntervalTimeSource = i;
        }

        /// <summary>
        /// Handles both controller events. Example: in interval mode with a count of 10, a
        /// measurement starts, ControlEnabled turns false and the countdown is set to 10; when
        /// measuring stops and the state is safe again, the countdown becomes null. Outside
        /// interval mode it is always null.
        /// </summary>
        private void OnControllerStatusChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged("ControlEnabled");
            int? remainingIntervalSteps;
            if (IsIntervalModeChecked && !ControlEnabled)
            {
                remainingIntervalSteps = IntervalCountValue;
            }
            else
            {
                remainingIntervalSteps = null;
            }
            RemainingIntervalSteps = remainingIntervalSteps;
        }

        /// <summary>
        /// For each message whose Result is not null, lowers the countdown by one, for example from
        /// 10 to 9; a null countdown stays null.
        /// </summary>
        private void OnWrResultUpdateMessageReceived(Peldetix.Toolbox.Library.MVVM.CommonMessages.WrResultUpdateMessage obj)
        {
            if (obj.Result != null)
            {
                int? remainingIntervalSteps;
                int? remainintIntevalSteps = this.remainintIntevalSteps;
                int num = 1;
                if (!remainintIntevalSteps.HasValue)
                {
                    remainingIntervalSteps = new int?();
                }
                else
                {
                    remainingIntervalSteps = new int?(remainintIntevalSteps.GetValueOrDefault() - num);
                }
                RemainingIntervalSteps = remainingIntervalSteps;
            }
        }

        private void SetDefaultValues()
        {
            // Reads the saved position of the percent choice, which must lie in 0..3 or ElementAt
            // throws; setting the selection writes the position back to settings.
            StopConditionProcSelection = StopConditionProcSource.ElementAt(Settings.Default.StopConditionProcentSelection);
            // Index 1 selects "10 s".
            StopConditionTimeSelection = StopConditionTimeSource.ElementAt(1);
        }

        /// <summary>
        /// True when there is no controller; otherwise false while a measurement runs or while the
        /// controller reports an unsafe state.
        /// </summary>
        public bool ControlEnabled
        {
            get
            {
                if (controller == null)
                    return true;

                return !controller.IsMeasuring && !controller.IsUnsafe;
            }
        }

        /// <summary>
        /// Returns the single-letter code of the active mode, the same letters that
        /// WriteConfigurationValues sends, or an empty string when no mode flag is set.
        /// </summary>
        public string DBMode
        {
            get
            {
                var result = string.Empty;

                if (IsSingleModeChecked)
                {
                    result = "S";
                }
                else if (IsContiniousModeChecked)
                {
                    result = "C";
                }
                else if (IsIntervalModeChecked)
                {
                    result = "I";
                }

                return result;
            }
        }

        public string GroupName { get; }

        public int IntervalCountValue
        {
            get { return intervalCountValue; }
            set
            {
                intervalCountValue = value;

                // Values above 2000, for example 2001, throw ArgumentOutOfRangeException, and no
                // change notification is raised.
                if (value > 2000)
                    throw new ArgumentOutOfRangeException("Max = 2000");

                RaisePropertyChanged("IntervalCountValue");
            }
        }

        public SerializableKeyValuePair<WRxxIntervalTime, string> IntervalTimeSelection
        {
            get { return intervalTimeSelection; }
            set
            {
                // Only the keys are compared, so a pair with the same key but a different label is
                // ignored and raises no notification.
                if (intervalTimeSelection.Key != value.Key)
                {
                    intervalTimeSelection = value;
                    RaisePropertyChanged("IntervalTimeSelection");
                }
            }
        }

        public ICollection<SerializableKeyValuePair<WRxxIntervalTime, string>> IntervalTimeSource { get; private set; }

        public bool IsContiniousModeChecked
        {
            get { return isContiniousModeChecked; }
            set
            {
                if (isContiniousModeChecked != value)
                {
                    isContiniousModeChecked = value;
                    RaisePropertyChanged("IsContiniousModeChecked");

                    // Any change to this flag, including unchecking it, turns the quality
                    // assistant back on if it was off; the other two mode setters follow the same
                    // rule.
                    if (!IsQualityAssistantEnabled)
                        IsQualityAssistantEnabled = true;
                }
            }
        }

        public bool IsIntervalModeChecked
        {
            get { return isIntervalModeChecked; }
            set
            {
                if (isIntervalModeChecked != value)
                {
                    isIntervalModeChecked = value;
                    RaisePropertyChanged("IsIntervalModeChecked");

                    if (!IsQualityAssistantEnabled)
                        IsQualityAssistantEnabled = true;
                }
            }
        }

        public bool IsQualityAssistantEnabled
        {
            get { return isQualityAssistentEnabled; }
            set
            {
                if (isQualityAssistentEnabled != value)
                {
                    isQualityAssistentEnabled = value;
                    RaisePropertyChanged("IsQualityAssistantEnabled");
                    // Raised after PropertyChanged and only when the value really changes, so
                    // subscribers read the new value.
                    QualityAssistantChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public bool IsSingleModeChecked
        {
            get { return isSingleModeChecked; }
            set
            {
                if (isSingleModeChecked != value)
                {
                    isSingleModeChecked = value;
                    RaisePropertyChanged("IsSingleModeChecked");

                    if (!IsQualityAssistantEnabled)
                        IsQualityAssistantEnabled = true;
                }
            }
        }

        public int? RemainingIntervalSteps
        {
            get { return remainintIntevalSteps; }
            set
            {
                // Raises a notification on every assignment, even when the value has not changed.
                remainintIntevalSteps = value;
                RaisePropertyChanged("RemainingIntervalSteps");
            }
        }

        public RelayCommand ResetCommand { get; }

        /// <summary>
        /// Works like the result-message handler: each call lowers a countdown that has a value by
        /// one, for example from 3 to 2. It does not stop at zero, so another call gives -1, and a
        /// null countdown stays null.
        /// </summary>
        public void SetResultCounter()
        {
            int? remainingIntervalSteps;

            if (RemainingIntervalSteps.HasValue)
            {
                remainingIntervalSteps = RemainingIntervalSteps;
                int? intervalSteps = remainingIntervalSteps - 1;

                RemainingIntervalSteps = intervalSteps;
            }
        }

        public SerializableKeyValuePair<WRxxAutoStopR, string> StopConditionProcSelection
        {
            get { return stopConditionProcSelection; }
            set
            {
                // There is no equality check, so every assignment raises a notification and looks
                // up the position.
                stopConditionProcSelection = value;
                RaisePropertyChanged("StopConditionProcSelection");

                // IndexOf on a copy of the source list returns -1 when the value is not in it;
                // settings are written only when the position differs from the stored one.
                var selection = StopConditionProcSource.ToList().IndexOf(value);

                if (Settings.Default.StopConditionProcentSelection != selection)
                {
                    Settings.Default.StopConditionProcentSelection = selection;
                    Settings.Default.Save();
                }
            }
        }

        public ICollection<SerializableKeyValuePair<WRxxAutoStopR, string>> StopConditionProcSource { get; private set; }

        public SerializableKeyValuePair<WRxxAutoStopTime, string> StopConditionTimeSelection
        {
            get { return stopConditionTimeSelection; }
            set
            {
                // Compares keys only, as IntervalTimeSelection does.
                if (stopConditionTimeSelection.Key != value.Key)
                {
                    stopConditionTimeSelection = value;
                    RaisePropertyChanged("StopConditionTimeSelection");
                }
            }
        }

        public ICollection<SerializableKeyValuePair<WRxxAutoStopTime, string>> StopConditionTimeSource { get; private set; }

        /// <summary>
        /// Fills the caller's configuration variable, which is passed by reference. It sets the
        /// mode letter using the same order as DBMode, and makes no mode call when no flag is set.
        /// It then writes the interval count and time whatever the mode, and finally the auto-stop
        /// time, the percent and the quality-assistant state.
        /// </summary>
        public void WriteConfigurationValues(ref WRxxConfiguration configuration)
        {
            if (IsSingleModeChecked)
            {
                configuration.SetMeasurementMode('S');
            }
            else if (IsContiniousModeChecked)
            {
                configuration.SetMeasurementMode('C');
            }
            else if (IsIntervalModeChecked)
            {
                configuration.SetMeasurementMode('I');
                configuration.SetIntervalCountAndTime(IntervalCountValue, (int)IntervalTimeSelection.Key);
            }
            
            // The interval time is passed as the numeric value of its enum key.
            configuration.SetIntervalCountAndTime(IntervalCountValue, (int)IntervalTimeSelection.Key);
            var qualityAssistantMode = IsQualityAssistantEnabled ? WRxxQualityAssistantMode.ON : WRxxQualityAssistantMode.OFF;
            configuration.SetAutoStop(StopConditionTimeSelection.Key, StopConditionProcSelection.Key, qualityAssistantMode);
        }
    }
}
