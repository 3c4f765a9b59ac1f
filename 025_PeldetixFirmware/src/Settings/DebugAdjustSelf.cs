/*
 * Starts the device's fast self calibration and shows its progress. The device-control message
 * handler only filters calibration-data and calibration-end messages into a queue guarded by a
 * lock. A 250 ms UI timer drains that queue into a list box capped at 100 lines. When the end
 * message arrives, the adjustment parameters are read back, written to the log file with a
 * timestamp and listed line by line. Exit switches the device mode, detaches the handler and stops
 * the timer before closing.
 */
using System;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Firmware.BaseBoards;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Peldetix.Library.CE;
using System.ComponentModel;
using System.Threading;
using System.Text;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CTD;
using Peldetix.Library.CTD.Devices;

namespace Peldetix.Firmware.Settings
{
    public class DebugAdjustSelf : ExtendedForm
    {
        private IBoard _baseBoard;
        private DeviceControlDev _dc;
        private System.ComponentModel.IContainer components = null;

        private Button btnExit;
        private System.Windows.Forms.Timer timer1;
        private ListBox listBox1;
        private Button btnAdjust;
        private Label label1;

        public static DialogResult ShowForm()
        {
            using (var m = new DebugAdjustSelf())
            {
                m.ShowDialog();
            }
            return DialogResult.OK;
        }

        /// <summary>
        /// Carries messages from MsgHandler to timer1_Tick; every access holds lock(Q).
        /// </summary>
        Queue<DCMessage.Data> Q = new Queue<DCMessage.Data>();

        public DebugAdjustSelf()
        {
            InitializeComponent();
            _baseBoard = ActualBoard.GetBoard;
            _dc = DeviceControlDev.GetInstance();

            this.Closing += new CancelEventHandler(Form_Close);
            timer1.Tick += new EventHandler(timer1_Tick);
            btnExit.Click += new EventHandler(btnExit_Click);
            timer1.Interval = 250;
            timer1.Enabled = true;
            _dc.MsgHandler.MessageHandler += new DCMessage.delMessageHandler(MsgHandler);

        }

        /// <summary>
        /// Keeps only calibration-data and calibration-end messages, so the timer sees just these
        /// two kinds.
        /// </summary>
        private void MsgHandler(DCMessage.Data message)
        {
            if (message.ErrorCode == CAPOMessage.DataCalib || message.ErrorCode == CAPOMessage.InfoCalibEnd)
            {
                lock (Q)
                {
                    Q.Enqueue(message);
                }
            }
        }

        void Form_Close(object sender, System.EventArgs e)
        {
        }

        private void btnExit_Click(object sender, System.EventArgs e)
        {
            // Puts the device into Mode_GSTg_B before leaving, then detaches the handler (an equal
            // delegate removes the constructor's subscription) and stops the timer.
            _dc.NewParameter.Enqueue(Library.CTD.Devices.Capo25.Mode_GSTg_B);
            _dc.MsgHandler.MessageHandler -= new DCMessage.delMessageHandler(MsgHandler);
            timer1.Enabled = false;
            timer1.Tick -= new EventHandler(timer1_Tick);
            this.Close();
        }

        /// <summary>
        /// A Forms timer ticks on the UI thread; messages are dequeued one at a time under the lock
        /// and handled outside it, so MsgHandler is not held up during the readback.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            while (true)
            {
                DCMessage.Data d;
                lock (Q)
                {
                    if (Q.Count == 0) break;
                    d = Q.Dequeue();
                }
                if (d.ErrorCode == CAPOMessage.InfoCalibEnd) //Adjustment finish, so request
                {
                    // Reads the adjustment parameters back with parameter 5; on failure a message
                    // box appears, and the log is still written from the device data as it stands.
                    TransferWithEeprom(5, _dc.exeReadSysInfoSingle, "Could not readback Adjustment parameters");
                    StringBuilder x = new StringBuilder();
                    _dc.Device.AdjustmentInfo(x);
                    Log.WriteLogFileTimeStamp();
                    Log.WriteLogFile(x.ToString());
                    // Carriage returns become spaces and the text is split on line feeds, so each
                    // line gets its own list entry.
                    foreach (string s in x.ToString().Replace('\r', ' ').Split('\n'))
                        LogListBox(s);
                }
                else if (d.ErrorCode == CAPOMessage.DataCalib)
                {
                    // Removes the "Calib data" text wherever it appears in the message.
                    LogListBox(d.Message.Replace("Calib data", ""));
                }
                else
                {
                    LogListBox(d.Message);
                }

            }
        }



