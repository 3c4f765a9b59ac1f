/*
 * A single full-screen setup dialog, shared by all callers, that holds general device actions, an
 * operator list and three setup pages supplied as IuctlSetupPage objects. The operator list lives
 * in a static dsOperator table, filled from Operators.xml by the static constructor, and row 0 is
 * the active operator. Show attaches the device control and shows the form modally. Unless the
 * result is Abort, it then moves the selected operator to row 0 and writes the file if the table
 * changed. OK copies the checkbox and every page into Config and saves it once. Abort from the
 * service dialog sets the shutdown flag instead.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Settings;
using Peldetix.Library.CTD;
using Peldetix.Firmware.Settings;
using Peldetix.Firmware.CTD.Settings;
using Peldetix.Firmware.Res;
using Peldetix.Firmware.Capo.LicenseManager;

namespace Peldetix.Firmware.Capo
{
	/// <summary>
	/// Setup der Capo: Seite Allgemein (Sprache, Uhr, Lizenz, Service, Firmware-Update, Info,
	/// Bediener-Abfrage), Seite Bediener, und die Seiten Capo-Optionen, Ölkorrektur und Drucker
	/// (IuctlSetupPage). Eine Instanz für alle Aufrufe.
	/// </summary>
	internal class Setup : ExtendedForm
	{
		private Resco.Controls.CommonControls.TabControl tabSetup;
		private Resco.Controls.CommonControls.TabPage tpgGeneral;
		private Resco.Controls.CommonControls.TabPage tpgOperators;
		private Button btnLanguage;
		private Button btnClockSettings;
		private Button btnLicenseCode;
		private Button btnServiceMode;
		private Button btnFirmwareUpdate;
		private Button btnAbout;
		private CheckBox ckbOperatorQueryPowerOn;
		private ListBox lbxOperators;
		private Button btnOperatorAdd;
		private Button btnOperatorModify;
		private Button btnOperatorDelete;
		private Panel pnlCmdButtons;
		private Button btnOK;

		private Config _cfg;
		private IDeviceControl _dc;
		/// <summary>
		/// Set by Show when the dialog ends with Abort, and not cleared anywhere in this class, so
		/// ShutdownInitiated stays true afterwards.
		/// </summary>
		private static bool _sShutdownInitiated;
		private static Setup _this;
		private static object mutex = new object();
		/// <summary>
		/// Shared table whose row order carries meaning. MakeOperatorActive can replace this
		/// reference with a new table, so a reference held elsewhere can go stale.
		/// </summary>
		public static dsOperator Operators = new dsOperator();

		/// <summary>
		/// Created in the constructor, each contributing its TapPage; values are pulled in OnLoad
		/// and pushed back in btnOK_Click.
		/// </summary>
		private IuctlSetupPage uctlSetupCapoOptions1;
		private IuctlSetupPage uctlSetupOilCorrTap1;
		private IuctlSetupPage uctlSetupPrinter1;

		private void InitializeComponent()
		{
			this.tabSetup = new Resco.Controls.CommonControls.TabControl();
			this.tpgGeneral = new Resco.Controls.CommonControls.TabPage();
			this.tpgOperators = new Resco.Controls.CommonControls.TabPage();
			this.btnLanguage = new Button();
			this.btnClockSettings = new Button();
			this.btnLicenseCode = new Button();
			this.btnServiceMode = new Button();
			this.btnFirmwareUpdate = new Button();
			this.btnAbout = new Button();
			this.ckbOperatorQueryPowerOn = new CheckBox();
			this.lbxOperators = new ListBox();
			this.btnOperatorAdd = new Button();
			this.btnOperatorModify = new Button();
			this.btnOperatorDelete = new Button();
			this.pnlCmdButtons = new Panel();
			this.btnOK = new Button();
			this.tabSetup.SuspendLayout();
			this.pnlCmdButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabSetup
			// 
			this.tabSetup.Location = new Point(0, 0);
			this.tabSetup.Name = "tabSetup";
			this.tabSetup.Size = new Size(320, 209);
			this.tabSetup.TabPages.Add(this.tpgGeneral);
			this.tabSetup.TabPages.Add(this.tpgOperators);
			this.tabSetup.SelectedIndexChanged += new EventHandler(this.tabSetup_SelectedIndexChanged);
			// 
			// tpgGeneral
			// 
			this.tpgGeneral.Name = "tpgGeneral";
			this.tpgGeneral.Size = new Size(320, 179);
			this.tpgGeneral.Text = "General";
			this.tpgGeneral.Controls.Add(this.btnLanguage);
			this.tpgGeneral.Controls.Add(this.btnClockSettings);
			this.tpgGeneral.Controls.Add(this.btnLicenseCode);
			this.tpgGeneral.Controls.Add(this.btnServiceMode);
			this.tpgGeneral.Controls.Add(this.btnFirmwareUpdate);
			this.tpgGeneral.Controls.Add(this.btnAbout);
			this.tpgGeneral.Controls.Add(this.ckbOperatorQueryPowerOn);
			SetButton(this.btnLanguage, "btnLanguage", 8, 8, new EventHandler(this.btnLanguage_Click));
			SetButton(this.btnClockSettings, "btnClockSettings", 112, 8, new EventHandler(this.btnClockSettings_Click));
			SetButton(this.btnLicenseCode, "btnLicenseCode", 216, 8, new EventHandler(this.btnLicenseCode_Click));
			SetButton(this.btnServiceMode, "btnServiceMode", 8, 56, new EventHandler(this.btnServiceMode_Click));
			SetButton(this.btnFirmwareUpdate, "btnFirmwareUpdate", 112, 56, new EventHandler(this.btnFirmwareUpdate_Click));
			SetButton(this.btnAbout, "btnAbout", 216, 56, new EventHandler(this.btnAbout_Click));
			this.ckbOperatorQueryPowerOn.Location = new Point(8, 110);
			this.ckbOperatorQueryPowerOn.Name = "ckbOperatorQueryPowerOn";
			this.ckbOperatorQueryPowerOn.Size = new Size(300, 22);
			// 
			// tpgOperators
			// 
			this.tpgOperators.Name = "tpgOperators";
			this.tpgOperators.Size = new Size(320, 179);
			this.tpgOperators.Text = "Operators";
			this.tpgOperators.Controls.Add(this.lbxOperators);
			this.lbxOperators.Location = new Point(4, 4);
			this.lbxOperators.Name = "lbxOperators";
			this.lbxOperators.Size = new Size(312, 170);
			// 
			// pnlCmdButtons
			// 
			this.pnlCmdButtons.Controls.Add(this.btnOperatorAdd);
			this.pnlCmdButtons.Controls.Add(this.btnOperatorModify);
			this.pnlCmdButtons.Controls.Add(this.btnOperatorDelete);
			this.pnlCmdButtons.Controls.Add(this.btnOK);
			this.pnlCmdButtons.Location = new Point(0, 209);
			this.pnlCmdButtons.Name = "pnlCmdButtons";
			this.pnlCmdButtons.Size = new Size(320, 31);
			this.btnOperatorAdd.Click += new EventHandler(this.btnOperatorAdd_Click);
			this.btnOperatorModify.Click += new EventHandler(this.btnOperatorModify_Click);
			this.btnOperatorDelete.Click += new EventHandler(this.btnOperatorDelete_Click);
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// Setup
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.ClientSize = new Size(320, 240);
			this.ControlBox = false;
			this.Controls.Add(this.tabSetup);
			this.Controls.Add(this.pnlCmdButtons);
			this.FullScreen = true;
			this.Name = "Setup";
			this.Text = "Setup";
			this.tabSetup.ResumeLayout(false);
			this.pnlCmdButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// All general buttons are 96x40. The x positions 8, 112 and 216 step by 104, and the y
		/// positions 8 and 56 step by 48, giving a 3x2 grid.
		/// </summary>
		private static void SetButton(Button b, string name, int x, int y, EventHandler click)
		{
			b.Location = new Point(x, y);
			b.Name = name;
			b.Size = new Size(96, 40);
			b.Click += click;
		}

		static Setup()
		{
			// Die Bedienerliste kommt aus dem Konfigurationsordner des Boards; genau eine leere Zeile
			// bleibt, damit Zeile 0 (der aktive Bediener) immer existiert.
			string config = Path.Combine(Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard.PathConfig, "Operators.xml");
			// Read errors are swallowed, so an unreadable file leaves whatever ReadXml managed to
			// load, possibly nothing.
			try
			{
				if (File.Exists(config))
				{
					Operators.Operator.ReadXml(config);
				}
			}
			catch { }
			// Keeps the first empty row and deletes the next one, then stops. For rows A, "", B,
			// "" the last row goes. The break ends the enumeration right after Delete has changed
			// the row collection.
			bool first = false;
			foreach (dsOperator.OperatorRow row in Operators.Operator.Rows)
			{
				if (isOperatorEmpty(row))
				{
					if (!first)
					{
						first = true;
						continue;
					}
					row.Delete();
					break;
				}
			}
			// The fallback empty row is appended, so row 0 is empty only when the table was empty.
			if (!first)
			{
				Operators.Operator.AddOperatorRow("", "");
			}
			// Marks the loaded state as unchanged, so SaveOperators writes nothing until the user
			// edits something.
			Operators.Operator.AcceptChanges();
		}

		private Setup()
		{
			_cfg = Config.GetInstance;
			InitializeComponent();

			btnLanguage.Text = MainRes.Setup_lbl_Language;
			btnClockSettings.Text = MainRes.Setup_lbl_Clock;
			btnLicenseCode.Text = MainRes.Setup_lbl_License;
			btnServiceMode.Text = MainRes.Setup_lbl_Service;
			btnFirmwareUpdate.Text = MainRes.Setup_lbl_Update;
			btnAbout.Text = MainRes.Setup_lbl_About;
			ckbOperatorQueryPowerOn.Text = MainRes.Setup_lbl_AskForOperator;

			CmdButton.SetCmdButtons(pnlCmdButtons, new Button[] { btnOperatorAdd, btnOperatorModify, btnOperatorDelete, null, btnOK },
				new string[] { MainRes.MB_btnNew, MainRes.MB_btnEdit, MainRes.MB_btnDelete, null, MainRes.MB_btnOK });

			// The page tabs follow General and Operators in the tab order.
			uctlSetupCapoOptions1 = new uctlSetupCapoOptions();
			uctlSetupOilCorrTap1 = new uctlSetupOilCorrTap();
			uctlSetupPrinter1 = new uctlSetupPrinter();
			tabSetup.TabPages.Add(uctlSetupCapoOptions1.TapPage);
			tabSetup.TabPages.Add(uctlSetupOilCorrTap1.TapPage);
			tabSetup.TabPages.Add(uctlSetupPrinter1.TapPage);

			EnableKeyHandler = true;
			KeyPressHdl += new KeyPressEventHandler(c_KeyPress);
			// The handler ignores its arguments; this sets the command-button visibility for the
			// initially selected tab.
			tabSetup_SelectedIndexChanged(null, null);
		}

		/// <summary>
		/// Config and page values are loaded before base.OnLoad raises the Load event.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			uctlSetupCapoOptions1.ReloadValues();
			uctlSetupOilCorrTap1.ReloadValues();
			uctlSetupPrinter1.ReloadValues();
			ckbOperatorQueryPowerOn.Checked = _cfg.AskOperatorPowerOn.Value;
			RefreshOperators();
			base.OnLoad(e);
		}

		/// <summary>
		/// Enter und Escape speichern und schließen wie OK.
		/// </summary>
		private void c_KeyPress(object o, KeyPressEventArgs key)
		{
			if ((key.KeyChar == (char)13) || (key.KeyChar == (char)27))
			{
				btnOK_Click(null, null);
			}
		}

		/// <summary>
		/// Creates the form on first use and hands back the same instance afterwards.
		/// </summary>
		internal static Setup GetInstance()
		{
			if (_this == null)
			{
				lock (mutex)
				{
					_this = new Setup();
				}
			}
			return _this;
		}

		/// <summary>
		/// Zeigt das Setup; true bei OK oder wenn ein Service-Code das Abschalten verlangt (Abort).
		/// </summary>
		internal static bool Show(IDeviceControl dc)
		{
			GetInstance();
			_this._dc = dc;
			// Resetting here keeps a result from an earlier showing from leaking into this one.
			_this.DialogResult = DialogResult.None;
			_this.ShowDialog();

			// Abort returns before the operator reordering and saving below.
			if (_this.DialogResult == DialogResult.Abort)
			{
				_sShutdownInitiated = true;
				return true;
			}
			// Die gewählte Zeile wird der aktive Bediener (Zeile 0)
			if (_this.lbxOperators.SelectedIndex > 0)
			{
				MakeOperatorActive(_this.lbxOperators.SelectedIndex);
			}
			// Operator edits are written whatever the dialog result was, unless it was Abort.
			SaveOperators();
			return _this.DialogResult == DialogResult.OK;
		}

		/// <summary>
		/// Schreibt die Bedienerliste nur, wenn sie geändert wurde.
		/// </summary>
		public static void SaveOperators()
		{
			// GetChanges returns null when no row is added, modified or deleted. AcceptChanges
			// after writing resets that state.
			if (Operators.Operator.GetChanges() != null)
			{
				Operators.Operator.WriteXml(Path.Combine(Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard.PathConfig, "Operators.xml"));
				Operators.Operator.AcceptChanges();
			}
		}

		internal static bool ShutdownInitiated
		{
			get { return _sShutdownInitiated; }
		}

		/// <summary>
		/// Die Seiten schreiben ihre Werte in die Konfiguration, die einmal gespeichert wird.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			// Every page writes into the shared Config first, so _cfg.Save persists all of them in
			// one call.
			_cfg.AskOperatorPowerOn.Value = ckbOperatorQueryPowerOn.Checked;
			uctlSetupCapoOptions1.UpdateConfig();
			uctlSetupOilCorrTap1.UpdateConfig();
			uctlSetupPrinter1.UpdateConfig();
			_cfg.Save();
			DialogResult = DialogResult.OK;
			Close();
		}

		private void tabSetup_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Only the Operators tab shows New, Edit and Delete; OK stays visible on every tab.
			btnOperatorAdd.Visible = btnOperatorModify.Visible = btnOperatorDelete.Visible = tabSetup.SelectedTab == tpgOperators;
		}

		/// <summary>
		/// Nur Abort (Service-Code) schließt das Setup: das ist der Wunsch abzuschalten.
		/// </summary>
		private void btnServiceMode_Click(object sender, EventArgs e)
		{
			// Results other than OK, Cancel and Abort return at once. OK and Cancel leave the
			// setup open.
			switch (new ServiceCode().ShowDialog(true))
			{
				default:
					return;

				case DialogResult.OK:
				case DialogResult.Cancel:
					break;

				case DialogResult.Abort:
					this.DialogResult = DialogResult.Abort;
					this.Close();
					break;
			}
		}

		private void btnLicenseCode_Click(object sender, EventArgs e)
		{
			Peldetix.Library.CE.LicenseManager.LicenseManager lic = new Peldetix.Library.CE.LicenseManager.LicenseManager
								(_cfg, RentTime.GetInstance, new AddLicense());
			lic.ShowDialog();
		}

		private void btnFirmwareUpdate_Click(object sender, EventArgs e)
		{
			FirmwareUpdate.cFirmwareUpdate fu = new FirmwareUpdate.cFirmwareUpdate();
			fu.Run();
		}

		public void btnAbout_Click(object sender, EventArgs e)
		{
			// Argument {2} is the device name only after Show has supplied a device control; {3}
			// is always empty.
			MessageBox1.Show(String.Format(MainRes.Setup_AboutText, _cfg.GetApplicationVersion, _cfg.SerialNumberDash,
				_dc != null ? _cfg.DeviceName : "", ""), MainRes.Setup_AboutTitle);
		}

		private void btnLanguage_Click(object sender, EventArgs e)
		{
			using (LanguageSetup setup = new LanguageSetup(_cfg))
			{
				setup.ShowDialog();
			}
		}

		public void btnClockSettings_Click(object sender, EventArgs e)
		{
			using (ClockSetting2 dlg = new ClockSetting2())
			{
				dlg.ShowDialog();
			}
		}

		#region Operator

		/// <summary>
		/// A row counts as empty when both names are null or empty.
		/// </summary>
		public static bool isOperatorEmpty(dsOperator.OperatorRow Operator)
		{
			return String.IsNullOrEmpty(Operator.FirstName) && String.IsNullOrEmpty(Operator.LastName);
		}

		/// <summary>
		/// Zeile 0 ist der aktive Bediener.
		/// </summary>
		public static dsOperator.OperatorRow OperatorName
		{
			get
			{
				// Throws on an empty table. The static constructor and the delete handler each
				// leave at least one row.
				return (dsOperator.OperatorRow)Operators.Operator.Rows[0];
			}
		}

		public static void FillOperatorsList(ComboBox cbx)
		{
			// Items are appended without clearing the combo box; an empty name shows as a single
			// space.
			for (int i = 0; i < Operators.Operator.Rows.Count; i++)
			{
				dsOperator.OperatorRow row = (dsOperator.OperatorRow)Operators.Operator.Rows[i];
				cbx.Items.Add(String.Format("{0} {1}", row.FirstName, row.LastName));
			}
			if (cbx.Items.Count == 0)
			{
				cbx.Items.Add("");
			}
			cbx.SelectedIndex = 0;
		}

		/// <summary>
		/// List index equals table row index, which the edit, delete and Show code depend on.
		/// </summary>
		private void RefreshOperators()
		{
			lbxOperators.Items.Clear();
			foreach (dsOperator.OperatorRow row in Operators.Operator.Rows)
			{
				lbxOperators.Items.Add(String.Format("{0} {1}", row.FirstName, row.LastName));
			}
			if (lbxOperators.Items.Count > 0)
				lbxOperators.SelectedIndex = 0;
		}

		public static void MakeOperatorActive(int sel)
		{
			Operators = SortOperators(Setup.Operators, sel);
		}

		private void btnOperatorAdd_Click(object sender, EventArgs e)
		{
			using (OperatorEdit edit = new OperatorEdit(MainRes.Setup_Oper_NewOperator, MainRes.MB_btnNew,
														MainRes.Setup_Oper_FirstName, MainRes.Setup_Oper_LastName))
			{
				edit.CenterForm();
				if (edit.ShowDialog() == DialogResult.OK)
				{
					// An entry with both names empty is discarded; new operators go to the end of
					// the table.
					if ((edit.FirstName != "") || (edit.LastName != ""))
					{
						Operators.Operator.AddOperatorRow(edit.FirstName, edit.LastName);
					}
				}
			}
			RefreshOperators();
		}

		private void btnOperatorModify_Click(object sender, EventArgs e)
		{
			int row = lbxOperators.SelectedIndex;
			// No selection, or the empty placeholder row, cannot be edited.
			if (row < 0 || isOperatorEmpty((dsOperator.OperatorRow)Operators.Operator.Rows[row]))
				return;
			using (OperatorEdit edit = new OperatorEdit(MainRes.Setup_Oper_EditOperator, MainRes.MB_btnOK,
														MainRes.Setup_Oper_FirstName, MainRes.Setup_Oper_LastName))
			{
				edit.CenterForm();
				edit.FirstName = Operators.Operator.Rows[row]["FirstName"].ToString();
				edit.LastName = Operators.Operator.Rows[row]["LastName"].ToString();
				if (edit.ShowDialog() == DialogResult.OK)
				{
					Operators.Operator.Rows[row]["FirstName"] = edit.FirstName;
					Operators.Operator.Rows[row]["LastName"] = edit.LastName;
				}
			}
			RefreshOperators();
		}

		/// <summary>
		/// Die Löschung wird sofort gespeichert, das übernimmt sie und entfernt die Zeile aus der Tabelle,
		/// so passen die Listenindizes weiter. Die Liste wird nie leer: nach dem letzten Löschen kommt eine
		/// leere Zeile dazu.
		/// </summary>
		private void btnOperatorDelete_Click(object sender, EventArgs e)
		{
			int sel = lbxOperators.SelectedIndex;
			// With no selection, sel is -1, Rows[-1] throws, and the catch simply leads on to the
			// refresh.
			try
			{
				Operators.Operator.Rows[sel].Delete();
				SaveOperators();
			}
			catch (Exception) { }
			if (Operators.Operator.Rows.Count == 0)
			{
				Operators.Operator.AddOperatorRow("", "");
			}
			RefreshOperators();
		}

		/// <summary>
		/// Neue Tabelle mit Zeile sel vorne, die anderen in alter Reihenfolge; sel 0 oder außerhalb
		/// lässt die Tabelle unverändert.
		/// </summary>
		static private dsOperator SortOperators(dsOperator tab, int sel)
		{
			// For rows A, B, C and sel 2 the result is C, A, B. For sel 0, or sel past the end,
			// the same table is returned.
			if ((sel == 0) || (sel >= tab.Operator.Rows.Count))
			{
				return tab;
			}
			// Rows in the new table are all in the Added state, so the following SaveOperators
			// call writes them.
			dsOperator configtab = new dsOperator();
			dsOperator.OperatorRow rx = tab.Operator.Rows[sel] as dsOperator.OperatorRow;
			configtab.Operator.AddOperatorRow(rx.FirstName, rx.LastName);
			for (int i = 0; i < tab.Operator.Rows.Count; i++)
			{
				if (sel == i)
				{
					continue;
				}
				rx = tab.Operator.Rows[i] as dsOperator.OperatorRow;
				configtab.Operator.AddOperatorRow(rx.FirstName, rx.LastName);
			}
			return configtab;
		}

		#endregion
	}
}
