/*
 * Runs a singleton demagnetisation screen: it lets the user pick a maximum current and a method,
 * hands the run to the shared DeviceControlDemag instance, and turns that controller's step,
 * result and readings into labels and a progress bar. StartDemag sets DeviceControl's status to
 * Demag. From then on the progress is shown by UpdateDemagFormNewData, reached through
 * UpdateResults, which reads the step and result that the controller keeps in _demag.dd. When the
 * run aborts, or its status code ends in 99, that method resets the controller and sets the device
 * status back to Off; under remote control it also reports the end and closes the form.
 * GetInstance and CloseInstance hold the single form in _this, and the last Main passed in is kept
 * in _main.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Peldetix.Firmware.WR50.DevControl;
using static Peldetix.Firmware.WR50.Drivers.Host;
using Peldetix.Firmware.WR50.Measurement;
using Peldetix.Firmware.WR50.ResWR;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Misc;

namespace Peldetix.Firmware.WR50
{
    public class DemagSh: ExtendedForm
    {
        /// <summary>
        /// One entry of the method list: Fast (bFast), or a stepped run that scales down over
        /// NumOfSteps until it reaches EndValue of the start value.
        /// </summary>
        class Demagparameter
        {
            public string Caption;
            public bool bFast=false;
            public int NumOfSteps=0;
            public float EndValue=0;
            public float Decay
            {
                get
                {
                    // Per-step factor f with f^NumOfSteps = EndValue. Coarse: 0.01^(1/6) ≈ 0.464,
                    // shown as about 46%. Medium: 0.005^(1/12) ≈ 0.643. Fine: 0.002^(1/18) ≈
                    // 0.708. SuperFine: 0.002^(1/24) ≈ 0.772.
                    return(float)Math.Pow(EndValue, 1f / NumOfSteps);
                }
            }
            public override string ToString()
            {
                return Caption;
            }
        }
        /// <summary>
        /// Static because only the first GetInstance call stores it, and the static
        /// ShowButtonsStartExit path reads it.
        /// </summary>
        private static Main _main;
        private DevControl.DeviceControl _dc;
        private Config _cfg;
        private DeviceControlDemag _demag;
        /// <summary>
        /// Passes straight through to the controller's flag. StartDemag sets it from the chosen
        /// method, and StatusLine uses it to pick its format.
        /// </summary>
        public bool LangsameMethode
        {
            get
            {
                return _demag.LangsameVersion;
            }
            set
            {
                _demag.LangsameVersion = value;
            }
        }
        /// <summary>
        /// When true, every update writes a readings line to LastCmdHost.
        /// </summary>
        public bool ShowResults;
        /// <summary>
        /// Created with the form; btnExit_Click calls MuxRestore on it before closing.
        /// </summary>
        MuxSave BackupMux;

        private StringBuilder sb = new StringBuilder(40); // string to compose

        /// <summary>
        /// Private, so the form can only be built through GetInstance. The constructor styles the
        /// form from Config, starts the shared controller in automatic mode, and fills the method
        /// list.
        /// </summary>
        private DemagSh(DevControl.DeviceControl dc)
        {
            _dc = dc;
            _cfg = Config.GetInstance;
            InitializeComponent();
            BackColor = _cfg.ColorPanel.Value;
            pnlTitelDemag.BackColor = _cfg.ColorHeader.Value;
            lblTitel.ForeColor = _cfg.ColorHeaderText.Value;
            lblTitel.Text = MainRes2.Demag_lblTitel;
            lblInfo1.Text = string.Empty;
            lblInfo2.Visible = true;
            lblInfo2.Text = string.Empty;
            lblInfo3.Text = string.Empty;
            lblProgress.Text = MainRes2.Demag_lblProgress;
            lblProgress.Visible = false;
            pgbProgress.Visible = false;

            _demag = _demag = DeviceControlDemag.GetInstance();
            _demag.Demag1Start();
            _demag.bAutomatic = true;

            // Puts the remote label and the Set Local button where Start and Exit sit;
            // ShowButtonsStartExit controls whether they are visible.
            lblRemoteControl.Location = btnStart.Location;
            btnSetLocal.Location = btnExit.Location;
            ShowButtonsStartExit(true);

            // Sets the step to idle and clears the result, so the first update shows the idle
            // texts and no stale result.
            _demag.dd.Step = DeviceControlDemag.eSteps.eStepIdle;
            _demag.dd.ResultMsg = DeviceControlDemag.eResult.eResultNo;
            _demag.LangsameVersion = true;

            btnLog.Visible = ServiceCode.boolShowLog;

            BackupMux = new MuxSave();
            btnStart.Text = MainRes.MainForm_btnStart;
            btnStop.Text = MainRes.MainForm_btnStop;
            btnAssistant.Text = MainRes.MainForm_btnHelp;
            btnExit.Text = MainRes.MainForm_btnEnd;
            btnLog.Text = "Log";
            btnSetLocal.Text = MainRes.MainForm_btnSetLocal;
            lblItest.Text = ResWR.MainRes2.Demag_lblImax; // "Imax (0.5..2% Irat)";

            lblItest.Text = "Imax (0.5..2% Irat)";
            lblSpeed.Text="";
            cbxAcc.Items.Clear();
            cbxAcc.Items.Add(new Demagparameter() { Caption = "Fast", bFast = true });
            cbxAcc.Items.Add(new Demagparameter() { Caption = "Coarse", NumOfSteps = 6, EndValue = 0.01F});
            cbxAcc.Items.Add(new Demagparameter() { Caption = "Medium", NumOfSteps = 12, EndValue = 0.005F});
            cbxAcc.Items.Add(new Demagparameter() { Caption = "Fine", NumOfSteps = 18, EndValue = 0.002F });
            cbxAcc.Items.Add(new Demagparameter() { Caption = "SuperFine", NumOfSteps = 24, EndValue = 0.002F });
            // Fast has no step count, so its label gets empty text; the other entries show the
            // step count and the per-step factor, e.g. "6 Steps (46 %)".
            cbxAcc.SelectedIndexChanged += (s, e) =>
                {
                    var i = cbxAcc.SelectedItem as Demagparameter;
                    if(i.bFast)
                        lblSpeed.Text = string.Format("", i.NumOfSteps, i.Decay);
                    else
                        lblSpeed.Text = string.Format("{0} Steps ({1:P0})", i.NumOfSteps, i.Decay);
                };
            // Changing SelectedIndex from -1 to 0 raises the handler above, which sets lblSpeed
            // for Fast.
            cbxAcc.SelectedIndex = 0;
        }

        private static DemagSh _this;

        /// <summary>
        /// Builds the form only when none exists. A later call returns the same form and ignores
        /// its main argument.
        /// </summary>
        public static DemagSh GetInstance(Main main)
        {
            if (_this == null)
            {
                _main = main;
                _this = new DemagSh(DevControl.DeviceControl.GetInstance());
            }
            return _this;
        }

        /// <summary>
        /// Disposes the form, stops the controller and clears _this, so the next GetInstance builds
        /// a fresh form. If _demag is null, only the reference is cleared.
        /// </summary>
        public static void CloseInstance()
        {
            if ((_this != null) && (_this._demag != null))
            {
                _this.Dispose();
                _this._demag.Demag1Stop();
            }
            _this = null;
        }

        /// <summary>
        /// Restores the saved mux state first, then closes and drops the singleton.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            if (BackupMux != null)
            {
                BackupMux.MuxRestore();
            }
            Close();
            CloseInstance();
        }

        private void Demag_Load(object sender, EventArgs e)
        {
            // Read before the list is rebuilt, because Clear and the default SelectedIndex below
            // fire cbxIset_SelectedIndexChanged, which overwrites DemagRangeIndex in Config.
            int storedIndex = _cfg.DemagRangeIndex.Value;
            cbxIset.Items.Clear();
            // Types not listed here leave the list empty, so the range check below also fails and
            // nothing is selected.
            switch (Config.GetInstance.Type)
            {
                case Config.WRTypes.WR14:
                    cbxIset.Items.Add(new ListObj<float>(0.1f, " 0.1 A"));
                    cbxIset.Items.Add(new ListObj<float>(0.2f, " 0.2 A"));
                    cbxIset.Items.Add(new ListObj<float>(0.5f, " 0.5 A"));
                    cbxIset.Items.Add(new ListObj<float>(1, " 1 A"));
                    cbxIset.Items.Add(new ListObj<float>(5, " 5 A"));
                    cbxIset.Items.Add(new ListObj<float>(10, "10 A"));
                    cbxIset.Items.Add(new ListObj<float>(15, "15 A"));
                    cbxIset.SelectedIndex = 4;
                    break;
                case Config.WRTypes.WR50_12:
                    cbxIset.Items.Add(new ListObj<float>(0.2f, " 0.2 A"));
                    cbxIset.Items.Add(new ListObj<float>(0.5f, " 0.5 A"));
                    cbxIset.Items.Add(new ListObj<float>(1, " 1 A"));
                    cbxIset.Items.Add(new ListObj<float>(2, " 2 A"));
                    cbxIset.Items.Add(new ListObj<float>(5, " 5 A"));
                    cbxIset.Items.Add(new ListObj<float>(10, "10 A"));
                    cbxIset.Items.Add(new ListObj<float>(20, "20 A"));
                    cbxIset.Items.Add(new ListObj<float>(50, "50 A"));
                    cbxIset.SelectedIndex = 2;
                    break;
                case Config.WRTypes.WR100:
                    cbxIset.Items.Add(new ListObj<float>(0.2f, " 0.2 A"));
                    cbxIset.Items.Add(new ListObj<float>(0.5f, " 0.5 A"));
                    cbxIset.Items.Add(new ListObj<float>(1, " 1 A"));
                    cbxIset.Items.Add(new ListObj<float>(2, " 2 A"));
                    cbxIset.Items.Add(new ListObj<float>(5, " 5 A"));
                    cbxIset.Items.Add(new ListObj<float>(10, "10 A"));
                    cbxIset.Items.Add(new ListObj<float>(20, "20 A"));
                    cbxIset.Items.Add(new ListObj<float>(50, "50 A"));
                    cbxIset.Items.Add(new ListObj<float>(100, "100 A"));
                    cbxIset.SelectedIndex = 2;
                    break;
            }
            // A saved index applies only if it fits the current list; e.g. index 8 is kept on
            // WR100 (9 items) but dropped on WR14 (7 items).
            if ((storedIndex >= 0) && (storedIndex < cbxIset.Items.Count))
            {
                cbxIset.SelectedIndex = storedIndex;
            }
        }

        /// <summary>
        /// With true the form is idle: start, exit and the settings are enabled and Stop is
        /// disabled; false reverses that. The remote label and Set Local show whenever the mode
        /// isn't Local, and Set Local is enabled only in Remote mode. Nothing is done once the form
        /// is disposed, and any exception is ignored.
        /// </summary>
        void ShowButtonsStartExit(bool f)
        {
            try
            {
                if (!IsDisposed)
                {
                    btnStart.Enabled = f;
                    btnStop.Enabled = !f;
                    btnExit.Enabled = f;
                    cbxIset.Enabled = f;
                    cbxAcc.Enabled = f;
                    btnAssistant.Enabled = f;
                    btnLog.Enabled = f;
                    lblRemoteControl.Visible = btnSetLocal.Visible = !(_main.Remote == Main.RemoteMode.Local);
                    btnSetLocal.Enabled = (_main.Remote == Main.RemoteMode.Remote);
                }
            }
            catch { }
        }

        string StatusLine()
        {
            // Flips the sign of the shown current when the controller reports it inverted; e.g. Ix
            // 1.5 shows as "Iout=-1.500A".
            float Faktor = _demag.dd.IInvers ? -1f : 1f;
            if (LangsameMethode)
                return string.Format("Uout {0:0.0}V   Iout={1:0.000}A", _demag.dd.Ux, Faktor * _demag.dd.Ix);
            else
                return string.Format(_demag.dd.boolPSOn ? MainRes2.Demag_StatusLineOn : MainRes2.Demag_StatusLineOff, _demag.dd.Ux, Faktor * _demag.dd.Ix);
        }

        /// <summary>
        /// Works in three passes: it maps the device status to an abort flag, shows the current
        /// step, and then shows the result text. Last it decides whether the run has ended.
        /// </summary>
        public void UpdateDemagFormNewData()
        {
            bool abort = false;

            if (_this == null) return;

            // Charge or ChangeIset only mark an abort. Off returns the step to idle without an
            // abort. Problem does both and also sets the controller's stop flag.
            switch (_dc.Status)
            {
                case DevControl.DeviceControl.eDeviceStatus.Charge:
                case DevControl.DeviceControl.eDeviceStatus.ChangeIset:
                    abort = true;
                    break;
                case DevControl.DeviceControl.eDeviceStatus.Off:
                    _demag.dd.Step = DeviceControlDemag.eSteps.eStepIdle;
                    break;
                case DevControl.DeviceControl.eDeviceStatus.Problem:
                    _demag.dd.Step = DeviceControlDemag.eSteps.eStepIdle;
                    _demag.bStop = true;
                    abort = true;
                    break;
            }
            if (abort)
            {
                _demag.dd.ResultMsg = DeviceControlDemag.eResult.eResultAbort;
            }

            // The preparation steps show fixed progress values of 20, 40, 60 and 80; the On and
            // Discharge steps use the controller's own Progress instead.
            switch (_demag.dd.Step)
            {
                case DeviceControlDemag.eSteps.eStepIdle:
                    ShowButtonsStartExit(true);
                    lblInfo1.Font = new Font("Tahoma", 10, FontStyle.Regular);
                    lblInfo1.Text = MainRes2.Demag_Info_Idle1;
                    lblInfo2.Text = MainRes2.Demag_Info_Idle2;
                    pgbProgress.Visible = false;
                    lblProgress.Visible = false;
                    lblInfo2.Visible = true;
                    break;
                case DeviceControlDemag.eSteps.eStepAnalyzing:
                    ShowButtonsStartExit(false);
                    lblInfo1.Text = MainRes2.Demag_Info_Analyze1;
                    lblInfo2.Text = StatusLine();
                    pgbProgress.Visible = true;
                    lblProgress.Visible = true;
                    SetProgressBar(20);
                    break;
                case DeviceControlDemag.eSteps.eStepPrepare1:
                    ShowButtonsStartExit(false);
                    lblInfo1.Text = MainRes2.Demag_Info_Prepare1;
                    lblInfo2.Text = StatusLine();
                    pgbProgress.Visible = true;
                    lblProgress.Visible = true;
                    SetProgressBar(40);
                    break;
                case DeviceControlDemag.eSteps.eStepPrepare2:
                    ShowButtonsStartExit(false);
                    lblInfo1.Text = MainRes2.Demag_Info_Prepare2;
                    lblInfo2.Text = StatusLine();
                    pgbProgress.Visible = true;
                    lblProgress.Visible = true;
                    SetProgressBar(60);
                    break;
                case DeviceControlDemag.eSteps.eStepDemag:
                    ShowButtonsStartExit(false);
                    lblInfo1.Text = MainRes2.Demag_Info_Demag1;
                    lblInfo2.Text = StatusLine();
                    pgbProgress.Visible = true;
                    lblProgress.Visible = true;
                    SetProgressBar(80);
                    break;
                case DeviceControlDemag.eSteps.eStepOn:
                case DeviceControlDemag.eSteps.eStepDis:
                    ShowButtonsStartExit(false);
                    if (_demag.dd.Step == DeviceControlDemag.eSteps.eStepOn)
                    {
                        if (_demag.dm3.Relay == DeviceControlDemag.eRelaisCmd.Invers)
                            lblInfo1.Text = "On -";
                        else
                            lblInfo1.Text = "On +";
                    }
                    else
                        lblInfo1.Text = "Discharge";

                    // The idle case sets 10 pt for the longer idle text; the short On/Discharge
                    // text is shown larger.
                    lblInfo1.Font = new Font("Tahoma", 16, FontStyle.Regular);
                    lblInfo2.Text = StatusLine();
                    pgbProgress.Visible = true;
                    lblProgress.Visible = true;

                    SetProgressBar((int)_demag.dd.Progress);
                    break;
            }

            // A result not listed here leaves lblInfo3 unchanged.
            switch (_demag.dd.ResultMsg)
            {
                case DeviceControlDemag.eResult.eResultNo:
                    lblInfo3.Text = MainRes2.Demag_Result_No;
                    break;
                case DeviceControlDemag.eResult.eResultOk:
                    lblInfo3.Text = MainRes2.Demag_Result_Ok;
                    break;
                case DeviceControlDemag.eResult.eResultLowInd:
                    lblInfo3.Text = MainRes2.Demag_Result_Lsmall;
                    break;
                case DeviceControlDemag.eResult.eResultAbort:
                    lblInfo3.Text = MainRes2.Demag_Result_Abort;
                    break;
                case DeviceControlDemag.eResult.eResultTestSetup:
                case DeviceControlDemag.eResult.eResultTestSetupUUCh:
                    lblInfo3.Text = MainRes2.Demag_Result_Setup;
                    break;
            }

            if (ShowResults)
            {
                LastCmdHost.WriteLine(string.Format("*10 Msg,Demag,Ux={0:F3},Ix={1:F3},St={2},N={3}\r\n", _demag.dd.Ux, _demag.dd.Ix, (int)_demag.dd.Step, _demag.dd.Status));
            }

            // Ends the run on an abort or when the status code ends in 99 (99, 199, ...). In that
            // case the controller's state machine is reset and the device status is set to Off.
            if (abort || ((_demag.dd.Status % 100) == 99))
            {
                _demag.ResetSM();
                // In any mode other than the zero value, the numeric result and the shown text are
                // sent to the host, and then the form closes itself.
                if (_main.Remote != 0)
                {
                    LastCmdHost.WriteLine(string.Format("*10 Msg,Demag End,{0},{1}\r\n", (int)_demag.dd.ResultMsg, lblInfo3.Text));
                    Close();
                    CloseInstance();
                }
                _dc.Status = DevControl.DeviceControl.eDeviceStatus.Off;
            }
        }

        /// <summary>
        /// Static entry point so that callers without a reference can refresh the form; it does
        /// nothing while no form exists.
        /// </summary>
        public static void UpdateResults()
        {
            if (_this != null)
            {
                _this.UpdateDemagFormNewData();
            }
        }

        /// <summary>
        /// Blocked in simulation. Otherwise it starts a run with the current from the selected
        /// cbxIset entry.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            if (_cfg.SimulationActive == true)
            {
                MessageBox1.Show("This function is not working in Simulation", "WR Simulator");
                return;
            }
            var I = ((ListObj<float>)cbxIset.SelectedItem).Value;
            StartDemag(I);
        }

        /// <summary>
        /// Fast uses Demag1Config with current and voltage only; the stepped methods use
        /// Demag3Config, which also receives the step count and end value. The voltage limit is 40
        /// V on WR14 and 50 V otherwise. The run begins once the device status is set to Demag.
        /// </summary>
        public void StartDemag(float I)
        {
            var method = cbxAcc.SelectedItem as Demagparameter;
            if (method.bFast)
            {
                float maxU = _cfg.bWR14 ? 40f : 50f;
                LangsameMethode = false;
                _demag.Demag1Config(I, maxU);
            }
            else
            {
                float maxU = _cfg.bWR14 ? 40f : 50f;
                LangsameMethode = true;
                _demag.Demag3Config(I, maxU, method.NumOfSteps, method.EndValue);
            }

            _dc.Status = DevControl.DeviceControl.eDeviceStatus.Demag;
            ShowButtonsStartExit(false);
        }

        /// <summary>
        /// Used to start a run with a given current. The current is added as a new list entry and
        /// selected, which also saves that index to Config; e.g. 20 is shown as "20 A". A Mode
        /// outside the method list keeps the current method.
        /// </summary>
        public void StartDemagApplication(float I, int Mode)
        {
            ListObj<float> item = new ListObj<float>(I, I.ToString("# A"));
            cbxIset.Items.Add(item);
            cbxIset.SelectedIndex = cbxIset.Items.Count - 1;
            if ((Mode >= 0) && (Mode < cbxAcc.Items.Count))
            {
                cbxAcc.SelectedIndex = Mode;
            }
            StartDemag(I);
        }

        /// <summary>
        /// Only sets the controller's flag; nothing here waits for it to be acted on.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            _demag.bNext = true;
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            _demag.bStop = true;
        }

        /// <summary>
        /// Saves on every selection change, including those made by Demag_Load and
        /// StartDemagApplication.
        /// </summary>
        private void cbxIset_SelectedIndexChanged(object sender, EventArgs e)
        {
            _cfg.DemagRangeIndex.Value = cbxIset.SelectedIndex;
            _cfg.Save();
        }

        private void btnSetLocal_Click(object sender, EventArgs e)
        {
            _main.Set2LocalWithMessage();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }

        /// <summary>
        /// Shown modally, so the screen waits until the assistant closes.
        /// </summary>
        private void btnAssistant_Click(object sender, EventArgs e)
        {
            DemagAssistant2 da = new DemagAssistant2();
            da.ShowDialog();
        }

        private void btnLog_Click(object sender, EventArgs e)
        {
            ServiceCode.ExShowDemag();
        }

        private void SetProgressBar(int Prozent)
        {
            SetProgressBar(Prozent, 100);
        }

        /// <summary>
        /// Clamps the value into 0..max before setting it; e.g. with max 100, a value of 120
        /// becomes 100 and -5 becomes 0.
        /// </summary>
        private void SetProgressBar(int x, int max)
        {
            pgbProgress.Maximum = Math.Abs(max);
            pgbProgress.Minimum = 0;
            if (x > max) x = max;
            if (x < pgbProgress.Minimum) x = pgbProgress.Minimum;
            pgbProgress.Value = x;
        }

        #region Windows Forms Designer generated code
        /// <summary>
        /// Disposes the designer container only when it exists, then lets the base form release the
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            btnExit=new Button();
            pnlTitelDemag=new Panel();
            lblTitel=new Label();
            lblInfo1=new Label();
            cbxIset=new ComboBox();
            lblItest=new Label();
            btnStart=new Button();
            btnStop=new Button();
            lblInfo2=new Label();
            pgbProgress=new ProgressBar();
            lblInfo3=new Label();
            lblProgress=new Label();
            btnSetLocal=new Button();
            lblRemoteControl=new Label();
            btnAssistant=new Button();
            btnLog=new Button();
            cbxAcc=new ComboBox();
            lblSpeed=new Label();
            pnlTitelDemag.SuspendLayout();
            SuspendLayout();
            // 
            // btnExit
            // 
            btnExit.Location=new Point(254,203);
            btnExit.Name="btnExit";
            btnExit.Size=new Size(56,23);
            btnExit.TabIndex=0;
            btnExit.Text="End";
            btnExit.Click+=new EventHandler(btnExit_Click);
            // 
            // pnlTitelDemag
            // 
            pnlTitelDemag.BackColor=Color.Blue;
            pnlTitelDemag.Controls.Add(lblTitel);
            pnlTitelDemag.Location=new Point(0,0);
            pnlTitelDemag.Name="pnlTitelDemag";
            pnlTitelDemag.Size=new Size(320,16);
            // 
            // lblTitel
            // 
            lblTitel.Font=new Font("Tahoma",9F,FontStyle.Bold);
            lblTitel.ForeColor=Color.White;
            lblTitel.Location=new Point(6,1);
            lblTitel.Name="lblTitel";
            lblTitel.Size=new Size(314,15);
            lblTitel.Text="label1";
            // 
            // lblInfo1
            // 
            lblInfo1.Font=new Font("Tahoma",16F,FontStyle.Regular);
            lblInfo1.Location=new Point(16,71);
            lblInfo1.Name="lblInfo1";
            lblInfo1.Size=new Size(290,34);
            lblInfo1.Text="lblInfo1";
            // 
            // cbxIset
            // 
            cbxIset.Location=new Point(220,19);
            cbxIset.Name="cbxIset";
            cbxIset.Size=new Size(79,23);
            cbxIset.TabIndex=4;
            cbxIset.SelectedIndexChanged+=new EventHandler(cbxIset_SelectedIndexChanged);
            // 
            // lblItest
            // 
            lblItest.Location=new Point(16,25);
            lblItest.Name="lblItest";
            lblItest.Size=new Size(198,20);
            lblItest.Text="Imax";
            // 
            // btnStart
            // 
            btnStart.Location=new Point(6,203);
            btnStart.Name="btnStart";
            btnStart.Size=new Size(56,23);
            btnStart.TabIndex=6;
            btnStart.Text="Start";
            btnStart.Click+=new EventHandler(btnStart_Click);
            // 
            // btnStop
            // 
            btnStop.Location=new Point(130,203);
            btnStop.Name="btnStop";
            btnStop.Size=new Size(56,23);
            btnStop.TabIndex=15;
            btnStop.Text="Stop";
            btnStop.Click+=new EventHandler(btnStop_Click);
            // 
            // lblInfo2
            // 
            lblInfo2.Location=new Point(16,110);
            lblInfo2.Name="lblInfo2";
            lblInfo2.Size=new Size(290,22);
            lblInfo2.Text="lblInfo2";
            // 
            // pgbProgress
            // 
            pgbProgress.Location=new Point(16,156);
            pgbProgress.Name="pgbProgress";
            pgbProgress.Size=new Size(290,19);
            pgbProgress.Value=33;
            // 
            // lblInfo3
            // 
            lblInfo3.Location=new Point(16,175);
            lblInfo3.Name="lblInfo3";
            lblInfo3.Size=new Size(290,25);
            lblInfo3.Text="lblInfo3";
            // 
            // lblProgress
            // 
            lblProgress.Location=new Point(16,131);
            lblProgress.Name="lblProgress";
            lblProgress.Size=new Size(290,25);
            lblProgress.Text="lblProgress";
            // 
            // btnSetLocal
            // 
            btnSetLocal.Location=new Point(248,215);
            btnSetLocal.Name="btnSetLocal";
            btnSetLocal.Size=new Size(62,23);
            btnSetLocal.TabIndex=20;
            btnSetLocal.Text="Set Local";
            btnSetLocal.Click+=new EventHandler(btnSetLocal_Click);
            // 
            // lblRemoteControl
            // 
            lblRemoteControl.BackColor=SystemColors.Highlight;
            lblRemoteControl.Font=new Font("Tahoma",14F,FontStyle.Bold);
            lblRemoteControl.ForeColor=Color.White;
            lblRemoteControl.Location=new Point(26,215);
            lblRemoteControl.Name="lblRemoteControl";
            lblRemoteControl.Size=new Size(188,23);
            lblRemoteControl.Text="Remote Control";
            lblRemoteControl.TextAlign=ContentAlignment.TopCenter;
            // 
            // btnAssistant
            // 
            btnAssistant.Location=new Point(68,203);
            btnAssistant.Name="btnAssistant";
            btnAssistant.Size=new Size(56,23);
            btnAssistant.TabIndex=29;
            btnAssistant.Text="Help";
            btnAssistant.Click+=new EventHandler(btnAssistant_Click);
            // 
            // btnLog
            // 
            btnLog.Location=new Point(192,203);
            btnLog.Name="btnLog";
            btnLog.Size=new Size(56,23);
            btnLog.TabIndex=39;
            btnLog.Text="Log";
            btnLog.Click+=new EventHandler(btnLog_Click);
            // 
            // cbxAcc
            // 
            cbxAcc.Location=new Point(220,45);
            cbxAcc.Name="cbxAcc";
            cbxAcc.Size=new Size(79,23);
            cbxAcc.TabIndex=48;
            // 
            // lblSpeed
            // 
            lblSpeed.Location=new Point(16,45);
            lblSpeed.Name="lblSpeed";
            lblSpeed.Size=new Size(198,20);
            lblSpeed.Text="Speed";
            // 
            // DemagSh
            // 
            AutoScaleDimensions=new SizeF(96F,96F);
            AutoScaleMode=AutoScaleMode.Dpi;
            BackColor=Color.Yellow;
            ClientSize=new Size(320,240);
            ControlBox=false;
            Controls.Add(lblSpeed);
            Controls.Add(cbxAcc);
            Controls.Add(btnLog);
            Controls.Add(lblRemoteControl);
            Controls.Add(btnSetLocal);
            Controls.Add(lblProgress);
            Controls.Add(lblInfo3);
            Controls.Add(pgbProgress);
            Controls.Add(lblInfo2);
            Controls.Add(btnStop);
            Controls.Add(btnStart);
            Controls.Add(lblItest);
            Controls.Add(cbxIset);
            Controls.Add(lblInfo1);
            Controls.Add(pnlTitelDemag);
            Controls.Add(btnExit);
            Controls.Add(btnAssistant);
            FormBorderStyle=FormBorderStyle.None;
            MaximizeBox=false;
            MinimizeBox=false;
            Name="DemagSh";
            Text="Demag";
            Load+=new EventHandler(Demag_Load);
            pnlTitelDemag.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
        /// <summary>
        /// Dispose above checks this for null before disposing it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Button btnExit;
        private Panel pnlTitelDemag;
        private Label lblTitel;
        private Label lblInfo1;
        private ComboBox cbxIset;
        private Label lblItest;
        private Button btnStart;
        private Button btnStop;
        private Label lblInfo2;
        private ProgressBar pgbProgress;
        private Label lblInfo3;
        private Label lblProgress;
        private Button btnSetLocal;
        private Label lblRemoteControl;
        private Button btnAssistant;
        private Button btnLog;
        private ComboBox cbxAcc;
        private Label lblSpeed;
    }
}
