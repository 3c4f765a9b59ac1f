/*
 * Holds eleven current-range options for one device adapter, each shown as a caption such as "0.5
 * A", with the checked slot mirrored in SelectedValue. Initialize binds the adapter and listens
 * for reconnection. It builds the captions from a per-device array in the shared
 * Helper.SettingsObj, or from the adapter defaults, and then restores the saved selection.
 * Checking a slot updates SelectedValue, raises SelectionChanged, and lets a PropertyChanged
 * listener store the chosen number per device. SetCommand opens a dialog, sent through the MVVM
 * Light messenger, that edits the eleven values. Initialize must run before any other member, and
 * every settings access locks Helper.SettingsObj.
 */
namespace Peldetix.Toolbox.Module.Profile.ViewModel.Extended
{
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;
    using Peldetix.Device.Driver.Common;
    using Peldetix.Device.Driver.WRxx;
    using Peldetix.Toolbox.Library.MVVM.Extended;
    using Peldetix.Toolbox.Module.Profile.Common;
    using Peldetix.Toolbox.Module.Profile.View;
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Windows;

    /// <summary>
    /// view model used for current ranges and user defined range
    /// </summary>
    public class WrRangeViewModel : ViewModelBase, IWrRangeViewModel
    {
        #region [ private field(s) ]

        /// <summary>
        /// Unit suffix added after a space to every caption. The parsing helpers keep only the text
        /// before the first space, so the suffix never reaches the numbers; "0.5 A" parses back to
        /// 0.5.
        /// </summary>
        const string AEXT = " A";
        private IWRxxAdapter wrxx;
        /// <summary>
        /// Caption text of the checked slot, such as "0.5 A". It stays null until a slot is checked
        /// or restored, and IRange and WriteConfigurationValues both read it.
        /// </summary>
        private string selectedValue;
        /// <summary>
        /// Backing fields for the eleven slots. Each setter changes only its own field, so checking
        /// one slot leaves the other fields as they were.
        /// </summary>
        private bool checked_1;
        private bool checked_2;
        private bool checked_3;
        private bool checked_4;
        private bool checked_5;
        private bool checked_6;
        private bool checked_7;
        private bool checked_8;
        private bool checked_9;
        private bool checked_10;
        private bool checked_11;
        readonly CultureInfo cu = CultureInfo.InvariantCulture;

        #endregion [ private field(s) ]

        #region [ ctor ]

        /// <summary>
        /// Initializes a new instance of the <see cref="WrRangeViewModel" /> class.
        /// </summary>
        public WrRangeViewModel()
        {
            SetCommand = new RelayCommand(SetCommandExecuted);
            // The handler attached here reads wrxx.DeviceName on every notification. No property
            // may be raised on this instance until Initialize has supplied the adapter.
            InitPropertyChangedListener();
            // Helper.SettingsObj is shared by every instance and also serves as the lock. Creating
            // and saving DefaultCurrentRanges here lets SetRangeLimits, the dialog callback and
            // the listener use its Collection and SelectedValue dictionaries without null checks.
            lock (Helper.SettingsObj)
            {
                if (Helper.SettingsObj.DefaultCurrentRanges == null)
                {
                    Helper.SettingsObj.DefaultCurrentRanges = new UserCurrentRangeSettings();
                    Helper.SettingsObj.Save();
                }
            }
            // Group name built from this instance's hash code in invariant culture, so each
            // instance carries its own name string.
            this.GroupName = this.GetHashCode().ToString(CultureInfo.InvariantCulture);
        }

        #endregion [ ctor ]

        #region [ public event(s) ]

        /// <summary>
        /// will be emitted when selection changed
        /// </summary>
        public event EventHandler SelectionChanged;

        #endregion [ public event(s) ]

        #region [ public override void Cleanup() ]
        /// <summary>
        /// Cleanup
        /// </summary>
        public override void Cleanup()
        {
            // Detaches the handler attached in Initialize. wrxx must already be set, so Cleanup is
            // only valid after Initialize.
            wrxx.ConnectionChanged -= WrxxOnConnectionChanged;
            base.Cleanup();
        }
        #endregion [ public override void Cleanup() ]

        #region [ public command(s) ]

