namespace Peldetix.Toolbox.RemoteApp.Remote.TrafoConfig
{
    partial class CoefficientEditor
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblCoefficient = new DevExpress.XtraEditors.LabelControl();
            this.rGTemperature = new DevExpress.XtraEditors.RadioGroup();
            this.txtCoefficient = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.rGTemperature.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCoefficient.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lblCoefficient
            // 
            this.lblCoefficient.Location = new System.Drawing.Point(3, 3);
            this.lblCoefficient.Name = "lblCoefficient";
            this.lblCoefficient.Size = new System.Drawing.Size(93, 13);
            this.lblCoefficient.TabIndex = 92;
            this.lblCoefficient.Text = "Material Coefficient";
            // 
            // rGTemperature
            // 
            this.rGTemperature.EditValue = 234.5D;
            this.rGTemperature.Location = new System.Drawing.Point(3, 22);
            this.rGTemperature.Name = "rGTemperature";
            this.rGTemperature.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(234.5D, "Cu (234.5 °C)"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(225, "Al (225 °C)"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "User")});
            this.rGTemperature.Size = new System.Drawing.Size(121, 72);
            this.rGTemperature.TabIndex = 91;
            this.rGTemperature.Tag = "";
            this.rGTemperature.SelectedIndexChanged += new System.EventHandler(this.rGTemperature_SelectedIndexChanged);
            // 
            // txtCoefficient
            // 
            this.txtCoefficient.EditValue = "180";
            this.txtCoefficient.Location = new System.Drawing.Point(58, 66);
            this.txtCoefficient.Name = "txtCoefficient";
            this.txtCoefficient.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtCoefficient.Size = new System.Drawing.Size(38, 20);
            this.txtCoefficient.TabIndex = 93;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(99, 69);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(12, 13);
            this.labelControl1.TabIndex = 94;
            this.labelControl1.Text = "°C";
            // 
            // CoefficientEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.txtCoefficient);
            this.Controls.Add(this.lblCoefficient);
            this.Controls.Add(this.rGTemperature);
            this.Name = "CoefficientEditor";
            this.Size = new System.Drawing.Size(128, 98);
            ((System.ComponentModel.ISupportInitialize)(this.rGTemperature.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCoefficient.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.LabelControl lblCoefficient;
        private DevExpress.XtraEditors.RadioGroup rGTemperature;
        private DevExpress.XtraEditors.TextEdit txtCoefficient;
        private DevExpress.XtraEditors.LabelControl labelControl1;
    }
}
