/*
 * Runs a two-point measurement on the device and derives a corrected CorrNtand value from it.
 * Pressing the test button toggles Run and, when starting, queues a 53 Hz and a 400 Hz SingleLong
 * measurement through the shared device control. Each result arrives in _dc_GotResult, which hands
 * it to the UI thread, shows it and keeps the final result of each frequency. Once the 400 Hz
 * result is in, NewCorrection turns the pair into a new value that is only displayed; Ok writes it
 * to the device and Cancel leaves the device untouched. The event subscriptions made in the
 * constructor are removed again in OnClosing.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using Peldetix.Library.CTD;
using Peldetix.Library.CTD.Devices;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.BaseBoards;
using System;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.CE.Controls;
using System.Threading;
using System.Drawing;
using DeviceControl = Peldetix.Library.CTD.DeviceControl;

namespace Peldetix.Firmware.Settings
{
    public class DebugAdjustCorrNtand : ExtendedForm
    {
        /// <summary>
        /// Shared device-control instance; this form subscribes to its message and result events
        /// and detaches from both before closing.
        /// </summary>
        private IDeviceControl _dc;
        private System.ComponentModel.IContainer components = null;
        private Button btnQuit;
        private Button btnGoTest;
        private ListBox lMessages;
        private Button btnOK;
        private Panel pnlCommand;
        private Label lblStatus;
        private Label lblResult;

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
            this.btnQuit = new System.Windows.Forms.Button();
            this.btnGoTest = new System.Windows.Forms.Button();
            this.lMessages = new System.Windows.Forms.ListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.pnlCommand = new System.Windows.Forms.Panel();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblResult = new System.Windows.Forms.Label();

            this.pnlCommand.SuspendLayout();
            this.SuspendLayout();
            //
            // btnQuit
            //
            this.btnQuit.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnQuit.Location = new System.Drawing.Point(192, 3);
            this.btnQuit.Name = "btnQuit";
            this.btnQuit.Size = new System.Drawing.Size(58, 25);
            this.btnQuit.TabIndex = 4;
            this.btnQuit.Text = "Cancel";
            this.btnQuit.Click += new System.EventHandler(this.btnQuit_Click);
            //
            // btnGoTest
            //
            this.btnGoTest.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnGoTest.Location = new System.Drawing.Point(3, 3);
            this.btnGoTest.Name = "btnGoTest";
            this.btnGoTest.Size = new System.Drawing.Size(58, 25);
            this.btnGoTest.TabIndex = 0;
            this.btnGoTest.Text = "Go Test";
            //
            // lMessages
            //
            this.lMessages.Font = new System.Drawing.Font("Courier New", 8F, System.Drawing.FontStyle.Regular);
            this.lMessages.Location = new System.Drawing.Point(3, 51);
            this.lMessages.Name = "lMessages";
            this.lMessages.Size = new System.Drawing.Size(314, 158);
            this.lMessages.TabIndex = 0;
            //
            // btnOK
            //
            this.btnOK.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnOK.Location = new System.Drawing.Point(256, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(58, 25);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "Ok";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // pnlCommand
            //
            this.pnlCommand.Controls.Add(this.btnOK);
            this.pnlCommand.Controls.Add(this.btnGoTest);
            this.pnlCommand.Controls.Add(this.btnQuit);
            this.pnlCommand.Location = new System.Drawing.Point(0, 208);
            this.pnlCommand.Name = "pnlCommand";
            this.pnlCommand.Size = new System.Drawing.Size(320, 31);
            //
            // lblStatus
            //
            this.lblStatus.Location = new System.Drawing.Point(3, 10);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(311, 18);
            this.lblStatus.Text = "lblStatus";
            //
            // lblResult
            //
            this.lblResult.Location = new System.Drawing.Point(3, 28);
            this.lblResult.Name = "lblResult";
            this.lblResult.Size = new System.Drawing.Size(311, 18);
            this.lblResult.Text = "lblResult";
            //
            // DebugAdjustCorrNtand
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.ControlBox = false;
            this.Controls.Add(this.lblResult);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.pnlCommand);
            this.Controls.Add(this.lMessages);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.FullScreen = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DebugAdjustCorrNtand";
            this.Text = "v";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.pnlCommand.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shows the form full screen as a modal dialog and disposes it afterwards; it returns OK
        /// whichever button closed the form.
        /// </summary>
        public static System.Windows.Forms.DialogResult ShowForm()
        {
            using (var m = new DebugAdjustCorrNtand())
            {
                m.ShowDialog();
            }
            return DialogResult.OK;
        }

        /// <summary>
        /// Same as ShowForm, but the form is shown as a normal sizable 340 by 280 window instead of
        /// full screen.
        /// </summary>
        public static System.Windows.Forms.DialogResult ShowFormWin7()
        {
            using (var m = new DebugAdjustCorrNtand())
            {
                m.FullScreen = false;
                m.FormBorderStyle = FormBorderStyle.Sizable;
                m.Size = new Size(340, 280);
                m.WindowState = FormWindowState.Normal;
                m.ShowDialog();
            }
            return DialogResult.OK;
        }

        public DebugAdjustCorrNtand()
        {
            _dc = DeviceControlDev.GetInstance();
            // Started becomes true only on Load, so MsgHandler_MessageDel drops messages that
            // arrive before the window handle exists and BeginInvoke could not yet be used.
            this.Load += (s, e) => { Started = true; };
            InitializeComponent();
            // Subscribed after InitializeComponent because both handlers write to controls it
            // creates.
            _dc.MsgHandler.MessageHandler += new DCMessage.delMessageHandler(MsgHandler_MessageDel);
            _dc.GotResult += new EventHandler<DeviceControl.GotResultEventArgs>(_dc_GotResult);
            CmdButton.SetCmdButtons(pnlCommand, new Button[] { btnGoTest, null, null, btnOK, btnQuit });
            lMessages.Font = new Font("Courier New", 8F, System.Drawing.FontStyle.Regular);
            Run = false;
            // The button text holds the run state: pressing while it reads Stop halts the
            // measurement, otherwise the two-frequency sequence starts.
            btnGoTest.Click += (s, e) =>
            {
                if (Run)
                {
                    Run = false;
                    _dc.StopMeasurement();
                }
                else
                {
                    Run = true;
                    StartAdjustment();
                }
            };
            Run = false;
            // Shows the value currently stored in the device so it can be compared with the one
            // computed later.
            lMessages.Items.Add(String.Format("Actual CorrNtand: {0:F3} ppm/Hz", _dc.Device.HWFRE.CorrNtand));
            lMessages.Items.Add("Input A: Connect 100..200pF Gas Capacitor");
            lMessages.Items.Add ("Press Safety Switch then ");
            lMessages.Items.Add ("Press Start");

        }

        private void StartAdjustment()
        {
            // The two parameter sets differ only in frequency; _dc_GotResult tells their results
            // apart by comparing MeasParameter.Tag.Tag with "53" and "400", the same strings
            // passed here, so both places must change together.
            Collection<MeasureParameter> ParameterCollection = new Collection<MeasureParameter>();
            ParameterCollection.Add(new MeasureParameter(
                                        Peldetix.Library.CTD.Devices.CapoMeasureMode.SingleLong,
                                        Peldetix.Library.CTD.Devices.Capo25.Mode_UST_A_,
                                        Peldetix.Library.CTD.Devices.Capo25.Ut_2000V,
                                        Peldetix.Library.CTD.Devices.Capo25.Freq_53Hz,
                                        Peldetix.Library.CTD.Devices.CapoGainMode.Gain_Nauto,
                                        Peldetix.Library.CTD.Devices.CapoGainMode.Gain_Xauto,
                                        new MeasureParameter.FreeParameter("53", "53")));
            ParameterCollection.Add(new MeasureParameter(
                                        Peldetix.Library.CTD.Devices.CapoMeasureMode.SingleLong,
                                        Peldetix.Library.CTD.Devices.Capo25.Mode_UST_A_,
                                        Peldetix.Library.CTD.Devices.Capo25.Ut_2000V,
                                        Peldetix.Library.CTD.Devices.Capo25.Freq_400Hz,
                                        Peldetix.Library.CTD.Devices.CapoGainMode.Gain_Nauto,
                                        Peldetix.Library.CTD.Devices.CapoGainMode.Gain_Xauto,
                                        new MeasureParameter.FreeParameter("400", "400")));
            _dc.StartMeasurement(ParameterCollection);
            SendStatus("Test @ 53 Hz");
        }

        /// <summary>
        /// Subtracts the measured tan delta slope per hertz, scaled to ppm, from the current
        /// correction. Example: Tand 0.00100 at 53 Hz and 0.00120 at 400 Hz give 0.0002 / 347 * 1e6
        /// ≈ 0.576, so a stored 2.000 becomes about 1.424. If either result is missing, the stored
        /// value comes back unchanged.
        /// </summary>
        private float NewCorrection(DeviceControl.GotResultEventArgs r1, DeviceControl.GotResultEventArgs r2)
        {
            if (r1 == null || r2 == null) return _dc.Device.HWFRE.CorrNtand;
            else
            {
                float TanDelta = r2.Tand - r1.Tand;
                float Freq = r2.Freq - r1.Freq;
                var newCorrntand = _dc.Device.HWFRE.CorrNtand - TanDelta / Freq * 1000000;
                return newCorrntand;
            }
        }

        /// <summary>
        /// Derived from the button text rather than stored: true only while the text is exactly
        /// "Stop", and setting false writes "Go", replacing the designer text. Any other code that
        /// changes btnGoTest.Text also changes this state.
        /// </summary>
        bool Run { get { return btnGoTest.Text == "Stop"; } set { if (value) { btnGoTest.Text = "Stop"; } else { btnGoTest.Text = "Go"; } } }

        void SendStatus(string Text)
        {
            lblStatus.Text = Text;
        }

        /// <summary>
        /// One-line summary with frequency, Cxp converted from farads to pF and Tand as a
        /// percentage; a trailing count appears while more than one result callback is pending.
        /// </summary>
        string FmtResult(DeviceControl.GotResultEventArgs res)
        {
            if (res == null) return "";
            else return String.Format("{3} Cxp({0:F0}Hz) {1:F2}pF {2:F4}% {4}",
                                                            res.Freq,
                                                            res.Cxp * 1e12,
                                                            res.Tand * 100,
                                                            res.MeasParameter.TestSetup,
                                                            Invokecounter > 1 ? Invokecounter.ToString() : "");
        }

        DeviceControl.GotResultEventArgs res53, res400;
        bool Started;
        /// <summary>
        /// Counts results received but not yet handled on the UI thread: raised on arrival and
        /// lowered at the end of the queued callback.
        /// </summary>
        int Invokecounter;
        void _dc_GotResult(object sender, DeviceControl.GotResultEventArgs e)
        {
            Invokecounter++;
            // BeginInvoke queues the update onto the form's UI thread and returns without waiting
            // for it.
            this.BeginInvoke(new Action(() =>
            {
                lblResult.Text = FmtResult(e);
                // Only final results (bLast) are listed and kept; intermediate ones just refresh
                // lblResult.
                if (e.MeasFlgs.bLast)
                {
                    lMessages.Items.Add(FmtResult(e));
                    // Set after every final result, including the 400 Hz one, where "Stop"
                    // replaces it a few lines below.
                    SendStatus("Test @ 400 Hz");
                    // A result from a later run overwrites the earlier one, so the correction
                    // always pairs the latest result of each frequency.
                    if (e.MeasParameter.Tag.Tag as string == "53") res53 = e;
                    if (e.MeasParameter.Tag.Tag as string == "400")
                    {
                        res400 = e;
                        lMessages.Items.Add(String.Format("New CorrNtand: {0:F2} ppm/Hz ", NewCorrection(res53, res400)));
                        Run = false;
                        SendStatus("Stop");
                    }
                }
                Invokecounter--;
            }));
        }
        protected override void OnClosing(CancelEventArgs e)
        {
            // Stops a measurement that is still running before the handlers are detached.
            if (Run) _dc.StopMeasurement();

            // A new delegate for the same method and target compares equal, so this removes the
            // subscription made in the constructor.
            _dc.MsgHandler.MessageHandler -= new DCMessage.delMessageHandler(MsgHandler_MessageDel);
            _dc.GotResult -= new EventHandler<DeviceControl.GotResultEventArgs>(_dc_GotResult);
            Thread.Sleep(100);
            base.OnClosing(e);
        }

        #region MessagesHandling

        private delegate void delMsgHdl(DCMessage.Data message);
        void MsgHandler_MessageDel(DCMessage.Data message)
        {
            if (!Started) return;
            this.BeginInvoke(new Action(() =>
            {
                // Only error-category messages are listed; selecting the last item keeps the
                // newest error in view.
                if (message.Kat == DCMessage.eMessageCat.Error)
                {
                    lMessages.Items.Add(message.Message);
                    lMessages.SelectedIndex = lMessages.Items.Count - 1;
                }
            }));
        }
        #endregion


        private void btnQuit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Stores the computed value on the device; without a complete 53/400 Hz pair this
            // writes back the current value unchanged.
            _dc.Device.HWFRE.CorrNtand = NewCorrection(res53, res400);
            Close();
        }

    }
}