        /// <summary>
        /// Gets the set command.
        /// </summary>
        public RelayCommand SetCommand { get; private set; }

        #endregion [ public command(s) ]

        #region [ public property(ies) ]

        /// <summary>
        /// Gets the i range.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1802: Use Literals Where Appropriate")]
        public float IRange
        {
            get
            {
                // Keeps the text before the first space, so "2.5 A" gives "2.5" and then 2.5.
                // selectedValue must be non-null here. TryParse overwrites the NaN seed with 0
                // when parsing fails, so an unparseable caption yields 0.
                var formated = selectedValue.Split(new[] { ' ' })[0];
                var valid = float.NaN;
                float.TryParse(formated, NumberStyles.Float, CultureInfo.InvariantCulture, out valid);
                return valid;
            }
        }

        /// <summary>
        /// Gets the name of the group.
        /// </summary>
        public string GroupName { get; private set; }

        /// <summary>
        /// Gets the caption_1.
        /// </summary>
        public string Caption_1 { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether [checked_1].
        /// </summary>
        public bool Checked_1
        {
            get { return checked_1; }
            set
            {
                // The field is stored first. When the value is true, SelectedValue is assigned
                // before Checked_1 is raised, so the listener already sees this slot's caption
                // when it stores the selection. False only updates the field and raises the
                // notification.
                checked_1 = value;
                if (value)
                {
                    this.SelectedValue = Caption_1;
                }

                RaisePropertyChanged("Checked_1");
            }
        }

        /// <summary>
        /// Gets the name of the caption_2.
        /// </summary>
        public string Caption_2 { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether [checked_2].
        /// </summary>
        public bool Checked_2
        {
            get { return checked_2; }
            set
            {
                // Same order as Checked_1. If Caption_2 is "0.2 A", checking it sets SelectedValue
                // to "0.2 A" before the notification fires.
                checked_2 = value;
                if (value)
                {
                    this.SelectedValue = Caption_2;
                }

                RaisePropertyChanged("Checked_2");
            }
        }

        /// <summary>
        /// Gets the caption_3.
        /// </summary>
        public string Caption_3 { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether [checked_3].
        /// </summary>
        public bool Checked_3
        {
            get { return checked_3; }
            set
            {
                // Checking slot 3 runs the SelectedValue setter, so HeaderContent and
                // SelectionChanged update before Checked_3 is announced.
                checked_3 = value;
                if (value)
                {
                    this.SelectedValue = Caption_3;
                }

                RaisePropertyChanged("Checked_3");
            }
        }

        /// <summary>
        /// Gets the caption_4.
        /// </summary>
        public string Caption_4 { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether [checked_4].
        /// </summary>
        public bool Checked_4
        {
            get { return checked_4; }
            set
            {
                checked_4 = value;
                if (value)
                {
                    this.SelectedValue = Caption_4;
                }

                RaisePropertyChanged("Checked_4");
            }
        }

        /// <summary>
        /// Gets the caption_5.
        /// </summary>
        public string Caption_5 { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether [checked_5].
        /// </summary>
        public bool Checked_5
        {
            get { return checked_5; }
            set
            {
                // Unchecking slot 5 leaves SelectedValue holding whatever caption was last chosen.
                checked_5 = value;
                if (value)
                {
                    this.SelectedValue = Caption_5;
                }

                RaisePropertyChanged("Checked_5");
            }
        }

        /// <summary>
        /// Gets the caption_6.
        /// </summary>
        public string Caption_6 { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether [checked_6].
        /// </summary>
        public bool Checked_6
        {
            get { return checked_6; }
            set
            {
                checked_6 = value;
                if (value)
                {
                    this.SelectedValue = Caption_6;
                }

                RaisePropertyChanged("Checked_6");
            }
        }

        /// <summary>
        /// Gets the caption_7.
        /// </summary>
        public string Caption_7 { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether [checked_7].
        /// </summary>
        public bool Checked_7
        {
            get { return checked_7; }
            set
            {
                checked_7 = value;
                if (value)
                {
                    this.SelectedValue = Caption_7;
                }

                RaisePropertyChanged("Checked_7");
            }
        }

        /// <summary>
        /// Gets the caption_8.
        /// </summary>
        public string Caption_8 { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether [checked_8].
        /// </summary>
        public bool Checked_8
        {
            get { return checked_8; }
            set
            {
                checked_8 = value;
                if (value)
                {
                    this.SelectedValue = Caption_8;
                }

                RaisePropertyChanged("Checked_8");
            }
        }

        /// <summary>
        /// Gets the caption_9.
        /// </summary>
        public string Caption_9 { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether [checked_9].
        /// </summary>
        public bool Checked_9
        {
            get { return checked_9; }
            set
            {
                // Also reached through reflection when the fallback in SetSelectionFromSettings
                // names "Checked_9".
                checked_9 = value;
                if (value)
                {
                    this.SelectedValue = Caption_9;
                }

                RaisePropertyChanged("Checked_9");
            }
        }

        /// <summary>
        /// Gets the caption_10.
        /// </summary>
        public string Caption_10 { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether [checked_10].
        /// </summary>
        public bool Checked_10
        {
            get { return checked_10; }
            set
            {
                checked_10 = value;
                if (value)
                {
                    this.SelectedValue = Caption_10;
                }

                RaisePropertyChanged("Checked_10");
            }
        }

        /// <summary>
        /// Gets the caption_11.
        /// </summary>
        public string Caption_11 { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether [checked_11].
        /// </summary>
        public bool Checked_11
        {
            get { return checked_11; }
            set
            {
                // Last of the eleven slots. If Caption_11 is "10 A", checking it stores 10 for the
                // device through the listener.
                checked_11 = value;
                if (value)
                {
                    this.SelectedValue = Caption_11;
                }

                RaisePropertyChanged("Checked_11");
            }
        }

        /// <summary>
        /// Gets the content of the header.
        /// </summary>
        public string HeaderContent
        {
            // Formats SelectedValue unchanged; a null SelectedValue yields an empty string rather
            // than null.
            get { return string.Format(CultureInfo.InvariantCulture, "{0}", this.SelectedValue); }
        }

        /// <summary>
        /// Gets or sets the selected value.
        /// </summary>
        public string SelectedValue
        {
            get
            {
                return selectedValue;
            }
            set
            {
                // The event fires on every assignment, including a repeat of the same value, and
                // PropertyChanged is raised for SelectedValue and HeaderContent.
                selectedValue = value;
                RaisePropertyChanged(() => this.SelectedValue);
                RaisePropertyChanged(() => this.HeaderContent);
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the name of the device.
        /// </summary>
        public string DeviceName { get; private set; }

        /// <summary>
        /// Get device minimum Value
        /// </summary>
        public float MinimumRangeValue { get; private set; }

        /// <summary>
        /// Get device maximum Value
        /// </summary>
        public float MaximumRangeValue { get; private set; }

        #endregion [ public property(ies) ]

        #region [ public method(s) ]

        /// <summary>
        /// Initializes the specified WRXX.
        /// </summary>
        /// <param name="wrxx">The wrxx.</param>
        public void Initialize(IWRxxAdapter wrxx)
        {
            // The adapter is stored and subscribed before SetRangeLimits, which reads its limits,
            // name and defaults. DeviceName is only published afterwards, but SetRangeLimits reads
            // wrxx.DeviceName directly.
            this.wrxx = wrxx;
            this.wrxx.ConnectionChanged += WrxxOnConnectionChanged;

            SetRangeLimits();

            this.DeviceName = wrxx.DeviceName;
            RaisePropertyChanged(() => this.DeviceName);
        }

        /// <summary>
        /// Set the required configuration values to the given configuration object.
        /// </summary>
        /// <param name="configuration">The configuration to write values to.</param>
        public void WriteConfigurationValues(ref WRxxConfiguration configuration)
        {
            // A null or empty selection throws ArgumentException naming SelectedValue, so a slot
            // must be checked first.
            if (string.IsNullOrEmpty(this.SelectedValue))
            {
                throw new ArgumentException("Selected range is null.", "SelectedValue");
            }

            // Keeps the first token, trimmed, so "10 A" becomes "10". GetSelectedFloatValue splits
            // again, which leaves that token unchanged. A token that does not parse passes 0 to
            // SetCurrentRange.
            var formated = this.SelectedValue.Split(new[] { ' ' })[0].Trim();

            configuration.SetCurrentRange(GetSelectedFloatValue(formated));
        }

        #endregion [ public method(s) ]

        #region [ private method(s) ]

        /// <summary>
        /// Handles the ConnectionChanged event of the wrxx control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ConnectionEventArgs" /> instance containing the event data.</param>
        private void WrxxOnConnectionChanged(object sender, ConnectionEventArgs e)
        {
            // Only a connect event rebuilds limits, captions and selection; a disconnect leaves
            // them as they are.
            if (e.IsConnected)
            {
                SetRangeLimits();
            }
        }

        /// <summary>
        /// Set range limits
        /// </summary>
        void SetRangeLimits()
        {
            // Limits are copied from the adapter on each call. These two properties raise no
            // PropertyChanged, so readers see the values current when they read.
            MinimumRangeValue = wrxx.MinimumRangeValue;
            MaximumRangeValue = wrxx.MaximumRangeValue;

            lock (Helper.SettingsObj)
            {
                float[] values;
                var currentRanges = Helper.SettingsObj.DefaultCurrentRanges;

                // A saved per-device array is used only when the device has a non-empty name and
                // an entry exists; otherwise the adapter defaults are used.
                if (!string.IsNullOrEmpty(wrxx.DeviceName) && currentRanges.Collection.ContainsKey(wrxx.DeviceName))
                {
                    values = currentRanges.Collection[wrxx.DeviceName];
                }
                else
                {
                    values = wrxx.DefaultRangeValues;
                }

                // Sorts ascending into a new array, so the writes below change only this local
                // copy. A -1 sorts ahead of larger values: {0.1, -1, 5, …} becomes {-1, 0.1, 5,
                // …}, so slot 1 takes DefaultRangeValues[0]. At least eleven entries are needed.
                values = values.OrderBy(r => r).ToArray();

                // A value other than -1 becomes the caption, so 0.5 gives "0.5 A". An exact -1
                // takes the default at the same index for both the caption and the local copy.
                // DefaultRangeValues then needs that index.
                if (values[0] != -1)
                {
                    Caption_1 = values[0].ToString(CultureInfo.InvariantCulture) + AEXT;
                }
                else
                {
                    Caption_1 = wrxx.DefaultRangeValues[0].ToString(CultureInfo.InvariantCulture) + AEXT;
                    values[0] = wrxx.DefaultRangeValues[0];
                }

                if (values[1] != -1)
                {
                    Caption_2 = values[1].ToString(CultureInfo.InvariantCulture) + AEXT;
                }
                else
                {
                    Caption_2 = wrxx.DefaultRangeValues[1].ToString(CultureInfo.InvariantCulture) + AEXT;
                    values[1] = wrxx.DefaultRangeValues[1];
                }

                if (values[2] != -1)
                {
                    Caption_3 = values[2].ToString(CultureInfo.InvariantCulture) + AEXT;
                }
                else
                {
                    Caption_3 = wrxx.DefaultRangeValues[2].ToString(CultureInfo.InvariantCulture) + AEXT;
                    values[2] = wrxx.DefaultRangeValues[2];
                }

                if (values[3] != -1)
                {
                    Caption_4 = values[3].ToString(CultureInfo.InvariantCulture) + AEXT;
                }
                else
                {
                    Caption_4 = wrxx.DefaultRangeValues[3].ToString(CultureInfo.InvariantCulture) + AEXT;
                    values[3] = wrxx.DefaultRangeValues[3];
                }

                // Same rule as the slots above; the extra parentheses do not change the test.
                if ((values[4] != -1))
                {
                    Caption_5 = values[4].ToString(CultureInfo.InvariantCulture) + AEXT;
                }
                else
                {
                    Caption_5 = wrxx.DefaultRangeValues[4].ToString(CultureInfo.InvariantCulture) + AEXT;
                    values[4] = wrxx.DefaultRangeValues[4];
                }

                if (values[5] != -1)
                {
                    Caption_6 = values[5].ToString(CultureInfo.InvariantCulture) + AEXT;
                }
                else
                {
                    Caption_6 = wrxx.DefaultRangeValues[5].ToString(CultureInfo.InvariantCulture) + AEXT;
                    values[5] = wrxx.DefaultRangeValues[5];
                }

                if (values[6] != -1)
                {
                    Caption_7 = values[6].ToString(CultureInfo.InvariantCulture) + AEXT;
                }
                else
                {
                    Caption_7 = wrxx.DefaultRangeValues[6].ToString(CultureInfo.InvariantCulture) + AEXT;
                    values[6] = wrxx.DefaultRangeValues[6];
                }

                if (values[7] != -1)
                {
                    Caption_8 = values[7].ToString(CultureInfo.InvariantCulture) + AEXT;
                }
                else
                {
                    Caption_8 = wrxx.DefaultRangeValues[7].ToString(CultureInfo.InvariantCulture) + AEXT;
                    values[7] = wrxx.DefaultRangeValues[7];
                }

                if (values[8] != -1)
                {
                    Caption_9 = values[8].ToString(CultureInfo.InvariantCulture) + AEXT;
                }
                else
                {
                    Caption_9 = wrxx.DefaultRangeValues[8].ToString(CultureInfo.InvariantCulture) + AEXT;
                    values[8] = wrxx.DefaultRangeValues[8];
                }

                if (values[9] != -1)
                {
                    Caption_10 = values[9].ToString(CultureInfo.InvariantCulture) + AEXT;
                }
                else
                {
                    Caption_10 = wrxx.DefaultRangeValues[9].ToString(CultureInfo.InvariantCulture) + AEXT;
                    values[9] = wrxx.DefaultRangeValues[9];
                }

                // Slot 11 ends the mapping; any entries past index 10 get no caption.
                if (values[10] != -1)
                {
                    Caption_11 = values[10].ToString(CultureInfo.InvariantCulture) + AEXT;
                }
                else
                {
                    Caption_11 = wrxx.DefaultRangeValues[10].ToString(CultureInfo.InvariantCulture) + AEXT;
                    values[10] = wrxx.DefaultRangeValues[10];
                }

                // Saves while still holding the lock, then restores the selection inside the same
                // lock so the captions and the saved choice are read together.
                Helper.SettingsObj.Save();

                // Setting a Checked_N property here raises its notification. The listener then
                // locks Helper.SettingsObj again on this same thread, and Monitor locks are
                // reentrant, so this does not block.
                SetSelectionFromSettings();
            }

            // Runs outside the lock. The captions are private-set auto-properties without
            // notifications, so bindings see the new text only once this call raises them.
            FireMultiPropertyChangeEvent();
        }

        /// <summary>
        /// Sets the selection from settings.
        /// </summary>
        void SetSelectionFromSettings()
        {
            // Both callers already hold the lock on Helper.SettingsObj when they call this.
            var currentRanges = Helper.SettingsObj.DefaultCurrentRanges;

            // Parses the captions back into numbers in slot order, so "0.5 A" becomes 0.5. A null
            // caption would throw in GetValidFloat, so the captions must already be built.
            var values = new[] { Caption_1, Caption_2, Caption_3, Caption_4, Caption_5, Caption_6, Caption_7, Caption_8, Caption_9, Caption_10, Caption_11 }.Select(GetValidFloat).ToArray();

            float selected;
            // Uses the number stored for this device when there is one. Otherwise it uses the
            // adapter default at DefaultRangeIndexSelection, which may sit in a different slot
            // once the values are sorted.
            if (!string.IsNullOrEmpty(wrxx.DeviceName) && currentRanges.SelectedValue.ContainsKey(wrxx.DeviceName))
            {
                selected = currentRanges.SelectedValue[wrxx.DeviceName];
            }
            else
            {
                selected = wrxx.DefaultRangeValues[wrxx.DefaultRangeIndexSelection];
            }

            // Exact float equality is used to match the saved selection against the slot values. A
            // saved value that no longer equals any slot, for example after the range values were
            // edited, falls through to the default index below. The values are taken from the
            // captions in their shown order, so a match checks the option showing that value.
            if (selected == values[0])
            {
                // The first match wins: if two slots parse to the same number, the lower-numbered
                // slot is checked.
                Checked_1 = true;
            }
            else if (selected == values[1])
            {
                Checked_2 = true;
            }
            else if (selected == values[2])
            {
                Checked_3 = true;
            }
            else if (selected == values[3])
            {
                Checked_4 = true;
            }
            else if (selected == values[4])
            {
                Checked_5 = true;
            }
            else if (selected == values[5])
            {
                Checked_6 = true;
            }
            else if (selected == values[6])
            {
                Checked_7 = true;
            }
            else if (selected == values[7])
            {
                Checked_8 = true;
            }
            else if (selected == values[8])
            {
                Checked_9 = true;
            }
            else if (selected == values[9])
            {
                Checked_10 = true;
            }
            else if (selected == values[10])
            {
                Checked_11 = true;
            }
            else
            {
                // Index 3 gives "Checked_4". An index outside 0 to 10 names no property, so
                // nothing is checked and SelectedValue keeps its earlier value.
                var propertyName = string.Format(CultureInfo.InvariantCulture, "Checked_{0}", wrxx.DefaultRangeIndexSelection + 1);
                var propertyInfo = GetType().GetProperties().FirstOrDefault(x => x.Name == propertyName);
                if (propertyInfo != null)
                {
                    // Setting through reflection runs the normal setter, so SelectedValue,
                    // SelectionChanged and the listener's save happen just as for a direct
                    // assignment.
                    propertyInfo.SetValue(this, true, null);
                }
            }
        }

        /// <summary>
        /// Gets the selected float value.
        /// </summary>
        /// <param name="arg">The arg.</param>
        /// <returns>the value parsed</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1802: Use Literals Where Appropriate")]
        static float GetSelectedFloatValue(string arg)
        {
            // Takes the text before the first space and parses it in invariant culture, so "." is
            // the decimal separator. A leading space gives an empty token and a result of 0. A
            // null argument throws.
            var formated = arg.Split(new[] { ' ' })[0].Trim();
            var valid = float.NaN;

            float.TryParse(formated, NumberStyles.Float, CultureInfo.InvariantCulture, out valid);

            return valid;
        }

        /// <summary>
        /// Gets the valid float.
        /// </summary>
        /// <param name="arg">The arg.</param>
        /// <returns>float value parsed</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1802: Use Literals Where Appropriate")]
        public static float GetValidFloat(string arg)
        {
            // Same parse as GetSelectedFloatValue; "abc A" or an empty first token yields 0,
            // because TryParse overwrites the NaN seed. SetSelectionFromSettings and
            // SetCommandExecuted use it to turn captions back into numbers.
            var formated = arg.Split(new[] { ' ' })[0].Trim();
            var valid = float.NaN;

            float.TryParse(formated, NumberStyles.Float, CultureInfo.InvariantCulture, out valid);

            return valid;
        }

        /// <summary>
        /// Set command executed
        /// </summary>
        void SetCommandExecuted()
        {
            // The dialog view model is seeded from the current captions. A slot with an empty
            // caption keeps whatever value the dialog view model starts with.
            var viewModel = new WrRangeSettingsDialogViewModel(wrxx);
            if (!string.IsNullOrEmpty(this.Caption_1))
            {
                viewModel.Value_1 = GetValidFloat(this.Caption_1);
            }
            if (!string.IsNullOrEmpty(this.Caption_2))
            {
                viewModel.Value_2 = GetValidFloat(this.Caption_2);
            }
            if (!string.IsNullOrEmpty(this.Caption_3))
            {
                viewModel.Value_3 = GetValidFloat(this.Caption_3);
            }
            if (!string.IsNullOrEmpty(this.Caption_4))
            {
                viewModel.Value_4 = GetValidFloat(this.Caption_4);
            }
            if (!string.IsNullOrEmpty(this.Caption_5))
            {
                viewModel.Value_5 = GetValidFloat(this.Caption_5);
            }
            if (!string.IsNullOrEmpty(this.Caption_6))
            {
                viewModel.Value_6 = GetValidFloat(this.Caption_6);
            }
            if (!string.IsNullOrEmpty(this.Caption_7))
            {
                viewModel.Value_7 = GetValidFloat(this.Caption_7);
            }
            if (!string.IsNullOrEmpty(this.Caption_8))
            {
                viewModel.Value_8 = GetValidFloat(this.Caption_8);
            }
            if (!string.IsNullOrEmpty(this.Caption_9))
            {
                viewModel.Value_9 = GetValidFloat(this.Caption_9);
            }
            if (!string.IsNullOrEmpty(this.Caption_10))
            {
                viewModel.Value_10 = GetValidFloat(this.Caption_10);
            }
            if (!string.IsNullOrEmpty(this.Caption_11))
            {
                viewModel.Value_11 = GetValidFloat(this.Caption_11);
            }

            // The view gets the seeded view model as its DataContext, so the dialog edits Value_1
            // to Value_11 on that instance.
            var ui = new WrRangeSettingsDialogView
            {
                DataContext = viewModel
            };

            var size = new Size(360, 190);
            // The lambda passed here applies the edit, and only when the dialog view model does
            // not report IsCanceled.
            var dialog = new CustomContentDialog("User defined current range values ", size, ui,
                (result =>
                {
                    if (!viewModel.IsCanceled)
                    {
                        // Without a device name nothing is stored or changed, not even the
                        // captions.
                        if (string.IsNullOrEmpty(wrxx.DeviceName))
                        {
                            return;
                        }

                        lock (Helper.SettingsObj)
                        {
                            float[] values;
                            var currentRanges = Helper.SettingsObj.DefaultCurrentRanges;
                            // values is the saved array for the device or the array from
                            // DefaultRangeValues. It is written in place and then stored under the
                            // device name, so it needs at least eleven entries.
                            if (currentRanges.Collection.ContainsKey(wrxx.DeviceName))
                            {
                                values = currentRanges.Collection[wrxx.DeviceName];
                            }
                            else
                            {
                                values = wrxx.DefaultRangeValues;
                            }

                            // Captions take the dialog values in dialog order without sorting, so
                            // Value_1 = 0.2 gives "0.2 A". Sorting happens only when
                            // SetRangeLimits next runs.
                            this.Caption_1 = viewModel.Value_1.ToString(CultureInfo.InvariantCulture) + AEXT;
                            if (values[0] != viewModel.Value_1)
                            {
                                values[0] = viewModel.Value_1;
                            }

                            this.Caption_2 = viewModel.Value_2.ToString(CultureInfo.InvariantCulture) + AEXT;
                            if (values[1] != viewModel.Value_2)
                            {
                                values[1] = viewModel.Value_2;
                            }

                            this.Caption_3 = viewModel.Value_3.ToString(CultureInfo.InvariantCulture) + AEXT;
                            if (values[2] != viewModel.Value_3)
                            {
                                values[2] = viewModel.Value_3;
                            }

                            this.Caption_4 = viewModel.Value_4.ToString(CultureInfo.InvariantCulture) + AEXT;
                            if (values[3] != viewModel.Value_4)
                            {
                                values[3] = viewModel.Value_4;
                            }

                            this.Caption_5 = viewModel.Value_5.ToString(CultureInfo.InvariantCulture) + AEXT;
                            if (values[4] != viewModel.Value_5)
                            {
                                values[4] = viewModel.Value_5;
                            }

                            this.Caption_6 = viewModel.Value_6.ToString(CultureInfo.InvariantCulture) + AEXT;
                            if (values[5] != viewModel.Value_6)
                            {
                                values[5] = viewModel.Value_6;
                            }

                            this.Caption_7 = viewModel.Value_7.ToString(CultureInfo.InvariantCulture) + AEXT;
                            if (values[6] != viewModel.Value_7)
                            {
                                values[6] = viewModel.Value_7;
                            }

                            this.Caption_8 = viewModel.Value_8.ToString(CultureInfo.InvariantCulture) + AEXT;
                            if (values[7] != viewModel.Value_8)
                            {
                                values[7] = viewModel.Value_8;
                            }

                            this.Caption_9 = viewModel.Value_9.ToString(CultureInfo.InvariantCulture) + AEXT;
                            if (values[8] != viewModel.Value_9)
                            {
                                values[8] = viewModel.Value_9;
                            }

                            this.Caption_10 = viewModel.Value_10.ToString(CultureInfo.InvariantCulture) + AEXT;
                            if (values[9] != viewModel.Value_10)
                            {
                                values[9] = viewModel.Value_10;
                            }

                            this.Caption_11 = viewModel.Value_11.ToString(CultureInfo.InvariantCulture) + AEXT;
                            if (values[10] != viewModel.Value_11)
                            {
                                values[10] = viewModel.Value_11;
                            }

                            // Replaces the existing entry for the device, or adds one the first
                            // time.
                            if (currentRanges.Collection.ContainsKey(wrxx.DeviceName))
                            {
                                currentRanges.Collection[wrxx.DeviceName] = values;
                            }
                            else
                            {
                                currentRanges.Collection.Add(wrxx.DeviceName, values);
                            }

                            // After saving, the stored selection is matched against the new
                            // captions. If its number was edited away, the slot at the default
                            // index is checked instead.
                            Helper.SettingsObj.Save();

                            SetSelectionFromSettings();
                        }

                        // Runs after the lock is released, so the caption bindings refresh with
                        // the edited text.
                        FireMultiPropertyChangeEvent();
                    }
                }));

            // Sent through MVVM Light's default messenger; the recipient registered for this
            // message type receives the dialog.
            Messenger.Default.Send(dialog);
        }

        /// <summary>
        /// Fires the multi property change event.
        /// </summary>
        void FireMultiPropertyChangeEvent()
        {
            // The captions have private setters that raise nothing, so this is the path that
            // refreshes their bindings. Raising SelectedValue here does not fire SelectionChanged,
            // because only its setter does that.
            this.RaisePropertyChanged(() => this.Caption_1);
            this.RaisePropertyChanged(() => this.Caption_2);
            this.RaisePropertyChanged(() => this.Caption_3);
            this.RaisePropertyChanged(() => this.Caption_4);
            this.RaisePropertyChanged(() => this.Caption_5);
            this.RaisePropertyChanged(() => this.Caption_6);
            this.RaisePropertyChanged(() => this.Caption_7);
            this.RaisePropertyChanged(() => this.Caption_8);
            this.RaisePropertyChanged(() => this.Caption_9);
            this.RaisePropertyChanged(() => this.Caption_10);
            this.RaisePropertyChanged(() => this.Caption_11);

            RaisePropertyChanged(() => this.HeaderContent);
            RaisePropertyChanged(() => this.SelectedValue);
        }

        /// <summary>
        /// Inits the property changed listener.
        /// </summary>
        void InitPropertyChangedListener()
        {
            this.PropertyChanged += (s, e) =>
            {
                // With no device name, there is no key to store under, so nothing is persisted.
                if (string.IsNullOrEmpty(wrxx.DeviceName))
                {
                    return;
                }

                // The upper-case check matches Checked_1 to Checked_11. The other names this class
                // raises, such as SelectedValue, HeaderContent, Caption_N and DeviceName, do not
                // contain it.
                if (e.PropertyName.ToUpperInvariant().Contains("CHECKED"))
                {
                    var prop = this.GetType().GetProperty(e.PropertyName);
                    // Reads the current value through reflection. A false value is ignored, so
                    // unchecking never removes a stored selection.
                    var value = (bool)prop.GetValue(this, null);
                    if (value)
                    {
                        lock (Helper.SettingsObj)
                        {
                            // SelectedValue already holds this slot's caption, so "0.5 A" stores
                            // 0.5 and an unparseable caption stores 0. Each check writes the
                            // settings immediately.
                            var valid = GetSelectedFloatValue(this.SelectedValue);

                            if (Helper.SettingsObj.DefaultCurrentRanges.SelectedValue.ContainsKey(wrxx.DeviceName))
                            {
                                Helper.SettingsObj.DefaultCurrentRanges.SelectedValue[wrxx.DeviceName] = valid;
                            }
                            else
                            {
                                Helper.SettingsObj.DefaultCurrentRanges.SelectedValue.Add(wrxx.DeviceName, valid);
                            }

                            Helper.SettingsObj.Save();
                        }
                    }
                }
            };
        }

        #endregion [ private method(s) ]
    }
}
