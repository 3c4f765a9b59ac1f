/*
 * Provides the device's full-screen setup dialog as one shared form, and keeps the operator list
 * in a static dataset loaded from Operators.xml under the board's config path. Callers use the
 * static Show, which creates the instance on first use, picks a tab, enables the image buttons,
 * binds the operator grid and runs the form modally. After the form closes, the chosen operator is
 * moved to the first row and the list is saved if it changed. The General, Operators and Colors
 * pages are built here; three more pages come from IuctlSetupPage objects that reload, refresh and
 * commit their own values into the shared Config. Settings collect in Config during the dialog and
 * are saved when OK, Enter, Escape or a grid double-click commits them; the color presets save at
 * once.
 */
using System;
using Peldetix.Library.CE.Forms;
using System.Drawing;
using System.Windows.Forms;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Resources;
using Peldetix.Library.CE.Settings;
using Peldetix.Firmware.CT1.Drivers.Prt;
using Peldetix.Firmware.CT1.LicenseManager;
using Peldetix.Firmware.CT1.FirmwareUpdate;
using Peldetix.Firmware.CT1.Res;
using System.IO;
using System.Data;
using System.Windows.Forms.Layout;
using Peldetix.Library.CE.LicenseManager;
using Peldetix.Library.CT1;
using Peldetix.Library.CE;
using ColorDialog = Peldetix.Library.CE.Forms.ColorDialog;

namespace Peldetix.Firmware.CT1.Settings
{
    internal class Setup : ExtendedForm
    {
        #region Token : Private fields 
        private Button btnBackground;
        private Label lblBackground;
        private Label lblHeader;
        private Button btnHeader;
        private Button btnHeaderText;
        private Label lblPanels;
        private Button btnPanel;
        private Label lblDefaultB;
        private Label lblDefaultA;
        private PictureBox pBxOutdoorColors;
        private PictureBox pBxIndoorColors;
        private Resco.Controls.CommonControls.TabControl tabSetup;
        private Resco.Controls.CommonControls.TabPage tpgOperators;
        private Resco.Controls.CommonControls.TabPage tpgColors;
        private Resco.Controls.CommonControls.TabPage tpgGeneral;
        private Resco.Controls.OutlookControls.ImageButton btnAbout;
        private Resco.Controls.OutlookControls.ImageButton btnFirmwareUpdate;
        private Resco.Controls.OutlookControls.ImageButton btnLanguage;
        private Label lblService;
        private Label lblLanguage;
        private Label lblUpdate;
        private Label lblclock;
        private Label lblAbout;
        private Label lblLicense;
        private Resco.Controls.OutlookControls.ImageButton btnLicenseCode;
        private Label lblCursor;
        private Resco.Controls.OutlookControls.ImageButton btnCursor;
        private Resco.Controls.OutlookControls.ImageButton btnServiceMode;
        private Resco.Controls.OutlookControls.ImageButton btnClockSettings;
        private Button btnOK;
        private Panel pnlCmdButtons;
        private Resco.Controls.SmartGrid.SmartGrid sgOperators;
        private Button btnOperatorAdd;
        private Button btnOperatorModify;
        private Button btnOpeatorDelete;
        private Resco.Controls.SmartGrid.Column cName;
        private Resco.Controls.SmartGrid.Column cSurName1;
        private CheckBox ckbOperatorQueryPowerOn;
        #endregion

        #region CodeToken : Private fields Used for smart codes 

        /// <summary>
        /// Shared configuration taken once in the constructor; every handler writes into it, and it
        /// is persisted only by the explicit _cfg.Save() calls.
        /// </summary>
        private Config _cfg;
        /// <summary>
        /// True only while InitializeForm refreshes the controls, so the cursor handler does not
        /// act on values that are just being loaded.
        /// </summary>
        private bool _Initialize;
        private IDeviceControl _dc;
        /// <summary>
        /// Set when the dialog ends with Abort, read back through ShutdownInitiated; being static,
        /// it survives the form instance.
        /// </summary>
        private static bool _sShutdownInitiated;
        /// <summary>
        /// Index of the tab the user last had open, reused by Show when no ShowMode is given; it
        /// starts at 0 as a static int.
        /// </summary>
        private static int _sLastActiveTab;
        /// <summary>
        /// Decides in RefreshControls whether the color-editing labels and buttons on the Colors
        /// page are shown.
        /// </summary>
        private static bool _sServiceModeUnlocked = false;
        /// <summary>
        /// The one Setup instance created by GetInstance and reused by every Show call, so control
        /// state carries over between openings.
        /// </summary>
        private static Setup _this;
        private static object mutex = new object();

        #endregion