        /// <summary>
        /// Disables Adjust while starting, switches the device to test mode, waits 100 ms, then
        /// starts the calibration; any exception is shown in a box, and the button is re-enabled in
        /// every case.
        /// </summary>
        private void btnAdjust_Click(object sender, System.EventArgs e)
        {
            btnAdjust.Enabled = false;
            CalibParameter cp = new CalibParameter(CalibParameter.eSpeed.Fast, CalibParameter.eCond.SelfCal_25);
            try
            {
                _dc.NewParameter.Enqueue(Library.CTD.Devices.Capo25.Mode_Test);
                Thread.Sleep(100);
                _dc.StartCalib(cp);
            }
            catch (System.Exception v)
            {
                System.Windows.Forms.MessageBox.Show(v.ToString(), "Exception");
            }
            finally
            {
                btnAdjust.Enabled = true;
            }
        }
        #region "Clear StdOut Lines"

        /// <summary>
        /// Appends and selects the newest line so it scrolls into view; once the list exceeds 100
        /// lines the oldest is dropped, keeping it at 100.
        /// </summary>
        private void LogListBox(string s)
        {
            listBox1.Items.Add(s);
            listBox1.SelectedIndex = listBox1.Items.Count - 1;
            if (listBox1.Items.Count > 100)
            {
                listBox1.Items.RemoveAt(0);
            }
        }

        /// <summary>
        /// Sets the request parameter to n and calls GOandWAIT with 500; returns true only on an OK
        /// response, otherwise shows MessageFail and returns false.
        /// </summary>
        public static bool TransferWithEeprom(int n, ExecAsync es, string MessageFail)
        {
            es.Parameter = n;
            ExecAsync.eResp r = es.GOandWAIT(500);
            if (r == ExecAsync.eResp.OK) return true;
            else
            {
                MessageBox1.Show(MessageFail, "Error");
                return false;
            }
        }
        #endregion

        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        private void InitializeComponent()
        {
            btnExit = new Button();
            timer1 = new System.Windows.Forms.Timer();
            listBox1 = new ListBox();
            btnAdjust = new Button();
            label1 = new Label();
            base.SuspendLayout();

            //btnExit
            this.btnExit.Location = new Point(249, 190);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new Size(66, 22);
            this.btnExit.TabIndex = 5;
            this.btnExit.Text = "Exit";
            //listBox1
            this.listBox1.Font = new Font("Courier New", 8f, FontStyle.Regular);
            this.listBox1.Location = new Point(3, 27);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new Size(312, 146);
            this.listBox1.TabIndex = 6;
            //btnAdjust
            this.btnAdjust.Location = new Point(3, 190);
            this.btnAdjust.Name = "btnAdjust";
            this.btnAdjust.Size = new Size(66, 22);
            this.btnAdjust.TabIndex = 7;
            this.btnAdjust.Text = "Adjust";
            btnAdjust.Click += new System.EventHandler(btnAdjust_Click);
            //label1
            this.label1.Location = new Point(3, 5);
            this.label1.Name = "label1";
            this.label1.Size = new Size(312, 19);
            this.label1.Text = "Self Calibration";
            //DebugAdjust
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(318, 215);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnAdjust);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.btnExit);
            this.Name = "DebugAdjust";
            this.Text = "Self Calibration";
            base.ResumeLayout(false);
        }
    }
}
