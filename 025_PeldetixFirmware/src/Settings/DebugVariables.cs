/*
 * A singleton full-screen dialog that shows live device readings on three tabs: measurement
 * values, battery state and baseboard temperatures. Each tab's rows are ValPair objects in a Dic,
 * bound to a list box. Two device-control events write formatted text into those rows and rebind
 * the list boxes through UpdateListBox, but only while Play is on or once after Refresh. Print and
 * Save gather the General and Battery rows under a header and send the text to the printer or to
 * files on the USB key. Closing unsubscribes both events and clears the singleton, so the next
 * GetInstance builds a fresh form with new subscriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Peldetix.Library.CE.Forms;
using System.Text;
using System.Windows.Forms;
using System.Linq;

using Peldetix.Library.CTD;

using StrSav = Peldetix.Library.CE.Forms.StringSaver;
using Peldetix.Firmware.BaseBoards;

namespace Peldetix.Firmware.Settings
{
	public partial class DebugVariables : ExtendedForm
	{
		/// <summary>
		/// Keyed by the internal row name, while each ValPair carries the caption shown on screen.
		/// </summary>
		class Dic : Dictionary<string,ValPair>
		{
			List<ValPair> list;
			public override string ToString()
			{
				StringBuilder sb = new StringBuilder();
				foreach (string itm in Keys) 
				{
					ValPair vp = this[itm];
					sb.AppendLine(vp.ToString());
				}
				return sb.ToString();
			}
			/// <summary>
			/// Caches the values in a list so the list boxes can bind to them; the list holds the
			/// same ValPair references, so a later Set shows up on the next rebind.
			/// </summary>
			public List<ValPair> GetList 
			{
				get
				{
					if (list == null)
						list = new List<ValPair>(Values);
				return list;
				}
				set { list = value;}
			}
		}
		class ValPair
		{
			public string Name;
			public string Value;
			public ValPair(string Name)
			{
				this.Name = Name;
			}
			public void Set(object o)
			{
				Value = o.ToString();
			}
			public override string ToString()
			{
				// The name is padded to 10 characters to line up the Courier New rows, e.g. "T1
				// : 23.46° (0.512345)"; before any Set the value part is empty.
				return string.Format("{0}: {1}",Name.PadRight(10),Value);
			}
		}
		IContainer components;
		TabControl tapCtr1;
		TabPage tabPage1;
		Button btnCancel;
		Button btnHold;
		Button btnPlay;
		Button btnRefresh;
		Button btnPrint;
		Button btnSave;
		TabPage tabPage2;
		ListBox lbxTap2;
		ListBox lbxTap1;
		TabPage tabPage3;
		ListBox lbxTap3;
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Windows Form Designer generated code
		private void  InitializeComponent()
		{
			this.tapCtr1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.lbxTap1 = new System.Windows.Forms.ListBox();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.lbxTap2 = new System.Windows.Forms.ListBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnHold = new System.Windows.Forms.Button();
			this.btnPlay = new System.Windows.Forms.Button();
			this.btnRefresh = new System.Windows.Forms.Button();
			this.btnPrint = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.lbxTap3 = new System.Windows.Forms.ListBox();
			this.tapCtr1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.SuspendLayout();
			// 
			// tapCtr1
			// 
			this.tapCtr1.Controls.Add(this.tabPage1);
			this.tapCtr1.Controls.Add(this.tabPage2);
			this.tapCtr1.Controls.Add(this.tabPage3);
			this.tapCtr1.Location = new System.Drawing.Point(6, 8);
			this.tapCtr1.Name = "tapCtr1";
			this.tapCtr1.SelectedIndex = 0;
			this.tapCtr1.Size = new System.Drawing.Size(311, 202);
			this.tapCtr1.TabIndex = 0;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.lbxTap1);
			this.tabPage1.Location = new System.Drawing.Point(4, 25);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(303, 173);
			this.tabPage1.Text = "TP1";
			// 
			// lbxTap1
			// 
			this.lbxTap1.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular);
			this.lbxTap1.Location = new System.Drawing.Point(3, 8);
			this.lbxTap1.Name = "lbxTap1";
			this.lbxTap1.Size = new System.Drawing.Size(297, 156);
			this.lbxTap1.TabIndex = 1;
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.lbxTap2);
			this.tabPage2.Location = new System.Drawing.Point(4, 25);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(303, 173);
			this.tabPage2.Text = "TP2";
			// 
			// lbxTap2
			// 
			this.lbxTap2.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular);
			this.lbxTap2.Location = new System.Drawing.Point(3, 5);
			this.lbxTap2.Name = "lbxTap2";
			this.lbxTap2.Size = new System.Drawing.Size(297, 156);
			this.lbxTap2.TabIndex = 0;
			// 
			// btnCancel
			// 
			this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.btnCancel.Location = new System.Drawing.Point(256, 216);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(56, 20);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			// 
			// btnHold
			// 
			this.btnHold.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.btnHold.Location = new System.Drawing.Point(6, 216);
			this.btnHold.Name = "btnHold";
			this.btnHold.Size = new System.Drawing.Size(39, 20);
			this.btnHold.TabIndex = 0;
			this.btnHold.Text = "Hold";
			// 
			// btnPlay
			// 
			this.btnPlay.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.btnPlay.Location = new System.Drawing.Point(105, 216);
			this.btnPlay.Name = "btnPlay";
			this.btnPlay.Size = new System.Drawing.Size(39, 20);
			this.btnPlay.TabIndex = 2;
			this.btnPlay.Text = "Play";
			// 
			// btnRefresh
			// 
			this.btnRefresh.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.btnRefresh.Location = new System.Drawing.Point(51, 216);
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new System.Drawing.Size(48, 20);
			this.btnRefresh.TabIndex = 1;
			this.btnRefresh.Text = "Refresh";
			// 
			// btnPrint
			// 
			this.btnPrint.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.btnPrint.Location = new System.Drawing.Point(150, 216);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new System.Drawing.Size(39, 20);
			this.btnPrint.TabIndex = 3;
			this.btnPrint.Text = "Print";
			this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
			// 
			// btnSave
			// 
			this.btnSave.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.btnSave.Location = new System.Drawing.Point(195, 216);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(39, 20);
			this.btnSave.TabIndex = 4;
			this.btnSave.Text = "Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.lbxTap3);
			this.tabPage3.Location = new System.Drawing.Point(4, 25);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(303, 173);
			this.tabPage3.Text = "TP3";
			// 
			// lbxTap3
			// 
			this.lbxTap3.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular);
			this.lbxTap3.Location = new System.Drawing.Point(3, 8);
			this.lbxTap3.Name = "lbxTap3";
			this.lbxTap3.Size = new System.Drawing.Size(297, 156);
			this.lbxTap3.TabIndex = 1;
			// 
			// DebugVariables
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(320, 240);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnPrint);
			this.Controls.Add(this.btnRefresh);
			this.Controls.Add(this.btnPlay);
			this.Controls.Add(this.btnHold);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.tapCtr1);
			this.FullScreen = true;
			this.Name = "DebugVariables";
			this.Text = "Debug Variables";
			this.tapCtr1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		IDeviceControl _dc;
		static DebugVariables _this;
		Drivers.Prt.UniversalPrinter _printer;
		Config _config;
		/// <summary>
		/// Setting this also toggles the buttons, so only one of Play and Hold is enabled at a
		/// time.
		/// </summary>
		bool Play
		{
			get 
			{
				return boolPlay;
			}
			set 
			{
				boolPlay = value;
				btnPlay.Enabled = !value;
				btnHold.Enabled = value;
			}
		}
		Dic coltap1;
		private void NewItem(Dic col, string name)
		{
			NewItem(col, name, name);
		}
		private void NewItem(Dic col, string name, string Caption)
		{
			// Add throws on a duplicate key; clearing GetList forces the cached list to be rebuilt
			// with the new row.
			col.Add(name, new ValPair(Caption));
			col.GetList = null;
		}
		Dic coltap2;
		Dic coltap3;

		private void UpdateListBox() 
		{
			if (this.InvokeRequired)
			{
				// Event handlers may run off the UI thread, so the update is posted to the form's
				// thread and this call returns at once.
				this.BeginInvoke(new Action(() => { UpdateListBox(); }));
				return;
			}
			// Clearing DataSource before assigning the same cached list makes the list box rebind
			// and pick up the changed Value text.
			lbxTap1.DataSource = null;
			lbxTap1.DataSource = coltap1.GetList;
			lbxTap2.DataSource = null;
			lbxTap2.DataSource = coltap2.GetList;
			lbxTap3.DataSource = null;
			lbxTap3.DataSource = coltap3.GetList;
		}

		DateTime _HoldDate = DateTime.Now;
		private DebugVariables()
		{
			InitializeComponent();
			
			coltap1 = new Dic();
			coltap2 = new Dic();
			coltap3 = new Dic();

			NewItem(coltap1, "Cxp");
			NewItem(coltap1, "Utest");
			NewItem(coltap1, "It");
			NewItem(coltap1, "Indc");
			NewItem(coltap1, "Ixdc");
			
			_config = Config.GetInstance;
			
			_dc = _config.DeviceControl;

			NewItem(coltap2, "batt", "UBatt");
			// An empty caption makes this row read as a continuation of the UBatt row above it.
			NewItem(coltap2, "batt2", "");
			NewItem(coltap2, "tempinto", "Temp(ooc)");
			NewItem(coltap2, "tempintm", "Temp(main)");
			NewItem(coltap2, "tempacs", "Temp(acs)");
			
			NewItem(coltap3, "bbtemp1", "T1");
			NewItem(coltap3, "bbtemp2", "T2");
			NewItem(coltap3, "bbtemp3", "T3");

			tabPage1.Text = "General";
			tabPage2.Text = "Battery";
			tabPage3.Text = "Temp";
			this.lbxTap1.DataSource = coltap1.GetList;
			this.lbxTap2.DataSource = coltap2.GetList;
			this.lbxTap3.DataSource = coltap3.GetList;
			// Starts held: no live updates until Play or Refresh is pressed.
			this.Play = false;
			
			_dc.GotResult += _dc_GotResult;
			((global::Peldetix.Library.CE.DeviceControl.DCMessage)_dc.MsgHandler).MessageHandler += MsgHandler_MessageHandler;

			btnRefresh.Click += (s, e) => {
				// Arms a one-shot update for each event source, so the next result of each kind
				// refreshes even while held; temperatures are read right away.
				boolRefreshMsgHandlerOnce = boolRefreshOOCResultsOnce = true;
				UpdateTemps();
				UpdateListBox(); 
			};
			btnHold.Click += (s, e) => { Play = false; _HoldDate = DateTime.Now; };
			btnPlay.Click += (s, e) => { Play = true; };
			btnCancel.Click += (s, e) => { DialogResult = System.Windows.Forms.DialogResult.Cancel; };
		}

		private void MsgHandler_MessageHandler(global::Peldetix.Library.CE.DeviceControl.DCMessage.Data message)
		{
			if (Play || boolRefreshOOCResultsOnce)
			{
				UpdateTemps();
				// Only OOC result messages fill the Battery tab; other codes refresh temperatures
				// but leave the one-shot flag armed.
				if (message.ErrorCode == CAPOMessage.DataOOCResults)
				{
					StringBuilder sb = new StringBuilder();
					global::Peldetix.Library.CTD.DeviceControl.GotResultEventArgsOOC gr = ((object[])message.Obj)[0] as global::Peldetix.Library.CTD.DeviceControl.GotResultEventArgsOOC;
					sb.AppendFormat("{0}", gr.ToString());
					if (global::Peldetix.Library.CTD.DeviceControlDev.CapoFlgs.ACS_BatFull.Value) sb.Append(",Full");
					if (global::Peldetix.Library.CTD.DeviceControlDev.CapoFlgs.ACS_BatCharge.Value) sb.Append(",Charging");
					if (global::Peldetix.Library.CTD.DeviceControlDev.CapoFlgs.ACS_PowerBat.Value) sb.Append(",Bat");
					coltap2["batt"].Set(sb.ToString());
					// Converts millivolts to volts, e.g. 12345 mV gives "12.345V".
					coltap2["batt2"].Set(string.Format("{0}V {1}", gr.Ubat_korr_mV * 0.001, gr.ChargeStop > 0 ? ",ChargStop" : ""));
					
					// Readings of -20 or below leave the row blank.
					coltap2["tempinto"].Set((gr.TempIntOOC > -20) ? string.Format("{0:F1} °C", gr.TempIntOOC) : "");
					coltap2["tempintm"].Set((gr.TempIntMain > -20) ? string.Format("{0:F1} °C", gr.TempIntMain) : "");
					coltap2["tempacs"].Set((gr.TempACS > -20) ? string.Format("{0:F1} °C", gr.TempACS) : "");
					
					UpdateListBox();
					boolRefreshOOCResultsOnce = false;
				}
			}
		}

		void UpdateTemps()
		{
			// Expects at least three readings, and the ADCRel entries at indexes 0 to 2; each row
			// shows the temperature to 2 decimals and the relative ADC value to 6.
			float[] values = global::Peldetix.Library.CE.BaseBoards.BBTemp.GetActTemp();
			coltap3["bbtemp1"].Set(string.Format("{0:f2}° ({1:F6})", values[0], global::Peldetix.Library.CE.BaseBoards.BBTemp.ADCRel[0]));
			coltap3["bbtemp2"].Set(string.Format("{0:f2}° ({1:F6})", values[1], global::Peldetix.Library.CE.BaseBoards.BBTemp.ADCRel[1]));
			coltap3["bbtemp3"].Set(string.Format("{0:f2}° ({1:F6})", values[2], global::Peldetix.Library.CE.BaseBoards.BBTemp.ADCRel[2]));
		}

		bool boolRefreshMsgHandlerOnce = false;
		bool boolRefreshOOCResultsOnce = false;
		/// <summary>
		/// Fills the General tab from each measurement result, formatting every value with the
		/// device's own formatter for that quantity.
		/// </summary>
		void _dc_GotResult(object sender, global::Peldetix.Library.CTD.DeviceControl.GotResultEventArgs e)
		{
			if (Play || boolRefreshMsgHandlerOnce)
			{
				UpdateTemps();

				coltap1["Cxp"].Set(_dc.Device.CapoDevice.FormatCx.Format(e.Cxp, "{0}{1}"));
				coltap1["Utest"].Set(_dc.Device.CapoDevice.FormatVolt.Format(e.Ux, "{0}{1}"));
				coltap1["It"].Set(_dc.Device.CapoDevice.FormatIt.Format(e.Itavg, "{0}{1}"));
				coltap1["Indc"].Set(_dc.Device.CapoDevice.FormatIt.Format(e.Indc, "{0}{1}"));
				coltap1["Ixdc"].Set(_dc.Device.CapoDevice.FormatIt.Format(e.Ixdc, "{0}{1}"));
				
				
				UpdateListBox();
				boolRefreshMsgHandlerOnce = false;
			}
		}
		#region statische Klassen/Funktionen
		public static DebugVariables GetInstance 
		{ 
			get 
			{ 
				// Created on first use and reused until OnClosing clears it.
				if (_this == null) _this = new DebugVariables();
				return _this;
			} 
		}
		public static DialogResult ShowForm()
		{
			return DebugVariables.GetInstance.ShowDialog();
		}
		#endregion

		protected override void OnClosing(CancelEventArgs e)
		{
			// Clearing the instance and detaching both handlers stops events from updating this
			// closed form.
			_this = null;
			_dc.GotResult -= _dc_GotResult;
			((global::Peldetix.Library.CE.DeviceControl.DCMessage)_dc.MsgHandler).MessageHandler -= MsgHandler_MessageHandler;
			
			base.OnClosing(e);
		}
		/// <summary>
		/// The Temp tab is not part of the collected text; rows are read from the list boxes, so
		/// they reflect the last rebind.
		/// </summary>
		private StringBuilder CollectAll() 
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(string.Format("Date: {0}\r\n", DateTime.Now.ToString("dd.MM.yy HH:mm")));
			sb.Append(string.Format("S/N:  {0}\r\n", ((HWFW)_dc.Device.Equip).strSN));
			sb.Append(string.Format("FW:   {0}\r\n", Config.GetInstance.GetApplicationVersion));
			sb.AppendLine();
			DataCollect(sb,"General",lbxTap1);
			sb.AppendLine();
			DataCollect(sb, "Battery", lbxTap2);
			sb.AppendLine();
			return sb;
		}

		private void btnPrint_Click(object sender, EventArgs e)
		{
			_printer = Peldetix.Firmware.Drivers.Prt.UniversalPrinter.GetInstance;
			// Printing runs synchronously on the UI thread; the button is disabled for that time.
			btnPrint.Enabled = false;
			_printer.PrintSomeText(CollectAll().ToString());
			btnPrint.Enabled = true;
		}
		bool boolPlay = false;
		private void btnSave_Click(object sender, EventArgs e)
		{
			IBoard board = ActualBoard.GetBoard;
			btnSave.Enabled = false;
			try 
			{ 
				StringBuilder sb = CollectAll();
				// Writes a timestamped log named with the serial number, then a system info file,
				// both to the USB key path; any exception is swallowed so the button is always
				// re-enabled.
				global::Peldetix.Library.CE.Forms.StringSaver.SaveString(board.PathUSBKey, board.PathUSBKey, "LogFile_{0}_{1:yyMMdd HHmm}.log", sb.ToString(), true, Config.GetInstance.SerialNumber);
				StrSav.SaveString(board.PathUSBKey, board.PathUSBKey, StrSav.FileNameSysInfo, global::Peldetix.Firmware.Capo.DebugMonitor.GetSysInfo, false, Config.GetInstance.SerialNumber);
			}
			catch{}
			btnSave.Enabled = true;
		}
		private void DataCollect(StringBuilder sb, string Title, ListBox lb) 
		{
			sb.AppendLine(Title);
			foreach (var item in lb.Items)
			{
				sb.AppendLine(item.ToString());
			}
		}
	}

}
