/*
 * A debug dialog that runs one capacitance measurement on the device and works out a corrected C0e
 * value from its final result. The constructor takes the shared device-control instance,
 * subscribes to its message and result events, and lists setup instructions. The Go button toggles
 * a run and starts the measurement. Results are marshalled onto the UI thread, and the one flagged
 * last is stored and shown as the new C0e. Ok writes that value into the device equipment and
 * closes; closing stops any run and detaches both handlers.
 */
using System;
using System.Windows.Forms;
using System.Collections.ObjectModel;
//
using Peldetix.Library.CTD;
using Peldetix.Library.CTD.Devices;
using Peldetix.Library.CE;
using Peldetix.Library.CE.DeviceControl;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Mathematics;
using DeviceControl = Peldetix.Library.CTD.DeviceControl;

namespace Peldetix.Firmware.Settings
{
	/// <summary>
	/// Debugging Form to adjust the Device C0e value
	/// </summary>
	public class DebugAdjustC0e : ExtendedForm
	{
		#region Variable Declaration
		/// <summary>
		/// Shared device-control instance from DeviceControlDev.GetInstance; the handlers attached
		/// to it in the constructor are removed in OnClosing.
		/// </summary>
		private IDeviceControl _dc;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnQuit;
		private System.Windows.Forms.Button btnGoTest;
		private System.Windows.Forms.ListBox lMessages;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Panel pnlCommand;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Label lblResult;

		/// <summary>
		/// Final (bLast) result of the latest run; stays null until a run completes, so Ok writes
		/// nothing before then.
		/// </summary>
		DeviceControl.GotResultEventArgs res53;
		/// <summary>
		/// Incremented per result event and decremented when its queued UI delegate runs, so it
		/// counts delegates still pending.
		/// </summary>
		private int Invokecounter = 0;
		#endregion
		#region ShowForm & ShowFormWin7

		/// <summary>
		/// Show this Form in Dialog
		/// </summary>
        /// <returns></returns>
        public static new DialogResult ShowForm()
        {
			// Returns OK whichever button closed the dialog, so the caller cannot tell whether a
			// value was written.
			using (DebugAdjustC0e frm = new DebugAdjustC0e())
			{
				frm.ShowDialog();
			}
			return DialogResult.OK;
        }
		/// <summary>
		/// Show this Form in Dialog on Winows7
		/// </summary>
		/// <returns></returns>
        public static new DialogResult ShowFormWin7()
        {
			using (DebugAdjustC0e frm = new DebugAdjustC0e())
			{
				// Replaces the designer's full-screen layout with a fixed 340x280 window.
				frm.FullScreen = false;
				frm.WindowState = FormWindowState.Normal;
				frm.FormBorderStyle = FormBorderStyle.Fixed3D;
				frm.Size = new System.Drawing.Size(340, 280);
				frm.ShowDialog();
			}
			return DialogResult.OK;
        }
		#endregion
		#region Constructor & Dispose

		/// <summary>
		/// Constructor
		/// </summary>
		public DebugAdjustC0e()
		{
			_dc = DeviceControlDev.GetInstance();
			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			((DCMessage)_dc.MsgHandler).MessageHandler += new DCMessage.delMessageHandler(MsgHandler_MessageDel);
			_dc.GotResult		+= new EventHandler<DeviceControl.GotResultEventArgs>(_dc_GotResult);

			//
			// Initailize the form
			CmdButton.SetCmdButtons(pnlCommand, new Button[] { btnGoTest, null, null, btnOK, btnQuit });
			lMessages.Font		= new System.Drawing.Font("Courier New", 8f, System.Drawing.FontStyle.Regular);
			//
			//
			Run = false;
			// Run state lives in the button text, so one button both starts and stops the
			// measurement.
			btnGoTest.Click	+= delegate(object s, EventArgs e)
			{
				if (Run) { Run = false;	_dc.StopMeasurement(); } else { Run = true; StartAdjustment(); }
			};
			//
			Run = false;
			//
			lMessages.Items.Add(string.Format("Actual Coe: {0}", FmtC0e(_dc.Device.Equip.Cx0_pF)) );
			lMessages.Items.Add( "Connect HV Gnd to Earth" );
			lMessages.Items.Add( "Remove HV Cable" );
			lMessages.Items.Add( "Remove Cable Input A & B" );
			lMessages.Items.Add( "Press Safety Switch then " );
			lMessages.Items.Add( "Press Start" );
		}
		#endregion
		#region Form Handling
		/// <summary>
		/// Start the Adjustment of the C0e
		/// </summary>
		private void StartAdjustment()
		{
			Collection<MeasureParameter> lstCmds = new Collection<MeasureParameter>();
			CapoFrequency freq = new CapoFrequency(55000, 2);
			lstCmds.Add(new MeasureParameter(
				new CapoCommand[]{
					new CapoMeasureMode(CapoMeasureMode.eMeasMode.RCW, 8000, 8000, CapoMeasureMode.eAvgTime.t0_02s, CapoTPFilter.TP2_0Hz5),
					Capo25.Mode_GSTgAB,
					Capo25.Ut_2000V,
					freq,
					CapoGainMode.Gain_Nauto,
					CapoGainMode.Gain_Xauto,
					new MeasureParameter.FreeParameter("C0e", "C0e") //This must be at the end for validation
				}
			));

			_dc.StartMeasurement(lstCmds);
			SendStatus( string.Format("Test @ {0}", freq));
		}

