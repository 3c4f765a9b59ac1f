/*
 * A full-screen calibration dialog shows one of two content panels, for voltage or current, above
 * a row of command buttons. The Ux and Ix buttons call setMode, which hides every panel,
 * re-enables every button, then moves the chosen panel into view and disables that mode's button.
 * The designer places both panels outside the 320×240 working area, and they are only moved into
 * it when selected. One shared instance is used: callers get it through GetInstance and open it
 * with the mode-taking ShowDialog, which stays modal until OK sets the dialog result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.Library.CT1;
using Controller = Peldetix.Library.CT1.Controller;

using Peldetix.Library.CE;
using Peldetix.Firmware.CT1.Res;

namespace Peldetix.Firmware.CT1
{
    public class frmCalib : Peldetix.Library.CE.Forms.ExtendedForm
    {
        //==============================================================================
        // Instance
        private static frmCalib _frm;
        //==============================================================================
        private static Config _config = Config.GetInstance;
        /// <summary>
        /// This holds the mode most recently applied by setMode.
        /// </summary>
        private Controller.CalibModes _mode;

        /// <summary>
        /// setMode hides every panel in this list before showing the selected one.
        /// </summary>
        private List<Panel> Panels = new List<Panel>();
        /// <summary>
        /// setMode re-enables every button in this list, OK included, before disabling the active
        /// mode's button. btnMenuMeas and btnMenuLimits are not in this list and are left as the
        /// designer set them.
        /// </summary>
        private List<Button> Buttons =new List<Button>();

        //==============================================================================
        public frmCalib()
        {
            InitializeComponent();

            // The lists can only be filled after InitializeComponent, because the control fields
            // are null before it runs.
            Panels.Add(pnlIx);
            Panels.Add(pnlUx);

            Buttons.Add(btnUx);
            Buttons.Add(btnIx);
            Buttons.Add(btnOk);

            setMode(Controller.CalibModes.Voltage);
        }

        //==============================================================================
        public static frmCalib GetInstance()
        {
            // The form is created on the first call and the same instance is returned afterwards,
            // so its controls and mode persist between dialogs.
            if (_frm == null) _frm = new frmCalib();
            return _frm;
        }

        //==============================================================================
        public new DialogResult ShowDialog(Controller.CalibModes m)
        {
            // The title and OK texts are reloaded from resources on each show, not only once at
            // construction.
            lblTitle.Text = MainResCT.Calib_Menu_Title;
            btnOk.Text = MainResCT.MB_btnOK;

            // Each dialog opens in the requested view, whatever mode was active when it was last
            // closed.
            setMode(m);

            return base.ShowDialog();
        }
        //==============================================================================
        private void setMode(Controller.CalibModes m)
        {
            // (0, 44) sits just below the 44-pixel title panel. A 165-pixel-high content panel
            // therefore ends at y 209, where the command button panel begins.
            Point p = new Point(0, 44);
            _mode = m;
            foreach (Panel panel in Panels) panel.Visible = false;
            foreach (Button button in Buttons) button.Enabled = true;

            // For any mode other than these two, every panel stays hidden and every button stays
            // enabled.
            switch (m)
            {
                case Controller.CalibModes.Voltage:
                    // The previously shown panel is not moved back out of the area; it is only
                    // hidden by the loop above.
                    pnlUx.Location = p;
                    pnlUx.Visible = true;
                    btnUx.Enabled = false;
                    break;
                case Controller.CalibModes.Current:
                    pnlIx.Location = p;
                    pnlIx.Visible = true;
                    btnIx.Enabled = false;
                    break;
            }
        }

        //==============================================================================
        private void frmCalib_Load(object sender, EventArgs e)
        {
        }

        //==============================================================================
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it, so base.ShowDialog returns OK to the
            // caller.
            DialogResult = DialogResult.OK;
        }

        //==============================================================================
        private void btnMode_Click(object sender, EventArgs e)
        {
            Button b = sender as Button;
            // The choice is made on the button's Tag. btnOk carries Tag "Ok" but has its own
            // handler, so it never reaches this switch.
            switch (b.Tag.ToString())
            {
                case "Ux":
                    setMode(Controller.CalibModes.Voltage);
                    break;
                case "Ix":
                    setMode(Controller.CalibModes.Current);
                    break;
                default:
                    break;
            }
        }

        #region Vom Designer generierter Code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOk = new System.Windows.Forms.Button();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlTitle = new System.Windows.Forms.Panel();
            this.pnlCmdButtons = new System.Windows.Forms.Panel();
            this.btnUx = new System.Windows.Forms.Button();
            this.btnMenuLimits = new System.Windows.Forms.Button();
            this.btnMenuMeas = new System.Windows.Forms.Button();
            this.btnIx = new System.Windows.Forms.Button();
            this.pnlIx = new System.Windows.Forms.Panel();
            this.pnlUx = new System.Windows.Forms.Panel();
            this.clkTime = new Peldetix.Controls.TimeClock();
            this.pnlMain.SuspendLayout();
            this.pnlTitle.SuspendLayout();
            this.pnlCmdButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(260, 3);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(57, 25);
            this.btnOk.TabIndex = 0;
            this.btnOk.TabStop = false;
            this.btnOk.Tag = "Ok";
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Tahoma", 22F, System.Drawing.FontStyle.Bold);
            this.lblTitle.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblTitle.Location = new System.Drawing.Point(15, 3);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(291, 38);
            this.lblTitle.Text = "Calibration";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.Yellow;
            this.pnlMain.Controls.Add(this.pnlTitle);
            this.pnlMain.Controls.Add(this.pnlCmdButtons);
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(320, 240);
            // 
            // pnlTitle
            // 
            this.pnlTitle.BackColor = System.Drawing.Color.Blue;
            this.pnlTitle.Controls.Add(this.lblTitle);
            this.pnlTitle.Location = new System.Drawing.Point(0, 0);
            this.pnlTitle.Name = "pnlTitle";
            this.pnlTitle.Size = new System.Drawing.Size(320, 44);
            // 
            // pnlCmdButtons
            // 
            this.pnlCmdButtons.Controls.Add(this.btnUx);
            this.pnlCmdButtons.Controls.Add(this.btnMenuLimits);
            this.pnlCmdButtons.Controls.Add(this.btnMenuMeas);
            this.pnlCmdButtons.Controls.Add(this.btnIx);
            this.pnlCmdButtons.Controls.Add(this.btnOk);
            this.pnlCmdButtons.Location = new System.Drawing.Point(0, 209);
            this.pnlCmdButtons.Name = "pnlCmdButtons";
            this.pnlCmdButtons.Size = new System.Drawing.Size(320, 31);
            // 
            // btnUx
            // 
            this.btnUx.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnUx.Location = new System.Drawing.Point(6, 3);
            this.btnUx.Name = "btnUx";
            this.btnUx.Size = new System.Drawing.Size(57, 25);
            this.btnUx.TabIndex = 62;
            this.btnUx.TabStop = false;
            this.btnUx.Tag = "Ux";
            this.btnUx.Text = "Ux";
            this.btnUx.Click += new System.EventHandler(this.btnMode_Click);
            // 
            // btnMenuLimits
            // 
            this.btnMenuLimits.Location = new System.Drawing.Point(195, 3);
            this.btnMenuLimits.Name = "btnMenuLimits";
            this.btnMenuLimits.Size = new System.Drawing.Size(57, 25);
            this.btnMenuLimits.TabIndex = 63;
            this.btnMenuLimits.TabStop = false;
            this.btnMenuLimits.Text = "Limits";
            this.btnMenuLimits.Visible = false;
            // 
            // btnMenuMeas
            // 
            this.btnMenuMeas.Location = new System.Drawing.Point(132, 3);
            this.btnMenuMeas.Name = "btnMenuMeas";
            this.btnMenuMeas.Size = new System.Drawing.Size(57, 25);
            this.btnMenuMeas.TabIndex = 62;
            this.btnMenuMeas.TabStop = false;
            this.btnMenuMeas.Text = "Meas.";
            this.btnMenuMeas.Visible = false;
            // 
            // btnIx
            // 
            this.btnIx.Location = new System.Drawing.Point(69, 3);
            this.btnIx.Name = "btnIx";
            this.btnIx.Size = new System.Drawing.Size(57, 25);
            this.btnIx.TabIndex = 61;
            this.btnIx.TabStop = false;
            this.btnIx.Tag = "Ix";
            this.btnIx.Text = "Ix";
            this.btnIx.Click += new System.EventHandler(this.btnMode_Click);
            // 
            // pnlIx
            // 
            this.pnlIx.BackColor = System.Drawing.Color.Yellow;
            this.pnlIx.Location = new System.Drawing.Point(664, 44);
            this.pnlIx.Name = "pnlIx";
            this.pnlIx.Size = new System.Drawing.Size(320, 165);
            // 
            // pnlUx
            // 
            this.pnlUx.BackColor = System.Drawing.Color.Yellow;
            this.pnlUx.Location = new System.Drawing.Point(338, 44);
            this.pnlUx.Name = "pnlUx";
            this.pnlUx.Size = new System.Drawing.Size(320, 165);
            // 
            // clkTime
            // 
            this.clkTime.BackColor = System.Drawing.Color.Blue;
            this.clkTime.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.clkTime.Location = new System.Drawing.Point(262, 3);
            this.clkTime.Name = "clkTime";
            this.clkTime.Size = new System.Drawing.Size(55, 16);
            this.clkTime.TabIndex = 14;
            this.clkTime.TabStop = false;
            // 
            // frmCalib
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1081, 564);
            this.Controls.Add(this.pnlIx);
            this.Controls.Add(this.clkTime);
            this.Controls.Add(this.pnlUx);
            this.Controls.Add(this.pnlMain);
            this.FullScreen = true;
            this.Name = "frmCalib";
            this.Load += new System.EventHandler(this.frmCalib_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlTitle.ResumeLayout(false);
            this.pnlCmdButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel pnlTitle;
        private System.Windows.Forms.Panel pnlCmdButtons;
        /// <summary>
        /// The clock is added to the form itself, not to pnlTitle. Because it is added to Controls
        /// before pnlMain, it draws above that panel, over the title bar.
        /// </summary>
        private Peldetix.Controls.TimeClock clkTime;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnMenuMeas;
        private System.Windows.Forms.Button btnIx;
        private System.Windows.Forms.Button btnMenuLimits;
        private System.Windows.Forms.Button btnUx;
        /// <summary>
        /// pnlIx and pnlUx are also added to the form before pnlMain, so once setMode moves them
        /// into view they draw above pnlMain's yellow background.
        /// </summary>
        private System.Windows.Forms.Panel pnlIx;
        private System.Windows.Forms.Panel pnlUx;
        #endregion
    }
}
