/*
 * Single-instance service window that lists the latest DeviceControl measurement as text.
 * getInstance hands out the open instance or builds a new one, and the Closed handler clears the
 * static reference. UpdateResults lets measurement code refresh the window without holding a
 * reference, and refreshing only happens while the window is visible.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.WR50.DevControl;

namespace Peldetix.Firmware.WR50.Settings
{
    /// <summary>
    /// Service-Anzeige der Messgrößen der Geräteablaufsteuerung (Status, Strom, Spannungen,
    /// Widerstände roh/korrigiert, Temperaturen); neue Ergebnisse frischen die Anzeige auf.
    /// </summary>
    public class DebugVariables2 : ExtendedForm
    {
        /// <summary>
        /// Sole instance; null when none exists, reset by the Closed handler.
        /// </summary>
        private static DebugVariables2 _this = null;

        private TextBox txtValues;
        private Button btnClose;

        private DebugVariables2()
        {
            this.txtValues = new TextBox();
            this.btnClose = new Button();
            this.SuspendLayout();
            this.txtValues.Multiline = true;
            this.txtValues.ReadOnly = true;
            this.txtValues.ScrollBars = ScrollBars.Vertical;
            // A fixed-width font keeps the padded labels written by RefreshValues in columns.
            this.txtValues.Font = new Font("Courier New", 8F, FontStyle.Regular);
            this.txtValues.Location = new Point(0, 0);
            this.txtValues.Size = new Size(320, 210);
            this.btnClose.Location = new Point(240, 214);
            this.btnClose.Size = new Size(76, 24);
            this.btnClose.Text = "OK";
            this.btnClose.Click += delegate { this.Close(); };
            this.ClientSize = new Size(320, 240);
            this.Controls.Add(this.txtValues);
            this.Controls.Add(this.btnClose);
            this.FullScreen = true;
            this.Name = "DebugVariables2";
            this.Text = "Variables";
            this.ResumeLayout(false);
            this.Closed += delegate { _this = null; };
            RefreshValues();
        }

        public static DebugVariables2 getInstance()
        {
            // A disposed instance can't be shown again, so it is replaced as well.
            if (_this == null || _this.IsDisposed)
                _this = new DebugVariables2();
            return _this;
        }

        /// <summary>
        /// Neue Messwerte: frischt die Anzeige auf, wenn das Fenster offen ist.
        /// </summary>
        public static void UpdateResults()
        {
            // Can be called when no window exists or it is hidden; it then does nothing and reads
            // nothing from DeviceControl.
            if (_this != null && !_this.IsDisposed && _this.Visible)
                _this.RefreshValues();
        }

        private void RefreshValues()
        {
            DeviceControl dc = DeviceControl.GetInstance();
            DeviceControl.MeasurementData m = dc.LastMeasurementData;
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Status   {0} / {1}\r\n", dc.Status, dc.SubStatus);
            sb.AppendFormat("Range    {0} A\r\n", dc.Range);
            // G6 keeps six significant digits, e.g. 0.0123456789 becomes 0.0123457; the 0.0
            // formats round to one decimal.
            sb.AppendFormat("I        {0:G6} A\r\n", m.dStrom);
            sb.AppendFormat("I rel    {0:0.0} %\r\n", m.dIRat);
            sb.AppendFormat("T1/2/3   {0:0.0} / {1:0.0} / {2:0.0}\r\n", m.fTemp1, m.fTemp2, m.fTemp3);
            // Without channel data the per-channel block is left out; otherwise each channel adds
            // four lines numbered from 1 (R1, R2 ...).
            if (m.Ch != null)
            {
                for (int i = 0; i < m.Ch.Length; i++)
                {
                    sb.AppendFormat("R{0} U    {1:G6} V\r\n", i + 1, m.Ch[i].dSpannung);
                    sb.AppendFormat("R{0} raw  {1:G6}\r\n", i + 1, m.Ch[i].dWidUnkorrigiert);
                    sb.AppendFormat("R{0} LC   {1:G6}\r\n", i + 1, m.Ch[i].dWidKorrLC);
                    sb.AppendFormat("R{0} LCTC {1:G6}\r\n", i + 1, m.Ch[i].dWidKorrLCTC);
                }
            }
            sb.AppendFormat("Show/Store {0}/{1}\r\n", m.bShowResults, m.bStoreResults);
            txtValues.Text = sb.ToString();
        }
    }
}
