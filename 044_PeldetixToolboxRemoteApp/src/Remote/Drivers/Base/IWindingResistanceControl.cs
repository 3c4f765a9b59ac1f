/*
 * A base Windows Forms user control for winding resistance measurement. It shows setup tabs for
 * windings and terminal captions, measurement mode, current range and temperature correction. It
 * also holds live value panels for up to three channels, three tap changers, a demagnetizing panel
 * and a grid of stored results. SelectMeasurement(row, transformer) is the entry point: it stores
 * the header row and the Transformer, binds the setup editors to header columns, applies the
 * stored mode, fills the winding lists and tap changers, and filters the grid to that header's
 * results. EnableMeasure, SelectMode and the setting properties dereference Transformer and
 * CurrentMeasurement, so they need that call first. Most button handlers are empty virtual methods
 * that a subclass overrides.
 */
#pragma warning disable 1591

using System;
using System.Drawing;

namespace Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base
{
    /// <summary>
    /// Hands itself out through GetControl and Control, and always reports the WindingResistance
    /// device type. Every setup value a subclass needs is read through the protected properties
    /// below rather than from the editors directly.
    /// </summary>
    public class IWindingResistanceControl : System.Windows.Forms.UserControl, IControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not when called from
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.label3 = new System.Windows.Forms.Label();
            this.btnStart = new DevExpress.XtraEditors.SimpleButton();
            this.btnDemag = new DevExpress.XtraEditors.SimpleButton();
            this.btnStore = new DevExpress.XtraEditors.SimpleButton();
            this.btnStop = new DevExpress.XtraEditors.SimpleButton();
            this.tabSetup = new DevExpress.XtraTab.XtraTabControl();
            this.tpgGeneral = new DevExpress.XtraTab.XtraTabPage();
            this.lblR1 = new System.Windows.Forms.Label();
            this.lblR2 = new System.Windows.Forms.Label();
            this.cBCaptionR3 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cBCaptionR2 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cBCaptionR1 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cBWindingR3 = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.cBWindingR2 = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.cBWindingR1 = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.lblR3 = new System.Windows.Forms.Label();
            this.lblAlternativeCaptions = new System.Windows.Forms.Label();
            this.tpgMode1 = new DevExpress.XtraTab.XtraTabPage();
            this.pnlQuality = new DevExpress.XtraEditors.PanelControl();
            this.cmbAutoStopR = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.cmbAutoStopT = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.btnModeInterval = new System.Windows.Forms.Button();
            this.btnModeContinuous = new System.Windows.Forms.Button();
            this.btnModeSingle = new System.Windows.Forms.Button();
            this.pnlSettingsInterval = new DevExpress.XtraEditors.PanelControl();
            this.cmbModeIntervalTime = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.txtModeIntervalCount = new DevExpress.XtraEditors.TextEdit();
            this.chkFixIntervalTime = new DevExpress.XtraEditors.CheckEdit();
            this.lblModeIntervalTime = new System.Windows.Forms.Label();
            this.lblModeIntervalCount = new System.Windows.Forms.Label();
            this.chkAutoStopAct = new DevExpress.XtraEditors.CheckEdit();
            this.lblAutoStop = new System.Windows.Forms.Label();
            this.tpgRange1 = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.txtRangeValue = new DevExpress.XtraEditors.TextEdit();
            this.btnSetRange = new DevExpress.XtraEditors.SimpleButton();
            this.label4 = new System.Windows.Forms.Label();
            this.tpgTempCorrection1 = new DevExpress.XtraTab.XtraTabPage();
            this.lblReference = new System.Windows.Forms.Label();
            this.chkTExt = new DevExpress.XtraEditors.CheckEdit();
            this.lblChannels = new System.Windows.Forms.Label();
            this.chkTempCorrectionActivated = new DevExpress.XtraEditors.CheckEdit();
            this.chkT3 = new DevExpress.XtraEditors.CheckEdit();
            this.txtTempExt = new DevExpress.XtraEditors.TextEdit();
            this.label1 = new System.Windows.Forms.Label();
            this.chkT1 = new DevExpress.XtraEditors.CheckEdit();
            this.chkT2 = new DevExpress.XtraEditors.CheckEdit();
            this.lblReferenceC = new System.Windows.Forms.Label();
            this.pnlRemote = new DevExpress.XtraEditors.PanelControl();
            this.pBCurrent = new DevExpress.XtraEditors.ProgressBarControl();
            this.pnlR3Title = new System.Windows.Forms.Panel();
            this.ch3Enable = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.pnlSetup = new System.Windows.Forms.Panel();
            this.pnlStatusFrame = new System.Windows.Forms.Panel();
            this.pnlStatus = new System.Windows.Forms.Panel();
            this.lblStatusText = new System.Windows.Forms.Label();
            this.lblT3Title = new System.Windows.Forms.Label();
            this.lblT2Title = new System.Windows.Forms.Label();
            this.lblT1Title = new System.Windows.Forms.Label();
            this.lblRange = new System.Windows.Forms.Label();
            this.lblRangeValue = new System.Windows.Forms.Label();
            this.lblStatusValue = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblTemperature1 = new System.Windows.Forms.Label();
            this.lblTemperature2 = new System.Windows.Forms.Label();
            this.lblTemperature3 = new System.Windows.Forms.Label();
            this.pnlSetupTitle = new System.Windows.Forms.Panel();
            this.lblSetupTitle = new DevExpress.XtraEditors.LabelControl();
            this.pnlR3 = new System.Windows.Forms.Panel();
            this.tempCorrCh3 = new Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base.TempCorrSymbol();
            this.autoStopCh3 = new Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base.AutoStopSymbol();
            this.lblR3Value = new System.Windows.Forms.Label();
            this.pnlR2Title = new System.Windows.Forms.Panel();
            this.ch2Enable = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.pnlR1Title = new System.Windows.Forms.Panel();
            this.ch1Enable = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.pnlR2 = new System.Windows.Forms.Panel();
            this.tempCorrCh2 = new Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base.TempCorrSymbol();
            this.autoStopCh2 = new Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base.AutoStopSymbol();
            this.lblR2Value = new System.Windows.Forms.Label();
            this.pnlR1 = new System.Windows.Forms.Panel();
            this.tempCorrCh1 = new Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base.TempCorrSymbol();
            this.autoStopCh1 = new Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base.AutoStopSymbol();
            this.lblR1Value = new System.Windows.Forms.Label();
            this.gCMessageBox = new DevExpress.XtraEditors.GroupControl();
            this.lblMessageBoxMessage = new DevExpress.XtraEditors.LabelControl();
            this.mnuModeAuto = new System.Windows.Forms.MenuItem();
            this.tapChangerPrim = new Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base.TapChanger();
            this.tapChangerSec = new Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base.TapChanger();
            this.tapChangerTer = new Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base.TapChanger();
            this.dGMeasurement = new DevExpress.XtraGrid.GridControl();
            this.wRResultsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRelTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTap = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colConnect = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRCalc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colR = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRDev = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTemp1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTemp2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTemp3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTempExt = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colI = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIRange = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPassed = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.pnlDemag = new DevExpress.XtraEditors.PanelControl();
            this.lblDemagStep = new DevExpress.XtraEditors.LabelControl();
            this.cBDemagISoll = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.lblDemagResult = new DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.pgDemagRun = new DevExpress.XtraEditors.MarqueeProgressBarControl();
            this.btnDemagStop = new DevExpress.XtraEditors.SimpleButton();
            this.btnDemagEnd = new DevExpress.XtraEditors.SimpleButton();
            this.btnDemagStart = new DevExpress.XtraEditors.SimpleButton();
            this.lblState = new System.Windows.Forms.Label();
            this.gCTapControl = new DevExpress.XtraEditors.GroupControl();
            ((System.ComponentModel.ISupportInitialize)(this.tabSetup)).BeginInit();
            this.tabSetup.SuspendLayout();
            this.tpgGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cBCaptionR3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cBCaptionR2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cBCaptionR1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cBWindingR3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cBWindingR2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cBWindingR1.Properties)).BeginInit();
            this.tpgMode1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlQuality)).BeginInit();
            this.pnlQuality.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbAutoStopR.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbAutoStopT.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlSettingsInterval)).BeginInit();
            this.pnlSettingsInterval.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbModeIntervalTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtModeIntervalCount.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFixIntervalTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoStopAct.Properties)).BeginInit();
            this.tpgRange1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtRangeValue.Properties)).BeginInit();
            this.tpgTempCorrection1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkTExt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTempCorrectionActivated.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkT3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTempExt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkT1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkT2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlRemote)).BeginInit();
            this.pnlRemote.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pBCurrent.Properties)).BeginInit();
            this.pnlR3Title.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ch3Enable.Properties)).BeginInit();
            this.pnlSetup.SuspendLayout();
            this.pnlStatusFrame.SuspendLayout();
            this.pnlStatus.SuspendLayout();
            this.pnlSetupTitle.SuspendLayout();
            this.pnlR3.SuspendLayout();
            this.pnlR2Title.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ch2Enable.Properties)).BeginInit();
            this.pnlR1Title.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ch1Enable.Properties)).BeginInit();
            this.pnlR2.SuspendLayout();
            this.pnlR1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gCMessageBox)).BeginInit();
            this.gCMessageBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dGMeasurement)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wRResultsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlDemag)).BeginInit();
            this.pnlDemag.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cBDemagISoll.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pgDemagRun.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gCTapControl)).BeginInit();
            this.gCTapControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(4, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(103, 13);
            this.label3.TabIndex = 166;
            this.label3.Text = "WRxx Measurement";
            // 
            // btnStart
            // 
            this.btnStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnStart.Enabled = false;
            this.btnStart.Location = new System.Drawing.Point(3, 360);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(61, 23);
            this.btnStart.TabIndex = 167;
            this.btnStart.Text = "Start";
            this.btnStart.Visible = false;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnDemag
            // 
            this.btnDemag.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDemag.Enabled = false;
            this.btnDemag.Location = new System.Drawing.Point(70, 360);
            this.btnDemag.Name = "btnDemag";
            this.btnDemag.Size = new System.Drawing.Size(61, 23);
            this.btnDemag.TabIndex = 168;
            this.btnDemag.Text = "Demag";
            this.btnDemag.Visible = false;
            this.btnDemag.Click += new System.EventHandler(this.btnDemag_Click);
            // 
            // btnStore
            // 
            this.btnStore.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnStore.Enabled = false;
            this.btnStore.Location = new System.Drawing.Point(337, 360);
            this.btnStore.Name = "btnStore";
            this.btnStore.Size = new System.Drawing.Size(61, 23);
            this.btnStore.TabIndex = 169;
            this.btnStore.Text = "Store";
            this.btnStore.Visible = false;
            this.btnStore.Click += new System.EventHandler(this.btnStore_Click);
            // 
            // btnStop
            // 
            this.btnStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStop.Enabled = false;
            this.btnStop.Location = new System.Drawing.Point(691, 360);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(61, 23);
            this.btnStop.TabIndex = 170;
            this.btnStop.Text = "Stop";
            this.btnStop.Visible = false;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // tabSetup
            // 
            this.tabSetup.Location = new System.Drawing.Point(3, 25);
            this.tabSetup.Name = "tabSetup";
            this.tabSetup.SelectedTabPage = this.tpgGeneral;
            this.tabSetup.Size = new System.Drawing.Size(255, 196);
            this.tabSetup.TabIndex = 171;
            this.tabSetup.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpgGeneral,
            this.tpgMode1,
            this.tpgRange1,
            this.tpgTempCorrection1});
            // 
            // tpgGeneral
            // 
            this.tpgGeneral.Controls.Add(this.lblR1);
            this.tpgGeneral.Controls.Add(this.lblR2);
            this.tpgGeneral.Controls.Add(this.cBCaptionR3);
            this.tpgGeneral.Controls.Add(this.cBCaptionR2);
            this.tpgGeneral.Controls.Add(this.cBCaptionR1);
            this.tpgGeneral.Controls.Add(this.cBWindingR3);
            this.tpgGeneral.Controls.Add(this.cBWindingR2);
            this.tpgGeneral.Controls.Add(this.cBWindingR1);
            this.tpgGeneral.Controls.Add(this.lblR3);
            this.tpgGeneral.Controls.Add(this.lblAlternativeCaptions);
            this.tpgGeneral.Name = "tpgGeneral";
            this.tpgGeneral.Size = new System.Drawing.Size(248, 167);
            this.tpgGeneral.Text = "General";
            // 
            // lblR1
            // 
            this.lblR1.Font = new System.Drawing.Font("Tahoma", 10F);
            this.lblR1.Location = new System.Drawing.Point(22, 60);
            this.lblR1.Name = "lblR1";
            this.lblR1.Size = new System.Drawing.Size(32, 17);
            this.lblR1.TabIndex = 53;
            this.lblR1.Text = "R1";
            // 
            // lblR2
            // 
            this.lblR2.Font = new System.Drawing.Font("Tahoma", 10F);
            this.lblR2.Location = new System.Drawing.Point(22, 84);
            this.lblR2.Name = "lblR2";
            this.lblR2.Size = new System.Drawing.Size(32, 17);
            this.lblR2.TabIndex = 52;
            this.lblR2.Text = "R2";
            // 
            // cBCaptionR3
            // 
            this.cBCaptionR3.Location = new System.Drawing.Point(134, 107);
            this.cBCaptionR3.Name = "cBCaptionR3";
            this.cBCaptionR3.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cBCaptionR3.Size = new System.Drawing.Size(78, 20);
            this.cBCaptionR3.TabIndex = 51;
            // 
            // cBCaptionR2
            // 
            this.cBCaptionR2.Location = new System.Drawing.Point(134, 83);
            this.cBCaptionR2.Name = "cBCaptionR2";
            this.cBCaptionR2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cBCaptionR2.Size = new System.Drawing.Size(78, 20);
            this.cBCaptionR2.TabIndex = 50;
            // 
            // cBCaptionR1
            // 
            this.cBCaptionR1.Location = new System.Drawing.Point(134, 59);
            this.cBCaptionR1.Name = "cBCaptionR1";
            this.cBCaptionR1.Properties.AutoComplete = false;
            this.cBCaptionR1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cBCaptionR1.Size = new System.Drawing.Size(78, 20);
            this.cBCaptionR1.TabIndex = 49;
            // 
            // cBWindingR3
            // 
            this.cBWindingR3.Location = new System.Drawing.Point(60, 107);
            this.cBWindingR3.Name = "cBWindingR3";
            this.cBWindingR3.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cBWindingR3.Size = new System.Drawing.Size(68, 20);
            this.cBWindingR3.TabIndex = 48;
            this.cBWindingR3.EditValueChanged += new System.EventHandler(this.cBWinding_EditValueChanged);
            this.cBWindingR3.SelectedIndexChanged += new System.EventHandler(this.cBWindingR3_SelectedIndexChanged);
            // 
            // cBWindingR2
            // 
            this.cBWindingR2.Location = new System.Drawing.Point(60, 83);
            this.cBWindingR2.Name = "cBWindingR2";
            this.cBWindingR2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cBWindingR2.Size = new System.Drawing.Size(68, 20);
            this.cBWindingR2.TabIndex = 47;
            this.cBWindingR2.EditValueChanged += new System.EventHandler(this.cBWinding_EditValueChanged);
            this.cBWindingR2.SelectedIndexChanged += new System.EventHandler(this.cBWindingR2_SelectedIndexChanged);
            // 
            // cBWindingR1
            // 
            this.cBWindingR1.Location = new System.Drawing.Point(60, 59);
            this.cBWindingR1.Name = "cBWindingR1";
            this.cBWindingR1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cBWindingR1.Size = new System.Drawing.Size(68, 20);
            this.cBWindingR1.TabIndex = 46;
            this.cBWindingR1.EditValueChanged += new System.EventHandler(this.cBWinding_EditValueChanged);
            this.cBWindingR1.SelectedIndexChanged += new System.EventHandler(this.cBWindingR1_SelectedIndexChanged);
            // 
            // lblR3
            // 
            this.lblR3.Font = new System.Drawing.Font("Tahoma", 10F);
            this.lblR3.Location = new System.Drawing.Point(22, 108);
            this.lblR3.Name = "lblR3";
            this.lblR3.Size = new System.Drawing.Size(32, 17);
            this.lblR3.TabIndex = 30;
            this.lblR3.Text = "R3";
            // 
            // lblAlternativeCaptions
            // 
            this.lblAlternativeCaptions.Font = new System.Drawing.Font("Tahoma", 10F);
            this.lblAlternativeCaptions.Location = new System.Drawing.Point(22, 35);
            this.lblAlternativeCaptions.Name = "lblAlternativeCaptions";
            this.lblAlternativeCaptions.Size = new System.Drawing.Size(173, 17);
            this.lblAlternativeCaptions.TabIndex = 31;
            this.lblAlternativeCaptions.Text = "Caption";
            // 
            // tpgMode1
            // 
            this.tpgMode1.Controls.Add(this.pnlQuality);
            this.tpgMode1.Controls.Add(this.btnModeInterval);
            this.tpgMode1.Controls.Add(this.btnModeContinuous);
            this.tpgMode1.Controls.Add(this.btnModeSingle);
            this.tpgMode1.Controls.Add(this.pnlSettingsInterval);
            this.tpgMode1.Controls.Add(this.chkAutoStopAct);
            this.tpgMode1.Controls.Add(this.lblAutoStop);
            this.tpgMode1.Name = "tpgMode1";
            this.tpgMode1.Size = new System.Drawing.Size(248, 167);
            this.tpgMode1.Text = "Mode";
            // 
            // pnlQuality
            // 
            this.pnlQuality.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlQuality.Controls.Add(this.cmbAutoStopR);
            this.pnlQuality.Controls.Add(this.cmbAutoStopT);
            this.pnlQuality.Enabled = false;
            this.pnlQuality.Location = new System.Drawing.Point(79, 25);
            this.pnlQuality.Name = "pnlQuality";
            this.pnlQuality.Size = new System.Drawing.Size(166, 31);
            this.pnlQuality.TabIndex = 197;
            // 
            // cmbAutoStopR
            // 
            this.cmbAutoStopR.Location = new System.Drawing.Point(5, 6);
            this.cmbAutoStopR.Name = "cmbAutoStopR";
            this.cmbAutoStopR.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbAutoStopR.Size = new System.Drawing.Size(79, 20);
            this.cmbAutoStopR.TabIndex = 195;
            // 
            // cmbAutoStopT
            // 
            this.cmbAutoStopT.Location = new System.Drawing.Point(87, 6);
            this.cmbAutoStopT.Name = "cmbAutoStopT";
            this.cmbAutoStopT.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbAutoStopT.Size = new System.Drawing.Size(79, 20);
            this.cmbAutoStopT.TabIndex = 196;
            // 
            // btnModeInterval
            // 
            this.btnModeInterval.BackColor = System.Drawing.SystemColors.Control;
            this.btnModeInterval.Location = new System.Drawing.Point(2, 111);
            this.btnModeInterval.Name = "btnModeInterval";
            this.btnModeInterval.Size = new System.Drawing.Size(71, 34);
            this.btnModeInterval.TabIndex = 191;
            this.btnModeInterval.Text = "Interval";
            this.btnModeInterval.UseVisualStyleBackColor = false;
            this.btnModeInterval.Click += new System.EventHandler(this.btnModeInterval_Click);
            // 
            // btnModeContinuous
            // 
            this.btnModeContinuous.BackColor = System.Drawing.SystemColors.Control;
            this.btnModeContinuous.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnModeContinuous.Location = new System.Drawing.Point(2, 60);
            this.btnModeContinuous.Name = "btnModeContinuous";
            this.btnModeContinuous.Size = new System.Drawing.Size(71, 34);
            this.btnModeContinuous.TabIndex = 190;
            this.btnModeContinuous.Text = "Continuous";
            this.btnModeContinuous.UseVisualStyleBackColor = false;
            this.btnModeContinuous.Click += new System.EventHandler(this.btnModeContinuos_Click);
            // 
            // btnModeSingle
            // 
            this.btnModeSingle.BackColor = System.Drawing.SystemColors.Control;
            this.btnModeSingle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btnModeSingle.Location = new System.Drawing.Point(2, 11);
            this.btnModeSingle.Name = "btnModeSingle";
            this.btnModeSingle.Size = new System.Drawing.Size(71, 34);
            this.btnModeSingle.TabIndex = 189;
            this.btnModeSingle.Text = "Single";
            this.btnModeSingle.UseVisualStyleBackColor = false;
            this.btnModeSingle.Click += new System.EventHandler(this.btnModeSingle_Click);
            // 
            // pnlSettingsInterval
            // 
            this.pnlSettingsInterval.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlSettingsInterval.Controls.Add(this.cmbModeIntervalTime);
            this.pnlSettingsInterval.Controls.Add(this.txtModeIntervalCount);
            this.pnlSettingsInterval.Controls.Add(this.chkFixIntervalTime);
            this.pnlSettingsInterval.Controls.Add(this.lblModeIntervalTime);
            this.pnlSettingsInterval.Controls.Add(this.lblModeIntervalCount);
            this.pnlSettingsInterval.Location = new System.Drawing.Point(79, 66);
            this.pnlSettingsInterval.Name = "pnlSettingsInterval";
            this.pnlSettingsInterval.Size = new System.Drawing.Size(166, 79);
            this.pnlSettingsInterval.TabIndex = 185;
            // 
            // cmbModeIntervalTime
            // 
            this.cmbModeIntervalTime.Location = new System.Drawing.Point(96, 6);
            this.cmbModeIntervalTime.Name = "cmbModeIntervalTime";
            this.cmbModeIntervalTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbModeIntervalTime.Size = new System.Drawing.Size(63, 20);
            this.cmbModeIntervalTime.TabIndex = 194;
            // 
            // txtModeIntervalCount
            // 
            this.txtModeIntervalCount.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.txtModeIntervalCount.Location = new System.Drawing.Point(96, 32);
            this.txtModeIntervalCount.Name = "txtModeIntervalCount";
            this.txtModeIntervalCount.Size = new System.Drawing.Size(63, 20);
            this.txtModeIntervalCount.TabIndex = 193;
            // 
            // chkFixIntervalTime
            // 
            this.chkFixIntervalTime.Location = new System.Drawing.Point(0, 55);
            this.chkFixIntervalTime.Name = "chkFixIntervalTime";
            this.chkFixIntervalTime.Properties.Caption = "Fix Interval Time";
            this.chkFixIntervalTime.Size = new System.Drawing.Size(129, 19);
            this.chkFixIntervalTime.TabIndex = 192;
            // 
            // lblModeIntervalTime
            // 
            this.lblModeIntervalTime.Font = new System.Drawing.Font("Tahoma", 10F);
            this.lblModeIntervalTime.Location = new System.Drawing.Point(-1, 6);
            this.lblModeIntervalTime.Name = "lblModeIntervalTime";
            this.lblModeIntervalTime.Size = new System.Drawing.Size(91, 20);
            this.lblModeIntervalTime.TabIndex = 184;
            this.lblModeIntervalTime.Text = "Interval Time";
            // 
            // lblModeIntervalCount
            // 
            this.lblModeIntervalCount.Font = new System.Drawing.Font("Tahoma", 10F);
            this.lblModeIntervalCount.Location = new System.Drawing.Point(-1, 32);
            this.lblModeIntervalCount.Name = "lblModeIntervalCount";
            this.lblModeIntervalCount.Size = new System.Drawing.Size(80, 20);
            this.lblModeIntervalCount.TabIndex = 183;
            this.lblModeIntervalCount.Text = "Count";
            // 
            // chkAutoStopAct
            // 
            this.chkAutoStopAct.Location = new System.Drawing.Point(80, 6);
            this.chkAutoStopAct.Name = "chkAutoStopAct";
            this.chkAutoStopAct.Properties.Caption = "Quality Assistant";
            this.chkAutoStopAct.Size = new System.Drawing.Size(129, 19);
            this.chkAutoStopAct.TabIndex = 177;
            this.chkAutoStopAct.CheckedChanged += new System.EventHandler(this.chkAutoStopAct_CheckedChanged);
            // 
            // lblAutoStop
            // 
            this.lblAutoStop.Font = new System.Drawing.Font("Tahoma", 10F);
            this.lblAutoStop.Location = new System.Drawing.Point(97, 8);
            this.lblAutoStop.Name = "lblAutoStop";
            this.lblAutoStop.Size = new System.Drawing.Size(147, 22);
            this.lblAutoStop.TabIndex = 35;
            this.lblAutoStop.Text = "Stopcondition";
            // 
            // tpgRange1
            // 
            this.tpgRange1.Controls.Add(this.labelControl1);
            this.tpgRange1.Controls.Add(this.txtRangeValue);
            this.tpgRange1.Controls.Add(this.btnSetRange);
            this.tpgRange1.Controls.Add(this.label4);
            this.tpgRange1.Name = "tpgRange1";
            this.tpgRange1.Size = new System.Drawing.Size(248, 167);
            this.tpgRange1.Text = "Range";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(144, 33);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(7, 13);
            this.labelControl1.TabIndex = 174;
            this.labelControl1.Text = "A";
            // 
            // txtRangeValue
            // 
            this.txtRangeValue.EditValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.txtRangeValue.Location = new System.Drawing.Point(55, 30);
            this.txtRangeValue.Name = "txtRangeValue";
            this.txtRangeValue.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.txtRangeValue.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtRangeValue.Size = new System.Drawing.Size(83, 20);
            this.txtRangeValue.TabIndex = 173;
            // 
            // btnSetRange
            // 
            this.btnSetRange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.btnSetRange.Location = new System.Drawing.Point(161, 27);
            this.btnSetRange.Name = "btnSetRange";
            this.btnSetRange.Size = new System.Drawing.Size(61, 23);
            this.btnSetRange.TabIndex = 172;
            this.btnSetRange.Text = "Set";
            this.btnSetRange.Click += new System.EventHandler(this.btnSetRange_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 33);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(39, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Range";
            // 
            // tpgTempCorrection1
            // 
            this.tpgTempCorrection1.Controls.Add(this.lblReference);
            this.tpgTempCorrection1.Controls.Add(this.chkTExt);
            this.tpgTempCorrection1.Controls.Add(this.lblChannels);
            this.tpgTempCorrection1.Controls.Add(this.chkTempCorrectionActivated);
            this.tpgTempCorrection1.Controls.Add(this.chkT3);
            this.tpgTempCorrection1.Controls.Add(this.txtTempExt);
            this.tpgTempCorrection1.Controls.Add(this.label1);
            this.tpgTempCorrection1.Controls.Add(this.chkT1);
            this.tpgTempCorrection1.Controls.Add(this.chkT2);
            this.tpgTempCorrection1.Controls.Add(this.lblReferenceC);
            this.tpgTempCorrection1.Name = "tpgTempCorrection1";
            this.tpgTempCorrection1.Size = new System.Drawing.Size(248, 167);
            this.tpgTempCorrection1.Text = "Temp. Corr.";
            // 
            // lblReference
            // 
            this.lblReference.Font = new System.Drawing.Font("Tahoma", 10F);
            this.lblReference.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblReference.Location = new System.Drawing.Point(19, 40);
            this.lblReference.Name = "lblReference";
            this.lblReference.Size = new System.Drawing.Size(128, 20);
            this.lblReference.TabIndex = 129;
            this.lblReference.Text = "Reference Value";
            // 
            // chkTExt
            // 
            this.chkTExt.Location = new System.Drawing.Point(31, 121);
            this.chkTExt.Name = "chkTExt";
            this.chkTExt.Properties.Caption = "Ext";
            this.chkTExt.Size = new System.Drawing.Size(43, 19);
            this.chkTExt.TabIndex = 183;
            // 
            // lblChannels
            // 
            this.lblChannels.Font = new System.Drawing.Font("Tahoma", 10F);
            this.lblChannels.Location = new System.Drawing.Point(19, 80);
            this.lblChannels.Name = "lblChannels";
            this.lblChannels.Size = new System.Drawing.Size(120, 16);
            this.lblChannels.TabIndex = 126;
            this.lblChannels.Text = "Channels";
            // 
            // chkTempCorrectionActivated
            // 
            this.chkTempCorrectionActivated.Location = new System.Drawing.Point(11, 19);
            this.chkTempCorrectionActivated.Name = "chkTempCorrectionActivated";
            this.chkTempCorrectionActivated.Properties.Caption = "Activated";
            this.chkTempCorrectionActivated.Size = new System.Drawing.Size(81, 19);
            this.chkTempCorrectionActivated.TabIndex = 179;
            this.chkTempCorrectionActivated.CheckedChanged += new System.EventHandler(this.chkTempCorrectionActivated_CheckedChanged);
            // 
            // chkT3
            // 
            this.chkT3.Location = new System.Drawing.Point(114, 100);
            this.chkT3.Name = "chkT3";
            this.chkT3.Properties.Caption = "T3";
            this.chkT3.Size = new System.Drawing.Size(38, 19);
            this.chkT3.TabIndex = 182;
            // 
            // txtTempExt
            // 
            this.txtTempExt.EditValue = 20;
            this.txtTempExt.Location = new System.Drawing.Point(80, 121);
            this.txtTempExt.Name = "txtTempExt";
            this.txtTempExt.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtTempExt.Size = new System.Drawing.Size(46, 20);
            this.txtTempExt.TabIndex = 174;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 10F);
            this.label1.Location = new System.Drawing.Point(128, 122);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(24, 20);
            this.label1.TabIndex = 122;
            this.label1.Text = "°C";
            // 
            // chkT1
            // 
            this.chkT1.Location = new System.Drawing.Point(31, 100);
            this.chkT1.Name = "chkT1";
            this.chkT1.Properties.Caption = "T1";
            this.chkT1.Size = new System.Drawing.Size(38, 19);
            this.chkT1.TabIndex = 180;
            // 
            // chkT2
            // 
            this.chkT2.Location = new System.Drawing.Point(73, 100);
            this.chkT2.Name = "chkT2";
            this.chkT2.Properties.Caption = "T2";
            this.chkT2.Size = new System.Drawing.Size(38, 19);
            this.chkT2.TabIndex = 181;
            // 
            // lblReferenceC
            // 
            this.lblReferenceC.Font = new System.Drawing.Font("Tahoma", 10F);
            this.lblReferenceC.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblReferenceC.Location = new System.Drawing.Point(30, 60);
            this.lblReferenceC.Name = "lblReferenceC";
            this.lblReferenceC.Size = new System.Drawing.Size(96, 20);
            this.lblReferenceC.TabIndex = 128;
            this.lblReferenceC.Text = "25 °C";
            // 
            // pnlRemote
            // 
            this.pnlRemote.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlRemote.Controls.Add(this.pBCurrent);
            this.pnlRemote.Controls.Add(this.pnlR3Title);
            this.pnlRemote.Controls.Add(this.pnlSetup);
            this.pnlRemote.Controls.Add(this.pnlSetupTitle);
            this.pnlRemote.Controls.Add(this.pnlR3);
            this.pnlRemote.Controls.Add(this.pnlR2Title);
            this.pnlRemote.Controls.Add(this.pnlR1Title);
            this.pnlRemote.Controls.Add(this.pnlR2);
            this.pnlRemote.Controls.Add(this.pnlR1);
            this.pnlRemote.Location = new System.Drawing.Point(434, 25);
            this.pnlRemote.Name = "pnlRemote";
            this.pnlRemote.Size = new System.Drawing.Size(320, 192);
            this.pnlRemote.TabIndex = 172;
            this.pnlRemote.Visible = false;
            // 
            // pBCurrent
            // 
            this.pBCurrent.Location = new System.Drawing.Point(190, 0);
            this.pBCurrent.Name = "pBCurrent";
            this.pBCurrent.Properties.Appearance.BackColor = System.Drawing.Color.Red;
            this.pBCurrent.Properties.Appearance.ForeColor = System.Drawing.Color.Red;
            this.pBCurrent.Properties.EndColor = System.Drawing.Color.Red;
            this.pBCurrent.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.pBCurrent.Properties.ProgressKind = DevExpress.XtraEditors.Controls.ProgressKind.Vertical;
            this.pBCurrent.Properties.StartColor = System.Drawing.SystemColors.HotTrack;
            this.pBCurrent.Properties.Step = 1;
            this.pBCurrent.Size = new System.Drawing.Size(10, 192);
            this.pBCurrent.TabIndex = 4;
            // 
            // pnlR3Title
            // 
            this.pnlR3Title.BackColor = System.Drawing.Color.Blue;
            this.pnlR3Title.Controls.Add(this.ch3Enable);
            this.pnlR3Title.Controls.Add(this.labelControl4);
            this.pnlR3Title.Location = new System.Drawing.Point(0, 127);
            this.pnlR3Title.Name = "pnlR3Title";
            this.pnlR3Title.Size = new System.Drawing.Size(190, 15);
            this.pnlR3Title.TabIndex = 37;
            // 
            // ch3Enable
            // 
            this.ch3Enable.EditValue = true;
            this.ch3Enable.Location = new System.Drawing.Point(-2, -2);
            this.ch3Enable.Name = "ch3Enable";
            this.ch3Enable.Properties.Caption = "";
            this.ch3Enable.Size = new System.Drawing.Size(20, 19);
            this.ch3Enable.TabIndex = 179;
            // 
            // labelControl4
            // 
            this.labelControl4.Appearance.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.labelControl4.Appearance.ForeColor = System.Drawing.Color.White;
            this.labelControl4.Appearance.Options.UseFont = true;
            this.labelControl4.Appearance.Options.UseForeColor = true;
            this.labelControl4.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.labelControl4.Location = new System.Drawing.Point(27, 1);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(100, 13);
            this.labelControl4.TabIndex = 6;
            this.labelControl4.Text = "R3";
            // 
            // pnlSetup
            // 
            this.pnlSetup.BackColor = System.Drawing.Color.Yellow;
            this.pnlSetup.Controls.Add(this.pnlStatusFrame);
            this.pnlSetup.Controls.Add(this.lblT3Title);
            this.pnlSetup.Controls.Add(this.lblT2Title);
            this.pnlSetup.Controls.Add(this.lblT1Title);
            this.pnlSetup.Controls.Add(this.lblRange);
            this.pnlSetup.Controls.Add(this.lblRangeValue);
            this.pnlSetup.Controls.Add(this.lblStatusValue);
            this.pnlSetup.Controls.Add(this.lblStatus);
            this.pnlSetup.Controls.Add(this.lblTemperature1);
            this.pnlSetup.Controls.Add(this.lblTemperature2);
            this.pnlSetup.Controls.Add(this.lblTemperature3);
            this.pnlSetup.Location = new System.Drawing.Point(200, 16);
            this.pnlSetup.Name = "pnlSetup";
            this.pnlSetup.Size = new System.Drawing.Size(118, 176);
            this.pnlSetup.TabIndex = 40;
            // 
            // pnlStatusFrame
            // 
            this.pnlStatusFrame.BackColor = System.Drawing.Color.Black;
            this.pnlStatusFrame.Controls.Add(this.pnlStatus);
            this.pnlStatusFrame.Location = new System.Drawing.Point(8, 38);
            this.pnlStatusFrame.Name = "pnlStatusFrame";
            this.pnlStatusFrame.Size = new System.Drawing.Size(106, 24);
            this.pnlStatusFrame.TabIndex = 0;
            // 
            // pnlStatus
            // 
            this.pnlStatus.BackColor = System.Drawing.Color.Lime;
            this.pnlStatus.Controls.Add(this.lblStatusText);
            this.pnlStatus.Location = new System.Drawing.Point(1, 1);
            this.pnlStatus.Name = "pnlStatus";
            this.pnlStatus.Size = new System.Drawing.Size(104, 22);
            this.pnlStatus.TabIndex = 0;
            // 
            // lblStatusText
            // 
            this.lblStatusText.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblStatusText.ForeColor = System.Drawing.Color.Black;
            this.lblStatusText.Location = new System.Drawing.Point(-1, 3);
            this.lblStatusText.Name = "lblStatusText";
            this.lblStatusText.Size = new System.Drawing.Size(106, 16);
            this.lblStatusText.TabIndex = 0;
            this.lblStatusText.Text = "Safe";
            this.lblStatusText.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblT3Title
            // 
            this.lblT3Title.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lblT3Title.Location = new System.Drawing.Point(8, 93);
            this.lblT3Title.Name = "lblT3Title";
            this.lblT3Title.Size = new System.Drawing.Size(32, 14);
            this.lblT3Title.TabIndex = 1;
            this.lblT3Title.Text = "T3:";
            // 
            // lblT2Title
            // 
            this.lblT2Title.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lblT2Title.Location = new System.Drawing.Point(8, 79);
            this.lblT2Title.Name = "lblT2Title";
            this.lblT2Title.Size = new System.Drawing.Size(32, 14);
            this.lblT2Title.TabIndex = 2;
            this.lblT2Title.Text = "T2:";
            // 
            // lblT1Title
            // 
            this.lblT1Title.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lblT1Title.Location = new System.Drawing.Point(8, 65);
            this.lblT1Title.Name = "lblT1Title";
            this.lblT1Title.Size = new System.Drawing.Size(32, 14);
            this.lblT1Title.TabIndex = 3;
            this.lblT1Title.Text = "T1:";
            // 
            // lblRange
            // 
            this.lblRange.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lblRange.Location = new System.Drawing.Point(8, 2);
            this.lblRange.Name = "lblRange";
            this.lblRange.Size = new System.Drawing.Size(48, 16);
            this.lblRange.TabIndex = 4;
            this.lblRange.Text = "Range:";
            // 
            // lblRangeValue
            // 
            this.lblRangeValue.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lblRangeValue.Location = new System.Drawing.Point(56, 2);
            this.lblRangeValue.Name = "lblRangeValue";
            this.lblRangeValue.Size = new System.Drawing.Size(48, 16);
            this.lblRangeValue.TabIndex = 7;
            this.lblRangeValue.Text = "0 A";
            // 
            // lblStatusValue
            // 
            this.lblStatusValue.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lblStatusValue.Location = new System.Drawing.Point(56, 18);
            this.lblStatusValue.Name = "lblStatusValue";
            this.lblStatusValue.Size = new System.Drawing.Size(64, 16);
            this.lblStatusValue.TabIndex = 8;
            this.lblStatusValue.Text = "Off";
            // 
            // lblStatus
            // 
            this.lblStatus.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lblStatus.Location = new System.Drawing.Point(8, 18);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(48, 16);
            this.lblStatus.TabIndex = 9;
            this.lblStatus.Text = "Status:";
            // 
            // lblTemperature1
            // 
            this.lblTemperature1.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lblTemperature1.Location = new System.Drawing.Point(56, 65);
            this.lblTemperature1.Name = "lblTemperature1";
            this.lblTemperature1.Size = new System.Drawing.Size(48, 14);
            this.lblTemperature1.TabIndex = 10;
            this.lblTemperature1.Text = "20.5";
            // 
            // lblTemperature2
            // 
            this.lblTemperature2.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lblTemperature2.Location = new System.Drawing.Point(56, 79);
            this.lblTemperature2.Name = "lblTemperature2";
            this.lblTemperature2.Size = new System.Drawing.Size(48, 14);
            this.lblTemperature2.TabIndex = 11;
            this.lblTemperature2.Text = "20.5";
            // 
            // lblTemperature3
            // 
            this.lblTemperature3.Font = new System.Drawing.Font("Tahoma", 8F);
            this.lblTemperature3.Location = new System.Drawing.Point(56, 93);
            this.lblTemperature3.Name = "lblTemperature3";
            this.lblTemperature3.Size = new System.Drawing.Size(48, 14);
            this.lblTemperature3.TabIndex = 12;
            this.lblTemperature3.Text = "20.5";
            // 
            // pnlSetupTitle
            // 
            this.pnlSetupTitle.BackColor = System.Drawing.Color.Blue;
            this.pnlSetupTitle.Controls.Add(this.lblSetupTitle);
            this.pnlSetupTitle.Location = new System.Drawing.Point(200, 0);
            this.pnlSetupTitle.Name = "pnlSetupTitle";
            this.pnlSetupTitle.Size = new System.Drawing.Size(118, 16);
            this.pnlSetupTitle.TabIndex = 41;
            // 
            // lblSetupTitle
            // 
            this.lblSetupTitle.Appearance.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblSetupTitle.Appearance.ForeColor = System.Drawing.Color.White;
            this.lblSetupTitle.Appearance.Options.UseFont = true;
            this.lblSetupTitle.Appearance.Options.UseForeColor = true;
            this.lblSetupTitle.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.lblSetupTitle.Location = new System.Drawing.Point(6, 1);
            this.lblSetupTitle.Name = "lblSetupTitle";
            this.lblSetupTitle.Size = new System.Drawing.Size(100, 13);
            this.lblSetupTitle.TabIndex = 5;
            this.lblSetupTitle.Text = "Status";
            // 
            // pnlR3
            // 
            this.pnlR3.BackColor = System.Drawing.Color.Yellow;
            this.pnlR3.Controls.Add(this.tempCorrCh3);
            this.pnlR3.Controls.Add(this.autoStopCh3);
            this.pnlR3.Controls.Add(this.lblR3Value);
            this.pnlR3.Location = new System.Drawing.Point(0, 143);
            this.pnlR3.Name = "pnlR3";
            this.pnlR3.Size = new System.Drawing.Size(190, 48);
            this.pnlR3.TabIndex = 49;
            // 
            // tempCorrCh3
            // 
            this.tempCorrCh3.CurrentSymbol = Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base.TempCorrSymbol.Symbol.ActiveValueCorr;
            this.tempCorrCh3.Location = new System.Drawing.Point(174, 4);
            this.tempCorrCh3.Name = "tempCorrCh3";
            this.tempCorrCh3.Size = new System.Drawing.Size(13, 13);
            this.tempCorrCh3.TabIndex = 4;
            this.tempCorrCh3.Text = "tempCorrSymbol3";
            // 
            // autoStopCh3
            // 
            this.autoStopCh3.BackColor = System.Drawing.Color.Yellow;
            this.autoStopCh3.CenterColor = System.Drawing.Color.Red;
            this.autoStopCh3.Location = new System.Drawing.Point(174, 22);
            this.autoStopCh3.Name = "autoStopCh3";
            this.autoStopCh3.RingColor = System.Drawing.Color.DarkRed;
            this.autoStopCh3.Size = new System.Drawing.Size(13, 13);
            this.autoStopCh3.TabIndex = 3;
            this.autoStopCh3.Text = "autoStopSymbol1";
            // 
            // lblR3Value
            // 
            this.lblR3Value.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Bold);
            this.lblR3Value.ForeColor = System.Drawing.Color.Black;
            this.lblR3Value.Location = new System.Drawing.Point(0, 8);
            this.lblR3Value.Name = "lblR3Value";
            this.lblR3Value.Size = new System.Drawing.Size(176, 32);
            this.lblR3Value.TabIndex = 0;
            this.lblR3Value.Text = "---.- O";
            this.lblR3Value.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pnlR2Title
            // 
            this.pnlR2Title.BackColor = System.Drawing.Color.Blue;
            this.pnlR2Title.Controls.Add(this.ch2Enable);
            this.pnlR2Title.Controls.Add(this.labelControl3);
            this.pnlR2Title.Location = new System.Drawing.Point(0, 63);
            this.pnlR2Title.Name = "pnlR2Title";
            this.pnlR2Title.Size = new System.Drawing.Size(190, 15);
            this.pnlR2Title.TabIndex = 50;
            // 
            // ch2Enable
            // 
            this.ch2Enable.EditValue = true;
            this.ch2Enable.Location = new System.Drawing.Point(-2, -2);
            this.ch2Enable.Name = "ch2Enable";
            this.ch2Enable.Properties.Caption = "";
            this.ch2Enable.Size = new System.Drawing.Size(20, 19);
            this.ch2Enable.TabIndex = 178;
            // 
            // labelControl3
            // 
            this.labelControl3.Appearance.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.labelControl3.Appearance.ForeColor = System.Drawing.Color.White;
            this.labelControl3.Appearance.Options.UseFont = true;
            this.labelControl3.Appearance.Options.UseForeColor = true;
            this.labelControl3.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.labelControl3.Location = new System.Drawing.Point(27, 1);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(100, 13);
            this.labelControl3.TabIndex = 5;
            this.labelControl3.Text = "R2";
            // 
            // pnlR1Title
            // 
            this.pnlR1Title.BackColor = System.Drawing.Color.Blue;
            this.pnlR1Title.Controls.Add(this.ch1Enable);
            this.pnlR1Title.Controls.Add(this.labelControl2);
            this.pnlR1Title.Location = new System.Drawing.Point(0, 0);
            this.pnlR1Title.Name = "pnlR1Title";
            this.pnlR1Title.Size = new System.Drawing.Size(190, 15);
            this.pnlR1Title.TabIndex = 51;
            // 
            // ch1Enable
            // 
            this.ch1Enable.EditValue = true;
            this.ch1Enable.Location = new System.Drawing.Point(-2, -2);
            this.ch1Enable.Name = "ch1Enable";
            this.ch1Enable.Properties.Caption = "";
            this.ch1Enable.Size = new System.Drawing.Size(20, 19);
            this.ch1Enable.TabIndex = 177;
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.labelControl2.Appearance.ForeColor = System.Drawing.Color.White;
            this.labelControl2.Appearance.Options.UseFont = true;
            this.labelControl2.Appearance.Options.UseForeColor = true;
            this.labelControl2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.labelControl2.Location = new System.Drawing.Point(27, 1);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(100, 13);
            this.labelControl2.TabIndex = 4;
            this.labelControl2.Text = "R1";
            // 
            // pnlR2
            // 
            this.pnlR2.BackColor = System.Drawing.Color.Yellow;
            this.pnlR2.Controls.Add(this.tempCorrCh2);
            this.pnlR2.Controls.Add(this.autoStopCh2);
            this.pnlR2.Controls.Add(this.lblR2Value);
            this.pnlR2.Location = new System.Drawing.Point(0, 78);
            this.pnlR2.Name = "pnlR2";
            this.pnlR2.Size = new System.Drawing.Size(190, 48);
            this.pnlR2.TabIndex = 52;
            // 
            // tempCorrCh2
            // 
            this.tempCorrCh2.CurrentSymbol = Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base.TempCorrSymbol.Symbol.ActiveValueCorr;
            this.tempCorrCh2.Location = new System.Drawing.Point(174, 4);
            this.tempCorrCh2.Name = "tempCorrCh2";
            this.tempCorrCh2.Size = new System.Drawing.Size(13, 13);
            this.tempCorrCh2.TabIndex = 3;
            this.tempCorrCh2.Text = "tempCorrSymbol2";
            // 
            // autoStopCh2
            // 
            this.autoStopCh2.BackColor = System.Drawing.Color.Yellow;
            this.autoStopCh2.CenterColor = System.Drawing.Color.Red;
            this.autoStopCh2.Location = new System.Drawing.Point(174, 22);
            this.autoStopCh2.Name = "autoStopCh2";
            this.autoStopCh2.RingColor = System.Drawing.Color.DarkRed;
            this.autoStopCh2.Size = new System.Drawing.Size(13, 13);
            this.autoStopCh2.TabIndex = 2;
            this.autoStopCh2.Text = "autoStopSymbol1";
            // 
            // lblR2Value
            // 
            this.lblR2Value.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Bold);
            this.lblR2Value.ForeColor = System.Drawing.Color.Black;
            this.lblR2Value.Location = new System.Drawing.Point(0, 8);
            this.lblR2Value.Name = "lblR2Value";
            this.lblR2Value.Size = new System.Drawing.Size(176, 32);
            this.lblR2Value.TabIndex = 0;
            this.lblR2Value.Text = "---.- O";
            this.lblR2Value.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pnlR1
            // 
            this.pnlR1.BackColor = System.Drawing.Color.Yellow;
            this.pnlR1.Controls.Add(this.tempCorrCh1);
            this.pnlR1.Controls.Add(this.autoStopCh1);
            this.pnlR1.Controls.Add(this.lblR1Value);
            this.pnlR1.Location = new System.Drawing.Point(0, 15);
            this.pnlR1.Name = "pnlR1";
            this.pnlR1.Size = new System.Drawing.Size(190, 47);
            this.pnlR1.TabIndex = 53;
            // 
            // tempCorrCh1
            // 
            this.tempCorrCh1.CurrentSymbol = Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base.TempCorrSymbol.Symbol.ActiveValueCorr;
            this.tempCorrCh1.Location = new System.Drawing.Point(174, 4);
            this.tempCorrCh1.Name = "tempCorrCh1";
            this.tempCorrCh1.Size = new System.Drawing.Size(13, 13);
            this.tempCorrCh1.TabIndex = 2;
            this.tempCorrCh1.Text = "tempCorrSymbol1";
            // 
            // autoStopCh1
            // 
            this.autoStopCh1.BackColor = System.Drawing.Color.Yellow;
            this.autoStopCh1.CenterColor = System.Drawing.Color.Red;
            this.autoStopCh1.Location = new System.Drawing.Point(174, 22);
            this.autoStopCh1.Name = "autoStopCh1";
            this.autoStopCh1.RingColor = System.Drawing.Color.DarkRed;
            this.autoStopCh1.Size = new System.Drawing.Size(13, 13);
            this.autoStopCh1.TabIndex = 1;
            this.autoStopCh1.Text = "autoStopSymbol1";
            // 
            // lblR1Value
            // 
            this.lblR1Value.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Bold);
            this.lblR1Value.ForeColor = System.Drawing.Color.Black;
            this.lblR1Value.Location = new System.Drawing.Point(0, 8);
            this.lblR1Value.Name = "lblR1Value";
            this.lblR1Value.Size = new System.Drawing.Size(176, 32);
            this.lblR1Value.TabIndex = 0;
            this.lblR1Value.Text = "0.0000 mO";
            this.lblR1Value.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // gCMessageBox
            // 
            this.gCMessageBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.gCMessageBox.Controls.Add(this.lblMessageBoxMessage);
            this.gCMessageBox.Location = new System.Drawing.Point(508, 87);
            this.gCMessageBox.Name = "gCMessageBox";
            this.gCMessageBox.Size = new System.Drawing.Size(200, 72);
            this.gCMessageBox.TabIndex = 180;
            this.gCMessageBox.Text = "Warning";
            this.gCMessageBox.Visible = false;
            // 
            // lblMessageBoxMessage
            // 
            this.lblMessageBoxMessage.Appearance.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessageBoxMessage.Appearance.ForeColor = System.Drawing.Color.Black;
            this.lblMessageBoxMessage.Appearance.Options.UseFont = true;
            this.lblMessageBoxMessage.Appearance.Options.UseForeColor = true;
            this.lblMessageBoxMessage.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.lblMessageBoxMessage.Location = new System.Drawing.Point(14, 29);
            this.lblMessageBoxMessage.Name = "lblMessageBoxMessage";
            this.lblMessageBoxMessage.Size = new System.Drawing.Size(176, 26);
            this.lblMessageBoxMessage.TabIndex = 180;
            this.lblMessageBoxMessage.Text = "Emergency Pressed!";
            // 
            // mnuModeAuto
            // 
            this.mnuModeAuto.Index = -1;
            this.mnuModeAuto.Text = "     ";
            // 
            // tapChangerPrim
            // 
            this.tapChangerPrim.Enabled = false;
            this.tapChangerPrim.Location = new System.Drawing.Point(3, 25);
            this.tapChangerPrim.Name = "tapChangerPrim";
            this.tapChangerPrim.Size = new System.Drawing.Size(49, 164);
            this.tapChangerPrim.TabIndex = 173;
            this.tapChangerPrim.Visible = false;
            // 
            // tapChangerSec
            // 
            this.tapChangerSec.Enabled = false;
            this.tapChangerSec.Location = new System.Drawing.Point(58, 25);
            this.tapChangerSec.Name = "tapChangerSec";
            this.tapChangerSec.Size = new System.Drawing.Size(49, 164);
            this.tapChangerSec.TabIndex = 174;
            this.tapChangerSec.Visible = false;
            // 
            // tapChangerTer
            // 
            this.tapChangerTer.Enabled = false;
            this.tapChangerTer.Location = new System.Drawing.Point(113, 25);
            this.tapChangerTer.Name = "tapChangerTer";
            this.tapChangerTer.Size = new System.Drawing.Size(49, 164);
            this.tapChangerTer.TabIndex = 175;
            this.tapChangerTer.Visible = false;
            // 
            // dGMeasurement
            // 
            this.dGMeasurement.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dGMeasurement.DataSource = this.wRResultsBindingSource;
            this.dGMeasurement.Location = new System.Drawing.Point(3, 223);
            this.dGMeasurement.MainView = this.gridView1;
            this.dGMeasurement.Name = "dGMeasurement";
            this.dGMeasurement.Size = new System.Drawing.Size(749, 131);
            this.dGMeasurement.TabIndex = 176;
            this.dGMeasurement.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1,
            this.gridView2});
            // 
            // wRResultsBindingSource
            // 
            this.wRResultsBindingSource.DataMember = "WRResults";
            this.wRResultsBindingSource.DataSource = typeof(Peldetix.DataAdapter.TrafoProfilStructure);
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colDate,
            this.colRelTime,
            this.colTap,
            this.colConnect,
            this.colRCalc,
            this.colR,
            this.colRDev,
            this.colTemp1,
            this.colTemp2,
            this.colTemp3,
            this.colTempExt,
            this.colI,
            this.colIRange,
            this.colPassed});
            this.gridView1.GridControl = this.dGMeasurement;
            this.gridView1.GroupPanelText = " ";
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridView1.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colDate, DevExpress.Data.ColumnSortOrder.Descending)});
            // 
            // colDate
            // 
            this.colDate.Caption = "Date";
            this.colDate.DisplayFormat.FormatString = "yy.MM.dd HH:mm:ss";
            this.colDate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colDate.FieldName = "Date";
            this.colDate.Name = "colDate";
            this.colDate.Visible = true;
            this.colDate.VisibleIndex = 0;
            this.colDate.Width = 98;
            // 
            // colRelTime
            // 
            this.colRelTime.Caption = "Rel. Time";
            this.colRelTime.FieldName = "TimeRel";
            this.colRelTime.Name = "colRelTime";
            this.colRelTime.Visible = true;
            this.colRelTime.VisibleIndex = 1;
            this.colRelTime.Width = 64;
            // 
            // colTap
            // 
            this.colTap.Caption = "Tap";
            this.colTap.FieldName = "TapValue";
            this.colTap.Name = "colTap";
            this.colTap.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.colTap.Visible = true;
            this.colTap.VisibleIndex = 2;
            this.colTap.Width = 45;
            // 
            // colConnect
            // 
            this.colConnect.FieldName = "Connect";
            this.colConnect.Name = "colConnect";
            this.colConnect.Visible = true;
            this.colConnect.VisibleIndex = 3;
            this.colConnect.Width = 42;
            // 
            // colRCalc
            // 
            this.colRCalc.AppearanceCell.Options.UseTextOptions = true;
            this.colRCalc.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colRCalc.Caption = "R Calc";
            this.colRCalc.FieldName = "RCalc";
            this.colRCalc.Name = "colRCalc";
            this.colRCalc.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.colRCalc.Visible = true;
            this.colRCalc.VisibleIndex = 4;
            this.colRCalc.Width = 48;
            // 
            // colR
            // 
            this.colR.AppearanceCell.Options.UseTextOptions = true;
            this.colR.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colR.Caption = "R";
            this.colR.FieldName = "R";
            this.colR.Name = "colR";
            this.colR.Visible = true;
            this.colR.VisibleIndex = 5;
            this.colR.Width = 44;
            // 
            // colRDev
            // 
            this.colRDev.AppearanceCell.Options.UseTextOptions = true;
            this.colRDev.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colRDev.Caption = "R Dev [%]";
            this.colRDev.FieldName = "RDev";
            this.colRDev.Name = "colRDev";
            this.colRDev.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.colRDev.Visible = true;
            this.colRDev.VisibleIndex = 6;
            this.colRDev.Width = 44;
            // 
            // colTemp1
            // 
            this.colTemp1.Caption = "T1 [°C]";
            this.colTemp1.FieldName = "Temp1";
            this.colTemp1.MinWidth = 30;
            this.colTemp1.Name = "colTemp1";
            this.colTemp1.Visible = true;
            this.colTemp1.VisibleIndex = 7;
            this.colTemp1.Width = 34;
            // 
            // colTemp2
            // 
            this.colTemp2.Caption = "T2 [°C]";
            this.colTemp2.FieldName = "Temp2";
            this.colTemp2.MinWidth = 30;
            this.colTemp2.Name = "colTemp2";
            this.colTemp2.Visible = true;
            this.colTemp2.VisibleIndex = 8;
            this.colTemp2.Width = 34;
            // 
            // colTemp3
            // 
            this.colTemp3.Caption = "T3 [°C]";
            this.colTemp3.FieldName = "Temp3";
            this.colTemp3.MinWidth = 30;
            this.colTemp3.Name = "colTemp3";
            this.colTemp3.Visible = true;
            this.colTemp3.VisibleIndex = 9;
            this.colTemp3.Width = 34;
            // 
            // colTempExt
            // 
            this.colTempExt.Caption = "TExt [°C]";
            this.colTempExt.FieldName = "TempExt";
            this.colTempExt.Name = "colTempExt";
            this.colTempExt.Visible = true;
            this.colTempExt.VisibleIndex = 10;
            this.colTempExt.Width = 34;
            // 
            // colI
            // 
            this.colI.Caption = "I";
            this.colI.FieldName = "I";
            this.colI.Name = "colI";
            this.colI.Visible = true;
            this.colI.VisibleIndex = 11;
            this.colI.Width = 34;
            // 
            // colIRange
            // 
            this.colIRange.Caption = "Range";
            this.colIRange.FieldName = "IRange";
            this.colIRange.Name = "colIRange";
            this.colIRange.Visible = true;
            this.colIRange.VisibleIndex = 12;
            this.colIRange.Width = 47;
            // 
            // colPassed
            // 
            this.colPassed.Caption = "Passed";
            this.colPassed.FieldName = "colPassed";
            this.colPassed.Name = "colPassed";
            this.colPassed.UnboundType = DevExpress.Data.UnboundColumnType.Boolean;
            this.colPassed.Visible = true;
            this.colPassed.VisibleIndex = 13;
            this.colPassed.Width = 126;
            // 
            // gridView2
            // 
            this.gridView2.GridControl = this.dGMeasurement;
            this.gridView2.Name = "gridView2";
            // 
            // pnlDemag
            // 
            this.pnlDemag.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlDemag.Controls.Add(this.lblDemagStep);
            this.pnlDemag.Controls.Add(this.cBDemagISoll);
            this.pnlDemag.Controls.Add(this.labelControl5);
            this.pnlDemag.Controls.Add(this.lblDemagResult);
            this.pnlDemag.Controls.Add(this.labelControl6);
            this.pnlDemag.Controls.Add(this.pgDemagRun);
            this.pnlDemag.Controls.Add(this.btnDemagStop);
            this.pnlDemag.Controls.Add(this.btnDemagEnd);
            this.pnlDemag.Controls.Add(this.btnDemagStart);
            this.pnlDemag.Controls.Add(this.lblState);
            this.pnlDemag.Location = new System.Drawing.Point(696, 11);
            this.pnlDemag.Name = "pnlDemag";
            this.pnlDemag.Size = new System.Drawing.Size(320, 192);
            this.pnlDemag.TabIndex = 177;
            // 
            // lblDemagStep
            // 
            this.lblDemagStep.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.lblDemagStep.Location = new System.Drawing.Point(32, 74);
            this.lblDemagStep.Name = "lblDemagStep";
            this.lblDemagStep.Size = new System.Drawing.Size(232, 13);
            this.lblDemagStep.TabIndex = 23;
            // 
            // cBDemagISoll
            // 
            this.cBDemagISoll.Location = new System.Drawing.Point(68, 38);
            this.cBDemagISoll.Name = "cBDemagISoll";
            this.cBDemagISoll.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cBDemagISoll.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("5", 5, -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("10", 10, -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("20", 20, -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("50", 50, -1)});
            this.cBDemagISoll.Size = new System.Drawing.Size(66, 20);
            this.cBDemagISoll.TabIndex = 22;
            // 
            // labelControl5
            // 
            this.labelControl5.Location = new System.Drawing.Point(32, 41);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(24, 13);
            this.labelControl5.TabIndex = 21;
            this.labelControl5.Text = "Imax";
            // 
            // lblDemagResult
            // 
            this.lblDemagResult.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.lblDemagResult.Location = new System.Drawing.Point(72, 126);
            this.lblDemagResult.Name = "lblDemagResult";
            this.lblDemagResult.Size = new System.Drawing.Size(62, 13);
            this.lblDemagResult.TabIndex = 20;
            // 
            // labelControl6
            // 
            this.labelControl6.Location = new System.Drawing.Point(32, 126);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(34, 13);
            this.labelControl6.TabIndex = 19;
            this.labelControl6.Text = "Result:";
            // 
            // pgDemagRun
            // 
            this.pgDemagRun.EditValue = 0;
            this.pgDemagRun.Enabled = false;
            this.pgDemagRun.Location = new System.Drawing.Point(30, 93);
            this.pgDemagRun.Name = "pgDemagRun";
            this.pgDemagRun.Size = new System.Drawing.Size(260, 18);
            this.pgDemagRun.TabIndex = 18;
            // 
            // btnDemagStop
            // 
            this.btnDemagStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDemagStop.Location = new System.Drawing.Point(134, 154);
            this.btnDemagStop.Name = "btnDemagStop";
            this.btnDemagStop.Size = new System.Drawing.Size(52, 23);
            this.btnDemagStop.TabIndex = 17;
            this.btnDemagStop.Text = "Stop";
            this.btnDemagStop.Click += new System.EventHandler(this.btnDemagStop_Click);
            // 
            // btnDemagEnd
            // 
            this.btnDemagEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDemagEnd.Location = new System.Drawing.Point(240, 154);
            this.btnDemagEnd.Name = "btnDemagEnd";
            this.btnDemagEnd.Size = new System.Drawing.Size(52, 23);
            this.btnDemagEnd.TabIndex = 16;
            this.btnDemagEnd.Text = "End";
            this.btnDemagEnd.Click += new System.EventHandler(this.btnDemagEnd_Click);
            // 
            // btnDemagStart
            // 
            this.btnDemagStart.Location = new System.Drawing.Point(32, 154);
            this.btnDemagStart.Name = "btnDemagStart";
            this.btnDemagStart.Size = new System.Drawing.Size(52, 23);
            this.btnDemagStart.TabIndex = 15;
            this.btnDemagStart.Text = "Start";
            this.btnDemagStart.Click += new System.EventHandler(this.btnDemagStart_Click);
            // 
            // lblState
            // 
            this.lblState.AutoSize = true;
            this.lblState.Location = new System.Drawing.Point(29, 16);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(136, 13);
            this.lblState.TabIndex = 14;
            this.lblState.Text = "Demagnetizing Transformer";
            // 
            // gCTapControl
            // 
            this.gCTapControl.Controls.Add(this.tapChangerPrim);
            this.gCTapControl.Controls.Add(this.tapChangerSec);
            this.gCTapControl.Controls.Add(this.tapChangerTer);
            this.gCTapControl.Location = new System.Drawing.Point(262, 25);
            this.gCTapControl.Name = "gCTapControl";
            this.gCTapControl.Size = new System.Drawing.Size(164, 192);
            this.gCTapControl.TabIndex = 181;
            this.gCTapControl.Text = "TapControl";
            // 
            // IWindingResistanceControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gCTapControl);
            this.Controls.Add(this.pnlDemag);
            this.Controls.Add(this.gCMessageBox);
            this.Controls.Add(this.dGMeasurement);
            this.Controls.Add(this.pnlRemote);
            this.Controls.Add(this.tabSetup);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.btnStore);
            this.Controls.Add(this.btnDemag);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.label3);
            this.MinimumSize = new System.Drawing.Size(759, 386);
            this.Name = "IWindingResistanceControl";
            this.Size = new System.Drawing.Size(759, 386);
            ((System.ComponentModel.ISupportInitialize)(this.tabSetup)).EndInit();
            this.tabSetup.ResumeLayout(false);
            this.tpgGeneral.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cBCaptionR3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cBCaptionR2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cBCaptionR1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cBWindingR3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cBWindingR2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cBWindingR1.Properties)).EndInit();
            this.tpgMode1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlQuality)).EndInit();
            this.pnlQuality.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cmbAutoStopR.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbAutoStopT.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlSettingsInterval)).EndInit();
            this.pnlSettingsInterval.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cmbModeIntervalTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtModeIntervalCount.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFixIntervalTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAutoStopAct.Properties)).EndInit();
            this.tpgRange1.ResumeLayout(false);
            this.tpgRange1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtRangeValue.Properties)).EndInit();
            this.tpgTempCorrection1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkTExt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTempCorrectionActivated.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkT3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTempExt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkT1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkT2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlRemote)).EndInit();
            this.pnlRemote.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pBCurrent.Properties)).EndInit();
            this.pnlR3Title.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ch3Enable.Properties)).EndInit();
            this.pnlSetup.ResumeLayout(false);
            this.pnlStatusFrame.ResumeLayout(false);
            this.pnlStatus.ResumeLayout(false);
            this.pnlSetupTitle.ResumeLayout(false);
            this.pnlR3.ResumeLayout(false);
            this.pnlR2Title.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ch2Enable.Properties)).EndInit();
            this.pnlR1Title.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ch1Enable.Properties)).EndInit();
            this.pnlR2.ResumeLayout(false);
            this.pnlR1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gCMessageBox)).EndInit();
            this.gCMessageBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dGMeasurement)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wRResultsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlDemag)).EndInit();
            this.pnlDemag.ResumeLayout(false);
            this.pnlDemag.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cBDemagISoll.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pgDemagRun.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gCTapControl)).EndInit();
            this.gCTapControl.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label3;
        private DevExpress.XtraTab.XtraTabPage tpgGeneral;
        private System.Windows.Forms.Label lblR3;
        private System.Windows.Forms.Label lblAlternativeCaptions;
        private DevExpress.XtraTab.XtraTabPage tpgMode1;
        private DevExpress.XtraTab.XtraTabPage tpgRange1;
        private System.Windows.Forms.Label label4;
        private DevExpress.XtraTab.XtraTabPage tpgTempCorrection1;
        private System.Windows.Forms.Label lblReference;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblChannels;
        private DevExpress.XtraEditors.SimpleButton btnSetRange;
        private System.Windows.Forms.Panel pnlR3Title;
        private System.Windows.Forms.Panel pnlSetup;
        private System.Windows.Forms.Panel pnlStatusFrame;
        private System.Windows.Forms.Label lblT3Title;
        private System.Windows.Forms.Label lblT2Title;
        private System.Windows.Forms.Label lblT1Title;
        private System.Windows.Forms.Label lblRange;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Panel pnlSetupTitle;
        private System.Windows.Forms.Panel pnlR3;
        private System.Windows.Forms.Panel pnlR2Title;
        private System.Windows.Forms.MenuItem mnuModeAuto;
        private System.Windows.Forms.Panel pnlR1Title;
        private System.Windows.Forms.Panel pnlR2;
        private System.Windows.Forms.Panel pnlR1;
        private System.Windows.Forms.Label lblAutoStop;
        private System.Windows.Forms.Label lblModeIntervalCount;
        private System.Windows.Forms.Label lblModeIntervalTime;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        /// <summary>
        /// The protected editors and labels are the ones a subclass writes live values into or
        /// reads settings from. The private ones are only driven by this class.
        /// </summary>
        protected DevExpress.XtraEditors.TextEdit txtRangeValue;
        protected DevExpress.XtraEditors.TextEdit txtTempExt;
        protected DevExpress.XtraEditors.CheckEdit chkTExt;
        protected DevExpress.XtraEditors.CheckEdit chkT3;
        protected DevExpress.XtraEditors.CheckEdit chkT2;
        protected DevExpress.XtraEditors.CheckEdit chkT1;
        protected DevExpress.XtraEditors.CheckEdit chkTempCorrectionActivated;
        protected DevExpress.XtraEditors.PanelControl pnlRemote;
        protected System.Windows.Forms.Label lblStatusText;
        protected System.Windows.Forms.Label lblRangeValue;
        protected System.Windows.Forms.Panel pnlStatus;
        protected System.Windows.Forms.Label lblStatusValue;
        protected System.Windows.Forms.Label lblTemperature1;
        protected System.Windows.Forms.Label lblTemperature2;
        protected System.Windows.Forms.Label lblTemperature3;
        protected System.Windows.Forms.Label lblR3Value;
        protected System.Windows.Forms.Label lblR1Value;
        protected System.Windows.Forms.Label lblR2Value;
        protected DevExpress.XtraEditors.ImageComboBoxEdit cBWindingR3;
        protected DevExpress.XtraEditors.ImageComboBoxEdit cBWindingR2;
        protected DevExpress.XtraEditors.ImageComboBoxEdit cBWindingR1;
        protected TapChanger tapChangerPrim;
        protected TapChanger tapChangerSec;
        protected TapChanger tapChangerTer;
        protected DevExpress.XtraEditors.SimpleButton btnStart;
        protected DevExpress.XtraEditors.SimpleButton btnDemag;
        protected DevExpress.XtraEditors.SimpleButton btnStore;
        protected DevExpress.XtraEditors.SimpleButton btnStop;
        protected DevExpress.XtraEditors.CheckEdit chkAutoStopAct;
        protected DevExpress.XtraEditors.PanelControl pnlSettingsInterval;
        protected System.Windows.Forms.Label lblReferenceC;
        private DevExpress.XtraEditors.ComboBoxEdit cBCaptionR1;
        private DevExpress.XtraEditors.ComboBoxEdit cBCaptionR3;
        private DevExpress.XtraEditors.ComboBoxEdit cBCaptionR2;
        private System.Windows.Forms.Label lblR1;
        private System.Windows.Forms.Label lblR2;
        private DevExpress.XtraTab.XtraTabControl tabSetup;
        protected DevExpress.XtraGrid.GridControl dGMeasurement;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private System.Windows.Forms.BindingSource wRResultsBindingSource;
        private DevExpress.XtraGrid.Columns.GridColumn colDate;
        private DevExpress.XtraGrid.Columns.GridColumn colTap;
        private DevExpress.XtraGrid.Columns.GridColumn colConnect;
        private DevExpress.XtraGrid.Columns.GridColumn colTemp1;
        private DevExpress.XtraGrid.Columns.GridColumn colTemp2;
        private DevExpress.XtraGrid.Columns.GridColumn colTemp3;
        private DevExpress.XtraGrid.Columns.GridColumn colTempExt;
        private DevExpress.XtraGrid.Columns.GridColumn colR;
        private DevExpress.XtraGrid.Columns.GridColumn colRDev;
        private DevExpress.XtraGrid.Columns.GridColumn colI;
        private DevExpress.XtraGrid.Columns.GridColumn colIRange;
        private DevExpress.XtraGrid.Columns.GridColumn colPassed;
        private System.Windows.Forms.Button btnModeInterval;
        private System.Windows.Forms.Button btnModeContinuous;
        private System.Windows.Forms.Button btnModeSingle;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl lblSetupTitle;
        private DevExpress.XtraEditors.LabelControl lblMessageBoxMessage;
        private DevExpress.XtraEditors.GroupControl gCMessageBox;
        protected DevExpress.XtraEditors.CheckEdit chkFixIntervalTime;
        private DevExpress.XtraEditors.TextEdit txtModeIntervalCount;
        protected DevExpress.XtraEditors.ImageComboBoxEdit cmbAutoStopT;
        protected DevExpress.XtraEditors.ImageComboBoxEdit cmbAutoStopR;
        protected DevExpress.XtraEditors.ImageComboBoxEdit cmbModeIntervalTime;
        private DevExpress.XtraEditors.PanelControl pnlQuality;
        private DevExpress.XtraGrid.Columns.GridColumn colRCalc;
        private DevExpress.XtraGrid.Columns.GridColumn colRelTime;
        protected AutoStopSymbol autoStopCh1;
        protected AutoStopSymbol autoStopCh3;
        protected AutoStopSymbol autoStopCh2;
        protected TempCorrSymbol tempCorrCh1;
        protected TempCorrSymbol tempCorrCh3;
        protected TempCorrSymbol tempCorrCh2;
        protected DevExpress.XtraEditors.CheckEdit ch1Enable;
        protected DevExpress.XtraEditors.CheckEdit ch3Enable;
        protected DevExpress.XtraEditors.CheckEdit ch2Enable;
        private DevExpress.XtraEditors.PanelControl pnlDemag;
        private DevExpress.XtraEditors.ImageComboBoxEdit cBDemagISoll;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.SimpleButton btnDemagStop;
        private DevExpress.XtraEditors.SimpleButton btnDemagEnd;
        private DevExpress.XtraEditors.SimpleButton btnDemagStart;
        private System.Windows.Forms.Label lblState;
        protected DevExpress.XtraEditors.LabelControl lblDemagResult;
        protected DevExpress.XtraEditors.MarqueeProgressBarControl pgDemagRun;
        protected DevExpress.XtraEditors.LabelControl lblDemagStep;
        protected DevExpress.XtraEditors.ProgressBarControl pBCurrent;
        private DevExpress.XtraEditors.GroupControl gCTapControl;

        /// <summary>
        /// Set by either NewMeasurement overload or by SelectMeasurement(row, transformer). Nearly
        /// every member below reads it without a null check.
        /// </summary>
        protected Peldetix.DataAdapter.Transformer Transformer;
        /// <summary>
        /// Header row of the measurement shown in the control. It is null until ShowReport or
        /// SelectMeasurement(row, transformer) assigns it, and EnableMeasure is the only member
        /// that checks for null.
        /// </summary>
        protected Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow CurrentMeasurement;
        /// <summary>
        /// Mode chosen in the UI, written by SelectMode. It can differ from the header's stored
        /// Mode once results exist, which is what NewMeasurement() checks.
        /// </summary>
        protected Peldetix.DataAdapter.DataAdapter.WRMode ApplicationMode;

        /// <summary>
        /// Holt das Control
        /// </summary>
        public void GetControl(ref System.Windows.Forms.Control Ctrl)
        {
            // Returns this control through the ref parameter, so the caller's variable is replaced
            // by this instance.
            Ctrl = this;
        }

        public System.Windows.Forms.Control Control
        {
            get
            {
                return this;
            }
        }

        public Peldetix.DataAdapter.DataAdapter.DeviceType DeviceType
        {
            get { return Peldetix.DataAdapter.DataAdapter.DeviceType.WindingResistance; }
        }

        /// <summary>
        /// Builds the designer layout, then adjusts it.
        /// </summary>
        public IWindingResistanceControl()
        {
            InitializeComponent();

            // The demag panel is laid over the remote panel's position and stays hidden until the
            // Demag button shows it.
            pnlDemag.Location = pnlRemote.Location;
            pnlDemag.Visible = false;

            // Supplies the computed Tap, R Calc, R Dev and Passed cells of the results grid.
            gridView1.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(gridView1_CustomUnboundColumnData);
            // Stores the designer sizes of the three channel panels, so that
            // InitializeResultPanels can restore them before each re-layout.
            sPnlCh1 = pnlR1.Size;
            sPnlCh2 = pnlR2.Size;
            sPnlCh3 = pnlR3.Size;
        }

        ~IWindingResistanceControl()
        {

        }

        /// <summary>
        /// Ist Messung freigegeben
        /// </summary>
        public void EnableMeasure(bool enable, bool connected)
        {
            // Stays false when no measurement is selected, so the mode and temperature tabs then
            // follow enable alone.
            bool bHasValues = false;
            if (null != CurrentMeasurement )
            {
                bHasValues = (Transformer.GetResultsWR(CurrentMeasurement).Length > 0);
            }

            // The four action buttons and the live panel appear only while connected. Start and
            // Demag follow enable, and Stop is the inverse: with enable false and connected true,
            // all four are shown, Start and Demag are disabled and Stop is enabled.
            pnlRemote.Visible = connected;
            dGMeasurement.Enabled = enable;
            btnStart.Visible = connected;
            btnDemag.Visible = connected;
            btnStore.Visible = connected;
            btnStop.Visible = connected;
            btnStart.Enabled = enable;
            btnDemag.Enabled = enable;
            btnStop.Enabled = !enable;

            // Mode and temperature correction are locked once the measurement has results, so
            // these settings cannot change after values are recorded. The General tab only follows
            // enable.
            enableTap(tpgGeneral, enable);
            enableTap(tpgMode1, enable && !bHasValues);
            enableTap(tpgTempCorrection1, enable && !bHasValues);
            // enableTap has just disabled this box along with its tab page. This line turns it
            // back on in every case, so the external temperature stays editable.
            txtTempExt.Enabled = true;

            tapChangerPrim.SetEnable(connected);
            tapChangerSec.SetEnable(connected);
            tapChangerTer.SetEnable(connected);
        }

        /// <summary>
        /// Sets Enabled only on the page's direct children. Editors nested inside a panel are
        /// grayed through their parent panel rather than individually.
        /// </summary>
        private void enableTap(DevExpress.XtraTab.XtraTabPage Page, bool enable)
        {
            foreach (System.Windows.Forms.Control ctrl in Page.Controls)
            {
                ctrl.Enabled = enable;
            }
        }

        /// <summary>
        /// Pairs the selected caption text with the winding row chosen for channel 1. If no caption
        /// is selected, EditValue is null and ToString throws a NullReferenceException.
        /// </summary>
        protected Peldetix.DataAdapter.ProfilTypes.WindingTerminalType R1Caption
        {
            get
            {
                return new Peldetix.DataAdapter.ProfilTypes.WindingTerminalType(cBCaptionR1.EditValue.ToString(), (Peldetix.DataAdapter.TrafoProfilStructure.WindingSystemRow)cBWindingR1.EditValue);
            }
        }

        protected Peldetix.DataAdapter.ProfilTypes.WindingTerminalType R2Caption
        {
            get
            {
                return new Peldetix.DataAdapter.ProfilTypes.WindingTerminalType(cBCaptionR2.EditValue.ToString(), (Peldetix.DataAdapter.TrafoProfilStructure.WindingSystemRow)cBWindingR2.EditValue);
            }
        }

        protected Peldetix.DataAdapter.ProfilTypes.WindingTerminalType R3Caption
        {
            get
            {
                return new Peldetix.DataAdapter.ProfilTypes.WindingTerminalType(cBCaptionR3.EditValue.ToString(), (Peldetix.DataAdapter.TrafoProfilStructure.WindingSystemRow)cBWindingR3.EditValue);
            }
        }

        /// <summary>
        /// The tap row currently chosen in the primary tap changer. TapSec and TapTer do the same
        /// for the other two.
        /// </summary>
        protected Peldetix.DataAdapter.TrafoProfilStructure.SetupTapsRow TapPrim
        {
            get
            {
                return tapChangerPrim.CurrentTap;
            }
        }

        protected Peldetix.DataAdapter.TrafoProfilStructure.SetupTapsRow TapSec
        {
            get
            {
                return tapChangerSec.CurrentTap;
            }
        }

        protected Peldetix.DataAdapter.TrafoProfilStructure.SetupTapsRow TapTer
        {
            get
            {
                return tapChangerTer.CurrentTap;
            }
        }

        /// <summary>
        /// Rebuilds a caption list from the terminals that the profile's standard defines for the
        /// chosen winding row, then selects defaultIndex. Old items are cleared first, so switching
        /// the winding never leaves terminals from another winding. It reads CurrentMeasurement, so
        /// it fails before a measurement is selected.
        /// </summary>
        private void SetCaptions(DevExpress.XtraEditors.ComboBoxEdit Winding, DevExpress.XtraEditors.ComboBoxEdit Caption, int defaultIndex)
        {
            Caption.Properties.Items.Clear();
            Peldetix.DataAdapter.ProfilTypes.WindingTerminalType[] ColCaptions = Peldetix.DataAdapter.ProfilTypes.GetWindingTerminals(CurrentMeasurement.TrafoCheckRow.ProfilesRow.Standard, (Peldetix.DataAdapter.TrafoProfilStructure.WindingSystemRow)Winding.EditValue);

            foreach (Peldetix.DataAdapter.ProfilTypes.WindingTerminalType t in ColCaptions)
            {
                Caption.Properties.Items.Add(t);
            }

            Caption.SelectedIndex = defaultIndex;
        }

        /// <summary>
        /// Fires when SelectMeasurement sets SelectedIndex, as well as on user choice, so the
        /// captions are filled whenever the winding lists are. The cast works because
        /// ImageComboBoxEdit derives from ComboBoxEdit.
        /// </summary>
        private void cBWindingR1_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetCaptions((DevExpress.XtraEditors.ComboBoxEdit)sender, cBCaptionR1, 0);
        }

        private void cBWindingR2_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetCaptions((DevExpress.XtraEditors.ComboBoxEdit)sender, cBCaptionR2, 0);
        }

        private void cBWindingR3_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetCaptions((DevExpress.XtraEditors.ComboBoxEdit)sender, cBCaptionR3, 0);
        }

        /// <summary>
        /// The item values are the WindingSystemRow objects added in SelectMeasurement(), so the
        /// cast returns the row itself. With nothing selected it returns null.
        /// </summary>
        protected Peldetix.DataAdapter.TrafoProfilStructure.WindingSystemRow WindingCh1 { get { return (Peldetix.DataAdapter.TrafoProfilStructure.WindingSystemRow)cBWindingR1.EditValue; } }
        protected Peldetix.DataAdapter.TrafoProfilStructure.WindingSystemRow WindingCh2 { get { return (Peldetix.DataAdapter.TrafoProfilStructure.WindingSystemRow)cBWindingR2.EditValue; } }
        protected Peldetix.DataAdapter.TrafoProfilStructure.WindingSystemRow WindingCh3 { get { return (Peldetix.DataAdapter.TrafoProfilStructure.WindingSystemRow)cBWindingR3.EditValue; } }

        protected bool TCTEnabled { get { return chkTempCorrectionActivated.Checked; } }
        protected bool TCT1Enabled { get { return chkT1.Checked; } }
        protected bool TCT2Enabled { get { return chkT2.Checked; } }
        protected bool TCT3Enabled { get { return chkT3.Checked; } }
        protected bool TCTExtEnabled { get { return chkTExt.Checked; } }
        /// <summary>
        /// Parses the external temperature using the current culture. For example "20" gives 20f,
        /// while "abc" or an empty box makes Convert throw and the getter returns NaN instead.
        /// </summary>
        protected float TCTExtValue
        {
            get
            {
                try
                {
                    return Convert.ToSingle(txtTempExt.Text);
                }
                catch
                {
                    return float.NaN;
                }
            }
        }

        /// <summary>
        /// Reference temperature from the profile. It is the same value SelectMeasurement writes
        /// into the reference label.
        /// </summary>
        protected float TCTRefValue { get { return CurrentMeasurement.TrafoCheckRow.ProfilesRow.WRTCRef; } }
        protected float TCTCorrCoef { get { return Convert.ToSingle(txtTempExt.Text); } }
        protected TempCorrectionMaterial TCTMat { get { return TempCorrectionMaterial.Aluminium; } }

        protected bool AutoStopAct { get { return chkAutoStopAct.Checked; } }
        /// <summary>
        /// These return the selected positions in the lists, not their item values, and -1 when
        /// nothing is selected.
        /// </summary>
        protected int AutoStopTime { get { return cmbAutoStopT.SelectedIndex; } }
        protected int AutoStopRel { get { return cmbAutoStopR.SelectedIndex; } }

        /// <summary>
        /// Unboxes EditValue directly. A null value throws a NullReferenceException, and a value
        /// that is not a boxed int throws an InvalidCastException.
        /// </summary>
        protected int IntervalTime { get { return (int)cmbModeIntervalTime.EditValue; } }
        /// <summary>
        /// Parsed as a 16-bit integer, so a count above 32767 or non-numeric text throws instead of
        /// returning.
        /// </summary>
        protected int IntervalCount { get { return Convert.ToInt16(txtModeIntervalCount.Text); } }
        protected bool FixIntervalTime { get { return chkFixIntervalTime.Checked; } }

        /// <summary>
        /// The designer items carry the ints 5, 10, 20 and 50 as values. For example, choosing "20"
        /// gives 20f, and a null EditValue converts to 0.
        /// </summary>
        protected float DemagISoll { get { return Convert.ToSingle(cBDemagISoll.EditValue); } }

        /// <summary>
        /// Refills the winding lists and tap changers and re-filters the grid for
        /// CurrentMeasurement. It needs Transformer and CurrentMeasurement set, so the public
        /// overload calls it last.
        /// </summary>
        public virtual void SelectMeasurement()
        {
            cBWindingR1.Properties.Items.Clear();
            cBWindingR2.Properties.Items.Clear();
            cBWindingR3.Properties.Items.Clear();

            // Each winding system appears in all three lists under its standard-specific name plus
            // the vector group. The same item instance is added to each list.
            foreach (Peldetix.DataAdapter.TrafoProfilStructure.WindingSystemRow Row in Transformer.WindingSystems)
            {
                string sWsName = Peldetix.DataAdapter.clStandard.Get(CurrentMeasurement.TrafoCheckRow.ProfilesRow.Standard).GetNameWs(Row.WindingSystem) + " " + Row.Schaltgruppe;
                var item = new DevExpress.XtraEditors.Controls.ImageComboBoxItem(sWsName, Row);
                cBWindingR1.Properties.Items.Add(item);
                cBWindingR2.Properties.Items.Add(item);
                cBWindingR3.Properties.Items.Add(item);
            }

            // Setting the index raises SelectedIndexChanged, which fills the matching caption list
            // with index 0 selected.
            cBWindingR1.SelectedIndex = 0;
            cBWindingR2.SelectedIndex = 0;
            cBWindingR3.SelectedIndex = 0;

            long lId = CurrentMeasurement.TrafoCheckRow.ProfilesRow.ProfilId;

            // Each tap changer gets the taps of its own winding system from the same Transformer.
            tapChangerPrim.SetTaps(Transformer, Transformer.GetWindingSystem(Peldetix.DataAdapter.DataAdapter.WS.Primary));
            tapChangerSec.SetTaps(Transformer, Transformer.GetWindingSystem(Peldetix.DataAdapter.DataAdapter.WS.Secondary));
            tapChangerTer.SetTaps(Transformer, Transformer.GetWindingSystem(Peldetix.DataAdapter.DataAdapter.WS.Tertiary));

            // Replaces the designer binding source with the whole results table. The row filter on
            // its DefaultView then hides every row whose header id differs from the current one.
            dGMeasurement.DataSource = Transformer._structure.WRResults;
            Transformer._structure.WRResults.DefaultView.RowFilter = Peldetix.DataAdapter.Transformer.Select(Transformer._structure.WRResults.HeaderIdColumn, CurrentMeasurement.HeaderId);
        }

        /// <summary>
        /// Creates and returns a new header row for the given check, in Single mode with auto stop
        /// on. It stores only the Transformer and leaves CurrentMeasurement unchanged.
        /// </summary>
        public System.Data.DataRow NewMeasurement(Peldetix.DataAdapter.TrafoProfilStructure.TrafoCheckRow TrafoCheck, Peldetix.DataAdapter.Transformer Transformer)
        {
            this.Transformer = Transformer;
            Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow Measurement = Transformer.AddMeasurementWR(TrafoCheck, string.Empty);

            Measurement.Mode = WRModeCode.ToCode(Peldetix.DataAdapter.DataAdapter.WRMode.Single);
            Measurement.AutoStopAct = true;

            return Measurement;
        }

        /// <summary>
        /// A mode change after results exist cannot be written back by SelectMode, so it is handled
        /// here by starting a new header. For example, with a Single header that already holds
        /// results and Interval chosen, a new Interval header is added and selected. When the modes
        /// match, nothing happens.
        /// </summary>
        protected void NewMeasurement()
        {
            if (ApplicationMode != WRModeCode.ToMode(CurrentMeasurement.Mode))
            {
                Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow NewMeasurement = Transformer.AddMeasurementWR(CurrentMeasurement.TrafoCheckRow, string.Empty);
                NewMeasurement.Mode = WRModeCode.ToCode(ApplicationMode);
                SelectMeasurement(NewMeasurement, Transformer);
            }
        }

        /// <summary>
        /// Assigns CurrentMeasurement as a side effect, then prints through the report shower. A
        /// user layout file replaces the standard layout when the configuration asks for it. The
        /// report reads the whole data set and is narrowed by the header, profile and check id
        /// parameters.
        /// </summary>
        public void ShowReport(System.Data.DataRow Measurement, Peldetix.DataAdapter.Transformer Transformer)
        {
            CurrentMeasurement = Measurement as Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow;
            Peldetix.DataAdapter.TrafoProfilStructure.ProfilesRow Profil = CurrentMeasurement.TrafoCheckRow.ProfilesRow;
            Base.IWindingResistanceReport Report = new IWindingResistanceReport(Transformer);

            Toolbox.RemoteApp.Remote.Config cfg = Toolbox.RemoteApp.Remote.Config.getInstance();
            if (cfg.UseStandardReportWindingRes == false)
            {
                Report.LoadLayout(cfg.AddReportWindingResFile);
            }
            Report.DataSource = CurrentMeasurement.Table.DataSet;
            Report.HeaderId.Value = CurrentMeasurement.HeaderId;
            Report.ProfilId.Value = Profil.ProfilId;
            Report.TrafoCheckId.Value = CurrentMeasurement.TrafoCheckId;
            Report.PageHeaderMeasDate.Text = CurrentMeasurement.Date.ToShortDateString() + " " + CurrentMeasurement.Date.ToShortTimeString();
            Report.ReportDate.Text = System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToShortTimeString();
            new Peldetix.Toolbox.RemoteApp.Library.ReportShower().ShowNow(Report);
        }

        /// <summary>
        /// Binds to the current header row by column name, so CurrentMeasurement must already be
        /// assigned.
        /// </summary>
        private void DataBindHeader(System.Windows.Forms.Control ctrl, System.Data.DataColumn column)
        {
            Peldetix.Toolbox.RemoteApp.Library.Forms.DataBind(ctrl, CurrentMeasurement, column.ColumnName);
        }

        /// <summary>
        /// The cast sends the call to the Control overload. Without it, the call would resolve back
        /// to this method and recurse.
        /// </summary>
        private void DataBindHeader(DevExpress.XtraEditors.ImageComboBoxEdit ctrl, System.Data.DataColumn column)
        {
            DataBindHeader(ctrl as System.Windows.Forms.Control, column);
        }
        /// <summary>
        /// Switches the control to another measurement. The order matters: handlers move to the new
        /// Transformer, editors are bound, the mode is applied, then the lists are filled. A row
        /// that is not a WRHeaderRow leaves CurrentMeasurement null and fails further on.
        /// </summary>
        public virtual void SelectMeasurement(System.Data.DataRow Measurement, Peldetix.DataAdapter.Transformer Transformer)
        {
            CurrentMeasurement = Measurement as Peldetix.DataAdapter.TrafoProfilStructure.WRHeaderRow;
            // Detaches from the previous Transformer's tables, so repeated selections do not stack
            // handlers or keep refreshing from an old data set.
            if (this.Transformer != null)
            {
                this.Transformer._structure.SetupTaps.ColumnChanged -= new System.Data.DataColumnChangeEventHandler(SetupTaps_ColumnChanged);
                this.Transformer._structure.Profiles.ColumnChanged -= new System.Data.DataColumnChangeEventHandler(Profiles_ColumnChanged);
            }
            this.Transformer = Transformer;

            Transformer._structure.SetupTaps.ColumnChanged += new System.Data.DataColumnChangeEventHandler(SetupTaps_ColumnChanged);
            Transformer._structure.Profiles.ColumnChanged += new System.Data.DataColumnChangeEventHandler(Profiles_ColumnChanged);

            DataBindHeader(chkTempCorrectionActivated, Transformer._structure.WRHeader.TCTEnableColumn);

            DataBindHeader(chkT1, Transformer._structure.WRHeader.TCT1EnableColumn);
            DataBindHeader(chkT2, Transformer._structure.WRHeader.TCT2EnableColumn);
            DataBindHeader(chkT3, Transformer._structure.WRHeader.TCT3EnableColumn);
            DataBindHeader(chkTExt, Transformer._structure.WRHeader.TCTExtEnableColumn);

            DataBindHeader(this.cmbAutoStopR, Transformer._structure.WRHeader.AutoStopRelColumn);
            DataBindHeader(this.cmbAutoStopT, Transformer._structure.WRHeader.AutoStopTimeColumn);
            DataBindHeader(this.chkAutoStopAct, Transformer._structure.WRHeader.AutoStopActColumn);
            DataBindHeader(this.chkFixIntervalTime, Transformer._structure.WRHeader.FixIntervalTimeColumn);
            DataBindHeader(this.cmbModeIntervalTime, Transformer._structure.WRHeader.IntervalTimeColumn);
            DataBindHeader(this.txtModeIntervalCount, Transformer._structure.WRHeader.IntervalCountColumn);

            // Shows the profile's reference temperature, for example "25 °C" for a value of 25.
            lblReferenceC.Text = string.Format("{0} °C", CurrentMeasurement.TrafoCheckRow.ProfilesRow.WRTCRef);

            // Runs before SelectMeasurement(), because SelectMode writes the mode into the new
            // header when it has no results yet.
            SelectMode(WRModeCode.ToMode(CurrentMeasurement.Mode));

            SelectMeasurement();
        }

        /// <summary>
        /// Start, Store, Stop, Set Range and the demag Start and Stop buttons do nothing in this
        /// class. A subclass overrides them.
        /// </summary>
        protected virtual void btnStart_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only shows the demag panel over the live values. The End button hides it again.
        /// </summary>
        protected virtual void btnDemag_Click(object sender, EventArgs e)
        {
            pnlDemag.Visible = true;
        }

        protected virtual void btnStore_Click(object sender, EventArgs e)
        {
        }

        protected virtual void btnStop_Click(object sender, EventArgs e)
        {
        }

        protected virtual void btnSetRange_Click(object sender, EventArgs e)
        {
        }

        protected virtual void btnDemagStart_Click(object sender, EventArgs e)
        {

        }

        protected virtual void btnDemagStop_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Lays out one, two or three channel panels inside the fixed block height. With the
        /// designer sizes, nHeight is 15+47+15+48+15+48+6 = 194. For one channel, pnlR1 becomes
        /// 194-15-1 = 178 high with its value label at (178-32)/2 = 73. Any other channel count
        /// only restores the stored sizes and changes no visibility.
        /// </summary>
        protected void InitializeResultPanels(int byUChannels)
        {
            // Sizes are restored first, so nHeight comes from the designer sizes and not from a
            // previous call's stretched panels.
            pnlR1.Size = sPnlCh1;
            pnlR2.Size = sPnlCh2;
            pnlR3.Size = sPnlCh3;

            int nHeight = pnlR1Title.Height + pnlR1.Height + pnlR2Title.Height + pnlR2.Height + pnlR3Title.Height + pnlR3.Height + 6;

            if ((byUChannels == 1))
            {
                pnlR2Title.Visible = false;
                pnlR2.Visible = false;
                pnlR3Title.Visible = false;
                pnlR3.Visible = false;

                pnlR1.Height = nHeight - pnlR1Title.Height - 1;
                lblR1Value.Top = (pnlR1.Height - lblR1Value.Height) / 2;
            }
            else
                if ((byUChannels == 2))
                {
                    pnlR3Title.Visible = false;
                    pnlR3.Visible = false;

                    // Two channels split the block in half. pnlR2Title moves to 97 and pnlR2 to
                    // 112, both panels become 97-15-1 = 81 high, and each value label is placed at
                    // (81-32)/2 = 24.
                    pnlR2Title.Top = nHeight / 2;
                    pnlR2.Top = pnlR2Title.Top + pnlR2Title.Height;

                    pnlR1.Height = pnlR2Title.Top - pnlR1.Top - 1;
                    pnlR2.Height = pnlR1.Height;
                    lblR1Value.Top = (pnlR1.Height - lblR1Value.Height) / 2;
                    lblR2Value.Top = (pnlR2.Height - lblR2Value.Height) / 2;
                }
        }

        /// <summary>
        /// Records the chosen mode, highlights its button in yellow and sets the dependent editors.
        /// It reads CurrentMeasurement and Transformer, so it needs a selected measurement.
        /// </summary>
        protected void SelectMode(Peldetix.DataAdapter.DataAdapter.WRMode Mode)
        {
            ApplicationMode = Mode;

            btnModeSingle.BackColor = SystemColors.Control;
            btnModeContinuous.BackColor = SystemColors.Control;
            btnModeInterval.BackColor = SystemColors.Control;

            switch (Mode)
            {
                // Single mode forces auto stop on and locks the box. The other modes leave its
                // value and let the user change it.
                case Peldetix.DataAdapter.DataAdapter.WRMode.Single:
                    btnModeSingle.BackColor = Color.Yellow;
                    chkAutoStopAct.Checked = true;
                    chkAutoStopAct.Enabled = false;
                    break;
                case Peldetix.DataAdapter.DataAdapter.WRMode.Continuous:
                    btnModeContinuous.BackColor = Color.Yellow;
                    chkAutoStopAct.Enabled = true;
                    break;
                case Peldetix.DataAdapter.DataAdapter.WRMode.Interval:
                    btnModeInterval.BackColor = Color.Yellow;
                    chkAutoStopAct.Enabled = true;
                    break;
            }

            // Interval count, time and fix settings are editable only in Interval mode.
            pnlSettingsInterval.Enabled = (ApplicationMode == Peldetix.DataAdapter.DataAdapter.WRMode.Interval);

            // The header's stored mode is only rewritten while it has no results. Otherwise it
            // keeps the mode its values were taken in, and NewMeasurement() starts a new header
            // instead.
            if (Transformer.GetResultsWR(CurrentMeasurement).Length == 0)
            {
                CurrentMeasurement.Mode = WRModeCode.ToCode(ApplicationMode);
            }

            // In Interval mode the Store button is relabeled Timer and enabled. Otherwise it reads
            // Store and is disabled.
            if (Mode == Peldetix.DataAdapter.DataAdapter.WRMode.Interval)
            {
                btnStore.Text = "Timer";
                btnStore.Enabled = true;
            }
            else
            {
                btnStore.Text = "Store";
                btnStore.Enabled = false;
            }
        }

        private void btnModeSingle_Click(object sender, EventArgs e)
        {
            SelectMode(Peldetix.DataAdapter.DataAdapter.WRMode.Single);
        }

        private void btnModeContinuos_Click(object sender, EventArgs e)
        {
            SelectMode(Peldetix.DataAdapter.DataAdapter.WRMode.Continuous);
        }

        private void btnModeInterval_Click(object sender, EventArgs e)
        {
            SelectMode(Peldetix.DataAdapter.DataAdapter.WRMode.Interval);
        }

        /// <summary>
        /// Computes the calculated result, deviation and pass flag for the row on every cell
        /// request. It then answers whichever unbound column was asked for.
        /// </summary>
        private void gridView1_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
        {
            // The row handle maps to a DataRowView of the filtered results table, whose Row is the
            // typed results row.
            System.Data.DataRowView drView = (System.Data.DataRowView)dGMeasurement.DefaultView.GetRow(e.RowHandle);
            Peldetix.DataAdapter.TrafoProfilStructure.WRResultsRow WrResult = (Peldetix.DataAdapter.TrafoProfilStructure.WRResultsRow)drView.Row;
            float fRCalc = 0;
            float fRDev = 0;
            bool bPassed = false;

            Transformer.GetResultCalcWR(WrResult, ref fRCalc, ref fRDev, ref bPassed);

            if (e.Column == colTap)
            {
                // Shows the winding system name from the profile's standard, followed by the tap
                // designation.
                string sWsName = Peldetix.DataAdapter.clStandard.Get(WrResult.WRHeaderRow.TrafoCheckRow.ProfilesRow.Standard).GetNameWs(WrResult.SetupTapsRow.WindingSystemRow.WindingSystem);
                e.Value = sWsName + " " + WrResult.SetupTapsRow.Bezeichnung;
            }
            else if (e.Column == colDate)
            {
                // Bei Messung mit Werte-Protokoll soll auch im Datum die Rel.Zeit erscheinen
                if (WRModeCode.ToMode(WrResult.WRHeaderRow.Mode) == Peldetix.DataAdapter.DataAdapter.WRMode.Single)
                {
                    e.Value = WrResult.Date.ToLongTimeString();
                }
            }
            else if (e.Column == colRCalc)
            {
                e.Value = Peldetix.DataAdapter.Format.FormatWR.FormatWR50.FormatResult(WrResult.I, fRCalc, WrResult.IRange);
            }
            else if (e.Column == colRDev)
            {
                // Shown with one decimal in the current culture, so 1.234 becomes "1.2".
                e.Value = fRDev.ToString("0.0");
            }
            else if (e.Column == colPassed)
            {
                e.Value = bPassed;
            }
        }

        /// <summary>
        /// Designer sizes of the channel panels, captured in the constructor and restored by
        /// InitializeResultPanels.
        /// </summary>
        private System.Drawing.Size sPnlCh1;
        private System.Drawing.Size sPnlCh2;
        private System.Drawing.Size sPnlCh3;

        /// <summary>
        /// The computed grid cells are built on demand from tap rows. A change to a tap's nominal
        /// resistance or designation therefore needs a refresh, so that they are requested again.
        /// </summary>
        private void SetupTaps_ColumnChanged(object sender, System.Data.DataColumnChangeEventArgs e)
        {
            if (e.Column == Transformer._structure.SetupTaps.RnomColumn || e.Column == Transformer._structure.SetupTaps.BezeichnungColumn)
            {
                dGMeasurement.RefreshDataSource();
            }
        }

        /// <summary>
        /// A change to the profile's maximum resistance deviation likewise refreshes the grid, so
        /// the computed cells are requested again.
        /// </summary>
        private void Profiles_ColumnChanged(object sender, System.Data.DataColumnChangeEventArgs e)
        {
            if (e.Column == Transformer._structure.Profiles.MaxResistanceDevColumn)
            {
                dGMeasurement.RefreshDataSource();
            }
        }

        /// <summary>
        /// Reuses the single overlay group box. A second call replaces the first message instead of
        /// adding another.
        /// </summary>
        protected void ShowMessage(string Title, string Text)
        {
            gCMessageBox.Text = Title;
            lblMessageBoxMessage.Text = Text;
            gCMessageBox.Visible = true;
        }

        protected void HideMessage()
        {
            gCMessageBox.Visible = false;
        }

        /// <summary>
        /// The channel and external checkboxes are usable only while temperature correction is
        /// activated.
        /// </summary>
        private void chkTempCorrectionActivated_CheckedChanged(object sender, EventArgs e)
        {
            chkT1.Enabled = chkTempCorrectionActivated.Checked;
            chkT2.Enabled = chkTempCorrectionActivated.Checked;
            chkT3.Enabled = chkTempCorrectionActivated.Checked;
            chkTExt.Enabled = chkTempCorrectionActivated.Checked;
        }

        /// <summary>
        /// The stop condition lists are usable only while the quality assistant is checked.
        /// </summary>
        private void chkAutoStopAct_CheckedChanged(object sender, EventArgs e)
        {
            pnlQuality.Enabled = chkAutoStopAct.Checked;
        }

        /// <summary>
        /// Hides the demag panel again, revealing the live values beneath it.
        /// </summary>
        private void btnDemagEnd_Click(object sender, EventArgs e)
        {
            pnlDemag.Visible = false;
        }

        private void cBWinding_EditValueChanged(object sender, EventArgs e)
        {

        }




    }
}
#pragma warning restore 1591
