namespace Peldetix.Controls
{
    partial class DebugVistaButtonColors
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
            this.vistaButton1 = new Peldetix.Controls.VistaButton();
            this.imageButton1 = new Resco.Controls.OutlookControls.ImageButton();
            this.btnColorDefaultBoarder = new System.Windows.Forms.Button();
            this.btnColorPressedBoarder = new System.Windows.Forms.Button();
            this.btnColorDisabledBoarder = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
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
            this.btnColorDefaultStart.Click += new System.EventHandler(this.btnColorRefresh);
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
            this.label2.Location = new System.Drawing.Point(264, 13);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(51, 22);
            this.label2.Text = "Border";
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
            this.btnColorDefaultEnd.Location = new System.Drawing.Point(195, 38);
            this.btnColorDefaultEnd.Name = "btnColorDefaultEnd";
            this.btnColorDefaultEnd.Size = new System.Drawing.Size(51, 36);
            this.btnColorDefaultEnd.TabIndex = 9;
            this.btnColorDefaultEnd.Text = "b";
            this.btnColorDefaultEnd.Click += new System.EventHandler(this.btnColorRefresh);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(123, 13);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(51, 22);
            this.label4.Text = "Start";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnColorPressedStart
            // 
            this.btnColorPressedStart.Location = new System.Drawing.Point(123, 80);
            this.btnColorPressedStart.Name = "btnColorPressedStart";
            this.btnColorPressedStart.Size = new System.Drawing.Size(51, 36);
            this.btnColorPressedStart.TabIndex = 12;
            this.btnColorPressedStart.Text = "a";
            this.btnColorPressedStart.Click += new System.EventHandler(this.btnColorRefresh);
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
            this.btnColorDisabledStart.Click += new System.EventHandler(this.btnColorRefresh);
            // 
            // btnColorDisabledEnd
            // 
            this.btnColorDisabledEnd.Location = new System.Drawing.Point(195, 122);
            this.btnColorDisabledEnd.Name = "btnColorDisabledEnd";
            this.btnColorDisabledEnd.Size = new System.Drawing.Size(51, 36);
            this.btnColorDisabledEnd.TabIndex = 16;
            this.btnColorDisabledEnd.Text = "b";
            this.btnColorDisabledEnd.Click += new System.EventHandler(this.btnColorRefresh);
            // 
            // btnColorPressedEnd
            // 
            this.btnColorPressedEnd.Location = new System.Drawing.Point(195, 80);
            this.btnColorPressedEnd.Name = "btnColorPressedEnd";
            this.btnColorPressedEnd.Size = new System.Drawing.Size(51, 36);
            this.btnColorPressedEnd.TabIndex = 15;
            this.btnColorPressedEnd.Text = "b";
            this.btnColorPressedEnd.Click += new System.EventHandler(this.btnColorRefresh);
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
            this.vistaButton1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.vistaButton1.ForeColor = System.Drawing.Color.White;
            this.vistaButton1.Location = new System.Drawing.Point(105, 176);
            this.vistaButton1.Name = "vistaButton1";
            this.vistaButton1.Selected = false;
            this.vistaButton1.Size = new System.Drawing.Size(53, 31);
            this.vistaButton1.TabIndex = 0;
            this.vistaButton1.TextDefault = "abc";
            this.vistaButton1.UseDefaultFont = true;
            this.vistaButton1.VistaButtonInflate = new System.Drawing.Size(-2, -2);
            // 
            // imageButton1
            // 
            this.imageButton1.BorderColor = System.Drawing.Color.Black;
            this.imageButton1.BorderEnabled = true;
            this.imageButton1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.imageButton1.Location = new System.Drawing.Point(173, 176);
            this.imageButton1.Name = "imageButton1";
            this.imageButton1.Size = new System.Drawing.Size(64, 31);
            this.imageButton1.TabIndex = 19;
            this.imageButton1.TextDefault = "abc";
            // 
            // btnColorDefaultBoarder
            // 
            this.btnColorDefaultBoarder.Location = new System.Drawing.Point(264, 38);
            this.btnColorDefaultBoarder.Name = "btnColorDefaultBoarder";
            this.btnColorDefaultBoarder.Size = new System.Drawing.Size(51, 36);
            this.btnColorDefaultBoarder.TabIndex = 25;
            this.btnColorDefaultBoarder.Text = "c";
            // 
            // btnColorPressedBoarder
            // 
            this.btnColorPressedBoarder.Location = new System.Drawing.Point(264, 80);
            this.btnColorPressedBoarder.Name = "btnColorPressedBoarder";
            this.btnColorPressedBoarder.Size = new System.Drawing.Size(51, 36);
            this.btnColorPressedBoarder.TabIndex = 26;
            this.btnColorPressedBoarder.Text = "c";
            // 
            // btnColorDisabledBoarder
            // 
            this.btnColorDisabledBoarder.Location = new System.Drawing.Point(264, 122);
            this.btnColorDisabledBoarder.Name = "btnColorDisabledBoarder";
            this.btnColorDisabledBoarder.Size = new System.Drawing.Size(51, 36);
            this.btnColorDisabledBoarder.TabIndex = 27;
            this.btnColorDisabledBoarder.Text = "c";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(195, 13);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(51, 22);
            this.label5.Text = "Stop";
            this.label5.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // DebugVistaButtonColors
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.btnColorDisabledBoarder);
            this.Controls.Add(this.btnColorPressedBoarder);
            this.Controls.Add(this.btnColorDefaultBoarder);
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
        private Peldetix.Controls.VistaButton vistaButton1;
        private Resco.Controls.OutlookControls.ImageButton imageButton1;
        private System.Windows.Forms.Button btnColorDefaultBoarder;
        private System.Windows.Forms.Button btnColorPressedBoarder;
        private System.Windows.Forms.Button btnColorDisabledBoarder;
        private System.Windows.Forms.Label label5;
    }
}
