using System;
using System.Drawing;
using System.Windows.Forms;
using Peldetix.Library.CE.Forms;

namespace Peldetix.Firmware.WR50
{
    public partial class Main : ExtendedForm
    {
        #region Designer Managed Code

        /// <summary>
        /// Builds the fixed 320x240 full-screen layout; the command buttons start disabled.
        /// </summary>
        void InitializeComponent()
        {
            this.lblR1Value = new System.Windows.Forms.Label();
            this.btnStart = new System.Windows.Forms.Button();
            this.lblRange = new System.Windows.Forms.Label();
            this.lblMode = new System.Windows.Forms.Label();
            this.lblModeValue = new System.Windows.Forms.Label();
            this.lblRangeValue = new System.Windows.Forms.Label();
            this.lblStatusValue = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.btnStop = new System.Windows.Forms.Button();
            this.lblR2Value = new System.Windows.Forms.Label();
            this.lblR2 = new System.Windows.Forms.Label();
            this.pnlStatus = new System.Windows.Forms.Panel();
            this.lblStatusText = new System.Windows.Forms.Label();
            this.btnStore = new System.Windows.Forms.Button();
            this.tmrControlException = new System.Windows.Forms.Timer();
            this.pnlCurrent = new System.Windows.Forms.Panel();
            this.btnShowResults = new System.Windows.Forms.Button();
            this.btnSetup = new System.Windows.Forms.Button();
            this.pnlR1 = new System.Windows.Forms.Panel();
            this.lblR1Extra = new System.Windows.Forms.Label();
            this.ctlTempCorrR1 = new Peldetix.Firmware.WR50.TempCorrSymbol();
            this.ctlAutoStopSymbol1 = new Peldetix.Firmware.WR50.AutoStopSymbol();
            this.pnlR2 = new System.Windows.Forms.Panel();
            this.lblR2Extra = new System.Windows.Forms.Label();
            this.ctlTempCorrR2 = new Peldetix.Firmware.WR50.TempCorrSymbol();
            this.ctlAutoStopSymbol2 = new Peldetix.Firmware.WR50.AutoStopSymbol();
            this.lblTemperature2 = new System.Windows.Forms.Label();
            this.lblTemperature1 = new System.Windows.Forms.Label();
            this.pnlR1Title = new System.Windows.Forms.Panel();
            this.ctrTapSelect1 = new Peldetix.Firmware.WR50.Controls.ctrTapSelect();
            this.lblMux1 = new System.Windows.Forms.Label();
            this.chkR1Visible = new System.Windows.Forms.CheckBox();
            this.lblR1 = new System.Windows.Forms.Label();
            this.pnlR2Title = new System.Windows.Forms.Panel();
            this.ctrTapSelect2 = new Peldetix.Firmware.WR50.Controls.ctrTapSelect();
            this.lblMux2 = new System.Windows.Forms.Label();
            this.chkR2Visible = new System.Windows.Forms.CheckBox();
            this.pnlSetupTitle = new System.Windows.Forms.Panel();
            this.batterySymbol1 = new Peldetix.Library.CE.Controls.BatterySymbol();
            this.ctrSysTime = new Peldetix.Controls.TimeClock();
            this.lblSetupTitle = new System.Windows.Forms.Label();
            this.pnlSetup = new System.Windows.Forms.Panel();
            this.pnlTempResult = new System.Windows.Forms.Panel();
            this.lblT3Title = new System.Windows.Forms.Label();
            this.lblTemperature3 = new System.Windows.Forms.Label();
            this.lblT2Title = new System.Windows.Forms.Label();
            this.lblT1Title = new System.Windows.Forms.Label();
            this.pnlStatusFrame = new System.Windows.Forms.Panel();
            this.lblTempCorrectionValue = new System.Windows.Forms.Label();
            this.lblTempCorrectionValue2 = new System.Windows.Forms.Label();
            this.pnlTempCorrectionTitle = new System.Windows.Forms.Panel();
            this.lblTempCorrectionTitle = new System.Windows.Forms.Label();
            this.pnlTempCorrection = new System.Windows.Forms.Panel();
            this.pnlCurrentBackground = new System.Windows.Forms.Panel();
            this.ctlCurrentBar1 = new Peldetix.Firmware.TR.CurrentBar();
            this.pnlR3Title = new System.Windows.Forms.Panel();
            this.ctrTapSelect3 = new Peldetix.Firmware.WR50.Controls.ctrTapSelect();
            this.lblMux3 = new System.Windows.Forms.Label();
            this.lblR3 = new System.Windows.Forms.Label();
            this.chkR3Visible = new System.Windows.Forms.CheckBox();
            this.pnlR3 = new System.Windows.Forms.Panel();
            this.lblR3Extra = new System.Windows.Forms.Label();
            this.ctlTempCorrR3 = new Peldetix.Firmware.WR50.TempCorrSymbol();
            this.ctlAutoStopSymbol3 = new Peldetix.Firmware.WR50.AutoStopSymbol();
            this.lblR3Value = new System.Windows.Forms.Label();
            this.btnDemag = new System.Windows.Forms.Button();
            this.btnSetLocal = new System.Windows.Forms.Button();
            this.lblRemoteControl = new System.Windows.Forms.Label();
            this.lblStatusMux = new System.Windows.Forms.Label();
            this.lblStatusRunning = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnPrint = new System.Windows.Forms.Button();
            this.pnlStatus.SuspendLayout();
            this.pnlR1.SuspendLayout();
            this.pnlR2.SuspendLayout();
            this.pnlR1Title.SuspendLayout();
            this.pnlR2Title.SuspendLayout();
            this.pnlSetupTitle.SuspendLayout();
            this.pnlSetup.SuspendLayout();
            this.pnlTempResult.SuspendLayout();
            this.pnlStatusFrame.SuspendLayout();
            this.pnlTempCorrectionTitle.SuspendLayout();
            this.pnlTempCorrection.SuspendLayout();
            this.pnlCurrentBackground.SuspendLayout();
            this.pnlR3Title.SuspendLayout();
            this.pnlR3.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblR1Value
            // 
            this.lblR1Value.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Bold);
            this.lblR1Value.ForeColor = System.Drawing.Color.Black;
            this.lblR1Value.Location = new System.Drawing.Point(0, 13);
            this.lblR1Value.Name = "lblR1Value";
            this.lblR1Value.Size = new System.Drawing.Size(176, 32);
            this.lblR1Value.Text = "0.0000 mO";
            this.lblR1Value.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnStart
            // 
            this.btnStart.Enabled = false;
            this.btnStart.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.btnStart.Location = new System.Drawing.Point(1, 193);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(62, 27);
            this.btnStart.TabIndex = 14;
            this.btnStart.Text = "Start";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // lblRange
            // 
            this.lblRange.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblRange.Location = new System.Drawing.Point(8, 2);
            this.lblRange.Name = "lblRange";
            this.lblRange.Size = new System.Drawing.Size(48, 16);
            this.lblRange.Text = "Range:";
            // 
            // lblMode
            // 
            this.lblMode.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblMode.Location = new System.Drawing.Point(8, 16);
            this.lblMode.Name = "lblMode";
            this.lblMode.Size = new System.Drawing.Size(40, 16);
            this.lblMode.Text = "Mode:";
            // 
            // lblModeValue
            // 
            this.lblModeValue.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblModeValue.Location = new System.Drawing.Point(56, 16);
            this.lblModeValue.Name = "lblModeValue";
            this.lblModeValue.Size = new System.Drawing.Size(72, 16);
            this.lblModeValue.Text = "Continuous";
            // 
            // lblRangeValue
            // 
            this.lblRangeValue.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblRangeValue.Location = new System.Drawing.Point(56, 2);
            this.lblRangeValue.Name = "lblRangeValue";
            this.lblRangeValue.Size = new System.Drawing.Size(48, 16);
            this.lblRangeValue.Text = "0 A";
            // 
            // lblStatusValue
            // 
            this.lblStatusValue.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblStatusValue.Location = new System.Drawing.Point(56, 30);
            this.lblStatusValue.Name = "lblStatusValue";
            this.lblStatusValue.Size = new System.Drawing.Size(64, 16);
            this.lblStatusValue.Text = "Off";
            // 
            // lblStatus
            // 
            this.lblStatus.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblStatus.Location = new System.Drawing.Point(8, 30);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(48, 16);
            this.lblStatus.Text = "Status:";
            // 
            // btnStop
            // 
            this.btnStop.Enabled = false;
            this.btnStop.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.btnStop.Location = new System.Drawing.Point(129, 193);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(62, 27);
            this.btnStop.TabIndex = 13;
            this.btnStop.Text = "Stop";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // lblR2Value
            // 
            this.lblR2Value.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Bold);
            this.lblR2Value.ForeColor = System.Drawing.Color.Black;
            this.lblR2Value.Location = new System.Drawing.Point(0, 13);
            this.lblR2Value.Name = "lblR2Value";
            this.lblR2Value.Size = new System.Drawing.Size(176, 32);
            this.lblR2Value.Text = "---.- O";
            this.lblR2Value.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblR2
            // 
            this.lblR2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblR2.ForeColor = Color.White;
            this.lblR2.Location = new System.Drawing.Point(24, 1);
            this.lblR2.Name = "lblR2";
            this.lblR2.Size = new System.Drawing.Size(104, 14);
            this.lblR2.Text = "R2";
            // 
            // pnlStatus
            // 
            this.pnlStatus.BackColor = System.Drawing.Color.Lime;
            this.pnlStatus.Controls.Add(this.lblStatusText);
            this.pnlStatus.Location = new System.Drawing.Point(1, 1);
            this.pnlStatus.Name = "pnlStatus";
            this.pnlStatus.Size = new System.Drawing.Size(104, 22);
            // 
            // lblStatusText
            // 
            this.lblStatusText.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblStatusText.ForeColor = System.Drawing.Color.White;
            this.lblStatusText.Location = new System.Drawing.Point(-1, 3);
            this.lblStatusText.Name = "lblStatusText";
            this.lblStatusText.Size = new System.Drawing.Size(106, 16);
            this.lblStatusText.Text = "Safe";
            this.lblStatusText.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnStore
            // 
            this.btnStore.Enabled = false;
            this.btnStore.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.btnStore.Location = new System.Drawing.Point(64, 193);
            this.btnStore.Name = "btnStore";
            this.btnStore.Size = new System.Drawing.Size(64, 27);
            this.btnStore.TabIndex = 12;
            this.btnStore.Text = "Store";
            this.btnStore.Click += new System.EventHandler(this.btnStore_Click);
            // 
            // tmrControlException
            // 
            this.tmrControlException.Interval = 200;
            this.tmrControlException.Tick += new System.EventHandler(this.tmrControlException_Tick);
            // 
            // pnlCurrent
            // 
            this.pnlCurrent.BackColor = System.Drawing.Color.Red;
            this.pnlCurrent.Enabled = false;
            this.pnlCurrent.Location = new System.Drawing.Point(3, 0);
            this.pnlCurrent.Name = "pnlCurrent";
            this.pnlCurrent.Size = new System.Drawing.Size(6, 219);
            this.pnlCurrent.Visible = false;
            // 
            // btnShowResults
            // 
            this.btnShowResults.Enabled = false;
            this.btnShowResults.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.btnShowResults.Location = new System.Drawing.Point(260, 193);
            this.btnShowResults.Name = "btnShowResults";
            this.btnShowResults.Size = new System.Drawing.Size(59, 27);
            this.btnShowResults.TabIndex = 10;
            this.btnShowResults.Text = "Results";
            this.btnShowResults.Click += new System.EventHandler(this.btnShowResults_Click);
            // 
            // btnSetup
            // 
            this.btnSetup.Enabled = false;
            this.btnSetup.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.btnSetup.Location = new System.Drawing.Point(201, 193);
            this.btnSetup.Name = "btnSetup";
            this.btnSetup.Size = new System.Drawing.Size(58, 27);
            this.btnSetup.TabIndex = 9;
            this.btnSetup.Text = "Setup";
            this.btnSetup.Click += new System.EventHandler(this.btnSetup_Click);
            // 
            // pnlR1
            // 
            this.pnlR1.BackColor = Color.Yellow;
            this.pnlR1.Controls.Add(this.lblR1Extra);
            this.pnlR1.Controls.Add(this.ctlTempCorrR1);
            this.pnlR1.Controls.Add(this.ctlAutoStopSymbol1);
            this.pnlR1.Controls.Add(this.lblR1Value);
            this.pnlR1.Location = new System.Drawing.Point(1, 16);
            this.pnlR1.Name = "pnlR1";
            this.pnlR1.Size = new System.Drawing.Size(190, 47);
            // 
            // lblR1Extra
            // 
            this.lblR1Extra.Location = new System.Drawing.Point(134, 1);
            this.lblR1Extra.Name = "lblR1Extra";
            this.lblR1Extra.Size = new System.Drawing.Size(57, 19);
            this.lblR1Extra.Text = "T=23.8°";
            // 
            // ctlTempCorrR1
            // 
            this.ctlTempCorrR1.Location = new System.Drawing.Point(172, 4);
            this.ctlTempCorrR1.Name = "ctlTempCorrR1";
            this.ctlTempCorrR1.Size = new System.Drawing.Size(16, 16);
            this.ctlTempCorrR1.TabIndex = 2;
            this.ctlTempCorrR1.Text = "tempCorrSymbol1";
            // 
            // ctlAutoStopSymbol1
            // 
            this.ctlAutoStopSymbol1.Location = new System.Drawing.Point(174, 22);
            this.ctlAutoStopSymbol1.Name = "ctlAutoStopSymbol1";
            this.ctlAutoStopSymbol1.Size = new System.Drawing.Size(13, 13);
            this.ctlAutoStopSymbol1.TabIndex = 1;
            this.ctlAutoStopSymbol1.TabStop = false;
            this.ctlAutoStopSymbol1.Text = "autoStopSymbol1";
            // 
            // pnlR2
            // 
            this.pnlR2.BackColor = Color.Yellow;
            this.pnlR2.Controls.Add(this.lblR2Extra);
            this.pnlR2.Controls.Add(this.ctlTempCorrR2);
            this.pnlR2.Controls.Add(this.ctlAutoStopSymbol2);
            this.pnlR2.Controls.Add(this.lblR2Value);
            this.pnlR2.Location = new System.Drawing.Point(1, 79);
            this.pnlR2.Name = "pnlR2";
            this.pnlR2.Size = new System.Drawing.Size(190, 48);
            // 
            // lblR2Extra
            // 
            this.lblR2Extra.Location = new System.Drawing.Point(134, 1);
            this.lblR2Extra.Name = "lblR2Extra";
            this.lblR2Extra.Size = new System.Drawing.Size(57, 19);
            this.lblR2Extra.Text = "T=23.8°";
            // 
            // ctlTempCorrR2
            // 
            this.ctlTempCorrR2.Location = new System.Drawing.Point(172, 4);
            this.ctlTempCorrR2.Name = "ctlTempCorrR2";
            this.ctlTempCorrR2.Size = new System.Drawing.Size(16, 16);
            this.ctlTempCorrR2.TabIndex = 3;
            this.ctlTempCorrR2.Text = "tempCorrSymbol1";
            // 
            // ctlAutoStopSymbol2
            // 
            this.ctlAutoStopSymbol2.Location = new System.Drawing.Point(174, 22);
            this.ctlAutoStopSymbol2.Name = "ctlAutoStopSymbol2";
            this.ctlAutoStopSymbol2.Size = new System.Drawing.Size(13, 13);
            this.ctlAutoStopSymbol2.TabIndex = 2;
            this.ctlAutoStopSymbol2.TabStop = false;
            this.ctlAutoStopSymbol2.Text = "autoStopSymbol1";
            // 
            // lblTemperature2
            // 
            this.lblTemperature2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblTemperature2.Location = new System.Drawing.Point(56, 15);
            this.lblTemperature2.Name = "lblTemperature2";
            this.lblTemperature2.Size = new System.Drawing.Size(48, 14);
            this.lblTemperature2.Text = "20.5";
            // 
            // lblTemperature1
            // 
            this.lblTemperature1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblTemperature1.Location = new System.Drawing.Point(56, 1);
            this.lblTemperature1.Name = "lblTemperature1";
            this.lblTemperature1.Size = new System.Drawing.Size(48, 14);
            this.lblTemperature1.Text = "20.5";
            // 
            // pnlR1Title
            // 
            this.pnlR1Title.BackColor = System.Drawing.Color.Blue;
            this.pnlR1Title.Controls.Add(this.ctrTapSelect1);
            this.pnlR1Title.Controls.Add(this.lblMux1);
            this.pnlR1Title.Controls.Add(this.chkR1Visible);
            this.pnlR1Title.Controls.Add(this.lblR1);
            this.pnlR1Title.Location = new System.Drawing.Point(1, 1);
            this.pnlR1Title.Name = "pnlR1Title";
            this.pnlR1Title.Size = new System.Drawing.Size(190, 15);
            // 
            // ctrTapSelect1
            // 
            this.ctrTapSelect1.Location = new System.Drawing.Point(68, 0);
            this.ctrTapSelect1.Name = "ctrTapSelect1";
            this.ctrTapSelect1.Size = new System.Drawing.Size(74, 15);
            this.ctrTapSelect1.TabIndex = 3;
            // 
            // lblMux1
            // 
            this.lblMux1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblMux1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblMux1.Location = new System.Drawing.Point(134, 1);
            this.lblMux1.Name = "lblMux1";
            this.lblMux1.Size = new System.Drawing.Size(56, 14);
            this.lblMux1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // chkR1Visible
            // 
            this.chkR1Visible.Checked = true;
            this.chkR1Visible.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkR1Visible.Location = new System.Drawing.Point(0, 0);
            this.chkR1Visible.Name = "chkR1Visible";
            this.chkR1Visible.Size = new System.Drawing.Size(16, 16);
            this.chkR1Visible.TabIndex = 0;
            this.chkR1Visible.CheckStateChanged += new System.EventHandler(this.chkRnVisible_CheckStateChanged);
            // 
            // lblR1
            // 
            this.lblR1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblR1.ForeColor = Color.White;
            this.lblR1.Location = new System.Drawing.Point(24, 1);
            this.lblR1.Name = "lblR1";
            this.lblR1.Size = new System.Drawing.Size(104, 14);
            this.lblR1.Text = "R1";
            // 
            // pnlR2Title
            // 
            this.pnlR2Title.BackColor = System.Drawing.Color.Blue;
            this.pnlR2Title.Controls.Add(this.ctrTapSelect2);
            this.pnlR2Title.Controls.Add(this.lblMux2);
            this.pnlR2Title.Controls.Add(this.chkR2Visible);
            this.pnlR2Title.Controls.Add(this.lblR2);
            this.pnlR2Title.Location = new System.Drawing.Point(1, 64);
            this.pnlR2Title.Name = "pnlR2Title";
            this.pnlR2Title.Size = new System.Drawing.Size(190, 15);
            // 
            // ctrTapSelect2
            // 
            this.ctrTapSelect2.Location = new System.Drawing.Point(68, 0);
            this.ctrTapSelect2.Name = "ctrTapSelect2";
            this.ctrTapSelect2.Size = new System.Drawing.Size(74, 15);
            this.ctrTapSelect2.TabIndex = 3;
            // 
            // lblMux2
            // 
            this.lblMux2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblMux2.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblMux2.Location = new System.Drawing.Point(134, 1);
            this.lblMux2.Name = "lblMux2";
            this.lblMux2.Size = new System.Drawing.Size(56, 14);
            this.lblMux2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // chkR2Visible
            // 
            this.chkR2Visible.Checked = true;
            this.chkR2Visible.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkR2Visible.Location = new System.Drawing.Point(0, 0);
            this.chkR2Visible.Name = "chkR2Visible";
            this.chkR2Visible.Size = new System.Drawing.Size(16, 16);
            this.chkR2Visible.TabIndex = 0;
            this.chkR2Visible.CheckStateChanged += new System.EventHandler(this.chkRnVisible_CheckStateChanged);
            // 
            // pnlSetupTitle
            // 
            this.pnlSetupTitle.BackColor = System.Drawing.Color.Blue;
            this.pnlSetupTitle.Controls.Add(this.batterySymbol1);
            this.pnlSetupTitle.Controls.Add(this.ctrSysTime);
            this.pnlSetupTitle.Controls.Add(this.lblSetupTitle);
            this.pnlSetupTitle.Location = new System.Drawing.Point(201, 1);
            this.pnlSetupTitle.Name = "pnlSetupTitle";
            this.pnlSetupTitle.Size = new System.Drawing.Size(118, 16);
            // 
            // batterySymbol1
            // 
            this.batterySymbol1.Location = new System.Drawing.Point(6, 0);
            this.batterySymbol1.Name = "batterySymbol1";
            this.batterySymbol1.Size = new System.Drawing.Size(45, 16);
            this.batterySymbol1.TabIndex = 2;
            this.batterySymbol1.Text = "batterySymbol1";
            // 
            // ctrSysTime
            // 
            this.ctrSysTime.BackColor = System.Drawing.Color.Blue;
            this.ctrSysTime.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.ctrSysTime.ForeColor = System.Drawing.Color.White;
            this.ctrSysTime.Location = new System.Drawing.Point(62, 1);
            this.ctrSysTime.Name = "ctrSysTime";
            this.ctrSysTime.Size = new System.Drawing.Size(55, 14);
            this.ctrSysTime.TabIndex = 3;
            // 
            // lblSetupTitle
            // 
            this.lblSetupTitle.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblSetupTitle.ForeColor = Color.White;
            this.lblSetupTitle.Location = new System.Drawing.Point(6, 1);
            this.lblSetupTitle.Name = "lblSetupTitle";
            this.lblSetupTitle.Size = new System.Drawing.Size(69, 14);
            this.lblSetupTitle.Text = "Status";
            // 
            // pnlSetup
            // 
            this.pnlSetup.BackColor = System.Drawing.Color.Yellow;
            this.pnlSetup.Controls.Add(this.pnlTempResult);
            this.pnlSetup.Controls.Add(this.pnlStatusFrame);
            this.pnlSetup.Controls.Add(this.lblRange);
            this.pnlSetup.Controls.Add(this.lblMode);
            this.pnlSetup.Controls.Add(this.lblModeValue);
            this.pnlSetup.Controls.Add(this.lblRangeValue);
            this.pnlSetup.Controls.Add(this.lblStatusValue);
            this.pnlSetup.Controls.Add(this.lblStatus);
            this.pnlSetup.Location = new System.Drawing.Point(201, 17);
            this.pnlSetup.Name = "pnlSetup";
            this.pnlSetup.Size = new System.Drawing.Size(118, 122);
            // 
            // pnlTempResult
            // 
            this.pnlTempResult.Controls.Add(this.lblT3Title);
            this.pnlTempResult.Controls.Add(this.lblTemperature3);
            this.pnlTempResult.Controls.Add(this.lblT2Title);
            this.pnlTempResult.Controls.Add(this.lblT1Title);
            this.pnlTempResult.Controls.Add(this.lblTemperature1);
            this.pnlTempResult.Controls.Add(this.lblTemperature2);
            this.pnlTempResult.Location = new System.Drawing.Point(0, 76);
            this.pnlTempResult.Name = "pnlTempResult";
            this.pnlTempResult.Size = new System.Drawing.Size(118, 46);
            // 
            // lblT3Title
            // 
            this.lblT3Title.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblT3Title.Location = new System.Drawing.Point(8, 29);
            this.lblT3Title.Name = "lblT3Title";
            this.lblT3Title.Size = new System.Drawing.Size(32, 14);
            this.lblT3Title.Text = "T3:";
            // 
            // lblTemperature3
            // 
            this.lblTemperature3.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblTemperature3.Location = new System.Drawing.Point(56, 29);
            this.lblTemperature3.Name = "lblTemperature3";
            this.lblTemperature3.Size = new System.Drawing.Size(48, 14);
            this.lblTemperature3.Text = "20.5";
            // 
            // lblT2Title
            // 
            this.lblT2Title.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblT2Title.Location = new System.Drawing.Point(8, 15);
            this.lblT2Title.Name = "lblT2Title";
            this.lblT2Title.Size = new System.Drawing.Size(32, 14);
            this.lblT2Title.Text = "T2:";
            // 
            // lblT1Title
            // 
            this.lblT1Title.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblT1Title.Location = new System.Drawing.Point(8, 1);
            this.lblT1Title.Name = "lblT1Title";
            this.lblT1Title.Size = new System.Drawing.Size(32, 14);
            this.lblT1Title.Text = "T1:";
            // 
            // pnlStatusFrame
            // 
            this.pnlStatusFrame.BackColor = System.Drawing.Color.Black;
            this.pnlStatusFrame.Controls.Add(this.pnlStatus);
            this.pnlStatusFrame.Location = new System.Drawing.Point(8, 50);
            this.pnlStatusFrame.Name = "pnlStatusFrame";
            this.pnlStatusFrame.Size = new System.Drawing.Size(106, 24);
            // 
            // lblTempCorrectionValue
            // 
            this.lblTempCorrectionValue.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblTempCorrectionValue.Location = new System.Drawing.Point(8, 4);
            this.lblTempCorrectionValue.Name = "lblTempCorrectionValue";
            this.lblTempCorrectionValue.Size = new System.Drawing.Size(104, 16);
            this.lblTempCorrectionValue.Text = "Off";
            // 
            // lblTempCorrectionValue2
            // 
            this.lblTempCorrectionValue2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblTempCorrectionValue2.Location = new System.Drawing.Point(8, 18);
            this.lblTempCorrectionValue2.Name = "lblTempCorrectionValue2";
            this.lblTempCorrectionValue2.Size = new System.Drawing.Size(104, 16);
            this.lblTempCorrectionValue2.Text = "Off";
            // 
            // pnlTempCorrectionTitle
            // 
            this.pnlTempCorrectionTitle.BackColor = System.Drawing.Color.Blue;
            this.pnlTempCorrectionTitle.Controls.Add(this.lblTempCorrectionTitle);
            this.pnlTempCorrectionTitle.Location = new System.Drawing.Point(201, 140);
            this.pnlTempCorrectionTitle.Name = "pnlTempCorrectionTitle";
            this.pnlTempCorrectionTitle.Size = new System.Drawing.Size(118, 16);
            // 
            // lblTempCorrectionTitle
            // 
            this.lblTempCorrectionTitle.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblTempCorrectionTitle.ForeColor = Color.White;
            this.lblTempCorrectionTitle.Location = new System.Drawing.Point(6, 1);
            this.lblTempCorrectionTitle.Name = "lblTempCorrectionTitle";
            this.lblTempCorrectionTitle.Size = new System.Drawing.Size(106, 14);
            this.lblTempCorrectionTitle.Text = "Temp. Correction";
            // 
            // pnlTempCorrection
            // 
            this.pnlTempCorrection.BackColor = Color.Yellow;
            this.pnlTempCorrection.Controls.Add(this.lblTempCorrectionValue2);
            this.pnlTempCorrection.Controls.Add(this.lblTempCorrectionValue);
            this.pnlTempCorrection.Location = new System.Drawing.Point(201, 156);
            this.pnlTempCorrection.Name = "pnlTempCorrection";
            this.pnlTempCorrection.Size = new System.Drawing.Size(118, 36);
            // 
            // pnlCurrentBackground
            // 
            this.pnlCurrentBackground.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pnlCurrentBackground.Controls.Add(this.ctlCurrentBar1);
            this.pnlCurrentBackground.Controls.Add(this.pnlCurrent);
            this.pnlCurrentBackground.Location = new System.Drawing.Point(191, 1);
            this.pnlCurrentBackground.Name = "pnlCurrentBackground";
            this.pnlCurrentBackground.Size = new System.Drawing.Size(10, 219);
            // 
            // ctlCurrentBar1
            // 
            this.ctlCurrentBar1.Location = new System.Drawing.Point(0, 0);
            this.ctlCurrentBar1.Name = "ctlCurrentBar1";
            this.ctlCurrentBar1.Size = new System.Drawing.Size(4, 219);
            this.ctlCurrentBar1.TabIndex = 17;
            // 
            // pnlR3Title
            // 
            this.pnlR3Title.BackColor = System.Drawing.Color.Blue;
            this.pnlR3Title.Controls.Add(this.ctrTapSelect3);
            this.pnlR3Title.Controls.Add(this.lblMux3);
            this.pnlR3Title.Controls.Add(this.lblR3);
            this.pnlR3Title.Controls.Add(this.chkR3Visible);
            this.pnlR3Title.Location = new System.Drawing.Point(1, 128);
            this.pnlR3Title.Name = "pnlR3Title";
            this.pnlR3Title.Size = new System.Drawing.Size(190, 15);
            // 
            // ctrTapSelect3
            // 
            this.ctrTapSelect3.Location = new System.Drawing.Point(68, 0);
            this.ctrTapSelect3.Name = "ctrTapSelect3";
            this.ctrTapSelect3.Size = new System.Drawing.Size(74, 15);
            this.ctrTapSelect3.TabIndex = 2;
            // 
            // lblMux3
            // 
            this.lblMux3.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblMux3.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblMux3.Location = new System.Drawing.Point(134, 1);
            this.lblMux3.Name = "lblMux3";
            this.lblMux3.Size = new System.Drawing.Size(56, 14);
            this.lblMux3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblR3
            // 
            this.lblR3.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblR3.ForeColor = Color.White;
            this.lblR3.Location = new System.Drawing.Point(24, 1);
            this.lblR3.Name = "lblR3";
            this.lblR3.Size = new System.Drawing.Size(104, 14);
            this.lblR3.Text = "R3";
            // 
            // chkR3Visible
            // 
            this.chkR3Visible.Checked = true;
            this.chkR3Visible.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkR3Visible.Location = new System.Drawing.Point(0, 0);
            this.chkR3Visible.Name = "chkR3Visible";
            this.chkR3Visible.Size = new System.Drawing.Size(16, 16);
            this.chkR3Visible.TabIndex = 1;
            this.chkR3Visible.CheckStateChanged += new System.EventHandler(this.chkRnVisible_CheckStateChanged);
            // 
            // pnlR3
            // 
            this.pnlR3.BackColor = Color.Yellow;
            this.pnlR3.Controls.Add(this.lblR3Extra);
            this.pnlR3.Controls.Add(this.ctlTempCorrR3);
            this.pnlR3.Controls.Add(this.ctlAutoStopSymbol3);
            this.pnlR3.Controls.Add(this.lblR3Value);
            this.pnlR3.Location = new System.Drawing.Point(1, 144);
            this.pnlR3.Name = "pnlR3";
            this.pnlR3.Size = new System.Drawing.Size(190, 48);
            // 
            // lblR3Extra
            // 
            this.lblR3Extra.Location = new System.Drawing.Point(134, 1);
            this.lblR3Extra.Name = "lblR3Extra";
            this.lblR3Extra.Size = new System.Drawing.Size(57, 19);
            this.lblR3Extra.Text = "T=23.8°";
            // 
            // ctlTempCorrR3
            // 
            this.ctlTempCorrR3.Location = new System.Drawing.Point(172, 4);
            this.ctlTempCorrR3.Name = "ctlTempCorrR3";
            this.ctlTempCorrR3.Size = new System.Drawing.Size(16, 16);
            this.ctlTempCorrR3.TabIndex = 4;
            this.ctlTempCorrR3.Text = "tempCorrSymbol2";
            // 
            // ctlAutoStopSymbol3
            // 
            this.ctlAutoStopSymbol3.Location = new System.Drawing.Point(174, 22);
            this.ctlAutoStopSymbol3.Name = "ctlAutoStopSymbol3";
            this.ctlAutoStopSymbol3.Size = new System.Drawing.Size(13, 13);
            this.ctlAutoStopSymbol3.TabIndex = 3;
            this.ctlAutoStopSymbol3.TabStop = false;
            this.ctlAutoStopSymbol3.Text = "autoStopSymbol1";
            // 
            // lblR3Value
            // 
            this.lblR3Value.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Bold);
            this.lblR3Value.ForeColor = System.Drawing.Color.Black;
            this.lblR3Value.Location = new System.Drawing.Point(0, 13);
            this.lblR3Value.Name = "lblR3Value";
            this.lblR3Value.Size = new System.Drawing.Size(176, 32);
            this.lblR3Value.Text = "---.- O";
            this.lblR3Value.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnDemag
            // 
            this.btnDemag.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.btnDemag.Location = new System.Drawing.Point(138, 185);
            this.btnDemag.Name = "btnDemag";
            this.btnDemag.Size = new System.Drawing.Size(62, 27);
            this.btnDemag.TabIndex = 16;
            this.btnDemag.Text = "Demag";
            this.btnDemag.Click += new System.EventHandler(this.btnDemag_Click);
            // 
            // btnSetLocal
            // 
            this.btnSetLocal.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.btnSetLocal.Location = new System.Drawing.Point(207, 174);
            this.btnSetLocal.Name = "btnSetLocal";
            this.btnSetLocal.Size = new System.Drawing.Size(118, 27);
            this.btnSetLocal.TabIndex = 29;
            this.btnSetLocal.Text = "Set Local";
            this.btnSetLocal.Click += new System.EventHandler(this.btnSetLocal_Click);
            // 
            // lblRemoteControl
            // 
            this.lblRemoteControl.BackColor = System.Drawing.SystemColors.Highlight;
            this.lblRemoteControl.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.lblRemoteControl.ForeColor = System.Drawing.Color.White;
            this.lblRemoteControl.Location = new System.Drawing.Point(7, 205);
            this.lblRemoteControl.Name = "lblRemoteControl";
            this.lblRemoteControl.Size = new System.Drawing.Size(191, 27);
            this.lblRemoteControl.Text = "Remote Control";
            this.lblRemoteControl.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblStatusMux
            // 
            this.lblStatusMux.Location = new System.Drawing.Point(257, 221);
            this.lblStatusMux.Name = "lblStatusMux";
            this.lblStatusMux.Size = new System.Drawing.Size(30, 19);
            this.lblStatusMux.Text = "   ";
            // 
            // lblStatusRunning
            // 
            this.lblStatusRunning.Location = new System.Drawing.Point(290, 221);
            this.lblStatusRunning.Name = "lblStatusRunning";
            this.lblStatusRunning.Size = new System.Drawing.Size(30, 19);
            this.lblStatusRunning.Text = "   ";
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(212, 225);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(28, 14);
            // 
            // btnPrint
            // 
            this.btnPrint.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.btnPrint.Location = new System.Drawing.Point(69, 185);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(64, 27);
            this.btnPrint.TabIndex = 41;
            this.btnPrint.Text = "Print";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // Main
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.Controls.Add(this.lblRemoteControl);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblStatusRunning);
            this.Controls.Add(this.lblStatusMux);
            this.Controls.Add(this.btnSetLocal);
            this.Controls.Add(this.btnDemag);
            this.Controls.Add(this.pnlCurrentBackground);
            this.Controls.Add(this.pnlR3);
            this.Controls.Add(this.pnlR3Title);
            this.Controls.Add(this.pnlTempCorrection);
            this.Controls.Add(this.pnlTempCorrectionTitle);
            this.Controls.Add(this.pnlSetup);
            this.Controls.Add(this.pnlSetupTitle);
            this.Controls.Add(this.pnlR1Title);
            this.Controls.Add(this.pnlR2);
            this.Controls.Add(this.pnlR1);
            this.Controls.Add(this.btnSetup);
            this.Controls.Add(this.btnShowResults);
            this.Controls.Add(this.btnStore);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.pnlR2Title);
            this.FullScreen = true;
            this.Name = "Main";
            this.Text = "WR50 Firmware";
            this.Load += new System.EventHandler(this.Main_Load);
            this.pnlStatus.ResumeLayout(false);
            this.pnlR1.ResumeLayout(false);
            this.pnlR2.ResumeLayout(false);
            this.pnlR1Title.ResumeLayout(false);
            this.pnlR2Title.ResumeLayout(false);
            this.pnlSetupTitle.ResumeLayout(false);
            this.pnlSetup.ResumeLayout(false);
            this.pnlTempResult.ResumeLayout(false);
            this.pnlStatusFrame.ResumeLayout(false);
            this.pnlTempCorrectionTitle.ResumeLayout(false);
            this.pnlTempCorrection.ResumeLayout(false);
            this.pnlCurrentBackground.ResumeLayout(false);
            this.pnlR3Title.ResumeLayout(false);
            this.pnlR3.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
