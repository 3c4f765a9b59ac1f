/*
 * Pop-up form for choosing a test voltage; it closes with DialogResult.OK and SelectedItem set.
 * The Select tab shows the fixed choices passed in and four user buttons whose values are read
 * from and saved to the UserVolts configuration string. The User tab steps or types a value
 * clamped to the given limits and confirms it with Go. The Sweep tab takes the sweep list's value
 * and is disabled while the device reports high voltage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Peldetix.Library.CE.Settings;
using Peldetix.Library.CTD;
using Peldetix.Library.CTD.Devices;
using static Peldetix.Library.CTD.Devices.Capo25;

using Peldetix.Controls;
using Peldetix.Controls.CAPO;
using Peldetix.Controls.CAPO.Main;

using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Controls.SIPTR;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Misc;
using Peldetix.Firmware.Capo.Settings;

namespace Peldetix.Firmware.Capo.Measurement
{
    public partial class VoltageChangerForm : PopUpForm
    {
        #region Private Var

        private readonly CfgString ConfigStr;
        /// <summary>
        /// Defaults for the four user buttons, replaced in order by the values in the configuration
        /// string.
        /// </summary>
        private readonly CapoUserVolt[] UserButtons = new CapoUserVolt[] { new CapoUserVolt(150.0f), new CapoUserVolt(750.0f), new CapoUserVolt(1750.0f), new CapoUserVolt(2250.0f) };
        private VistaButtonArray fixBtns;
        private VistaButtonArray fixUBtns;

        /// <summary>
        /// The constructor sets this to null. If ActualVoltage was never set, Go closes the form
        /// with it still null.
        /// </summary>
        public ICaption SelectedItem;

        private int _actualvoltage;

        #endregion

        #region Public Properties

        private Int32 VALUEMIN { get; set; }
        private Int32 VALUEMAX { get; set; }

        public Int32 ActualVoltage
        {
            get { return _actualvoltage; }
            set
            {
                // Clamps the value into VALUEMIN..VALUEMAX, so with limits 0 and 5000, 5000 + 100
                // stays 5000 and 50 - 100 becomes 0. Each set also replaces SelectedItem and
                // refreshes the displayed text.
                _actualvoltage = Math.Max(VALUEMIN, Math.Min(value, VALUEMAX));
                SelectedItem = new CapoTestVoltage(_actualvoltage);
                this.ucVoltChange.Text = SelectedItem.ToString();
            }
        }

        #endregion

        #region Construction

        public VoltageChangerForm(ICollection<ICaption> fix, int minval, int maxval)
        {
            InitializeComponent();

            this.VALUEMIN = minval;
            this.VALUEMAX = maxval;

            this.ConfigStr = Config.GetInstance.UserVolts;
            // The values are comma-separated integers such as "150,750,1750,2250", and only the
            // first four are used. Empty entries keep their default. A parse error stops loading
            // at that entry, so later buttons keep their defaults.
            string[] u = this.ConfigStr.Value.Split(',');
            try
            {
                for (int i = 0; i < Math.Min(u.Length, UserButtons.Length); i++)
                {
                    if (!string.IsNullOrEmpty(u[i]))
                    {
                        UserButtons[i].SetValue((float)int.Parse(u[i]));
                    }
                }
            }
            catch { }

            // Each step goes through the clamping ActualVoltage setter, and Edit opens the numeric
            // input with the same limits.
            this.ucVoltChange.Setup(a =>
                {
                    switch (a)
                    {
                        case ucValueChanger.eAction.Dec100:
                            ActualVoltage -= 100;
                            break;
                        case ucValueChanger.eAction.Dec10:
                            ActualVoltage -= 10;
                            break;
                        case ucValueChanger.eAction.Inc10:
                            ActualVoltage += 10;
                            break;
                        case ucValueChanger.eAction.Inc100:
                            ActualVoltage += 100;
                            break;
                        case ucValueChanger.eAction.Edit:
                            ActualVoltage = this.EditNumber(ActualVoltage);
                            break;
                    }
                }, new string[] { "-100 V", "-10 V", "+10 V", "+100 V" });

            // b_Click later reads the clicked button's Tag as the selected ICaption.
            this.fixBtns = new VistaButtonArray(this.pnlSelect, 2, 5, new Point(5, 5), new Size(87, 30), new Size(75, 28), fix, b_Click);
            this.fixUBtns = new VistaButtonArray(this.pnlUserSelect, 1, 4, new Point(5, 5), new Size(87, 30), new Size(75, 28), UserButtons, b_UClick);

            // Places the User Set checkbox 30 pixels below the fourth user button.
            Point np = this.fixUBtns.List.ElementAt(3).Location;
            this.chkUserSet.Location = new Point(np.X, np.Y + 30);

            var positiveButt = this.ucVoltChange.GetButton(ucValueChanger.eAction.Inc100);
            // Puts Go under the +100 V button and gives it the same size, converted to the tab
            // page's coordinates.
            this.btnU6.Location = new Point(positiveButt.Location.X + this.ucVoltChange.Location.X, 38 + this.ucVoltChange.Location.Y);
            this.btnU6.Size = positiveButt.Size;

            SelectedItem = null;

            this.btnU6.Click += (s, e) => DialogResult = DialogResult.OK;
            this.btnU6.TextDefault = "Go";
            // A gray panel background shows that the next user-button click will edit a value
            // instead of selecting it.
            this.chkUserSet.Click += (s, e) => this.pnlUserSelect.BackColor = this.chkUserSet.Checked ? Color.DarkGray : this.pnlSelect.BackColor;
            this.VoltSweep.OnSelect += new EventHandler(VoltSweep_OnSelect);

        }

        protected override void OnActivated(EventArgs e)
        {
            // Re-evaluated on every activation, so the sweep can be used only while the device
            // does not report high voltage.
            if (this.VoltSweep != null)
                this.VoltSweep.Enabled = !DeviceControlDev.GetInstance().ActState.isHighVolt();
            base.OnActivated(e);
        }

        void VoltSweep_OnSelect(object sender, EventArgs e)
        {
            this.SelectedItem = new CapoTestVoltage(this.VoltSweep.CfgValues.Value);
            this.DialogResult = DialogResult.OK;
        }
        #endregion

        #region Private Functions

        private int EditNumber(int Value)
        {
            // Input is restricted to positive values within VALUEMIN..VALUEMAX, and the returned
            // text is parsed as an integer.
            var v = NumericInput.Input("Enter Testvoltage", Value.ToString("F0"), true, SipEnums.eNegPos.Positive,
                VALUEMIN, VALUEMAX);
            return int.Parse(v);
        }

        /// <summary>
        /// Writes the four values back in the comma-separated form the constructor reads, for
        /// example "150,750,1750,2250".
        /// </summary>
        private void SaveUserValues()
        {
            StringBuilder newVal = new StringBuilder();
            foreach (var ub in this.UserButtons)
            {
                if (newVal.Length != 0)
                {
                    newVal.Append(",");
                }
                newVal.Append(ub.Utest_V.ToString());
            }
            this.ConfigStr.Value = newVal.ToString();
        }

        #endregion

        #region Eventhandling

        void b_Click(object sender, EventArgs e)
        {
            SelectedItem = (ICaption)((VistaButton)sender).Tag;
            DialogResult = DialogResult.OK;
        }

        void b_UClick(object sender, EventArgs s)
        {
            VistaButton b = sender as VistaButton;
            // In User Set mode a click edits that button's value, updates its label, leaves the
            // mode and saves all four values. Otherwise the click selects the button's value like
            // a fixed choice.
            if (chkUserSet.Checked)
            {
                CapoUserVolt cu = (CapoUserVolt)b.Tag;

                int val = this.EditNumber(cu.Utest_V);
                cu.SetValue(val);
                b.TextDefault = cu.ToString();
                this.chkUserSet.Checked = false;

                this.SaveUserValues();
            }
            else
            {
                b_Click(b, null);
            }

        }
        #endregion

    }
}
