/*
 * Runs a small pop-up dialog for choosing a first and a last tap number, each stepped with arrow
 * buttons or typed into a numeric text box. Every change goes through the FirstTap and LastTap
 * setters, which keep the first tap no greater than the last, update both text boxes and refresh
 * the tap-count text on the form and on the linked checkbox Ctr. The public getters report the
 * taps only while Ctr is enabled and checked, and 0 otherwise. ShowDialog snapshots the taps and
 * restores them on Cancel, and the OK handler refuses ranges longer than LimitationMax taps.
 */
using System;
using System.Windows.Forms;
using Peldetix.Firmware.TR;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Controls;
using Peldetix.Firmware.TR.Controls;

using Peldetix.Firmware.TR.Res;


namespace Peldetix.Firmware.TR.MeasurementData
{
    public class AddTransformerTaps : Peldetix.Library.CE.Forms.PopUpForm
    {
        /// <summary>
        /// Upper bound on TapCount accepted by OK; a range from 1 to 100 gives 100 taps and is
        /// rejected.
        /// </summary>
        public const int LimitationMax = 99;

        #region Designer

        private System.ComponentModel.IContainer components;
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

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The English label and button texts set here are replaced by resource strings in the
        /// constructor; each arrow button and text box is wired to its handler.
        /// </summary>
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
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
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

        #endregion

        /// <summary>
        /// Its Enabled and Checked state gates the public tap getters, and its Text mirrors the
        /// tap-count label; the getters dereference it, so it must be set before any tap is read.
        /// </summary>
        public Peldetix.Controls.CheckBox2 Ctr;

        /// <summary>
        /// Raw tap values kept regardless of the checkbox state; the setters keep the first at or
        /// below the last.
        /// </summary>
        private int _FirstTap;
        private int _LastTap;

        /// <summary>
        /// True while the constructor runs, so RefreshControls does nothing until the initial taps
        /// are in place.
        /// </summary>
        private bool m_Init = true;

        public AddTransformerTaps(int FirstTap, int LastTap, Peldetix.Controls.CheckBox2 ckb)
        {
            InitializeComponent();
            CenterForm();
            Ctr = ckb;
            btnOK.Text = MainRes.MB_btnOK;
            txtFirstTap.Validation = SipEnums.eValidation.NumberInts;
            txtLastTap.Validation = SipEnums.eValidation.NumberInts;
            lblFirstTap.Text = MainRes.AddTap_FirstTap;
            lblLastTap.Text = MainRes.AddTap_LastTap;

            Text = MainRes.AddTap_Title;
            CenterForm();
            btnOK.Size = CmdButton.Siz5;

            // Ctr is already assigned at this point because UpdateControl below reads TapCount,
            // whose getters dereference Ctr.
            this.FirstTap = FirstTap;
            this.LastTap = LastTap;

            UpdateControl();
            // Clearing the flag first lets RefreshControls enable the arrows and fill lblTapCount
            // for the first time.
            m_Init = false;
            RefreshControls();
        }


        #region Public Methods


        /// <summary>
        /// Clears existing tap information.
        /// </summary>
        public void ClearTaps()
        {
            // Equal taps make SetTaps uncheck Ctr.
            SetTaps(0, 0);
            
        }

        /// <summary>
        /// Set taps
        /// </summary>
        public void SetTaps(int First, int Last)
        {
            // The Old values take the raw arguments while the setters may clamp: SetTaps(5, 3)
            // first raises the last tap to 5, then LastTap = 3 pulls the first tap down, leaving 3
            // and 3.
            FirstTap = FirstTapOld = First;
            LastTap = LastTapOld = Last;
            Ctr.DisableClick = true;

            if (Ctr != null)
            {
                
                // Checked only when the clamped range spans more than one tap.
                Ctr.Checked = !(_FirstTap == _LastTap);
            }

            Ctr.DisableClick = false;
            UpdateControl();
        }
        #endregion

        #region Public Properties


        /// <summary>
        /// First tap, or 0 when the tap checkbox is not enabled and checked
        /// </summary>
        public int FirstTap
        {
            get
            {
                // A disabled or unchecked Ctr makes this report 0 even though the field keeps its
                // value.
                if( (Ctr.Enabled) && (Ctr.Checked) )
                    return _FirstTap;
                else
                    return 0;
            }
            set
            {
                // Raising the first tap past the last drags the last one up with it, e.g. first 7
                // with last 5 gives 7 and 7.
                if (value > _LastTap)
                {
                    _LastTap = value;
                    txtLastTap.Text = value.ToString();
                }
                _FirstTap = value;
                txtFirstTap.Text = value.ToString();
                RefreshControls();
            }
        }

