using System;
using System.Windows.Forms;
using System.Drawing;
using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.ProfilTypes;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.TR;
using Peldetix.Library.TR.Devices;
using static Peldetix.Library.TR.Status;
using static Peldetix.Library.TR.TRMessage;
using Peldetix.Firmware.TR.Res;
using Peldetix.Firmware.TR.Measurement;
using System.IO;
using Peldetix.Firmware.BaseBoards;

namespace Peldetix.Firmware.TR.RelaisSetter
{
    internal class Measure : Peldetix.Library.CE.Forms.ExtendedForm
    {
        private static string FileName = Path.Combine(ActualBoard.GetBoard.PathConfig, "Ratios.cfg");
        Peldetix.DataAdapter.RelaisCombination _RelaisCombi;
        private IDeviceControl _dc;
        private DeviceControlDev _dcDev;
        private Config _config;
        private Main _main;
        bool bTest = false;
        cRelaisSetter _frmRelaisSetter;
        private delegate void delTRMessage(Data d);
        private delegate void delUpdatedStatus(StateEventArgs e);
        private delegate void delGotResult(GotResultEventArgs d);
        GotResultEventArgs LastResults = new GotResultEventArgs();
        Peldetix.Library.TR.sComplexBP GainDiff=new Library.TR.sComplexBP();
        /// <summary>
        /// Each line of the file has the form "index,ratio,angle". The index selects an entry in
        /// NR, so an index outside 0..3 or a malformed line ends reading at that point with a
        /// single message. Entries read before the error are kept. A missing file leaves the
        /// built-in defaults.
        /// </summary>
        private void LoadDefaultRatios()
        {

            try
            {
                StreamReader sr = new StreamReader(FileName);

                while (!sr.EndOfStream)
                {
                    string l = sr.ReadLine();
                    string[] sp = l.Split(',');
                    int idx = Convert.ToInt32(sp[0]);
                    NR[idx].Ratio = Convert.ToSingle(sp[1]);
                    NR[idx].Angle = Convert.ToSingle(sp[2]);
                }
                sr.Close();
                sr.Dispose();
            }
            catch
            {
                MessageBox1.Show("Could not read:"+FileName);
            }
        }
        /// <summary>
        /// Writes one "index,ratio,angle" line per entry in NR, in the format LoadDefaultRatios
        /// reads back.
        /// </summary>
        private void SaveDefaultRatios()
        {
            try
            {
                StreamWriter sr = new StreamWriter(FileName);

                try
                {
                    for (int i = 0; i < NR.Length; i++)
                    {
                        sr.WriteLine(string.Format("{0},{1},{2}", i, NR[i].Ratio, NR[i].Angle));
                    }
                }
                catch
                {

                }
                sr.Close();
                sr.Dispose();
            }
            catch
            {
                MessageBox1.Show("Could not save:"+FileName);
            }
        }
        /// <summary>
        /// These are the built-in nominal ratios, used when the file cannot be read. The combo box
        /// shows each entry's Ratio through ToString.
        /// </summary>
        NomRatio[] NR = new NomRatio[] { 
            new NomRatio(10f,00f), 
            new NomRatio(100f,00f), 
            new NomRatio(1000f,00f), 
            new NomRatio(10000f,00f) };
        string[] GainXCap = new string[] { "1", "8", "64", "512"};
        string[] VoltCap = new string[] { "100V", "40V" ,"10V","1V" };
    
