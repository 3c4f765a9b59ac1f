namespace Peldetix.Firmware.CT1.Settings
{
    partial class uctlSetupPrinter
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor bearbeitet werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.tpgPrinterSetup = new Resco.Controls.CommonControls.TabPage();
            this.chkPrintACT = new System.Windows.Forms.CheckBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.chkPrintGraph = new System.Windows.Forms.CheckBox();
            this.pnlSerialPrinter = new System.Windows.Forms.Panel();
            this.btnPrinterThermo = new Resco.Controls.OutlookControls.ImageButton();
            this.lblSetup1 = new System.Windows.Forms.Label();
            this.lblPrinterThermal = new System.Windows.Forms.Label();
            this.pnlUsbPrinter = new System.Windows.Forms.Panel();
            this.btnPrinterUSB = new Resco.Controls.OutlookControls.ImageButton();
            this.lblPrinterUSB = new System.Windows.Forms.Label();
            this.lblSetup2 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.chkAutoPrintResults = new System.Windows.Forms.CheckBox();
            this.tpgPrinterSetup.SuspendLayout();
            this.pnlSerialPrinter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnPrinterThermo)).BeginInit();
            this.pnlUsbPrinter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnPrinterUSB)).BeginInit();
            this.SuspendLayout();
            // 
            // tpgPrinterSetup
            // 
            this.tpgPrinterSetup.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(226)))), ((int)(((byte)(255)))));
            this.tpgPrinterSetup.Controls.Add((System.Windows.Forms.Control)(this.chkPrintACT));
            this.tpgPrinterSetup.Controls.Add((System.Windows.Forms.Control)(this.panel2));
            this.tpgPrinterSetup.Controls.Add((System.Windows.Forms.Control)(this.chkPrintGraph));
            this.tpgPrinterSetup.Controls.Add((System.Windows.Forms.Control)(this.pnlSerialPrinter));
            this.tpgPrinterSetup.Controls.Add((System.Windows.Forms.Control)(this.pnlUsbPrinter));
            this.tpgPrinterSetup.Controls.Add((System.Windows.Forms.Control)(this.panel1));
            this.tpgPrinterSetup.Controls.Add((System.Windows.Forms.Control)(this.chkAutoPrintResults));
            this.tpgPrinterSetup.Location = new System.Drawing.Point(0, 0);
            this.tpgPrinterSetup.Name = "tpgPrinterSetup";
            this.tpgPrinterSetup.Size = new System.Drawing.Size(320, 164);
            // 
            // chkPrintACT
            // 
            this.chkPrintACT.Location = new System.Drawing.Point(162, 140);
            this.chkPrintACT.Name = "chkPrintACT";
            this.chkPrintACT.Size = new System.Drawing.Size(151, 20);
            this.chkPrintACT.TabIndex = 7;
            this.chkPrintACT.Text = "Print ACT Values";
            this.chkPrintACT.Visible = false;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.panel2.Location = new System.Drawing.Point(0, 130);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(320, 5);
            // 
            // chkPrintGraph
            // 
            this.chkPrintGraph.Location = new System.Drawing.Point(64, 140);
            this.chkPrintGraph.Name = "chkPrintGraph";
            this.chkPrintGraph.Size = new System.Drawing.Size(151, 20);
            this.chkPrintGraph.TabIndex = 3;
            this.chkPrintGraph.Text = "Print Graph";
            this.chkPrintGraph.Visible = false;
            // 
            // pnlSerialPrinter
            // 
            this.pnlSerialPrinter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(226)))), ((int)(((byte)(255)))));
            this.pnlSerialPrinter.Controls.Add((System.Windows.Forms.Control)(this.btnPrinterThermo));
            this.pnlSerialPrinter.Controls.Add((System.Windows.Forms.Control)(this.lblSetup1));
            this.pnlSerialPrinter.Controls.Add((System.Windows.Forms.Control)(this.lblPrinterThermal));
            this.pnlSerialPrinter.Location = new System.Drawing.Point(3, 3);
            this.pnlSerialPrinter.Name = "pnlSerialPrinter";
            this.pnlSerialPrinter.Size = new System.Drawing.Size(152, 105);
            // 
            // btnPrinterThermo
            // 
            this.btnPrinterThermo.AutoTransparent = false;
            this.btnPrinterThermo.BorderColor = System.Drawing.Color.Gray;
            this.btnPrinterThermo.Enabled = false;
            this.btnPrinterThermo.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnPrinterThermo.Location = new System.Drawing.Point(51, 34);
            this.btnPrinterThermo.Name = "btnPrinterThermo";
            this.btnPrinterThermo.Size = new System.Drawing.Size(51, 48);
            this.btnPrinterThermo.TabIndex = 0;
            this.btnPrinterThermo.Click += new System.EventHandler(this.btnPrinterThermo_Click);
            // 
            // lblSetup1
            // 
            this.lblSetup1.Location = new System.Drawing.Point(40, 85);
            this.lblSetup1.Name = "lblSetup1";
            this.lblSetup1.Size = new System.Drawing.Size(73, 20);
            this.lblSetup1.Text = "Setup";
            this.lblSetup1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblPrinterThermal
            // 
            this.lblPrinterThermal.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblPrinterThermal.Location = new System.Drawing.Point(0, 11);
            this.lblPrinterThermal.Name = "lblPrinterThermal";
            this.lblPrinterThermal.Size = new System.Drawing.Size(152, 20);
            this.lblPrinterThermal.Text = "Thermo Printer";
            this.lblPrinterThermal.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pnlUsbPrinter
            // 
            this.pnlUsbPrinter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(226)))), ((int)(((byte)(255)))));
            this.pnlUsbPrinter.Controls.Add((System.Windows.Forms.Control)(this.btnPrinterUSB));
            this.pnlUsbPrinter.Controls.Add((System.Windows.Forms.Control)(this.lblPrinterUSB));
            this.pnlUsbPrinter.Controls.Add((System.Windows.Forms.Control)(this.lblSetup2));
            this.pnlUsbPrinter.Location = new System.Drawing.Point(162, 3);
            this.pnlUsbPrinter.Name = "pnlUsbPrinter";
            this.pnlUsbPrinter.Size = new System.Drawing.Size(156, 105);
            // 
            // btnPrinterUSB
            // 
            this.btnPrinterUSB.AutoTransparent = false;
            this.btnPrinterUSB.BorderColor = System.Drawing.Color.Gray;
            this.btnPrinterUSB.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnPrinterUSB.Location = new System.Drawing.Point(52, 34);
            this.btnPrinterUSB.Name = "btnPrinterUSB";
            this.btnPrinterUSB.Size = new System.Drawing.Size(51, 51);
            this.btnPrinterUSB.TabIndex = 0;
            this.btnPrinterUSB.Click += new System.EventHandler(this.btnPrinter_Click);
            // 
            // lblPrinterUSB
            // 
            this.lblPrinterUSB.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblPrinterUSB.Location = new System.Drawing.Point(0, 11);
            this.lblPrinterUSB.Name = "lblPrinterUSB";
            this.lblPrinterUSB.Size = new System.Drawing.Size(156, 20);
            this.lblPrinterUSB.Text = "USB Printer";
            this.lblPrinterUSB.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblSetup2
            // 
            this.lblSetup2.Location = new System.Drawing.Point(43, 85);
            this.lblSetup2.Name = "lblSetup2";
            this.lblSetup2.Size = new System.Drawing.Size(73, 20);
            this.lblSetup2.Text = "Setup";
            this.lblSetup2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.panel1.Location = new System.Drawing.Point(156, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(5, 134);
            // 
            // chkAutoPrintResults
            // 
            this.chkAutoPrintResults.Location = new System.Drawing.Point(4, 139);
            this.chkAutoPrintResults.Name = "chkAutoPrintResults";
            this.chkAutoPrintResults.Size = new System.Drawing.Size(146, 20);
            this.chkAutoPrintResults.TabIndex = 1;
            this.chkAutoPrintResults.Text = "Auto Print Results";
            // 
            // uctlSetupPrinter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add((System.Windows.Forms.Control)(this.tpgPrinterSetup));
            this.Name = "uctlSetupPrinter";
            this.Size = new System.Drawing.Size(320, 164);
            this.tpgPrinterSetup.ResumeLayout(false);
            this.pnlSerialPrinter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnPrinterThermo)).EndInit();
            this.pnlUsbPrinter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnPrinterUSB)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Resco.Controls.CommonControls.TabPage tpgPrinterSetup;
        private System.Windows.Forms.CheckBox chkAutoPrintResults;
        private System.Windows.Forms.Label lblSetup2;
        private Resco.Controls.OutlookControls.ImageButton btnPrinterUSB;
        private System.Windows.Forms.Label lblPrinterUSB;
        private System.Windows.Forms.Label lblPrinterThermal;
        private System.Windows.Forms.Panel pnlSerialPrinter;
        private System.Windows.Forms.Panel pnlUsbPrinter;
        private System.Windows.Forms.Label lblSetup1;
        private Resco.Controls.OutlookControls.ImageButton btnPrinterThermo;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox chkPrintGraph;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.CheckBox chkPrintACT;
    }
}
