/*
 * A popup dialog for choosing a first and last tap number, bound to a checkbox whose checked state
 * means a tap range is in use and whose text shows the tap count. The FirstTap and LastTap setters
 * keep first ≤ last by moving the other bound along. They also mirror the values into the text
 * boxes and refresh the labels. ShowDialog saves both values and restores them on Cancel, and OK
 * refuses inverted ranges and ranges larger than LimitationMax.
 */
using System;
using System.Windows.Forms;
using Peldetix;
using MessageBox = Peldetix.Library.CE.Forms.MessageBox2;
using Peldetix.Firmware.TR;
using System.Drawing;

namespace Peldetix.Firmware.TR.MeasurementData
{
    public class AddTransformerTaps : Peldetix.Library.CE.Forms.PopUpForm
    {
        /// <summary>
        /// m_Init stays true until the end, so the setters' RefreshControls calls do nothing; one
        /// real refresh runs after m_Init is cleared. Ctr must be set before FirstTap and LastTap,
        /// because their getters read it.
        /// </summary>
        public AddTransformerTaps(int FirstTap, int LastTap, Peldetix.Controls.CheckBox2 ckb)
        {
            this.InitializeComponent();
            this.CenterForm();
            this.Ctr = ckb;
            this.btnOK.Text = Res.MainRes.MB_btnOK;
            this.txtFirstTap.Validation = Peldetix.Library.CE.Controls.SipEnums.eValidation.Integer;
            this.txtLastTap.Validation = Peldetix.Library.CE.Controls.SipEnums.eValidation.Integer;
            this.lblFirstTap.Text = Res.MainRes.AddTap_FirstTap;
            this.lblLastTap.Text = Res.MainRes.AddTap_LastTap;
            this.Text = Res.MainRes.AddTap_Title;
            this.CenterForm();
            this.btnOK.Size = Peldetix.Library.CE.Controls.CmdButton.Siz5;
            // FirstTap is set while _LastTap is still 0, so a positive first value pulls _LastTap
            // up too; LastTap then sets the real end. Example: (5, 9) gives _LastTap 5, then 9.
            this.FirstTap = FirstTap;
            this.LastTap = LastTap;
            UpdateControl();
            m_Init = false;
            RefreshControls();
        }

        public void ClearTaps()
        {
            SetTaps(0, 0);
        }
        /// <summary>
        /// Stores the range as both current and saved values. The checkbox is checked only when
        /// first and last differ, so ClearTaps' (0, 0) or any equal pair unchecks it. DisableClick
        /// is held while Checked changes.
        /// </summary>
        public void SetTaps(int First, int Last)
        {
            this.FirstTap = this.FirstTapOld = First;
            this.LastTap = this.LastTapOld = Last;
            Ctr.DisableClick = true;
            if (Ctr != null)
            {
                Ctr.Checked = !(_FirstTap == _LastTap);
            }
            Ctr.DisableClick = false;
            UpdateControl();
        }

        /// <summary>
        /// Reads 0 unless Ctr is enabled and checked. The setter moves _LastTap up when needed:
        /// setting 8 while _LastTap is 5 makes both 8.
        /// </summary>
        public int FirstTap
        {
            get
            {
                if (Ctr.Enabled && Ctr.Checked)
                {
                    return _FirstTap;
                }
                return 0;
            }
            set
            {
                if (value > _LastTap)
                {
                    _LastTap = value;
                    this.txtLastTap.Text = value.ToString();
                }
                _FirstTap = value;
                this.txtFirstTap.Text = value.ToString();
                RefreshControls();
            }
        }
        /// <summary>
        /// Mirrors FirstTap: setting 2 while _FirstTap is 5 moves _FirstTap down to 2 as well.
        /// </summary>
        public int LastTap
        {
            get
            {
                if (Ctr.Enabled && Ctr.Checked)
                {
                    return _LastTap;
                }
                return 0;
            }
            set
            {
                if (value < _FirstTap)
                {
                    _FirstTap = value;
                    this.txtFirstTap.Text = value.ToString();
                }
                _LastTap = value;
                this.txtLastTap.Text = value.ToString();
                RefreshControls();
            }
        }
        /// <summary>
        /// An inclusive count: first 3 and last 7 give 5. With the checkbox off, both read 0 and
        /// the count is 1.
        /// </summary>
        public int TapCount
        {
            get
            {
                return LastTap - FirstTap + 1;
            }
        }
        public string TapCountLabel(bool SuppressNo)
        {
            return TapCountLabel(TapCount, SuppressNo);
        }
        /// <summary>
        /// Counts above 1 fill AddTaps_NTaps with the number. Otherwise AddTaps_NoTaps is used, or
        /// AddTaps_NTaps with an empty argument when SuppressNo is true.
        /// </summary>
        public string TapCountLabel(int _TapCount, bool SuppressNo)
        {
            if (_TapCount > 1)
            {
                return string.Format(Res.MainRes.AddTaps_NTaps, _TapCount);
            }
            else
            {
                return string.Format(SuppressNo ? Res.MainRes.AddTaps_NTaps : Res.MainRes.AddTaps_NoTaps, "");
            }
        }

