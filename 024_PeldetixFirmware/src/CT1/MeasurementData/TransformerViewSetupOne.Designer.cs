using Peldetix.Library.CE.Controls;
using Peldetix.Firmware.TR.Controls;

namespace Peldetix.Firmware.CT1.MeasurementData
{
    public partial class TransformerViewSetupOne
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
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblDes = new System.Windows.Forms.Label();
            this.lblUnit = new System.Windows.Forms.Label();
            this.lblValues = new System.Windows.Forms.Label();
            this.btnTaps = new Peldetix.Controls.VistaButton();
            this.txbUnom = new Peldetix.Firmware.TR.Controls.TextBox2NomVoltage();
            ((System.ComponentModel.ISupportInitialize)(this.btnTaps)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(5, 2);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(100, 20);
            this.lblTitle.Text = "Primary Yn";
            // 
            // lblDes
            // 
            this.lblDes.Location = new System.Drawing.Point(14, 24);
            this.lblDes.Name = "lblDes";
            this.lblDes.Size = new System.Drawing.Size(85, 20);
            this.lblDes.Text = "U nom";
            // 
            // lblUnit
            // 
            this.lblUnit.Location = new System.Drawing.Point(198, 24);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(39, 20);
            this.lblUnit.Text = "[kV]";
            // 
            // lblValues
            // 
            this.lblValues.Location = new System.Drawing.Point(100, 2);
            this.lblValues.Name = "lblValues";
            this.lblValues.Size = new System.Drawing.Size(118, 20);
            this.lblValues.Text = "Taps -1 .. +1";
            // 
            // btnTaps
            // 
            this.btnTaps.BackColor = System.Drawing.Color.Yellow;
            this.btnTaps.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(105)))), ((int)(((byte)(211)))));
            this.btnTaps.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Button2;
            this.btnTaps.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.btnTaps.GradientColors = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.LightGray, Resco.Controls.OutlookControls.FillDirection.TopToBottom);
            this.btnTaps.GradientColorsPressed = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGreen, System.Drawing.Color.LightGreen, Resco.Controls.OutlookControls.FillDirection.TopToBottom);
            this.btnTaps.Location = new System.Drawing.Point(74, 22);
            this.btnTaps.Name = "btnTaps";
            this.btnTaps.Selected = false;
            this.btnTaps.Size = new System.Drawing.Size(118, 25);
            this.btnTaps.TabIndex = 3;
            this.btnTaps.TextDefault = "{0}...{1}";
            this.btnTaps.UseDefaultFont = true;
            // 
            // txbUnom
            // 
            this.txbUnom.Location = new System.Drawing.Point(117, 22);
            this.txbUnom.Name = "txbUnom";
            this.txbUnom.Size = new System.Drawing.Size(75, 20);
            this.txbUnom.TabIndex = 5;
            this.txbUnom.Title = "{0} {1} [{2}]";
            // 
            // TransformerViewSetupOne
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lblValues);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.btnTaps);
            this.Controls.Add(this.lblDes);
            this.Controls.Add(this.txbUnom);
            this.Controls.Add(this.lblUnit);
            this.Name = "TransformerViewSetupOne";
            this.Size = new System.Drawing.Size(238, 50);
            ((System.ComponentModel.ISupportInitialize)(this.btnTaps)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblDes;
        private System.Windows.Forms.Label lblUnit;
        public Peldetix.Controls.VistaButton btnTaps;
        public TextBox2NomVoltage txbUnom;
        private System.Windows.Forms.Label lblValues;



    }
}
