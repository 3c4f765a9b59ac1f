namespace Peldetix.Library.CE.Settings
{
    partial class SetupUSBPrinter
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.btnInfo = new System.Windows.Forms.Button();
            this.lblUSBPrinterNameValue = new System.Windows.Forms.Label();
            this.btnTestPage = new System.Windows.Forms.Button();
            this.cmbUSBPrinterCMDValue = new System.Windows.Forms.ComboBox();
            this.lblUSBPrinterCMD = new System.Windows.Forms.Label();
            this.lblUSBPrinterName = new System.Windows.Forms.Label();
            this.lblUSBPrinter = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnInfo
            // 
            this.btnInfo.Location = new System.Drawing.Point(12, 114);
            this.btnInfo.Name = "btnInfo";
            this.btnInfo.Size = new System.Drawing.Size(75, 25);
            this.btnInfo.TabIndex = 37;
            this.btnInfo.Text = "Info";
            this.btnInfo.Click += new System.EventHandler(this.btnInfo_Click);
            // 
            // lblUSBPrinterNameValue
            // 
            this.lblUSBPrinterNameValue.Location = new System.Drawing.Point(88, 37);
            this.lblUSBPrinterNameValue.Name = "lblUSBPrinterNameValue";
            this.lblUSBPrinterNameValue.Size = new System.Drawing.Size(167, 42);
            this.lblUSBPrinterNameValue.Text = "[Value]";
            // 
            // btnTestPage
            // 
            this.btnTestPage.Location = new System.Drawing.Point(161, 114);
            this.btnTestPage.Name = "btnTestPage";
            this.btnTestPage.Size = new System.Drawing.Size(77, 25);
            this.btnTestPage.TabIndex = 36;
            this.btnTestPage.Text = "Test Page";
            this.btnTestPage.Click += new System.EventHandler(this.btnTestPage_Click);
            // 
            // cmbUSBPrinterCMDValue
            // 
            this.cmbUSBPrinterCMDValue.Location = new System.Drawing.Point(88, 82);
            this.cmbUSBPrinterCMDValue.Name = "cmbUSBPrinterCMDValue";
            this.cmbUSBPrinterCMDValue.Size = new System.Drawing.Size(150, 23);
            this.cmbUSBPrinterCMDValue.TabIndex = 35;
            this.cmbUSBPrinterCMDValue.SelectedIndexChanged += new System.EventHandler(this.cmbUSBPrinterCMDValue_SelectedIndexChanged);
            // 
            // lblUSBPrinterCMD
            // 
            this.lblUSBPrinterCMD.Location = new System.Drawing.Point(12, 84);
            this.lblUSBPrinterCMD.Name = "lblUSBPrinterCMD";
            this.lblUSBPrinterCMD.Size = new System.Drawing.Size(69, 21);
            this.lblUSBPrinterCMD.Text = "Emulation";
            // 
            // lblUSBPrinterName
            // 
            this.lblUSBPrinterName.Location = new System.Drawing.Point(12, 37);
            this.lblUSBPrinterName.Name = "lblUSBPrinterName";
            this.lblUSBPrinterName.Size = new System.Drawing.Size(69, 21);
            this.lblUSBPrinterName.Text = "Name";
            // 
            // lblUSBPrinter
            // 
            this.lblUSBPrinter.Location = new System.Drawing.Point(12, 14);
            this.lblUSBPrinter.Name = "lblUSBPrinter";
            this.lblUSBPrinter.Size = new System.Drawing.Size(85, 21);
            this.lblUSBPrinter.Text = "USB Printer";
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(88, 14);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(161, 21);
            this.lblStatus.Text = "[status]";
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(93, 114);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(62, 25);
            this.btnRefresh.TabIndex = 42;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // SetupUSBPrinter
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.DarkGray;
            this.ClientSize = new System.Drawing.Size(258, 147);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnInfo);
            this.Controls.Add(this.lblUSBPrinterNameValue);
            this.Controls.Add(this.btnTestPage);
            this.Controls.Add(this.cmbUSBPrinterCMDValue);
            this.Controls.Add(this.lblUSBPrinterCMD);
            this.Controls.Add(this.lblUSBPrinterName);
            this.Controls.Add(this.lblUSBPrinter);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetupUSBPrinter";
            this.Text = "Setup USB Printer";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnInfo;
        private System.Windows.Forms.Label lblUSBPrinterNameValue;
        private System.Windows.Forms.Button btnTestPage;
        private System.Windows.Forms.ComboBox cmbUSBPrinterCMDValue;
        private System.Windows.Forms.Label lblUSBPrinterCMD;
        private System.Windows.Forms.Label lblUSBPrinterName;
        private System.Windows.Forms.Label lblUSBPrinter;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Button btnRefresh;
    }
}
