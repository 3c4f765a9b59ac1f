#pragma warning disable 169,1591

namespace Peldetix.Firmware.TR.TapChanger {
    partial class TapChangerExtControl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.lblTap = new System.Windows.Forms.Label();
            this.lblWinding = new System.Windows.Forms.Label();
            this.btnTap = new Peldetix.Firmware.TR.Controls.VistaButton();
            this.btnFirst = new Peldetix.Firmware.TR.Controls.VistaButton();
            this.btnPrev = new Peldetix.Firmware.TR.Controls.VistaButton();
            this.btnLast = new Peldetix.Firmware.TR.Controls.VistaButton();
            this.btnNext = new Peldetix.Firmware.TR.Controls.VistaButton();
            ((System.ComponentModel.ISupportInitialize)(this.btnTap)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFirst)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnPrev)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnLast)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnNext)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTap
            // 
            this.lblTap.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTap.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Bold);
            this.lblTap.Location = new System.Drawing.Point(76, 18);
            this.lblTap.Name = "lblTap";
            this.lblTap.Size = new System.Drawing.Size(132, 31);
            this.lblTap.Text = "+10";
            this.lblTap.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblWinding
            // 
            this.lblWinding.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblWinding.Location = new System.Drawing.Point(3, 8);
            this.lblWinding.Name = "lblWinding";
            this.lblWinding.Size = new System.Drawing.Size(100, 20);
            this.lblWinding.Text = "Primary Yn";
            // 
            // btnTap
            // 
            this.btnTap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTap.BackColor = System.Drawing.Color.Yellow;
            this.btnTap.BorderColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 211 ) ) ) ), ( (int)( ( (byte)( 105 ) ) ) ), ( (int)( ( (byte)( 211 ) ) ) ) );
            this.btnTap.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.RaisedBorderLess;
            this.btnTap.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnTap.GradientColors = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.LightGray, Resco.Controls.OutlookControls.FillDirection.DiagonalDown);
            this.btnTap.GradientColorsPressed = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGreen, System.Drawing.Color.LightGreen, Resco.Controls.OutlookControls.FillDirection.DiagonalDown);
            this.btnTap.Location = new System.Drawing.Point(76, 31);
            this.btnTap.Name = "btnTap";
            this.btnTap.Selected = false;
            this.btnTap.Size = new System.Drawing.Size(132, 31);
            this.btnTap.TabIndex = 17;
            this.btnTap.TextDefault = "+9";
            this.btnTap.UseDefaultFont = false;
            this.btnTap.VistaButtonInflate = new System.Drawing.Size(-2, -2);
            this.btnTap.Click += new System.EventHandler(this.btnTap_Click);
            // 
            // btnFirst
            // 
            this.btnFirst.BackColor = System.Drawing.Color.Yellow;
            this.btnFirst.BorderColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 211 ) ) ) ), ( (int)( ( (byte)( 105 ) ) ) ), ( (int)( ( (byte)( 211 ) ) ) ) );
            this.btnFirst.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.RaisedBorderLess;
            this.btnFirst.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnFirst.GradientColors = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.LightGray, Resco.Controls.OutlookControls.FillDirection.DiagonalDown);
            this.btnFirst.GradientColorsPressed = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGreen, System.Drawing.Color.LightGreen, Resco.Controls.OutlookControls.FillDirection.DiagonalDown);
            this.btnFirst.Location = new System.Drawing.Point(3, 31);
            this.btnFirst.Name = "btnFirst";
            this.btnFirst.Selected = false;
            this.btnFirst.Size = new System.Drawing.Size(31, 31);
            this.btnFirst.TabIndex = 15;
            this.btnFirst.TextDefault = "|<";
            this.btnFirst.UseDefaultFont = true;
            this.btnFirst.VistaButtonInflate = new System.Drawing.Size(-2, -2);
            this.btnFirst.Click += new System.EventHandler(this.btnFirst_Click);
            // 
            // btnPrev
            // 
            this.btnPrev.BackColor = System.Drawing.Color.Yellow;
            this.btnPrev.BorderColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 211 ) ) ) ), ( (int)( ( (byte)( 105 ) ) ) ), ( (int)( ( (byte)( 211 ) ) ) ) );
            this.btnPrev.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.RaisedBorderLess;
            this.btnPrev.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnPrev.GradientColors = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.LightGray, Resco.Controls.OutlookControls.FillDirection.DiagonalDown);
            this.btnPrev.GradientColorsPressed = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGreen, System.Drawing.Color.LightGreen, Resco.Controls.OutlookControls.FillDirection.DiagonalDown);
            this.btnPrev.Location = new System.Drawing.Point(39, 31);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Selected = false;
            this.btnPrev.Size = new System.Drawing.Size(31, 31);
            this.btnPrev.TabIndex = 14;
            this.btnPrev.TextDefault = "<";
            this.btnPrev.UseDefaultFont = true;
            this.btnPrev.VistaButtonInflate = new System.Drawing.Size(-2, -2);
            this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
            // 
            // btnLast
            // 
            this.btnLast.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLast.BackColor = System.Drawing.Color.Yellow;
            this.btnLast.BorderColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 211 ) ) ) ), ( (int)( ( (byte)( 105 ) ) ) ), ( (int)( ( (byte)( 211 ) ) ) ) );
            this.btnLast.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.RaisedBorderLess;
            this.btnLast.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnLast.GradientColors = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.LightGray, Resco.Controls.OutlookControls.FillDirection.DiagonalDown);
            this.btnLast.GradientColorsPressed = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGreen, System.Drawing.Color.LightGreen, Resco.Controls.OutlookControls.FillDirection.DiagonalDown);
            this.btnLast.Location = new System.Drawing.Point(249, 31);
            this.btnLast.Name = "btnLast";
            this.btnLast.Selected = false;
            this.btnLast.Size = new System.Drawing.Size(31, 31);
            this.btnLast.TabIndex = 13;
            this.btnLast.TextDefault = ">|";
            this.btnLast.UseDefaultFont = true;
            this.btnLast.VistaButtonInflate = new System.Drawing.Size(-2, -2);
            this.btnLast.Click += new System.EventHandler(this.btnLast_Click);
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.BackColor = System.Drawing.Color.Yellow;
            this.btnNext.BorderColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 211 ) ) ) ), ( (int)( ( (byte)( 105 ) ) ) ), ( (int)( ( (byte)( 211 ) ) ) ) );
            this.btnNext.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.RaisedBorderLess;
            this.btnNext.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnNext.GradientColors = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.LightGray, Resco.Controls.OutlookControls.FillDirection.DiagonalDown);
            this.btnNext.GradientColorsPressed = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGreen, System.Drawing.Color.LightGreen, Resco.Controls.OutlookControls.FillDirection.DiagonalDown);
            this.btnNext.Location = new System.Drawing.Point(214, 31);
            this.btnNext.Name = "btnNext";
            this.btnNext.Selected = false;
            this.btnNext.Size = new System.Drawing.Size(31, 31);
            this.btnNext.TabIndex = 12;
            this.btnNext.TextDefault = ">";
            this.btnNext.UseDefaultFont = true;
            this.btnNext.VistaButtonInflate = new System.Drawing.Size(-2, -2);
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // TapChangerExtControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.btnTap);
            this.Controls.Add(this.lblWinding);
            this.Controls.Add(this.btnFirst);
            this.Controls.Add(this.btnPrev);
            this.Controls.Add(this.btnLast);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.lblTap);
            this.Name = "TapChangerExtControl";
            this.Size = new System.Drawing.Size(283, 71);
            ((System.ComponentModel.ISupportInitialize)(this.btnTap)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFirst)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnPrev)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnLast)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnNext)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Label lblTap;
        private Controls.VistaButton btnFirst;
        private Controls.VistaButton btnPrev;
        private Controls.VistaButton btnLast;
        private Controls.VistaButton btnNext;
        private System.Windows.Forms.Label lblWinding;
        private Controls.VistaButton btnTap;
    }
}
#pragma warning restore 169,1591