        /// <summary>
        /// Last tap, or 0 when the tap checkbox is not enabled and checked
        /// </summary>
        public int LastTap
        {
            get
            {
                if( (Ctr.Enabled) && (Ctr.Checked) )
                    return _LastTap;
                else
                    return 0;
            }
            set
            {
                // Lowering the last tap below the first pulls the first down with it, e.g. last 2
                // with first 4 gives 2 and 2.
                if (value < _FirstTap)
                {
                    _FirstTap = value;
                    txtFirstTap.Text = value.ToString();
                }
                _LastTap = value;
                txtLastTap.Text = value.ToString();
                RefreshControls();
            }
        }

        /// <summary>
        /// Number of taps
        /// </summary>
        public int TapCount
        {
            get
            {
                // Uses the gated getters, so with Ctr unchecked or disabled both are 0 and the
                // count is 1, which TapCountLabel shows as no taps.
                return (LastTap - FirstTap + 1);
            }
        }

        /// <summary>
        /// Label for the label with N taps
        /// </summary>
        public string TapCountLabel(bool SuppressNo)
        {
            return TapCountLabel(TapCount, SuppressNo);
        }


        public string TapCountLabel(int _TapCount, bool SuppressNo)
        {
            // A count of 1 or less falls to the no-taps text, unless SuppressNo selects the NTaps
            // format with an empty argument.
            if (_TapCount > 1)
            {
                return string.Format(MainRes.AddTaps_NTaps, _TapCount);
            }
            else
            {
                if(SuppressNo==false)
                    return string.Format( MainRes.AddTaps_NoTaps , "");
                else
                    return string.Format(MainRes.AddTaps_NTaps, "");
            }

        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Update controls with info
        /// </summary>
        private void RefreshControls()
        {
            if (m_Init == true)
                return;
            btnFirstTapNext.Enabled = true;
            btnFirstTapPrev.Enabled = true;
            btnLastTapPrev.Enabled = true;
            btnLastTapNext.Enabled = true;

            UpdateControl();
            lblTapCount.Text = TapCountLabel(TapCount, false);
        }


        private void UpdateControl()
        {
            if (Ctr != null)
                Ctr.Text = TapCountLabel(TapCount, false);
        }



        #endregion

        #region Widget Events

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // On error the dialog stays open and DialogResult is left unset.
            if ((FirstTap > LastTap) || (LastTap < FirstTap))
            {
                //message box
                MessageBox2.Show(MainRes.Status_Error, MainRes.AddTapsError, MessageBoxButtons.OK);

                return;
            }

            // Example: taps 1 to 100 give TapCount 100, which is above 99, so the dialog stays
            // open.
            if (TapCount > LimitationMax)
            {
                MessageBox2.Show(MainRes.Status_Error, string.Format(MainRes.AddTapsError_Limitation99, LimitationMax), MessageBoxButtons.OK);


                return;
            }

            DialogResult = DialogResult.OK;
            Close();

        }

        private void btnFirstTapPrev_Click(object sender, EventArgs e)
        {
            // Steps from the field rather than the getter, so the arrows still work while Ctr is
            // unchecked and the getter reads 0.
            FirstTap = _FirstTap - 1;
        }

        private void btnFirstTapNext_Click(object sender, EventArgs e)
        {
            FirstTap = _FirstTap + 1;
        }

        private void txtFirstTap_TextChangedSIP(object sender, System.EventArgs e)
        {
            try
            {
                // Text that does not parse, including an empty box, makes Convert.ToInt32 throw;
                // the catch resets the tap to 0, which the setter writes back into the box.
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

        private void txtLastTap_TextChangedSIP(object sender, System.EventArgs e)
        {
            try
            {
                // Same parse-or-zero rule as the first tap.
                LastTap = System.Convert.ToInt32(txtLastTap.Text);
            }
            catch
            {
                LastTap = 0;
            }


        }

        /// <summary>
        /// Snapshot written by SetTaps and ShowDialog; after an accepted dialog it holds the gated
        /// getter values.
        /// </summary>
        public int FirstTapOld, LastTapOld;

        /// <summary>
        /// Return initial value if cancel is preseed
        /// </summary>
        public new DialogResult ShowDialog()
        {
            BackColor = Peldetix.Firmware.WR50.Config.GetInstance.ColorBackground.Value;
            
            Ctr.DisableClick = true;
            // Taken from the fields, so Cancel restores exactly the values held before the dialog
            // opened.
            FirstTapOld = _FirstTap;
            LastTapOld = _LastTap;

            DialogResult r = base.ShowDialog();
            if(r == DialogResult.Cancel)
            {
                // Restored through the setters, so the text boxes and labels refresh too.
                FirstTap = FirstTapOld;
                LastTap = LastTapOld;
            }
            else
            {
                // Any result other than Cancel commits; these read the getters, so an unchecked
                // Ctr stores 0 for both.
                FirstTapOld = FirstTap;
                LastTapOld = LastTap;
                UpdateControl();
            }
            // DisableClick stays raised on Ctr for the whole time the dialog is open.
            Ctr.DisableClick = false;
            return r;

        }

        #endregion
    }
}
