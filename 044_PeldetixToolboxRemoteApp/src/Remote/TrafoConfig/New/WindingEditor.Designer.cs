namespace Peldetix.Toolbox.RemoteApp.Remote.TrafoConfig.New
{
    partial class WindingEditor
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
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.txtFirstTap = new DevExpress.XtraEditors.TextEdit();
            this.txtLastTap = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.sBWinding = new Peldetix.Toolbox.RemoteApp.Remote.TrafoConfig.New.SpecialButton();
            this.chkUse = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFirstTap.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLastTap.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUse.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(160, 65);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(42, 13);
            this.labelControl1.TabIndex = 2;
            this.labelControl1.Text = "First Tap";
            // 
            // txtFirstTap
            // 
            this.txtFirstTap.EditValue = "0";
            this.txtFirstTap.Location = new System.Drawing.Point(217, 62);
            this.txtFirstTap.Name = "txtFirstTap";
            this.txtFirstTap.Size = new System.Drawing.Size(54, 20);
            this.txtFirstTap.TabIndex = 3;
            // 
            // txtLastTap
            // 
            this.txtLastTap.EditValue = "0";
            this.txtLastTap.Location = new System.Drawing.Point(217, 88);
            this.txtLastTap.Name = "txtLastTap";
            this.txtLastTap.Size = new System.Drawing.Size(54, 20);
            this.txtLastTap.TabIndex = 5;
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(160, 91);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(41, 13);
            this.labelControl2.TabIndex = 4;
            this.labelControl2.Text = "Last Tap";
            // 
            // sBWinding
            // 
            this.sBWinding.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(245)))), ((int)(((byte)(241)))));
            this.sBWinding.ButtonValues = null;
            this.sBWinding.Location = new System.Drawing.Point(5, 28);
            this.sBWinding.Name = "sBWinding";
            this.sBWinding.Size = new System.Drawing.Size(140, 140);
            this.sBWinding.TabIndex = 0;
            this.sBWinding.Text = "specialButton1";
            // 
            // chkUse
            // 
            this.chkUse.Location = new System.Drawing.Point(3, 3);
            this.chkUse.Name = "chkUse";
            this.chkUse.Properties.Appearance.Font = new System.Drawing.Font("Arial Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkUse.Properties.Appearance.Options.UseFont = true;
            this.chkUse.Properties.Caption = "Use Primary Winding";
            this.chkUse.Size = new System.Drawing.Size(268, 32);
            this.chkUse.TabIndex = 8;
            this.chkUse.CheckedChanged += new System.EventHandler(this.chkUse_CheckedChanged);
            // 
            // WindingEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkUse);
            this.Controls.Add(this.txtLastTap);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.txtFirstTap);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.sBWinding);
            this.Name = "WindingEditor";
            this.Size = new System.Drawing.Size(280, 174);
            ((System.ComponentModel.ISupportInitialize)(this.txtFirstTap.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLastTap.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUse.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private SpecialButton sBWinding;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.TextEdit txtFirstTap;
        private DevExpress.XtraEditors.TextEdit txtLastTap;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.CheckEdit chkUse;
    }
}
