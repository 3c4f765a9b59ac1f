/*
 * Shows a top-most warning that the unit is about to shut down for low battery, centred on the
 * screen when it loads. The countdown overload of ShowText rewrites the labels on every call but
 * brings the form up again only when the remaining time has moved by at least 5000 ms since the
 * last showing. Pressing OK hides the form and sets a flag, so the next countdown call takes its
 * time as the new reference point. The text-only overload hides the counter and shows the form at
 * once.
 */
using System;
using System.Windows.Forms;
using Peldetix.Library.CE;
using Peldetix.Firmware.Res;

namespace Peldetix.Firmware.Capo
{
    public partial class BatteryLowMessage : Peldetix.Library.CE.Forms.PopUpForm
    {
        /// <summary>
        /// Set by the OK button and cleared by the next countdown call once that call has reset the
        /// reference time.
        /// </summary>
        bool _UserClosed;
        /// <summary>
        /// Remaining time, in milliseconds, at the last showing or reset. It starts at zero, so a
        /// first call with 30000 gives a gap of 30000 and shows the form.
        /// </summary>
        double oldTimeRemainingMilli;

        public BatteryLowMessage()
        {
            InitializeComponent();
            this.Text = MainRes.Status_LowBatteryWarning;
        }
       

        public void ShowText(string Caption, int TimeRemainingMilli)
        {
            this.lblMessage.Visible = true;
            this.lblCounter.Visible = true;
            this.Text = Caption;
            this.lblMessage.Text = MainRes.Status_LowBatteryShutdown;
            if (TimeRemainingMilli != 0)
            {
                // Integer division truncates, so 9500 ms shows "9 s". Math.Max keeps values such
                // as -1500 from showing as "-1 s".
                this.lblCounter.Text = string.Format("{0} s", Math.Max(0, TimeRemainingMilli / 1000));
            }
            else
            {
                this.lblCounter.Text = "";
            }        
            // After the user dismisses the form, the current time becomes the reference. A call
            // with 20000 then gives a gap of 0 and stays hidden, and a later call with 15000 gives
            // a gap of 5000 and shows it again.
            if (_UserClosed)
            {
                oldTimeRemainingMilli = TimeRemainingMilli;
                _UserClosed = false;
            }

            if (Math.Abs(TimeRemainingMilli - oldTimeRemainingMilli) >= 5000)
            {
                Show();
                oldTimeRemainingMilli = TimeRemainingMilli;
            }                    
        }

        public void ShowText(string Text)
        {
            this.lblMessage.Visible = true;
            this.lblCounter.Visible = false;
            this.lblMessage.Text = Text;
            Show();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this._UserClosed = true;
            this.DialogResult = DialogResult.OK;
            Hide();
           
        }

        protected override void OnLoad(EventArgs e)
        {
            // Centres the form using the screen size, before the base load runs.
            this.Left = (WinCE.ScreenWidth - this.Width) / 2;
            this.Top = (WinCE.ScreenHeight - this.Height) / 2;
            base.OnLoad(e);
        }

    }

}
