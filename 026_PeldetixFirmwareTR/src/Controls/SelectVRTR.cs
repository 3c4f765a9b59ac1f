/*
 * Shows a small modal chooser: four option buttons in a two-by-two grid under two column captions.
 * The caller fills the buttons with SetButton and the captions with SetLabels, may preselect one
 * through Value, and then calls ShowDialog. Clicking a button copies that button's Value into the
 * result and closes the form with OK.
 */
using System;
using Peldetix.Library.CE.Forms;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Peldetix.Firmware.TR.Controls
{
    public class SelectVRTR : PopUpForm
    {
        Config cfg = Config.GetInstance;
        private IContainer components;
        private int _Value;

        public int Value
        {
            get { return _Value; }
            set
            {
                _Value = value;
                // Highlights only the button at the given array index. A value outside 0..3 leaves
                // every button unselected.
                for (int a = 0; a < Buttons.Length; a++)
                    this.Buttons[a].Selected = (a == value);
            }
        }

        private VistaButton[] Buttons;
        private VistaButton imageButton1;
        private VistaButton imageButton2;
        private VistaButton imageButton3;
        private VistaButton imageButton4;
        private Label lblLeft;
        private Label lblRight;


        public SelectVRTR()
        {
            InitializeComponent();
            Text = Res.MainRes.SelectTRVR_Title;
            // The array order follows screen position, not field names: index 0 is top-left, 1
            // top-right (imageButton3), 2 bottom-left (imageButton2) and 3 bottom-right.
            Buttons = new[]{ imageButton1, imageButton3, imageButton2, imageButton4 };
            this.BackColor = System.Drawing.Color.AliceBlue;
            SetColors();
            this.Location = new Point(27, 68);
        }

        private void SetColors()
        {
            // Repaints the form and all buttons in the configured panel color when either has
            // drifted. For example, setting Value turns the selected button white and the others
            // yellow, and this resets them.
            if (this.BackColor != this.cfg.ColorPanel.Value || this.BackColor !=Buttons[0].BackColor)
            {
                this.BackColor = this.cfg.ColorPanel.Value;
                foreach (VistaButton b in Buttons)
                    b.BackColor = this.BackColor;
            }
            
        }

        public new DialogResult ShowDialog()
        {
            SetColors();
            return base.ShowDialog();
        }


        public void SetButton(int n, string Caption)
        {
            if (n < Buttons.Length)
            {
                var b = Buttons[n];
                // A null caption hides the button, while an empty string shows it disabled.
                if (Caption == null)
                {
                    b.Visible = false;
                    return;
                }

                b.TextDefault = Caption;
                b.Value = n;
                b.Enabled = !string.IsNullOrEmpty(Caption);
                b.Visible = true;
            }
        }

        public void SetLabels(string L1, string L2)
        {
            lblLeft.Text = L1;
            lblRight.Text = L2;
        }


        void btn_Click(object sender, EventArgs e)
        {
            VistaButton b = (VistaButton)sender;
            // Returns the array index that SetButton stored in the button. It writes the field
            // rather than Value, so no highlight is redrawn before closing.
            this._Value = (int)b.Value;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }



        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.imageButton3 = new Peldetix.Firmware.TR.Controls.VistaButton();
            this.imageButton2 = new Peldetix.Firmware.TR.Controls.VistaButton();
            this.imageButton1 = new Peldetix.Firmware.TR.Controls.VistaButton();
            this.imageButton4 = new Peldetix.Firmware.TR.Controls.VistaButton();
            this.lblLeft = new System.Windows.Forms.Label();
            this.lblRight = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.imageButton3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageButton2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageButton1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageButton4)).BeginInit();
            this.SuspendLayout();
            // 
            // imageButton3
            // 
            this.imageButton3.BackColor = System.Drawing.Color.Yellow;
            this.imageButton3.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(105)))), ((int)(((byte)(211)))));
            this.imageButton3.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Gradient;
            this.imageButton3.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.imageButton3.GradientColors = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.LightGray, Resco.Controls.OutlookControls.FillDirection.ToRight);
            this.imageButton3.GradientColorsPressed = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGreen, System.Drawing.Color.LightGreen, Resco.Controls.OutlookControls.FillDirection.ToRight);
            this.imageButton3.Location = new System.Drawing.Point(126, 30);
            this.imageButton3.Name = "imageButton3";
            this.imageButton3.Selected = false;
            this.imageButton3.Size = new System.Drawing.Size(111, 31);
            this.imageButton3.TabIndex = 1;
            this.imageButton3.TextDefault = "VistaButton";
            this.imageButton3.UseDefaultFont = false;
            this.imageButton3.Click += new System.EventHandler(this.btn_Click);
            // 
            // imageButton2
            // 
            this.imageButton2.BackColor = System.Drawing.Color.Yellow;
            this.imageButton2.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(105)))), ((int)(((byte)(211)))));
            this.imageButton2.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Gradient;
            this.imageButton2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.imageButton2.GradientColors = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.LightGray, Resco.Controls.OutlookControls.FillDirection.ToRight);
            this.imageButton2.GradientColorsPressed = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGreen, System.Drawing.Color.LightGreen, Resco.Controls.OutlookControls.FillDirection.ToRight);
            this.imageButton2.Location = new System.Drawing.Point(3, 64);
            this.imageButton2.Name = "imageButton2";
            this.imageButton2.Selected = false;
            this.imageButton2.Size = new System.Drawing.Size(111, 31);
            this.imageButton2.TabIndex = 2;
            this.imageButton2.TextDefault = "VistaButton";
            this.imageButton2.UseDefaultFont = false;
            this.imageButton2.Click += new System.EventHandler(this.btn_Click);
            // 
            // imageButton1
            // 
            this.imageButton1.BackColor = System.Drawing.Color.Yellow;
            this.imageButton1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(105)))), ((int)(((byte)(211)))));
            this.imageButton1.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Gradient;
            this.imageButton1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.imageButton1.GradientColors = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.LightGray, Resco.Controls.OutlookControls.FillDirection.ToRight);
            this.imageButton1.GradientColorsPressed = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGreen, System.Drawing.Color.LightGreen, Resco.Controls.OutlookControls.FillDirection.ToRight);
            this.imageButton1.Location = new System.Drawing.Point(3, 30);
            this.imageButton1.Name = "imageButton1";
            this.imageButton1.Selected = false;
            this.imageButton1.Size = new System.Drawing.Size(111, 31);
            this.imageButton1.TabIndex = 0;
            this.imageButton1.TextDefault = "VistaButton";
            this.imageButton1.UseDefaultFont = false;
            this.imageButton1.Click += new System.EventHandler(this.btn_Click);
            // 
            // imageButton4
            // 
            this.imageButton4.BackColor = System.Drawing.Color.Yellow;
            this.imageButton4.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(105)))), ((int)(((byte)(211)))));
            this.imageButton4.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Gradient;
            this.imageButton4.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.imageButton4.GradientColors = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.LightGray, Resco.Controls.OutlookControls.FillDirection.ToRight);
            this.imageButton4.GradientColorsPressed = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.LightGreen, System.Drawing.Color.LightGreen, Resco.Controls.OutlookControls.FillDirection.ToRight);
            this.imageButton4.Location = new System.Drawing.Point(126, 64);
            this.imageButton4.Name = "imageButton4";
            this.imageButton4.Selected = false;
            this.imageButton4.Size = new System.Drawing.Size(111, 31);
            this.imageButton4.TabIndex = 3;
            this.imageButton4.TextDefault = "VistaButton";
            this.imageButton4.UseDefaultFont = false;
            this.imageButton4.Click += new System.EventHandler(this.btn_Click);
            // 
            // lblLeft
            // 
            this.lblLeft.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblLeft.Location = new System.Drawing.Point(4, 7);
            this.lblLeft.Name = "lblLeft";
            this.lblLeft.Size = new System.Drawing.Size(110, 16);
            this.lblLeft.Text = "T Ratio";
            this.lblLeft.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblRight
            // 
            this.lblRight.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblRight.Location = new System.Drawing.Point(128, 7);
            this.lblRight.Name = "lblRight";
            this.lblRight.Size = new System.Drawing.Size(105, 16);
            this.lblRight.Text = "V Ratio";
            this.lblRight.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // SelectVRTR
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(239, 98);
            this.Controls.Add(this.lblRight);
            this.Controls.Add(this.lblLeft);
            this.Controls.Add(this.imageButton4);
            this.Controls.Add(this.imageButton3);
            this.Controls.Add(this.imageButton2);
            this.Controls.Add(this.imageButton1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectVRTR";
            this.Text = "SelectVRTR";
            ((System.ComponentModel.ISupportInitialize)(this.imageButton3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageButton2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageButton1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageButton4)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
