/*
 * A debug form that drives base-board outputs from its controls. A 250 ms timer pushes the
 * interface checkbox state and the scrollbar position to the board on every tick. On closing, the
 * form forces the interface back on and disposes the timer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.Firmware.BaseBoards;
using Peldetix.Library.CE.Forms;

namespace Peldetix.Firmware.TR.Settings
{
	public class DebugDIO : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
        private CheckBox cbxRelOut;
        private RadioButton rbtTCIn1;
        private Button btnExit;
        private Timer timer1;
        private Label label1;
        private CheckBox cbxRelInt;
        private PictureBox pBxZu;
        private PictureBox pBxOffen;
        private Label label2;
        private CheckBox chkRelais_Ext2;
        private HScrollBar hScrollBBV3Screen;
        private IBoard _baseBoard;

        #region Dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            Peldetix.Library.CE.Resources.ComponentResourceManager resources = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(DebugDIO));
            this.cbxRelOut = new System.Windows.Forms.CheckBox();
            this.rbtTCIn1 = new System.Windows.Forms.RadioButton();
            this.btnExit = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer();
            this.label1 = new System.Windows.Forms.Label();
            this.cbxRelInt = new System.Windows.Forms.CheckBox();
            this.pBxZu = new System.Windows.Forms.PictureBox();
            this.pBxOffen = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chkRelais_Ext2 = new System.Windows.Forms.CheckBox();
            this.hScrollBBV3Screen = new System.Windows.Forms.HScrollBar();
            this.SuspendLayout();
            // 
            // cbxRelOut
            // 
            this.cbxRelOut.Location = new System.Drawing.Point(19, 14);
            this.cbxRelOut.Name = "cbxRelOut";
            this.cbxRelOut.Size = new System.Drawing.Size(139, 22);
            this.cbxRelOut.TabIndex = 0;
            this.cbxRelOut.Text = "Rel Out";
            // 
            // rbtTCIn1
            // 
            this.rbtTCIn1.Enabled = false;
            this.rbtTCIn1.Location = new System.Drawing.Point(177, 14);
            this.rbtTCIn1.Name = "rbtTCIn1";
            this.rbtTCIn1.Size = new System.Drawing.Size(111, 22);
            this.rbtTCIn1.TabIndex = 1;
            this.rbtTCIn1.Text = "TC Input 2";
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(203, 163);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(66, 29);
            this.btnExit.TabIndex = 5;
            this.btnExit.Text = "Exit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(19, 122);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(219, 17);
            this.label1.Text = "label1";
            // 
            // cbxRelInt
            // 
            this.cbxRelInt.Location = new System.Drawing.Point(19, 42);
            this.cbxRelInt.Name = "cbxRelInt";
            this.cbxRelInt.Size = new System.Drawing.Size(139, 22);
            this.cbxRelInt.TabIndex = 2;
            this.cbxRelInt.Text = "Rel Interface";
            // 
            // pBxZu
            // 
            this.pBxZu.Image = ((System.Drawing.Image)(resources.GetObject("pBxZu.Image")));
            this.pBxZu.Location = new System.Drawing.Point(151, 42);
            this.pBxZu.Name = "pBxZu";
            this.pBxZu.Size = new System.Drawing.Size(32, 32);
            // 
            // pBxOffen
            // 
            this.pBxOffen.Image = ((System.Drawing.Image)(resources.GetObject("pBxOffen.Image")));
            this.pBxOffen.Location = new System.Drawing.Point(139, 32);
            this.pBxOffen.Name = "pBxOffen";
            this.pBxOffen.Size = new System.Drawing.Size(32, 32);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(180, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(108, 17);
            this.label2.Text = "TC Input";
            // 
            // chkRelais_Ext2
            // 
            this.chkRelais_Ext2.Location = new System.Drawing.Point(19, 97);
            this.chkRelais_Ext2.Name = "chkRelais_Ext2";
            this.chkRelais_Ext2.Size = new System.Drawing.Size(139, 22);
            this.chkRelais_Ext2.TabIndex = 4;
            this.chkRelais_Ext2.Text = "Rel Ext2 Out";
            // 
            // hScrollBBV3Screen
            // 
            this.hScrollBBV3Screen.LargeChange = 1;
            this.hScrollBBV3Screen.Location = new System.Drawing.Point(19, 72);
            this.hScrollBBV3Screen.Maximum = 3;
            this.hScrollBBV3Screen.Name = "hScrollBBV3Screen";
            this.hScrollBBV3Screen.Size = new System.Drawing.Size(121, 18);
            this.hScrollBBV3Screen.TabIndex = 3;
            // 
            // DebugDIO
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.ControlBox = false;
            this.Controls.Add(this.hScrollBBV3Screen);
            this.Controls.Add(this.chkRelais_Ext2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pBxOffen);
            this.Controls.Add(this.pBxZu);
            this.Controls.Add(this.cbxRelInt);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.rbtTCIn1);
            this.Controls.Add(this.cbxRelOut);
            this.Name = "DebugDIO";
            this.Text = "DebugDIO";
            this.Load += new System.EventHandler(this.frmDebugDIO_Load);
            this.ResumeLayout(false);

        }
		#endregion
		public DebugDIO()
		{
			//
			// Required for Windows Form Designer support
			//
            InitializeComponent();
            _baseBoard = ActualBoard.GetBoard;
            label1.Text = "";
            // Moves the closed-state picture onto the open-state one so both occupy the same spot.
            pBxZu.Location = pBxOffen.Location;
            this.Closing += new System.ComponentModel.CancelEventHandler(Form_Close);

        }

        /// <summary>
        /// Sets the interface back to true whatever the checkbox showed. A failure here only
        /// produces a message and does not stop the form from closing.
        /// </summary>
        private void Form_Close(object sender, EventArgs e)
        {
            try
            {
                _baseBoard.SetInterface(true);
                timer1.Dispose();
            }
            catch { MessageBox1.Show("Can't Dispose Timer"); }  
        }
        private void btnExit_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void frmDebugDIO_Load(object sender, System.EventArgs e)
        {
            timer1.Interval = 250;
            timer1.Enabled = true;
        }

        /// <summary>
        /// The scrollbar runs from 0 to 3 in steps of 1, and its value is cast directly to the
        /// backlight enum, so each position selects one enum value.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            _baseBoard.SetInterface(cbxRelInt.Checked);
             _baseBoard.SetBacklight((Peldetix.Library.CE.BaseBoards.BaseBoard.eDIOBacklight)hScrollBBV3Screen.Value);

        }
	}
}