        /// <summary>
        /// Skipped during construction. It re-enables all four arrow buttons and updates both the
        /// checkbox text and the count label.
        /// </summary>
        private void RefreshControls()
        {
            if (m_Init)
            {
                return;
            }
            {
                btnFirstTapNext.Enabled = true;
                btnFirstTapPrev.Enabled = true;
                btnLastTapPrev.Enabled = true;
                btnLastTapNext.Enabled = true;

                UpdateControl();

                lblTapCount.Text = TapCountLabel(TapCount, false);
            }
        }

        public Peldetix.Controls.CheckBox2 Ctr;
        private int _FirstTap;
        private int _LastTap;
        /// <summary>
        /// btnOK_Click checks TapCount against this value and also formats it into the error text.
        /// </summary>
        public const int LimitationMax = 99;
        /// <summary>
        /// FirstTapOld and LastTapOld hold the values from before the dialog, for restoring on
        /// Cancel.
        /// </summary>
        public int FirstTapOld;
        public int LastTapOld;
        bool m_Init = true;
        private void UpdateControl()
        {
            if (Ctr != null)
            {
                Ctr.Text = TapCountLabel(TapCount, false);
            }
        }

        /// <summary>
        /// Uses the properties, so an unchecked box (both 0, count 1) passes. Example: 1..100 gives
        /// 100 taps and is refused, while 1..99 closes with OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (this.FirstTap > this.LastTap || this.LastTap < this.FirstTap)
            {
                MessageBox.Show(Res.MainRes.Status_Error, Res.MainRes.AddTapsError, MessageBoxButtons.OK);
                return;
            }
            if (TapCount > LimitationMax)
            {
                MessageBox.Show(Res.MainRes.Status_Error, string.Format(Res.MainRes.AddTapsError_Limitation99, LimitationMax), MessageBoxButtons.OK);
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #region [ Controls ]
        /// <summary>
        /// The arrow buttons step the stored value by one, and the setter carries the other bound
        /// along when the step crosses it.
        /// </summary>
        private void btnFirstTapPrev_Click(object sender, EventArgs e)
        {
            FirstTap = _FirstTap - 1; ;
        }
        private void btnFirstTapNext_Click(object sender, EventArgs e)
        {
            FirstTap = _FirstTap + 1;
        }
        /// <summary>
        /// Text that does not parse as an integer, such as an empty box, sets the value to 0.
        /// </summary>
        private void txtFirstTap_TextChangedSIP(object sender, EventArgs e)
        {
            try
            {
                FirstTap = System.Convert.ToInt32(txtFirstTap.Text);
            }
            catch
            {
                FirstTap = 0;
            }
        }
        private void btnLastTapPrev_Click(object sender, EventArgs e)
        {
            LastTap = _LastTap - 1;
        }
        private void btnLastTapNext_Click(object sender, EventArgs e)
        {
            LastTap = _LastTap + 1;
        }
        private void txtLastTap_TextChangedSIP(object sender, EventArgs e)
        {
            try
            {
                LastTap = System.Convert.ToInt32(txtLastTap.Text);
            }
            catch
            {
                LastTap = 0;
            }
        }
        #endregion

        /// <summary>
        /// Hides the base ShowDialog so it can apply the configured background and hold
        /// DisableClick while the dialog is open. The saved values are read through the getters, so
        /// with the checkbox off they are 0 and Cancel writes 0 back. Any other result keeps the
        /// new values as the saved ones and updates the checkbox text.
        /// </summary>
        public new System.Windows.Forms.DialogResult ShowDialog()
        {
            this.BackColor = Peldetix.Firmware.TR.Config.GetInstance.ColorBackground.Value;
            Ctr.DisableClick = true;
            FirstTapOld = FirstTap;
            LastTapOld = LastTap;
            DialogResult dr = base.ShowDialog();
            if (dr == DialogResult.Cancel)
            {
                FirstTap = FirstTapOld;
                LastTap = LastTapOld;
            }
            else
            {
                FirstTapOld = FirstTap;
                LastTapOld = LastTap;
                UpdateControl();
            }
            Ctr.DisableClick = false;

            return dr;
        }

        #region [ Standart Code ]

        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            Resco.Controls.OutlookControls.GradientColor gradientColor1 = new Resco.Controls.OutlookControls.GradientColor();
            Resco.Controls.OutlookControls.GradientColor gradientColor2 = new Resco.Controls.OutlookControls.GradientColor();
            Resco.Controls.OutlookControls.GradientColor gradientColor3 = new Resco.Controls.OutlookControls.GradientColor();
            Resco.Controls.OutlookControls.GradientColor gradientColor4 = new Resco.Controls.OutlookControls.GradientColor();
            Resco.Controls.OutlookControls.GradientColor gradientColor5 = new Resco.Controls.OutlookControls.GradientColor();
            Resco.Controls.OutlookControls.GradientColor gradientColor6 = new Resco.Controls.OutlookControls.GradientColor();
            Resco.Controls.OutlookControls.GradientColor gradientColor7 = new Resco.Controls.OutlookControls.GradientColor();
            Resco.Controls.OutlookControls.GradientColor gradientColor8 = new Resco.Controls.OutlookControls.GradientColor();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnLastTapPrev = new Peldetix.Controls.ArrowButton();
            this.btnLastTapNext = new Peldetix.Controls.ArrowButton();
            this.btnFirstTapPrev = new Peldetix.Controls.ArrowButton();
            this.btnFirstTapNext = new Peldetix.Controls.ArrowButton();
            this.lblLastTap = new System.Windows.Forms.Label();
            this.lblFirstTap = new System.Windows.Forms.Label();
            this.txtFirstTap = new Peldetix.Library.CE.Controls.TextBox2();
            this.txtLastTap = new Peldetix.Library.CE.Controls.TextBox2();
            this.lblTapCount = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.btnLastTapPrev)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnLastTapNext)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFirstTapPrev)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFirstTapNext)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.btnOK.Location = new System.Drawing.Point(168, 116);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(57, 25);
            this.btnOK.TabIndex = 58;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnLastTapPrev
            // 
            this.btnLastTapPrev.ArrowDirection = Peldetix.Controls.ArrowButton.Directions.Left;
            this.btnLastTapPrev.AutoTransparent = false;
            this.btnLastTapPrev.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Vista;
            this.btnLastTapPrev.Enabled = true;
            this.btnLastTapPrev.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.btnLastTapPrev.GradientColors = gradientColor1;
            this.btnLastTapPrev.GradientColorsPressed = gradientColor2;
            this.btnLastTapPrev.Location = new System.Drawing.Point(26, 90);
            this.btnLastTapPrev.Name = "btnLastTapPrev";
            this.btnLastTapPrev.Size = new System.Drawing.Size(27, 24);
            this.btnLastTapPrev.StretchImage = true;
            this.btnLastTapPrev.TabIndex = 70;
            this.btnLastTapPrev.TextDefault = "<";
            this.btnLastTapPrev.UseDefaultFont = true;
            this.btnLastTapPrev.VistaButtonInflate = new System.Drawing.Size(-2, -2);
            this.btnLastTapPrev.Click += new System.EventHandler(this.btnLastTapPrev_Click);
            // 
            // btnLastTapNext
            // 
            this.btnLastTapNext.ArrowDirection = Peldetix.Controls.ArrowButton.Directions.Right;
            this.btnLastTapNext.AutoTransparent = false;
            this.btnLastTapNext.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Vista;
            this.btnLastTapNext.Enabled = true;
            this.btnLastTapNext.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.btnLastTapNext.GradientColors = gradientColor3;
            this.btnLastTapNext.GradientColorsPressed = gradientColor4;
            this.btnLastTapNext.Location = new System.Drawing.Point(110, 90);
            this.btnLastTapNext.Name = "btnLastTapNext";
            this.btnLastTapNext.Size = new System.Drawing.Size(27, 24);
            this.btnLastTapNext.StretchImage = true;
            this.btnLastTapNext.TabIndex = 69;
            this.btnLastTapNext.TextDefault = ">";
            this.btnLastTapNext.UseDefaultFont = true;
            this.btnLastTapNext.VistaButtonInflate = new System.Drawing.Size(-2, -2);
            this.btnLastTapNext.Click += new System.EventHandler(this.btnLastTapNext_Click);
            // 
            // btnFirstTapPrev
            // 
            this.btnFirstTapPrev.ArrowDirection = Peldetix.Controls.ArrowButton.Directions.Left;
            this.btnFirstTapPrev.AutoTransparent = false;
            this.btnFirstTapPrev.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Vista;
            this.btnFirstTapPrev.Enabled = true;
            this.btnFirstTapPrev.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.btnFirstTapPrev.GradientColors = gradientColor5;
            this.btnFirstTapPrev.GradientColorsPressed = gradientColor6;
            this.btnFirstTapPrev.Location = new System.Drawing.Point(26, 37);
            this.btnFirstTapPrev.Name = "btnFirstTapPrev";
            this.btnFirstTapPrev.Size = new System.Drawing.Size(27, 24);
            this.btnFirstTapPrev.StretchImage = true;
            this.btnFirstTapPrev.TabIndex = 68;
            this.btnFirstTapPrev.TextDefault = "<";
            this.btnFirstTapPrev.UseDefaultFont = true;
            this.btnFirstTapPrev.VistaButtonInflate = new System.Drawing.Size(-2, -2);
            this.btnFirstTapPrev.Click += new System.EventHandler(this.btnFirstTapPrev_Click);
            // 
            // btnFirstTapNext
            // 
            this.btnFirstTapNext.ArrowDirection = Peldetix.Controls.ArrowButton.Directions.Right;
            this.btnFirstTapNext.AutoTransparent = false;
            this.btnFirstTapNext.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Vista;
            this.btnFirstTapNext.Enabled = true;
            this.btnFirstTapNext.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.btnFirstTapNext.GradientColors = gradientColor7;
            this.btnFirstTapNext.GradientColorsPressed = gradientColor8;
            this.btnFirstTapNext.Location = new System.Drawing.Point(110, 37);
            this.btnFirstTapNext.Name = "btnFirstTapNext";
            this.btnFirstTapNext.Size = new System.Drawing.Size(27, 24);
            this.btnFirstTapNext.StretchImage = true;
            this.btnFirstTapNext.TabIndex = 67;
            this.btnFirstTapNext.TextDefault = ">";
            this.btnFirstTapNext.UseDefaultFont = true;
            this.btnFirstTapNext.VistaButtonInflate = new System.Drawing.Size(-2, -2);
            this.btnFirstTapNext.Click += new System.EventHandler(this.btnFirstTapNext_Click);
            // 
            // lblLastTap
            // 
            this.lblLastTap.Location = new System.Drawing.Point(9, 69);
            this.lblLastTap.Name = "lblLastTap";
            this.lblLastTap.Size = new System.Drawing.Size(129, 20);
            this.lblLastTap.Text = "Last Tap";
            // 
            // lblFirstTap
            // 
            this.lblFirstTap.Location = new System.Drawing.Point(9, 14);
            this.lblFirstTap.Name = "lblFirstTap";
            this.lblFirstTap.Size = new System.Drawing.Size(129, 20);
            this.lblFirstTap.Text = "First Tap";
            // 
            // txtFirstTap
            // 
            this.txtFirstTap.Location = new System.Drawing.Point(61, 39);
            this.txtFirstTap.Name = "txtFirstTap";
            this.txtFirstTap.Size = new System.Drawing.Size(43, 20);
            this.txtFirstTap.TabIndex = 81;
            this.txtFirstTap.TextChangedSIP += new System.EventHandler(this.txtFirstTap_TextChangedSIP);
            // 
            // txtLastTap
            // 
            this.txtLastTap.Location = new System.Drawing.Point(61, 92);
            this.txtLastTap.Name = "txtLastTap";
            this.txtLastTap.Size = new System.Drawing.Size(43, 20);
            this.txtLastTap.TabIndex = 82;
            this.txtLastTap.TextChangedSIP += new System.EventHandler(this.txtLastTap_TextChangedSIP);
            // 
            // lblTapCount
            // 
            this.lblTapCount.Location = new System.Drawing.Point(168, 92);
            this.lblTapCount.Name = "lblTapCount";
            this.lblTapCount.Size = new System.Drawing.Size(73, 20);
            this.lblTapCount.Text = "No Taps";
            // 
            // AddTransformerTaps
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(243, 155);
            this.Controls.Add(this.lblTapCount);
            this.Controls.Add(this.txtLastTap);
            this.Controls.Add(this.txtFirstTap);
            this.Controls.Add(this.btnLastTapPrev);
            this.Controls.Add(this.btnLastTapNext);
            this.Controls.Add(this.btnFirstTapPrev);
            this.Controls.Add(this.btnFirstTapNext);
            this.Controls.Add(this.lblLastTap);
            this.Controls.Add(this.lblFirstTap);
            this.Controls.Add(this.btnOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddTransformerTaps";
            this.Text = "Set Taps";
            ((System.ComponentModel.ISupportInitialize)(this.btnLastTapPrev)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnLastTapNext)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFirstTapPrev)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFirstTapNext)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btnOK;
        private Peldetix.Controls.ArrowButton btnLastTapPrev;
        private Peldetix.Controls.ArrowButton btnLastTapNext;
        private Peldetix.Controls.ArrowButton btnFirstTapPrev;
        private Peldetix.Controls.ArrowButton btnFirstTapNext;
        private System.Windows.Forms.Label lblLastTap;
        private System.Windows.Forms.Label lblFirstTap;
        private Peldetix.Library.CE.Controls.TextBox2 txtFirstTap;
        private Peldetix.Library.CE.Controls.TextBox2 txtLastTap;
        private System.Windows.Forms.Label lblTapCount;

        #endregion
    }
}
