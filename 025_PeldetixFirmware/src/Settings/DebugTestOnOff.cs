/*
 * Two debug forms exercise the measuring device and the base board's digital lines. DebugTestOnOff
 * runs a repeating measurement cycle from a one-second timer. Each cycle switches the flash output
 * on and starts a measurement with the next voltage and frequency from fixed rotations. It then
 * shows results as they arrive, switches the output off and appends one semicolon-separated row to
 * a log file, which can be copied to a USB key. Device event handlers update shared fields
 * (results, TempIntern, Status) that the timer reads on its next tick. DebugDIO polls every 250
 * ms, writing a checkbox and a scrollbar to board outputs and showing two board inputs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;

using Peldetix.Library.CE;
using Peldetix.Library.CTD;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.CTD.Devices;
using Peldetix.Library.CE.Forms;
using DeviceControl = Peldetix.Library.CTD.DeviceControl;

namespace Peldetix.Firmware.Settings
{
    /// <summary>
    /// Holds the measurement cycle state in Status, which the timer advances once per tick. Status
    /// and result messages are mirrored into lMessages, List and the optional Host callback.
    /// </summary>
    public class DebugTestOnOff : ExtendedForm
    {

        IDeviceControl _dc;
        /// <summary>
        /// Cycle number, incremented at the start of each cycle in state 1 and written as column N
        /// of each log row and in every status line.
        /// </summary>
        int Counter;


        #region Test_MessageHandler

        delegate void delMsgHdl(DCMessage.Data message);
        public delegate void delWriteLine(string s);
        /// <summary>
        /// Optional callback that receives each status and data message text; null when the form is
        /// opened without a host.
        /// </summary>
        delWriteLine Host;
        /// <summary>
        /// Collects every status message text across all cycles, whereas lMessages is cleared at
        /// the start of each cycle.
        /// </summary>
        public ArrayList List = new ArrayList();
        /// <summary>
        /// Latest result from GotResult. It is reset to null when a measurement starts so the
        /// display and log row do not carry the previous cycle's values; the log columns stay empty
        /// if no result arrives.
        /// </summary>
        DeviceControl.GotResultEventArgs results;


         /// <summary>
         /// Opens the form as a fixed 340×280 window with no host and TestType 1 (single short
         /// shots, 20-tick cycles), and returns OK whatever the dialog ended with.
         /// </summary>
         static public DialogResult ShowFormWin7()
        {
            using (DebugTestOnOff dlg = new DebugTestOnOff(null,1))
            {
                dlg.FullScreen = false;
                dlg.FormBorderStyle = FormBorderStyle.FixedSingle;
                dlg.Size = new Size(340, 280);
                dlg.WindowState = FormWindowState.Normal;
                dlg.ShowDialog();
            }
            return DialogResult.OK;
        }

        // needed if Host==null
        public DebugTestOnOff() : this(null, 0) { }
        /// <summary>
        /// testtype 0 selects continuous measuring with 14-tick cycles; any other value selects
        /// single short shots with 20-tick cycles.
        /// </summary>
        public DebugTestOnOff(delWriteLine hostwriteline, int testtype)
        {
            _dc = DeviceControlDev.GetInstance();
            _board = ActualBoard.GetBoard;
            TestType = testtype;
            InitializeComponent();
            Counter = 0;
            Host = hostwriteline;
            // The log sits in a log folder on the board disk, which is created if missing; Log
            // appends to the file across runs.
            LogFileDir = FileSystem.BuildPath(_board.PathDisk, "log");
            LogFile = String.Format("LogFileTestOnOff.log");
            LogFileFull = FileSystem.BuildPath(LogFileDir, LogFile);
            FileSystem.CheckAndCreateTransformerFolder(LogFileDir);
            // Both handlers are removed again in OnClosing, using new delegates that compare equal
            // to these.
            _dc.MsgHandler.MessageHandler += new DCMessage.delMessageHandler(MsgHandler_MessageDel);
            _dc.GotResult += new EventHandler<DeviceControl.GotResultEventArgs>(_dc_GotResult);

            CmdButton.SetCmdButtons(pnlCommand, btnGoTest, null, null,
                                     btnSaveUSB, btnQuit);
            lMessages.Font = new Font("Courier New", 8f, FontStyle.Regular);
            tmr.Interval = 1000;
            tmr.Tick += new EventHandler(tmr_Tick);
            tmr.Enabled = true;
            // Setting Run to false puts Status at 99, so the first tick stops any measurement,
            // switches the flash output off and logs Stop before the form settles in the wait
            // state. It also replaces the designer button text with Go.
            Run = false;
            // The button toggles Run: starting sets Status 0, stopping sets 99, and the tick
            // handler acts on the new state within a second.
            btnGoTest.Click += new EventHandler(delegate(object sender, EventArgs e) { Run = !Run; });
            MaxCount = (TestType == 0) ? 14 : 20;

            // Frequencies and voltages rotate independently, and each cycle calls Next once on
            // each. With nine frequencies and five voltages, a pairing repeats only after 45
            // cycles.
            RndFreq = new Random<Peldetix.Library.CTD.Devices.CapoFrequency>(
                Capo25.Freq_10Hz,
                new Peldetix.Library.CTD.Devices.CapoFrequency(20000),       // 20kHz
                Capo25.Freq_25Hz,
                Capo25.Freq_30Hz,
                Capo25.Freq_50Hz,
                Capo25.Freq_60Hz,
                Capo25.Freq_100Hz,
                Capo25.Freq_200Hz,
                Capo25.Freq_400Hz
                );

            // The voltage set depends on the device type: CAPO25 gets 500 V to 2500 V, other
            // devices 2500 V to 12000 V.
            if (_dc.Device.isCAPO25)
                RndVolt = new Random<Capo25.CapoTestVoltage>(
                    Capo25.Ut_500V,
                    Capo25.Ut_1000V,
                    Capo25.Ut_1500V,
                    Capo25.Ut_2000V,
                    Capo25.Ut_2500V
                    );
            else
                RndVolt = new Random<Capo25.CapoTestVoltage>(
                    Capo25.Ut_2500V,
                    Capo25.Ut_5000V,
                    Capo25.Ut_7500V,
                    Capo25.Ut_10000V,
                    Capo25.Ut_12000V
                    );
        }

        #endregion

        #region Statemaschine

        private Random<Peldetix.Library.CTD.Devices.CapoFrequency> RndFreq;
        private Random<Capo25.CapoTestVoltage> RndVolt;

        /// <summary>
        /// Running means any state other than -1, so Run stays true while the stop request 99 waits
        /// for the next tick.
        /// </summary>
        private bool Run
        {
            get { return Status != -1; }
            set { if (value)
                {
                    btnGoTest.Text = "Stop";
                    Status = 0;
                }
                else
                {
                    btnGoTest.Text = "Go";
                    Status = 99;
                }
            }
        }

        /// <summary>
        /// Prefixes the cycle number, e.g. Counter 3 with Start gives "#3 Start"; later ticks
        /// overwrite the text.
        /// </summary>
        private void SendStatus(string Text)
        {
            lblStatus.Text = String.Format("#{0} {1}", Counter, Text);
        }

        /// <summary>
        /// Builds the one-line summary. Capacitance is scaled by 1e12 to pF with three decimals,
        /// followed by voltage, current in mA, frequency, both temperatures through the device's
        /// formatter, and the gain.
        /// </summary>
        private string FmtResult(Peldetix.Library.CTD.DeviceControl.GotResultEventArgs res)
        {
            if (res == null)
                return "";
            return String.Format("{0:F3}pF {1:F0}V {2:F1}mA {3:F0}Hz {4} {5} {6}",
                res.Cxp * 1e12,
                res.Ux, res.Itrms_mA, res.Freq,
                _dc.Device.CapoDevice.FormatTemp.Format(results, "{0}{1}"),
                _dc.Device.CapoDevice.FormatTemp.Format(TempIntern, "{0}{1}"),
                res.Gain);
        }

        /// <summary>
        /// Timer state: -1 idle, 0 header, 1 output on, 2 start measurement, 3 to MaxCount-1
        /// waiting, 80 to 83 finish and log, 99 stop request. After handling a state the tick adds
        /// one, unless the state is negative.
        /// </summary>
        int Status;

        /// <summary>
        /// Internal temperature from the latest OOC data message; it is kept across cycles and
        /// logged even when no result arrived.
        /// </summary>
        float TempIntern;

        /// <summary>
        /// With MaxCount 14 a cycle runs as follows. State 1 switches the output on, state 2 starts
        /// the measurement and states 3 to 13 show progress. At 14 the default branch jumps to 80,
        /// then 81 follows, 82 logs the row and 83 resets to 0, which the final increment turns
        /// into 1.
        /// </summary>
        private void tmr_Tick(object sender, EventArgs e)
        {
            switch (Status)
            {
                case -1:
                    SendStatus("Wait");
                    break;

                // Writes a blank line, a date and version line and the column header, whose nine
                // columns match the rows written in state 82.
                case 0:       // beginn
                    Log("");
                    Log(String.Format("Date; {0};{1}", DateTime.Now.ToString("yyyy.MM.dd;HH:mm:ss"), Config.GetInstance.GetApplicationVersion));
                    Log("N;Un [V];f [Hz];Ux[V];Ix[mA];Cxp[pF];Te[°C];Ti[°C];Gain");
                    break;

                case 1:
                    Counter++;
                    // The flash output switched on here goes off again in states 80/81 or 99.
                    _board.SetFlash(true);
                    SendStatus("Saftety Switch Close");
                    lMessages.Items.Clear();
                    lblResult.Text = "Start";
                    break;

                case 2:
                    Collection<MeasureParameter> mp = new Collection<MeasureParameter>();
                    // Next advances both rotations; state 82 reads the same values back through
                    // Actual for the log row.
                    var volt = RndVolt.Next();
                    var freq = RndFreq.Next();
                    // The rotated voltage is applied; the device control caps it by frequency
                    // (CalcReduction). TestType 0 measures continuously and TestType 1 takes a
                    // single short shot.
                    mp.Add(new MeasureParameter(
                        (TestType == 0)?CapoMeasureMode.ContNormal : CapoMeasureMode.SingleShort ,
                        Capo25.Mode_UST_A_,
                        volt,
                        freq,
                        CapoGainMode.Gain_Nauto ,
                        CapoGainMode.Gain_Xauto,
                        new MeasureParameter.FreeParameter("T", "T")
                    ));
                    _dc.StartMeasurement(mp);
                    // Clearing after the start keeps state 82 from logging an earlier result if
                    // this measurement delivers none.
                    results = null;
                    SendStatus("Start");
                    break;

                // Handles the waiting states. Any state at or above MaxCount is moved to 80, and
                // the increment below makes the next tick run state 81.
                default:
                    if (Status < 0 || Status >= MaxCount)
                        Status = 80;
                    SendStatus(String.Format("Go {0}", Status));
                    // A Cxp of 0 counts as no measurement yet and leaves the result label
                    // unchanged.
                    if (results != null && results.Cxp != 0)
                    {
                        lblResult.Text = FmtResult(results);
                    }
                    break;

                // Reached through the default branch or directly when GotResult reports the last
                // value; both ticks switch the output off.
                case 80:
                case 81:
                    _board.SetFlash(false);
                    SendStatus("STOPP");
                    break;

                case 82:
                    //1;500;20;27;9,2;307,8;24,8;23,5;2
                    StringBuilder row = new StringBuilder();
                    // Device columns are left empty when no result arrived, which keeps all nine
                    // fields aligned with the header.
                    row.AppendFormat("{0};{1};{2};{3};{4};{5};{6};{7};{8}",
                        Counter, RndVolt.Actual(), RndFreq.Actual(),
                        (results != null) ? results.Ux.ToString("F0") : "",
                        (results != null) ? results.Itrms_mA.ToString("F1") : "",
                        (results != null) ? (results.Cxp * 1e12).ToString("F3") : "",
                        (results != null) ? _dc.Device.CapoDevice.FormatTemp.Format(results, "{0}") : "",
                        _dc.Device.CapoDevice.FormatTemp.Format(TempIntern, "{0}"),
                        (results != null) ? results.Gain.ToString() : ""
                        );
                    Log(row.ToString());
                    break;

                // The 0 set here becomes 1 after the increment, so the header from state 0 is
                // written only once per Go.
                case 83:
                    Status = 0;
                    SendStatus("Next");
                    break;

                // Leaves Status at -1, which the increment below skips, so the form waits until Go
                // is pressed again.
                case 99:        // stopp
                    _dc.StopMeasurement();
                    _board.SetFlash(false);
                    Status = -1;
                    Log("Stop");
                    break;
            }
            if (Status >= 0)
                Status++;
        }


        /// <summary>
        /// Set by the constructor; 0 selects continuous measuring, anything else single short
        /// shots.
        /// </summary>
        int TestType;
        /// <summary>
        /// Tick count at which a cycle's waiting phase ends.
        /// </summary>
        int MaxCount;

        /// <summary>
        /// Stores each result for the tick handler. When the device flags the last value, the jump
        /// to 80 ends the cycle early instead of waiting for MaxCount.
        /// </summary>
        private void _dc_GotResult(object sender, DeviceControl.GotResultEventArgs e)
        {
            results = e;
            if (e.MeasFlgs.bLast)
            {
                Status = 80;
            }
        }

        #endregion

        /// <summary>
        /// Detaches the device and timer handlers before closing. It also stops a running
        /// measurement and switches the output off.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            _dc.MsgHandler.MessageHandler -= new DCMessage.delMessageHandler(MsgHandler_MessageDel);
            _dc.GotResult -= new EventHandler<DeviceControl.GotResultEventArgs>(_dc_GotResult);
            tmr.Tick -= new EventHandler(tmr_Tick);
            tmr.Enabled = false;
            if (Run)
            {
                _dc.StopMeasurement();
                _board.SetFlash(false);
            }
            System.Threading.Thread.Sleep(100);
            base.OnClosing(e);
        }

        /// <summary>
        /// Calls from another thread are re-sent through lMessages.Invoke onto the UI thread, and
        /// are dropped once the list box is disposed.
        /// </summary>
        void MsgHandler_MessageDel(DCMessage.Data message)
        {
            if (InvokeRequired)
            {
                if (!lMessages.IsDisposed)
                    lMessages.Invoke(
                        new delMsgHdl(MsgHandler_MessageDel),
                        new object[] { message });
            }
            else
            {

                if (message.ErrorCode == CAPOMessage.DataOOCResults)
                {
                    // The payload is an object array whose first element carries the OOC values;
                    // only the internal temperature is kept.
                    DeviceControl.GotResultEventArgsOOC args = ((object[])message.Obj)[0] as DeviceControl.GotResultEventArgsOOC;
                    TempIntern = args.TempIntOOC;
                }
                // Status messages go to the list box, which is scrolled to the newest line, and
                // also to the List history and the host.
                if (message.Kat == DCMessage.eMessageCat.Status)      // Stateaccess
                {
                    lMessages.Items.Add(message.Message);
                    lMessages.SelectedIndex = lMessages.Items.Count - 1;
                    List.Add(message.Message);
                    if (Host != null)
                        Host.Invoke(message.Message);
                }
                // Data messages show the formatted latest result rather than the message text, but
                // the host still receives the raw text.
                if (message.Kat == DCMessage.eMessageCat.Data)        // Result
                {
                    if (results != null && results.Cxp != 0)
                    lMessages.Items.Add(FmtResult(results));
                    lMessages.SelectedIndex = lMessages.Items.Count - 1;
                    if (Host != null)
                        Host.Invoke(message.Message);
                }
            }
        }
        /// <summary>
        /// Returns the list box lines joined by line breaks, i.e. only the current cycle's
        /// messages, since state 1 clears the list.
        /// </summary>
        public StringBuilder Message
        {
            get
            {
                StringBuilder result = new StringBuilder();
                foreach (string item in lMessages.Items)
                    result.AppendLine(item);
                return result;
            }
        }
        #region Helper

        /// <summary>
        /// Hands out its items in a fixed rotation, one step per Next call.
        /// </summary>
        class Random<T>
        {

            private T[] Arr;
            private Random rnd;
            /// <summary>
            /// Starts at 0 and is advanced before each read, so the first Next returns the second
            /// item; for three items the order is 1, 2, 0, 1, and so on.
            /// </summary>
            private int Index;

            public Random(params T[] arr)
            {
                Arr = arr;
                rnd = new Random();
            }
            public T Next()
            {
                Index = (Index + 1) % Arr.Length;
                return Arr[Index];
            }

            /// <summary>
            /// Returns the item last handed out by Next, or the first item if Next has not been
            /// called.
            /// </summary>
            public T Actual()
            {
                return Arr[Index];
            }
        }

        #endregion

        #region Logfunction

        /// <summary>
        /// Copies the log to the USB key path, overwriting an older copy. Any failure, such as no
        /// key present, is ignored without a message.
        /// </summary>
        void btnSaveUSB_Click(object sender, EventArgs e)
        {
            try
            {
                FileSystem.CheckAndCreateTransformerFolder(_board.PathUSBKey);
                File.Copy(LogFileFull, FileSystem.BuildPath(_board.PathUSBKey, LogFile), true);
            }
            catch
            {
            }

        }
        /// <summary>
        /// Appends one line, which creates the file if needed. A missing file only triggers a
        /// status note before writing goes on, and a write failure is reported in the status line.
        /// </summary>
        private void Log(string Text)
        {
            if (File.Exists(LogFileFull) == false)
            {
                SendStatus("Logfile not found");
            }
            try
            {
                using (StreamWriter outfile = new StreamWriter(LogFileFull, true))
                {
                    outfile.WriteLine(Text);
                }
            }
            catch
            {
                SendStatus("Could not create Log File");
            }
        }
        /// <summary>
        /// Fixed name, so every run appends to the same log file.
        /// </summary>
        string LogFile;
        string LogFileFull;
        string LogFileDir;

        #endregion

        #region Designer
        private System.ComponentModel.IContainer components = null;
        private Button btnQuit;
        private Button btnGoTest;
        private ListBox lMessages;
        private Button btnSaveUSB;
        private Panel pnlCommand;
        private Label lblStatus;
        /// <summary>
        /// Created here instead of in InitializeComponent; the constructor sets its one-second
        /// interval and starts it.
        /// </summary>
        private Timer tmr = new System.Windows.Forms.Timer();
        private Label lblResult;
        /// <summary>
        /// Board handle used for the flash output and for the disk and USB paths.
        /// </summary>
        private IBoard _board;

        #region Prop

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnQuit = new System.Windows.Forms.Button();
            this.btnGoTest = new System.Windows.Forms.Button();
            this.lMessages = new System.Windows.Forms.ListBox();
            this.btnSaveUSB = new System.Windows.Forms.Button();
            this.pnlCommand = new System.Windows.Forms.Panel();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblResult = new System.Windows.Forms.Label();
            this.pnlCommand.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnQuit
            // 
            this.btnQuit.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnQuit.Location = new System.Drawing.Point(256, 3);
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
            // btnSaveUSB
            // 
            this.btnSaveUSB.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnSaveUSB.Location = new System.Drawing.Point(128, 3);
            this.btnSaveUSB.Name = "btnSaveUSB";
            this.btnSaveUSB.Size = new System.Drawing.Size(58, 25);
            this.btnSaveUSB.TabIndex = 2;
            this.btnSaveUSB.Text = "Save USB";
            this.btnSaveUSB.Click += new System.EventHandler(this.btnSaveUSB_Click);
            // 
            // pnlCommand
            // 
            this.pnlCommand.Controls.Add(this.btnSaveUSB);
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
            this.lblStatus.Text = "label1";
            // 
            // lblResult
            // 
            this.lblResult.Location = new System.Drawing.Point(3, 28);
            this.lblResult.Name = "lblResult";
            this.lblResult.Size = new System.Drawing.Size(311, 18);
            this.lblResult.Text = "label1";
            // 
            // DebugTestOnOff
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.ControlBox = false;
            this.Controls.Add(this.lblResult);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.pnlCommand);
            this.Controls.Add(this.lMessages);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.FullScreen = true;
            this.MaximizeBox = false;
            this.Name = "DebugTestOnOff";
            this.Text = "v";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.pnlCommand.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        void btnQuit_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal dialog, after which OnClosing cleans up.
            DialogResult = DialogResult.Cancel;
        }

        #endregion
        #endregion
    }

    public class DebugDIO : Form
    {
        private System.ComponentModel.IContainer components = null;
        private CheckBox cbxRelOut;
        private RadioButton rbtTCIn1;
        private Button btnExit;
        private Timer timer1;
        private Label label1;
        private PictureBox pBxZu;
        private PictureBox pBxOffen;
        private CheckBox chkRelais_Ext2;
        private HScrollBar hScrollBBV3Screen;
        private IBoard _baseBoard;

        #region Prop

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            global::Peldetix.Library.CE.Resources.ComponentResourceManager resources = new global::Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(DebugDIO));
            this.cbxRelOut = new System.Windows.Forms.CheckBox();
            this.rbtTCIn1 = new System.Windows.Forms.RadioButton();
            this.btnExit = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer();
            this.label1 = new System.Windows.Forms.Label();
            this.pBxZu = new System.Windows.Forms.PictureBox();
            this.pBxOffen = new System.Windows.Forms.PictureBox();
            this.chkRelais_Ext2 = new System.Windows.Forms.CheckBox();
            this.hScrollBBV3Screen = new System.Windows.Forms.HScrollBar();
            this.SuspendLayout();
            // 
            // cbxRelOut
            // 
            this.cbxRelOut.Location = new System.Drawing.Point(19, 58);
            this.cbxRelOut.Name = "cbxRelOut";
            this.cbxRelOut.Size = new System.Drawing.Size(139, 22);
            this.cbxRelOut.TabIndex = 0;
            this.cbxRelOut.Text = "Rel Out";
            // 
            // rbtTCIn1
            // 
            this.rbtTCIn1.Enabled = false;
            this.rbtTCIn1.Location = new System.Drawing.Point(19, 177);
            this.rbtTCIn1.Name = "rbtTCIn1";
            this.rbtTCIn1.Size = new System.Drawing.Size(111, 22);
            this.rbtTCIn1.TabIndex = 1;
            this.rbtTCIn1.Text = "TC Input 2";
            this.rbtTCIn1.Visible = false;
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(235, 177);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(66, 22);
            this.btnExit.TabIndex = 5;
            this.btnExit.Text = "Exit";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(19, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(219, 17);
            this.label1.Text = "Backlight";
            // 
            // pBxZu
            // 
            this.pBxZu.Image = ((System.Drawing.Image)(resources.GetObject("pBxZu.Image")));
            this.pBxZu.Location = new System.Drawing.Point(206, 86);
            this.pBxZu.Name = "pBxZu";
            this.pBxZu.Size = new System.Drawing.Size(32, 32);
            // 
            // pBxOffen
            // 
            this.pBxOffen.Image = ((System.Drawing.Image)(resources.GetObject("pBxOffen.Image")));
            this.pBxOffen.Location = new System.Drawing.Point(244, 86);
            this.pBxOffen.Name = "pBxOffen";
            this.pBxOffen.Size = new System.Drawing.Size(32, 32);
            // 
            // chkRelais_Ext2
            // 
            this.chkRelais_Ext2.Location = new System.Drawing.Point(19, 149);
            this.chkRelais_Ext2.Name = "chkRelais_Ext2";
            this.chkRelais_Ext2.Size = new System.Drawing.Size(139, 22);
            this.chkRelais_Ext2.TabIndex = 4;
            this.chkRelais_Ext2.Text = "Rel Ext2 Out";
            this.chkRelais_Ext2.Visible = false;
            // 
            // hScrollBBV3Screen
            // 
            this.hScrollBBV3Screen.LargeChange = 1;
            this.hScrollBBV3Screen.Location = new System.Drawing.Point(110, 24);
            this.hScrollBBV3Screen.Maximum = 3;
            this.hScrollBBV3Screen.Name = "hScrollBBV3Screen";
            this.hScrollBBV3Screen.Size = new System.Drawing.Size(182, 18);
            this.hScrollBBV3Screen.TabIndex = 3;
            // 
            // DebugDIO
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.ControlBox = false;
            this.Controls.Add(this.hScrollBBV3Screen);
            this.Controls.Add(this.chkRelais_Ext2);
            this.Controls.Add(this.pBxOffen);
            this.Controls.Add(this.pBxZu);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.rbtTCIn1);
            this.Controls.Add(this.cbxRelOut);
            this.Name = "DebugDIO";
            this.Text = "DebugDIO";
            this.ResumeLayout(false);

        }
        #endregion

        #region CTOR
        public DebugDIO()
        {
            InitializeComponent();
            _baseBoard = ActualBoard.GetBoard;
            // Both pictures share one location and the tick handler shows exactly one of them, so
            // together they act as a single indicator for Input1.
            pBxZu.Location = pBxOffen.Location;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Form_Close);
            timer1.Tick += new System.EventHandler(this.timer1_Tick);
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // Polled four times a second: outputs follow the controls and the display follows the
            // inputs.
            timer1.Interval = 250;
            timer1.Enabled = true;
            // The scrollbar reaches 0 to 3 (Maximum 3 with LargeChange 1). The start value 2 is
            // applied to the backlight on the first tick.
            hScrollBBV3Screen.Value = 2;
            // All optional indicators are hidden, then only the second-input button is shown
            // again; the pictures reappear on the first tick.
            pBxOffen.Visible = pBxZu.Visible = chkRelais_Ext2.Visible = rbtTCIn1.Visible = false;
            rbtTCIn1.Visible = true;
        }
        #endregion

        /// <summary>
        /// Stops polling, calls SetInterface(true) on the board and detaches the handlers. Any
        /// exception shows a message instead of stopping the close.
        /// </summary>
        private void Form_Close(object sender, EventArgs e)
        {
            try
            {
                timer1.Enabled = false;
                _baseBoard.SetInterface(true);
                this.Closing -= new System.ComponentModel.CancelEventHandler(this.Form_Close);
                timer1.Tick -= new System.EventHandler(this.timer1_Tick);
                this.btnExit.Click -= new System.EventHandler(this.btnExit_Click);
            }
            catch
            {
                Peldetix.Library.CE.Forms.MessageBox1.Show("Can't Dispose Timer");
            }
        }
        private void btnExit_Click(object sender, EventArgs e)
        {
            Close();
        }
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Output and backlight are rewritten on every tick, so they follow the controls within
            // 250 ms.
            _baseBoard.SetFlash(cbxRelOut.Checked);
            // The scrollbar value is cast directly to the backlight enumeration.
            _baseBoard.SetBacklight((global::Peldetix.Library.CE.BaseBoards.BaseBoard.eDIOBacklight)hScrollBBV3Screen.Value);
            // Input2 drives the disabled radio button, and Input1 chooses which picture is
            // visible.
            rbtTCIn1.Checked = _baseBoard.Input2;
            pBxOffen.Visible =  _baseBoard.Input1;
            pBxZu.Visible = !_baseBoard.Input1;
        }
    }
}
