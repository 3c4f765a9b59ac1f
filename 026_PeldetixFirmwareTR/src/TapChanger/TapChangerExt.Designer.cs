#pragma warning disable 1591

namespace Peldetix.Firmware.TR.TapChanger {
    partial class TapChangerExt {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.btnOK = new System.Windows.Forms.Button();
            this.rBTCPrim = new System.Windows.Forms.RadioButton();
            this.rBTCSec = new System.Windows.Forms.RadioButton();
            this.lblTC = new System.Windows.Forms.Label();
            this.pnlTaps = new System.Windows.Forms.Panel();
            this.pnlTapsSec = new System.Windows.Forms.Panel();
            this.tapChangerSecondary = new TapChangerExtControl();
            this.pnlTapsPrim = new System.Windows.Forms.Panel();
            this.tapChangerPrimary = new TapChangerExtControl();
            this.pnlTaps.SuspendLayout();
            this.pnlTapsSec.SuspendLayout();
            this.pnlTapsPrim.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOK.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnOK.Location = new System.Drawing.Point(236, 154);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(72, 25);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // rBTCPrim
            // 
            this.rBTCPrim.Location = new System.Drawing.Point(288, 31);
            this.rBTCPrim.Name = "rBTCPrim";
            this.rBTCPrim.Size = new System.Drawing.Size(23, 31);
            this.rBTCPrim.TabIndex = 14;
            this.rBTCPrim.CheckedChanged += new System.EventHandler(this.rBTCPrim_CheckedChanged);
            // 
            // rBTCSec
            // 
            this.rBTCSec.Location = new System.Drawing.Point(288, 31);
            this.rBTCSec.Name = "rBTCSec";
            this.rBTCSec.Size = new System.Drawing.Size(23, 31);
            this.rBTCSec.TabIndex = 15;
            this.rBTCSec.CheckedChanged += new System.EventHandler(this.rBTCSec_CheckedChanged);
            // 
            // lblTC
            // 
            this.lblTC.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblTC.Location = new System.Drawing.Point(285, -2);
            this.lblTC.Name = "lblTC";
            this.lblTC.Size = new System.Drawing.Size(27, 34);
            this.lblTC.Text = "Ext. Tap";
            this.lblTC.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // pnlTaps
            // 
            this.pnlTaps.Controls.Add(this.pnlTapsSec);
            this.pnlTaps.Controls.Add(this.pnlTapsPrim);
            this.pnlTaps.Location = new System.Drawing.Point(0, 3);
            this.pnlTaps.Name = "pnlTaps";
            this.pnlTaps.Size = new System.Drawing.Size(311, 142);
            // 
            // pnlTapsSec
            // 
            this.pnlTapsSec.Controls.Add(this.tapChangerSecondary);
            this.pnlTapsSec.Controls.Add(this.rBTCSec);
            this.pnlTapsSec.Location = new System.Drawing.Point(0, 71);
            this.pnlTapsSec.Name = "pnlTapsSec";
            this.pnlTapsSec.Size = new System.Drawing.Size(311, 71);
            // 
            // tapChangerSecondary
            // 
            this.tapChangerSecondary.Location = new System.Drawing.Point(0, 0);
            this.tapChangerSecondary.Name = "tapChangerSecondary";
            this.tapChangerSecondary.Size = new System.Drawing.Size(283, 71);
            this.tapChangerSecondary.TabIndex = 13;
            // 
            // pnlTapsPrim
            // 
            this.pnlTapsPrim.Controls.Add(this.lblTC);
            this.pnlTapsPrim.Controls.Add(this.tapChangerPrimary);
            this.pnlTapsPrim.Controls.Add(this.rBTCPrim);
            this.pnlTapsPrim.Location = new System.Drawing.Point(0, 0);
            this.pnlTapsPrim.Name = "pnlTapsPrim";
            this.pnlTapsPrim.Size = new System.Drawing.Size(311, 71);
            // 
            // tapChangerPrimary
            // 
            this.tapChangerPrimary.Location = new System.Drawing.Point(0, 0);
            this.tapChangerPrimary.Name = "tapChangerPrimary";
            this.tapChangerPrimary.Size = new System.Drawing.Size(283, 71);
            this.tapChangerPrimary.TabIndex = 12;
            // 
            // TapChangerExt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(311, 182);
            this.Controls.Add(this.pnlTaps);
            this.Controls.Add(this.btnOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TapChangerExt";
            this.Text = "Ext. Tap Changer";
            this.pnlTaps.ResumeLayout(false);
            this.pnlTapsSec.ResumeLayout(false);
            this.pnlTapsPrim.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button btnOK;
        public TapChangerExtControl tapChangerPrimary;
        public TapChangerExtControl tapChangerSecondary;
        private System.Windows.Forms.RadioButton rBTCPrim;
        private System.Windows.Forms.RadioButton rBTCSec;
        private System.Windows.Forms.Label lblTC;
        private System.Windows.Forms.Panel pnlTaps;
        private System.Windows.Forms.Panel pnlTapsSec;
        private System.Windows.Forms.Panel pnlTapsPrim;
    }
}
#pragma warning restore 1591
