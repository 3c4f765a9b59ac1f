/*
 * Service screen listing the four mux units A to D. RefreshInfo asks WRMUX.Get for each letter and
 * writes a dash line for a missing or absent unit. For a present unit it writes two lines with
 * serial, protection, bypass, last relay configuration and cycle count. It runs when the form is
 * built and on Refresh.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.SerialPort.WR;

namespace Peldetix.Firmware.WR50.Settings
{
    /// <summary>
    /// Service-Anzeige der WR-Mux-Einheiten A..D: vorhanden, Seriennummer, Schutz, letzte
    /// Relaiskonfiguration und Schaltspiele seit der letzten Reinigung.
    /// </summary>
    public class DebugWRMuxSpezial : ExtendedForm
    {
        private TextBox txtInfo;
        private Button btnRefresh;
        private Button btnOK;

        public DebugWRMuxSpezial()
        {
            this.txtInfo = new TextBox();
            this.btnRefresh = new Button();
            this.btnOK = new Button();
            this.SuspendLayout();
            this.txtInfo.Multiline = true;
            this.txtInfo.ReadOnly = true;
            this.txtInfo.ScrollBars = ScrollBars.Vertical;
            this.txtInfo.Location = new Point(0, 0);
            this.txtInfo.Size = new Size(320, 196);
            this.btnRefresh.Location = new Point(4, 204);
            this.btnRefresh.Size = new Size(90, 28);
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Click += delegate { RefreshInfo(); };
            this.btnOK.Location = new Point(226, 204);
            this.btnOK.Size = new Size(90, 28);
            this.btnOK.Text = "OK";
            this.btnOK.DialogResult = DialogResult.OK;
            this.ClientSize = new Size(320, 240);
            this.Controls.Add(this.txtInfo);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnOK);
            this.FullScreen = true;
            this.Name = "DebugWRMuxSpezial";
            this.Text = "WRMux";
            this.ResumeLayout(false);
            // Filled once here; later state changes appear only after Refresh.
            RefreshInfo();
        }

        private void RefreshInfo()
        {
            StringBuilder sb = new StringBuilder();
            // The char loop visits exactly 'A', 'B', 'C' and 'D'.
            for (char c = 'A'; c <= 'D'; c++)
            {
                WRMUX mux = WRMUX.Get(c);
                // A null result and boolPresent false are both shown the same way, e.g. "C: -".
                if (mux == null || !mux.boolPresent)
                {
                    sb.AppendFormat("{0}: -\r\n", c);
                    continue;
                }
                sb.AppendFormat("{0}: SN {1}, Protect {2}, Bypass {3}\r\n", c, mux.SN, mux.ProtectActiv, mux.isBypass);
                sb.AppendFormat("   Rel {0}  Cycles {1}\r\n", mux.LastRelConfig, mux.MuxCycles);
            }
            txtInfo.Text = sb.ToString();
        }
    }
}
