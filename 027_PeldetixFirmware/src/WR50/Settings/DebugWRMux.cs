/*
 * Shows the state of the WR mux units in the printer's serial chain and lets the user print that
 * state, flash new mux firmware and set a serial number and hardware version. The constructor
 * takes the mux provider from the printer port, subscribes to its chain and input events and fills
 * the text box through QueryQueue. OnClosing removes those handlers again. QueryQueue walks the
 * chain string letter by letter and hands each mux unit to QueryMux, which formats one block of
 * text. A firmware update closes the port, holds the spooler, searches for files, flashes the
 * chosen file and then calls Prov.Init.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Diagnostics;
using System.Resources;

using Peldetix.Library.CE;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.SerialPort;
using Peldetix.Library.CE.SerialPort.WR;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.FirmwareUpdate;

using Peldetix.Firmware.WR50.ResWR;
using WRUp = Peldetix.Firmware.WR;



namespace Peldetix.Firmware.WR50.Settings
{
	public class DebugWRMux : ExtendedForm
	{
		const int IdxX		= 4;
		const int IdxY		= 4;

		const int PosX		= 25;
		const int PoxY		= 50;

		const int dPosX	= 60;
		const int dPosY	= 33;

		private System.ComponentModel.IContainer components;
		private Label lblWRMuxA;
		private Button btnPrint;
		private SerialPortWRMUXProvider Prov;
		private TextBox txbChain;
		/// <summary>
		/// Searched in this order after the board's own update path; hits from every directory are
		/// collected into one list for the selector.
		/// </summary>
		private string[] SEARCH_PATH = {"\\ffsdisk\\wr50_update",
									   "\\Hard Disk",
									   "\\Hard Disk\\WR_Update",
									   "\\Hard Disk\\Peldetix\\Zip",
									   "\\Hard Disk\\Peldetix\\Firmware",
									   "\\usb hd",
									   "\\usb hd\\WR_Update",
									   "\\usb hd\\Peldetix\\Zip",
									   "\\usb hd\\Peldetix\\Firmware"};
		private const string SEARCH_PATTERN_WRMUX1	= "80046-*";
		private Button btnUpdate;
		private Label lblTC;
		private Button btnSN;
		private TextBox2Num txbSN;
		private TextBox2Num txbHW;
		private Button btnSet;
		private Label label1;
		private Label label2;
		private Panel panel1;

		public DebugWRMux(bool WithSN)
		{
			InitializeComponent();

			// The printer port's provider must be a SerialPortWRMUXProvider; otherwise the as-cast
			// gives null and the subscriptions below throw.
			Prov = WRUp.Drivers.Prt.Printer.GetInstance._portPrinter._provider as SerialPortWRMUXProvider;

			// The provider's events hold a reference to this form until OnClosing unsubscribes
			// these handlers.
			Prov.OnWrMuxChainChangeEvent	+= new SerialPortWRMUXProvider.delOnWrMuxChainChange(MuxChanged);
			Prov.OnWrMuxInputChangeEvent	+= new SerialPortWRMUXProvider.delOnWrMuxInputChange(MuxInputChanged);
			txbChain.Text = QueryQueue();
			btnSN.Visible = WithSN;
			// The S/N panel starts hidden, so the text box takes its space; btnSN_Click toggles
			// the two.
			panel1.Visible = false;
			txbChain.Height = 145;

			txbHW.Title = "HW Version";
			txbSN.Title = "S/N";

		}

		~DebugWRMux()
		{
		}
		
		protected override void OnClosing(CancelEventArgs e)
		{
			// Removing a new delegate instance works because delegate equality compares target and
			// method.
			Prov.OnWrMuxInputChangeEvent	-= new SerialPortWRMUXProvider.delOnWrMuxInputChange(MuxInputChanged);
			Prov.OnWrMuxChainChangeEvent	-= new SerialPortWRMUXProvider.delOnWrMuxChainChange(MuxChanged);

			base.OnClosing (e);
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.lblWRMuxA = new Label();
			this.btnPrint = new Button();
			this.txbChain = new TextBox();
			this.btnUpdate = new Button();
			this.lblTC = new Label();
			this.btnSN = new Button();
			this.txbSN = new TextBox2Num();
			this.txbHW = new TextBox2Num();
			this.btnSet = new Button();
			this.label1 = new Label();
			this.label2 = new Label();
			this.panel1 = new Panel();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblWRMuxA
			// 
			this.lblWRMuxA.Location = new Point(17, 13);
			this.lblWRMuxA.Name = "lblWRMuxA";
			this.lblWRMuxA.Size = new Size(115, 19);
			this.lblWRMuxA.Text = "Chain";
			// 
			// btnPrint
			// 
			this.btnPrint.Location = new Point(215, 184);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new Size(91, 21);
			this.btnPrint.TabIndex = 8;
			this.btnPrint.Text = "Print";
			this.btnPrint.Click += new EventHandler(this.btnPrint_Click);
			// 
			// txbChain
			// 
			this.txbChain.Font = new Font("Tahoma", 9F, FontStyle.Regular);
			this.txbChain.Location = new Point(17, 35);
			this.txbChain.Multiline = true;
			this.txbChain.Name = "txbChain";
			this.txbChain.ScrollBars = ScrollBars.Vertical;
			this.txbChain.Size = new Size(289, 148);
			this.txbChain.TabIndex = 10;
			this.txbChain.Text = "textBox1";
			// 
			// btnUpdate
			// 
			this.btnUpdate.Location = new Point(17, 184);
			this.btnUpdate.Name = "btnUpdate";
			this.btnUpdate.Size = new Size(115, 21);
			this.btnUpdate.TabIndex = 13;
			this.btnUpdate.Text = "Update Firmware";
			this.btnUpdate.Click += new EventHandler(this.btnUpdate_Click);
			// 
			// lblTC
			// 
			this.lblTC.Location = new Point(138, 13);
			this.lblTC.Name = "lblTC";
			this.lblTC.Size = new Size(168, 19);
			this.lblTC.Text = "Chain";
			this.lblTC.TextAlign = ContentAlignment.TopRight;
			// 
			// btnSN
			// 
			this.btnSN.Location = new Point(138, 184);
			this.btnSN.Name = "btnSN";
			this.btnSN.Size = new Size(71, 21);
			this.btnSN.TabIndex = 15;
			this.btnSN.Text = "Set S/N";
			this.btnSN.Click += new EventHandler(this.btnSN_Click);
			// 
			// txbSN
			// 
			this.txbSN.Location = new Point(35, 3);
			this.txbSN.Name = "txbSN";
			this.txbSN.Size = new Size(74, 23);
			this.txbSN.TabIndex = 16;
			// 
			// txbHW
			// 
			this.txbHW.Location = new Point(148, 2);
			this.txbHW.Name = "txbHW";
			this.txbHW.Size = new Size(74, 23);
			this.txbHW.TabIndex = 17;
			// 
			// btnSet
			// 
			this.btnSet.Location = new Point(228, 3);
			this.btnSet.Name = "btnSet";
			this.btnSet.Size = new Size(61, 22);
			this.btnSet.TabIndex = 18;
			this.btnSet.Text = "Set";
			this.btnSet.Click += new EventHandler(this.btnSet_Click);
			// 
			// label1
			// 
			this.label1.Location = new Point(4, 5);
			this.label1.Name = "label1";
			this.label1.Size = new Size(31, 19);
			this.label1.Text = "S/N";
			// 
			// label2
			// 
			this.label2.Location = new Point(110, 5);
			this.label2.Name = "label2";
			this.label2.Size = new Size(35, 19);
			this.label2.Text = "HW";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.btnSet);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.txbHW);
			this.panel1.Controls.Add(this.txbSN);
			this.panel1.Location = new Point(14, 155);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(292, 28);
			// 
			// DebugWRMux
			// 
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new Size(638, 455);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.btnSN);
			this.Controls.Add(this.lblTC);
			this.Controls.Add(this.btnUpdate);
			this.Controls.Add(this.txbChain);
			this.Controls.Add(this.btnPrint);
			this.Controls.Add(this.lblWRMuxA);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DebugWRMux";
			this.Text = "DebugWRMux";
			this.WindowState = FormWindowState.Maximized;
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion


		//**********************************************************
		//** Methoden
		#region METHODEN

		private void btnPrint_Click(object sender, EventArgs e)
		{
			WRUp.Drivers.Prt.Printer.GetInstance.PrintDiagnostics(QueryQueue());
		}

		/// <summary>
		/// A present unit gets a multi-line block ending in a blank line, while a missing unit gets
		/// one "not found" line. Only WRMUX instances add the LC line, which holds the last relay
		/// config plus one flag per set relay; with Rel10 and Rel12 set, it ends in ",Re10,Re12".
		/// </summary>
		private void QueryMux(StringBuilder sb, WRMUXUnit unit)
		{
			if(unit.boolPresent)
			{
				sb.Append("WRMUX   " + unit.cAdr);
				sb.Append("\r\n  Mod:  " + unit.FW.Name);
				sb.Append("\r\n  SN:   " + unit.SN.ToString());
				sb.Append("\r\n  FW:   " + unit.FW.ToStringShort());				
				sb.Append("\r\n  HW:   " + unit.HW.ToStringShort());				
				sb.Append("\r\n  IO:   " + WRMUXUnit.JumperString(unit.Jumper) + "/" + WRMUXUnit.DinString(unit.Din));

				WRMUX	aux = unit as WRMUX;
				if(aux != null)
				{
					sb.Append("\r\n  LC:   ");
					sb.Append(aux.LastRelConfig);

					if(aux.Rel10)
					{
						sb.Append(",Re10");
					}
					if(aux.Rel11)
					{
						sb.Append(",Re11");
					}
					if(aux.Rel12)
					{
						sb.Append(",Re12");
					}
					if(aux.Rel13)
					{
						sb.Append(",Re13");
					}

					sb.Append("\r\n");
				}
				sb.Append("\r\n");
			}
			else
			{
				sb.Append("WRMUX " + unit.cAdr + " not found\r\n");
			}
		}

		/// <summary>
		/// Sets lblWRMuxA to the mode name, and adds the chain in parentheses for Q_CHAIN. Letters
		/// A to D add a unit block, P and G add a printer line, and every other letter adds
		/// nothing. For chain "PA", the text is the printer line, unit A's block, then "End of
		/// List". It writes to controls, so it must run on the UI thread.
		/// </summary>
		private string QueryQueue()
		{
			string str = Prov.WRMuxChain;
			SerialPortWRMUXProvider.eWRMUXMode mode = Prov.WRMuxChainMode;

			lblWRMuxA.Text = mode.ToString();

			if(mode == SerialPortWRMUXProvider.eWRMUXMode.Q_CHAIN)
			{
				 lblWRMuxA.Text +=  " (" + Prov.WRMuxChain + ")";
			}
		

			StringBuilder sb = new StringBuilder();

			for(int i = 0; i < str.Length; i++)
			{
				switch(str[i])
				{
					case 'A':
						QueryMux(sb, WRMUX.WrMux_A);
						break;
					case 'B':
						QueryMux(sb, WRMUX.WrMux_B);
						break;
					case 'C':
						QueryMux(sb, WRMUX.WrMux_C);
						break;
					case 'D':
						QueryMux(sb, WRMUX.WrMux_D);
						break;
					case 'E':
						break;
					case 'F':
						break;
					case 'P':
						sb.Append("Printer [P] found" + "\r\n");
						break;
					case 'G':
						sb.Append("Printer [G] found"+ "\r\n");
						break;
					default:
						break;
				}
			}
			sb.Append("End of List" + "\r\n");

			// Unit A's values are loaded even when A is not in the chain.
			txbSN.Text = WRMUX.WrMux_A.SN.ToString();
			txbHW.Text = WRMUX.WrMux_A.HW.Vers;

			return sb.ToString();
		}

		private void MuxChanged(SerialPortWRMUXProvider.eWRMUXMode WRMuxChainMode, string s)
		{
			// Events may arrive on another thread. Invoke re-runs this handler on the UI thread,
			// and the return stops the worker thread from touching the text box.
			if(this.InvokeRequired)
			{
				this.Invoke(new SerialPortWRMUXProvider.delOnWrMuxChainChange(MuxChanged), 
					new object[] {WRMuxChainMode, s});
				
				return;
			}
			txbChain.Text = QueryQueue();
		}

		private void MuxInputChanged(WRMUXUnit unit, WRMUXUnit.eInputDin Din)
		{
			if(this.InvokeRequired)
			{
				this.Invoke(new SerialPortWRMUXProvider.delOnWrMuxInputChange(MuxInputChanged), 
					new object[] {unit, Din});
				
				return;
			}
			lblTC.Text = string.Format("{0}: {1}", unit.cAdr, Din);
		}



		
		/// <summary>
		/// Updates Firmapre of the selected Wrmux Device.
		/// </summary>
		/// <param name="mux">Mux Letter (A-D)</param>
		public void UpdateFirmwareWRMUX(string mux)
		{
			// Prov.Init below also runs when no file was found or the selection was cancelled,
			// because UpdateFirmwareFindFiles simply returns in those cases.
			Prov.SerPort.Close();
			Prov.HoldSpoolerThread();
			this.UpdateFirmwareFindFiles(mux);

			txbChain.Text=""; 

			Prov.Init();

		}

		private void btnUpdate_Click(object sender, EventArgs e)
		{
			// Printer letters are dropped, so Q_CHAIN passes only when one mux letter is left:
			// "PA" becomes "A" and passes, while "AB" is refused. P_CHAIN passes whatever the
			// chain holds.
			string mux = Prov.WRMuxChain.Replace("P", "");
			bool mc = (mux == "A" || mux == "B" || mux == "C" || mux == "D");

			if((Prov.WRMuxChainMode == SerialPortWRMUXProvider.eWRMUXMode.Q_CHAIN && mc != false) ||
				(Prov.WRMuxChainMode == SerialPortWRMUXProvider.eWRMUXMode.P_CHAIN))
			{
				UpdateFirmwareWRMUX(mux);
			}
			else
			{
				MessageBox1.Show("Only one Mux in Chain is allowed", "WRMux Firmwareupdate");
			}
		}


		[System.Diagnostics.Conditional("DEBUG")]
		static void Trace(string a)
		{
		}

		private void UpdateFirmwareFindFiles(string mux)
		{
			ArrayList fileInfoList = new ArrayList();
			FirmwareUpdate FirmUp = new FirmwareUpdate();
			// The board's update path is searched before SEARCH_PATH.
			Peldetix.Library.CE.FirmwareUpdate.FirmwareUpdate.FindFiles(fileInfoList, SEARCH_PATTERN_WRMUX1, BaseBoards.ActualBoard.GetBoard.PathUpdate);
			
			string[] paths=this.SEARCH_PATH;

			foreach(string s in paths)
			{
				Peldetix.Library.CE.FirmwareUpdate.FirmwareUpdate.FindFiles(fileInfoList, SEARCH_PATTERN_WRMUX1, s);
			}
			if(fileInfoList.Count==0)
			{
				MessageBox1.Show(MainRes.FirmwareUpdate_NoUpdateFound, MainRes.FirmwareUpdate_NoUpdateFoundTitle,
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			using(FirmwareUpdateSelector selector = new FirmwareUpdateSelector())
			{
				FirmwareFile file;
				// A null result means nothing was chosen, so nothing is flashed.
				file=selector.Show(fileInfoList);
				if(file!=null)
				{
					// "B", "C" and "D" select their own target; any other string, including "A" or
					// a multi-letter chain, selects WrMux_A.
					H8Updater.DoH8Update(WRUp.Drivers.Prt.Printer.GetInstance._portPrinter, file.FileName, 
						(mux == "B" ? Device.Driver.Flash.TargetController.eTargetBoard.WrMux_B :
						(mux == "C" ? Device.Driver.Flash.TargetController.eTargetBoard.WrMux_C : 
						(mux == "D" ? Device.Driver.Flash.TargetController.eTargetBoard.WrMux_D : Device.Driver.Flash.TargetController.eTargetBoard.WrMux_A))), 
						false);
				}
			}
		}

		#endregion

		private void btnSN_Click(object sender, EventArgs e)
		{
			if(!panel1.Visible)
			{
				// The panel sits at y 155, so the box shrinks to 114 to keep it clear; hiding the
				// panel gives back 143 rather than the constructor's 145.
				txbChain.Height = 114;
				panel1.Visible = true;
			}
			else
			{
				txbChain.Height = 143;
				panel1.Visible = false;
			}		
		}

		private void btnSet_Click(object sender, EventArgs e)
		{
			// The command goes only to unit A; SN 1234 and HW 02 produce "S1234,02".
			WRMUX.WrMux_A.RelaisConfig = string.Format("S{0},{1}", txbSN.Text, txbHW.Text);
			WRMUX.WrMux_A.WaitUntilFinish();

			Prov.WRMuxChain = "X"; // retriger a changed event
		}
	}
}