		/// <summary>
		/// Generates the New Correction Value based on the given Signal
		/// </summary>
		/// <param name="res"></param>
		/// <returns></returns>
		private Complex NewCorrection(DeviceControl.GotResultEventArgs res)
		{
			// Builds the measured capacitance as Cxp - j*Cxp*Tand, scales farads to pF and adds it
			// to the stored Cx0_pF; e.g. Cxp 2E-12, Tand 0.01 and stored 10+0j give 12 - 0.02j pF.
			// A null result returns a default Complex without touching the stored value.
			Complex Cx = new Complex();

			if (res == null) return Cx;
			Cx.Re =  +res.Cxp;
			Cx.Im =  -(res.Cxp*res.Tand);
			Cx *= 1E+12F; //pF
		
			Complex C0e = _dc.Device.Equip.Cx0_pF + Cx;
			return C0e; 
		}
		#endregion
		#region Delegate Methodes
		/// <summary>
		/// Indicates, if we are measuring or not.
		/// </summary>
		private bool Run
		{
			// Setting true shows "Stop" and false shows "Go"; the getter only checks for "Stop",
			// so the designer text "Go Test" reads as not running.
			set
			{
				if (value)
					btnGoTest.Text = "Stop";
				else
					btnGoTest.Text = "Go";
			}
			get
			{
				return (btnGoTest.Text == "Stop");
			}
		}
		private void SendStatus(string Text)
		{
			lblStatus.Text		= Text;
		}
		private string FmtC0e(Complex c)
		{
			// Three decimals with an explicit sign on the imaginary part; e.g. 12.3456 and -0.02
			// give "12.346 -0.020j pF".
			return string.Format("{0:F3} {1:+0.000;-0.000}j pF", c.Re, c.Im);
		}

		private string FmtResult(DeviceControl.GotResultEventArgs res)
		{
			if (res == null) return "";
			// Same conversion as NewCorrection, without adding the stored offset, so this shows
			// the raw measured value.
			Complex Cx = new Complex(res.Cxp, -res.Tand*res.Cxp);
			Cx	*= 1E+12F;
			return string.Format("{0} Cx({1:F0}Hz) {2:F2}", res.MeasParameter.TestSetup, res.Freq, FmtC0e(Cx));
		}


		/// <summary>
		/// Handles the GotResult Events
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _dc_GotResult(object sender, Peldetix.Library.CTD.DeviceControl.GotResultEventArgs e)
		{
			Invokecounter += 1;
			// Every result updates lblResult; only the one flagged last logs the new C0e, keeps
			// the result for Ok and ends the run.
			this.BeginInvoke(new Action(delegate
				{
					lblResult.Text = FmtResult(e);

					if (e.MeasFlgs.bLast)
					{
						lMessages.Items.Add(FmtResult(e));
						
						res53		= e;
						Complex C0eNew = NewCorrection(res53);

						lMessages.Items.Add(string.Format("New C0e: {0}", FmtC0e(C0eNew)));

						Run = false;
						SendStatus("Stop");
					}
					Invokecounter -= 1;
				}));
		}

