/*
 * Service screen for sending one relay configuration to a chosen mux unit. Send looks up the unit
 * by the selected letter and assigns the uppercased text to RelaisConfig. It then waits via
 * WaitUntilFinish and prints whether that succeeded, the reply, the last configuration and the
 * four relay states.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.SerialPort.WR;

namespace Peldetix.Firmware.WR50.Settings
{
    /// <summary>
    /// Service-Test der WR-Mux-Einheiten A..D: Einheit wählen, Relaiskonfiguration senden
    /// (z.B. "T0", "R1"), Antwort und Zustand anzeigen.
    /// </summary>
    public class DebugWRMuxTest : ExtendedForm
    {
        private ComboBox cbxMux;
        private TextBox txtCmd;
        private Button btnSend;
        private Label lblResult;
        private Button btnOK;

        public DebugWRMuxTest()
        {
            this.cbxMux = new ComboBox();
            this.txtCmd = new TextBox();
            this.btnSend = new Button();
            this.lblResult = new Label();
            this.btnOK = new Button();
            this.SuspendLayout();
            this.cbxMux.Location = new Point(8, 8);
            this.cbxMux.Size = new Size(60, 22);
            // DropDownList with a preset index means SelectedItem is always one of the four letter
            // strings, which the string cast and [0] in btnSend_Click rely on.
            this.cbxMux.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxMux.Items.AddRange(new object[] { "A", "B", "C", "D" });
            this.cbxMux.SelectedIndex = 0;
            this.txtCmd.Location = new Point(76, 8);
            this.txtCmd.Size = new Size(140, 22);
            this.txtCmd.Text = "T0";
            this.btnSend.Location = new Point(222, 6);
            this.btnSend.Size = new Size(90, 26);
            this.btnSend.Text = "Send";
            this.btnSend.Click += new EventHandler(btnSend_Click);
            this.lblResult.Location = new Point(8, 40);
            this.lblResult.Size = new Size(304, 150);
            this.btnOK.Location = new Point(222, 200);
            this.btnOK.Size = new Size(90, 28);
            this.btnOK.Text = "OK";
            this.btnOK.DialogResult = DialogResult.OK;
            this.ClientSize = new Size(320, 240);
            this.Controls.Add(this.cbxMux);
            this.Controls.Add(this.txtCmd);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.lblResult);
            this.Controls.Add(this.btnOK);
            this.FullScreen = true;
            this.Name = "DebugWRMuxTest";
            this.Text = "WRMux Test";
            this.ResumeLayout(false);
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            // The first character of the item is the unit letter passed to WRMUX.Get.
            WRMUX mux = WRMUX.Get(((string)cbxMux.SelectedItem)[0]);
            if (mux == null || !mux.boolPresent)
            {
                lblResult.Text = "Mux not found";
                return;
            }
            // Uppercased before assignment, so "r1" is sent as "R1".
            mux.RelaisConfig = txtCmd.Text.ToUpper();
            string resp;
            bool ok = mux.WaitUntilFinish(out resp);
            // Written only after WaitUntilFinish returns; the relay states form a four-digit
            // string, e.g. Rel10 and Rel12 set give "1010".
            lblResult.Text = string.Format("{0} {1}\r\nLast: {2}\r\nRel: {3}{4}{5}{6}", ok ? "Ok" : "Fail", resp,
                mux.LastRelConfig, mux.Rel10 ? 1 : 0, mux.Rel11 ? 1 : 0, mux.Rel12 ? 1 : 0, mux.Rel13 ? 1 : 0);
        }
    }
}
