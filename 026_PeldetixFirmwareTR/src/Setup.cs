/*
 * Shows a full-screen tabbed settings dialog as one shared instance and keeps a static operator
 * list that is loaded from Operators.xml in the board's config folder. The static constructor
 * loads and normalises that list. Show builds or reuses the form through GetInstance, picks a tab,
 * binds the grid to the list and runs the form modally. Control handlers write changes into the
 * Config singleton, which btnOK_Click saves, while operator edits only set a change flag. After
 * the dialog closes, Show moves the chosen operator to row 0 and writes the list if it was
 * flagged, unless an Abort result set the shutdown flag instead.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Peldetix.DataAdapter;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.TR.DataAdapters;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Settings;
using Peldetix.Library.TR;

namespace Peldetix.Firmware.TR;
// 017 bringt den Namensraum Peldetix.Control; hier ist System.Windows.Forms.Control gemeint
using Control = System.Windows.Forms.Control;

/// <summary>
/// Form with one shared instance. The constructor is private, so callers reach it through
/// GetInstance or Show, and the operator list and its helpers are static so other code can use them
/// without opening the dialog.
/// </summary>
internal class Setup : ExtendedForm
{
	/// <summary>
	/// Show casts a value other than None straight to tabSetup.SelectedIndex. The numbers are
	/// therefore tab positions in the order the tabs are added in InitializeComponent.
	/// </summary>
	internal enum ShowMode
	{
		None = -1,
		ChannelCaptions = 0,
		Mode = 1,
		Range = 2,
		TemperatureCorrection = 3
	}

	/// <summary>
	/// Config singleton that every handler writes into. It is persisted only where _cfg.Save() is
	/// called.
	/// </summary>
	private Config _cfg;

	/// <summary>
	/// True while InitializeForm fills the controls, so chkMouseCursor_CheckStateChanged does not
	/// act on values being loaded.
	/// </summary>
	private bool _Initialize;

	private IDeviceControl _dc;

	/// <summary>
	/// Set when the dialog returns Abort and read through ShutdownInitiated. Nothing in this class
	/// resets it.
	/// </summary>
	private static bool _sShutdownInitiated;

	/// <summary>
	/// Tab index reused by Show(dc, ShowMode.None) and updated on every tab change, so the dialog
	/// reopens on the tab last viewed.
	/// </summary>
	private static int _sLastActiveTab;

	/// <summary>
	/// Set to false in the static constructor. RefreshControls uses it to show or hide the color
	/// editing buttons and labels.
	/// </summary>
	private static bool _sServiceModeUnlocked;

	/// <summary>
	/// Shared operator table. Row 0 is the active operator, and MakeOperatorActive can replace the
	/// whole dataset.
	/// </summary>
	public static dsOperator Operators;

	/// <summary>
	/// Set by add, modify and delete. SaveOperators writes the XML only while it is true.
	/// </summary>
	private static bool bOperatorChanged;

	private static Setup _this;

	/// <summary>
	/// Lock object for the first creation of the shared instance in GetInstance.
	/// </summary>
	private static object mutex;

	private Button btnBackground;

	private Label lblBackground;

	private Label lblHeader;

	private Button btnHeader;

	private Button btnHeaderText;

	private Label lblPanels;

	private Button btnPanel;

	private Label lblDefaultB;

	private Label lblDefaultA;

	private PictureBox pBxOutdoorColors;

	private PictureBox pBxIndoorColors;

	private Resco.Controls.CommonControls.TabControl tabSetup;

	private Resco.Controls.CommonControls.TabPage tpgGeneral1;

	private Resco.Controls.CommonControls.TabPage tpgOperators;

	private Resco.Controls.CommonControls.TabPage tpgData;

	private Resco.Controls.CommonControls.TabPage tpgColors;

	private Resco.Controls.CommonControls.TabPage tpgGeneral;

	private Resco.Controls.OutlookControls.ImageButton btnAbout;

	private Resco.Controls.OutlookControls.ImageButton btnFirmwareUpdate;

	private Resco.Controls.OutlookControls.ImageButton btnLanguage;

	private Label lblService;

	private Label lblLanguage;

	private Label lblUpdate;

	private Label lblclock;

	private Label lblAbout;

	private Label lblLicense;

	private Resco.Controls.OutlookControls.ImageButton btnLicenseCode;

	private Label lblCursor;

	private Resco.Controls.OutlookControls.ImageButton btnCursor;

	private Resco.Controls.OutlookControls.ImageButton btnServiceMode;

	private Resco.Controls.OutlookControls.ImageButton btnClockSettings;

	private BindingSource operatorsRowBindingSource;

	private Resco.Controls.CommonControls.TabPage tpgPrinter;

	private Label lblSetup2;

	private Resco.Controls.OutlookControls.ImageButton btnPrinterUSB;

	private CheckBox chkAutoPrintResults;

	private Label lblMaxRationDev;

	private Label lblPrinterUSB;

	private Label lblPrinterThermal;

	private Panel pnlSerialPrinter;

	private Panel pnlUsbPrinter;

	private Button btnOK;

	private Peldetix.Controls.ArrowCombo cBStandard;

	private Label lblStandard;

	private Label lblSetup1;

	private Resco.Controls.OutlookControls.ImageButton btnPrinterThermo;

	private Label lblPercent;

	private Peldetix.Library.CE.Controls.TextBox2 txtMaxRatioDev;

	private Panel panel1;

	private Panel pnlCmdButtons;

	private BindingSource itemArrayBindingSource;

	private BindingSource itemArrayBindingSource1;

	private System.ComponentModel.IContainer components;

	private BindingSource operatorDataTableBindingSource;

	private Resco.Controls.SmartGrid.SmartGrid sgOperators;

	private Button btnOperatorAdd;

	private Button btnOperatorModify;

	private Button btnOpeatorDelete;

	private Resco.Controls.SmartGrid.Column cName;

	private Resco.Controls.SmartGrid.Column cSurName1;

	private CheckBox ckbOperatorQueryPowerOn;

	/// <summary>
	/// Walks the control tree depth first and makes every image button visible. InitializeComponent
	/// creates them hidden.
	/// </summary>
	private void ShowIB(System.Windows.Forms.Control.ControlCollection cc)
	{
		foreach (Control item in cc)
		{
			if (item is Resco.Controls.OutlookControls.ImageButton imageButton)
			{
				imageButton.Visible = true;
			}
			if (item.Controls != null && item.Controls.Count > 0)
			{
				ShowIB(item.Controls);
			}
		}
	}

	private void SetLblText()
	{
		lblBackground.Text = Res.MainRes.Setup_lbl_ColorBack;
		lblHeader.Text = Res.MainRes.Setup_lbl_ColorFore;
		lblPanels.Text = Res.MainRes.Setup_lbl_ColorPanel;
		lblDefaultB.Text = Res.MainRes.Setup_lbl_ColorDefaultB;
		lblDefaultA.Text = Res.MainRes.Setup_lbl_ColorDefaultA;
		lblService.Text = Res.MainRes.Setup_lbl_Service;
		lblLanguage.Text = Res.MainRes.Setup_lbl_Language;
		lblUpdate.Text = Res.MainRes.Setup_lbl_Update;
		lblclock.Text = Res.MainRes.Setup_lbl_Clock;
		lblAbout.Text = Res.MainRes.Setup_lbl_About;
		lblLicense.Text = Res.MainRes.Setup_lbl_License;
		lblCursor.Text = Res.MainRes.Setup_lbl_Cursor;
		chkAutoPrintResults.Text = Res.MainRes.Setup_lbl_AutoPrintResults;
		lblSetup2.Text = Res.MainRes.Setup_lbl_Setup;
		lblMaxRationDev.Text = Res.MainRes.Setup_lbl_MaxRationDev;
		lblPrinterUSB.Text = Res.MainRes.Setup_lbl_PrinterUSB;
		lblPrinterThermal.Text = Res.MainRes.Setup_lbl_PrinterThermal;
		lblStandard.Text = Res.MainRes.Setup_lbl_Standard;
		lblSetup1.Text = Res.MainRes.Setup_lbl_Setup;
		// ShowIB runs after the texts are set. The background label and button are then hidden
		// again, and RefreshControls later sets their visibility from the service flag.
		ShowIB(base.Controls);
		lblBackground.Visible = (btnBackground.Visible = false);
	}

	static Setup()
	{
		// Loads the saved operators and ignores any read failure, so a missing or broken file
		// leaves an empty table.
		_sServiceModeUnlocked = false;
		Operators = new dsOperator();
		mutex = new object();
		string filename = Path.Combine(ActualBoard.GetBoard.PathConfig, "Operators.xml");
		try
		{
			Operators.Operator.ReadXml(filename);
		}
		catch
		{
		}
		// Keeps the first empty row. It deletes the next empty row it finds and stops, so [A,
		// empty, B, empty, empty] loses only the fourth row. If no empty row exists, one empty row
		// is appended.
		bool empty = false;
		foreach (dsOperator.OperatorRow row in Operators.Operator.Rows)
		{
			if (isOperatorEmpty(row))
			{
				if (!empty)
				{
					empty = true;
					continue;
				}
				row.Delete();
				break;
			}
		}
		if (!empty)
		{
			Operators.Operator.AddOperatorRow("", "");
		}
		// Marks the loaded state as unchanged, so the normalisation alone is not treated as an
		// edit.
		Operators.Operator.AcceptChanges();
	}

	private Setup()
	{
		_cfg = Config.GetInstance;
		InitializeComponent();
		ckbOperatorQueryPowerOn.Text = Res.MainRes.Setup_lbl_AskForOperator;
		cName.HeaderText = Res.MainRes.Setup_Oper_FirstName;
		cSurName1.HeaderText = Res.MainRes.Setup_Oper_LastName;
		SetLblText();
		Peldetix.Library.CE.Controls.CmdButton.SetCmdButtons(pnlCmdButtons, new Button[5] { btnOperatorAdd, btnOperatorModify, btnOpeatorDelete, null, btnOK }, new string[5] { Res.MainRes.MB_btnNew, Res.MainRes.MB_btnEdit, Res.MainRes.MB_btnDelete, null, Res.MainRes.MB_btnOK });
		InitializeForm();
		sgOperators.DoubleClick += sgOperators_DoubleClick;
		sgOperators.SelectionChanged += sgOperators_SelectionChanged;
		cBStandard.BackColor = tpgData.BackColor;
		ckbOperatorQueryPowerOn.Checked = _cfg.AskOperatorPowerOn.Value;
		base.EnableKeyHandler = true;
		base.KeyPressHdl += c_KeyPress;
		// The operator buttons start hidden. tabSetup_SelectedIndexChanged shows them only while
		// the operators tab is selected.
		btnOperatorAdd.Visible = (btnOperatorModify.Visible = (btnOpeatorDelete.Visible = false));
	}

	private void c_KeyPress(object o, KeyPressEventArgs key)
	{
		// Both Enter and Escape run the OK path, so either key saves the settings and closes the
		// dialog.
		if (key.KeyChar == '\r' || key.KeyChar == '\u001b')
		{
			btnOK_Click(null, null);
		}
	}

	private void sgOperators_SelectionChanged(object sender, EventArgs e)
	{
		// Disables modify and delete when no row is active or when the active row is an empty
		// placeholder. Both first and last name must be empty for a row to count as a placeholder.
		if (sgOperators.ActiveRowIndex < 0 || isOperatorEmpty((dsOperator.OperatorRow)((DataRowView)sgOperators.Rows[sgOperators.ActiveRowIndex].Data).Row))
		{
			btnOperatorModify.Enabled = (btnOpeatorDelete.Enabled = false);
		}
		else
		{
			btnOperatorModify.Enabled = (btnOpeatorDelete.Enabled = true);
		}
	}

	private void sgOperators_DoubleClick(object sender, EventArgs e)
	{
		// A double-click on the grid acts as OK. Show then makes the clicked row the active
		// operator.
		btnOK_Click(null, null);
	}

	internal void SetDeviceControlReference(IDeviceControl dc)
	{
		_dc = dc;
	}

	/// <summary>
	/// The null check runs outside the lock. The form is built once and kept, and later calls
	/// return the same object with its controls and state.
	/// </summary>
	internal static Setup GetInstance()
	{
		if (_this == null)
		{
			lock (mutex)
			{
				Cursor.Current = Cursors.WaitCursor;
				_this = new Setup();
				Cursor.Current = Cursors.Default;
			}
		}
		return _this;
	}

	internal static bool Show(IDeviceControl dc)
	{
		return Show(dc, ShowMode.None);
	}

	/// <summary>
	/// Ensures the instance exists, then selects the tab. A ShowMode value is used as the index;
	/// otherwise the remembered tab is used, with -1 mapped to 0.
	/// </summary>
	internal static bool Show(IDeviceControl dc, ShowMode showMode)
	{
		GetInstance();
		Cursor.Current = Cursors.WaitCursor;
		_this.SetDeviceControlReference(dc);
		if (showMode != ShowMode.None)
		{
			_this.tabSetup.SelectedIndex = (int)showMode;
		}
		else
		{
			if (_sLastActiveTab == -1)
			{
				_sLastActiveTab = 0;
			}
			_this.tabSetup.SelectedIndex = _sLastActiveTab;
		}
		// Clears the previous result, re-enables the buttons and rebinds the grid to the current
		// Operators table. MakeOperatorActive may have replaced that table since the last call,
		// and row 0 is selected first.
		_this.DialogResult = DialogResult.None;
		_this.DisableControls(_Enable: true);
		_this.sgOperators.DataSource = Operators.Operator;
		_this.sgOperators.ActiveRowIndex = 0;
		_this.ShowDialog();
		// An Abort result returns true at once, without reordering or saving operators.
		if (_this.DialogResult == DialogResult.Abort)
		{
			_sShutdownInitiated = true;
			return true;
		}
		// Any row other than 0 is moved to the top. The reorder does not set bOperatorChanged, so
		// it is written to the file only when an edit in the same session set the flag.
		if (_this.sgOperators.ActiveRowIndex > 0)
		{
			MakeOperatorActive(_this.sgOperators.ActiveRowIndex);
		}
		SaveOperators();
		return _this.DialogResult == DialogResult.OK;
	}

	/// <summary>
	/// Writes the table to Operators.xml in the board config path only when flagged. It then clears
	/// the flag and accepts the changes.
	/// </summary>
	public static void SaveOperators()
	{
		if (bOperatorChanged)
		{
			Operators.Operator.WriteXml(Path.Combine(ActualBoard.GetBoard.PathConfig, "Operators.xml"));
			bOperatorChanged = false;
			Operators.Operator.AcceptChanges();
		}
	}

	internal static bool ShutdownInitiated => _sShutdownInitiated;

	/// <summary>
	/// Attached in InitializeForm after the initial text is set, so only later edits are copied
	/// into the config. Float validation is set on the box just before that.
	/// </summary>
	private void txtMaxRatioDev_TextChangedSIP(object sender, EventArgs e)
	{
		_cfg.MaxRatioDev.Value = Convert.ToSingle(txtMaxRatioDev.Text);
	}

	/// <summary>
	/// Copies the checkbox, combo and cursor states into config. The deviation text goes to the
	/// measurement profile only when it parses and differs, and a parse failure keeps the old
	/// profile value. The method returns true in every case.
	/// </summary>
	private bool Validate()
	{
		_cfg.AutoPrintResults.Value = chkAutoPrintResults.Checked;
		_cfg.Standard = (Peldetix.DataAdapter.DataAdapter.Standards)cBStandard.SelectedItem;
		_cfg.CursorVisible.Value = btnCursor.Checked;
		_cfg.AskOperatorPowerOn.Value = ckbOperatorQueryPowerOn.Checked;
		try
		{
			float newValue = Convert.ToSingle(txtMaxRatioDev.Text);
			if (DataAdapterMeasurement.GetInstance.Profil.MaxRatioDev != newValue)
			{
				DataAdapterMeasurement.GetInstance.Profil.MaxRatioDev = newValue;
			}
		}
		catch
		{
		}
		return true;
	}

	/// <summary>
	/// Saves config to storage before closing with OK. Show then handles the operator reorder and
	/// the operator save.
	/// </summary>
	private void btnOK_Click(object sender, EventArgs e)
	{
		if (Validate())
		{
			_cfg.Save();
			base.DialogResult = DialogResult.OK;
			Close();
		}
	}

	/// <summary>
	/// Resets and saves config, refreshes controls and colors, and reapplies display rotation from
	/// the reset value before closing with OK.
	/// </summary>
	private void btnLoadDefaults_Click(object sender, EventArgs e)
	{
		_cfg.ResetValues();
		_cfg.Save();
		RefreshControls();
		RefreshPanelColors();
		WinCE.SetDisplayRotation(_cfg.RotateDisplay.Value ? WinCE.DisplayOrientation.Rotate270 : WinCE.DisplayOrientation.Rotate0);
		base.DialogResult = DialogResult.OK;
		Close();
	}

	private void tabSetup_SelectedIndexChanged(object sender, EventArgs e)
	{
		// Operator command buttons are visible only on the operators tab. The form back color
		// follows the tab so the area around the tabs matches.
		btnOperatorAdd.Visible = (btnOperatorModify.Visible = (btnOpeatorDelete.Visible = tabSetup.SelectedTab == tpgOperators));
		_sLastActiveTab = tabSetup.SelectedIndex;
		BackColor = tabSetup.SelectedTab.BackColor;
	}

	/// <summary>
	/// Wired to the button's Click. It applies the cursor visibility immediately and stores it,
	/// except during InitializeForm.
	/// </summary>
	private void chkMouseCursor_CheckStateChanged(object sender, EventArgs e)
	{
		if (!_Initialize)
		{
			WinCE.ShowCursor(btnCursor.Checked);
			_cfg.CursorVisible.Value = btnCursor.Checked;
		}
	}

	private void btnServiceMode_Click(object sender, EventArgs e)
	{
		// Only an Abort from the service code dialog closes Setup, passing Abort on so Show sets
		// the shutdown flag.
		switch (new ServiceCode().ShowDialog(true))
		{
		case DialogResult.Abort:
			base.DialogResult = DialogResult.Abort;
			Close();
			break;
		}
	}

	private void btnLicenseCode_Click(object sender, EventArgs e)
	{
		new Peldetix.Library.CE.LicenseManager.LicenseManager(_cfg, LicenseManager.RentTime.GetInstance, new LicenseManager.AddLicense()).ShowDialog();
		WinCE.Suspend();
	}

	private void btnFirmwareUpdate_Click(object sender, EventArgs e)
	{
		new FirmwareUpdate.cFirmwareUpdate().Run();
	}

	private void btnAbout_Click(object sender, EventArgs e)
	{
		// Builds the option tags from the main device info, so options 250V and OVP give "Opt:
		// 250V OVP ". The serial number and device name come from _dc.
		string Version = _cfg.GetApplicationVersion.ToString();
		System.Text.StringBuilder str = new System.Text.StringBuilder();
		if (Main.GetInstance().DC.Device.Mk3Info.Opt250V)
		{
			str.Append("250V ");
		}
		if (Main.GetInstance().DC.Device.Mk3Info.OptOVP)
		{
			str.Append("OVP ");
		}
		if (Main.GetInstance().DC.Device.Mk3Info.OptICL)
		{
			str.Append("ICL ");
		}
		if (Main.GetInstance().DC.Device.Mk3Info.OptSafety)
		{
			str.Append("ESC ");
		}
		if (Main.GetInstance().DC.Device.Mk3Info.Opt1VTrafo)
		{
			str.Append("T1V ");
		}
		if (str.Length < 0)
		{
			str.Length = 0;
		}
		str.Insert(0, "Opt: ");
		string OutputText = string.Format(Res.MainRes.Setup_AboutText, Version, _dc.Device.Equip.strSN, _dc.Device.Equip.DeviceName, str.ToString());
		MessageBox1.Show(OutputText, Res.MainRes.Setup_AboutTitle);
	}

	private void btnLanguage_Click(object sender, EventArgs e)
	{
		// Saves config when the language dialog returns OK. It then suspends and reboots with a
		// delay of 3000 only if the user answers Yes.
		LanguageSetup dlg = new LanguageSetup(_cfg);
		if (dlg.ShowDialog() == DialogResult.OK)
		{
			_cfg.Save();
			if (MessageBox1.Show(Res.MainRes.Setup_LanguageChangeReset, "", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
			{
				WinCE.Suspend();
				RebootForm.Reboot(3000);
			}
		}
	}

	/// <summary>
	/// Each color handler seeds the picker with the button's current color. On OK it updates the
	/// button and config without saving, and btnOK_Click later saves it.
	/// </summary>
	private void btnBackground_Click(object sender, EventArgs e)
	{
		Peldetix.Library.CE.Forms.ColorDialog colorDialog = new Peldetix.Library.CE.Forms.ColorDialog();
		colorDialog.SelectedColor = btnBackground.BackColor;
		if (colorDialog.ShowDialog() == DialogResult.OK)
		{
			btnBackground.BackColor = colorDialog.SelectedColor;
			_cfg.ColorBackground.Value = colorDialog.SelectedColor;
		}
	}

	private void btnPanels_Click(object sender, EventArgs e)
	{
		Peldetix.Library.CE.Forms.ColorDialog colorDialog = new Peldetix.Library.CE.Forms.ColorDialog();
		colorDialog.SelectedColor = btnPanel.BackColor;
		if (colorDialog.ShowDialog() == DialogResult.OK)
		{
			btnPanel.BackColor = colorDialog.SelectedColor;
			_cfg.ColorPanel.Value = colorDialog.SelectedColor;
			// When the background button is hidden, the picked panel color is also used as the
			// background color.
			if (!btnBackground.Visible)
			{
				_cfg.ColorBackground.Value = colorDialog.SelectedColor;
			}
		}
	}

	private void btnHeader_Click(object sender, EventArgs e)
	{
		Peldetix.Library.CE.Forms.ColorDialog colorDialog = new Peldetix.Library.CE.Forms.ColorDialog();
		colorDialog.SelectedColor = btnHeader.BackColor;
		if (colorDialog.ShowDialog() == DialogResult.OK)
		{
			btnHeader.BackColor = colorDialog.SelectedColor;
			_cfg.ColorHeader.Value = colorDialog.SelectedColor;
		}
	}

	private void btnHeaderText_Click(object sender, EventArgs e)
	{
		Peldetix.Library.CE.Forms.ColorDialog colorDialog = new Peldetix.Library.CE.Forms.ColorDialog();
		colorDialog.SelectedColor = btnHeaderText.BackColor;
		if (colorDialog.ShowDialog() == DialogResult.OK)
		{
			btnHeaderText.BackColor = colorDialog.SelectedColor;
			_cfg.ColorHeaderText.Value = colorDialog.SelectedColor;
		}
	}

	/// <summary>
	/// The standards are added before RefreshControls so that SelectedItem can match the configured
	/// value. _Initialize brackets the loading so the cursor handler stays inactive.
	/// </summary>
	private void InitializeForm()
	{
		WrapControl(tabSetup);
		_dc = _cfg.DeviceControl;
		_Initialize = true;
		cBStandard.Items.Add(Peldetix.DataAdapter.DataAdapter.Standards.IEC);
		cBStandard.Items.Add(Peldetix.DataAdapter.DataAdapter.Standards.ANSI);
		cBStandard.Items.Add(Peldetix.DataAdapter.DataAdapter.Standards.Australian);
		RefreshControls();
		RefreshPanelColors();
		txtMaxRatioDev.Validation = Peldetix.Library.CE.Controls.SipEnums.eValidation.Float;
		txtMaxRatioDev.TextChangedSIP += txtMaxRatioDev_TextChangedSIP;
		_Initialize = false;
	}

	/// <summary>
	/// Loads control values from config and the measurement profile. The color editing buttons and
	/// labels are visible only when _sServiceModeUnlocked is set.
	/// </summary>
	internal void RefreshControls()
	{
		btnCursor.Checked = _cfg.CursorVisible.Value;
		txtMaxRatioDev.Text = DataAdapterMeasurement.GetInstance.Profil.MaxRatioDev.ToString();
		cBStandard.SelectedItem = _cfg.Standard;
		chkAutoPrintResults.Checked = _cfg.AutoPrintResults.Value;
		lblPanels.Visible = (lblBackground.Visible = (lblHeader.Visible = (btnPanel.Visible = (btnBackground.Visible = (btnHeaderText.Visible = (btnHeader.Visible = _sServiceModeUnlocked))))));
	}

	private void RefreshPanelColors()
	{
		// The standard combo takes the configured background color.
		cBStandard.BackColor = (btnBackground.BackColor = _cfg.ColorBackground.Value);
		btnPanel.BackColor = _cfg.ColorPanel.Value;
		btnHeader.BackColor = _cfg.ColorHeader.Value;
		btnHeaderText.BackColor = _cfg.ColorHeaderText.Value;
	}

	/// <summary>
	/// Out-of-range values are clamped to the nearer bound, and an exception routes them to the
	/// shared error path. With min 0 and max 10, "12" becomes "10"; the method shows the message,
	/// switches to the page's tab, selects the text and returns false. Empty text becomes "0".
	/// </summary>
	private bool ValidateTextBoxRange(ShowMode page, TextBox textBox, string expectedValue, float MinVal, float MaxVal)
	{
		try
		{
			float value = (float)Convert.ToDouble(textBox.Text);
			if (value < MinVal || value > MaxVal)
			{
				if (value > MaxVal)
				{
					textBox.Text = MaxVal.ToString();
				}
				else
				{
					textBox.Text = MinVal.ToString();
				}
				throw new UserException("");
			}
		}
		catch
		{
			if (string.IsNullOrEmpty(textBox.Text))
			{
				textBox.Text = "0";
			}
			MessageBox1.Show(Res.MainRes.Setup_ValidateTextBoxError, Res.MainRes.Setup_ValidateTextBoxErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			tabSetup.SelectedIndex = (int)page;
			textBox.Focus();
			textBox.SelectAll();
			return false;
		}
		return true;
	}

	/// <summary>
	/// Any text that differs from expectedValue is reported, replaced by expectedValue and selected
	/// on the given page's tab. The method then returns false.
	/// </summary>
	private bool ValidateTextBox(ShowMode page, TextBox textBox, string expectedValue)
	{
		if (textBox.Text != expectedValue)
		{
			MessageBox1.Show(Res.MainRes.Setup_ValidateTextBoxError, Res.MainRes.Setup_ValidateTextBoxErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			tabSetup.SelectedIndex = (int)page;
			textBox.Text = expectedValue;
			textBox.Focus();
			textBox.SelectAll();
			return false;
		}
		return true;
	}

	/// <summary>
	/// Applies a fixed palette and saves it at once. Setting DialogResult on the modal form ends
	/// ShowDialog with OK.
	/// </summary>
	private void pBxOutdoorColors_Click(object sender, EventArgs e)
	{
		_cfg.ColorBackground.Value = Color.White;
		_cfg.ColorHeader.Value = Color.Black;
		_cfg.ColorHeaderText.Value = Color.White;
		_cfg.ColorPanel.Value = Color.White;
		RefreshPanelColors();
		_cfg.Save();
		base.DialogResult = DialogResult.OK;
	}

	private void pBxIndoorColors_Click(object sender, EventArgs e)
	{
		_cfg.ColorBackground.Value = Color.Yellow;
		_cfg.ColorHeader.Value = Color.Blue;
		_cfg.ColorHeaderText.Value = Color.White;
		_cfg.ColorPanel.Value = Color.Yellow;
		RefreshPanelColors();
		_cfg.Save();
		base.DialogResult = DialogResult.OK;
	}

	private void Setup_Load(object sender, EventArgs e)
	{
		// Reads the instance only for the side effect of its getter and discards the value.
		_ = DataAdapterDevice.GetInstance;
	}

	/// <summary>
	/// Sets the Enabled state of the listed image buttons to the argument. Show passes true.
	/// </summary>
	internal void DisableControls(bool _Enable)
	{
		btnLicenseCode.Enabled = _Enable;
		btnFirmwareUpdate.Enabled = _Enable;
		btnLanguage.Enabled = _Enable;
		btnAbout.Enabled = _Enable;
		btnPrinterUSB.Enabled = _Enable;
		btnPrinterThermo.Enabled = _Enable;
		btnClockSettings.Enabled = _Enable;
		btnServiceMode.Enabled = _Enable;
		btnCursor.Enabled = _Enable;
	}

	private void btnPrinter_Click(object sender, EventArgs e)
	{
		new SetupUSBPrinter(Drivers.Prt.PrinterUSB.GetInstance, _cfg).ShowDialog();
		WinCE.Suspend();
	}

	private void btnPrinterThermo_Click(object sender, EventArgs e)
	{
		new SetupGebePrinter(Drivers.Prt.Printer.GetInstance, _cfg).ShowDialog();
	}

	private void btnClockSettings_Click(object sender, EventArgs e)
	{
		ClockSetting2 clockSetting = new ClockSetting2();
		switch (clockSetting.ShowDialog())
		{
		case DialogResult.OK:
			LicenseManager.RentTime.GetInstance.UpdateRealTimeClock();
			break;
		case DialogResult.Abort:
			MessageBox1.Show(Res.MainRes.Setup_ClockSettingError, Res.MainRes.Setup_ClockSettingErrorTitle);
			break;
		}
	}

	/// <summary>
	/// True only when both names are null or empty. A row with just a last name counts as filled.
	/// </summary>
	public static bool isOperatorEmpty(dsOperator.OperatorRow Operator)
	{
		if (string.IsNullOrEmpty(Operator.FirstName))
		{
			return string.IsNullOrEmpty(Operator.LastName);
		}
		return false;
	}

	/// <summary>
	/// The active operator, which is row 0 of the current table.
	/// </summary>
	public static dsOperator.OperatorRow OperatorName => (dsOperator.OperatorRow)Operators.Operator.Rows[0];

	/// <summary>
	/// One "First Last" string per row in table order, so an empty placeholder row gives a single
	/// space.
	/// </summary>
	public static string[] OperatorsList
	{
		get
		{
			string[] list = new string[Operators.Operator.Rows.Count];
			for (int i = 0; i < Operators.Operator.Rows.Count; i++)
			{
				dsOperator.OperatorRow row = (dsOperator.OperatorRow)Operators.Operator.Rows[i];
				list[i] = $"{row.FirstName} {row.LastName}";
			}
			return list;
		}
	}

	/// <summary>
	/// Appends to the combo without clearing it. An empty table adds one empty item, so selecting
	/// index 0 always has an item.
	/// </summary>
	public static void FillOperatorsList(ComboBox cbx)
	{
		for (int i = 0; i < Operators.Operator.Rows.Count; i++)
		{
			dsOperator.OperatorRow row = (dsOperator.OperatorRow)Operators.Operator.Rows[i];
			cbx.Items.Add($"{row.FirstName} {row.LastName}");
		}
		if (cbx.Items.Count == 0)
		{
			cbx.Items.Add("");
		}
		cbx.SelectedIndex = 0;
	}

	private void btnOperatorModify_Click(object sender, EventArgs e)
	{
		using OperatorEdit operatorEdit = new OperatorEdit(Res.MainRes.Setup_Oper_EditOperator, Res.MainRes.MB_btnOK, Res.MainRes.Setup_Oper_FirstName, Res.MainRes.Setup_Oper_LastName);
		operatorEdit.CenterForm();
		// The grid row index is used directly as the table row index. The edit only sets the
		// change flag, and Show saves it later.
		int rowIndex = sgOperators.SelectedCell.RowIndex;
		operatorEdit.FirstName = Operators.Operator.Rows[rowIndex]["FirstName"].ToString();
		operatorEdit.LastName = Operators.Operator.Rows[rowIndex]["LastName"].ToString();
		if (operatorEdit.ShowDialog() == DialogResult.OK)
		{
			Operators.Operator.Rows[rowIndex]["FirstName"] = operatorEdit.FirstName;
			Operators.Operator.Rows[rowIndex]["LastName"] = operatorEdit.LastName;
			bOperatorChanged = true;
		}
	}

	/// <summary>
	/// Replaces the shared dataset with a reordered copy that has the chosen row first.
	/// </summary>
	public static void MakeOperatorActive(int sel)
	{
		Operators = SortOperators(Operators, sel);
	}

	private void btnOperatorAdd_Click(object sender, EventArgs e)
	{
		using OperatorEdit operatorEdit = new OperatorEdit(Res.MainRes.Setup_Oper_NewOperator, Res.MainRes.MB_btnNew, Res.MainRes.Setup_Oper_FirstName, Res.MainRes.Setup_Oper_LastName);
		operatorEdit.CenterForm();
		// A dialog result of OK with both names empty adds nothing. A new row is appended and made
		// the active grid row.
		if (operatorEdit.ShowDialog() == DialogResult.OK && (operatorEdit.FirstName != "" || operatorEdit.LastName != ""))
		{
			Operators.Operator.AddOperatorRow(operatorEdit.FirstName, operatorEdit.LastName);
			sgOperators.ActiveRowIndex = Operators.Operator.Rows.Count - 1;
			bOperatorChanged = true;
		}
	}

	private void btnOpeatorDelete_Click(object sender, EventArgs e)
	{
		// Exceptions from the removal, such as an index of -1, are ignored. If the table becomes
		// empty, a placeholder row is added, and the active index is clamped to the last row.
		int row = sgOperators.ActiveRowIndex;
		try
		{
			// Removes the row from the table, so table indices keep matching grid indices.
			Operators.Operator.Rows.RemoveAt(row);
			bOperatorChanged = true;
		}
		catch
		{
		}
		if (Operators.Operator.Rows.Count == 0)
		{
			Operators.Operator.AddOperatorRow("", "");
			bOperatorChanged = true;
		}
		if (sgOperators.ActiveRowIndex >= Operators.Operator.Rows.Count)
		{
			sgOperators.ActiveRowIndex = Operators.Operator.Rows.Count - 1;
		}
	}

	/// <summary>
	/// Index 0 or an index past the end returns the same dataset. Otherwise [A, B, C] with sel 2
	/// becomes a new dataset [C, A, B]. An exception during copying returns the rows copied so far.
	/// </summary>
	private static dsOperator SortOperators(dsOperator tab, int sel)
	{
		if (sel == 0 || sel >= tab.Operator.Rows.Count)
		{
			return tab;
		}
		dsOperator ret = new dsOperator();
		try
		{
			dsOperator.OperatorRow g = tab.Operator.Rows[sel] as dsOperator.OperatorRow;
			ret.Operator.AddOperatorRow(g.FirstName, g.LastName);
			for (int i = 0; i < tab.Operator.Rows.Count; i++)
			{
				if (sel != i)
				{
					g = tab.Operator.Rows[i] as dsOperator.OperatorRow;
					ret.Operator.AddOperatorRow(g.FirstName, g.LastName);
				}
			}
		}
		catch
		{
		}
		return ret;
	}

	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds the layout and wires the handlers. Tabs are added in the order General, Operators,
	/// Data, Printer, Colors, which fixes the indexes used by Show and _sLastActiveTab.
	/// </summary>
	private void InitializeComponent()
	{
		components = new System.ComponentModel.Container();
		Peldetix.Library.CE.Resources.ComponentResourceManager resources = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(Peldetix.Firmware.TR.Setup));
		pBxIndoorColors = new System.Windows.Forms.PictureBox();
		pBxOutdoorColors = new System.Windows.Forms.PictureBox();
		lblDefaultB = new System.Windows.Forms.Label();
		lblDefaultA = new System.Windows.Forms.Label();
		lblPanels = new System.Windows.Forms.Label();
		btnPanel = new System.Windows.Forms.Button();
		btnHeaderText = new System.Windows.Forms.Button();
		lblHeader = new System.Windows.Forms.Label();
		btnHeader = new System.Windows.Forms.Button();
		lblBackground = new System.Windows.Forms.Label();
		btnBackground = new System.Windows.Forms.Button();
		tabSetup = new Resco.Controls.CommonControls.TabControl();
		tpgGeneral = new Resco.Controls.CommonControls.TabPage();
		btnServiceMode = new Resco.Controls.OutlookControls.ImageButton();
		btnClockSettings = new Resco.Controls.OutlookControls.ImageButton();
		lblCursor = new System.Windows.Forms.Label();
		btnCursor = new Resco.Controls.OutlookControls.ImageButton();
		lblService = new System.Windows.Forms.Label();
		lblLanguage = new System.Windows.Forms.Label();
		lblUpdate = new System.Windows.Forms.Label();
		lblclock = new System.Windows.Forms.Label();
		lblAbout = new System.Windows.Forms.Label();
		lblLicense = new System.Windows.Forms.Label();
		btnLicenseCode = new Resco.Controls.OutlookControls.ImageButton();
		btnFirmwareUpdate = new Resco.Controls.OutlookControls.ImageButton();
		btnLanguage = new Resco.Controls.OutlookControls.ImageButton();
		btnAbout = new Resco.Controls.OutlookControls.ImageButton();
		tpgOperators = new Resco.Controls.CommonControls.TabPage();
		ckbOperatorQueryPowerOn = new System.Windows.Forms.CheckBox();
		sgOperators = new Resco.Controls.SmartGrid.SmartGrid();
		cName = new Resco.Controls.SmartGrid.Column();
		cSurName1 = new Resco.Controls.SmartGrid.Column();
		operatorDataTableBindingSource = new System.Windows.Forms.BindingSource(components);
		tpgData = new Resco.Controls.CommonControls.TabPage();
		txtMaxRatioDev = new Peldetix.Library.CE.Controls.TextBox2();
		lblPercent = new System.Windows.Forms.Label();
		lblStandard = new System.Windows.Forms.Label();
		cBStandard = new Peldetix.Controls.ArrowCombo();
		lblMaxRationDev = new System.Windows.Forms.Label();
		tpgPrinter = new Resco.Controls.CommonControls.TabPage();
		panel1 = new System.Windows.Forms.Panel();
		pnlSerialPrinter = new System.Windows.Forms.Panel();
		lblSetup1 = new System.Windows.Forms.Label();
		lblPrinterThermal = new System.Windows.Forms.Label();
		btnPrinterThermo = new Resco.Controls.OutlookControls.ImageButton();
		chkAutoPrintResults = new System.Windows.Forms.CheckBox();
		pnlUsbPrinter = new System.Windows.Forms.Panel();
		lblPrinterUSB = new System.Windows.Forms.Label();
		lblSetup2 = new System.Windows.Forms.Label();
		btnPrinterUSB = new Resco.Controls.OutlookControls.ImageButton();
		tpgColors = new Resco.Controls.CommonControls.TabPage();
		btnOperatorModify = new System.Windows.Forms.Button();
		btnOpeatorDelete = new System.Windows.Forms.Button();
		btnOperatorAdd = new System.Windows.Forms.Button();
		operatorsRowBindingSource = new System.Windows.Forms.BindingSource(components);
		itemArrayBindingSource = new System.Windows.Forms.BindingSource(components);
		tpgGeneral1 = new Resco.Controls.CommonControls.TabPage();
		btnOK = new System.Windows.Forms.Button();
		pnlCmdButtons = new System.Windows.Forms.Panel();
		itemArrayBindingSource1 = new System.Windows.Forms.BindingSource(components);
		((System.ComponentModel.ISupportInitialize)(tabSetup)).BeginInit();
		tabSetup.SuspendLayout();
		tpgGeneral.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(btnServiceMode)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(btnClockSettings)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(btnCursor)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(btnLicenseCode)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(btnFirmwareUpdate)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(btnLanguage)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(btnAbout)).BeginInit();
		tpgOperators.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(operatorDataTableBindingSource)).BeginInit();
		tpgData.SuspendLayout();
		tpgPrinter.SuspendLayout();
		pnlSerialPrinter.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(btnPrinterThermo)).BeginInit();
		pnlUsbPrinter.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(btnPrinterUSB)).BeginInit();
		tpgColors.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(operatorsRowBindingSource)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(itemArrayBindingSource)).BeginInit();
		pnlCmdButtons.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(itemArrayBindingSource1)).BeginInit();
		SuspendLayout();
		//
		// pBxIndoorColors
		//
		pBxIndoorColors.Image = ((System.Drawing.Image)(resources.GetObject("pBxIndoorColors.Image")));
		pBxIndoorColors.Location = new System.Drawing.Point(144, 14);
		pBxIndoorColors.Name = "pBxIndoorColors";
		pBxIndoorColors.Size = new System.Drawing.Size(36, 20);
		pBxIndoorColors.Click += new System.EventHandler(pBxIndoorColors_Click);

		//
		// pBxOutdoorColors
		//
		pBxOutdoorColors.Image = ((System.Drawing.Image)(resources.GetObject("pBxOutdoorColors.Image")));
		pBxOutdoorColors.Location = new System.Drawing.Point(144, 43);
		pBxOutdoorColors.Name = "pBxOutdoorColors";
		pBxOutdoorColors.Size = new System.Drawing.Size(36, 20);
		pBxOutdoorColors.Click += new System.EventHandler(pBxOutdoorColors_Click);

		//
		// lblDefaultB
		//
		lblDefaultB.Location = new System.Drawing.Point(25, 14);
		lblDefaultB.Name = "lblDefaultB";
		lblDefaultB.Size = new System.Drawing.Size(98, 20);
		lblDefaultB.Text = "Indoor";

		//
		// lblDefaultA
		//
		lblDefaultA.Location = new System.Drawing.Point(25, 43);
		lblDefaultA.Name = "lblDefaultA";
		lblDefaultA.Size = new System.Drawing.Size(98, 20);
		lblDefaultA.Text = "Bright Sunlight";

		//
		// lblPanels
		//
		lblPanels.Location = new System.Drawing.Point(25, 78);
		lblPanels.Name = "lblPanels";
		lblPanels.Size = new System.Drawing.Size(98, 20);
		lblPanels.Text = "Panels";

		//
		// btnPanel
		//
		btnPanel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
		btnPanel.Location = new System.Drawing.Point(144, 78);
		btnPanel.Name = "btnPanel";
		btnPanel.Size = new System.Drawing.Size(36, 20);
		btnPanel.TabIndex = 0;
		btnPanel.Click += new System.EventHandler(btnPanels_Click);

		//
		// btnHeaderText
		//
		btnHeaderText.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);

		//
		// lblHeader
		//
		lblHeader.Location = new System.Drawing.Point(25, 108);
		lblHeader.Name = "lblHeader";
		lblHeader.Size = new System.Drawing.Size(98, 20);
		lblHeader.Text = "Header / Text";
		btnHeaderText.Location = new System.Drawing.Point(184, 108);
		btnHeaderText.Name = "btnHeaderText";
		btnHeaderText.Size = new System.Drawing.Size(36, 20);
		btnHeaderText.TabIndex = 2;
		btnHeaderText.Click += new System.EventHandler(btnHeaderText_Click);

		//
		// btnHeader
		//
		btnHeader.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);

		btnHeader.Location = new System.Drawing.Point(144, 108);
		btnHeader.Name = "btnHeader";
		btnHeader.Size = new System.Drawing.Size(36, 20);
		btnHeader.TabIndex = 1;
		btnHeader.Click += new System.EventHandler(btnHeader_Click);

		//
		// lblBackground
		//
		lblBackground.Location = new System.Drawing.Point(25, 138);
		lblBackground.Name = "lblBackground";
		lblBackground.Size = new System.Drawing.Size(98, 20);
		lblBackground.Text = "Background";

		//
		// btnBackground
		//
		btnBackground.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
		btnBackground.Location = new System.Drawing.Point(144, 138);
		btnBackground.Name = "btnBackground";
		btnBackground.Size = new System.Drawing.Size(36, 20);
		btnBackground.TabIndex = 3;
		btnBackground.Click += new System.EventHandler(btnBackground_Click);

		//
		// tabSetup
		//
		tabSetup.BackgroundImage = ((System.Drawing.Bitmap)(resources.GetObject("tabSetup.BackgroundImage")));
		tabSetup.Location = new System.Drawing.Point(0, 0);
		tabSetup.Name = "tabSetup";
		tabSetup.SelectedIndex = 0;
		tabSetup.Size = new System.Drawing.Size(320, 209);
		tabSetup.TabIndex = 0;
		tabSetup.TabPages.Add(tpgGeneral);
		tabSetup.TabPages.Add(tpgOperators);
		tabSetup.TabPages.Add(tpgData);
		tabSetup.TabPages.Add(tpgPrinter);
		tabSetup.TabPages.Add(tpgColors);

		tabSetup.Text = "tabControl";
		tabSetup.ToolbarSize = new System.Drawing.Size(320, 45);
		tabSetup.SelectedIndexChanged += new System.EventHandler(tabSetup_SelectedIndexChanged);
		//
		// tpgGeneral
		//
		tpgGeneral.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(253)))), ((int)(((byte)(255)))));
		tpgGeneral.Controls.Add(btnServiceMode);
		tpgGeneral.Controls.Add(btnClockSettings);
		tpgGeneral.Controls.Add(lblCursor);
		tpgGeneral.Controls.Add(btnCursor);
		tpgGeneral.Controls.Add(lblService);
		tpgGeneral.Controls.Add(lblLanguage);
		tpgGeneral.Controls.Add(lblUpdate);
		tpgGeneral.Controls.Add(lblclock);
		tpgGeneral.Controls.Add(lblAbout);
		tpgGeneral.Controls.Add(lblLicense);
		tpgGeneral.Controls.Add(btnLicenseCode);
		tpgGeneral.Controls.Add(btnFirmwareUpdate);
		tpgGeneral.Controls.Add(btnLanguage);
		tpgGeneral.Controls.Add(btnAbout);
		tpgGeneral.Location = new System.Drawing.Point(0, 0);
		tpgGeneral.Name = "tpgGeneral";
		tpgGeneral.Size = new System.Drawing.Size(320, 164);
		tpgGeneral.TabItem.CustomSize = new System.Drawing.Size(0, 0);
		tpgGeneral.TabItem.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
		tpgGeneral.TabItem.ImageDefault = ((System.Drawing.Bitmap)(resources.GetObject("resource.ImageDefault")));
		tpgGeneral.TabItem.ImagePressed = ((System.Drawing.Bitmap)(resources.GetObject("resource.ImagePressed")));
		tpgGeneral.TabItem.Name = "";
		//
		// btnServiceMode
		//
		btnServiceMode.AutoTransparent = false;
		btnServiceMode.BorderColor = System.Drawing.Color.Gray;
		btnServiceMode.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Locked;
		btnServiceMode.Enabled = false;
		btnServiceMode.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
		btnServiceMode.ImageDefault = ((System.Drawing.Image)(resources.GetObject("btnServiceMode.ImageDefault")));
		btnServiceMode.ImagePressed = ((System.Drawing.Image)(resources.GetObject("btnServiceMode.ImagePressed")));
		btnServiceMode.Location = new System.Drawing.Point(169, 86);
		btnServiceMode.Name = "btnServiceMode";
		btnServiceMode.Size = new System.Drawing.Size(48, 48);
		btnServiceMode.TabIndex = 6;
		btnServiceMode.Visible = false;
		btnServiceMode.Click += new System.EventHandler(btnServiceMode_Click);
		//
		// btnClockSettings
		//
		btnClockSettings.AutoTransparent = false;
		btnClockSettings.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Locked;
		btnClockSettings.Enabled = false;
		btnClockSettings.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
		btnClockSettings.ImageDefault = ((System.Drawing.Image)(resources.GetObject("btnClockSettings.ImageDefault")));
		btnClockSettings.ImagePressed = ((System.Drawing.Image)(resources.GetObject("btnClockSettings.ImagePressed")));
		btnClockSettings.Location = new System.Drawing.Point(169, 8);
		btnClockSettings.Name = "btnClockSettings";
		btnClockSettings.Size = new System.Drawing.Size(48, 48);
		btnClockSettings.TabIndex = 2;
		btnClockSettings.Visible = false;
		btnClockSettings.Click += new System.EventHandler(btnClockSettings_Click);
		//
		// lblCursor
		//
		lblCursor.Location = new System.Drawing.Point(242, 59);
		lblCursor.Name = "lblCursor";
		lblCursor.Size = new System.Drawing.Size(68, 20);
		lblCursor.Text = "Cursor";
		lblCursor.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		//
		// btnCursor
		//
		btnCursor.AutoTransparent = false;
		btnCursor.BorderColor = System.Drawing.Color.Gray;
		btnCursor.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Toggle;
		btnCursor.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
		btnCursor.ImageDefault = ((System.Drawing.Image)(resources.GetObject("btnCursor.ImageDefault")));
		btnCursor.ImagePressed = ((System.Drawing.Image)(resources.GetObject("btnCursor.ImagePressed")));
		btnCursor.Location = new System.Drawing.Point(252, 8);
		btnCursor.Name = "btnCursor";
		btnCursor.Size = new System.Drawing.Size(48, 48);
		btnCursor.TabIndex = 3;
		btnCursor.TextAlignment = Resco.Controls.OutlookControls.Alignment.TopCenter;
		btnCursor.Visible = false;
		btnCursor.Click += new System.EventHandler(chkMouseCursor_CheckStateChanged);
		//
		// lblService
		//
		lblService.Location = new System.Drawing.Point(158, 137);
		lblService.Name = "lblService";
		lblService.Size = new System.Drawing.Size(68, 20);
		lblService.Text = "Service";
		lblService.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		//
		// lblLanguage
		//
		lblLanguage.Location = new System.Drawing.Point(78, 137);
		lblLanguage.Name = "lblLanguage";
		lblLanguage.Size = new System.Drawing.Size(68, 20);
		lblLanguage.Text = "Language";
		lblLanguage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		//
		// lblUpdate
		//
		lblUpdate.Location = new System.Drawing.Point(16, 137);
		lblUpdate.Name = "lblUpdate";
		lblUpdate.Size = new System.Drawing.Size(48, 20);
		lblUpdate.Text = "Update";
		lblUpdate.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		//
		// lblclock
		//
		lblclock.Location = new System.Drawing.Point(169, 59);
		lblclock.Name = "lblclock";
		lblclock.Size = new System.Drawing.Size(48, 20);
		lblclock.Text = "Clock";
		lblclock.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		//
		// lblAbout
		//
		lblAbout.Location = new System.Drawing.Point(86, 59);
		lblAbout.Name = "lblAbout";
		lblAbout.Size = new System.Drawing.Size(48, 20);
		lblAbout.Text = "About";
		lblAbout.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		//
		// lblLicense
		//
		lblLicense.Location = new System.Drawing.Point(13, 59);
		lblLicense.Name = "lblLicense";
		lblLicense.Size = new System.Drawing.Size(57, 20);
		lblLicense.Text = "License";
		lblLicense.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		//
		// btnLicenseCode
		//
		btnLicenseCode.AutoTransparent = false;
		btnLicenseCode.BorderColor = System.Drawing.Color.Gray;
		btnLicenseCode.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Locked;
		btnLicenseCode.Enabled = false;
		btnLicenseCode.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
		btnLicenseCode.ImageDefault = ((System.Drawing.Image)(resources.GetObject("btnLicenseCode.ImageDefault")));
		btnLicenseCode.Location = new System.Drawing.Point(16, 8);
		btnLicenseCode.Name = "btnLicenseCode";
		btnLicenseCode.Size = new System.Drawing.Size(48, 48);
		btnLicenseCode.TabIndex = 0;
		btnLicenseCode.Visible = false;
		btnLicenseCode.Click += new System.EventHandler(btnLicenseCode_Click);
		//
		// btnFirmwareUpdate
		//
		btnFirmwareUpdate.AutoTransparent = false;
		btnFirmwareUpdate.BorderColor = System.Drawing.Color.Gray;
		btnFirmwareUpdate.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Locked;
		btnFirmwareUpdate.Enabled = false;
		btnFirmwareUpdate.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
		btnFirmwareUpdate.ImageDefault = ((System.Drawing.Image)(resources.GetObject("btnFirmwareUpdate.ImageDefault")));
		btnFirmwareUpdate.ImagePressed = ((System.Drawing.Image)(resources.GetObject("btnFirmwareUpdate.ImagePressed")));
		btnFirmwareUpdate.Location = new System.Drawing.Point(13, 86);
		btnFirmwareUpdate.Name = "btnFirmwareUpdate";
		btnFirmwareUpdate.Size = new System.Drawing.Size(48, 48);
		btnFirmwareUpdate.TabIndex = 4;
		btnFirmwareUpdate.Visible = false;
		btnFirmwareUpdate.Click += new System.EventHandler(btnFirmwareUpdate_Click);
		//
		// btnLanguage
		//
		btnLanguage.AutoTransparent = false;
		btnLanguage.BorderColor = System.Drawing.Color.Gray;
		btnLanguage.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Locked;
		btnLanguage.Enabled = false;
		btnLanguage.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
		btnLanguage.ImageDefault = ((System.Drawing.Image)(resources.GetObject("btnLanguage.ImageDefault")));
		btnLanguage.Location = new System.Drawing.Point(86, 86);
		btnLanguage.Name = "btnLanguage";
		btnLanguage.Size = new System.Drawing.Size(48, 48);
		btnLanguage.TabIndex = 5;
		btnLanguage.Visible = false;
		btnLanguage.Click += new System.EventHandler(btnLanguage_Click);
		//
		// btnAbout
		//
		btnAbout.AutoTransparent = false;
		btnAbout.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Locked;
		btnAbout.Enabled = false;
		btnAbout.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
		btnAbout.ImageDefault = ((System.Drawing.Image)(resources.GetObject("btnAbout.ImageDefault")));
		btnAbout.Location = new System.Drawing.Point(87, 8);
		btnAbout.Name = "btnAbout";
		btnAbout.Size = new System.Drawing.Size(48, 48);
		btnAbout.TabIndex = 1;
		btnAbout.Visible = false;
		btnAbout.Click += new System.EventHandler(btnAbout_Click);
		//
		// tpgOperators
		//
		tpgOperators.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(255)))), ((int)(((byte)(231)))));
		tpgOperators.Controls.Add(ckbOperatorQueryPowerOn);
		tpgOperators.Controls.Add(sgOperators);
		tpgOperators.Location = new System.Drawing.Point(0, 0);
		tpgOperators.Name = "tpgOperators";
		tpgOperators.Size = new System.Drawing.Size(320, 164);
		tpgOperators.TabItem.CustomSize = new System.Drawing.Size(0, 0);
		tpgOperators.TabItem.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
		tpgOperators.TabItem.ImageDefault = ((System.Drawing.Bitmap)(resources.GetObject("resource.ImageDefault1")));
		tpgOperators.TabItem.ImagePressed = ((System.Drawing.Bitmap)(resources.GetObject("resource.ImagePressed1")));
		tpgOperators.TabItem.Name = "";
		//
		// ckbOperatorQueryPowerOn
		//
		ckbOperatorQueryPowerOn.Location = new System.Drawing.Point(3, 141);
		ckbOperatorQueryPowerOn.Name = "ckbOperatorQueryPowerOn";
		ckbOperatorQueryPowerOn.Size = new System.Drawing.Size(304, 20);
		ckbOperatorQueryPowerOn.TabIndex = 61;
		ckbOperatorQueryPowerOn.Text = "Ask for Operator at Powerup";
		//
		// sgOperators
		//
		sgOperators.Columns.Add(cName);
		sgOperators.Columns.Add(cSurName1);
		sgOperators.DataSource = operatorDataTableBindingSource;
		sgOperators.FullRowSelect = true;
		sgOperators.Location = new System.Drawing.Point(2, 1);
		sgOperators.Name = "sgOperators";
		sgOperators.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
		sgOperators.ScrollWidth = 18;
		sgOperators.Size = new System.Drawing.Size(318, 136);
		sgOperators.TabIndex = 60;
		//
		// cName
		//
		cName.DataMember = "FirstName";
		cName.FillWeight = 159F;
		cName.HeaderText = "First Name";
		cName.Name = "cName";
		cName.Width = 150;
		//
		// cSurName1
		//
		cSurName1.DataMember = "LastName";

		cSurName1.HeaderText = "Last Name";
		cSurName1.Name = "cSurName1";
		cSurName1.Width = 150;
		//
		// operatorDataTableBindingSource
		//
		operatorDataTableBindingSource.DataSource = typeof(dsOperator.OperatorDataTable);
		//
		// tpgData
		//
		tpgData.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
		tpgData.Controls.Add(txtMaxRatioDev);
		tpgData.Controls.Add(lblPercent);
		tpgData.Controls.Add(lblStandard);
		tpgData.Controls.Add(cBStandard);
		tpgData.Controls.Add(lblMaxRationDev);
		tpgData.Location = new System.Drawing.Point(0, 0);
		tpgData.Name = "tpgData";
		tpgData.Size = new System.Drawing.Size(320, 164);
		tpgData.TabItem.CustomSize = new System.Drawing.Size(0, 0);
		tpgData.TabItem.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
		tpgData.TabItem.ImageDefault = ((System.Drawing.Bitmap)(resources.GetObject("resource.ImageDefault2")));
		tpgData.TabItem.ImagePressed = ((System.Drawing.Bitmap)(resources.GetObject("resource.ImagePressed2")));
		tpgData.TabItem.Name = "";
		//
		// txtMaxRatioDev
		//
		txtMaxRatioDev.Location = new System.Drawing.Point(16, 129);
		txtMaxRatioDev.Name = "txtMaxRatioDev";
		txtMaxRatioDev.Size = new System.Drawing.Size(99, 20);
		txtMaxRatioDev.TabIndex = 1;
		txtMaxRatioDev.Title = "Max. Ratio Deviation [%]";
		//
		// lblPercent
		//
		lblPercent.Location = new System.Drawing.Point(118, 129);
		lblPercent.Name = "lblPercent";
		lblPercent.Size = new System.Drawing.Size(46, 20);
		lblPercent.Text = "%";
		//
		// lblStandard
		//
		lblStandard.Location = new System.Drawing.Point(17, 7);
		lblStandard.Name = "lblStandard";
		lblStandard.Size = new System.Drawing.Size(220, 20);
		lblStandard.Text = "Transformer Standard";
		//
		// cBStandard
		//
		cBStandard.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
		cBStandard.Location = new System.Drawing.Point(16, 30);
		cBStandard.Name = "cBStandard";
		cBStandard.Size = new System.Drawing.Size(162, 25);
		cBStandard.TabIndex = 0;
		//
		// lblMaxRationDev
		//
		lblMaxRationDev.Location = new System.Drawing.Point(16, 105);
		lblMaxRationDev.Name = "lblMaxRationDev";
		lblMaxRationDev.Size = new System.Drawing.Size(182, 20);
		lblMaxRationDev.Text = "Default Max. Ratio Deviation";
		//
		// tpgPrinter
		//
		tpgPrinter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(226)))), ((int)(((byte)(255)))));
		tpgPrinter.Controls.Add(panel1);
		tpgPrinter.Controls.Add(pnlSerialPrinter);
		tpgPrinter.Controls.Add(pnlUsbPrinter);
		tpgPrinter.Location = new System.Drawing.Point(0, 0);
		tpgPrinter.Name = "tpgPrinter";
		tpgPrinter.Size = new System.Drawing.Size(320, 164);
		tpgPrinter.TabItem.CustomSize = new System.Drawing.Size(0, 0);
		tpgPrinter.TabItem.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
		tpgPrinter.TabItem.ImageDefault = ((System.Drawing.Bitmap)(resources.GetObject("resource.ImageDefault3")));
		tpgPrinter.TabItem.ImagePressed = ((System.Drawing.Bitmap)(resources.GetObject("resource.ImagePressed3")));
		tpgPrinter.TabItem.Name = "";
		//
		// panel1
		//
		panel1.BackColor = System.Drawing.SystemColors.ActiveCaption;
		panel1.Location = new System.Drawing.Point(156, 0);
		panel1.Name = "panel1";
		panel1.Size = new System.Drawing.Size(5, 168);
		//
		// pnlSerialPrinter
		//
		pnlSerialPrinter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(226)))), ((int)(((byte)(255)))));
		pnlSerialPrinter.Controls.Add(lblSetup1);
		pnlSerialPrinter.Controls.Add(lblPrinterThermal);
		pnlSerialPrinter.Controls.Add(btnPrinterThermo);
		pnlSerialPrinter.Controls.Add(chkAutoPrintResults);
		pnlSerialPrinter.Location = new System.Drawing.Point(3, 16);
		pnlSerialPrinter.Name = "pnlSerialPrinter";
		pnlSerialPrinter.Size = new System.Drawing.Size(152, 132);
		//
		// lblSetup1
		//
		lblSetup1.Location = new System.Drawing.Point(40, 85);
		lblSetup1.Name = "lblSetup1";
		lblSetup1.Size = new System.Drawing.Size(73, 20);
		lblSetup1.Text = "Setup";
		lblSetup1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		//
		// lblPrinterThermal
		//
		lblPrinterThermal.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
		lblPrinterThermal.Location = new System.Drawing.Point(0, 11);
		lblPrinterThermal.Name = "lblPrinterThermal";
		lblPrinterThermal.Size = new System.Drawing.Size(152, 20);
		lblPrinterThermal.Text = "Thermo Printer";
		lblPrinterThermal.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		//
		// btnPrinterThermo
		//
		btnPrinterThermo.AutoTransparent = false;
		btnPrinterThermo.BorderColor = System.Drawing.Color.Gray;
		btnPrinterThermo.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Locked;
		btnPrinterThermo.Enabled = false;
		btnPrinterThermo.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
		btnPrinterThermo.ImageDefault = ((System.Drawing.Image)(resources.GetObject("btnPrinterThermo.ImageDefault")));
		btnPrinterThermo.ImagePressed = ((System.Drawing.Image)(resources.GetObject("btnPrinterThermo.ImagePressed")));
		btnPrinterThermo.ImageVgaDefault = ((System.Drawing.Image)(resources.GetObject("btnPrinterThermo.ImageVgaDefault")));
		btnPrinterThermo.ImageVgaPressed = ((System.Drawing.Image)(resources.GetObject("btnPrinterThermo.ImageVgaPressed")));
		btnPrinterThermo.Location = new System.Drawing.Point(51, 34);
		btnPrinterThermo.Name = "btnPrinterThermo";
		btnPrinterThermo.Size = new System.Drawing.Size(51, 48);
		btnPrinterThermo.TabIndex = 0;
		btnPrinterThermo.Click += new System.EventHandler(btnPrinterThermo_Click);

		//
		// chkAutoPrintResults
		//
		chkAutoPrintResults.Location = new System.Drawing.Point(3, 109);
		chkAutoPrintResults.Name = "chkAutoPrintResults";
		chkAutoPrintResults.Size = new System.Drawing.Size(146, 20);
		chkAutoPrintResults.TabIndex = 1;
		chkAutoPrintResults.Text = "Auto Print Results";
		//
		// pnlUsbPrinter
		//
		pnlUsbPrinter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(226)))), ((int)(((byte)(255)))));
		pnlUsbPrinter.Controls.Add(lblPrinterUSB);
		pnlUsbPrinter.Controls.Add(lblSetup2);
		pnlUsbPrinter.Controls.Add(btnPrinterUSB);
		pnlUsbPrinter.Location = new System.Drawing.Point(161, 16);
		pnlUsbPrinter.Name = "pnlUsbPrinter";
		pnlUsbPrinter.Size = new System.Drawing.Size(156, 132);
		//
		// lblPrinterUSB
		//
		lblPrinterUSB.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);

		lblPrinterUSB.Location = new System.Drawing.Point(0, 11);
		lblPrinterUSB.Name = "lblPrinterUSB";
		lblPrinterUSB.Size = new System.Drawing.Size(156, 20);
		lblPrinterUSB.Text = "USB Printer";
		lblPrinterUSB.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		//
		// lblSetup2
		//
		lblSetup2.Location = new System.Drawing.Point(43, 85);
		lblSetup2.Name = "lblSetup2";
		lblSetup2.Size = new System.Drawing.Size(73, 20);
		lblSetup2.Text = "Setup";
		lblSetup2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		//
		// btnPrinterUSB
		//
		btnPrinterUSB.AutoTransparent = false;
		btnPrinterUSB.BorderColor = System.Drawing.Color.Gray;
		btnPrinterUSB.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Locked;
		btnPrinterUSB.Enabled = false;
		btnPrinterUSB.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
		btnPrinterUSB.ImageDefault = ((System.Drawing.Image)(resources.GetObject("btnPrinterUSB.ImageDefault")));
		btnPrinterUSB.Location = new System.Drawing.Point(43, 34);
		btnPrinterUSB.Name = "btnPrinterUSB";
		btnPrinterUSB.Size = new System.Drawing.Size(73, 48);
		btnPrinterUSB.TabIndex = 0;
		btnPrinterUSB.Click += new System.EventHandler(btnPrinter_Click);
		//
		// tpgColors
		//
		tpgColors.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
		tpgColors.Controls.Add(pBxIndoorColors);
		tpgColors.Controls.Add(lblPanels);
		tpgColors.Controls.Add(pBxOutdoorColors);
		tpgColors.Controls.Add(btnBackground);
		tpgColors.Controls.Add(lblDefaultB);
		tpgColors.Controls.Add(lblBackground);
		tpgColors.Controls.Add(lblDefaultA);
		tpgColors.Controls.Add(btnHeader);
		tpgColors.Controls.Add(lblHeader);
		tpgColors.Controls.Add(btnPanel);
		tpgColors.Controls.Add(btnHeaderText);
		tpgColors.Location = new System.Drawing.Point(0, 0);
		tpgColors.Name = "tpgColors";
		tpgColors.Size = new System.Drawing.Size(320, 164);
		tpgColors.TabItem.CustomSize = new System.Drawing.Size(0, 0);
		tpgColors.TabItem.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
		tpgColors.TabItem.ImageDefault = ((System.Drawing.Bitmap)(resources.GetObject("resource.ImageDefault4")));
		tpgColors.TabItem.ImagePressed = ((System.Drawing.Bitmap)(resources.GetObject("resource.ImagePressed4")));
		tpgColors.TabItem.Name = "";
		//
		// btnOperatorModify
		//
		btnOperatorModify.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
		btnOperatorModify.Location = new System.Drawing.Point(139, 3);
		btnOperatorModify.Name = "btnOperatorModify";
		btnOperatorModify.Size = new System.Drawing.Size(62, 27);
		btnOperatorModify.TabIndex = 2;
		btnOperatorModify.Text = "Modify";
		btnOperatorModify.Click += new System.EventHandler(btnOperatorModify_Click);
		//
		// btnOpeatorDelete
		//
		btnOpeatorDelete.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
		btnOpeatorDelete.Location = new System.Drawing.Point(71, 3);
		btnOpeatorDelete.Name = "btnOpeatorDelete";
		btnOpeatorDelete.Size = new System.Drawing.Size(62, 27);
		btnOpeatorDelete.TabIndex = 1;
		btnOpeatorDelete.Text = "Delete";
		btnOpeatorDelete.Click += new System.EventHandler(btnOpeatorDelete_Click);
		//
		// btnOperatorAdd
		//
		btnOperatorAdd.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
		btnOperatorAdd.Location = new System.Drawing.Point(3, 3);
		btnOperatorAdd.Name = "btnOperatorAdd";
		btnOperatorAdd.Size = new System.Drawing.Size(62, 27);
		btnOperatorAdd.TabIndex = 0;
		btnOperatorAdd.Text = "New";
		btnOperatorAdd.Click += new System.EventHandler(btnOperatorAdd_Click);
		//
		// operatorsRowBindingSource
		//
		operatorsRowBindingSource.DataSource = typeof(DataAdapter.OperatorStructure.OperatorsRow);
		//
		// itemArrayBindingSource
		//
		itemArrayBindingSource.DataMember = "ItemArray";
		itemArrayBindingSource.DataSource = operatorsRowBindingSource;
		//
		// tpgGeneral1
		//
		tpgGeneral1.Location = new System.Drawing.Point(0, 45);
		tpgGeneral1.Name = "tpgGeneral1";
		tpgGeneral1.Size = new System.Drawing.Size(304, 181);
		tpgGeneral1.TabItem.CustomSize = new System.Drawing.Size(0, 0);
		tpgGeneral1.TabItem.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
		tpgGeneral1.TabItem.ImageDefault = ((System.Drawing.Bitmap)(resources.GetObject("resource.ImageDefault5")));
		tpgGeneral1.TabItem.ImagePressed = ((System.Drawing.Bitmap)(resources.GetObject("resource.ImagePressed5")));
		tpgGeneral1.TabItem.Name = "";
		//
		// btnOK
		//
		btnOK.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
		btnOK.Location = new System.Drawing.Point(245, 3);
		btnOK.Name = "btnOK";
		btnOK.Size = new System.Drawing.Size(62, 27);
		btnOK.TabIndex = 3;
		btnOK.Text = "Ok";
		btnOK.Click += new System.EventHandler(btnOK_Click);
		//
		// pnlCmdButtons
		//
		pnlCmdButtons.Controls.Add(btnOperatorModify);
		pnlCmdButtons.Controls.Add(btnOK);
		pnlCmdButtons.Controls.Add(btnOpeatorDelete);
		pnlCmdButtons.Controls.Add(btnOperatorAdd);
		pnlCmdButtons.Location = new System.Drawing.Point(0, 209);
		pnlCmdButtons.Name = "pnlCmdButtons";
		pnlCmdButtons.Size = new System.Drawing.Size(320, 31);
		//
		// itemArrayBindingSource1
		//
		itemArrayBindingSource1.DataMember = "ItemArray";
		itemArrayBindingSource1.DataSource = operatorsRowBindingSource;
		//
		// Setup
		//
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
		BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(253)))), ((int)(((byte)(255)))));
		ClientSize = new System.Drawing.Size(320, 240);
		Controls.Add(pnlCmdButtons);
		Controls.Add(tabSetup);
		FullScreen = true;
		Name = "Setup";
		Text = "Setup";
		Load += new System.EventHandler(Setup_Load);
		((System.ComponentModel.ISupportInitialize)(tabSetup)).EndInit();
		tabSetup.ResumeLayout(false);
		tpgGeneral.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(btnServiceMode)).EndInit();
		((System.ComponentModel.ISupportInitialize)(btnClockSettings)).EndInit();
		((System.ComponentModel.ISupportInitialize)(btnCursor)).EndInit();
		((System.ComponentModel.ISupportInitialize)(btnLicenseCode)).EndInit();
		((System.ComponentModel.ISupportInitialize)(btnFirmwareUpdate)).EndInit();
		((System.ComponentModel.ISupportInitialize)(btnLanguage)).EndInit();
		((System.ComponentModel.ISupportInitialize)(btnAbout)).EndInit();
		tpgOperators.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(operatorDataTableBindingSource)).EndInit();
		tpgData.ResumeLayout(false);
		tpgPrinter.ResumeLayout(false);
		pnlSerialPrinter.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(btnPrinterThermo)).EndInit();
		pnlUsbPrinter.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(btnPrinterUSB)).EndInit();
		tpgColors.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(operatorsRowBindingSource)).EndInit();
		((System.ComponentModel.ISupportInitialize)(itemArrayBindingSource)).EndInit();
		pnlCmdButtons.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(itemArrayBindingSource1)).EndInit();
		ResumeLayout(false);
	}
}
