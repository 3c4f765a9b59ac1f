/*
 * Shows the state of the FCI card and lets the user start or stop a recording, save it, or close
 * the form. The Start, Stop and Save buttons act on the FCI object held by the DeviceControl
 * singleton. RefreshStatus runs at construction and after each of these actions, rebuilding the
 * label from the card's version and current status. Save reads the recording and hands it to
 * FCIDHelper.CSVSafe with the USB-stick path of the board.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.WR50.Commands;
using Peldetix.Firmware.WR50.DevControl;

namespace Peldetix.Firmware.WR50.FCID
{
    /// <summary>
    /// Anzeige der Umschalterkennung: Status der FCI-Karte, Aufnahme starten/stoppen, Aufnahme
    /// lesen und als CSV auf den USB-Stick schreiben (FCIDHelper.CSVSafe).
    /// </summary>
    public class FCIDMain : ExtendedForm
    {
        private Label lblStatus;
        private Button btnStart;
        private Button btnStop;
        private Button btnSave;
        private Button btnClose;

        public FCIDMain()
        {
            this.lblStatus = new Label();
            this.btnStart = new Button();
            this.btnStop = new Button();
            this.btnSave = new Button();
            this.btnClose = new Button();
            this.SuspendLayout();
            this.lblStatus.Location = new Point(8, 8);
            this.lblStatus.Size = new Size(304, 120);
            this.btnStart.Location = new Point(8, 200);
            this.btnStart.Size = new Size(70, 28);
            this.btnStart.Text = "Start";
            // Each action is followed by RefreshStatus, so the label shows the card's state right
            // after the command.
            this.btnStart.Click += delegate { Fci.Start(); RefreshStatus(); };
            this.btnStop.Location = new Point(84, 200);
            this.btnStop.Size = new Size(70, 28);
            this.btnStop.Text = "Stop";
            this.btnStop.Click += delegate { Fci.Stop(); RefreshStatus(); };
            this.btnSave.Location = new Point(160, 200);
            this.btnSave.Size = new Size(70, 28);
            this.btnSave.Text = "Save";
            this.btnSave.Click += new EventHandler(btnSave_Click);
            this.btnClose.Location = new Point(242, 200);
            this.btnClose.Size = new Size(70, 28);
            this.btnClose.Text = "OK";
            // OK closes the form directly instead of setting a DialogResult.
            this.btnClose.Click += delegate { this.Close(); };
            this.ClientSize = new Size(320, 240);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnClose);
            this.FullScreen = true;
            this.Name = "FCIDMain";
            this.Text = "TC-Test";
            this.ResumeLayout(false);
            // Calling this here fills the label before the form is first shown. It reads the
            // DeviceControl singleton, so that must already exist.
            RefreshStatus();
        }

        /// <summary>
        /// The FCI object is fetched from the singleton on each use and never cached in the form.
        /// </summary>
        private FCI Fci
        {
            get { return DeviceControl.GetInstance()._FCI; }
        }

        private void RefreshStatus()
        {
            DeviceControl.Result.FCIData d = DeviceControl.GetInstance().GetFCIData();
            // The label has two lines: the long version text of the card, then the status text
            // returned by the card object.
            lblStatus.Text = string.Format("FCI {0}\r\nStatus: {1}", d.Version.VersionLong, Fci.GetStatus());
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // A null IData means no recording is available. A message is shown and no file is
            // written.
            FCI.Data data = Fci.GetResult('0');
            if (data.IData == null)
            {
                MessageBox1.Show("No recording", "TC-Test");
                return;
            }
            // The file name pattern is passed unformatted, with its placeholder for {0} and a
            // time-stamp placeholder in yyMMdd_HHmmss form, together with the USB-stick path.
            FCIDHelper.CSVSafe(ActualBoard.GetBoard.PathUSBKey, "FCID_{0}_{1:yyMMdd_HHmmss}.csv", data, string.Empty);
            RefreshStatus();
        }
    }
}
