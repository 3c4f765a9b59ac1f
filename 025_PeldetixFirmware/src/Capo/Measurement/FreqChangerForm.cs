/*
 * Lets the user pick a test frequency in a tabbed popup and closes with DialogResult OK; the
 * caller then reads SelectedItem or ActualFrequency. Fixed and supplementary buttons come from the
 * two collections passed in. Four user buttons are restored from a comma-separated config string,
 * and when "User Set" is ticked a press edits the button and saves the list. A value changer steps
 * or types a frequency clamped to 10–400 Hz, confirmed with Go. The sweep tab picks a value from
 * its own setup list and is disabled while the device reports high voltage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using Peldetix.Library.CE;
using Peldetix.Controls;
using Peldetix.Controls.CAPO.Main;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.CTD;
using Peldetix.Library.CTD.Devices;

namespace Peldetix.Firmware.Capo.Measurement
{
    public partial class FreqChangerForm : Peldetix.Library.CE.Forms.PopUpForm
    {
        /// <summary>
        /// Defaults for the four user buttons. The constructor overwrites each one for which a
        /// saved, non-empty, parseable entry exists.
        /// </summary>
        private CapoUserFreq[] UserButtons = new CapoUserFreq[4] {
                        new CapoUserFreq(15000),
                        new CapoUserFreq(25000),
                        new CapoUserFreq(150000),
                        new CapoUserFreq(300000) 
                   };

        private Peldetix.Library.CE.Settings.CfgString ConfigStr;
        private float _actualfreq;
        private VistaButtonArray vbaSelect;
        private VistaButtonArray vbaUser;
        private VistaButtonArray vbaSupp;

        public ICaption SelectedItem { get ; set ; }
        public bool SuppFreqEnabled { get { return  pnlSup.Enabled; } set { pnlSup.Enabled = value; } }
        const float VALUEMIN = 10.0f;
        const float VALUEMAX = 400.0f;
        public float ActualFrequency
        {
            get { return _actualfreq; }
            set
            {
                // Clamps to the 10–400 Hz range, so 405 becomes 400 and 5 becomes 10. Every step
                // and edit goes through this setter.
                _actualfreq = Math.Max(VALUEMIN, Math.Min(value, VALUEMAX));
                // Hz are turned into an integer of thousandths, truncating, so 52.5 Hz gives
                // 52500. SelectedItem always follows the last value set here.
                SelectedItem = new CapoFrequency((int)(_actualfreq * 1000)); 
                ucFreqChange.Text = SelectedItem.ToString();
            }
        }
        private float EditNumber(float Value)
        {
            // The numeric pad is bounded by the same limits as the setter, and it starts from the
            // current value with one decimal.
            string Number = Peldetix.Library.CE.Controls.SIPTR.NumericInput.Input("Enter Test Frequency", (Value).ToString("F1"), false, Peldetix.Library.CE.Controls.SipEnums.eNegPos.nFormalOnly ,VALUEMIN,VALUEMAX) ;
            return float.Parse(Number);
        }

        public FreqChangerForm(ICollection<ICaption> fix , ICollection<ICaption> Suppfreq)
        {
            InitializeComponent();
            tpSelect.Text = "Select";
            tpUser.Text = "User";
            tpgSweep.Text = "Sweep";

            ConfigStr = Config.GetInstance.UserFreqs;
            string[] s = ConfigStr.Value.Split(',');

            // If one entry fails to parse, the loop stops there. Earlier buttons keep their
            // restored values and later ones keep their defaults.
            try
            {
                // Restore Saved values
                for (int i = 0; i < Math.Min(s.Length, this.UserButtons.Length); i++)
                {
                    if (!string.IsNullOrEmpty(s[i]))
                    {
                        // Stored values are thousandths of a hertz, so "52500" restores 52.5 Hz.
                        // This matches the format written by SaveUserValues.
                        this.UserButtons[i].SetFreq((Int32.Parse(s[i]))*0.001f);
                    }
                }
            }
            // if restore fails, we'll use the default values for now..
            catch { }

            // Fill the Signs and '+-'
            ucFreqChange.Setup((a) =>
            {
                switch (a)
                {
                    case ucValueChanger.eAction.eMinusTen:
                        // VALUEMIN is used as a 10 Hz step, matching the "-10Hz" label. Through
                        // the clamping setter, 15 − 10 gives 10 rather than 5.
                        ActualFrequency -= VALUEMIN; break;
                    case ucValueChanger.eAction.eMinusOne:
                        ActualFrequency -= 1.0f; break;
                    case ucValueChanger.eAction.ePlusOne :
                        ActualFrequency += 1.0f; break;
                    case ucValueChanger.eAction.ePlusTen :
                        ActualFrequency += VALUEMIN; break;
                    case ucValueChanger.eAction.eEdit:
                        ActualFrequency = EditNumber(ActualFrequency); break;
                    default: break;
                }
            }, new string[]{ "-10Hz" , "-1Hz" , "+1Hz" , "+10Hz" });

            // Fill the frequency buttons:
            vbaSelect = new VistaButtonArray(pnlSelect, 2, 5, new Point(5, 5), new Size(87, 30), new Size(75, 28), fix, new EventHandler(b_Click));
            vbaSupp = new VistaButtonArray(pnlSup, 2, 5, new Point(5, 5), new Size(87, 30), new Size(75, 28), Suppfreq, new EventHandler(b_Click));
            vbaUser = new VistaButtonArray(pnlUser, 1, 4, new Point(5, 5), new Size(87, 30), new Size(75, 28), UserButtons, new EventHandler(b_UClick));

            // Position the 'User Set' check box
            Point p = vbaUser.List.ElementAt(3).Location;
            // Places the check box 30 pixels below the fourth user button, so the user button list
            // must hold at least four entries.
            chkUserSet.Location = new Point(p.X, p.Y + 30);

            // Position the Go Button
            VistaButton DownBut = ucFreqChange.GetButton(ucValueChanger.eAction.ePlusTen);
            // Lines Go up horizontally with the "+10Hz" button, adding the changer's own offset
            // because the button's location is relative to the changer.
            btnU6.Location = new Point(DownBut.Location.X + ucFreqChange.Location.X, 38 + ucFreqChange.Location.Y);
            btnU6.Size = DownBut.Size;

            // Set the defaults..
            SelectedItem = null;

            // Initialise the GO Button
            btnU6.TextDefault = "Go";
            // Go only closes the dialog, so the result is whatever the value changer last stored
            // in SelectedItem.
            btnU6.Click += (sender,e) =>
                {
                    // The DialogResult is the RESULT of pressing the Button, which is go in this case...
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                };
            chkUserSet.Click += (sender,e) =>
                {
                    // Grey marks edit mode for the user buttons. The colour changes only on a
                    // click, not when the box is unchecked in code.
                    pnlUser.BackColor = chkUserSet.Checked ? System.Drawing.Color.DarkGray  : tpSelect.BackColor;
                };
            FreqSweep.OnSelect += FreqSweep_OnSelect;
        }

        void FreqSweep_OnSelect(object sender, EventArgs e)
        {
            CapoFrequency cf = new CapoFrequency(FreqSweep.CfgValues.Value);
            SelectedItem = cf;

            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        protected override void OnActivated(EventArgs e)
        {
            // Checked on every activation, so the sweep tab follows the current device state each
            // time the popup is shown.
            if (FreqSweep != null)
                FreqSweep.Enabled = !DeviceControlDev.GetInstance().ActState.isHighVolt();
            base.OnActivated(e);
        }

        private void SaveUserValues()
        {
            // Only the frequency values
            StringBuilder b1 = new StringBuilder();
            foreach (CapoUserFreq u in UserButtons)
            {
                if (b1.Length > 0) b1.Append(",");
                b1.Append(u.As_mHz().ToString());
            }
            // Writes all four values as thousandths of a hertz, joined by commas, in button order.
            ConfigStr.Value = b1.ToString();
        }

        private void b_Click(object sender, EventArgs e)
        {
            // A fixed frequency keeps its own object as SelectedItem. For other kinds, the setter
            // builds a new CapoFrequency from the clamped Hz value and returns that instead.
            CapoFrequency cf = ((VistaButton)sender).Tag as CapoFrequency;
            if (cf.freq.FreqType == CapoFrequencyB.eFreqType.Fixed)
            {
                this.ActualFrequency = cf.As_Hz();
                SelectedItem = cf;
            }
            else
                this.ActualFrequency = cf.As_Hz();
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void b_UClick(object sender, EventArgs e)
        {
            // Save the value if the check box is ticked
            VistaButton b = sender as VistaButton;
            // In edit mode a press opens the numeric pad, relabels the button, leaves edit mode
            // and saves the list. Otherwise it selects the frequency like any other button and
            // closes.
            if (chkUserSet.Checked)
            {
                CapoUserFreq cf = (CapoUserFreq)b.Tag as CapoUserFreq;
                
                // Get the new frequency
                float nf = EditNumber(cf.As_Hz()) ;
                cf.SetFreq((float)nf );
                b.TextDefault = cf.ToString();
                chkUserSet.Checked = false;
                SaveUserValues();
            }
            else
                b_Click(b, e);
        }

    }

}
