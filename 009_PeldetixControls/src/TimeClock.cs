/*
 * A small hh:mm clock whose labels are updated by a one-second WinForms timer on the UI thread, in
 * 12- or 24-hour form per the user setting in Config._config. The labels start empty and stay so
 * until a tick finds that config. After that, hour and minute text is rewritten only when it
 * changes, while the colon is set on every tick to make it blink. Dispose stops and releases the
 * timer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using Peldetix.Library.CE.Settings;

namespace Peldetix.Controls
{
    public class TimeClock : UserControl
    {
        #region Properties
        public override Color ForeColor
        {
            get { return lblAm.ForeColor; }
            set { base.ForeColor = lblAm.ForeColor = lblClockdp.ForeColor = lblClockhh.ForeColor = lblClockmm.ForeColor = value; }
        }
        public bool Blinking { get; set; }
        internal System.Windows.Forms.Timer tmr = new System.Windows.Forms.Timer();
        /// <summary>
        /// 99 never equals a real hour or minute, so the first tick writes both labels.
        /// </summary>
        int last_hh = 99, last_mm = 99;
        /// <summary>
        /// Starts or stops the timer; while it is stopped the display stays frozen.
        /// </summary>
        public bool Enable
        {
            get { return tmr.Enabled; }
            set { tmr.Enabled = value; }
        }
        Config _cfg = null;
        bool Last24hFormat = false;
        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblClockdp;
        private System.Windows.Forms.Label lblClockhh;
        private System.Windows.Forms.Label lblClockmm;
        private System.Windows.Forms.Label lblAm;

        public TimeClock()
        {
            InitializeComponent();
            lblClockhh.Text = "";
            lblClockdp.Text = "";
            lblClockmm.Text = "";
            lblAm.Text = "";
            tmr.Interval = 1000;
            tmr.Tick += new EventHandler(tmr_Tick);
            tmr.Enabled = true;
            Blinking = true;
        }

        private void tmr_Tick(object sender, EventArgs e)
        {
            DateTime tm = DateTime.Now;
            int hh = tm.Hour;
            int mm = tm.Minute;
            int ss = tm.Second;
            if (_cfg == null)
            {
                _cfg = Config._config;
                if (_cfg == null) return;
            }
            bool user_24h = _cfg.UserDateTimeFormat.is24h;

            // Also rewritten when the 12/24-hour setting flips within the same hour; at 14:05 in
            // 12-hour mode this shows 02 and PM.
            if (hh != last_hh || user_24h!=Last24hFormat)
            {
                if (user_24h)
                {
                    lblClockhh.Text = tm.ToString("HH", CultureInfo.InvariantCulture);
                    lblAm.Text = "";
                }
                else
                {
                    lblClockhh.Text = tm.ToString("hh", CultureInfo.InvariantCulture);
                    lblAm.Text = tm.ToString("tt", CultureInfo.InvariantCulture);
                }
                last_hh = hh;
                Last24hFormat = user_24h;
            }

            if (mm != last_mm)
            {
                lblClockmm.Text = string.Format(CultureInfo.InvariantCulture, "{0:D2}", mm);
                last_mm = mm;
            }

            // While Blinking, the colon is blanked on even seconds, giving one second on and one
            // second off.
            if (Blinking && ((ss & 1) == 0)) lblClockdp.Text = " ";
            else lblClockdp.Text = ":";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                tmr.Enabled = false;
                // Removing a new delegate works because delegates compare equal by target and
                // method.
                tmr.Tick -= new EventHandler(tmr_Tick);
                tmr.Dispose();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblClockdp = new System.Windows.Forms.Label();
            this.lblClockhh = new System.Windows.Forms.Label();
            this.lblClockmm = new System.Windows.Forms.Label();
            this.lblAm = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblClockdp
            // 
            this.lblClockdp.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblClockdp.Location = new System.Drawing.Point(18, 0);
            this.lblClockdp.Name = "lblClockdp";
            this.lblClockdp.Size = new System.Drawing.Size(5, 14);
            this.lblClockdp.Text = ":";
            this.lblClockdp.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblClockhh
            // 
            this.lblClockhh.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblClockhh.Location = new System.Drawing.Point(0, 0);
            this.lblClockhh.Name = "lblClockhh";
            this.lblClockhh.Size = new System.Drawing.Size(20, 14);
            this.lblClockhh.Text = "11";
            this.lblClockhh.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblClockmm
            // 
            this.lblClockmm.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblClockmm.Location = new System.Drawing.Point(22, 0);
            this.lblClockmm.Name = "lblClockmm";
            this.lblClockmm.Size = new System.Drawing.Size(20, 14);
            this.lblClockmm.Text = "59";
            // 
            // lblAm
            // 
            this.lblAm.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblAm.Location = new System.Drawing.Point(38, 0);
            this.lblAm.Name = "lblAm";
            this.lblAm.Size = new System.Drawing.Size(20, 14);
            this.lblAm.Text = "  ";
            // 
            // TimeClock
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lblAm);
            this.Controls.Add(this.lblClockdp);
            this.Controls.Add(this.lblClockhh);
            this.Controls.Add(this.lblClockmm);
            this.Name = "TimeClock";
            this.Size = new System.Drawing.Size(55, 14);
            this.ResumeLayout(false);
        }
    }
}
