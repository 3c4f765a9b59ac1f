namespace Peldetix.Firmware.TR.Settings
{
    public partial class DebugVistaButtonColors
    {
        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnColorDefaultStart = new System.Windows.Forms.Button();
            this.lblDefault = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnColorDefaultEnd = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.btnColorPressedStart = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnColorDisabledStart = new System.Windows.Forms.Button();
            this.btnColorDisabledEnd = new System.Windows.Forms.Button();
            this.btnColorPressedEnd = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.vistaButton1 = new Peldetix.Firmware.TR.Controls.VistaButton();
            this.imageButton1 = new Resco.Controls.OutlookControls.ImageButton();
            ((System.ComponentModel.ISupportInitialize)(this.vistaButton1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageButton1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnColorDefaultStart
            // 
            this.btnColorDefaultStart.Location = new System.Drawing.Point(123, 38);
            this.btnColorDefaultStart.Name = "btnColorDefaultStart";
            this.btnColorDefaultStart.Size = new System.Drawing.Size(51, 36);
            this.btnColorDefaultStart.TabIndex = 1;
            this.btnColorDefaultStart.Text = "a";
            this.btnColorDefaultStart.Click += new System.EventHandler(this.btnColorDefaultStart_Click);
            // 
            // lblDefault
            // 
            this.lblDefault.Location = new System.Drawing.Point(17, 47);
            this.lblDefault.Name = "lblDefault";
            this.lblDefault.Size = new System.Drawing.Size(100, 20);
            this.lblDefault.Text = "Default";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(123, 14);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(51, 22);
            this.label2.Text = "Start";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(17, 131);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 20);
            this.label3.Text = "Disabled";
            // 
            // btnColorDefaultEnd
            // 
            this.btnColorDefaultEnd.Location = new System.Drawing.Point(218, 38);
            this.btnColorDefaultEnd.Name = "btnColorDefaultEnd";
            this.btnColorDefaultEnd.Size = new System.Drawing.Size(51, 36);
            this.btnColorDefaultEnd.TabIndex = 9;
            this.btnColorDefaultEnd.Text = "b";
            this.btnColorDefaultEnd.Click += new System.EventHandler(this.btnColorDefaultEnd_Click);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(218, 13);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(51, 22);
            this.label4.Text = "End";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnColorPressedStart
            // 
            this.btnColorPressedStart.Location = new System.Drawing.Point(123, 80);
            this.btnColorPressedStart.Name = "btnColorPressedStart";
            this.btnColorPressedStart.Size = new System.Drawing.Size(51, 36);
            this.btnColorPressedStart.TabIndex = 12;
            this.btnColorPressedStart.Text = "a";
            this.btnColorPressedStart.Click += new System.EventHandler(this.btnColorPressedStart_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(17, 88);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 20);
            this.label1.Text = "Pressed";
            // 
            // btnColorDisabledStart
            // 
            this.btnColorDisabledStart.Location = new System.Drawing.Point(123, 122);
            this.btnColorDisabledStart.Name = "btnColorDisabledStart";
            this.btnColorDisabledStart.Size = new System.Drawing.Size(51, 36);
            this.btnColorDisabledStart.TabIndex = 14;
            this.btnColorDisabledStart.Text = "a";
            this.btnColorDisabledStart.Click += new System.EventHandler(this.btnColorDisabledStart_Click);
            // 
            // btnColorDisabledEnd
            // 
            this.btnColorDisabledEnd.Location = new System.Drawing.Point(218, 122);
            this.btnColorDisabledEnd.Name = "btnColorDisabledEnd";
            this.btnColorDisabledEnd.Size = new System.Drawing.Size(51, 36);
            this.btnColorDisabledEnd.TabIndex = 16;
            this.btnColorDisabledEnd.Text = "b";
            this.btnColorDisabledEnd.Click += new System.EventHandler(this.btnColorDisabledEnd_Click);
            // 
            // btnColorPressedEnd
            // 
            this.btnColorPressedEnd.Location = new System.Drawing.Point(218, 80);
            this.btnColorPressedEnd.Name = "btnColorPressedEnd";
            this.btnColorPressedEnd.Size = new System.Drawing.Size(51, 36);
            this.btnColorPressedEnd.TabIndex = 15;
            this.btnColorPressedEnd.Text = "b";
            this.btnColorPressedEnd.Click += new System.EventHandler(this.btnColorPressedEnd_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(243, 187);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(72, 20);
            this.btnClose.TabIndex = 17;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // chkEnabled
            // 
            this.chkEnabled.Location = new System.Drawing.Point(10, 182);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Size = new System.Drawing.Size(89, 20);
            this.chkEnabled.TabIndex = 18;
            this.chkEnabled.Text = "Enabled";
            this.chkEnabled.CheckStateChanged += new System.EventHandler(this.chkEnabled_CheckStateChanged);
            // 
            // vistaButton1
            // 
            this.vistaButton1.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.vistaButton1.BackColor = System.Drawing.Color.Yellow;
            this.vistaButton1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(105)))), ((int)(((byte)(211)))));
            this.vistaButton1.BorderEnabled = true;
            this.vistaButton1.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.ImageButtonComplex;
            this.vistaButton1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.vistaButton1.ForeColor = System.Drawing.Color.White;
            this.vistaButton1.GradientColors = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.LightGray, Resco.Controls.OutlookControls.FillDirection.BottomToTop);
            this.vistaButton1.GradientColorsPressed = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGreen, System.Drawing.Color.LightGreen, Resco.Controls.OutlookControls.FillDirection.BottomToTop);
            this.vistaButton1.Location = new System.Drawing.Point(105, 176);
            this.vistaButton1.Name = "vistaButton1";
            this.vistaButton1.Selected = false;
            this.vistaButton1.Size = new System.Drawing.Size(53, 31);
            this.vistaButton1.TabIndex = 0;
            this.vistaButton1.TextDefault = "abc";
            this.vistaButton1.UseDefaultFont = true;
            this.vistaButton1.VistaButtonInflate = new System.Drawing.Size(-2, -2);

            this.imageButton1.BorderColor = System.Drawing.Color.Black;
            this.imageButton1.BorderEnabled = true;
            this.imageButton1.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.ImageButtonComplex;
            this.imageButton1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.imageButton1.Location = new System.Drawing.Point(173, 176);
            this.imageButton1.Name = "imageButton1";
            this.imageButton1.Size = new System.Drawing.Size(64, 31);
            this.imageButton1.TabIndex = 19;
            this.imageButton1.TextDefault = "abc";
            
            // 
            // DebugVistaButtonColors
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.Controls.Add(this.imageButton1);
            this.Controls.Add(this.chkEnabled);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnColorDisabledEnd);
            this.Controls.Add(this.btnColorPressedEnd);
            this.Controls.Add(this.btnColorDisabledStart);
            this.Controls.Add(this.btnColorPressedStart);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.btnColorDefaultEnd);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblDefault);
            this.Controls.Add(this.btnColorDefaultStart);
            this.Controls.Add(this.vistaButton1);
            this.Name = "DebugVistaButtonColors";
            this.Text = "DebugVistaButtonColors";
            ((System.ComponentModel.ISupportInitialize)(this.vistaButton1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageButton1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private Peldetix.Firmware.TR.Controls.VistaButton vistaButton1;
        private System.Windows.Forms.Button btnColorDefaultStart;
        private System.Windows.Forms.Label lblDefault;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnColorDefaultEnd;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnColorPressedStart;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnColorDisabledStart;
        private System.Windows.Forms.Button btnColorDisabledEnd;
        private System.Windows.Forms.Button btnColorPressedEnd;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.CheckBox chkEnabled;

        private Resco.Controls.OutlookControls.ImageButton imageButton1;
    }
}
