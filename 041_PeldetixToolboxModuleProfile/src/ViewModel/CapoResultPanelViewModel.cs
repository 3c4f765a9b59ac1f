namespace Peldetix.Toolbox.Module.Profile.ViewModel
{
    using System;
    using System.Threading;

    using GalaSoft.MvvmLight;

    using Peldetix.Device.Driver.CAPO;
    using Peldetix.Toolbox.Module.Profile.Common;

    using System.Windows.Media;
    using System.Collections.Generic;

    /// <summary>
    /// Shows seven readings from one CapoMeasurement. Slot i is formatted according to
    /// mValueTypes[i], and users can cycle each slot within its category. The class also exposes
    /// ground-loop, safety-switch and activity status for icons and tooltips.
    /// </summary>
    public class CapoResultPanelViewModel : ObservableObject
    {
        #region Members
        private CapoMeasurement mCapoMeasurement;
        private string mStatusIcon = "../Images/result_red.png";
        private string mStatusIconTooltip = "Inactive";
        /// <summary>
        /// Holds the formatted text for the seven slots and is filled with "---" by Reset. Its
        /// length must match mValueTypes and the hard-coded count of 7 in Refresh.
        /// </summary>
        private string[] mValues = new string[7];
        private CapoValueType[] mValueTypes = new CapoValueType[]
        {
            CapoValueType.Ux,
            CapoValueType.CXP,
            CapoValueType.LX,
            CapoValueType.Tand,
            CapoValueType.Freq,
            CapoValueType.RATIO_QUAL,
            CapoValueType.RelTime
        };

        private bool mActive;
        private bool mGroundOpen;
        /// <summary>
        /// The switch starts as released, so the released icon shows before the first update.
        /// </summary>
        private bool mTriggerOpen = true;
        private bool mConnected;
        #endregion

        #region Properties
        /// <summary>
        /// Gets Value1 param.
        /// </summary>
        /// <value>Value1 is a kind of capo value type.</value>

        public string Value1 { get { return this.mValues[0]; } }
        /// <summary>
        /// Gets Value2 param.
        /// </summary>
        /// <value>Value2 is a kind of capo value type.</value>
        public string Value2 { get { return this.mValues[1]; } }
        /// <summary>
        /// Gets Value3 param.
        /// </summary>
        /// <value>Value3 is a kind of capo value type.</value>
        public string Value3 { get { return this.mValues[2]; } }

        /// <summary>
        /// Gets Value4 param.
        /// </summary>
        /// <value>Value4 is a kind of capo value type.</value>
        public string Value4 { get { return this.mValues[3]; } }

        /// <summary>
        /// Gets Value5 param.
        /// </summary>
        /// <value>Value5 is a kind of capo value type.</value>
        public string Value5 { get { return this.mValues[4]; } }

        /// <summary>
        /// Gets Value6 param.
        /// </summary>
        /// <value>Value6 is a kind of capo value type.</value>
        public string Value6 { get { return this.mValues[5]; } }

        /// <summary>
        /// Gets Value7 param.
        /// </summary>
        /// <value>Value7 is a kind of capo value type.</value>
        public string Value7 { get { return this.mValues[6]; } }

        /// <summary>
        /// Gets Label of Value1 .
        /// </summary>
        /// <value>The label of value1.</value>
        public string Label1 { get { return this.mValueTypes[0].ToString(); } }

        /// <summary>
        /// Gets Label of Value2 .
        /// </summary>
        /// <value>The label of value2.</value>
        public string Label2 { get { return this.mValueTypes[1].ToString(); } }

        /// <summary>
        /// Gets Label of Value3 .
        /// </summary>
        /// <value>The label of value3.</value>
        public string Label3 { get { return this.mValueTypes[2].ToString(); } }

        /// <summary>
        /// Gets Label of Value4 .
        /// </summary>
        /// <value>The label of value4.</value>
        public string Label4 { get { return this.mValueTypes[3].ToString(); } }

        /// <summary>
        /// Gets Label of Value5 .
        /// </summary>
        /// <value>The label of value5.</value>
        public string Label5 { get { return this.mValueTypes[4].ToString(); } }

        /// <summary>
        /// Gets Label of Value6 .
        /// </summary>
        /// <value>The label of value6.</value>
        public string Label6 { get { return this.mValueTypes[5].ToString(); } }

        /// <summary>
        /// Gets Label of Value7 .
        /// </summary>
        /// <value>The label of value7.</value>
        public string Label7 { get { return this.mValueTypes[6].ToString(); } }

        /// <summary>
        /// Gets the border brush reflecting the Capo active state.
        /// </summary>
        /// <value>Green when inactive, red when active.</value>
        public Brush BoxBorderBrush
        {
            get
            {
                // Green means idle and red means a measurement is running. Because the brush is
                // derived from mActive, the IsActive setter raises it.
                if (!this.mActive)
                    return Brushes.Green;
                return Brushes.Red;
            }
        }

        /// <summary>
        /// Gets or sets Tooltip of Status icon.
        /// </summary>
        /// <value>Tooltip text of the status icon.</value>
        public String StatusIconTooltip
        {
            get
            {
                return this.mStatusIconTooltip;
            }
            set
            {
                this.mStatusIconTooltip = value;
            }
        }

        /// <summary>
        /// Gets Tooltip of Ground icon type.
        /// </summary>
        /// <value>Tooltip text of the ground icon.</value>
        public String GroundIconTooltip
        {
            get
            {
                if (!this.IsGroundOpen)
                    return "Ground loop closed";
                else
                    return "Ground loop open";
            }
        }

        /// <summary>
        /// Gets Tooltip of Trigger icon type.
        /// </summary>
        /// <value>Tooltip text of the trigger icon.</value>
        public String TriggerIconTooltip
        {
            get
            {
                if (this.IsTriggerOpen == false)
                    return "Safety switch pressed";
                else
                    return "Safety switch released";
            }
        }

        /// <summary>
        /// Gets or sets Status icon type.
        /// </summary>
        /// <value>String value of picture file path and name.</value>
        public String StatusIcon
        {
            get
            {
                return this.mStatusIcon;
            }
            set
            {
                this.mStatusIcon = value;
            }
        }

        /// <summary>
        /// Gets Ground icon type.
        /// </summary>
        /// <value>String value of picture file path and name.</value>
        public String GroundIcon
        {
            get
            {
                if (!this.IsGroundOpen)
                    return "../Images/Ground.png";
                else
                    return "../Images/GroundOpen.png";
            }
        }

        /// <summary>
        /// Gets Trigger icon type.
        /// </summary>
        /// <value>String value of picture file path and name.</value>
        public String TriggerIcon
        {
            get
            {
                if (this.IsTriggerOpen == false)
                    return "../Images/SwitchClose.png";
                else
                    return "../Images/SwitchOpen.png";
            }
        }


        /// <summary>
        /// Gets or sets Flag of conneced state.
        /// </summary>
        /// <value>BoolenValue if Capo connected.</value>
        public bool IsConnected
        {
            get { return this.mConnected; }
            set
            {
                if (value == this.mConnected)
                    return;
                this.mConnected = value;
                this.RaisePropertyChanged("IsConnected");
            }
        }

        /// <summary>
        /// Gets or sets Flag of ground loop
        /// </summary>
        /// <value>BoolenValue if ground loop is open.</value>
        public bool IsGroundOpen
        {
            get
            {
                return this.mGroundOpen;
            }
            set
            {
                if (value == this.mGroundOpen)
                    return;

                this.mGroundOpen = value;
                this.RaisePropertyChanged("IsGroundOpen");
                this.RaisePropertyChanged("GroundIcon");
                this.RaisePropertyChanged("GroundIconTooltip");
            }
        }

        /// <summary>
        /// Gets or sets Flag of Test switch trigger .
        /// </summary>
        /// <value>BoolenValue if trigger switch is closed or open.</value>
        public bool IsTriggerOpen
        {
            get
            {
                return this.mTriggerOpen;
            }
            // Only the icon and tooltip are notified here. A binding to IsTriggerOpen itself is
            // not updated.
            set
            {
                if (value == this.mTriggerOpen)
                    return;

                this.mTriggerOpen = value;
                this.RaisePropertyChanged("TriggerIcon");
                this.RaisePropertyChanged("TriggerIconTooltip");
            }
        }

        /// <summary>
        /// Gets or sets Measuring State.
        /// </summary>
        /// <value>BoolenValue if Capo runs a measure.</value>
        public bool IsActive
        {
            get
            {
                return this.mActive;
            }
            set
            {
                if (value == this.mActive)
                    return;

                this.mActive = value;
                this.RaisePropertyChanged("BoxBorderBrush");


                this.RaisePropertyChanged("IsActive");
                // ShowStatusIcon has no member in this class, so this notification reaches no
                // property here.
                this.RaisePropertyChanged("ShowStatusIcon");
                this.RaisePropertyChanged("StatusIconTooltip");
            }
        }

        /// <summary>
        /// Gets or sets raw measured value.
        /// </summary>
        /// <value>The CAPO measurement.</value>
        public CapoMeasurement CapoMeasurement
        {
            get { return this.mCapoMeasurement; }
            // Flashes the status green while the new values are formatted, then sets it back to
            // red with the "Active" tooltip. The 250 ms Sleep blocks the calling thread. If that
            // is the UI thread, the green state may never render.
            set
            {
                this.mCapoMeasurement = value;
                this.mStatusIcon = "../Images/result_green.png";
                this.mStatusIconTooltip = "Receiving result";
                RaisePropertyChanged("StatusIcon");
                RaisePropertyChanged("StatusIconTooltip");

                // The measurement has to be stored before Refresh, because Refresh reads it
                // through the getter.
                Refresh();

                Thread.Sleep(250);

                this.mStatusIconTooltip = "Active";
                this.mStatusIcon = "../Images/result_red.png";
                RaisePropertyChanged("StatusIcon");
                RaisePropertyChanged("StatusIconTooltip");
            }
        }
        #endregion

        #region Constructor
        public CapoResultPanelViewModel()
        {
            Reset();
        }
        #endregion

        #region Public
        /// <summary>
        /// Refreshes the WPF form (Public method).
        /// </summary>
        public void Refresh()
        {
            // With no measurement the slots keep their last text, which is "---" after Reset.
            if (this.CapoMeasurement == null)
                return;
            for (int index = 0; index < 7; ++index)
            {
                // A type with no branch here leaves that slot's previous text in place, but a
                // change notification is still raised. Tand is formatted without a unit and the
                // quality value uses ToString.
                if (this.mValueTypes[index] == CapoValueType.RelTime)
                    this.mValues[index] = this.CapoMeasurement.RelTime_s.FmtValUnit();
                else if (this.mValueTypes[index] == CapoValueType.CXP)
                    this.mValues[index] = this.CapoMeasurement.Cxp.FmtValUnit();
                else if (this.mValueTypes[index] == CapoValueType.Tand)
                    this.mValues[index] = this.CapoMeasurement.Tand.FmtVal();
                else if (this.mValueTypes[index] == CapoValueType.Ux)
                    this.mValues[index] = this.CapoMeasurement.Ux.FmtValUnit();
                else if (this.mValueTypes[index] == CapoValueType.Freq)
                    this.mValues[index] = this.CapoMeasurement.Freq.FmtValUnit();
                else if (this.mValueTypes[index] == CapoValueType.Temp)
                    this.mValues[index] = this.CapoMeasurement.Temp.FmtValUnit();
                else if (this.mValueTypes[index] == CapoValueType.IX_MA)
                    this.mValues[index] = this.CapoMeasurement.Ix_mA.FmtValUnit();
                else if (this.mValueTypes[index] == CapoValueType.RATIO_QUAL)
                    this.mValues[index] = this.CapoMeasurement.Quality.ToString();
                else if (this.mValueTypes[index] == CapoValueType.LX)
                    this.mValues[index] = this.CapoMeasurement.Lx.FmtValUnit();
                else if (this.mValueTypes[index] == CapoValueType.PF)
                    this.mValues[index] = this.CapoMeasurement.PF.FmtValUnit();
                else if (this.mValueTypes[index] == CapoValueType.S)
                    this.mValues[index] = this.CapoMeasurement.S.FmtValUnit();
                else if (this.mValueTypes[index] == CapoValueType.P)
                    this.mValues[index] = this.CapoMeasurement.P.FmtValUnit();
                else if (this.mValueTypes[index] == CapoValueType.S_AT_10KV)
                    this.mValues[index] = this.CapoMeasurement.S_at_10kV.FmtValUnit();
                else if (this.mValueTypes[index] == CapoValueType.P_AT_10KV)
                    this.mValues[index] = this.CapoMeasurement.P_at_10kV.FmtValUnit();
                else if (this.mValueTypes[index] == CapoValueType.IFE)
                    this.mValues[index] = this.CapoMeasurement.Ife_mA.FmtValUnit();
                else if (this.mValueTypes[index] == CapoValueType.IM)
                    this.mValues[index] = this.CapoMeasurement.Im_mA.FmtValUnit();

                this.RaisePropertyChanged("Value" + (index + 1).ToString());
            }
        }

        /// <summary>
        /// Switches the value.
        /// </summary>
        /// <param name="index">The index.</param>
        public void SwitchValue(int index)
        {
             // Moves slot index to the next type in the same category and wraps to the first at
             // the end. For example, in a category of three types, the type at position 2 goes
             // back to position 0. An index outside 0–6 throws.
             string category = this.mValueTypes[index].Category;
            int counter = -1;
            List<CapoValueType> values = CapoValueType.GetByCategory(category);
            foreach (CapoValueType t in values)
            {
                ++counter;
                // This is a reference comparison. If the current type is not in the list, counter
                // ends at Count-1 and the slot wraps to values[0].
                if ((object)t == (object)this.mValueTypes[index])
                    break;
            }
            if (counter == values.Count - 1)
                this.mValueTypes[index] = values[0];
            else
                this.mValueTypes[index] = values[counter + 1];
            // Only the label and the values are refreshed. Label i reads the new type's ToString.
            this.RaisePropertyChanged("Label" + (index + 1).ToString());
            Refresh();
            
        }//switchValue

        /// <summary>
        /// Clears all slots to "---" and drops the measurement, so Refresh does nothing until a new
        /// one is set. Status flags and the chosen value types stay as they are.
        /// </summary>
        public void Reset()
        {
            mValues[0] = "---";
            mValues[1] = "---";
            mValues[2] = "---";
            mValues[3] = "---";
            mValues[4] = "---";
            mValues[5] = "---";
            mValues[6] = "---";
            mCapoMeasurement = null;
            this.RaisePropertyChanged("Value1");
            this.RaisePropertyChanged("Value2");
            this.RaisePropertyChanged("Value3");
            this.RaisePropertyChanged("Value4");
            this.RaisePropertyChanged("Value5");
            this.RaisePropertyChanged("Value6");
            this.RaisePropertyChanged("Value7");

        }
        #endregion

    }
}