        internal Measure(bool Test,IDeviceControl dc)
        {
            _dc = dc;
            _dcDev = (DeviceControlDev)dc;
            _config = Config.GetInstance;
            _frmRelaisSetter = new cRelaisSetter(_config.Standard);
            _frmRelaisSetter.TestMode = Test;

            _main = Main.GetInstance();
            bTest = Test;

            InitializeComponent();
            // The gain block (4) and the AC offset block (5) are read back from device memory
            // before any correction tab lists them.
            TransferWithEeprom(4, ref _dcDev.boolReadSysInfoSingle, "Could not readback Gain parameters");
            TransferWithEeprom(5, ref _dcDev.boolReadSysInfoSingle, "Could not readback AC parameters");
            tabControl1.SelectedIndexChanged += new EventHandler(tabControl1_SelectedIndexChanged);

            CmdButton.SetCmdButtons(null, new Button[] { btnClose, null, btnRelais2, btnCont},
                new string[] { MainRes.MB_btnCancel, null, "Relais", "Cont" });

            btnStart.Text = MainRes.MB_btnGo;
            btnStop.Text = MainRes.MB_btnStop;
            btnSetRelais.Text = MainRes.MB_BtnSetRelais;
            //Create GUI
            BackColor = _config.ColorBackground.Value;
            lblMeasurement.ForeColor = voltageChanger.ForeColor = _config.ColorHeaderText.Value;
            lblMeasurement.BackColor = voltageChanger.BackColor = pnlMeasurementHeader.BackColor = _config.ColorHeader.Value;
            pnlMeasurementDetails.BackColor = _config.ColorPanel.Value;

            lblSetup.ForeColor = _config.ColorHeaderText.Value;
            lblSetup.BackColor = _config.ColorHeader.Value;
            pnlSetupHeader.BackColor = _config.ColorHeader.Value;
            pnlSetupDetails.BackColor = _config.ColorPanel.Value;
            //initialize Voltage changer
            voltageChanger.SetVoltages(VoltageType.Voltages_1_250.ToArray(), VoltageType.Voltage_40V);

            _dc.GotResult += new GotResultEventHandler(_dc_GotResult);
            _dc.cActState.StateChanged += new StateEventHandler(cActState_StateChanged);
            _dc.MsgHandler.MessageHandler += new TRMessage.delMessageHandler(_dc_MessageDel);
            // Applies the current device state once, so button enabling is right before the first
            // state event arrives.
            StateChanged(new StateEventArgs(_dc.cActState.Major, _dc.cActState.Minor, _dc.cActState.ToString()));
            // A relay setup is only requested when the device is Idle, since StateChanged enables
            // btnSetRelais only in that state.
            if (btnSetRelais.Enabled)
            {
                SetRelais();
            }
            if (bTest)
            {
                LoadDefaultRatios();
                lblHeader.Visible = false;
                pnlTest.Visible = true;
                pnlTest.Location = new Point(0, 0);
                comboBox1.Items.Clear();
                foreach (NomRatio r in NR)
                {
                    comboBox1.Items.Add(r);
                }
                comboBox1.SelectedItem = NR[0];
                lblAcCorr.Text = string.Empty;
                chkFilter.Checked = true;
            }
            else
            {
                pnlTest.Visible = false;
                btnUacOfs.Visible = false;
                btnSetGain.Visible = false;
                btnCont.Visible = false;
                btnRelais2.Visible = false;
                chkFilter.Visible = false;
            }
            btnUacOfs.Enabled = false;
            btnSetGain.Enabled = false;
        }
        /// <summary>
        /// Tab indexes follow the order in tabControl1: 0 AC offset, 1 AC values, 2 gain
        /// correction, 3 gain values, 4 info. The list tabs are refilled whenever they are
        /// selected.
        /// </summary>
        void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            int j = tabControl1.SelectedIndex;
            btnUacOfs.Enabled = j==0;
            btnSetGain.Enabled = j == 2;
            if (j == 1)
            {
                ListBox t = listBox2;
                t.Items.Clear();
                foreach (sParameter.clACOffset uv in _dc.Device.Parameter.ACOffset)
                {
                    t.Items.Add(string.Format("{0} Re={1}uV Im={2}uV", uv.Volt.Bez.PadRight(5), uv.AcOff.Re.ToString("F1").PadLeft(8), uv.AcOff.Im.ToString("F1").PadLeft(8)));
                }
            } 
            if (j == 3)
            {
                ListBox t = listBox1;
                t.Items.Clear();
                foreach (sParameter.clGainKor g in _dc.Device.Parameter.GainKorr)
                {
                    t.Items.Add(string.Format("{0} Re={1} Im={2}°", g.Gain.PadRight(5), g.GainKorr.Abs.ToString("P2").PadLeft(8), g.GainKorr.Phase.ToString("F2").PadLeft(8)));
                }
            }
            if (j == 4)
            {
                ListBox t = listBox3;
                t.Items.Clear();
                t.Items.Add(string.Format("Off: {0}", _dc.Device.Mk3Info.OffsetValues));
                DeviceControlDev.CalibVals cal = DeviceControlDev.CalibVals.Cal[this.voltageChanger.CurrentVoltage.TRMk3Idx];
                t.Items.Add(string.Format("Cal: {0:F6},{1:F2},{2:F3}", cal.Ratio, cal.Itest, cal.Angle));
            }

        }
        private void SetRelais()
        {
            DialogResult res = _frmRelaisSetter.ShowDialog();
            // _RelaisCombi is taken from the dialog on OK, or the first time even on cancel, so it
            // is set once SetRelais has run. btnStart, which depends on it, only gets enabled here
            // and in StateChanged.
            if (res == DialogResult.OK || _RelaisCombi == null)
            {
                _RelaisCombi = _frmRelaisSetter.RelaisCombi;
            }
            lblSetupHVal.Text = clStandard.Get(_config.Standard).GetRelaisConf(_RelaisCombi.Prim);
            lblSetupXVal.Text = clStandard.Get(_config.Standard).GetRelaisConf(_RelaisCombi.Sec);
            lblMeasurement.Text = string.Format("Relais:  {0}:{1}", lblSetupHVal.Text, lblSetupXVal.Text);
            StateChanged(_dc.State);
            btnStart.Enabled = !(_RelaisCombi == null);
            btnSetGain.Visible = ((RelaisCodeHX)_RelaisCombi.Sec).Bez != "000";
        }
        private void StateChanged(StateEventArgs e)
        {
            StateChanged(e.State);
        }
        private void StateChanged(eMajorState e)
        {
            bool s = (e == eMajorState.Idle);
            bool err = (e == eMajorState.Error);
            btnStart.Enabled = s && _main.Licensed;
            btnSetRelais.Enabled = s;
            // Close stays available in the Error state so the screen can still be left.
            btnClose.Enabled = s || err;
            voltageChanger.Enabled = s;
            btnStop.Enabled = !s;
        }
        private void GotResultDel(GotResultEventArgs e)
        {
            IDevice dev = _dc.Device.TRDevice;
            LastResults = e;
            lblAngleVal.Text = dev.FormatAngle(e.Angle);
            lblITestVal.Text = dev.FormatCurrent(e.Itest);
            if (bTest)
            {
                // The number of decimals shrinks as the ratio grows, keeping about five
                // significant digits. Above 8000 the value is shown in k, and from 8e6 in M. For
                // example, 12345.6 is shown as 12.3456k.
                Single TrAbs = Math.Abs(e.TurnRatio);
                if (TrAbs < 80) lblTurnRatioVal.Text = string.Format("{0:F4}", e.TurnRatio);
                else if (TrAbs < 800) lblTurnRatioVal.Text = string.Format("{0:F3}", e.TurnRatio);
                else if (TrAbs < 8000) lblTurnRatioVal.Text = string.Format("{0:F2}", e.TurnRatio);
                else if (TrAbs < 80000) lblTurnRatioVal.Text = string.Format("{0:F4}k", e.TurnRatio * 0.001);
                else if (TrAbs < 800000) lblTurnRatioVal.Text = string.Format("{0:F3}k", e.TurnRatio * 0.001);
                else if (TrAbs < 8E6) lblTurnRatioVal.Text = string.Format("{0:F2}k", e.TurnRatio * 0.001);
                else lblTurnRatioVal.Text = string.Format("{0:F3}M", e.TurnRatio * 0.000001);
                // The unit is picked from the larger of the two parts, so re and im are always
                // shown in the same unit.
                TrAbs = Math.Max(Math.Abs(e.Ux_Re), Math.Abs(e.Ux_Im));
                if (TrAbs < 0.01)
                {
                    this.lblUxre.Text = string.Format("re= {0:F1} uV", e.Ux_Re * 1e6);
                    this.lblUxim.Text = string.Format("im= {0:F1} uV", e.Ux_Im * 1e6);
                }
                else if (TrAbs < 1)
                {
                    this.lblUxre.Text = string.Format("re= {0:F2} mV", e.Ux_Re * 1000.0);
                    this.lblUxim.Text = string.Format("im= {0:F2} mV", e.Ux_Im * 1000.0);
                }
                else
                {
                    this.lblUxre.Text = string.Format("re= {0:F2} V", e.Ux_Re * 1.0);
                    this.lblUxim.Text = string.Format("im= {0:F2} V", e.Ux_Im * 1.0);
                }
                this.lblReso.Text = e.TRReso.ToString("F1");
                try
                {
                    this.btnSetGain.Text = "Gain " + _dc.Device.Parameter.GetGainKorr(e.GainX);
                }
                catch { }
                {
                    NomRatio n = (NomRatio)this.comboBox1.SelectedItem;
                    // Relative gain error against the selected nominal ratio. For example, a
                    // measured 100.5 against a nominal 100 gives 0.005, shown as 0.50 %.
                    GainDiff.Abs = LastResults.TurnRatio / n.Ratio - 1.0F;
                    GainDiff.Phase = LastResults.Angle - n.Angle;
                }
                // Outside 1 % in magnitude or 5° in phase, the difference is treated as a wrong
                // nominal or setup rather than a gain error. The correction is then not offered.
                // btnSetGain_Click repeats the same check.
                if (Math.Abs(GainDiff.Abs) > 0.01f || Math.Abs(GainDiff.Phase) > 5.0f)
                {
                    btnSetGain.Enabled = false;
                    this.lblDiff.Text = "";
                }
                else
                {
                    this.lblDiff.Text = string.Format("Re= {0:P2} Im= {1:F2}°", GainDiff.Abs, GainDiff.Phase);
                    // No gain correction is offered for the Gain1 range.
                    this.btnSetGain.Enabled = LastResults.GainX != eGains.Gain1;
                }
            }
            else
            {
                lblTurnRatioVal.Text = dev.FormatTurnRatio(e.TurnRatio, voltageChanger.CurrentVoltage);
            }
            if (e.LastMeasurement)
            {
                // Once the final result of a run arrives, both correction buttons are enabled,
                // even if the check above had disabled Set Gain.
                btnUacOfs.Enabled = btnSetGain.Enabled = true;;
            }
        }
        private void UpdateTRMessage(Data d)
        {
            lblDebugMessage.Text = d.Message;
        }
        private void btnSetRelais_Click(object sender, EventArgs e)
        {
            SetRelais();
        }
        private void btnRelais2_Click(object sender, EventArgs e)
        {
            SetRelais();
        }
        private void btnStart_Click(object sender, EventArgs e)
        {
            lblDebugMessage.Text = string.Empty;;
            lblAngleVal.Text = "-";
            lblITestVal.Text = "-";
            lblTurnRatioVal.Text = "-";
            _dc.StartPh(voltageChanger.CurrentVoltage, _RelaisCombi, _config.Standard);
            btnUacOfs.Enabled = btnSetGain.Enabled=false;
        }
        private void btnClose_Click(object sender, EventArgs e)
        {

            if (Peldetix.Library.CE.Forms.MessageBox1.Show(
                    "Leaving F-Mode",
                    "Please Confirm",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.No) return;


            //Release Events
            _dc.GotResult -= new GotResultEventHandler(_dc_GotResult);
            _dc.cActState.StateChanged -= new StateEventHandler(cActState_StateChanged);
            _dc.MsgHandler.MessageHandler -= new TRMessage.delMessageHandler(_dc_MessageDel); ;
            if (bTest)
            {
                SaveDefaultRatios();
            }
            Close();
        }
        private void voltageChanger_VoltageChanging(VoltageType Voltage)
        {
            voltageChanger.SetVoltage(Voltage);
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            _dc.Continious=false;
            _dc.Stop();
            btnUacOfs.Enabled = btnSetGain.Enabled = true;
        }
        /// <summary>
        /// The device events can be raised off the UI thread. Work is marshalled with BeginInvoke
        /// before any control is touched.
        /// </summary>
        private void _dc_GotResult(object sender, GotResultEventArgs e)
        {
            BeginInvoke(new delGotResult(GotResultDel), new object[] { e });
        }
        private void cActState_StateChanged(object sender, StateEventArgs e)
        {
            BeginInvoke(new delUpdatedStatus(this.StateChanged), new Object[] { e });
        }

        private void _dc_MessageDel(Data d)
        {
            switch (d.Kat)
            {
                case eMessageCat.Warning:
                case eMessageCat.Info:
                    BeginInvoke(new delTRMessage(UpdateTRMessage), new Object[] { d });
                    break;
            }
        }

        private void Measure_Load(object sender, EventArgs e)
        {

        }

        private void button1_Click(object sender, EventArgs e)
        {
            _dc.Continious =true;
        }

        private void chkFilter_CheckStateChanged(object sender, EventArgs e)
        {
            _dc.ExtraRatioFilter = this.chkFilter.Checked;
        }

        private void chkInvers_CheckStateChanged(object sender, EventArgs e)
        {
            _dc.AvgInversRatio = this.chkInvers.Checked;
        }
        /// <summary>
        /// Requests a device memory block transfer and polls the flag until it reads Finished. It
        /// waits at most 10 polls of 50 ms, about 500 ms, then shows MessageFail. Returns true on
        /// timeout and false on success. The flag is passed by ref and only read here, so the
        /// device side is expected to move it to Finished.
        /// </summary>
        private bool TransferWithEeprom(int n, ref ExecState es, string MessageFail)
        {
            _dcDev.SysInfoNum = n;

            // The request flag is set before polling. A Finished value left over from an earlier
            // transfer therefore cannot end the loop early.
            es = ExecState.StartRqst;
            int t = 0;
            do
            {
                t++;
                System.Threading.Thread.Sleep(50);
                if (t >= 10)
                {
                    MessageBox1.Show(MessageFail, "Error");
                    return true;
                }
            }
            while (es != ExecState.Finished);
            return false;
        }
        private void btnUacOfs_Click(object sender, EventArgs e)
        {
            try
            {
                VoltageType Volt = voltageChanger.CurrentVoltage;
                Peldetix.Library.TR.sComplexRI uA = _dc.Device.Parameter.GetAcOffset(Volt).AcOff;
                // A residual larger than 0.5 mV in either part is refused. Only small offsets are
                // folded into the stored correction, which is kept in microvolts.
                if (Math.Abs(LastResults.Ux_Re) > 0.0005 || Math.Abs(LastResults.Ux_Im) > 0.0005)
                {
                    MessageBox1.Show("AC Ofs to big", "Not Saved");
                    return;
                }
                // The stored offset is in uV and the measured Ux is in V, so the residual is
                // scaled by 1e6 and added. For example, Ux_Re = 0.00012 V adds 120.0 uV.
                uA.Re += LastResults.Ux_Re * 1e6F;
                uA.Im += LastResults.Ux_Im * 1e6F;
                // The corrected value is assigned back, because AcOff may be a value type copied
                // out in the read above.
                _dc.Device.Parameter.GetAcOffset(Volt).AcOff = uA;

                // The order is write block 5, then the save request 99, then a readback of block
                // 5. The logged error flag covers only the write and the save. A readback timeout
                // shows a message but does not mark the log entry.
                bool some_error = TransferWithEeprom(5, ref _dcDev.boolWriteSysInfoSingle, "Could not write AC parameters");
                some_error |= TransferWithEeprom(99, ref _dcDev.boolWriteSysInfoSingle, "Could not save");
                TransferWithEeprom(5, ref _dcDev.boolReadSysInfoSingle, "Could not readback AC parameters");

                lblAcCorr.Text = string.Format("ACtot: {0:F1}uV,{1:F1}uV", uA.Re, uA.Im); ;
                Log.WriteLogFile(
                    some_error ? "Save not ok" : "",
                    string.Format("Date = {0},{1}", DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString()),
                    string.Format("Update ACOffset {0},{1}V : Re={2:F1}uV,Im={3:F1}uV", Volt.TRMk3Idx, Volt.Unom, uA.Re, uA.Im));

                btnUacOfs.Enabled = btnSetGain.Enabled = false;
            }
            catch
            {
                MessageBox1.Show("Fehler beim Setzten der Korrekturwerte");
            }
            // Refreshes the list on the current tab so the newly stored values show. It runs even
            // when saving failed.
            tabControl1_SelectedIndexChanged(this, null);
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            // The dialog edits the NR entries in place. The combo items are then reassigned so the
            // changed ratios are shown, and the previous selection is restored.
            SetupNomRatio f = new SetupNomRatio(NR);
            f.ShowDialog();
            int i = comboBox1.SelectedIndex;
            for (int j = 0; j < NR.Length; j++)
            {
                this.comboBox1.Items[j] = NR[j];
            }
            comboBox1.SelectedIndex = i;
        }

        private void btnSetGain_Click(object sender, EventArgs e)
        {
            eGains g = LastResults.GainX;
            if (Math.Abs(GainDiff.Abs) > 0.01f || Math.Abs(GainDiff.Phase) > 5.0f)
            {
                MessageBox1.Show(  "difference to big","Not Saved");
                return;
            }
            lblDebugMessage.Text = string.Format("Diff: {0:P2},{1:F2} °", GainDiff.Abs, GainDiff.Phase);
            sParameter.clGainKor _GainKorr = _dc.Device.Parameter.GetGainKorr(g);
            // The measured relative and phase error is subtracted from the stored correction for
            // the gain range of the last result. This method uses GainDiff from the latest result,
            // so it relies on a result having been received.
            _GainKorr.GainKorr.Abs -= GainDiff.Abs;
            _GainKorr.GainKorr.Phase -= GainDiff.Phase;
            // Block 4 holds the gain corrections, handled the same way as block 5: write, save
            // with 99, then read back.
            bool some_error = TransferWithEeprom(4, ref _dcDev.boolWriteSysInfoSingle, "Could not write parameters");
            some_error |= TransferWithEeprom(99, ref _dcDev.boolWriteSysInfoSingle, "Could not save");
            TransferWithEeprom(4, ref _dcDev.boolReadSysInfoSingle, "Could not readback parameters");
            Log.WriteLogFile(
                some_error ? "Save not ok" : "",
                string.Format("Date = {0},{1}", DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString()),
                string.Format("Update Gain {0}:Re={1:P2},Im={2:F2}°", _GainKorr.Gain, _GainKorr.GainKorr.Abs, _GainKorr.GainKorr.Phase));
            btnUacOfs.Enabled = btnSetGain.Enabled = false;
            tabControl1_SelectedIndexChanged(this, null);
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void tpgGainCorr_Click(object sender, EventArgs e)
        {

        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblSetupHDes = new System.Windows.Forms.Label();
            this.lblSetupXDes = new System.Windows.Forms.Label();
            this.lblSetupHVal = new System.Windows.Forms.Label();
            this.lblSetupXVal = new System.Windows.Forms.Label();
            this.lblSetup = new System.Windows.Forms.Label();
            this.lblMeasurement = new System.Windows.Forms.Label();
            this.lblTurnRatioDes = new System.Windows.Forms.Label();
            this.lblITestDes = new System.Windows.Forms.Label();
            this.lblAngleDes = new System.Windows.Forms.Label();
            this.lblTurnRatioVal = new System.Windows.Forms.Label();
            this.lblITestVal = new System.Windows.Forms.Label();
            this.lblAngleVal = new System.Windows.Forms.Label();
            this.lblDebugMessage = new System.Windows.Forms.Label();
            this.pnlMeasurementDetails = new System.Windows.Forms.Panel();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnStart = new System.Windows.Forms.Button();
            this.pnlMeasurementHeader = new System.Windows.Forms.Panel();
            this.voltageChanger = new Peldetix.Firmware.TR.Measurement.VoltageChanger();
            this.pnlSetupHeader = new System.Windows.Forms.Panel();
            this.pnlSetupDetails = new System.Windows.Forms.Panel();
            this.btnSetRelais = new System.Windows.Forms.Button();
            this.lblHeader = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.pnlCmdButtons = new System.Windows.Forms.Panel();
            this.chkFilter = new System.Windows.Forms.CheckBox();
            this.btnRelais2 = new System.Windows.Forms.Button();
            this.btnCont = new System.Windows.Forms.Button();
            this.btnSetGain = new System.Windows.Forms.Button();
            this.btnUacOfs = new System.Windows.Forms.Button();
            this.pnlTest = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpgACOfs = new System.Windows.Forms.TabPage();
            this.lblAcCorr = new System.Windows.Forms.Label();
            this.lblUxre = new System.Windows.Forms.Label();
            this.lblUxim = new System.Windows.Forms.Label();
            this.lblux = new System.Windows.Forms.Label();
            this.chkInvers = new System.Windows.Forms.CheckBox();
            this.tpgAcVals = new System.Windows.Forms.TabPage();
            this.listBox2 = new System.Windows.Forms.ListBox();
            this.tpgGainCorr = new System.Windows.Forms.TabPage();
            this.lblDiff = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.btnEdit = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lblReso = new System.Windows.Forms.Label();
            this.tpgGainVals = new System.Windows.Forms.TabPage();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.tpgInfo = new System.Windows.Forms.TabPage();
            this.listBox3 = new System.Windows.Forms.ListBox();
            this.pnlMeasurementDetails.SuspendLayout();
            this.pnlMeasurementHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.voltageChanger)).BeginInit();
            this.pnlSetupHeader.SuspendLayout();
            this.pnlSetupDetails.SuspendLayout();
            this.pnlCmdButtons.SuspendLayout();
            this.pnlTest.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tpgACOfs.SuspendLayout();
            this.tpgAcVals.SuspendLayout();
            this.tpgGainCorr.SuspendLayout();
            this.tpgGainVals.SuspendLayout();
            this.tpgInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSetupHDes
            // 
            this.lblSetupHDes.Location = new System.Drawing.Point(3, 4);
            this.lblSetupHDes.Name = "lblSetupHDes";
            this.lblSetupHDes.Size = new System.Drawing.Size(62, 20);
            this.lblSetupHDes.Text = "Setup H:";
            // 
            // lblSetupXDes
            // 
            this.lblSetupXDes.Location = new System.Drawing.Point(3, 27);
            this.lblSetupXDes.Name = "lblSetupXDes";
            this.lblSetupXDes.Size = new System.Drawing.Size(62, 20);
            this.lblSetupXDes.Text = "Setup X:";
            // 
            // lblSetupHVal
            // 
            this.lblSetupHVal.Location = new System.Drawing.Point(71, 4);
            this.lblSetupHVal.Name = "lblSetupHVal";
            this.lblSetupHVal.Size = new System.Drawing.Size(123, 20);
            this.lblSetupHVal.Text = "XX:XX";
            // 
            // lblSetupXVal
            // 
            this.lblSetupXVal.Location = new System.Drawing.Point(71, 27);
            this.lblSetupXVal.Name = "lblSetupXVal";
            this.lblSetupXVal.Size = new System.Drawing.Size(123, 20);
            this.lblSetupXVal.Text = "XX:XX";
            // 
            // lblSetup
            // 
            this.lblSetup.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblSetup.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblSetup.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblSetup.Location = new System.Drawing.Point(3, 3);
            this.lblSetup.Name = "lblSetup";
            this.lblSetup.Size = new System.Drawing.Size(221, 20);
            this.lblSetup.Text = "Setup";
            // 
            // lblMeasurement
            // 
            this.lblMeasurement.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblMeasurement.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblMeasurement.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblMeasurement.Location = new System.Drawing.Point(3, 3);
            this.lblMeasurement.Name = "lblMeasurement";
            this.lblMeasurement.Size = new System.Drawing.Size(178, 20);
            this.lblMeasurement.Text = "Measurement";
            // 
            // lblTurnRatioDes
            // 
            this.lblTurnRatioDes.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblTurnRatioDes.Location = new System.Drawing.Point(3, 4);
            this.lblTurnRatioDes.Name = "lblTurnRatioDes";
            this.lblTurnRatioDes.Size = new System.Drawing.Size(119, 20);
            this.lblTurnRatioDes.Text = "Turn Ratio";
            this.lblTurnRatioDes.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblITestDes
            // 
            this.lblITestDes.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblITestDes.Location = new System.Drawing.Point(136, 4);
            this.lblITestDes.Name = "lblITestDes";
            this.lblITestDes.Size = new System.Drawing.Size(88, 20);
            this.lblITestDes.Text = "ITest [mA]";
            this.lblITestDes.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblAngleDes
            // 
            this.lblAngleDes.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.lblAngleDes.Location = new System.Drawing.Point(233, 4);
            this.lblAngleDes.Name = "lblAngleDes";
            this.lblAngleDes.Size = new System.Drawing.Size(83, 20);
            this.lblAngleDes.Text = "Angle [°]";
            this.lblAngleDes.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblTurnRatioVal
            // 
            this.lblTurnRatioVal.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lblTurnRatioVal.Location = new System.Drawing.Point(3, 24);
            this.lblTurnRatioVal.Name = "lblTurnRatioVal";
            this.lblTurnRatioVal.Size = new System.Drawing.Size(119, 20);
            this.lblTurnRatioVal.Text = "-";
            this.lblTurnRatioVal.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblITestVal
            // 
            this.lblITestVal.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lblITestVal.Location = new System.Drawing.Point(136, 24);
            this.lblITestVal.Name = "lblITestVal";
            this.lblITestVal.Size = new System.Drawing.Size(88, 20);
            this.lblITestVal.Text = "-";
            this.lblITestVal.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblAngleVal
            // 
            this.lblAngleVal.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.lblAngleVal.Location = new System.Drawing.Point(233, 24);
            this.lblAngleVal.Name = "lblAngleVal";
            this.lblAngleVal.Size = new System.Drawing.Size(83, 20);
            this.lblAngleVal.Text = "-";
            this.lblAngleVal.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblDebugMessage
            // 
            this.lblDebugMessage.Location = new System.Drawing.Point(3, 55);
            this.lblDebugMessage.Name = "lblDebugMessage";
            this.lblDebugMessage.Size = new System.Drawing.Size(163, 20);
            // 
            // pnlMeasurementDetails
            // 
            this.pnlMeasurementDetails.BackColor = System.Drawing.Color.Yellow;
            this.pnlMeasurementDetails.Controls.Add(this.lblITestDes);
            this.pnlMeasurementDetails.Controls.Add(this.lblTurnRatioDes);
            this.pnlMeasurementDetails.Controls.Add(this.lblAngleDes);
            this.pnlMeasurementDetails.Controls.Add(this.lblTurnRatioVal);
            this.pnlMeasurementDetails.Controls.Add(this.lblITestVal);
            this.pnlMeasurementDetails.Controls.Add(this.lblDebugMessage);
            this.pnlMeasurementDetails.Controls.Add(this.btnStop);
            this.pnlMeasurementDetails.Controls.Add(this.btnStart);
            this.pnlMeasurementDetails.Controls.Add(this.lblAngleVal);
            this.pnlMeasurementDetails.Location = new System.Drawing.Point(0, 126);
            this.pnlMeasurementDetails.Name = "pnlMeasurementDetails";
            this.pnlMeasurementDetails.Size = new System.Drawing.Size(323, 83);
            // 
            // btnStop
            // 
            this.btnStop.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnStop.Location = new System.Drawing.Point(166, 51);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(72, 25);
            this.btnStop.TabIndex = 67;
            this.btnStop.Text = "Stop";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnStart
            // 
            this.btnStart.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnStart.Location = new System.Drawing.Point(244, 51);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(72, 25);
            this.btnStart.TabIndex = 66;
            this.btnStart.Text = "Start";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // pnlMeasurementHeader
            // 
            this.pnlMeasurementHeader.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.pnlMeasurementHeader.Controls.Add(this.voltageChanger);
            this.pnlMeasurementHeader.Controls.Add(this.lblMeasurement);
            this.pnlMeasurementHeader.Location = new System.Drawing.Point(0, 101);
            this.pnlMeasurementHeader.Name = "pnlMeasurementHeader";
            this.pnlMeasurementHeader.Size = new System.Drawing.Size(323, 25);
            // 
            // voltageChanger
            // 
            this.voltageChanger.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(105)))), ((int)(((byte)(211)))));
            this.voltageChanger.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.VistaButton;
            this.voltageChanger.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.voltageChanger.GradientColors = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.LightGray, Resco.Controls.OutlookControls.FillDirection.Vertical);
            this.voltageChanger.GradientColorsPressed = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGreen, System.Drawing.Color.LightGreen, Resco.Controls.OutlookControls.FillDirection.Vertical);
            this.voltageChanger.Location = new System.Drawing.Point(244, 0);
            this.voltageChanger.Name = "voltageChanger";
            this.voltageChanger.Selected = false;
            this.voltageChanger.Size = new System.Drawing.Size(65, 25);
            this.voltageChanger.StretchImage = true;
            this.voltageChanger.TabIndex = 38;
            this.voltageChanger.TextDefault = "VistaButton";
            this.voltageChanger.UseDefaultFont = true;
            this.voltageChanger.VistaButtonInflate = new System.Drawing.Size(-2, -2);
            this.voltageChanger.VoltageChanging += new Peldetix.Firmware.TR.Measurement.VoltageChanger.VoltageChangeDelegate(this.voltageChanger_VoltageChanging);
            // 
            // pnlSetupHeader
            // 
            this.pnlSetupHeader.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.pnlSetupHeader.Controls.Add(this.lblSetup);
            this.pnlSetupHeader.Location = new System.Drawing.Point(0, 28);
            this.pnlSetupHeader.Name = "pnlSetupHeader";
            this.pnlSetupHeader.Size = new System.Drawing.Size(323, 25);
            // 
            // pnlSetupDetails
            // 
            this.pnlSetupDetails.BackColor = System.Drawing.Color.Yellow;
            this.pnlSetupDetails.Controls.Add(this.lblSetupHDes);
            this.pnlSetupDetails.Controls.Add(this.lblSetupXDes);
            this.pnlSetupDetails.Controls.Add(this.lblSetupXVal);
            this.pnlSetupDetails.Controls.Add(this.lblSetupHVal);
            this.pnlSetupDetails.Controls.Add(this.btnSetRelais);
            this.pnlSetupDetails.Location = new System.Drawing.Point(0, 53);
            this.pnlSetupDetails.Name = "pnlSetupDetails";
            this.pnlSetupDetails.Size = new System.Drawing.Size(323, 48);
            // 
            // btnSetRelais
            // 
            this.btnSetRelais.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnSetRelais.Location = new System.Drawing.Point(244, 3);
            this.btnSetRelais.Name = "btnSetRelais";
            this.btnSetRelais.Size = new System.Drawing.Size(72, 25);
            this.btnSetRelais.TabIndex = 69;
            this.btnSetRelais.Text = "Set Relais";
            this.btnSetRelais.Click += new System.EventHandler(this.btnSetRelais_Click);
            // 
            // lblHeader
            // 
            this.lblHeader.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.lblHeader.Location = new System.Drawing.Point(3, 5);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(100, 20);
            this.lblHeader.Text = "F Mode";
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnClose.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnClose.Location = new System.Drawing.Point(3, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(72, 23);
            this.btnClose.TabIndex = 68;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // pnlCmdButtons
            // 
            this.pnlCmdButtons.Controls.Add(this.btnClose);
            this.pnlCmdButtons.Controls.Add(this.chkFilter);
            this.pnlCmdButtons.Controls.Add(this.btnRelais2);
            this.pnlCmdButtons.Controls.Add(this.btnCont);
            this.pnlCmdButtons.Location = new System.Drawing.Point(0, 209);
            this.pnlCmdButtons.Name = "pnlCmdButtons";
            this.pnlCmdButtons.Size = new System.Drawing.Size(320, 31);
            // 
            // chkFilter
            // 
            this.chkFilter.Location = new System.Drawing.Point(78, 3);
            this.chkFilter.Name = "chkFilter";
            this.chkFilter.Size = new System.Drawing.Size(82, 25);
            this.chkFilter.TabIndex = 3;
            this.chkFilter.Text = "2. Ord";
            this.chkFilter.CheckStateChanged += new System.EventHandler(this.chkFilter_CheckStateChanged);
            // 
            // btnRelais2
            // 
            this.btnRelais2.Location = new System.Drawing.Point(166, 4);
            this.btnRelais2.Name = "btnRelais2";
            this.btnRelais2.Size = new System.Drawing.Size(72, 24);
            this.btnRelais2.TabIndex = 74;
            this.btnRelais2.Text = "Relais";
            this.btnRelais2.Click += new System.EventHandler(this.btnRelais2_Click);
            // 
            // btnCont
            // 
            this.btnCont.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnCont.Location = new System.Drawing.Point(244, 4);
            this.btnCont.Name = "btnCont";
            this.btnCont.Size = new System.Drawing.Size(71, 23);
            this.btnCont.TabIndex = 69;
            this.btnCont.Text = "Cont";
            this.btnCont.Click += new System.EventHandler(this.button1_Click);
            // 
            // btnSetGain
            // 
            this.btnSetGain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSetGain.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnSetGain.Location = new System.Drawing.Point(233, 40);
            this.btnSetGain.Name = "btnSetGain";
            this.btnSetGain.Size = new System.Drawing.Size(72, 23);
            this.btnSetGain.TabIndex = 70;
            this.btnSetGain.Text = "Set GainX";
            this.btnSetGain.Click += new System.EventHandler(this.btnSetGain_Click);
            // 
            // btnUacOfs
            // 
            this.btnUacOfs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnUacOfs.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnUacOfs.Location = new System.Drawing.Point(233, 49);
            this.btnUacOfs.Name = "btnUacOfs";
            this.btnUacOfs.Size = new System.Drawing.Size(72, 23);
            this.btnUacOfs.TabIndex = 69;
            this.btnUacOfs.Text = "Set UacOfs";
            this.btnUacOfs.Click += new System.EventHandler(this.btnUacOfs_Click);
            // 
            // pnlTest
            // 
            this.pnlTest.BackColor = System.Drawing.Color.LightSkyBlue;
            this.pnlTest.Controls.Add(this.tabControl1);
            this.pnlTest.Location = new System.Drawing.Point(0, 0);
            this.pnlTest.Name = "pnlTest";
            this.pnlTest.Size = new System.Drawing.Size(320, 98);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tpgACOfs);
            this.tabControl1.Controls.Add(this.tpgAcVals);
            this.tabControl1.Controls.Add(this.tpgGainCorr);
            this.tabControl1.Controls.Add(this.tpgGainVals);
            this.tabControl1.Controls.Add(this.tpgInfo);
            this.tabControl1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(323, 101);
            this.tabControl1.TabIndex = 85;
            // 
            // tpgACOfs
            // 
            this.tpgACOfs.Controls.Add(this.lblAcCorr);
            this.tpgACOfs.Controls.Add(this.lblUxre);
            this.tpgACOfs.Controls.Add(this.btnUacOfs);
            this.tpgACOfs.Controls.Add(this.lblUxim);
            this.tpgACOfs.Controls.Add(this.lblux);
            this.tpgACOfs.Controls.Add(this.chkInvers);
            this.tpgACOfs.Location = new System.Drawing.Point(4, 22);
            this.tpgACOfs.Name = "tpgACOfs";
            this.tpgACOfs.Size = new System.Drawing.Size(315, 75);
            this.tpgACOfs.Text = "AC-Offset";
            // 
            // lblAcCorr
            // 
            this.lblAcCorr.Location = new System.Drawing.Point(67, 55);
            this.lblAcCorr.Name = "lblAcCorr";
            this.lblAcCorr.Size = new System.Drawing.Size(160, 15);
            this.lblAcCorr.Text = "lblAcCorr";
            this.lblAcCorr.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblUxre
            // 
            this.lblUxre.Location = new System.Drawing.Point(41, 4);
            this.lblUxre.Name = "lblUxre";
            this.lblUxre.Size = new System.Drawing.Size(136, 17);
            this.lblUxre.Text = "re =";
            // 
            // lblUxim
            // 
            this.lblUxim.Location = new System.Drawing.Point(41, 21);
            this.lblUxim.Name = "lblUxim";
            this.lblUxim.Size = new System.Drawing.Size(136, 17);
            this.lblUxim.Text = "im =";
            // 
            // lblux
            // 
            this.lblux.Location = new System.Drawing.Point(12, 4);
            this.lblux.Name = "lblux";
            this.lblux.Size = new System.Drawing.Size(23, 16);
            this.lblux.Text = "Ux avg";
            // 
            // chkInvers
            // 
            this.chkInvers.Location = new System.Drawing.Point(233, 3);
            this.chkInvers.Name = "chkInvers";
            this.chkInvers.Size = new System.Drawing.Size(57, 25);
            this.chkInvers.TabIndex = 7;
            this.chkInvers.Text = "1/x";
            this.chkInvers.CheckStateChanged += new System.EventHandler(this.chkInvers_CheckStateChanged);
            // 
            // tpgAcVals
            // 
            this.tpgAcVals.Controls.Add(this.listBox2);
            this.tpgAcVals.Location = new System.Drawing.Point(4, 22);
            this.tpgAcVals.Name = "tpgAcVals";
            this.tpgAcVals.Size = new System.Drawing.Size(315, 75);
            this.tpgAcVals.Text = "AC-Vals";
            // 
            // listBox2
            // 
            this.listBox2.Font = new System.Drawing.Font("Courier New", 8F, System.Drawing.FontStyle.Regular);
            this.listBox2.Location = new System.Drawing.Point(2, 1);
            this.listBox2.Name = "listBox2";
            this.listBox2.Size = new System.Drawing.Size(310, 74);
            this.listBox2.TabIndex = 1;
            // 
            // tpgGainCorr
            // 
            this.tpgGainCorr.Controls.Add(this.btnSetGain);
            this.tpgGainCorr.Controls.Add(this.lblDiff);
            this.tpgGainCorr.Controls.Add(this.comboBox1);
            this.tpgGainCorr.Controls.Add(this.btnEdit);
            this.tpgGainCorr.Controls.Add(this.label1);
            this.tpgGainCorr.Controls.Add(this.lblReso);
            this.tpgGainCorr.Location = new System.Drawing.Point(4, 22);
            this.tpgGainCorr.Name = "tpgGainCorr";
            this.tpgGainCorr.Size = new System.Drawing.Size(315, 75);
            this.tpgGainCorr.Text = "Gain Korr";
            this.tpgGainCorr.Click += new System.EventHandler(this.tpgGainCorr_Click);
            // 
            // lblDiff
            // 
            this.lblDiff.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblDiff.Location = new System.Drawing.Point(7, 45);
            this.lblDiff.Name = "lblDiff";
            this.lblDiff.Size = new System.Drawing.Size(179, 11);
            this.lblDiff.Text = "lblDiff";
            // 
            // comboBox1
            // 
            this.comboBox1.Location = new System.Drawing.Point(68, 10);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(122, 23);
            this.comboBox1.TabIndex = 75;
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new System.Drawing.Point(233, 14);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(72, 20);
            this.btnEdit.TabIndex = 77;
            this.btnEdit.Text = "Edit";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(7, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(50, 19);
            this.label1.Text = "Nom:";
            // 
            // lblReso
            // 
            this.lblReso.Location = new System.Drawing.Point(192, 42);
            this.lblReso.Name = "lblReso";
            this.lblReso.Size = new System.Drawing.Size(28, 17);
            this.lblReso.Text = "3.4";
            // 
            // tpgGainVals
            // 
            this.tpgGainVals.Controls.Add(this.listBox1);
            this.tpgGainVals.Location = new System.Drawing.Point(4, 22);
            this.tpgGainVals.Name = "tpgGainVals";
            this.tpgGainVals.Size = new System.Drawing.Size(315, 75);
            this.tpgGainVals.Text = "GainVals";
            // 
            // listBox1
            // 
            this.listBox1.Font = new System.Drawing.Font("Courier New", 8F, System.Drawing.FontStyle.Regular);
            this.listBox1.Location = new System.Drawing.Point(7, 4);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(303, 62);
            this.listBox1.TabIndex = 0;
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // tpgInfo
            // 
            this.tpgInfo.Controls.Add(this.listBox3);
            this.tpgInfo.Location = new System.Drawing.Point(4, 22);
            this.tpgInfo.Name = "tpgInfo";
            this.tpgInfo.Size = new System.Drawing.Size(315, 75);
            this.tpgInfo.Text = "Info";
            // 
            // listBox3
            // 
            this.listBox3.Font = new System.Drawing.Font("Courier New", 8F, System.Drawing.FontStyle.Regular);
            this.listBox3.Location = new System.Drawing.Point(6, 6);
            this.listBox3.Name = "listBox3";
            this.listBox3.Size = new System.Drawing.Size(303, 62);
            this.listBox3.TabIndex = 1;
            // 
            // Measure
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Yellow;
            this.ClientSize = new System.Drawing.Size(323, 240);
            this.ControlBox = false;
            this.Controls.Add(this.pnlTest);
            this.Controls.Add(this.pnlCmdButtons);
            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.pnlSetupDetails);
            this.Controls.Add(this.pnlSetupHeader);
            this.Controls.Add(this.pnlMeasurementHeader);
            this.Controls.Add(this.pnlMeasurementDetails);
            this.FullScreen = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Measure";
            this.Text = "F Mode";
            this.Load += new System.EventHandler(this.Measure_Load);
            this.pnlMeasurementDetails.ResumeLayout(false);
            this.pnlMeasurementHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.voltageChanger)).EndInit();
            this.pnlSetupHeader.ResumeLayout(false);
            this.pnlSetupDetails.ResumeLayout(false);
            this.pnlCmdButtons.ResumeLayout(false);
            this.pnlTest.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tpgACOfs.ResumeLayout(false);
            this.tpgAcVals.ResumeLayout(false);
            this.tpgGainCorr.ResumeLayout(false);
            this.tpgGainVals.ResumeLayout(false);
            this.tpgInfo.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label lblSetupHDes;
        private System.Windows.Forms.Label lblSetupXDes;
        private System.Windows.Forms.Label lblSetupHVal;
        private System.Windows.Forms.Label lblSetupXVal;
        private System.Windows.Forms.Label lblSetup;
        private System.Windows.Forms.Label lblMeasurement;
        private System.Windows.Forms.Label lblTurnRatioDes;
        private System.Windows.Forms.Label lblITestDes;
        private System.Windows.Forms.Label lblAngleDes;
        private System.Windows.Forms.Label lblTurnRatioVal;
        private System.Windows.Forms.Label lblITestVal;
        private System.Windows.Forms.Label lblAngleVal;
        private Peldetix.Firmware.TR.Measurement.VoltageChanger voltageChanger;
        private System.Windows.Forms.Label lblDebugMessage;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnSetRelais;
        private System.Windows.Forms.Panel pnlMeasurementDetails;
        private System.Windows.Forms.Panel pnlMeasurementHeader;
        private System.Windows.Forms.Panel pnlSetupHeader;
        private System.Windows.Forms.Panel pnlSetupDetails;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.Panel pnlCmdButtons;
        private System.Windows.Forms.Panel pnlTest;
        private System.Windows.Forms.CheckBox chkFilter;
        private System.Windows.Forms.Label lblUxim;
        private System.Windows.Forms.Label lblUxre;
        private System.Windows.Forms.Label lblux;
        private System.Windows.Forms.Button btnCont;
        private System.Windows.Forms.Label lblReso;
        private System.Windows.Forms.CheckBox chkInvers;
        private System.Windows.Forms.Button btnUacOfs;
        private System.Windows.Forms.Button btnRelais2;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Button btnSetGain;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tpgACOfs;
        private System.Windows.Forms.TabPage tpgGainCorr;
        private System.Windows.Forms.Label lblDiff;
        private System.Windows.Forms.TabPage tpgAcVals;
        private System.Windows.Forms.TabPage tpgGainVals;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.ListBox listBox2;
        private System.Windows.Forms.Label lblAcCorr;
        private System.Windows.Forms.TabPage tpgInfo;
        private System.Windows.Forms.ListBox listBox3;
    }
#if NOMRATIO_OLD // ältere Kopie; gebaut wird RelaisSetter/NomRatio.cs
    /// <summary>
    /// A nominal ratio and phase angle that measured results are compared against when correcting
    /// gain.
    /// </summary>
    class NomRatio
    {
        public float Ratio, Angle;
        public NomRatio(float ratio,float angle)
        {
            Ratio = ratio;
            Angle = angle;
        }
        public override string ToString()
        {
            return Ratio.ToString();
        }
    }
#endif

}