        #region Token : Internal and protected fields 
        /// <summary>
        /// Operator table shared by the whole program; filled by the static constructor and
        /// replaced by MakeOperatorActive when the order changes.
        /// </summary>
        public static dsOperator Operators = new dsOperator();
        #endregion
        /// <summary>
        /// Values are used directly as tab indices in Show and the validators: ChannelCaptions is 0
        /// (General), Mode is 1 (Operators), Range is 2 and TemperatureCorrection is 3 (the first
        /// two pages inserted by the constructor).
        /// </summary>
        internal enum ShowMode
        {
            None = -1,
            ChannelCaptions,
            Mode,
            Range,
            TemperatureCorrection,
        } ;
        /// <summary>
        /// Extra setup pages; they must exist before InitializeForm runs, because
        /// RefreshPanelColors calls into them.
        /// </summary>
        private IuctlSetupPage uctlSetupACT1;
        private IuctlSetupPage uctlSetupDisplay1;
        private IuctlSetupPage uctlSetupPrinter1;

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region CodeToken: Component Designer generated code
        /// <summary>
        /// Lays out the General, Operators and Colors pages in that order; the constructor later
        /// inserts three pages between Operators and Colors. The image buttons start hidden and
        /// disabled, and SetLblText and Show turn them on.
        /// </summary>
        private void InitializeComponent()
        {
            Peldetix.Library.CE.Resources.ComponentResourceManager resources = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(Setup));
            this.pBxIndoorColors = new System.Windows.Forms.PictureBox();
            this.pBxOutdoorColors = new System.Windows.Forms.PictureBox();
            this.lblDefaultB = new System.Windows.Forms.Label();
            this.lblDefaultA = new System.Windows.Forms.Label();
            this.lblPanels = new System.Windows.Forms.Label();
            this.btnPanel = new System.Windows.Forms.Button();
            this.btnHeaderText = new System.Windows.Forms.Button();
            this.lblHeader = new System.Windows.Forms.Label();
            this.btnHeader = new System.Windows.Forms.Button();
            this.lblBackground = new System.Windows.Forms.Label();
            this.btnBackground = new System.Windows.Forms.Button();
            this.tabSetup = new Resco.Controls.CommonControls.TabControl();
            this.tpgGeneral = new Resco.Controls.CommonControls.TabPage();
            this.btnServiceMode = new Resco.Controls.OutlookControls.ImageButton();
            this.btnClockSettings = new Resco.Controls.OutlookControls.ImageButton();
            this.lblCursor = new System.Windows.Forms.Label();
            this.btnCursor = new Resco.Controls.OutlookControls.ImageButton();
            this.lblService = new System.Windows.Forms.Label();
            this.lblLanguage = new System.Windows.Forms.Label();
            this.lblUpdate = new System.Windows.Forms.Label();
            this.lblclock = new System.Windows.Forms.Label();
            this.lblAbout = new System.Windows.Forms.Label();
            this.lblLicense = new System.Windows.Forms.Label();
            this.btnLicenseCode = new Resco.Controls.OutlookControls.ImageButton();
            this.btnFirmwareUpdate = new Resco.Controls.OutlookControls.ImageButton();
            this.btnLanguage = new Resco.Controls.OutlookControls.ImageButton();
            this.btnAbout = new Resco.Controls.OutlookControls.ImageButton();
            this.tpgOperators = new Resco.Controls.CommonControls.TabPage();
            this.ckbOperatorQueryPowerOn = new System.Windows.Forms.CheckBox();
            this.sgOperators = new Resco.Controls.SmartGrid.SmartGrid();
            this.cName = new Resco.Controls.SmartGrid.Column();
            this.cSurName1 = new Resco.Controls.SmartGrid.Column();
            this.tpgColors = new Resco.Controls.CommonControls.TabPage();
            this.btnOperatorModify = new System.Windows.Forms.Button();
            this.btnOpeatorDelete = new System.Windows.Forms.Button();
            this.btnOperatorAdd = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.pnlCmdButtons = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.tabSetup)).BeginInit();
            this.tabSetup.SuspendLayout();
            this.tpgGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnServiceMode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClockSettings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCursor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnLicenseCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFirmwareUpdate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnLanguage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnAbout)).BeginInit();
            this.tpgOperators.SuspendLayout();
            this.tpgColors.SuspendLayout();
            this.pnlCmdButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pBxIndoorColors
            // 
            this.pBxIndoorColors.Image = ((System.Drawing.Image)(resources.GetObject("pBxIndoorColors.Image")));
            this.pBxIndoorColors.Location = new System.Drawing.Point(144, 14);
            this.pBxIndoorColors.Name = "pBxIndoorColors";
            this.pBxIndoorColors.Size = new System.Drawing.Size(36, 20);
            this.pBxIndoorColors.Click += new System.EventHandler(this.pBxIndoorColors_Click);
            // 
            // pBxOutdoorColors
            // 
            this.pBxOutdoorColors.Image = ((System.Drawing.Image)(resources.GetObject("pBxOutdoorColors.Image")));
            this.pBxOutdoorColors.Location = new System.Drawing.Point(144, 43);
            this.pBxOutdoorColors.Name = "pBxOutdoorColors";
            this.pBxOutdoorColors.Size = new System.Drawing.Size(36, 20);
            this.pBxOutdoorColors.Click += new System.EventHandler(this.pBxOutdoorColors_Click);
            // 
            // lblDefaultB
            // 
            this.lblDefaultB.Location = new System.Drawing.Point(25, 14);
            this.lblDefaultB.Name = "lblDefaultB";
            this.lblDefaultB.Size = new System.Drawing.Size(98, 20);
            this.lblDefaultB.Text = "Indoor";
            // 
            // lblDefaultA
            // 
            this.lblDefaultA.Location = new System.Drawing.Point(25, 43);
            this.lblDefaultA.Name = "lblDefaultA";
            this.lblDefaultA.Size = new System.Drawing.Size(98, 20);
            this.lblDefaultA.Text = "Bright Sunlight";
            // 
            // lblPanels
            // 
            this.lblPanels.Location = new System.Drawing.Point(25, 78);
            this.lblPanels.Name = "lblPanels";
            this.lblPanels.Size = new System.Drawing.Size(98, 20);
            this.lblPanels.Text = "Panels";
            // 
            // btnPanel
            // 
            this.btnPanel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnPanel.Location = new System.Drawing.Point(144, 78);
            this.btnPanel.Name = "btnPanel";
            this.btnPanel.Size = new System.Drawing.Size(36, 20);
            this.btnPanel.TabIndex = 0;
            this.btnPanel.Click += new System.EventHandler(this.btnPanels_Click);
            // 
            // btnHeaderText
            // 
            this.btnHeaderText.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnHeaderText.Location = new System.Drawing.Point(184, 108);
            this.btnHeaderText.Name = "btnHeaderText";
            this.btnHeaderText.Size = new System.Drawing.Size(36, 20);
            this.btnHeaderText.TabIndex = 2;
            this.btnHeaderText.Click += new System.EventHandler(this.btnHeaderText_Click);
            // 
            // lblHeader
            // 
            this.lblHeader.Location = new System.Drawing.Point(25, 108);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(98, 20);
            this.lblHeader.Text = "Header / Text";
            // 
            // btnHeader
            // 
            this.btnHeader.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnHeader.Location = new System.Drawing.Point(144, 108);
            this.btnHeader.Name = "btnHeader";
            this.btnHeader.Size = new System.Drawing.Size(36, 20);
            this.btnHeader.TabIndex = 1;
            this.btnHeader.Click += new System.EventHandler(this.btnHeader_Click);
            // 
            // lblBackground
            // 
            this.lblBackground.Location = new System.Drawing.Point(25, 138);
            this.lblBackground.Name = "lblBackground";
            this.lblBackground.Size = new System.Drawing.Size(98, 20);
            this.lblBackground.Text = "Background";
            // 
            // btnBackground
            // 
            this.btnBackground.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnBackground.Location = new System.Drawing.Point(144, 138);
            this.btnBackground.Name = "btnBackground";
            this.btnBackground.Size = new System.Drawing.Size(36, 20);
            this.btnBackground.TabIndex = 3;
            this.btnBackground.Click += new System.EventHandler(this.btnBackground_Click);
            // 
            // tabSetup
            // 
            this.tabSetup.BackgroundImage = ((System.Drawing.Bitmap)(resources.GetObject("tabSetup.BackgroundImage")));
            this.tabSetup.Location = new System.Drawing.Point(0, 0);
            this.tabSetup.Name = "tabSetup";
            this.tabSetup.SelectedIndex = 1;
            this.tabSetup.Size = new System.Drawing.Size(320, 209);
            this.tabSetup.TabIndex = 0;
            this.tabSetup.TabPages.Add(this.tpgGeneral);
            this.tabSetup.TabPages.Add(this.tpgOperators);
            this.tabSetup.TabPages.Add(this.tpgColors);
            this.tabSetup.Text = "tabControl";
            this.tabSetup.ToolbarSize = new System.Drawing.Size(320, 45);
            this.tabSetup.SelectedIndexChanged += new System.EventHandler(this.tabSetup_SelectedIndexChanged);
            // 
            // tpgGeneral
            // 
            this.tpgGeneral.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(253)))), ((int)(((byte)(255)))));
            this.tpgGeneral.Controls.Add(this.btnServiceMode);
            this.tpgGeneral.Controls.Add(this.btnClockSettings);
            this.tpgGeneral.Controls.Add(this.lblCursor);
            this.tpgGeneral.Controls.Add(this.btnCursor);
            this.tpgGeneral.Controls.Add(this.lblService);
            this.tpgGeneral.Controls.Add(this.lblLanguage);
            this.tpgGeneral.Controls.Add(this.lblUpdate);
            this.tpgGeneral.Controls.Add(this.lblclock);
            this.tpgGeneral.Controls.Add(this.lblAbout);
            this.tpgGeneral.Controls.Add(this.lblLicense);
            this.tpgGeneral.Controls.Add(this.btnLicenseCode);
            this.tpgGeneral.Controls.Add(this.btnFirmwareUpdate);
            this.tpgGeneral.Controls.Add(this.btnLanguage);
            this.tpgGeneral.Controls.Add(this.btnAbout);
            this.tpgGeneral.Location = new System.Drawing.Point(0, 0);
            this.tpgGeneral.Name = "tpgGeneral";
            this.tpgGeneral.Size = new System.Drawing.Size(320, 164);
            this.tpgGeneral.TabItem.CustomSize = new System.Drawing.Size(0, 0);
            this.tpgGeneral.TabItem.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.tpgGeneral.TabItem.ImageDefault = ((System.Drawing.Bitmap)(resources.GetObject("resource.ImageDefault")));
            this.tpgGeneral.TabItem.ImagePressed = ((System.Drawing.Bitmap)(resources.GetObject("resource.ImagePressed")));
            this.tpgGeneral.TabItem.Name = "";
            // 
            // btnServiceMode
            // 
            this.btnServiceMode.AutoTransparent = false;
            this.btnServiceMode.BorderColor = System.Drawing.Color.Gray;
            this.btnServiceMode.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Button;
            this.btnServiceMode.Enabled = false;
            this.btnServiceMode.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnServiceMode.ImageDefault = ((System.Drawing.Image)(resources.GetObject("btnServiceMode.ImageDefault")));
            this.btnServiceMode.ImagePressed = ((System.Drawing.Image)(resources.GetObject("btnServiceMode.ImagePressed")));
            this.btnServiceMode.Location = new System.Drawing.Point(169, 86);
            this.btnServiceMode.Name = "btnServiceMode";
            this.btnServiceMode.Size = new System.Drawing.Size(48, 48);
            this.btnServiceMode.TabIndex = 6;
            this.btnServiceMode.Visible = false;
            this.btnServiceMode.Click += new System.EventHandler(this.btnServiceMode_Click);
            // 
            // btnClockSettings
            // 
            this.btnClockSettings.AutoTransparent = false;
            this.btnClockSettings.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Button;
            this.btnClockSettings.Enabled = false;
            this.btnClockSettings.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnClockSettings.ImageDefault = ((System.Drawing.Image)(resources.GetObject("btnClockSettings.ImageDefault")));
            this.btnClockSettings.ImagePressed = ((System.Drawing.Image)(resources.GetObject("btnClockSettings.ImagePressed")));
            this.btnClockSettings.Location = new System.Drawing.Point(169, 8);
            this.btnClockSettings.Name = "btnClockSettings";
            this.btnClockSettings.Size = new System.Drawing.Size(48, 48);
            this.btnClockSettings.TabIndex = 2;
            this.btnClockSettings.Visible = false;
            this.btnClockSettings.Click += new System.EventHandler(this.btnClockSettings_Click);
            // 
            // lblCursor
            // 
            this.lblCursor.Location = new System.Drawing.Point(242, 59);
            this.lblCursor.Name = "lblCursor";
            this.lblCursor.Size = new System.Drawing.Size(68, 20);
            this.lblCursor.Text = "Cursor";
            this.lblCursor.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnCursor
            // 
            this.btnCursor.AutoTransparent = false;
            this.btnCursor.BorderColor = System.Drawing.Color.Gray;
            this.btnCursor.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Toggle;
            this.btnCursor.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnCursor.ImageDefault = ((System.Drawing.Image)(resources.GetObject("btnCursor.ImageDefault")));
            this.btnCursor.ImagePressed = ((System.Drawing.Image)(resources.GetObject("btnCursor.ImagePressed")));
            this.btnCursor.Location = new System.Drawing.Point(252, 8);
            this.btnCursor.Name = "btnCursor";
            this.btnCursor.Size = new System.Drawing.Size(48, 48);
            this.btnCursor.TabIndex = 3;
            this.btnCursor.TextAlignment = Resco.Controls.OutlookControls.Alignment.BottomCenter;
            this.btnCursor.Visible = false;
            this.btnCursor.Click += new System.EventHandler(this.chkMouseCursor_CheckStateChanged);
            // 
            // lblService
            // 
            this.lblService.Location = new System.Drawing.Point(158, 137);
            this.lblService.Name = "lblService";
            this.lblService.Size = new System.Drawing.Size(68, 20);
            this.lblService.Text = "Service";
            this.lblService.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblLanguage
            // 
            this.lblLanguage.Location = new System.Drawing.Point(78, 137);
            this.lblLanguage.Name = "lblLanguage";
            this.lblLanguage.Size = new System.Drawing.Size(68, 20);
            this.lblLanguage.Text = "Language";
            this.lblLanguage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblUpdate
            // 
            this.lblUpdate.Location = new System.Drawing.Point(16, 137);
            this.lblUpdate.Name = "lblUpdate";
            this.lblUpdate.Size = new System.Drawing.Size(48, 20);
            this.lblUpdate.Text = "Update";
            this.lblUpdate.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblclock
            // 
            this.lblclock.Location = new System.Drawing.Point(169, 59);
            this.lblclock.Name = "lblclock";
            this.lblclock.Size = new System.Drawing.Size(48, 20);
            this.lblclock.Text = "Clock";
            this.lblclock.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblAbout
            // 
            this.lblAbout.Location = new System.Drawing.Point(86, 59);
            this.lblAbout.Name = "lblAbout";
            this.lblAbout.Size = new System.Drawing.Size(48, 20);
            this.lblAbout.Text = "About";
            this.lblAbout.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblLicense
            // 
            this.lblLicense.Location = new System.Drawing.Point(13, 59);
            this.lblLicense.Name = "lblLicense";
            this.lblLicense.Size = new System.Drawing.Size(57, 20);
            this.lblLicense.Text = "License";
            this.lblLicense.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnLicenseCode
            // 
            this.btnLicenseCode.AutoTransparent = false;
            this.btnLicenseCode.BorderColor = System.Drawing.Color.Gray;
            this.btnLicenseCode.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Button;
            this.btnLicenseCode.Enabled = false;
            this.btnLicenseCode.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnLicenseCode.ImageDefault = ((System.Drawing.Image)(resources.GetObject("btnLicenseCode.ImageDefault")));
            this.btnLicenseCode.Location = new System.Drawing.Point(16, 8);
            this.btnLicenseCode.Name = "btnLicenseCode";
            this.btnLicenseCode.Size = new System.Drawing.Size(48, 48);
            this.btnLicenseCode.TabIndex = 0;
            this.btnLicenseCode.Visible = false;
            this.btnLicenseCode.Click += new System.EventHandler(this.btnLicenseCode_Click);
            // 
            // btnFirmwareUpdate
            // 
            this.btnFirmwareUpdate.AutoTransparent = false;
            this.btnFirmwareUpdate.BorderColor = System.Drawing.Color.Gray;
            this.btnFirmwareUpdate.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Button;
            this.btnFirmwareUpdate.Enabled = false;
            this.btnFirmwareUpdate.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnFirmwareUpdate.ImageDefault = ((System.Drawing.Image)(resources.GetObject("btnFirmwareUpdate.ImageDefault")));
            this.btnFirmwareUpdate.ImagePressed = ((System.Drawing.Image)(resources.GetObject("btnFirmwareUpdate.ImagePressed")));
            this.btnFirmwareUpdate.Location = new System.Drawing.Point(13, 86);
            this.btnFirmwareUpdate.Name = "btnFirmwareUpdate";
            this.btnFirmwareUpdate.Size = new System.Drawing.Size(48, 48);
            this.btnFirmwareUpdate.TabIndex = 4;
            this.btnFirmwareUpdate.Visible = false;
            this.btnFirmwareUpdate.Click += new System.EventHandler(this.btnFirmwareUpdate_Click);
            // 
            // btnLanguage
            // 
            this.btnLanguage.AutoTransparent = false;
            this.btnLanguage.BorderColor = System.Drawing.Color.Gray;
            this.btnLanguage.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Button;
            this.btnLanguage.Enabled = false;
            this.btnLanguage.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnLanguage.ImageDefault = ((System.Drawing.Image)(resources.GetObject("btnLanguage.ImageDefault")));
            this.btnLanguage.Location = new System.Drawing.Point(86, 86);
            this.btnLanguage.Name = "btnLanguage";
            this.btnLanguage.Size = new System.Drawing.Size(48, 48);
            this.btnLanguage.TabIndex = 5;
            this.btnLanguage.Visible = false;
            this.btnLanguage.Click += new System.EventHandler(this.btnLanguage_Click);
            // 
            // btnAbout
            // 
            this.btnAbout.AutoTransparent = false;
            this.btnAbout.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Button;
            this.btnAbout.Enabled = false;
            this.btnAbout.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnAbout.ImageDefault = ((System.Drawing.Image)(resources.GetObject("btnAbout.ImageDefault")));
            this.btnAbout.Location = new System.Drawing.Point(87, 8);
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.Size = new System.Drawing.Size(48, 48);
            this.btnAbout.TabIndex = 1;
            this.btnAbout.Visible = false;
            this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
            // 
            // tpgOperators
            // 
            this.tpgOperators.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(255)))), ((int)(((byte)(231)))));
            this.tpgOperators.Controls.Add(this.ckbOperatorQueryPowerOn);
            this.tpgOperators.Controls.Add(this.sgOperators);
            this.tpgOperators.Location = new System.Drawing.Point(0, 0);
            this.tpgOperators.Name = "tpgOperators";
            this.tpgOperators.Size = new System.Drawing.Size(320, 164);
            this.tpgOperators.TabItem.CustomSize = new System.Drawing.Size(0, 0);
            this.tpgOperators.TabItem.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.tpgOperators.TabItem.ImageDefault = ((System.Drawing.Bitmap)(resources.GetObject("resource.ImageDefault1")));
            this.tpgOperators.TabItem.ImagePressed = ((System.Drawing.Bitmap)(resources.GetObject("resource.ImagePressed1")));
            this.tpgOperators.TabItem.Name = "";
            // 
            // ckbOperatorQueryPowerOn
            // 
            this.ckbOperatorQueryPowerOn.Location = new System.Drawing.Point(3, 141);
            this.ckbOperatorQueryPowerOn.Name = "ckbOperatorQueryPowerOn";
            this.ckbOperatorQueryPowerOn.Size = new System.Drawing.Size(304, 20);
            this.ckbOperatorQueryPowerOn.TabIndex = 61;
            this.ckbOperatorQueryPowerOn.Text = "Ask for Operator at Powerup";
            this.sgOperators.Columns.Add(this.cName);
            this.sgOperators.Columns.Add(this.cSurName1);
            // 
            // sgOperators
            // 
            this.sgOperators.FullRowSelect = true;
            this.sgOperators.Location = new System.Drawing.Point(2, 1);
            this.sgOperators.Name = "sgOperators";
            this.sgOperators.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.sgOperators.ScrollWidth = 18;
            this.sgOperators.Size = new System.Drawing.Size(318, 136);
            this.sgOperators.TabIndex = 60;
            // 
            // cName
            // 
            this.cName.DataMember = "FirstName";
            this.cName.FillWeight = 159F;
            this.cName.HeaderText = "First Name";
            this.cName.Name = "cName";
            this.cName.Width = 150;
            // 
            // cSurName1
            // 
            this.cSurName1.DataMember = "LastName";
            this.cSurName1.HeaderText = "Last Name";
            this.cSurName1.Name = "cSurName1";
            this.cSurName1.Width = 150;
            // 
            // tpgColors
            // 
            this.tpgColors.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.tpgColors.Controls.Add(this.pBxIndoorColors);
            this.tpgColors.Controls.Add(this.lblPanels);
            this.tpgColors.Controls.Add(this.pBxOutdoorColors);
            this.tpgColors.Controls.Add(this.btnBackground);
            this.tpgColors.Controls.Add(this.lblDefaultB);
            this.tpgColors.Controls.Add(this.lblBackground);
            this.tpgColors.Controls.Add(this.lblDefaultA);
            this.tpgColors.Controls.Add(this.btnHeader);
            this.tpgColors.Controls.Add(this.lblHeader);
            this.tpgColors.Controls.Add(this.btnPanel);
            this.tpgColors.Controls.Add(this.btnHeaderText);
            this.tpgColors.Location = new System.Drawing.Point(0, 0);
            this.tpgColors.Name = "tpgColors";
            this.tpgColors.Size = new System.Drawing.Size(320, 164);
            this.tpgColors.TabItem.CustomSize = new System.Drawing.Size(0, 0);
            this.tpgColors.TabItem.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.tpgColors.TabItem.ImageDefault = ((System.Drawing.Bitmap)(resources.GetObject("resource.ImageDefault2")));
            this.tpgColors.TabItem.ImagePressed = ((System.Drawing.Bitmap)(resources.GetObject("resource.ImagePressed2")));
            this.tpgColors.TabItem.Name = "";
            // 
            // btnOperatorModify
            // 
            this.btnOperatorModify.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnOperatorModify.Location = new System.Drawing.Point(139, 3);
            this.btnOperatorModify.Name = "btnOperatorModify";
            this.btnOperatorModify.Size = new System.Drawing.Size(62, 27);
            this.btnOperatorModify.TabIndex = 2;
            this.btnOperatorModify.Text = "Modify";
            this.btnOperatorModify.Click += new System.EventHandler(this.btnOperatorModify_Click);
            // 
            // btnOpeatorDelete
            // 
            this.btnOpeatorDelete.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnOpeatorDelete.Location = new System.Drawing.Point(71, 3);
            this.btnOpeatorDelete.Name = "btnOpeatorDelete";
            this.btnOpeatorDelete.Size = new System.Drawing.Size(62, 27);
            this.btnOpeatorDelete.TabIndex = 1;
            this.btnOpeatorDelete.Text = "Delete";
            this.btnOpeatorDelete.Click += new System.EventHandler(this.btnOpeatorDelete_Click);
            // 
            // btnOperatorAdd
            // 
            this.btnOperatorAdd.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnOperatorAdd.Location = new System.Drawing.Point(3, 3);
            this.btnOperatorAdd.Name = "btnOperatorAdd";
            this.btnOperatorAdd.Size = new System.Drawing.Size(62, 27);
            this.btnOperatorAdd.TabIndex = 0;
            this.btnOperatorAdd.Text = "New";
            this.btnOperatorAdd.Click += new System.EventHandler(this.btnOperatorAdd_Click);
            // 
            // btnOK
            // 
            this.btnOK.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnOK.Location = new System.Drawing.Point(245, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(62, 27);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "Ok";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // pnlCmdButtons
            // 
            this.pnlCmdButtons.Controls.Add(this.btnOperatorModify);
            this.pnlCmdButtons.Controls.Add(this.btnOK);
            this.pnlCmdButtons.Controls.Add(this.btnOpeatorDelete);
            this.pnlCmdButtons.Controls.Add(this.btnOperatorAdd);
            this.pnlCmdButtons.Location = new System.Drawing.Point(0, 209);
            this.pnlCmdButtons.Name = "pnlCmdButtons";
            this.pnlCmdButtons.Size = new System.Drawing.Size(320, 31);
            // 
            // Setup
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(253)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.Controls.Add(this.pnlCmdButtons);
            this.Controls.Add(this.tabSetup);
            this.FullScreen = true;
            this.Name = "Setup";
            this.Text = "Setup";
            this.Load += new System.EventHandler(this.Setup_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tabSetup)).EndInit();
            this.tabSetup.ResumeLayout(false);
            this.tpgGeneral.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnServiceMode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClockSettings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCursor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnLicenseCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFirmwareUpdate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnLanguage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnAbout)).EndInit();
            this.tpgOperators.ResumeLayout(false);
            this.tpgColors.ResumeLayout(false);
            this.pnlCmdButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region CodeToken : Form Extender Utility Functions
        /// <summary>
        /// Walks the whole control tree recursively and makes every ImageButton visible, whatever
        /// page or panel nests it; other control types keep their visibility.
        /// </summary>
        private void ShowIB(System.Windows.Forms.Control.ControlCollection cc)
        {
            Resco.Controls.OutlookControls.ImageButton obj;

            foreach (System.Windows.Forms.Control ctl in cc)
            {
                obj = ctl as Resco.Controls.OutlookControls.ImageButton;
                if (obj != null)
                {
                    obj.Visible = true;
                }
                if ((ctl.Controls != null) && (ctl.Controls.Count > 0))
                {
                    ShowIB(ctl.Controls);
                }
            }
        }

        /// <summary>
        /// Replaces the designer's English captions with localized resource strings, then reveals
        /// the image buttons.
        /// </summary>
        private void SetLblText()
        {
            lblBackground.Text = MainResCT.Setup_lbl_ColorBack;
            lblHeader.Text = MainResCT.Setup_lbl_ColorFore;
            lblPanels.Text = MainResCT.Setup_lbl_ColorPanel;
            lblDefaultB.Text = MainResCT.Setup_lbl_ColorDefaultB;
            lblDefaultA.Text = MainResCT.Setup_lbl_ColorDefaultA;

            lblService.Text = MainResCT.Setup_lbl_Service;
            lblLanguage.Text = MainResCT.Setup_lbl_Language;
            lblUpdate.Text = MainResCT.Setup_lbl_Update;
            lblclock.Text = MainResCT.Setup_lbl_Clock;
            lblAbout.Text = MainResCT.Setup_lbl_About;
            lblLicense.Text = MainResCT.Setup_lbl_License;

            lblCursor.Text = MainResCT.Setup_lbl_Cursor;

            ShowIB(this.Controls);

            // These are plain Buttons and Labels, so ShowIB does not reach them; RefreshControls
            // later sets their visibility again from _sServiceModeUnlocked.
            lblBackground.Visible = btnBackground.Visible = false;
        }

        #endregion

        #region CodeToken: Constructor - Destructor

        /// <summary>
        /// Runs once before the first use of Setup; load errors are swallowed, so a missing or
        /// broken file leaves an empty table.
        /// </summary>
        static Setup()
        {
            string config = Path.Combine(Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard.PathConfig, "Operators.xml");

            try
            {
                if (File.Exists(config))
                {
                    Operators.Operator.ReadXml(config);
                }
            }
            catch { }
            // Keeps only the first blank operator row and deletes the next blank one found, then
            // stops; e.g. rows [Ann Lee, blank, blank, Bob] become [Ann Lee, blank, Bob]. Only one
            // extra blank is removed per load.
            bool first = false;
            foreach (dsOperator.OperatorRow row in Operators.Operator.Rows)
            {
                if (isOperatorEmpty(row))
                {
                    if (!first)
                    {
                        first = true;
                        continue;
                    }
                    row.Delete();
                    break;
                }
            }
            // With no blank row at all, one is appended, so the table always holds at least one
            // row and OperatorName has a row 0.
            if (!first)
            {
                Operators.Operator.AddOperatorRow("", "");
            }
            // Marks the cleanup as unchanged, so SaveOperators does not rewrite the file just
            // because of it.
            Operators.Operator.AcceptChanges();

        }
        /// <summary>
        /// Private so that instances only come from GetInstance.
        /// </summary>
        private Setup()
        {
            _cfg = Config.GetInstance;
            InitializeComponent();

            ckbOperatorQueryPowerOn.Text = MainResCT.Setup_lbl_AskForOperator;
            cName.HeaderText = MainResCT.Setup_Oper_FirstName;
            cSurName1.HeaderText = MainResCT.Setup_Oper_LastName;

            SetLblText();

            // The null entries leave an empty slot between Delete and OK in the command panel.
            CmdButton.SetCmdButtons(pnlCmdButtons, new Button[] { btnOperatorAdd, btnOperatorModify, btnOpeatorDelete, null, btnOK },
                                                  new String[] { MainResCT.MB_btnNew, MainResCT.MB_btnEdit, MainResCT.MB_btnDelete, 
                                                                                   null, MainResCT.MB_btnOK});

            // Created before InitializeForm, which refreshes colors through these pages.
            uctlSetupACT1 = new uctlSetupACT();
            uctlSetupDisplay1 = new uctlSetupDisplay();
            uctlSetupPrinter1 = new uctlSetupPrinter();

            InitializeForm();
            sgOperators.DoubleClick += new EventHandler(sgOperators_DoubleClick);
            sgOperators.SelectionChanged += new System.EventHandler(this.sgOperators_SelectionChanged);
            ckbOperatorQueryPowerOn.Checked = _cfg.AskOperatorPowerOn.Value;

            // Routes form-level key presses to c_KeyPress.
            EnableKeyHandler = true;
            KeyPressHdl += new KeyPressEventHandler(c_KeyPress);
            // Add, Modify and Delete stay hidden until the Operators tab is selected (see
            // tabSetup_SelectedIndexChanged).
            btnOperatorAdd.Visible = btnOperatorModify.Visible = btnOpeatorDelete.Visible = false;

            // Inserting at 2, 3 and 4 places these pages after Operators and moves Colors to index
            // 5, which is what the ShowMode indices expect.
            tabSetup.TabPages.Insert(2, uctlSetupACT1.TapPage);
            tabSetup.TabPages.Insert(3, uctlSetupDisplay1.TapPage);
            tabSetup.TabPages.Insert(4, uctlSetupPrinter1.TapPage);

            // Refresh Form
            tabSetup.Refresh();
        }
        /// <summary>
        /// Each setup page reloads its controls from the configuration before the base Load
        /// handling runs.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            uctlSetupDisplay1.ReloadValues();
            uctlSetupACT1.ReloadValues();
            uctlSetupPrinter1.ReloadValues();
            base.OnLoad(e);
        }
        /// <summary>
        /// Enter (13) and Escape (27) both commit the settings the same way as the OK button, so
        /// Escape does not discard changes.
        /// </summary>
        private void c_KeyPress(object o, KeyPressEventArgs key)
        {
            if ((key.KeyChar == (char)13) || (key.KeyChar == (char)27))
            {
                // Update the config
                btnOK_Click(null, null);
            }

        }
        /// <summary>
        /// The blank placeholder row cannot be edited or deleted, so both buttons are disabled
        /// while it is the active row.
        /// </summary>
        private void sgOperators_SelectionChanged(object sender, System.EventArgs e)
        {
            dsOperator.OperatorRow row = (dsOperator.OperatorRow)((DataRowView)(sgOperators.Rows[sgOperators.ActiveRowIndex].Data)).Row;

            if (isOperatorEmpty(row))
            {
                btnOperatorModify.Enabled = btnOpeatorDelete.Enabled = false;
            }
            else
            {
                btnOperatorModify.Enabled = btnOpeatorDelete.Enabled = true;
            }
        }
        /// <summary>
        /// A double-click commits and closes; Show then makes the double-clicked row the active
        /// operator.
        /// </summary>
        private void sgOperators_DoubleClick(object sender, EventArgs e)
        {
            btnOK_Click(null, null);
        }

        /// <summary>
        /// Show calls this on every opening, replacing the value InitializeForm took from the
        /// configuration.
        /// </summary>
        internal void SetDeviceControlReference(IDeviceControl dc)
        {
            _dc = dc;
        }

        #endregion

        #region Token: Public static methods
        /// <summary>
        /// Lazily creates the single form; the lock only wraps the construction itself.
        /// </summary>
        internal static Setup GetInstance()
        {
            if (_this == null)
            {
                lock (mutex)
                {
                    _this = new Setup();
                }
            }
            return _this;
        }

        /// <summary>
        /// Shows setup-screen with the last active page selected.
        /// </summary>
        /// <param name="dc"></param>
        /// <returns></returns>
        internal static bool Show(IDeviceControl dc)
        {
            return Show(dc, ShowMode.None);
        }

        /// <summary>
        /// Shows setup-screen with the specified channel's page page selected.
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="showMode"></param>
        /// <returns></returns>
        internal static bool Show(IDeviceControl dc, ShowMode showMode)
        {
            // Makes sure _this exists before the static code below dereferences it.
            GetInstance();

            Cursor.Current = Cursors.WaitCursor;
            _this.SetDeviceControlReference(dc);

            if (showMode != ShowMode.None)
            {
                // The enum value is the tab index, so e.g. ShowMode.Range (2) opens the first
                // inserted page.
                _this.tabSetup.SelectedIndex = (int)showMode;
            }
            else
            {
                // Falls back to the General tab if the stored index is -1.
                if (_sLastActiveTab == -1)
                {
                    _sLastActiveTab = 0;
                }
                _this.tabSetup.SelectedIndex = _sLastActiveTab;
            }

            // Reset because the instance is reused and would otherwise still hold the previous
            // result.
            _this.DialogResult = DialogResult.None;
            // Passing true enables the image buttons the designer created disabled.
            _this.DisableControls(true);

            // Rebinding on each opening keeps the grid tied to the current table, which
            // MakeOperatorActive may have replaced.
            _this.sgOperators.DataSource = Operators.Operator;
            _this.sgOperators.ActiveRowIndex = 0;

            _this.ShowDialog();

            // An Abort, coming from the service-code dialog, skips operator saving and reports
            // true to the caller.
            if (_this.DialogResult == DialogResult.Abort)
            {
                _sShutdownInitiated = true;
                return true;
            }

            // Moves the selected operator to row 0, where OperatorName reads it; row 0 is already
            // active and needs no change.
            if (_this.sgOperators.ActiveRowIndex != 0)
            {
                MakeOperatorActive(_this.sgOperators.ActiveRowIndex);
            }
            SaveOperators();
            // True only for OK; closing in any other way still saves the operator list above.
            return _this.DialogResult == DialogResult.OK;
        }

        /// <summary>
        /// Writes the file only when the table has pending changes, then accepts them so a second
        /// call with no edits writes nothing; accepted deletes also drop out of the table here.
        /// </summary>
        public static void SaveOperators()
        {
            if (Operators.Operator.GetChanges() != null)
            {
                Operators.Operator.WriteXml(Path.Combine(Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard.PathConfig, "Operators.xml"));
                Operators.Operator.AcceptChanges();
            }
        }

        /// <summary>
        /// Gets true if a form Shutdown was initiated
        /// </summary>
        internal static bool ShutdownInitiated
        {
            get
            {
                return _sShutdownInitiated;
            }
        }
        #endregion

        #region Token: Private methods
        private void txtMaxRatioDev_TextChangedSIP(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Copies the two General/Operators-page options into the configuration and always returns
        /// true.
        /// </summary>
        private Boolean Validate()
        {
            _cfg.CursorVisible.Value = btnCursor.Checked;
            _cfg.AskOperatorPowerOn.Value = ckbOperatorQueryPowerOn.Checked;

            return true;
        }
        /// <summary>
        /// Each page pushes its edits into the configuration first, so the single Save below
        /// persists everything together.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (Validate())
            {
                // Concretize the config settings
                uctlSetupACT1.UpdateConfig();
                uctlSetupDisplay1.UpdateConfig();
                uctlSetupPrinter1.UpdateConfig();

                _cfg.Save();
                DialogResult = DialogResult.OK;
                Close();
            }
        }
        /// <summary>
        /// Resets every configuration value, saves, refreshes the controls and applies the stored
        /// display rotation before closing with OK.
        /// </summary>
        private void btnLoadDefaults_Click(object sender, EventArgs e)
        {
            _cfg.ResetValues();
            _cfg.Save();
            RefreshControls();
            RefreshPanelColors();
            WinCE.SetDisplayRotation(_cfg.RotateDisplay.Value == true ? WinCE.DisplayOrientation.Rotated180 : WinCE.DisplayOrientation.Normal);
            DialogResult = DialogResult.OK;
            Close();
        }
        /// <summary>
        /// Shows the operator buttons only on the Operators page, remembers the tab for the next
        /// Show, and colors the form to match the page.
        /// </summary>
        private void tabSetup_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnOperatorAdd.Visible = btnOperatorModify.Visible = btnOpeatorDelete.Visible = tabSetup.SelectedTab == tpgOperators;
            _sLastActiveTab = this.tabSetup.SelectedIndex;
            this.BackColor = tabSetup.SelectedTab.BackColor;
        }
        /// <summary>
        /// Applies the cursor setting at once and records it; it reaches storage when the
        /// configuration is next saved.
        /// </summary>
        private void chkMouseCursor_CheckStateChanged(object sender, EventArgs e)
        {
            if (_Initialize)
            {
                return;
            }
            WinCE.ShowCursor(btnCursor.Checked);

            _cfg.CursorVisible.Value = btnCursor.Checked;
        }
        /// <summary>
        /// OK and Cancel leave the setup open; Abort closes it with Abort, which Show turns into
        /// the shutdown flag; any other result returns without action.
        /// </summary>
        private void btnServiceMode_Click(object sender, EventArgs e)
        {
            switch (new ServiceCode().ShowDialog(true))
            {
                default:
                    return;

                case DialogResult.OK:
                case DialogResult.Cancel:
                    break;

                case DialogResult.Abort:
                    this.DialogResult = DialogResult.Abort;
                    this.Close();
                    break;
            }
        }
        /// <summary>
        /// Opens the license manager with the configuration, the RentTime instance and an
        /// AddLicense handler, then calls WinCE.Suspend once it closes.
        /// </summary>
        private void btnLicenseCode_Click(object sender, EventArgs e)
        {
            Peldetix.Library.CE.LicenseManager.LicenseManager lic = new Peldetix.Library.CE.LicenseManager.LicenseManager
                                (_cfg, RentTime.GetInstance, new Peldetix.Firmware.CT1.LicenseManager.AddLicense());
            lic.ShowDialog();
            WinCE.Suspend();
        }

        private void btnFirmwareUpdate_Click(object sender, EventArgs e)
        {
            FirmwareUpdate.cFirmwareUpdate fu = new FirmwareUpdate.cFirmwareUpdate();
            fu.Run();
        }

        public void btnAbout_Click(object sender, EventArgs e)
        {
            MessageBox1.Show(SetupHelper.AboutText(), MainResCT.Setup_AboutTitle);
        }

        /// <summary>
        /// On OK the language choice is saved at once; if the user answers Yes, the device suspends
        /// and reboots through RebootForm.
        /// </summary>
        private void btnLanguage_Click(object sender, EventArgs e)
        {
            LanguageSetup setup = new LanguageSetup(_cfg);
            if (setup.ShowDialog() == DialogResult.OK)
            {
                _cfg.Save();
                if (MessageBox1.Show(MainResCT.Setup_LanguageChangeReset, "", MessageBoxButtons.YesNo, MessageBoxIcon.None,
                                        MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    WinCE.Suspend();
                    RebootForm.Reboot(3000);
                }
            }
        }

        /// <summary>
        /// Each color handler seeds the dialog with the button's current color and, on OK, updates
        /// the button and the configuration value; nothing is saved until the configuration is
        /// saved.
        /// </summary>
        private void btnBackground_Click(object sender, EventArgs e)
        {
            ColorDialog colourdlg = new ColorDialog();
            colourdlg.SelectedColor = btnBackground.BackColor;
            if (colourdlg.ShowDialog() == DialogResult.OK)
            {
                btnBackground.BackColor = colourdlg.SelectedColor;
                _cfg.ColorBackground.Value = colourdlg.SelectedColor;
            }
        }

        private void btnPanels_Click(object sender, EventArgs e)
        {
            ColorDialog colourdlg = new ColorDialog();
            colourdlg.SelectedColor = btnPanel.BackColor;
            if (colourdlg.ShowDialog() == DialogResult.OK)
            {
                btnPanel.BackColor = colourdlg.SelectedColor;
                _cfg.ColorPanel.Value = colourdlg.SelectedColor;
                // While the background button is hidden, the background color follows the panel
                // color so the two stay equal.
                if (!btnBackground.Visible)
                {
                    _cfg.ColorBackground.Value = colourdlg.SelectedColor;
                }
            }
        }

        private void btnHeader_Click(object sender, EventArgs e)
        {
            ColorDialog colourdlg = new ColorDialog();
            colourdlg.SelectedColor = btnHeader.BackColor;
            if (colourdlg.ShowDialog() == DialogResult.OK)
            {
                btnHeader.BackColor = colourdlg.SelectedColor;
                _cfg.ColorHeader.Value = colourdlg.SelectedColor;
            }
        }

        private void btnHeaderText_Click(object sender, EventArgs e)
        {
            ColorDialog colourdlg = new ColorDialog();
            colourdlg.SelectedColor = btnHeaderText.BackColor;
            if (colourdlg.ShowDialog() == DialogResult.OK)
            {
                btnHeaderText.BackColor = colourdlg.SelectedColor;
                _cfg.ColorHeaderText.Value = colourdlg.SelectedColor;
            }
        }

        /// <summary>
        /// Method Initializes the form and does the intitial form setup.
        /// </summary>
        private void InitializeForm()
        {
            // The order matters: _Initialize must be true while RefreshControls sets the cursor
            // toggle and false again afterwards.
            WrapControl(tabSetup);
            _dc = _cfg.DeviceControl;
            _Initialize = true;

            // refresh controls in form
            RefreshControls();
            RefreshPanelColors();

            _Initialize = false;
        }
        /// <summary>
        /// Method to refresh system/setup controls on form.
        /// </summary>

        internal void RefreshControls()
        {
            btnCursor.Checked = _cfg.CursorVisible.Value;

            // All color-editing controls share one visibility, taken from _sServiceModeUnlocked.
            lblPanels.Visible =
            lblBackground.Visible =
            lblHeader.Visible =
            btnPanel.Visible =
            btnBackground.Visible =
            btnHeaderText.Visible =
            btnHeader.Visible = _sServiceModeUnlocked;

        }

        /// <summary>
        /// Method to refresh panel color controls on form.
        /// </summary>
        private void RefreshPanelColors()
        {
            //refresh panel option page

            uctlSetupDisplay1.RefreshPanelColors();
            // Pages refresh first, then the four color buttons show the stored colors.
            uctlSetupPrinter1.RefreshPanelColors();
            uctlSetupACT1.RefreshPanelColors();

            btnBackground.BackColor = _cfg.ColorBackground.Value;
            btnPanel.BackColor = _cfg.ColorPanel.Value;
            btnHeader.BackColor = _cfg.ColorHeader.Value;
            btnHeaderText.BackColor = _cfg.ColorHeaderText.Value;

        }

        /// <summary>
        /// Parses the text as a number; an out-of-range value is clamped into the box and an
        /// exception sends it to the shared catch. E.g. Min 0, Max 100, text "150" gives "100", a
        /// message and false. Text that does not parse also ends in the catch.
        /// </summary>
        private Boolean ValidateTextBoxRange(ShowMode page, TextBox textBox, string expectedValue, float MinVal, float MaxVal)
        {
            try
            {
                float val;
                val = (float)Convert.ToDouble(textBox.Text);
                if ((val < MinVal) || (val > MaxVal))
                {
                    if (val > MaxVal)
                    {
                        textBox.Text = MaxVal.ToString();
                    }
                    else
                    {
                        textBox.Text = MinVal.ToString();
                    }
                    throw new UserException("");
                }
            }
            catch
            {
                // An empty box is set to "0" so the user sees a value when focus returns.
                if (string.IsNullOrEmpty(textBox.Text))
                {
                    textBox.Text = "0";
                }
                MessageBox1.Show(MainResCT.Setup_ValidateTextBoxError, MainResCT.Setup_ValidateTextBoxErrorTitle,
                                                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // Switches to the page that holds the box before focusing it, so the selected text
                // is visible.
                tabSetup.SelectedIndex = (int)page;
                textBox.Focus();
                textBox.SelectAll();
                return false;
            }
            return true;
        }
        /// <summary>
        /// Requires the exact expected text; on a mismatch the box is reset to it, shown and
        /// selected, and false is returned.
        /// </summary>
        private Boolean ValidateTextBox(ShowMode page, TextBox textBox, string expectedValue)
        {
            if (textBox.Text != expectedValue)
            {
                MessageBox1.Show(MainResCT.Setup_ValidateTextBoxError, MainResCT.Setup_ValidateTextBoxErrorTitle,
                                                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                tabSetup.SelectedIndex = (int)page;
                textBox.Text = expectedValue;
                textBox.Focus();
                textBox.SelectAll();
                return false;
            }
            return true;
        }
        /// <summary>
        /// Preset colors are saved at once, and setting DialogResult ends the modal dialog; unlike
        /// btnOK_Click, the pages' UpdateConfig is not called on this path.
        /// </summary>
        private void pBxOutdoorColors_Click(object sender, EventArgs e)
        {
            _cfg.ColorBackground.Value = Color.White;
            _cfg.ColorHeader.Value = Color.Black;
            _cfg.ColorHeaderText.Value = Color.White;
            _cfg.ColorPanel.Value = Color.White;

            RefreshPanelColors();
            _cfg.Save();
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Same preset path as the bright-sunlight colors, with the indoor color set.
        /// </summary>
        private void pBxIndoorColors_Click(object sender, EventArgs e)
        {
            _cfg.ColorBackground.Value = Color.Yellow;
            _cfg.ColorHeader.Value = Color.Blue;
            _cfg.ColorHeaderText.Value = Color.White;
            _cfg.ColorPanel.Value = Color.Yellow;

            RefreshPanelColors();
            _cfg.Save();
            DialogResult = DialogResult.OK;
        }

        #endregion

        #region Token: Private events

        private void Setup_Load(object sender, EventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Despite the name, the parameter is written straight to Enabled, so true enables the
        /// seven image buttons and false disables them.
        /// </summary>
        internal void DisableControls(bool _Enable)
        {
            btnLicenseCode.Enabled = _Enable;
            btnFirmwareUpdate.Enabled = _Enable;
            btnLanguage.Enabled = _Enable;
            btnAbout.Enabled = _Enable;
            btnClockSettings.Enabled = _Enable;
            btnServiceMode.Enabled = _Enable;
            btnCursor.Enabled = _Enable;
        }

        /// <summary>
        /// Opens USB printer setup with the printer instance and configuration, then calls
        /// WinCE.Suspend.
        /// </summary>
        private void btnPrinter_Click(object sender, EventArgs e)
        {
            SetupUSBPrinter usbPrt = new SetupUSBPrinter(PrinterUSB.GetInstance, _cfg);
            usbPrt.ShowDialog();
            WinCE.Suspend();
        }

        private void btnPrinterThermo_Click(object sender, EventArgs e)
        {
        }

        #region CodeToken: Clock

        /// <summary>
        /// On OK the real-time clock is updated through RentTime; Abort shows the clock error
        /// message; Cancel and other results do nothing.
        /// </summary>
        public void btnClockSettings_Click(object sender, EventArgs e)
        {
            ClockSetting2 dlg = new ClockSetting2();

            switch (dlg.ShowDialog())
            {
                default:
                    break;
                case DialogResult.OK:
                    RentTime license = RentTime.GetInstance;
                    license.UpdateRealTimeClock();
                    break;
                case DialogResult.Abort:
                    MessageBox1.Show(MainResCT.Setup_ClockSettingError, MainResCT.Setup_ClockSettingErrorTitle);
                    break;
                case DialogResult.Cancel:
                    break;
            }
        }

        #endregion

        #region CodeToken: Operator

        /// <summary>
        /// A row counts as blank when both names are null or empty; the placeholder row added by
        /// the static constructor is such a row.
        /// </summary>
        public static Boolean isOperatorEmpty(dsOperator.OperatorRow Operator)
        {
            return String.IsNullOrEmpty(Operator.FirstName) && String.IsNullOrEmpty(Operator.LastName);
        }

        /// <summary>
        /// Returns row 0, which after MakeOperatorActive is the operator picked last; the table
        /// always holds at least one row, from the static constructor and the delete handler.
        /// </summary>
        public static dsOperator.OperatorRow OperatorName
        {
            get
            {
                return (dsOperator.OperatorRow)Operators.Operator.Rows[0];
            }
        }

        /// <summary>
        /// Each entry is "FirstName LastName" joined by a space, so the blank row yields a single
        /// space.
        /// </summary>
        public static string[] OperatorsList
        {
            get
            {
                string[] list = new string[Operators.Operator.Rows.Count];
                for (int i = 0; i < Operators.Operator.Rows.Count; i++)
                {
                    dsOperator.OperatorRow row = (dsOperator.OperatorRow)Operators.Operator.Rows[i];
                    list[i] = String.Format("{0} {1}", row.FirstName, row.LastName);
                }
                return list;
            }
        }

        /// <summary>
        /// Appends to the existing items without clearing them, adds one empty item if the box
        /// would stay empty, and always selects index 0.
        /// </summary>
        public static void FillOperatorsList(ComboBox cbx)
        {
            for (int i = 0; i < Operators.Operator.Rows.Count; i++)
            {
                dsOperator.OperatorRow row = (dsOperator.OperatorRow)Operators.Operator.Rows[i];

                cbx.Items.Add(String.Format("{0} {1}", row.FirstName, row.LastName));
            }
            if (cbx.Items.Count == 0)
            {
                cbx.Items.Add("");
            }
            cbx.SelectedIndex = 0;
        }

        /// <summary>
        /// The grid's row index is used directly as the table row index; any exception, such as a
        /// missing selection, is swallowed and nothing changes. Edits are saved by Show after the
        /// dialog closes.
        /// </summary>
        private void btnOperatorModify_Click(object sender, EventArgs e)
        {
            try
            {
                using (OperatorEdit edit = new OperatorEdit(MainResCT.Setup_Oper_EditOperator, MainResCT.MB_btnOK,
                                                            MainResCT.Setup_Oper_FirstName, MainResCT.Setup_Oper_LastName))
                {
                    edit.CenterForm();

                    int row = this.sgOperators.SelectedCell.RowIndex;
                    edit.FirstName = Operators.Operator.Rows[row]["FirstName"].ToString();
                    edit.LastName = Operators.Operator.Rows[row]["LastName"].ToString();

                    if (edit.ShowDialog() == DialogResult.OK)
                    {
                        Operators.Operator.Rows[row]["FirstName"] = edit.FirstName;
                        Operators.Operator.Rows[row]["LastName"] = edit.LastName;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Replaces the shared table reference, so the grid must be rebound, which Show does on its
        /// next call.
        /// </summary>
        public static void MakeOperatorActive(int sel)
        {
            Operators = SortOperators(Setup.Operators, sel);
        }

        /// <summary>
        /// An entry with both names empty is ignored; a new row is appended and made active, so
        /// confirming setup right away makes it the active operator.
        /// </summary>
        private void btnOperatorAdd_Click(object sender, EventArgs e)
        {
            using (OperatorEdit edit = new OperatorEdit(MainResCT.Setup_Oper_NewOperator, MainResCT.MB_btnNew,
                                                        MainResCT.Setup_Oper_FirstName, MainResCT.Setup_Oper_LastName))
            {
                edit.CenterForm();

                if (edit.ShowDialog() == DialogResult.OK)
                {
                    if ((edit.FirstName != "") || (edit.LastName != ""))
                    {
                        Operators.Operator.AddOperatorRow(edit.FirstName, edit.LastName);
                        this.sgOperators.ActiveRowIndex = Operators.Operator.Rows.Count - 1;
                    }
                }
            }
        }

        /// <summary>
        /// The delete is saved at once, which accepts it and removes the row, so the grid index can
        /// point past the end; it is clamped below. The list never becomes empty: a blank row is added back
        /// when the last row goes.
        /// </summary>
        private void btnOpeatorDelete_Click(object sender, EventArgs e)
        {
            int sel = this.sgOperators.ActiveRowIndex;

            try
            {
                Operators.Operator.Rows[sel].Delete();
                SaveOperators();
            }
            catch (Exception) { };

            if (Operators.Operator.Rows.Count == 0)
            {
                Operators.Operator.AddOperatorRow("", "");
            }

            if (this.sgOperators.ActiveRowIndex >= Operators.Operator.Rows.Count)
            {
                this.sgOperators.ActiveRowIndex = Operators.Operator.Rows.Count - 1;
            }

            // Re-checks the button states for whatever row is active after the delete.
            sgOperators_SelectionChanged(null, null);
        }

        /// <summary>
        /// Returns the table unchanged when sel is 0 or out of range; otherwise builds a new table
        /// with the selected row first and the rest in order, e.g. [A, B, C] with sel 2 gives [C,
        /// A, B]. The copied rows are new, so SaveOperators will see changes and write them. An
        /// exception stops the copy and returns the rows copied so far.
        /// </summary>
        static private dsOperator SortOperators(dsOperator tab, int sel)
        {
            if ((sel == 0) || (sel >= tab.Operator.Rows.Count))
            {
                return tab;
            }

            dsOperator configtab = new dsOperator();

            try
            {
                dsOperator.OperatorRow rx = tab.Operator.Rows[sel] as dsOperator.OperatorRow;
                configtab.Operator.AddOperatorRow(rx.FirstName, rx.LastName);

                for (int i = 0; i < tab.Operator.Rows.Count; i++)
                {
                    if (sel == i)
                    {
                        continue;
                    }
                    rx = tab.Operator.Rows[i] as dsOperator.OperatorRow;
                    configtab.Operator.AddOperatorRow(rx.FirstName, rx.LastName);
                }
            }
            catch { }

            return configtab;
        }
        #endregion

    }
}
