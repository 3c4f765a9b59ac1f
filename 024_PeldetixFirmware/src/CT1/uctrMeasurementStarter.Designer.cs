namespace Peldetix.Firmware.CT1
{
    partial class uctrMeasurementStarter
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
            this.lblGo = new System.Windows.Forms.Label();
            this.lbl3 = new System.Windows.Forms.Label();
            this.btnGo = new Peldetix.Controls.VistaButton();
            this.tmrGo = new System.Windows.Forms.Timer();
            this.pbBarGo = new System.Windows.Forms.PictureBox();
            this.lbl2 = new System.Windows.Forms.Label();
            this.lbl1 = new System.Windows.Forms.Label();
            this.chkManual = new System.Windows.Forms.CheckBox();
            this.cbxExTr = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.btnGo)).BeginInit();
            this.SuspendLayout();
            // 
            // lblGo
            // 
            this.lblGo.Location = new System.Drawing.Point(57, 29);
            this.lblGo.Name = "lblGo";
            this.lblGo.Size = new System.Drawing.Size(26, 20);
            this.lblGo.Text = "Go";
            this.lblGo.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lbl3
            // 
            this.lbl3.Location = new System.Drawing.Point(3, 29);
            this.lbl3.Name = "lbl3";
            this.lbl3.Size = new System.Drawing.Size(17, 20);
            this.lbl3.Text = "3";
            // 
            // btnGo
            // 
            this.btnGo.Location = new System.Drawing.Point(3, 64);
            this.btnGo.Name = "btnGo";
            this.btnGo.Size = new System.Drawing.Size(79, 48);
            this.btnGo.TabIndex = 3;
            this.btnGo.TextDefault = "Start";
            this.btnGo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnGo_MouseDown);
            this.btnGo.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnGo_MouseUp);
            // 
            // tmrGo
            // 
            this.tmrGo.Tick += new System.EventHandler(this.tmrGo_Tick);
            // 
            // pbBarGo
            // 
            this.pbBarGo.Location = new System.Drawing.Point(3, 46);
            this.pbBarGo.Name = "pbBarGo";
            this.pbBarGo.Size = new System.Drawing.Size(79, 12);
            // 
            // lbl2
            // 
            this.lbl2.Location = new System.Drawing.Point(21, 29);
            this.lbl2.Name = "lbl2";
            this.lbl2.Size = new System.Drawing.Size(17, 20);
            this.lbl2.Text = "2";
            // 
            // lbl1
            // 
            this.lbl1.Location = new System.Drawing.Point(39, 29);
            this.lbl1.Name = "lbl1";
            this.lbl1.Size = new System.Drawing.Size(17, 20);
            this.lbl1.Text = "1";
            // 
            // chkManual
            // 
            this.chkManual.Location = new System.Drawing.Point(3, 113);
            this.chkManual.Name = "chkManual";
            this.chkManual.Size = new System.Drawing.Size(82, 23);
            this.chkManual.TabIndex = 15;
            this.chkManual.Text = "Manual";
            // 
            // cbxExTr
            // 
            this.cbxExTr.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.cbxExTr.Items.Add("Exci & TR");
            this.cbxExTr.Items.Add("Exci");
            this.cbxExTr.Items.Add("TR");
            this.cbxExTr.Location = new System.Drawing.Point(2, 138);
            this.cbxExTr.Name = "cbxExTr";
            this.cbxExTr.Size = new System.Drawing.Size(81, 19);
            this.cbxExTr.TabIndex = 21;
            // 
            // uctrMeasurementStarter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Yellow;
            this.Controls.Add(this.cbxExTr);
            this.Controls.Add(this.chkManual);
            this.Controls.Add(this.pbBarGo);
            this.Controls.Add(this.btnGo);
            this.Controls.Add(this.lbl1);
            this.Controls.Add(this.lbl2);
            this.Controls.Add(this.lbl3);
            this.Controls.Add(this.lblGo);
            this.Name = "uctrMeasurementStarter";
            this.Size = new System.Drawing.Size(85, 165);
            ((System.ComponentModel.ISupportInitialize)(this.btnGo)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblGo;
        private System.Windows.Forms.Label lbl3;
        private Peldetix.Controls.VistaButton btnGo;
        private System.Windows.Forms.Timer tmrGo;
        private System.Windows.Forms.PictureBox pbBarGo;
        private System.Windows.Forms.Label lbl2;
        private System.Windows.Forms.Label lbl1;
        private System.Windows.Forms.CheckBox chkManual;
        private System.Windows.Forms.ComboBox cbxExTr;
    }
}
