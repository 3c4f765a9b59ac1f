using System;
using System.Windows.Forms;
using Peldetix.Library.CE;

namespace Peldetix.Firmware.WR50
{
    /// <summary>
    /// Akku-Warnung des WR14 (Fassung nach der Capo-Firmware): Text, optional mit Restzeit bis zum
    /// Abschalten; OK blendet das Fenster nur aus.
    /// </summary>
    public partial class BatteryLowMessage : Peldetix.Library.CE.Forms.PopUpForm
    {
        bool _UserClosed;
        double oldTimeRemainingMilli;

        public BatteryLowMessage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Zeigt den Text mit Restzeit; das Fenster erscheint neu, wenn sich die Restzeit seit dem
        /// letzten Zeigen um 5 s oder mehr geändert hat.
        /// </summary>
        public void ShowText(string Text, double TimeRemainingMilli)
        {
            this.lblMessage.Visible = true;
            this.lblCounter.Visible = true;
            this.lblMessage.Text = Text;
            this.lblCounter.Text = string.Format("{0} s", (int)Math.Max(0, TimeRemainingMilli / 1000));
            if (_UserClosed)
            {
                oldTimeRemainingMilli = TimeRemainingMilli;
                _UserClosed = false;
            }

            if (Math.Abs(TimeRemainingMilli - oldTimeRemainingMilli) >= 5000 || !Visible)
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
            this.Left = (WinCE.ScreenWidth - this.Width) / 2;
            this.Top = (WinCE.ScreenHeight - this.Height) / 2;
            base.OnLoad(e);
        }
    }
}
