namespace Peldetix.Toolbox.Library.AddIn
{
    partial class FirmwareUpdateDialog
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirmwareUpdateDialog));
            this.gbxDevice = new System.Windows.Forms.GroupBox();
            this.txtSerialNumber = new System.Windows.Forms.TextBox();
            this.txtFirmware = new System.Windows.Forms.TextBox();
            this.lblSerialNumber = new System.Windows.Forms.Label();
            this.lblFirmware = new System.Windows.Forms.Label();
            this.gbxFirmware = new System.Windows.Forms.GroupBox();
            this.pnlWarning = new System.Windows.Forms.Panel();
            this.lblWarningText = new System.Windows.Forms.Label();
            this.imgWarning = new System.Windows.Forms.PictureBox();
            this.txtVersion = new System.Windows.Forms.TextBox();
            this.lblVersion = new System.Windows.Forms.Label();
            this.txtFileName = new Peldetix.Toolbox.Library.Controls.FileNameTextBox();
            this.lblFileName = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.gbxProgress = new System.Windows.Forms.GroupBox();
            this.lblProgress = new System.Windows.Forms.Label();
            this.pbrUpdate = new System.Windows.Forms.ProgressBar();
            this.gbxDevice.SuspendLayout();
            this.gbxFirmware.SuspendLayout();
            this.pnlWarning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgWarning)).BeginInit();
            this.gbxProgress.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxDevice
            // 
            this.gbxDevice.Controls.Add(this.txtSerialNumber);
            this.gbxDevice.Controls.Add(this.txtFirmware);
            this.gbxDevice.Controls.Add(this.lblSerialNumber);
            this.gbxDevice.Controls.Add(this.lblFirmware);
            resources.ApplyResources(this.gbxDevice, "gbxDevice");
            this.gbxDevice.Name = "gbxDevice";
            this.gbxDevice.TabStop = false;
            // 
            // txtSerialNumber
            // 
            resources.ApplyResources(this.txtSerialNumber, "txtSerialNumber");
            this.txtSerialNumber.Name = "txtSerialNumber";
            this.txtSerialNumber.ReadOnly = true;
            this.txtSerialNumber.TabStop = false;
            // 
            // txtFirmware
            // 
            resources.ApplyResources(this.txtFirmware, "txtFirmware");
            this.txtFirmware.Name = "txtFirmware";
            this.txtFirmware.ReadOnly = true;
            this.txtFirmware.TabStop = false;
            // 
            // lblSerialNumber
            // 
            resources.ApplyResources(this.lblSerialNumber, "lblSerialNumber");
            this.lblSerialNumber.Name = "lblSerialNumber";
            // 
            // lblFirmware
            // 
            resources.ApplyResources(this.lblFirmware, "lblFirmware");
            this.lblFirmware.Name = "lblFirmware";
            // 
            // gbxFirmware
            // 
            this.gbxFirmware.Controls.Add(this.pnlWarning);
            this.gbxFirmware.Controls.Add(this.txtVersion);
            this.gbxFirmware.Controls.Add(this.lblVersion);
            this.gbxFirmware.Controls.Add(this.txtFileName);
            this.gbxFirmware.Controls.Add(this.lblFileName);
            resources.ApplyResources(this.gbxFirmware, "gbxFirmware");
            this.gbxFirmware.Name = "gbxFirmware";
            this.gbxFirmware.TabStop = false;
            // 
            // pnlWarning
            // 
            this.pnlWarning.Controls.Add(this.lblWarningText);
            this.pnlWarning.Controls.Add(this.imgWarning);
            resources.ApplyResources(this.pnlWarning, "pnlWarning");
            this.pnlWarning.Name = "pnlWarning";
            // 
            // lblWarningText
            // 
            resources.ApplyResources(this.lblWarningText, "lblWarningText");
            this.lblWarningText.Name = "lblWarningText";
            this.lblWarningText.UseMnemonic = false;
            // 
            // imgWarning
            // 
            resources.ApplyResources(this.imgWarning, "imgWarning");
            this.imgWarning.Name = "imgWarning";
            this.imgWarning.TabStop = false;
            // 
            // txtVersion
            // 
            resources.ApplyResources(this.txtVersion, "txtVersion");
            this.txtVersion.Name = "txtVersion";
            this.txtVersion.ReadOnly = true;
            this.txtVersion.TabStop = false;
            // 
            // lblVersion
            // 
            resources.ApplyResources(this.lblVersion, "lblVersion");
            this.lblVersion.Name = "lblVersion";
            // 
            // txtFileName
            // 
            this.txtFileName.ColorizeInvalidFileNames = false;
            this.txtFileName.DialogDefaultExtension = "";
            this.txtFileName.DialogFilterIndex = 0;
            this.txtFileName.DialogFilters = "";
            this.txtFileName.DialogTitle = "";
            this.txtFileName.FileName = "";
            resources.ApplyResources(this.txtFileName, "txtFileName");
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Path = "";
            // 
            // lblFileName
            // 
            resources.ApplyResources(this.lblFileName, "lblFileName");
            this.lblFileName.Name = "lblFileName";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnUpdate
            // 
            resources.ApplyResources(this.btnUpdate, "btnUpdate");
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // gbxProgress
            // 
            this.gbxProgress.Controls.Add(this.lblProgress);
            this.gbxProgress.Controls.Add(this.pbrUpdate);
            resources.ApplyResources(this.gbxProgress, "gbxProgress");
            this.gbxProgress.Name = "gbxProgress";
            this.gbxProgress.TabStop = false;
            // 
            // lblProgress
            // 
            resources.ApplyResources(this.lblProgress, "lblProgress");
            this.lblProgress.Name = "lblProgress";
            // 
            // pbrUpdate
            // 
            resources.ApplyResources(this.pbrUpdate, "pbrUpdate");
            this.pbrUpdate.Name = "pbrUpdate";
            this.pbrUpdate.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // FirmwareUpdateDialog
            // 
            this.AcceptButton = this.btnUpdate;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxProgress);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.gbxFirmware);
            this.Controls.Add(this.gbxDevice);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FirmwareUpdateDialog";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FirmwareUpdateDialog_FormClosing);
            this.gbxDevice.ResumeLayout(false);
            this.gbxDevice.PerformLayout();
            this.gbxFirmware.ResumeLayout(false);
            this.gbxFirmware.PerformLayout();
            this.pnlWarning.ResumeLayout(false);
            this.pnlWarning.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgWarning)).EndInit();
            this.gbxProgress.ResumeLayout(false);
            this.gbxProgress.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox gbxDevice;
        private System.Windows.Forms.TextBox txtSerialNumber;
        private System.Windows.Forms.TextBox txtFirmware;
        private System.Windows.Forms.Label lblSerialNumber;
        private System.Windows.Forms.Label lblFirmware;
        private System.Windows.Forms.GroupBox gbxFirmware;
        private Peldetix.Toolbox.Library.Controls.FileNameTextBox txtFileName;
        private System.Windows.Forms.Label lblFileName;
        private System.Windows.Forms.TextBox txtVersion;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Panel pnlWarning;
        private System.Windows.Forms.Label lblWarningText;
        private System.Windows.Forms.PictureBox imgWarning;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.GroupBox gbxProgress;
        private System.Windows.Forms.Label lblProgress;
        private System.Windows.Forms.ProgressBar pbrUpdate;
    }
}
