/*
 * Diagnostic form for the base board's digital I/O. A 250 ms timer repeatedly writes the relay
 * checkbox to SetFlash and the scrollbar position to the backlight level. The same timer reads
 * Input1 to show a pressed or released image for the first switch. The encoder push-button flag
 * and the device's GotResult event drive the second switch's images and the encoder step label;
 * both handlers marshal onto the form's thread with Invoke. Closing restores the board interface
 * and detaches the handlers and the timer.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Peldetix.Library.CT1;
using Peldetix.Firmware;

using Peldetix.Library.CE;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.DeviceControl;
using DeviceControl = Peldetix.Library.CT1.DeviceControl;
using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.BaseBoards;


namespace Peldetix.Firmware.Settings
{
	/// <summary>
	/// Summary description for DebugDIO.
	/// </summary>
	public class  DebugDIO : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox cbxRelOut;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Label label1;
		private IBoard _baseBoard;
		private System.Windows.Forms.PictureBox pbSw1Pressed;
		private System.Windows.Forms.PictureBox pbSw1Released;
		private System.Windows.Forms.HScrollBar hScrollBBV3Screen;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox pbSw0Released;
        private System.Windows.Forms.PictureBox pbSw0Pressed;
        private System.Windows.Forms.Label label5;
		private BoolFlag BF_EncoderButton;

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

		private void InitializeComponent() {
            Peldetix.Library.CE.Resources.ComponentResourceManager resources = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(DebugDIO));
            this.cbxRelOut = new System.Windows.Forms.CheckBox();
            this.btnExit = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer();
            this.label1 = new System.Windows.Forms.Label();
            this.pbSw1Pressed = new System.Windows.Forms.PictureBox();
            this.pbSw1Released = new System.Windows.Forms.PictureBox();
            this.hScrollBBV3Screen = new System.Windows.Forms.HScrollBar();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.pbSw0Released = new System.Windows.Forms.PictureBox();
            this.pbSw0Pressed = new System.Windows.Forms.PictureBox();
            this.label5 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cbxRelOut
            // 
            this.cbxRelOut.Location = new System.Drawing.Point(19, 58);
            this.cbxRelOut.Name = "cbxRelOut";
            this.cbxRelOut.Size = new System.Drawing.Size(139, 22);
            this.cbxRelOut.TabIndex = 0;
            this.cbxRelOut.Text = "Rel Out";
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(235, 177);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(66, 22);
            this.btnExit.TabIndex = 5;
            this.btnExit.Text = "Exit";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(19, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(219, 17);
            this.label1.Text = "Backlight";
            // 
            // pbSw1Pressed
            // 
            this.pbSw1Pressed.Image = ((System.Drawing.Image)(resources.GetObject("pbSw1Pressed.Image")));
            this.pbSw1Pressed.Location = new System.Drawing.Point(110, 124);
            this.pbSw1Pressed.Name = "pbSw1Pressed";
            this.pbSw1Pressed.Size = new System.Drawing.Size(32, 32);
            // 
            // pbSw1Released
            // 
            this.pbSw1Released.Image = ((System.Drawing.Image)(resources.GetObject("pbSw1Released.Image")));
            this.pbSw1Released.Location = new System.Drawing.Point(126, 132);
            this.pbSw1Released.Name = "pbSw1Released";
            this.pbSw1Released.Size = new System.Drawing.Size(32, 32);
            // 
            // hScrollBBV3Screen
            // 
            this.hScrollBBV3Screen.LargeChange = 1;
            this.hScrollBBV3Screen.Location = new System.Drawing.Point(110, 24);
            this.hScrollBBV3Screen.Maximum = 3;
            this.hScrollBBV3Screen.Name = "hScrollBBV3Screen";
            this.hScrollBBV3Screen.Size = new System.Drawing.Size(182, 18);
            this.hScrollBBV3Screen.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(25, 132);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(55, 19);
            this.label3.Text = "Encoder";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(173, 132);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(34, 19);
            this.label4.Text = "0";
            // 
            // pbSw0Released
            // 
            this.pbSw0Released.Image = ((System.Drawing.Image)(resources.GetObject("pbSw0Released.Image")));
            this.pbSw0Released.Location = new System.Drawing.Point(126, 86);
            this.pbSw0Released.Name = "pbSw0Released";
            this.pbSw0Released.Size = new System.Drawing.Size(32, 32);
            // 
            // pbSw0Pressed
            // 
            this.pbSw0Pressed.Image = ((System.Drawing.Image)(resources.GetObject("pbSw0Pressed.Image")));
            this.pbSw0Pressed.Location = new System.Drawing.Point(110, 76);
            this.pbSw0Pressed.Name = "pbSw0Pressed";
            this.pbSw0Pressed.Size = new System.Drawing.Size(32, 32);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(25, 86);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(83, 16);
            this.label5.Text = "Surveillance";
            // 
            // DebugDIO
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.ControlBox = false;
            this.Controls.Add(this.label5);
            this.Controls.Add(this.pbSw0Released);
            this.Controls.Add(this.pbSw0Pressed);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.hScrollBBV3Screen);
            this.Controls.Add(this.pbSw1Released);
            this.Controls.Add(this.pbSw1Pressed);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.cbxRelOut);
            this.Name = "DebugDIO";
            this.Text = "DebugDIO";
            this.ResumeLayout(false);
        }

		public DebugDIO()
		{
			InitializeComponent();
			_baseBoard=ActualBoard.GetBoard;
			// Each released image is moved onto its pressed twin, so toggling Visible swaps one
			// picture for the other in the same place.
			pbSw0Released.Location=pbSw0Pressed.Location;
			pbSw1Released.Location=pbSw1Pressed.Location;
			this.Closing+=new System.ComponentModel.CancelEventHandler(Form_Close);
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			timer1.Interval=250;
			timer1.Enabled=true;
			// With Maximum 3 and LargeChange 1, reachable values are 0 to 3; timer1_Tick casts
			// them straight to the backlight enum.
			hScrollBBV3Screen.Value=2;
            pbSw0Released.Visible = pbSw0Pressed.Visible = pbSw1Released.Visible = pbSw1Pressed.Visible = false;


			BF_EncoderButton= DeviceControlDev.CTT1_Flags.EncPB;

			DeviceControlDev.GetInstance().GotResult+= new EventHandler<DeviceControl.GotResultEventArgs>(DebugDIO_GotResult);
			BF_EncoderButton.OnChange +=new BoolFlag.DelOnChange(EncoderPressed_OnChange);
			// Raised once right after subscribing, so the encoder images show the current button
			// state instead of staying hidden as set above.
			BF_EncoderButton.FireOnChange();

		}

		void DebugDIO_GotResult(object sender, DeviceControl.GotResultEventArgs e)
		{
			this.Invoke( new Action( ()=> {
				label4.Text=String.Format("{0}",e.EncoderStepsInc); 
			}));
		}

		private void EncoderPressed_OnChange(BoolFlag bf)
		{
			this.Invoke( new Action( ()=>{
				pbSw1Pressed.Visible=bf.Value;
				pbSw1Released.Visible=!bf.Value;}
				));
		}

		private void Form_Close(object sender, System.EventArgs e)
		{
			try
			{
				// Handlers are removed with new delegate instances; this works because delegate
				// equality compares target and method, not the instance.
				_baseBoard.SetInterface(true);
				DeviceControlDev.GetInstance().GotResult-= new EventHandler<DeviceControl.GotResultEventArgs>(DebugDIO_GotResult);
				BF_EncoderButton.OnChange -=new BoolFlag.DelOnChange(EncoderPressed_OnChange);
				this.Closing-=new System.ComponentModel.CancelEventHandler(Form_Close);
				this.timer1.Tick -= new System.EventHandler(this.timer1_Tick);
				timer1.Dispose();
                timer1 = null;
				this.btnExit.Click -= new System.EventHandler(this.btnExit_Click);
			}
			catch
			{
                MessageBox1.Show( "Can't Dispose Timer");
			}
		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{	
			_baseBoard.SetFlash(cbxRelOut.Checked);
			_baseBoard.SetBacklight((Peldetix.Library.CE.BaseBoards.BaseBoard.eDIOBacklight)hScrollBBV3Screen.Value);
			// Input1 is read as active-low: false counts as the switch being pressed.
			bool pressed =!_baseBoard.Input1;
			pbSw0Pressed.Visible=pressed;
			pbSw0Released.Visible=!pressed;
		}
	}


}
