using System.Windows.Forms;

namespace Peldetix.Toolbox.Device.TRSpyMark2
{
    partial class ProgramChooser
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
            this.btnRemote = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnFirmware = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.lblParametersRemote = new System.Windows.Forms.Label();
            this.lblParametersFirmware = new System.Windows.Forms.Label();
            this.lblParametersDataExport = new System.Windows.Forms.Label();
            this.cBInterface = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // btnRemote
            // 
            this.btnRemote.Location = new System.Drawing.Point(15, 62);
            this.btnRemote.Name = "btnRemote";
            this.btnRemote.Size = new System.Drawing.Size(323, 45);
            this.btnRemote.TabIndex = 0;
            this.btnRemote.Text = "Remote Tool";
            this.btnRemote.UseVisualStyleBackColor = true;
            this.btnRemote.Click += new System.EventHandler(this.btnRemote_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(12, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(190, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Please Choose a Program";
            // 
            // btnFirmware
            // 
            this.btnFirmware.Location = new System.Drawing.Point(15, 113);
            this.btnFirmware.Name = "btnFirmware";
            this.btnFirmware.Size = new System.Drawing.Size(323, 45);
            this.btnFirmware.TabIndex = 2;
            this.btnFirmware.Text = "Firmware Update";
            this.btnFirmware.UseVisualStyleBackColor = true;
            this.btnFirmware.Click += new System.EventHandler(this.btnFirmware_Click);
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(15, 164);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(323, 45);
            this.btnExport.TabIndex = 3;
            this.btnExport.Text = "Data Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(134, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Parameters";
            // 
            // lblParametersRemote
            // 
            this.lblParametersRemote.AutoSize = true;
            this.lblParametersRemote.Location = new System.Drawing.Point(134, 78);
            this.lblParametersRemote.Name = "lblParametersRemote";
            this.lblParametersRemote.Size = new System.Drawing.Size(102, 13);
            this.lblParametersRemote.TabIndex = 5;
            this.lblParametersRemote.Text = "/ex:remote /p:Com1";
            // 
            // lblParametersFirmware
            // 
            this.lblParametersFirmware.AutoSize = true;
            this.lblParametersFirmware.Location = new System.Drawing.Point(134, 129);
            this.lblParametersFirmware.Name = "lblParametersFirmware";
            this.lblParametersFirmware.Size = new System.Drawing.Size(109, 13);
            this.lblParametersFirmware.TabIndex = 6;
            this.lblParametersFirmware.Text = "/ex:firmware /p:Com1";
            // 
            // lblParametersDataExport
            // 
            this.lblParametersDataExport.AutoSize = true;
            this.lblParametersDataExport.Location = new System.Drawing.Point(134, 180);
            this.lblParametersDataExport.Name = "lblParametersDataExport";
            this.lblParametersDataExport.Size = new System.Drawing.Size(61, 13);
            this.lblParametersDataExport.TabIndex = 7;
            this.lblParametersDataExport.Text = "/ex:export /p:Com1";
            // 
            // cBInterface
            // 
            this.cBInterface.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cBInterface.FormattingEnabled = true;
            this.cBInterface.Items.AddRange(new object[] {
            "<No Profil>"});
            this.cBInterface.Location = new System.Drawing.Point(226, 16);
            this.cBInterface.Name = "cBInterface";
            this.cBInterface.Size = new System.Drawing.Size(133, 21);
            this.cBInterface.TabIndex = 111;
            this.cBInterface.SelectedIndexChanged += new System.EventHandler(this.cBInterface_SelectedIndexChanged);
            // 
            // ProgramChooser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(371, 219);
            this.Controls.Add(this.cBInterface);
            this.Controls.Add(this.lblParametersDataExport);
            this.Controls.Add(this.lblParametersFirmware);
            this.Controls.Add(this.lblParametersRemote);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnFirmware);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnRemote);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgramChooser";
            this.Text = "ProgramChooser";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Button btnRemote;
        private Label label1;
        private Button btnFirmware;
        private Button btnExport;
        private Label label2;
        private Label lblParametersRemote;
        private Label lblParametersFirmware;
        private Label lblParametersDataExport;
        private ComboBox cBInterface;
    }
}
