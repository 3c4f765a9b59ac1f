/*
 * Service form that cleans multiplexer relay contacts by running a test current through them for a
 * chosen number of cycles. The constructor lists the active muxes of the printer port's WR mux
 * provider; choosing one selects it through WRMUX.Get and shows its cycle counters. Cleaning
 * charges the device with Umax 10, checks the current, then runs the cycles in blocks of five,
 * polling status and current between start and confirm. The UI thread is blocked throughout, and
 * only Application.DoEvents lets the Stop button set the flag read between blocks. The finally
 * block always switches the device off and resets every mux.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;

using Peldetix.Library.CE;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.SerialPort;
using System.Threading;
using Peldetix.Library.CE.Forms;
using System.ComponentModel;

using Peldetix.Firmware.WR.Drivers.Prt;
using Peldetix.Firmware.WR50.ResWR;
using Peldetix.Firmware.WR50.DevControl;
using Peldetix.Firmware.WR50.MeasurementData;
using Peldetix.Library.CE.SerialPort.WR;


namespace Peldetix.Firmware.WR50.Settings
{
    public class DebugWRMuxClean : ExtendedForm
    {
        /// <summary>
        /// Milliseconds polled after each MuxCleanStart: 5000 / 500 gives ten polls per block.
        /// </summary>
        const int TimeFor5Cycles = 5000; 
        /// <summary>
        /// Cycles per MuxCleanStart/MuxCleanConfirm and the step by which the requested count
        /// drops: 25 requested gives five blocks, 10 gives two.
        /// </summary>
        const int NumOfCycles = 5;

        private Peldetix.Library.CE.SerialPort.WR.SerialPortWRMUXProvider Prov;
        private DeviceControl _DC;
        private System.ComponentModel.IContainer components;

        private Button btnOK;
        private Button btnScan;
        private ComboBox cbxMux;
        private Button btnClean;
       
        private ComboBox cbxN;
        private Button btnStop;
        private TextBox txb1;
        private Button btnHelp;
        private CheckBox ckbSense;

        /// <summary>
        /// Mux chosen in cbxMux; btnScan_Click does nothing while it is null.
        /// </summary>
        WRMUX mux;

        /// <summary>
        /// Set by the Stop button and read only after a full block.
        /// </summary>
        bool bStop;

        #region dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnScan = new System.Windows.Forms.Button();
            this.cbxMux = new System.Windows.Forms.ComboBox();
            this.btnClean = new System.Windows.Forms.Button();
            this.cbxN = new System.Windows.Forms.ComboBox();
            this.btnStop = new System.Windows.Forms.Button();
            this.txb1 = new System.Windows.Forms.TextBox();
            this.btnHelp = new System.Windows.Forms.Button();
            this.ckbSense = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(239, 183);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(62, 19);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "Back";
            // 
            // btnScan
            // 
            this.btnScan.Location = new System.Drawing.Point(20, 183);
            this.btnScan.Name = "btnScan";
            this.btnScan.Size = new System.Drawing.Size(62, 19);
            this.btnScan.TabIndex = 3;
            this.btnScan.Text = "Info";
            this.btnScan.Click += new System.EventHandler(this.btnScan_Click);
            // 
            // cbxMux
            // 
            this.cbxMux.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.cbxMux.Items.Add("MUX A");
            this.cbxMux.Location = new System.Drawing.Point(20, 4);
            this.cbxMux.Name = "cbxMux";
            this.cbxMux.Size = new System.Drawing.Size(75, 21);
            this.cbxMux.TabIndex = 4;
            this.cbxMux.SelectedIndexChanged += new System.EventHandler(this.cbxMux_SelectedIndexChanged);
            // 
            // btnClean
            // 
            this.btnClean.Location = new System.Drawing.Point(93, 183);
            this.btnClean.Name = "btnClean";
            this.btnClean.Size = new System.Drawing.Size(62, 19);
            this.btnClean.TabIndex = 6;
            this.btnClean.Text = "Clean";
            this.btnClean.Click += new System.EventHandler(this.btnClean_Click);
            // 
            // cbxN
            // 
            this.cbxN.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.cbxN.Location = new System.Drawing.Point(239, 4);
            this.cbxN.Name = "cbxN";
            this.cbxN.Size = new System.Drawing.Size(62, 21);
            this.cbxN.TabIndex = 10;
            // 
            // btnStop
            // 
            this.btnStop.Location = new System.Drawing.Point(166, 183);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(62, 19);
            this.btnStop.TabIndex = 13;
            this.btnStop.Text = "Stop";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // txb1
            // 
            this.txb1.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular);
            this.txb1.Location = new System.Drawing.Point(20, 31);
            this.txb1.Multiline = true;
            this.txb1.Name = "txb1";
            this.txb1.Size = new System.Drawing.Size(281, 146);
            this.txb1.TabIndex = 17;
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(0, 56);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(20, 19);
            this.btnHelp.TabIndex = 20;
            this.btnHelp.Text = "?";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // ckbSense
            // 
            this.ckbSense.Location = new System.Drawing.Point(129, 4);
            this.ckbSense.Name = "ckbSense";
            this.ckbSense.Size = new System.Drawing.Size(77, 21);
            this.ckbSense.TabIndex = 23;
            this.ckbSense.Text = "Sense";
            // 
            // DebugWRMuxClean
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.Controls.Add(this.ckbSense);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.txb1);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.cbxN);
            this.Controls.Add(this.btnClean);
            this.Controls.Add(this.cbxMux);
            this.Controls.Add(this.btnScan);
            this.Controls.Add(this.btnOK);
            this.Name = "DebugWRMuxClean";
            this.Text = "DebugWRMuxClean";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Leaves btnStop, cbxN, txb1 and btnHelp untouched, so Stop stays clickable while cleaning
        /// runs; the getter reports btnClean alone.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return btnClean.Enabled;
            }
            set
            {
                ckbSense.Enabled = cbxMux.Enabled = btnClean.Enabled=
                    btnOK.Enabled = btnScan.Enabled = value;
            }
        }

        public DebugWRMuxClean()
        {
            InitializeComponent();
            Prov = Peldetix.Firmware.WR.Drivers.Prt.Printer.GetInstance._portPrinter._provider as SerialPortWRMUXProvider;

            cbxMux.Items.Clear();
            foreach (var x in Prov.ActiveWRMuxs) 
            {
                if (x != null) cbxMux.Items.Add(String.Format("MUX {0}", x.cAdr));
            }

            if (cbxMux.Items.Count > 0)
            {
                // Setting the index raises SelectedIndexChanged, which picks the mux and reads its
                // counters.
                cbxMux.SelectedIndex = 0;
            }
            else
            {
                MessageBox.Show("No Mux found");
                btnClean.Enabled = btnScan.Enabled = btnStop.Enabled = false;
            }

            cbxN.Items.Clear();
            cbxN.Items.Add(5);
            cbxN.Items.Add(10);
            cbxN.Items.Add(25);
            cbxN.Items.Add(50);

            txb1.Text = String.Empty;

            _DC = DeviceControl.GetInstance();
            Text = MainRes.WRMux_Cleaning_Title;

          

            // Service mode lets the cycle count be chosen, defaulting to 25, and shows the Sense
            // option; otherwise the count is fixed at 10.
            if (ServiceCode.sServiceModeUnlocked)
            {
                cbxN.Enabled = true;
                ckbSense.Visible = true;
                cbxN.SelectedIndex = 2;
            }
            else
            {
                cbxN.Enabled = false;
                ckbSense.Visible = false;
                cbxN.SelectedIndex = 1;
            }

            ckbSense.Checked = false;
            // The counters written by the index change were already cleared above, so the text box
            // starts with the help text.
            btnHelp_Click(null, null);
        }

        private void btnScan_Click(object sender, EventArgs e)
        {
            if (mux != null)
            {
                // Reads the counters from the mux before showing them; the date is shown
                // day.month.year.
                mux.QueryMuxCycles();
                txb1.Text = String.Format("Total:{0}\r\nActual:{1}\r\nCleaning Cycles:{2}\r\nLast Cleaning:{3}\r\n", 
                    mux.MuxCycles.CyclesAtLastCleaning, mux.MuxCycles.ActualCycles, mux.MuxCycles.NumOfCleaningCycles, mux.MuxCycles.LastCleaning.ToString("dd.MM.yyyy"));
            }
        }

        void SetAllMux(String s)
        {
            // Each mux finishes its switch before the next one starts.
            foreach (var x in Prov.ActiveWRMuxs)
            {
                if (x != null)
                {
                    x.RelaisConfig = s;
                    x.WaitUntilFinish();
                }
            }
        }

        private bool CheckCurrentOn()
        {
            // The current must reach 80 % of the range while the device is on or charging: at
            // least 16 with Range 20, at least 4 with Range 5.
            return ((_DC.Status == DeviceControl.eDeviceStatus.On || _DC.Status == DeviceControl.eDeviceStatus.Charge) &&
                        _DC._Result.PCU.IWR50fast >= 0.8 * _DC.Range);
        }

        private void btnClean_Click(object sender, EventArgs e)
        {
            try
            {
                bStop = false;
                Enabled = false;

                // All muxes get "TP" before charging; the finally block sets them back to "T0".
                SetAllMux("TP");

                // Range is 5 for WR14 and 20 otherwise; Umax is 10 for both types.
                _DC.Range = Config.GetInstance.Type == Config.WRTypes.WR14 ? 5 : 20;
                _DC.Umax = Config.GetInstance.Type == Config.WRTypes.WR14 ? 10 : 10;

                _DC.Status = DeviceControl.eDeviceStatus.Charge;

                ShowWaitCursor.Show();
                // Blocks the UI thread in one-second steps until the device leaves Charge.
                do
                {
                    Thread.Sleep(1000);
                } while (_DC.Status == DeviceControl.eDeviceStatus.Charge);
                ShowWaitCursor.Hide();

                int N = (int)cbxN.SelectedItem;

                if (CheckCurrentOn())
                {
                    // Each pass runs five cycles, so a count that is not a multiple of five is
                    // rounded up: 7 would run two blocks.
                    for (; N > 0; N -= NumOfCycles)
                    {
                        mux.MuxCleanStart(ckbSense.Checked, NumOfCycles);

                        var time = TimeFor5Cycles;
                        do
                        {
                            float i = _DC._Result.PCU.IWR50fast;
                            float u = _DC._Result.PCU.Uout;
                            txb1.Text = String.Format("{2}\r\ni={0},u={1}\r\nCycles to do {3}", i, u, _DC.Status, N);
                            Thread.Sleep(500);
                            time -= 500;
                            Application.DoEvents();
                            // A status other than On ends this block's polling early after setting
                            // the mux to "Q"; the checks below then decide whether to go on.
                            if (_DC.Status != DeviceControl.eDeviceStatus.On)
                            {
                                mux.RelaisConfig = "Q";
                                mux.WaitUntilFinish();
                                break;
                            }
                        } while (time > 0);

                        // Stop is checked only here, so up to one full block runs after the click.
                        if (bStop) { txb1.Text += "\r\nUser Abort"; break; }

                        if (!CheckCurrentOn())
                        {
                            txb1.Text += "\r\nContact cleaning failed";
                            break;
                        }

                        // Confirmation is sent only after the block passed both the Stop and the
                        // current check.
                        mux.MuxCleanConfirm(ckbSense.Checked, NumOfCycles);
                    }
                    // Shows the updated counters after the last block.
                    btnScan_Click(null, null);
                }
                else
                {
                    MessageBox.Show("Itest current failed", "WR Mux Error");
                }
            }
            catch
            {
                MessageBox.Show("Error in Contact Cleaning");
            }
            finally
            {
                // Runs after success, abort and error alike, restoring Umax 50 and the controls.
                _DC.Status = DeviceControl.eDeviceStatus.Off;
                SetAllMux("T0");
                _DC.Umax = 50;
                Enabled = true;
            }
        }

        private void cbxMux_SelectedIndexChanged(object sender, EventArgs e)
        {
            string s = (string)cbxMux.SelectedItem;
            // The entry's last character is the mux address: "MUX A" gives 'A'.
            mux = WRMUX.Get(s[s.Length-1]);
            btnScan_Click(btnScan, null);
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            bStop = true;
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            txb1.Text = MainRes.WRMux_Cleaning_Help;
        }
    }
}
