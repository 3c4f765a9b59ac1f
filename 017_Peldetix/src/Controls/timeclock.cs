/*
 * Shows hours, a colon, minutes and an AM/PM marker, driven by a one-second timer started in the
 * constructor. Each tick reads the current time and the 12/24-hour choice from the shared
 * configuration. The hour is rewritten only when the hour or format changed, and the minutes only
 * when the minute changed. The colon blinks on even seconds while Blinking is set. The labels stay
 * blank until the configuration is available.
 */
namespace Peldetix.Controls
{
    using Peldetix.Library.CE.Settings;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    public class TimeClock : UserControl
    {
        private IContainer components = null;
        private Label lblClockdp;
        private Label lblClockhh;
        private Label lblClockmm;
        private Label lblAm;
        private Config _cfg;
        internal Timer tmr = new Timer();
        /// <summary>
        /// No real hour (0–23) or minute (0–59) equals 99, so the first tick that finds the
        /// configuration writes both labels.
        /// </summary>
        private int last_hh = 0x63;
        private int last_mm = 0x63;
        private bool Last24hFormat;

        public TimeClock()
        {
            this.InitializeComponent();
            this.lblClockhh.Text = "";
            this.lblClockdp.Text = "";
            this.lblClockmm.Text = "";
            this.lblAm.Text = "";
            // 1000 ms, one tick per second.
            this.tmr.Interval = 0x3e8;
            this.tmr.Tick += new EventHandler(this.tmr_Tick);
            this.tmr.Enabled = true;
            this.Blinking = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer is created in a field initializer, not added to components, so it is
                // disposed on its own here.
                this.tmr.Dispose();
            }
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblClockdp = new Label();
            this.lblClockhh = new Label();
            this.lblClockmm = new Label();
            this.lblAm = new Label();
            base.SuspendLayout();
            this.lblClockdp.Font = new Font("Tahoma", 8f, FontStyle.Bold);
            this.lblClockdp.Location = new Point(0x12, 0);
            this.lblClockdp.Name = "lblClockdp";
            this.lblClockdp.Size = new Size(5, 14);
            this.lblClockdp.Text = ":";
            this.lblClockdp.TextAlign = ContentAlignment.TopCenter;
            this.lblClockhh.Font = new Font("Tahoma", 8f, FontStyle.Bold);
            this.lblClockhh.Location = new Point(0, 0);
            this.lblClockhh.Name = "lblClockhh";
            this.lblClockhh.Size = new Size(20, 14);
            this.lblClockhh.Text = "11";
            this.lblClockhh.TextAlign = ContentAlignment.TopRight;
            this.lblClockmm.Font = new Font("Tahoma", 8f, FontStyle.Bold);
            this.lblClockmm.Location = new Point(0x16, 0);
            this.lblClockmm.Name = "lblClockmm";
            this.lblClockmm.Size = new Size(20, 14);
            this.lblClockmm.Text = "59";
            this.lblAm.Font = new Font("Tahoma", 8f, FontStyle.Bold);
            this.lblAm.Location = new Point(0x26, 0);
            this.lblAm.Name = "lblAm";
            this.lblAm.Size = new Size(20, 14);
            this.lblAm.Text = "  ";
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.Transparent;
            base.Controls.Add(this.lblAm);
            base.Controls.Add(this.lblClockdp);
            base.Controls.Add(this.lblClockhh);
            base.Controls.Add(this.lblClockmm);
            base.Name = "TimeClock";
            base.Size = new Size(0x37, 14);
            base.ResumeLayout(false);
        }

        private void tmr_Tick(object sender, EventArgs e)
        {
            DateTime now = DateTime.Now;
            int hour = now.Hour;
            int minute = now.Minute;
            int second = now.Second;
            // The configuration is looked up again on each tick until it exists; until then the
            // tick returns before touching any label.
            if (this._cfg == null)
            {
                this._cfg = Config._config;
                if (this._cfg == null)
                {
                    return;
                }
            }
            bool is24h = this._cfg.UserDateTimeFormat.is24h;
            // A format change alone forces a rewrite: at 13:05, switching to 12-hour gives "01"
            // and "PM" on the next tick although the hour is unchanged.
            if ((hour != this.last_hh) || (is24h != this.Last24hFormat))
            {
                if (is24h)
                {
                    this.lblClockhh.Text = now.ToString("HH", CultureInfo.InvariantCulture);
                    this.lblAm.Text = "";
                }
                else
                {
                    this.lblClockhh.Text = now.ToString("hh", CultureInfo.InvariantCulture);
                    this.lblAm.Text = now.ToString("tt", CultureInfo.InvariantCulture);
                }
                this.last_hh = hour;
                this.Last24hFormat = is24h;
            }
            if (minute != this.last_mm)
            {
                // D2 pads to two digits, so minute 5 shows as "05".
                this.lblClockmm.Text = string.Format(CultureInfo.InvariantCulture, "{0:D2}", new object[] { minute });
                this.last_mm = minute;
            }
            // Second 42 shows a space and second 43 a colon, so the colon flashes once per two
            // ticks; with Blinking false it always shows.
            if (this.Blinking && ((second & 1) == 0))
            {
                this.lblClockdp.Text = " ";
            }
            else
            {
                this.lblClockdp.Text = ":";
            }
        }

        public bool Blinking { get; set; }

        /// <summary>
        /// Stopping the timer freezes the labels at their last values.
        /// </summary>
        public bool Enable
        {
            get
            {
                return this.tmr.Enabled;
            }
            set
            {
                this.tmr.Enabled = value;
            }
        }

        public override System.Drawing.Color ForeColor
        {
            get
            {
                // The control's own colour, which the setter keeps equal to the labels'. (Reading
                // a label here would ask this control again for a label without a colour of its
                // own.)
                return base.ForeColor;
            }
            set
            {
                // Pushed to every label because each keeps its own colour.
                base.ForeColor = this.lblAm.ForeColor = this.lblClockdp.ForeColor = this.lblClockhh.ForeColor = this.lblClockmm.ForeColor = value;
            }
        }
    }
}
