namespace Peldetix.Toolbox.RemoteApp.Remote {
    public partial class Main : global::DevExpress.XtraBars.Ribbon.RibbonForm {
        private global::System.Windows.Forms.BindingSource profilesBindingSource;

        private global::System.Windows.Forms.BindingSource resultsProfilesBindingSource;

        protected override void Dispose(global::System.Boolean disposing) {
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Erforderliche Methode für den Designersupport: Ändern Sie nicht den Inhalt der Methode 'Initialize',
        /// mit dem Code-Editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new global::System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::Peldetix.Toolbox.RemoteApp.Remote.Main));
            this.ribbonStatusBar = new global::DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.btnDevice = new global::DevExpress.XtraBars.BarLinkContainerItem();
            this.bitmConnection = new global::DevExpress.XtraBars.BarListItem();
            this.btnConnect = new global::DevExpress.XtraBars.BarButtonItem();
            this.btnDisconnect = new global::DevExpress.XtraBars.BarButtonItem();
            this.ribbon = new global::DevExpress.XtraBars.Ribbon.RibbonControl();
            this.mnuDataSave = new global::DevExpress.XtraBars.BarButtonItem();
            this.mnuDeviceSetTime = new global::DevExpress.XtraBars.BarButtonItem();
            this.mnuDeviceClear = new global::DevExpress.XtraBars.BarSubItem();
            this.mnuDeviceClearDB = new global::DevExpress.XtraBars.BarButtonItem();
            this.mnuDataImport = new global::DevExpress.XtraBars.BarSubItem();
            this.barButtonItem6 = new global::DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem7 = new global::DevExpress.XtraBars.BarButtonItem();
            this.mnuExtrasSettings = new global::DevExpress.XtraBars.BarButtonItem();
            this.barListItem1 = new global::DevExpress.XtraBars.BarListItem();
            this.mnuTransformerRemove = new global::DevExpress.XtraBars.BarButtonItem();
            this.mnuTransformerAdd = new global::DevExpress.XtraBars.BarSubItem();
            this.btnTransformerAddQuick = new global::DevExpress.XtraBars.BarButtonItem();
            this.btnTransformerAddWizard = new global::DevExpress.XtraBars.BarButtonItem();
            this.mnuMeasurementAdd = new global::DevExpress.XtraBars.BarButtonItem();
            this.mnuMeasurementDelete = new global::DevExpress.XtraBars.BarButtonItem();
            this.mnuMeasurementReport = new global::DevExpress.XtraBars.BarButtonItem();
            this.mnuDeviceSync = new global::DevExpress.XtraBars.BarButtonItem();
            this.mnuDataExport = new global::DevExpress.XtraBars.BarSubItem();
            this.btnDataExportExcel = new global::DevExpress.XtraBars.BarButtonItem();
            this.mnuTransformerImport = new global::DevExpress.XtraBars.BarLinkContainerItem();
            this.mnuTransformerExport = new global::DevExpress.XtraBars.BarSubItem();
            this.btnTransformerExportExcel = new global::DevExpress.XtraBars.BarButtonItem();
            this.rPData = new global::DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup1 = new global::DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rPDevice = new global::DevExpress.XtraBars.Ribbon.RibbonPage();
            this.pGDeviceFunctions = new global::DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribgrpDevice = new global::DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rPTransformer = new global::DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup2 = new global::DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rPMeasurement = new global::DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup5 = new global::DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rPExtras = new global::DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup4 = new global::DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.clientPanel = new global::DevExpress.XtraEditors.PanelControl();
            this.sCProfilMeasurement = new global::System.Windows.Forms.SplitContainer();
            this.labelControl5 = new global::DevExpress.XtraEditors.LabelControl();
            this.lblHeader = new global::DevExpress.XtraEditors.LabelControl();
            this.trafoEditor = new global::Peldetix.Toolbox.RemoteApp.Remote.TrafoConfig.Modify.TrafoEditor();
            this.cBProfileChooser = new global::DevExpress.XtraEditors.LookUpEdit();
            this.profilesBindingSource = new global::System.Windows.Forms.BindingSource(this.components);
            this.btnDeleteProfil = new global::DevExpress.XtraEditors.SimpleButton();
            this.btnNewProfil = new global::DevExpress.XtraEditors.SimpleButton();
            this.sCMeasurement = new global::System.Windows.Forms.SplitContainer();
            this.btnNewOperator = new global::DevExpress.XtraEditors.SimpleButton();
            this.cBOperators = new global::DevExpress.XtraEditors.LookUpEdit();
            this.cBMeasurements = new global::DevExpress.XtraEditors.ImageComboBoxEdit();
            this.labelControl1 = new global::DevExpress.XtraEditors.LabelControl();
            this.lblTrafoChecks = new global::DevExpress.XtraEditors.LabelControl();
            this.labelControl6 = new global::DevExpress.XtraEditors.LabelControl();
            this.lblTrafoCheck = new global::DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new global::DevExpress.XtraEditors.LabelControl();
            this.cBTrafoChecks = new global::DevExpress.XtraEditors.LookUpEdit();
            this.btnDeleteMeasurement = new global::DevExpress.XtraEditors.SimpleButton();
            this.btnDeleteTrafoCheck = new global::DevExpress.XtraEditors.SimpleButton();
            this.labelControl3 = new global::DevExpress.XtraEditors.LabelControl();
            this.btnNewTrafoCheck = new global::DevExpress.XtraEditors.SimpleButton();
            this.btnNewMeasurement = new global::DevExpress.XtraEditors.SimpleButton();
            this.btnCreateReport = new global::DevExpress.XtraEditors.SimpleButton();
            this.txtAddInfoHumidity = new global::DevExpress.XtraEditors.TextEdit();
            this.txtAddInfoTemp = new global::DevExpress.XtraEditors.TextEdit();
            this.resultsProfilesBindingSource = new global::System.Windows.Forms.BindingSource(this.components);
            this.bbtnLanguageDE = new global::DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new global::DevExpress.XtraBars.BarButtonItem();
            this.mnuNewTrans = new global::DevExpress.XtraBars.BarButtonItem();
            this.barLinkContainerItem1 = new global::DevExpress.XtraBars.BarLinkContainerItem();
            this.bbtnDisconnect = new global::DevExpress.XtraBars.BarButtonItem();
            this.mnuDeviceSetTemplate = new global::DevExpress.XtraBars.BarButtonItem();
            ((global::System.ComponentModel.ISupportInitialize)(this.ribbon)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.clientPanel)).BeginInit();
            this.clientPanel.SuspendLayout();
            this.sCProfilMeasurement.Panel1.SuspendLayout();
            this.sCProfilMeasurement.Panel2.SuspendLayout();
            this.sCProfilMeasurement.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.cBProfileChooser.Properties)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.profilesBindingSource)).BeginInit();
            this.sCMeasurement.Panel1.SuspendLayout();
            this.sCMeasurement.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.cBOperators.Properties)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.cBMeasurements.Properties)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.cBTrafoChecks.Properties)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.txtAddInfoHumidity.Properties)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.txtAddInfoTemp.Properties)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.resultsProfilesBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // ribbonStatusBar
            // 
            this.ribbonStatusBar.ItemLinks.Add(this.btnDevice);
            this.ribbonStatusBar.ItemLinks.Add(this.bitmConnection);
            this.ribbonStatusBar.ItemLinks.Add(this.btnConnect);
            this.ribbonStatusBar.ItemLinks.Add(this.btnDisconnect);
            this.ribbonStatusBar.Location = new global::System.Drawing.Point(0, 881);
            this.ribbonStatusBar.Name = "ribbonStatusBar";
            this.ribbonStatusBar.Ribbon = this.ribbon;
            this.ribbonStatusBar.Size = new global::System.Drawing.Size(1218, 25);
            // 
            // btnDevice
            // 
            this.btnDevice.Caption = "Device";
            this.btnDevice.Glyph = global::Peldetix.Toolbox.RemoteApp.Properties.Resources.device;
            this.btnDevice.Id = 32;
            this.btnDevice.LargeGlyph = ((global::System.Drawing.Image)(resources.GetObject("btnDevice.LargeGlyph")));
            this.btnDevice.Name = "btnDevice";
            // 
            // bitmConnection
            // 
            this.bitmConnection.Caption = "USB";
            this.bitmConnection.Glyph = global::Peldetix.Toolbox.RemoteApp.Properties.Resources.Connection;
            this.bitmConnection.Id = 30;
            this.bitmConnection.LargeGlyph = global::Peldetix.Toolbox.RemoteApp.Properties.Resources.Connection;
            this.bitmConnection.Name = "bitmConnection";
            this.bitmConnection.ListItemClick += new global::DevExpress.XtraBars.ListItemClickEventHandler(this.bitmConnection_ListItemClick);
            // 
            // btnConnect
            // 
            this.btnConnect.Caption = "Connect";
            this.btnConnect.Glyph = global::Peldetix.Toolbox.RemoteApp.Properties.Resources.Connect;
            this.btnConnect.Id = 58;
            this.btnConnect.LargeGlyph = global::Peldetix.Toolbox.RemoteApp.Properties.Resources.Connect;
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.btnConnect_ItemClick);
            // 
            // btnDisconnect
            // 
            this.btnDisconnect.Caption = "Disconnect";
            this.btnDisconnect.Enabled = false;
            this.btnDisconnect.Glyph = global::Peldetix.Toolbox.RemoteApp.Properties.Resources.Disconnect;
            this.btnDisconnect.Id = 60;
            this.btnDisconnect.LargeGlyph = global::Peldetix.Toolbox.RemoteApp.Properties.Resources.Disconnect;
            this.btnDisconnect.Name = "btnDisconnect";
            this.btnDisconnect.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.btnDisconnect_ItemClick);
            // 
            // ribbon
            // 
            this.ribbon.ApplicationIcon = global::Peldetix.Toolbox.RemoteApp.Properties.Resources.PeldetixAppIcon;
            this.ribbon.Items.AddRange(new global::DevExpress.XtraBars.BarItem[] {
            this.mnuDataSave,
            this.mnuDeviceSetTime,
            this.mnuDeviceClear,
            this.mnuDataImport,
            this.mnuExtrasSettings,
            this.barButtonItem6,
            this.barButtonItem7,
            this.mnuDeviceClearDB,
            this.barListItem1,
            this.bitmConnection,
            this.btnDevice,
            this.mnuTransformerRemove,
            this.mnuTransformerAdd,
            this.btnTransformerAddQuick,
            this.btnTransformerAddWizard,
            this.mnuMeasurementAdd,
            this.mnuMeasurementDelete,
            this.mnuMeasurementReport,
            this.mnuDeviceSync,
            this.mnuDataExport,
            this.btnDataExportExcel,
            this.btnConnect,
            this.btnDisconnect,
            this.mnuTransformerImport,
            this.mnuTransformerExport,
            this.btnTransformerExportExcel,
            this.mnuDeviceSetTemplate});
            this.ribbon.Location = new global::System.Drawing.Point(0, 0);
            this.ribbon.MaxItemId = 76;
            this.ribbon.Name = "ribbon";
            this.ribbon.Pages.AddRange(new global::DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.rPData,
            this.rPDevice,
            this.rPTransformer,
            this.rPMeasurement,
            this.rPExtras});
            this.ribbon.SelectedPage = this.rPDevice;
            this.ribbon.Size = new global::System.Drawing.Size(1218, 143);
            this.ribbon.StatusBar = this.ribbonStatusBar;
            // 
            // mnuDataSave
            // 
            this.mnuDataSave.Caption = "Save";
            this.mnuDataSave.Id = 7;
            this.mnuDataSave.LargeGlyph = ((global::System.Drawing.Image)(resources.GetObject("mnuDataSave.LargeGlyph")));
            this.mnuDataSave.Name = "mnuDataSave";
            this.mnuDataSave.RibbonStyle = global::DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.mnuDataSave.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.mnuDataSave_ItemClick);
            // 
            // mnuDeviceSetTime
            // 
            this.mnuDeviceSetTime.Caption = "Set Time";
            this.mnuDeviceSetTime.Enabled = false;
            this.mnuDeviceSetTime.Id = 9;
            this.mnuDeviceSetTime.LargeGlyph = ((global::System.Drawing.Image)(resources.GetObject("mnuDeviceSetTime.LargeGlyph")));
            this.mnuDeviceSetTime.Name = "mnuDeviceSetTime";
            this.mnuDeviceSetTime.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.mnuDeviceSetTime_ItemClick);
            // 
            // mnuDeviceClear
            // 
            this.mnuDeviceClear.Caption = "Clear";
            this.mnuDeviceClear.Enabled = false;
            this.mnuDeviceClear.Id = 11;
            this.mnuDeviceClear.LargeGlyph = ((global::System.Drawing.Image)(resources.GetObject("mnuDeviceClear.LargeGlyph")));
            this.mnuDeviceClear.LinksPersistInfo.AddRange(new global::DevExpress.XtraBars.LinkPersistInfo[] {
            new global::DevExpress.XtraBars.LinkPersistInfo(this.mnuDeviceClearDB)});
            this.mnuDeviceClear.Name = "mnuDeviceClear";
            this.mnuDeviceClear.RibbonStyle = global::DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            // 
            // mnuDeviceClearDB
            // 
            this.mnuDeviceClearDB.Caption = "Database";
            this.mnuDeviceClearDB.Id = 16;
            this.mnuDeviceClearDB.Name = "mnuDeviceClearDB";
            // 
            // mnuDataImport
            // 
            this.mnuDataImport.Caption = "Import";
            this.mnuDataImport.Id = 12;
            this.mnuDataImport.LargeGlyph = ((global::System.Drawing.Image)(resources.GetObject("mnuDataImport.LargeGlyph")));
            this.mnuDataImport.LinksPersistInfo.AddRange(new global::DevExpress.XtraBars.LinkPersistInfo[] {
            new global::DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem6),
            new global::DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem7)});
            this.mnuDataImport.Name = "mnuDataImport";
            // 
            // barButtonItem6
            // 
            this.barButtonItem6.Caption = "From Device";
            this.barButtonItem6.Id = 14;
            this.barButtonItem6.Name = "barButtonItem6";
            // 
            // barButtonItem7
            // 
            this.barButtonItem7.Caption = "From File";
            this.barButtonItem7.Id = 15;
            this.barButtonItem7.Name = "barButtonItem7";
            // 
            // mnuExtrasSettings
            // 
            this.mnuExtrasSettings.Caption = "Settings";
            this.mnuExtrasSettings.Id = 13;
            this.mnuExtrasSettings.LargeGlyph = ((global::System.Drawing.Image)(resources.GetObject("mnuExtrasSettings.LargeGlyph")));
            this.mnuExtrasSettings.Name = "mnuExtrasSettings";
            this.mnuExtrasSettings.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.mnuExtrasSettings_ItemClick);
            // 
            // barListItem1
            // 
            this.barListItem1.Caption = "Device";
            this.barListItem1.Id = 29;
            this.barListItem1.Name = "barListItem1";
            // 
            // mnuTransformerRemove
            // 
            this.mnuTransformerRemove.Caption = "Remove";
            this.mnuTransformerRemove.Id = 36;
            this.mnuTransformerRemove.LargeGlyph = ((global::System.Drawing.Image)(resources.GetObject("mnuTransformerRemove.LargeGlyph")));
            this.mnuTransformerRemove.Name = "mnuTransformerRemove";
            this.mnuTransformerRemove.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.mnuTransformerRemove_ItemClick);
            // 
            // mnuTransformerAdd
            // 
            this.mnuTransformerAdd.Caption = "Add";
            this.mnuTransformerAdd.Id = 41;
            this.mnuTransformerAdd.LargeGlyph = ((global::System.Drawing.Image)(resources.GetObject("mnuTransformerAdd.LargeGlyph")));
            this.mnuTransformerAdd.LinksPersistInfo.AddRange(new global::DevExpress.XtraBars.LinkPersistInfo[] {
            new global::DevExpress.XtraBars.LinkPersistInfo(this.btnTransformerAddQuick),
            new global::DevExpress.XtraBars.LinkPersistInfo(this.btnTransformerAddWizard)});
            this.mnuTransformerAdd.Name = "mnuTransformerAdd";
            // 
            // btnTransformerAddQuick
            // 
            this.btnTransformerAddQuick.Caption = "Quick Setup";
            this.btnTransformerAddQuick.Id = 42;
            this.btnTransformerAddQuick.Name = "btnTransformerAddQuick";
            this.btnTransformerAddQuick.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.btnTransformerAddQuick_ItemClick);
            // 
            // btnTransformerAddWizard
            // 
            this.btnTransformerAddWizard.Caption = "Expert";
            this.btnTransformerAddWizard.Id = 43;
            this.btnTransformerAddWizard.Name = "btnTransformerAddWizard";
            this.btnTransformerAddWizard.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.btnTransformerAddWizard_ItemClick);
            // 
            // mnuMeasurementAdd
            // 
            this.mnuMeasurementAdd.Caption = "Add";
            this.mnuMeasurementAdd.Id = 46;
            this.mnuMeasurementAdd.LargeGlyph = ((global::System.Drawing.Image)(resources.GetObject("mnuMeasurementAdd.LargeGlyph")));
            this.mnuMeasurementAdd.Name = "mnuMeasurementAdd";
            this.mnuMeasurementAdd.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.mnuMeasurementAdd_ItemClick);
            // 
            // mnuMeasurementDelete
            // 
            this.mnuMeasurementDelete.Caption = "Delete";
            this.mnuMeasurementDelete.Id = 47;
            this.mnuMeasurementDelete.LargeGlyph = ((global::System.Drawing.Image)(resources.GetObject("mnuMeasurementDelete.LargeGlyph")));
            this.mnuMeasurementDelete.Name = "mnuMeasurementDelete";
            this.mnuMeasurementDelete.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.mnuMeasurementDelete_ItemClick);
            // 
            // mnuMeasurementReport
            // 
            this.mnuMeasurementReport.Caption = "Report";
            this.mnuMeasurementReport.Id = 48;
            this.mnuMeasurementReport.LargeGlyph = ((global::System.Drawing.Image)(resources.GetObject("mnuMeasurementReport.LargeGlyph")));
            this.mnuMeasurementReport.Name = "mnuMeasurementReport";
            this.mnuMeasurementReport.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.mnuMeasurementReport_ItemClick);
            // 
            // mnuDeviceSync
            // 
            this.mnuDeviceSync.Caption = "Synchronize";
            this.mnuDeviceSync.Enabled = false;
            this.mnuDeviceSync.Id = 51;
            this.mnuDeviceSync.LargeGlyph = ((global::System.Drawing.Image)(resources.GetObject("mnuDeviceSync.LargeGlyph")));
            this.mnuDeviceSync.Name = "mnuDeviceSync";
            this.mnuDeviceSync.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.mnuDeviceSync_ItemClick);
            // 
            // mnuDataExport
            // 
            this.mnuDataExport.Caption = "Export";
            this.mnuDataExport.Id = 56;
            this.mnuDataExport.LargeGlyph = ((global::System.Drawing.Image)(resources.GetObject("mnuDataExport.LargeGlyph")));
            this.mnuDataExport.LinksPersistInfo.AddRange(new global::DevExpress.XtraBars.LinkPersistInfo[] {
            new global::DevExpress.XtraBars.LinkPersistInfo(this.btnDataExportExcel)});
            this.mnuDataExport.Name = "mnuDataExport";
            // 
            // btnDataExportExcel
            // 
            this.btnDataExportExcel.Caption = "Excel";
            this.btnDataExportExcel.Id = 57;
            this.btnDataExportExcel.Name = "btnDataExportExcel";
            this.btnDataExportExcel.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.btnDataExportExcel_ItemClick);
            // 
            // mnuTransformerImport
            // 
            this.mnuTransformerImport.Caption = "Import";
            this.mnuTransformerImport.Id = 68;
            this.mnuTransformerImport.LargeGlyph = ((global::System.Drawing.Image)(resources.GetObject("mnuTransformerImport.LargeGlyph")));
            this.mnuTransformerImport.Name = "mnuTransformerImport";
            // 
            // mnuTransformerExport
            // 
            this.mnuTransformerExport.Caption = "Export";
            this.mnuTransformerExport.Id = 72;
            this.mnuTransformerExport.LargeGlyph = ((global::System.Drawing.Image)(resources.GetObject("mnuTransformerExport.LargeGlyph")));
            this.mnuTransformerExport.LinksPersistInfo.AddRange(new global::DevExpress.XtraBars.LinkPersistInfo[] {
            new global::DevExpress.XtraBars.LinkPersistInfo(this.btnTransformerExportExcel)});
            this.mnuTransformerExport.Name = "mnuTransformerExport";
            // 
            // btnTransformerExportExcel
            // 
            this.btnTransformerExportExcel.Caption = "Excel";
            this.btnTransformerExportExcel.Id = 73;
            this.btnTransformerExportExcel.Name = "btnTransformerExportExcel";
            this.btnTransformerExportExcel.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.btnTransformerExportExcel_ItemClick);
            // 
            // rPData
            // 
            this.rPData.Groups.AddRange(new global::DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup1});
            this.rPData.Name = "rPData";
            this.rPData.Text = "Data";
            // 
            // ribbonPageGroup1
            // 
            this.ribbonPageGroup1.AllowTextClipping = false;
            this.ribbonPageGroup1.ItemLinks.Add(this.mnuDataSave);
            this.ribbonPageGroup1.ItemLinks.Add(this.mnuDataImport);
            this.ribbonPageGroup1.ItemLinks.Add(this.mnuDataExport);
            this.ribbonPageGroup1.Name = "ribbonPageGroup1";
            // 
            // rPDevice
            // 
            this.rPDevice.Groups.AddRange(new global::DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.pGDeviceFunctions,
            this.ribgrpDevice});
            this.rPDevice.MergeOrder = 1;
            this.rPDevice.Name = "rPDevice";
            this.rPDevice.Text = "Device";
            // 
            // pGDeviceFunctions
            // 
            this.pGDeviceFunctions.ItemLinks.Add(this.mnuDeviceSetTime);
            this.pGDeviceFunctions.ItemLinks.Add(this.mnuDeviceClear);
            this.pGDeviceFunctions.ItemLinks.Add(this.mnuDeviceSync);
            this.pGDeviceFunctions.ItemLinks.Add(this.mnuDeviceSetTemplate);
            this.pGDeviceFunctions.Name = "pGDeviceFunctions";
            // 
            // ribgrpDevice
            // 
            this.ribgrpDevice.ItemLinks.Add(this.bitmConnection);
            this.ribgrpDevice.ItemLinks.Add(this.btnDevice);
            this.ribgrpDevice.ItemLinks.Add(this.btnConnect);
            this.ribgrpDevice.ItemLinks.Add(this.btnDisconnect);
            this.ribgrpDevice.Name = "ribgrpDevice";
            this.ribgrpDevice.Text = "Verbindung";
            // 
            // rPTransformer
            // 
            this.rPTransformer.Groups.AddRange(new global::DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup2});
            this.rPTransformer.Name = "rPTransformer";
            this.rPTransformer.Text = "Transformer";
            // 
            // ribbonPageGroup2
            // 
            this.ribbonPageGroup2.ItemLinks.Add(this.mnuTransformerAdd);
            this.ribbonPageGroup2.ItemLinks.Add(this.mnuTransformerRemove);
            this.ribbonPageGroup2.ItemLinks.Add(this.mnuTransformerImport);
            this.ribbonPageGroup2.ItemLinks.Add(this.mnuTransformerExport);
            this.ribbonPageGroup2.Name = "ribbonPageGroup2";
            this.ribbonPageGroup2.Text = "Transformer";
            // 
            // rPMeasurement
            // 
            this.rPMeasurement.Groups.AddRange(new global::DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup5});
            this.rPMeasurement.Name = "rPMeasurement";
            this.rPMeasurement.Text = "Measurement";
            // 
            // ribbonPageGroup5
            // 
            this.ribbonPageGroup5.ItemLinks.Add(this.mnuMeasurementAdd);
            this.ribbonPageGroup5.ItemLinks.Add(this.mnuMeasurementDelete);
            this.ribbonPageGroup5.ItemLinks.Add(this.mnuMeasurementReport);
            this.ribbonPageGroup5.Name = "ribbonPageGroup5";
            this.ribbonPageGroup5.Text = "Measurement";
            // 
            // rPExtras
            // 
            this.rPExtras.Groups.AddRange(new global::DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup4});
            this.rPExtras.Name = "rPExtras";
            this.rPExtras.Text = "Extras";
            // 
            // ribbonPageGroup4
            // 
            this.ribbonPageGroup4.ItemLinks.Add(this.mnuExtrasSettings);
            this.ribbonPageGroup4.Name = "ribbonPageGroup4";
            // 
            // clientPanel
            // 
            this.clientPanel.BorderStyle = global::DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.clientPanel.Controls.Add(this.sCProfilMeasurement);
            this.clientPanel.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.clientPanel.Location = new global::System.Drawing.Point(0, 143);
            this.clientPanel.Name = "clientPanel";
            this.clientPanel.Size = new global::System.Drawing.Size(1218, 738);
            this.clientPanel.TabIndex = 2;
            // 
            // sCProfilMeasurement
            // 
            this.sCProfilMeasurement.Anchor = ((global::System.Windows.Forms.AnchorStyles)((((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom) 
            | global::System.Windows.Forms.AnchorStyles.Left) 
            | global::System.Windows.Forms.AnchorStyles.Right)));
            this.sCProfilMeasurement.FixedPanel = global::System.Windows.Forms.FixedPanel.Panel1;
            this.sCProfilMeasurement.IsSplitterFixed = true;
            this.sCProfilMeasurement.Location = new global::System.Drawing.Point(0, 0);
            this.sCProfilMeasurement.Name = "sCProfilMeasurement";
            // 
            // sCProfilMeasurement.Panel1
            // 
            this.sCProfilMeasurement.Panel1.Controls.Add(this.labelControl5);
            this.sCProfilMeasurement.Panel1.Controls.Add(this.lblHeader);
            this.sCProfilMeasurement.Panel1.Controls.Add(this.trafoEditor);
            this.sCProfilMeasurement.Panel1.Controls.Add(this.cBProfileChooser);
            this.sCProfilMeasurement.Panel1.Controls.Add(this.btnDeleteProfil);
            this.sCProfilMeasurement.Panel1.Controls.Add(this.btnNewProfil);
            this.sCProfilMeasurement.Panel1MinSize = 431;
            // 
            // sCProfilMeasurement.Panel2
            // 
            this.sCProfilMeasurement.Panel2.Controls.Add(this.sCMeasurement);
            this.sCProfilMeasurement.Size = new global::System.Drawing.Size(1218, 735);
            this.sCProfilMeasurement.SplitterDistance = 431;
            this.sCProfilMeasurement.SplitterWidth = 1;
            this.sCProfilMeasurement.TabIndex = 97;
            // 
            // labelControl5
            // 
            this.labelControl5.Appearance.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl5.Appearance.Options.UseFont = true;
            this.labelControl5.Location = new global::System.Drawing.Point(6, 38);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new global::System.Drawing.Size(72, 13);
            this.labelControl5.TabIndex = 114;
            this.labelControl5.Text = "Profile Name";
            // 
            // lblHeader
            // 
            this.lblHeader.Appearance.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 12.0F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeader.Appearance.Options.UseFont = true;
            this.lblHeader.Location = new global::System.Drawing.Point(6, 14);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new global::System.Drawing.Size(185, 20);
            this.lblHeader.TabIndex = 113;
            this.lblHeader.Text = "Transformator Settings";
            // 
            // trafoEditor
            // 
            this.trafoEditor.Anchor = ((global::System.Windows.Forms.AnchorStyles)((((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom) 
            | global::System.Windows.Forms.AnchorStyles.Left) 
            | global::System.Windows.Forms.AnchorStyles.Right)));
            this.trafoEditor.Enabled = false;
            this.trafoEditor.Location = new global::System.Drawing.Point(6, 81);
            this.trafoEditor.Name = "trafoEditor";
            this.trafoEditor.Size = new global::System.Drawing.Size(421, 651);
            this.trafoEditor.TabIndex = 112;
            // 
            // cBProfileChooser
            // 
            this.cBProfileChooser.Location = new global::System.Drawing.Point(6, 55);
            this.cBProfileChooser.MenuManager = this.ribbon;
            this.cBProfileChooser.Name = "cBProfileChooser";
            this.cBProfileChooser.Properties.Buttons.AddRange(new global::DevExpress.XtraEditors.Controls.EditorButton[] {
            new global::DevExpress.XtraEditors.Controls.EditorButton(global::DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cBProfileChooser.Properties.Columns.AddRange(new global::DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new global::DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Name", 37, global::DevExpress.Utils.FormatType.None, "", true, global::DevExpress.Utils.HorzAlignment.Near),
            new global::DevExpress.XtraEditors.Controls.LookUpColumnInfo("AddInfoTrafoType", "Type", 108, global::DevExpress.Utils.FormatType.None, "", true, global::DevExpress.Utils.HorzAlignment.Near),
            new global::DevExpress.XtraEditors.Controls.LookUpColumnInfo("AddInfoTrafoSN", "SN", 97, global::DevExpress.Utils.FormatType.None, "", true, global::DevExpress.Utils.HorzAlignment.Near),
            new global::DevExpress.XtraEditors.Controls.LookUpColumnInfo("AddInfoTrafoLocation", "Location", 124, global::DevExpress.Utils.FormatType.None, "", true, global::DevExpress.Utils.HorzAlignment.Near),
            new global::DevExpress.XtraEditors.Controls.LookUpColumnInfo("AddInfoTrafoRemarks", "Remarks", 125, global::DevExpress.Utils.FormatType.None, "", true, global::DevExpress.Utils.HorzAlignment.Near),
            new global::DevExpress.XtraEditors.Controls.LookUpColumnInfo("AddInfoTrafoRating", "Rating", 115, global::DevExpress.Utils.FormatType.None, "", true, global::DevExpress.Utils.HorzAlignment.Near),
            new global::DevExpress.XtraEditors.Controls.LookUpColumnInfo("AddInfoTrafoManufacturer", "Manufacturer", 149, global::DevExpress.Utils.FormatType.None, "", true, global::DevExpress.Utils.HorzAlignment.Near)});
            this.cBProfileChooser.Properties.DataSource = this.profilesBindingSource;
            this.cBProfileChooser.Properties.DisplayMember = "Name";
            this.cBProfileChooser.Properties.NullText = "";
            this.cBProfileChooser.Properties.ValueMember = "ProfilId";
            this.cBProfileChooser.Size = new global::System.Drawing.Size(189, 20);
            this.cBProfileChooser.TabIndex = 111;
            this.cBProfileChooser.EditValueChanged += new global::System.EventHandler(this.cBProfileChooser_EditValueChanged);
            // 
            // profilesBindingSource
            // 
            this.profilesBindingSource.DataMember = "Profiles";
            this.profilesBindingSource.DataSource = typeof(global::Peldetix.DataAdapter.TrafoProfilStructure);
            // 
            // btnDeleteProfil
            // 
            this.btnDeleteProfil.Location = new global::System.Drawing.Point(256, 53);
            this.btnDeleteProfil.Name = "btnDeleteProfil";
            this.btnDeleteProfil.Size = new global::System.Drawing.Size(54, 23);
            this.btnDeleteProfil.TabIndex = 105;
            this.btnDeleteProfil.Text = "Delete";
            this.btnDeleteProfil.Click += new global::System.EventHandler(this.btnDeleteProfil_Click);
            // 
            // btnNewProfil
            // 
            this.btnNewProfil.Location = new global::System.Drawing.Point(201, 53);
            this.btnNewProfil.Name = "btnNewProfil";
            this.btnNewProfil.Size = new global::System.Drawing.Size(49, 23);
            this.btnNewProfil.TabIndex = 104;
            this.btnNewProfil.Text = "New";
            this.btnNewProfil.Click += new global::System.EventHandler(this.btnNewProfil_Click);
            // 
            // sCMeasurement
            // 
            this.sCMeasurement.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.sCMeasurement.FixedPanel = global::System.Windows.Forms.FixedPanel.Panel1;
            this.sCMeasurement.Location = new global::System.Drawing.Point(0, 0);
            this.sCMeasurement.Name = "sCMeasurement";
            this.sCMeasurement.Orientation = global::System.Windows.Forms.Orientation.Horizontal;
            // 
            // sCMeasurement.Panel1
            // 
            this.sCMeasurement.Panel1.Controls.Add(this.btnNewOperator);
            this.sCMeasurement.Panel1.Controls.Add(this.cBOperators);
            this.sCMeasurement.Panel1.Controls.Add(this.cBMeasurements);
            this.sCMeasurement.Panel1.Controls.Add(this.labelControl1);
            this.sCMeasurement.Panel1.Controls.Add(this.lblTrafoChecks);
            this.sCMeasurement.Panel1.Controls.Add(this.labelControl6);
            this.sCMeasurement.Panel1.Controls.Add(this.lblTrafoCheck);
            this.sCMeasurement.Panel1.Controls.Add(this.labelControl2);
            this.sCMeasurement.Panel1.Controls.Add(this.cBTrafoChecks);
            this.sCMeasurement.Panel1.Controls.Add(this.btnDeleteMeasurement);
            this.sCMeasurement.Panel1.Controls.Add(this.btnDeleteTrafoCheck);
            this.sCMeasurement.Panel1.Controls.Add(this.labelControl3);
            this.sCMeasurement.Panel1.Controls.Add(this.btnNewTrafoCheck);
            this.sCMeasurement.Panel1.Controls.Add(this.btnNewMeasurement);
            this.sCMeasurement.Panel1.Controls.Add(this.btnCreateReport);
            this.sCMeasurement.Panel1.Controls.Add(this.txtAddInfoHumidity);
            this.sCMeasurement.Panel1.Controls.Add(this.txtAddInfoTemp);
            this.sCMeasurement.Panel1MinSize = 200;
            this.sCMeasurement.Size = new global::System.Drawing.Size(786, 735);
            this.sCMeasurement.SplitterDistance = 200;
            this.sCMeasurement.TabIndex = 120;
            // 
            // btnNewOperator
            // 
            this.btnNewOperator.Location = new global::System.Drawing.Point(207, 74);
            this.btnNewOperator.Name = "btnNewOperator";
            this.btnNewOperator.Size = new global::System.Drawing.Size(43, 23);
            this.btnNewOperator.TabIndex = 136;
            this.btnNewOperator.Text = "New";
            this.btnNewOperator.Click += new global::System.EventHandler(this.btnNewOperator_Click);
            // 
            // cBOperators
            // 
            this.cBOperators.Location = new global::System.Drawing.Point(74, 76);
            this.cBOperators.MenuManager = this.ribbon;
            this.cBOperators.Name = "cBOperators";
            this.cBOperators.Properties.Buttons.AddRange(new global::DevExpress.XtraEditors.Controls.EditorButton[] {
            new global::DevExpress.XtraEditors.Controls.EditorButton(global::DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cBOperators.Properties.Columns.AddRange(new global::DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new global::DevExpress.XtraEditors.Controls.LookUpColumnInfo("FirstName", "First Name", 61, global::DevExpress.Utils.FormatType.None, "", true, global::DevExpress.Utils.HorzAlignment.Near),
            new global::DevExpress.XtraEditors.Controls.LookUpColumnInfo("SurName", "Sur Name", 56, global::DevExpress.Utils.FormatType.None, "", true, global::DevExpress.Utils.HorzAlignment.Near),
            new global::DevExpress.XtraEditors.Controls.LookUpColumnInfo("Remark", "Remark", 46, global::DevExpress.Utils.FormatType.None, "", true, global::DevExpress.Utils.HorzAlignment.Near)});
            this.cBOperators.Properties.DisplayMember = "SurName";
            this.cBOperators.Properties.NullText = "";
            this.cBOperators.Properties.TextEditStyle = global::DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            this.cBOperators.Size = new global::System.Drawing.Size(129, 20);
            this.cBOperators.TabIndex = 135;
            this.cBOperators.EditValueChanged += new global::System.EventHandler(this.cBOperators_EditValueChanged);
            // 
            // cBMeasurements
            // 
            this.cBMeasurements.Location = new global::System.Drawing.Point(8, 169);
            this.cBMeasurements.MenuManager = this.ribbon;
            this.cBMeasurements.Name = "cBMeasurements";
            this.cBMeasurements.Properties.Buttons.AddRange(new global::DevExpress.XtraEditors.Controls.EditorButton[] {
            new global::DevExpress.XtraEditors.Controls.EditorButton(global::DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cBMeasurements.Size = new global::System.Drawing.Size(133, 20);
            this.cBMeasurements.TabIndex = 134;
            this.cBMeasurements.EditValueChanged += new global::System.EventHandler(this.cBMeasurements_EditValueChanged);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new global::System.Drawing.Point(4, 77);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new global::System.Drawing.Size(44, 13);
            this.labelControl1.TabIndex = 122;
            this.labelControl1.Text = "Operator";
            // 
            // lblTrafoChecks
            // 
            this.lblTrafoChecks.Appearance.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTrafoChecks.Appearance.Options.UseFont = true;
            this.lblTrafoChecks.Location = new global::System.Drawing.Point(4, 35);
            this.lblTrafoChecks.Name = "lblTrafoChecks";
            this.lblTrafoChecks.Size = new global::System.Drawing.Size(124, 13);
            this.lblTrafoChecks.TabIndex = 115;
            this.lblTrafoChecks.Text = "Transformator Checks";
            // 
            // labelControl6
            // 
            this.labelControl6.Appearance.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl6.Appearance.Options.UseFont = true;
            this.labelControl6.Location = new global::System.Drawing.Point(8, 153);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new global::System.Drawing.Size(81, 13);
            this.labelControl6.TabIndex = 132;
            this.labelControl6.Text = "Measurements";
            // 
            // lblTrafoCheck
            // 
            this.lblTrafoCheck.Appearance.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 12.0F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTrafoCheck.Appearance.Options.UseFont = true;
            this.lblTrafoCheck.Location = new global::System.Drawing.Point(4, 11);
            this.lblTrafoCheck.Name = "lblTrafoCheck";
            this.lblTrafoCheck.Size = new global::System.Drawing.Size(118, 20);
            this.lblTrafoCheck.TabIndex = 114;
            this.lblTrafoCheck.Text = "Measurements";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new global::System.Drawing.Point(5, 103);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new global::System.Drawing.Size(41, 13);
            this.labelControl2.TabIndex = 123;
            this.labelControl2.Text = "Humidity";
            // 
            // cBTrafoChecks
            // 
            this.cBTrafoChecks.Location = new global::System.Drawing.Point(4, 51);
            this.cBTrafoChecks.MenuManager = this.ribbon;
            this.cBTrafoChecks.Name = "cBTrafoChecks";
            this.cBTrafoChecks.Properties.Buttons.AddRange(new global::DevExpress.XtraEditors.Controls.EditorButton[] {
            new global::DevExpress.XtraEditors.Controls.EditorButton(global::DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cBTrafoChecks.Properties.Columns.AddRange(new global::DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new global::DevExpress.XtraEditors.Controls.LookUpColumnInfo("Date", "Date", 250, global::DevExpress.Utils.FormatType.DateTime, "dd.MM.yyyy", true, global::DevExpress.Utils.HorzAlignment.Near),
            new global::DevExpress.XtraEditors.Controls.LookUpColumnInfo("AddInfoTrafoOperator", "Operator", 250, global::DevExpress.Utils.FormatType.None, "", true, global::DevExpress.Utils.HorzAlignment.Near),
            new global::DevExpress.XtraEditors.Controls.LookUpColumnInfo("AddInfoDeviceSerial", "Device Serial", 250, global::DevExpress.Utils.FormatType.None, "", true, global::DevExpress.Utils.HorzAlignment.Near),
            new global::DevExpress.XtraEditors.Controls.LookUpColumnInfo("AddInfoRelativeHumidity", "Relative Humidity", 250, global::DevExpress.Utils.FormatType.None, "", true, global::DevExpress.Utils.HorzAlignment.Near),
            new global::DevExpress.XtraEditors.Controls.LookUpColumnInfo("AddInfoTemperature", "Temperature", 250, global::DevExpress.Utils.FormatType.None, "", true, global::DevExpress.Utils.HorzAlignment.Near)});
            this.cBTrafoChecks.Properties.DisplayMember = "Name";
            this.cBTrafoChecks.Properties.NullText = "";
            this.cBTrafoChecks.Properties.TextEditStyle = global::DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            this.cBTrafoChecks.Properties.ValueMember = "OperatorId";
            this.cBTrafoChecks.Size = new global::System.Drawing.Size(133, 20);
            this.cBTrafoChecks.TabIndex = 112;
            this.cBTrafoChecks.EditValueChanged += new global::System.EventHandler(this.cBTrafoChecks_EditValueChanged);
            // 
            // btnDeleteMeasurement
            // 
            this.btnDeleteMeasurement.Location = new global::System.Drawing.Point(196, 167);
            this.btnDeleteMeasurement.Name = "btnDeleteMeasurement";
            this.btnDeleteMeasurement.Size = new global::System.Drawing.Size(54, 23);
            this.btnDeleteMeasurement.TabIndex = 133;
            this.btnDeleteMeasurement.Text = "Delete";
            this.btnDeleteMeasurement.Click += new global::System.EventHandler(this.btnDeleteMeasurement_Click);
            // 
            // btnDeleteTrafoCheck
            // 
            this.btnDeleteTrafoCheck.Location = new global::System.Drawing.Point(192, 49);
            this.btnDeleteTrafoCheck.Name = "btnDeleteTrafoCheck";
            this.btnDeleteTrafoCheck.Size = new global::System.Drawing.Size(54, 23);
            this.btnDeleteTrafoCheck.TabIndex = 120;
            this.btnDeleteTrafoCheck.Text = "Delete";
            this.btnDeleteTrafoCheck.Click += new global::System.EventHandler(this.btnDeleteTrafoCheck_Click);
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new global::System.Drawing.Point(5, 129);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new global::System.Drawing.Size(65, 13);
            this.labelControl3.TabIndex = 124;
            this.labelControl3.Text = "Temperature ";
            // 
            // btnNewTrafoCheck
            // 
            this.btnNewTrafoCheck.Location = new global::System.Drawing.Point(143, 49);
            this.btnNewTrafoCheck.Name = "btnNewTrafoCheck";
            this.btnNewTrafoCheck.Size = new global::System.Drawing.Size(43, 23);
            this.btnNewTrafoCheck.TabIndex = 106;
            this.btnNewTrafoCheck.Text = "New";
            this.btnNewTrafoCheck.Click += new global::System.EventHandler(this.btnNewTrafoCheck_Click);
            // 
            // btnNewMeasurement
            // 
            this.btnNewMeasurement.Location = new global::System.Drawing.Point(147, 167);
            this.btnNewMeasurement.Name = "btnNewMeasurement";
            this.btnNewMeasurement.Size = new global::System.Drawing.Size(43, 23);
            this.btnNewMeasurement.TabIndex = 130;
            this.btnNewMeasurement.Text = "New";
            this.btnNewMeasurement.Click += new global::System.EventHandler(this.btnNewMeasurement_Click);
            // 
            // btnCreateReport
            // 
            this.btnCreateReport.Location = new global::System.Drawing.Point(256, 167);
            this.btnCreateReport.Name = "btnCreateReport";
            this.btnCreateReport.Size = new global::System.Drawing.Size(90, 23);
            this.btnCreateReport.TabIndex = 129;
            this.btnCreateReport.Text = "Create Report";
            this.btnCreateReport.Click += new global::System.EventHandler(this.btnCreateReport_Click);
            // 
            // txtAddInfoHumidity
            // 
            this.txtAddInfoHumidity.Location = new global::System.Drawing.Point(74, 102);
            this.txtAddInfoHumidity.MenuManager = this.ribbon;
            this.txtAddInfoHumidity.Name = "txtAddInfoHumidity";
            this.txtAddInfoHumidity.Size = new global::System.Drawing.Size(178, 20);
            this.txtAddInfoHumidity.TabIndex = 126;
            // 
            // txtAddInfoTemp
            // 
            this.txtAddInfoTemp.Location = new global::System.Drawing.Point(74, 128);
            this.txtAddInfoTemp.MenuManager = this.ribbon;
            this.txtAddInfoTemp.Name = "txtAddInfoTemp";
            this.txtAddInfoTemp.Size = new global::System.Drawing.Size(178, 20);
            this.txtAddInfoTemp.TabIndex = 127;
            // 
            // resultsProfilesBindingSource
            // 
            this.resultsProfilesBindingSource.DataMember = "TrafoCheck";
            this.resultsProfilesBindingSource.DataSource = typeof(global::Peldetix.DataAdapter.TrafoProfilStructure);
            // 
            // bbtnLanguageDE
            // 
            this.bbtnLanguageDE.ButtonStyle = global::DevExpress.XtraBars.BarButtonStyle.Check;
            this.bbtnLanguageDE.Caption = "Deutsch";
            this.bbtnLanguageDE.Down = true;
            this.bbtnLanguageDE.GroupIndex = 1;
            this.bbtnLanguageDE.Id = 67;
            this.bbtnLanguageDE.ItemShortcut = new global::DevExpress.XtraBars.BarShortcut(((global::System.Windows.Forms.Keys)(((global::System.Windows.Forms.Keys.F5 | global::System.Windows.Forms.Keys.Shift) 
            | global::System.Windows.Forms.Keys.Control))));
            this.bbtnLanguageDE.LargeWidth = 60;
            this.bbtnLanguageDE.Name = "bbtnLanguageDE";
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.ButtonStyle = global::DevExpress.XtraBars.BarButtonStyle.Check;
            this.barButtonItem2.Caption = "Deutsch";
            this.barButtonItem2.Down = true;
            this.barButtonItem2.GroupIndex = 1;
            this.barButtonItem2.Id = 67;
            this.barButtonItem2.ItemShortcut = new global::DevExpress.XtraBars.BarShortcut(((global::System.Windows.Forms.Keys)(((global::System.Windows.Forms.Keys.F5 | global::System.Windows.Forms.Keys.Shift) 
            | global::System.Windows.Forms.Keys.Control))));
            this.barButtonItem2.LargeWidth = 60;
            this.barButtonItem2.Name = "barButtonItem2";
            // 
            // mnuNewTrans
            // 
            this.mnuNewTrans.Caption = "New";
            this.mnuNewTrans.Id = 8;
            this.mnuNewTrans.LargeGlyph = ((global::System.Drawing.Image)(resources.GetObject("mnuNewTrans.LargeGlyph")));
            this.mnuNewTrans.Name = "mnuNewTrans";
            // 
            // barLinkContainerItem1
            // 
            this.barLinkContainerItem1.Caption = "barLinkContainerItem1";
            this.barLinkContainerItem1.Id = 54;
            this.barLinkContainerItem1.Name = "barLinkContainerItem1";
            // 
            // bbtnDisconnect
            // 
            this.bbtnDisconnect.Caption = "Trennen";
            this.bbtnDisconnect.Id = 1;
            this.bbtnDisconnect.LargeWidth = 60;
            this.bbtnDisconnect.Name = "bbtnDisconnect";
            this.bbtnDisconnect.RibbonStyle = global::DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            // 
            // mnuDeviceSetTemplate
            // 
            this.mnuDeviceSetTemplate.Caption = "Set Template";
            this.mnuDeviceSetTemplate.Enabled = false;
            this.mnuDeviceSetTemplate.Id = 74;
            this.mnuDeviceSetTemplate.Name = "mnuDeviceSetTemplate";
            this.mnuDeviceSetTemplate.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.mnuDeviceSetTemplate_ItemClick);
            // 
            // Main
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new global::System.Drawing.Size(1218, 906);
            this.Controls.Add(this.clientPanel);
            this.Controls.Add(this.ribbonStatusBar);
            this.Controls.Add(this.ribbon);
            this.Name = "Main";
            this.Ribbon = this.ribbon;
            this.StatusBar = this.ribbonStatusBar;
            this.Text = "RibbonForm1";
            this.Load += new global::System.EventHandler(this.Main_Load);
            ((global::System.ComponentModel.ISupportInitialize)(this.ribbon)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.clientPanel)).EndInit();
            this.clientPanel.ResumeLayout(false);
            this.sCProfilMeasurement.Panel1.ResumeLayout(false);
            this.sCProfilMeasurement.Panel1.PerformLayout();
            this.sCProfilMeasurement.Panel2.ResumeLayout(false);
            this.sCProfilMeasurement.ResumeLayout(false);
            ((global::System.ComponentModel.ISupportInitialize)(this.cBProfileChooser.Properties)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.profilesBindingSource)).EndInit();
            this.sCMeasurement.Panel1.ResumeLayout(false);
            this.sCMeasurement.Panel1.PerformLayout();
            this.sCMeasurement.ResumeLayout(false);
            ((global::System.ComponentModel.ISupportInitialize)(this.cBOperators.Properties)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.cBMeasurements.Properties)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.cBTrafoChecks.Properties)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.txtAddInfoHumidity.Properties)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.txtAddInfoTemp.Properties)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.resultsProfilesBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        private global::System.ComponentModel.IContainer components;

        private global::DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar;
        private global::DevExpress.XtraEditors.PanelControl clientPanel;
        private global::System.Windows.Forms.SplitContainer sCProfilMeasurement;
        private global::System.Windows.Forms.SplitContainer sCMeasurement;
        private global::DevExpress.XtraEditors.SimpleButton btnDeleteProfil;
        private global::DevExpress.XtraEditors.SimpleButton btnNewProfil;
        private global::DevExpress.XtraEditors.SimpleButton btnDeleteTrafoCheck;
        private global::DevExpress.XtraEditors.SimpleButton btnNewTrafoCheck;
        private global::DevExpress.XtraBars.BarButtonItem bbtnLanguageDE;
        private global::DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private global::DevExpress.XtraEditors.LookUpEdit cBProfileChooser;
        private global::DevExpress.XtraEditors.LookUpEdit cBTrafoChecks;
        private TrafoConfig.Modify.TrafoEditor trafoEditor;
        private global::DevExpress.XtraEditors.LabelControl labelControl2;
        private global::DevExpress.XtraEditors.LabelControl labelControl1;
        private global::DevExpress.XtraEditors.LabelControl labelControl3;
        private global::DevExpress.XtraEditors.TextEdit txtAddInfoTemp;
        private global::DevExpress.XtraEditors.TextEdit txtAddInfoHumidity;
        private global::DevExpress.XtraEditors.SimpleButton btnCreateReport;
        private global::DevExpress.XtraBars.Ribbon.RibbonControl ribbon;
        private global::DevExpress.XtraBars.BarButtonItem mnuDataSave;
        private global::DevExpress.XtraBars.BarButtonItem mnuDeviceSetTime;
        private global::DevExpress.XtraBars.BarSubItem mnuDeviceClear;
        private global::DevExpress.XtraBars.BarButtonItem mnuDeviceClearDB;
        private global::DevExpress.XtraBars.BarSubItem mnuDataImport;
        private global::DevExpress.XtraBars.BarButtonItem barButtonItem6;
        private global::DevExpress.XtraBars.BarButtonItem barButtonItem7;
        private global::DevExpress.XtraBars.BarButtonItem mnuExtrasSettings;
        private global::DevExpress.XtraBars.Ribbon.RibbonPage rPData;
        private global::DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private global::DevExpress.XtraBars.Ribbon.RibbonPage rPTransformer;
        private global::DevExpress.XtraBars.Ribbon.RibbonPage rPDevice;
        private global::DevExpress.XtraBars.Ribbon.RibbonPageGroup pGDeviceFunctions;
        private global::DevExpress.XtraBars.Ribbon.RibbonPage rPExtras;
        private global::DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup4;
        private global::DevExpress.XtraBars.Ribbon.RibbonPageGroup ribgrpDevice;
        private global::DevExpress.XtraBars.BarButtonItem mnuNewTrans;
        private global::DevExpress.XtraBars.BarListItem barListItem1;
        private global::DevExpress.XtraBars.BarListItem bitmConnection;
        private global::DevExpress.XtraBars.BarLinkContainerItem btnDevice;
        private global::DevExpress.XtraEditors.LabelControl lblHeader;
        private global::DevExpress.XtraEditors.LabelControl labelControl5;
        private global::DevExpress.XtraEditors.LabelControl lblTrafoCheck;
        private global::DevExpress.XtraEditors.LabelControl lblTrafoChecks;
        private global::DevExpress.XtraBars.BarButtonItem mnuTransformerRemove;
        private global::DevExpress.XtraBars.BarSubItem mnuTransformerAdd;
        private global::DevExpress.XtraBars.BarButtonItem btnTransformerAddQuick;
        private global::DevExpress.XtraBars.BarButtonItem btnTransformerAddWizard;
        private global::DevExpress.XtraBars.Ribbon.RibbonPage rPMeasurement;
        private global::DevExpress.XtraBars.BarButtonItem mnuMeasurementAdd;
        private global::DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup5;
        private global::DevExpress.XtraBars.BarButtonItem mnuMeasurementDelete;
        private global::DevExpress.XtraBars.BarButtonItem mnuMeasurementReport;
        private global::DevExpress.XtraBars.BarButtonItem mnuDeviceSync;
        private global::DevExpress.XtraEditors.LabelControl labelControl6;
        private global::DevExpress.XtraEditors.SimpleButton btnDeleteMeasurement;
        private global::DevExpress.XtraEditors.SimpleButton btnNewMeasurement;
        private global::DevExpress.XtraEditors.ImageComboBoxEdit cBMeasurements;
        private global::DevExpress.XtraBars.BarSubItem mnuDataExport;
        private global::DevExpress.XtraBars.BarButtonItem btnDataExportExcel;
        private global::DevExpress.XtraBars.BarLinkContainerItem barLinkContainerItem1;
        private global::DevExpress.XtraBars.BarButtonItem btnConnect;
        private global::DevExpress.XtraBars.BarButtonItem bbtnDisconnect;
        private global::DevExpress.XtraBars.BarButtonItem btnDisconnect;
        private global::DevExpress.XtraEditors.LookUpEdit cBOperators;
        private global::DevExpress.XtraEditors.SimpleButton btnNewOperator;
        private global::DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup2;
        private global::DevExpress.XtraBars.BarLinkContainerItem mnuTransformerImport;
        private global::DevExpress.XtraBars.BarSubItem mnuTransformerExport;
        private global::DevExpress.XtraBars.BarButtonItem btnTransformerExportExcel;
        private global::DevExpress.XtraBars.BarButtonItem mnuDeviceSetTemplate;
    }
}
