namespace Peldetix.Toolbox.Reports.Report
{
    partial class MeasurementOverview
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeasurementOverview));
            this.btnNext = new System.Windows.Forms.Button();
            this.mnuMain = new System.Windows.Forms.MenuStrip();
            this.mnuData = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDataOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDataSave = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDataSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDevice = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeviceLoadHeaders = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeviceLoadResults = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeviceLoadResultsAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeviceLoadResultsSel = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeviceFunctions = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExtras = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExtrasOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.dGHeaders = new System.Windows.Forms.DataGridView();
            this.btnCreateReport = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.mnuMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dGHeaders)).BeginInit();
            this.SuspendLayout();
            // 
            // btnNext
            // 
            this.btnNext.AccessibleDescription = null;
            this.btnNext.AccessibleName = null;
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.BackgroundImage = null;
            this.btnNext.Font = null;
            this.btnNext.Name = "btnNext";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // mnuMain
            // 
            this.mnuMain.AccessibleDescription = null;
            this.mnuMain.AccessibleName = null;
            resources.ApplyResources(this.mnuMain, "mnuMain");
            this.mnuMain.BackgroundImage = null;
            this.mnuMain.Font = null;
            this.mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuData,
            this.mnuDevice,
            this.mnuExtras});
            this.mnuMain.Name = "mnuMain";
            // 
            // mnuData
            // 
            this.mnuData.AccessibleDescription = null;
            this.mnuData.AccessibleName = null;
            resources.ApplyResources(this.mnuData, "mnuData");
            this.mnuData.BackgroundImage = null;
            this.mnuData.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDataOpen,
            this.mnuDataSave,
            this.mnuDataSaveAs});
            this.mnuData.Name = "mnuData";
            this.mnuData.ShortcutKeyDisplayString = null;
            // 
            // mnuDataOpen
            // 
            this.mnuDataOpen.AccessibleDescription = null;
            this.mnuDataOpen.AccessibleName = null;
            resources.ApplyResources(this.mnuDataOpen, "mnuDataOpen");
            this.mnuDataOpen.BackgroundImage = null;
            this.mnuDataOpen.Name = "mnuDataOpen";
            this.mnuDataOpen.ShortcutKeyDisplayString = null;
            this.mnuDataOpen.Click += new System.EventHandler(this.mnuDataOpen_Click);
            // 
            // mnuDataSave
            // 
            this.mnuDataSave.AccessibleDescription = null;
            this.mnuDataSave.AccessibleName = null;
            resources.ApplyResources(this.mnuDataSave, "mnuDataSave");
            this.mnuDataSave.BackgroundImage = null;
            this.mnuDataSave.Name = "mnuDataSave";
            this.mnuDataSave.ShortcutKeyDisplayString = null;
            this.mnuDataSave.Click += new System.EventHandler(this.mnuDataSave_Click);
            // 
            // mnuDataSaveAs
            // 
            this.mnuDataSaveAs.AccessibleDescription = null;
            this.mnuDataSaveAs.AccessibleName = null;
            resources.ApplyResources(this.mnuDataSaveAs, "mnuDataSaveAs");
            this.mnuDataSaveAs.BackgroundImage = null;
            this.mnuDataSaveAs.Name = "mnuDataSaveAs";
            this.mnuDataSaveAs.ShortcutKeyDisplayString = null;
            this.mnuDataSaveAs.Click += new System.EventHandler(this.mnuDataSaveAs_Click);
            // 
            // mnuDevice
            // 
            this.mnuDevice.AccessibleDescription = null;
            this.mnuDevice.AccessibleName = null;
            resources.ApplyResources(this.mnuDevice, "mnuDevice");
            this.mnuDevice.BackgroundImage = null;
            this.mnuDevice.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDeviceLoadHeaders,
            this.mnuDeviceLoadResults,
            this.mnuDeviceFunctions});
            this.mnuDevice.Name = "mnuDevice";
            this.mnuDevice.ShortcutKeyDisplayString = null;
            // 
            // mnuDeviceLoadHeaders
            // 
            this.mnuDeviceLoadHeaders.AccessibleDescription = null;
            this.mnuDeviceLoadHeaders.AccessibleName = null;
            resources.ApplyResources(this.mnuDeviceLoadHeaders, "mnuDeviceLoadHeaders");
            this.mnuDeviceLoadHeaders.BackgroundImage = null;
            this.mnuDeviceLoadHeaders.Name = "mnuDeviceLoadHeaders";
            this.mnuDeviceLoadHeaders.ShortcutKeyDisplayString = null;
            this.mnuDeviceLoadHeaders.Click += new System.EventHandler(this.mnuDeviceLoadHeaders_Click);
            // 
            // mnuDeviceLoadResults
            // 
            this.mnuDeviceLoadResults.AccessibleDescription = null;
            this.mnuDeviceLoadResults.AccessibleName = null;
            resources.ApplyResources(this.mnuDeviceLoadResults, "mnuDeviceLoadResults");
            this.mnuDeviceLoadResults.BackgroundImage = null;
            this.mnuDeviceLoadResults.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDeviceLoadResultsAll,
            this.mnuDeviceLoadResultsSel});
            this.mnuDeviceLoadResults.Name = "mnuDeviceLoadResults";
            this.mnuDeviceLoadResults.ShortcutKeyDisplayString = null;
            // 
            // mnuDeviceLoadResultsAll
            // 
            this.mnuDeviceLoadResultsAll.AccessibleDescription = null;
            this.mnuDeviceLoadResultsAll.AccessibleName = null;
            resources.ApplyResources(this.mnuDeviceLoadResultsAll, "mnuDeviceLoadResultsAll");
            this.mnuDeviceLoadResultsAll.BackgroundImage = null;
            this.mnuDeviceLoadResultsAll.Name = "mnuDeviceLoadResultsAll";
            this.mnuDeviceLoadResultsAll.ShortcutKeyDisplayString = null;
            this.mnuDeviceLoadResultsAll.Click += new System.EventHandler(this.mnuDeviceLoadResultsAll_Click);
            // 
            // mnuDeviceLoadResultsSel
            // 
            this.mnuDeviceLoadResultsSel.AccessibleDescription = null;
            this.mnuDeviceLoadResultsSel.AccessibleName = null;
            resources.ApplyResources(this.mnuDeviceLoadResultsSel, "mnuDeviceLoadResultsSel");
            this.mnuDeviceLoadResultsSel.BackgroundImage = null;
            this.mnuDeviceLoadResultsSel.Name = "mnuDeviceLoadResultsSel";
            this.mnuDeviceLoadResultsSel.ShortcutKeyDisplayString = null;
            this.mnuDeviceLoadResultsSel.Click += new System.EventHandler(this.mnuDeviceLoadResultsSel_Click);
            // 
            // mnuDeviceFunctions
            // 
            this.mnuDeviceFunctions.AccessibleDescription = null;
            this.mnuDeviceFunctions.AccessibleName = null;
            resources.ApplyResources(this.mnuDeviceFunctions, "mnuDeviceFunctions");
            this.mnuDeviceFunctions.BackgroundImage = null;
            this.mnuDeviceFunctions.Name = "mnuDeviceFunctions";
            this.mnuDeviceFunctions.ShortcutKeyDisplayString = null;
            // 
            // mnuExtras
            // 
            this.mnuExtras.AccessibleDescription = null;
            this.mnuExtras.AccessibleName = null;
            resources.ApplyResources(this.mnuExtras, "mnuExtras");
            this.mnuExtras.BackgroundImage = null;
            this.mnuExtras.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuExtrasOptions});
            this.mnuExtras.Name = "mnuExtras";
            this.mnuExtras.ShortcutKeyDisplayString = null;
            // 
            // mnuExtrasOptions
            // 
            this.mnuExtrasOptions.AccessibleDescription = null;
            this.mnuExtrasOptions.AccessibleName = null;
            resources.ApplyResources(this.mnuExtrasOptions, "mnuExtrasOptions");
            this.mnuExtrasOptions.BackgroundImage = null;
            this.mnuExtrasOptions.Name = "mnuExtrasOptions";
            this.mnuExtrasOptions.ShortcutKeyDisplayString = null;
            this.mnuExtrasOptions.Click += new System.EventHandler(this.mnuExtrasOptions_Click);
            // 
            // dGHeaders
            // 
            this.dGHeaders.AccessibleDescription = null;
            this.dGHeaders.AccessibleName = null;
            this.dGHeaders.AllowUserToAddRows = false;
            this.dGHeaders.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.dGHeaders, "dGHeaders");
            this.dGHeaders.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dGHeaders.BackgroundImage = null;
            this.dGHeaders.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dGHeaders.Font = null;
            this.dGHeaders.Name = "dGHeaders";
            // 
            // btnCreateReport
            // 
            this.btnCreateReport.AccessibleDescription = null;
            this.btnCreateReport.AccessibleName = null;
            resources.ApplyResources(this.btnCreateReport, "btnCreateReport");
            this.btnCreateReport.BackgroundImage = null;
            this.btnCreateReport.Font = null;
            this.btnCreateReport.Name = "btnCreateReport";
            this.btnCreateReport.UseVisualStyleBackColor = true;
            this.btnCreateReport.Click += new System.EventHandler(this.btnCreateReport_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.AccessibleDescription = null;
            this.lblStatus.AccessibleName = null;
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Font = null;
            this.lblStatus.Name = "lblStatus";
            // 
            // MeasurementOverview
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnCreateReport);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.mnuMain);
            this.Controls.Add(this.dGHeaders);
            this.Font = null;
            this.Icon = null;
            this.Name = "MeasurementOverview";
            this.mnuMain.ResumeLayout(false);
            this.mnuMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dGHeaders)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.MenuStrip mnuMain;
        private System.Windows.Forms.ToolStripMenuItem mnuData;
        private System.Windows.Forms.ToolStripMenuItem mnuDataOpen;
        private System.Windows.Forms.ToolStripMenuItem mnuDataSave;
        private System.Windows.Forms.ToolStripMenuItem mnuDataSaveAs;
        private System.Windows.Forms.ToolStripMenuItem mnuExtras;
        private System.Windows.Forms.ToolStripMenuItem mnuExtrasOptions;
        private System.Windows.Forms.DataGridView dGHeaders;
        private System.Windows.Forms.Button btnCreateReport;
        private System.Windows.Forms.ToolStripMenuItem mnuDevice;
        private System.Windows.Forms.ToolStripMenuItem mnuDeviceLoadHeaders;
        private System.Windows.Forms.ToolStripMenuItem mnuDeviceLoadResults;
        private System.Windows.Forms.ToolStripMenuItem mnuDeviceLoadResultsAll;
        private System.Windows.Forms.ToolStripMenuItem mnuDeviceLoadResultsSel;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.ToolStripMenuItem mnuDeviceFunctions;
    }
}