		/// <summary>
		/// Handle Application Closing
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Removing newly created delegates works because delegate equality compares target and
			// method, so the handlers added in the constructor are really detached.
			if (Run) _dc.StopMeasurement();
			((DCMessage)_dc.MsgHandler).MessageHandler -= new DCMessage.delMessageHandler(MsgHandler_MessageDel);
			_dc.GotResult		-= new EventHandler<DeviceControl.GotResultEventArgs>(_dc_GotResult);
			System.Threading.Thread.Sleep(100);
			base.OnClosing(e);
		}

		
		/// <summary>
		/// Eventhandler 
		/// </summary>
		/// <param name="message"></param>
		private delegate void delMsgHdl(DCMessage.Data message);
		private void MsgHandler_MessageDel(DCMessage.Data message)
		{
			this.BeginInvoke(new Action(delegate
			{
				// Only Info-category messages are listed, and the selection moves to the newest
				// line so it stays in view.
				if (message.Kat == DCMessage.eMessageCat.Info)
				{
					lMessages.Items.Add(message.Message);
					lMessages.SelectedIndex = lMessages.Items.Count -1;
				}
			}));
		}
		#endregion
		#region Button-eventhandler
		/// <summary>
		/// Exit the Application
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnQuit_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Write back the new value
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnOK_Click(object sender, EventArgs e)
		{
			// NewCorrection adds to Cx0_pF as it is at click time, so each press of Ok after a run
			// uses the current stored value.
			if (res53 != null)
				_dc.Device.Equip.Cx0_pF = NewCorrection(res53);
			this.Close();
		}
		#endregion
		#region Dispose
		/// <summary>
		/// Dispose components used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes designer components only on explicit disposal, not from the finalizer path.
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
			this.btnQuit = new System.Windows.Forms.Button();
			this.btnGoTest = new System.Windows.Forms.Button();
			this.lMessages = new System.Windows.Forms.ListBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.pnlCommand = new System.Windows.Forms.Panel();
			this.lblStatus = new System.Windows.Forms.Label();
			this.lblResult = new System.Windows.Forms.Label();
			this.pnlCommand.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnQuit
			// 
			this.btnQuit.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.btnQuit.Location = new System.Drawing.Point(192, 3);
			this.btnQuit.Name = "btnQuit";
			this.btnQuit.Size = new System.Drawing.Size(58, 25);
			this.btnQuit.TabIndex = 4;
			this.btnQuit.Text = "Cancel";
			this.btnQuit.Click += new System.EventHandler(this.btnQuit_Click);
			// 
			// btnGoTest
			// 
			this.btnGoTest.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.btnGoTest.Location = new System.Drawing.Point(3, 3);
			this.btnGoTest.Name = "btnGoTest";
			this.btnGoTest.Size = new System.Drawing.Size(58, 25);
			this.btnGoTest.TabIndex = 0;
			this.btnGoTest.Text = "Go Test";
			// 
			// lMessages
			// 
			this.lMessages.Font = new System.Drawing.Font("Courier New", 8F, System.Drawing.FontStyle.Regular);
			this.lMessages.Location = new System.Drawing.Point(3, 51);
			this.lMessages.Name = "lMessages";
			this.lMessages.Size = new System.Drawing.Size(314, 158);
			this.lMessages.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.btnOK.Location = new System.Drawing.Point(256, 3);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(58, 25);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "Ok";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// pnlCommand
			// 
			this.pnlCommand.Controls.Add(this.btnOK);
			this.pnlCommand.Controls.Add(this.btnGoTest);
			this.pnlCommand.Controls.Add(this.btnQuit);
			this.pnlCommand.Location = new System.Drawing.Point(0, 208);
			this.pnlCommand.Name = "pnlCommand";
			this.pnlCommand.Size = new System.Drawing.Size(320, 31);
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(3, 10);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(311, 18);
			this.lblStatus.Text = "lblStatus";
			// 
			// lblResult
			// 
			this.lblResult.Location = new System.Drawing.Point(3, 28);
			this.lblResult.Name = "lblResult";
			this.lblResult.Size = new System.Drawing.Size(311, 18);
			this.lblResult.Text = "lblResult";
			// 
			// DebugAdjustC0e
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.ControlBox = false;
			this.Controls.Add(this.lblResult);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.pnlCommand);
			this.Controls.Add(this.lMessages);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.FullScreen = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DebugAdjustC0e";
			this.Text = "v";
			this.pnlCommand.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
