/*
 * Presents a numeric keypad dialog for entering a ten-digit license key, shows each digit in its
 * own label box, and applies the result of checking the key. Digit clicks append to _strValue
 * through ProcessKey. Once ten digits are entered, ProcessKey locks the keypad and enables Check.
 * Clear removes one digit while typing, or wipes a full entry. btnCheck_Click passes the string to
 * RentTime.CheckLicense. Depending on the result, it updates settings on the shared Config
 * instance, reports in lblStatus, and on success disables the controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE;

namespace Peldetix.Firmware.WR50
{
	/// <summary>
	/// Summary description for AddLicense.
	/// </summary>
	public class AddLicense : PopUpForm
	{
		#region Declarations
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Button btn0;
		private System.Windows.Forms.Button btn3;
		private System.Windows.Forms.Button btn2;
		private System.Windows.Forms.Button btn1;
		private System.Windows.Forms.Button btn6;
		private System.Windows.Forms.Button btn5;
		private System.Windows.Forms.Button btn4;
		private System.Windows.Forms.Button btn9;
		private System.Windows.Forms.Button btn8;
		private System.Windows.Forms.Button btn7;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.Button btnCheck;
		private System.Windows.Forms.Panel pnlDigit1;
		private System.Windows.Forms.Panel pnlDigit2;
		private System.Windows.Forms.Panel pnlDigit3;
		private System.Windows.Forms.Panel pnlDigit4;
		private System.Windows.Forms.Panel pnlDigit7;
		private System.Windows.Forms.Panel pnlDigit8;
		private System.Windows.Forms.Panel pnlDigit5;
		private System.Windows.Forms.Panel pnlDigit6;
		private System.Windows.Forms.Panel pnlDigit9;
		private System.Windows.Forms.Panel pnlDigit10;
		private System.Windows.Forms.Label lblDigit1;
		private System.Windows.Forms.Label lblDigit2;
		private System.Windows.Forms.Label lblDigit3;
		private System.Windows.Forms.Label lblDigit4;
		private System.Windows.Forms.Label lblDigit5;
		private System.Windows.Forms.Label lblDigit6;
		private System.Windows.Forms.Label lblDigit7;
		private System.Windows.Forms.Label lblDigit8;
		private System.Windows.Forms.Label lblDigit9;
		private System.Windows.Forms.Label lblDigit10;
		
		/// <summary>
		/// Number of digits in a key. It is also used as the count of digit buttons and labels,
		/// which exist only for indexes 0 to 9.
		/// </summary>
		private const int KEY_LEN = 10;
		/// <summary>
		/// Digits typed so far. It never grows past KEY_LEN because ProcessKey disables the digit
		/// buttons once the length reaches it.
		/// </summary>
		private string _strValue = string.Empty;
		#endregion
		
		#region Standard Things

		public AddLicense()
		{
			InitializeComponent();

			// Resource strings replace the captions set in InitializeComponent, so this must run
			// after it.
			Text = ResWR.MainRes.AddLicence_Title;
			btnCheck.Text = ResWR.MainRes.MB_btnCheck;
			btnClear.Text = ResWR.MainRes.MB_btnClear;
		}
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);

			// Centers the dialog on the screen. For example, a form 266 wide on a 320-wide screen
			// gets Left = (320 - 266) / 2 = 27.
			Left = (WinCE.ScreenWidth - Width) / 2;
			Top = (WinCE.ScreenHeight - Height) / 2;
		}
		#endregion

		#region Events
		private void btn0_Click(object sender, System.EventArgs e)
		{
			ProcessKey(0);
		}

		private void btn1_Click(object sender, System.EventArgs e)
		{
			ProcessKey(1);
		}

		private void btn2_Click(object sender, System.EventArgs e)
		{
			ProcessKey(2);
		}

		private void btn3_Click(object sender, System.EventArgs e)
		{
			ProcessKey(3);
		}

		private void btn4_Click(object sender, System.EventArgs e)
		{
			ProcessKey(4);
		}

		private void btn5_Click(object sender, System.EventArgs e)
		{
			ProcessKey(5);
		}

		private void btn6_Click(object sender, System.EventArgs e)
		{
			ProcessKey(6);
		}

		private void btn7_Click(object sender, System.EventArgs e)
		{
			ProcessKey(7);
		}

		private void btn8_Click(object sender, System.EventArgs e)
		{
			ProcessKey(8);
		}

		private void btn9_Click(object sender, System.EventArgs e)
		{
			ProcessKey(9);
		}

		/// <summary>
		/// Below KEY_LEN this acts as backspace, dropping the last digit. The button is enabled
		/// only while at least one digit is present, so Substring is never asked for a negative
		/// length. At KEY_LEN, such as after a failed check, it wipes the whole entry and restores
		/// the delete caption that ProcessKey replaced.
		/// </summary>
		private void btnClear_Click(object sender, System.EventArgs e)
		{
			if (_strValue.Length < KEY_LEN)
			{
				_strValue = _strValue.Substring(0, _strValue.Length - 1);
				if (_strValue.Length == 0)
				{
					btnClear.Enabled = false;
				}
			}
			else
			{
				_strValue = string.Empty;
				btnClear.Text = ResWR.MainRes.AddLic_CommandDelete;
				btnClear.Enabled = false;
			}

			// Either branch leaves fewer than KEY_LEN digits, so the keypad is reopened and Check
			// stays disabled until the key is complete again.
			RefreshValue();
			EnableDigitKeys(true);
			btnCheck.Enabled = false;
			SetStatus(string.Empty);
		}

		private void btnCheck_Click(object sender, System.EventArgs e)
		{
			RentTime rentTime = RentTime.GetInstance();
			short nParam1;
            ushort nParam2;
			short nParam3;

			long nKeyGenerationNumber;
			// nParam1 is read as a RentTimeCommand for the Ok result and nParam3 as the count
			// shown for an extended license. nParam2, filled by the fourth argument, is read as
			// the RentTimeOption.
			Peldetix.Library.CE.LicenseManager.CheckLicenseResult iResult = rentTime.CheckLicense(_strValue, out nParam1, out nParam3, out nParam2, out nKeyGenerationNumber);
			RentTimeOption iOption = (RentTimeOption)nParam2;

			// Disabled on every result so the same key is not submitted twice. On failure results
			// Clear stays enabled, so the user can wipe the entry and retype.
			btnCheck.Enabled = false;

			switch (iResult)
			{
				case Peldetix.Library.CE.LicenseManager.CheckLicenseResult.Ok :
					DisableAll();

					Config config = Config.GetInstance;

					// A command not listed here leaves the settings and the status text unchanged,
					// while the controls stay disabled.
					switch ((RentTimeCommand)nParam1)
					{
						case RentTimeCommand.Reset :
							SetStatus(ResWR.MainRes.AddLic_ResetAllCodes);
							break;
						
						case RentTimeCommand.NumOfChannels1 :
							SetStatus(ResWR.MainRes.AddLic_ChangedTo1Channel);
							config._UChannels.Value = 1;
							break;

						case RentTimeCommand.NumOfChannels2 :
							SetStatus(ResWR.MainRes.AddLic_ChangedTo2Channel);
							config._UChannels.Value = 2;
							break;

						case RentTimeCommand.NumOfChannels3 :
							SetStatus(ResWR.MainRes.AddLic_ChangedTo3Channel);
							config._UChannels.Value = 3;
							break;

						case RentTimeCommand.ActiveSyncOn :
							SetStatus(ResWR.MainRes.AddLic_DesktopComputerConnectionEnabled);
							config.ActiveSync = true;
							break;

						case RentTimeCommand.ActiveSyncOff :
							SetStatus(ResWR.MainRes.AddLic_DesktopComputerConnectionDisabled);
							config.ActiveSync = false;
							break;

						case RentTimeCommand.ExtendedRange2A :
							config.MinCurrentSettings2A.Value = true;
							SetStatus(ResWR.MainRes.AddLic_ExtRange2A);
							break;

						case RentTimeCommand.ExtendedRange5A :
							config.MinCurrentSettings2A.Value = false;
							SetStatus(ResWR.MainRes.AddLic_ExtRange5A);
							break;

						case RentTimeCommand.HRT_ExtendedEditEnable:
							config.HRT_Extended_Edit = true;
							SetStatus("HRT Extended Edit Enable");
							break;

						case RentTimeCommand.HRT_ExtendedEditDisable:
							config.HRT_Extended_Edit = false;
							SetStatus("HRT Extended Edit Disable");
							break;
					}

					break;
				
				case Peldetix.Library.CE.LicenseManager.CheckLicenseResult.FullLicense :
					DisableAll();
					// Underscores in the option's enum name become spaces, so a value named A_B
					// would read as "A B".
					SetStatus(string.Format(ResWR.MainRes.AddLic_FullLicensActivated, iOption.ToString().Replace("_", " ")));
					break;

				// Packages Extended
				case Peldetix.Library.CE.LicenseManager.CheckLicenseResult.LicenseExtended :
					DisableAll();
					SetStatus(string.Format(ResWR.MainRes.AddLic_LicenseExtended, nParam3, iOption.ToString().Replace("_", " ")));
					break;
				
				case Peldetix.Library.CE.LicenseManager.CheckLicenseResult.OptionNotAvailable :
					SetStatus(ResWR.MainRes.AddLic_OptionNotAvailable, true);
					break;

				case Peldetix.Library.CE.LicenseManager.CheckLicenseResult.KeyAlreadyUsed :
					SetStatus(ResWR.MainRes.AddLic_KeyAlreadyUsed, true);
					break;

				case Peldetix.Library.CE.LicenseManager.CheckLicenseResult.InvalidCode :
				case Peldetix.Library.CE.LicenseManager.CheckLicenseResult.InvalidSignature :
					// These two key generation numbers switch WarningCurrentAbove10A on or off
					// even though the check reports the key as invalid or badly signed. Any other
					// number is reported as an invalid key in red.
					if (nKeyGenerationNumber == 1234L)
					{
						Config.GetInstance.WarningCurrentAbove10A.Value = true;
						SetStatus(ResWR.MainRes.AddLic_10AWarningOn);
					}
					else if (nKeyGenerationNumber == 1235L)
					{
						Config.GetInstance.WarningCurrentAbove10A.Value = false;
						SetStatus(ResWR.MainRes.AddLic_10AWarningOff);
					}
					else
					{
						SetStatus(ResWR.MainRes.AddLic_InvalidKey, true);
					}
					break;
			}
		}

		#endregion

		#region Call-back functions
		/// <summary>
		/// Called by each digit button's handler with its value. On the tenth digit the keypad is
		/// locked and focus moves to Check. Clear's caption also switches, and its next press wipes
		/// the whole entry instead of one digit.
		/// </summary>
		private void ProcessKey(int nKeyValue)
		{
			_strValue += nKeyValue.ToString();
			RefreshValue();
			btnClear.Enabled = (_strValue.Length > 0);

			if (_strValue.Length == KEY_LEN)
			{
				EnableDigitKeys(false);
				btnCheck.Enabled = true;
				btnCheck.Focus();

				btnClear.Text = ResWR.MainRes.AddLic_CommandClear;
			}
		}

		private void RefreshValue()
		{
			// Padding with spaces blanks the boxes past the last typed digit. For example, "123"
			// writes 1, 2 and 3, then seven spaces.
			string strValue = _strValue.PadRight(KEY_LEN, ' ');

			for (int i = 0; i < strValue.Length; i++)
			{
				WriteDigit(i, strValue[i]);
			}
		}

		private void WriteDigit(int nDigit, char chValue)
		{
			// Positions outside 0 to 9 give null and are skipped.
			Label lbl = GetDigitLabel(nDigit);

			if (lbl != null)
			{
				string strValue = chValue.ToString();
				// Comparing first means unchanged boxes are not rewritten, even though
				// RefreshValue passes over all ten positions on each call.
				if (strValue != lbl.Text)
				{
					lbl.Text = strValue;				// Only write if there is a change so to avoid flicker
				}
			}
		}

		/// <summary>
		/// Maps a zero-based position to its label, so position 0 is lblDigit1.
		/// </summary>
		private Label GetDigitLabel(int nDigit)
		{
			switch (nDigit)
			{
				case 0:			return lblDigit1;
				case 1:			return lblDigit2;
				case 2:			return lblDigit3;
				case 3:			return lblDigit4;
				case 4:			return lblDigit5;
				case 5:			return lblDigit6;
				case 6:			return lblDigit7;
				case 7:			return lblDigit8;
				case 8:			return lblDigit9;
				case 9:			return lblDigit10;
				default:	
					return null;
			}
		}

		private Button GetDigitButton(int nDigit)
		{
			switch (nDigit)
			{
				case 0:			return btn0;
				case 1:			return btn1;
				case 2:			return btn2;
				case 3:			return btn3;
				case 4:			return btn4;
				case 5:			return btn5;
				case 6:			return btn6;
				case 7:			return btn7;
				case 8:			return btn8;
				case 9:			return btn9;
				default:		return null;
			}
		}

		private void EnableDigitKeys(bool bEnabled)
		{
			// Relies on KEY_LEN matching the ten digit buttons, since GetDigitButton returns null
			// outside 0 to 9.
			for (int i = 0; i < KEY_LEN; i++)
			{
				GetDigitButton(i).Enabled = bEnabled;
			}
		}

		/// <summary>
		/// Called after a successful check to lock every input, so an accepted key cannot be edited
		/// or submitted again.
		/// </summary>
		private void DisableAll()
		{
			EnableDigitKeys(false);
			btnClear.Enabled = false;
			btnCheck.Enabled = false;
		}

		private void SetStatus(string strMessage)
		{
			SetStatus(strMessage, false);
		}

		/// <summary>
		/// Failures are shown in red and every other message in lime.
		/// </summary>
		private void SetStatus(string strMessage, bool bFailure)
		{
			lblStatus.Text = strMessage;
			lblStatus.ForeColor = (bFailure ? Color.Red : Color.Lime);
		}
		#endregion

		#region Windows Form Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btn0 = new System.Windows.Forms.Button();
			this.btn3 = new System.Windows.Forms.Button();
			this.btn2 = new System.Windows.Forms.Button();
			this.btn1 = new System.Windows.Forms.Button();
			this.btn6 = new System.Windows.Forms.Button();
			this.btn5 = new System.Windows.Forms.Button();
			this.btn4 = new System.Windows.Forms.Button();
			this.btn9 = new System.Windows.Forms.Button();
			this.btn8 = new System.Windows.Forms.Button();
			this.btn7 = new System.Windows.Forms.Button();
			this.pnlDigit1 = new System.Windows.Forms.Panel();
			this.lblDigit1 = new System.Windows.Forms.Label();
			this.pnlDigit2 = new System.Windows.Forms.Panel();
			this.lblDigit2 = new System.Windows.Forms.Label();
			this.pnlDigit3 = new System.Windows.Forms.Panel();
			this.lblDigit3 = new System.Windows.Forms.Label();
			this.pnlDigit4 = new System.Windows.Forms.Panel();
			this.lblDigit4 = new System.Windows.Forms.Label();
			this.pnlDigit7 = new System.Windows.Forms.Panel();
			this.lblDigit7 = new System.Windows.Forms.Label();
			this.pnlDigit8 = new System.Windows.Forms.Panel();
			this.lblDigit8 = new System.Windows.Forms.Label();
			this.pnlDigit5 = new System.Windows.Forms.Panel();
			this.lblDigit5 = new System.Windows.Forms.Label();
			this.pnlDigit6 = new System.Windows.Forms.Panel();
			this.lblDigit6 = new System.Windows.Forms.Label();
			this.pnlDigit9 = new System.Windows.Forms.Panel();
			this.lblDigit9 = new System.Windows.Forms.Label();
			this.pnlDigit10 = new System.Windows.Forms.Panel();
			this.lblDigit10 = new System.Windows.Forms.Label();
			this.btnClear = new System.Windows.Forms.Button();
			this.btnCheck = new System.Windows.Forms.Button();
			this.lblStatus = new System.Windows.Forms.Label();
			this.pnlDigit1.SuspendLayout();
			this.pnlDigit2.SuspendLayout();
			this.pnlDigit3.SuspendLayout();
			this.pnlDigit4.SuspendLayout();
			this.pnlDigit7.SuspendLayout();
			this.pnlDigit8.SuspendLayout();
			this.pnlDigit5.SuspendLayout();
			this.pnlDigit6.SuspendLayout();
			this.pnlDigit9.SuspendLayout();
			this.pnlDigit10.SuspendLayout();
			this.SuspendLayout();
			// 
			// btn0
			// 
			this.btn0.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
			this.btn0.Location = new System.Drawing.Point(56, 144);
			this.btn0.Name = "btn0";
			this.btn0.Size = new System.Drawing.Size(44, 28);
			this.btn0.TabIndex = 12;
			this.btn0.Text = "0";
			this.btn0.Click += new System.EventHandler(this.btn0_Click);
			// 
			// btn3
			// 
			this.btn3.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
			this.btn3.Location = new System.Drawing.Point(104, 112);
			this.btn3.Name = "btn3";
			this.btn3.Size = new System.Drawing.Size(44, 28);
			this.btn3.TabIndex = 13;
			this.btn3.Text = "3";
			this.btn3.Click += new System.EventHandler(this.btn3_Click);
			// 
			// btn2
			// 
			this.btn2.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
			this.btn2.Location = new System.Drawing.Point(56, 112);
			this.btn2.Name = "btn2";
			this.btn2.Size = new System.Drawing.Size(44, 28);
			this.btn2.TabIndex = 14;
			this.btn2.Text = "2";
			this.btn2.Click += new System.EventHandler(this.btn2_Click);
			// 
			// btn1
			// 
			this.btn1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
			this.btn1.Location = new System.Drawing.Point(8, 112);
			this.btn1.Name = "btn1";
			this.btn1.Size = new System.Drawing.Size(44, 28);
			this.btn1.TabIndex = 15;
			this.btn1.Text = "1";
			this.btn1.Click += new System.EventHandler(this.btn1_Click);
			// 
			// btn6
			// 
			this.btn6.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
			this.btn6.Location = new System.Drawing.Point(104, 80);
			this.btn6.Name = "btn6";
			this.btn6.Size = new System.Drawing.Size(44, 28);
			this.btn6.TabIndex = 16;
			this.btn6.Text = "6";
			this.btn6.Click += new System.EventHandler(this.btn6_Click);
			// 
			// btn5
			// 
			this.btn5.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
			this.btn5.Location = new System.Drawing.Point(56, 80);
			this.btn5.Name = "btn5";
			this.btn5.Size = new System.Drawing.Size(44, 28);
			this.btn5.TabIndex = 17;
			this.btn5.Text = "5";
			this.btn5.Click += new System.EventHandler(this.btn5_Click);
			// 
			// btn4
			// 
			this.btn4.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
			this.btn4.Location = new System.Drawing.Point(8, 80);
			this.btn4.Name = "btn4";
			this.btn4.Size = new System.Drawing.Size(44, 28);
			this.btn4.TabIndex = 18;
			this.btn4.Text = "4";
			this.btn4.Click += new System.EventHandler(this.btn4_Click);
			// 
			// btn9
			// 
			this.btn9.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
			this.btn9.Location = new System.Drawing.Point(104, 48);
			this.btn9.Name = "btn9";
			this.btn9.Size = new System.Drawing.Size(44, 28);
			this.btn9.TabIndex = 19;
			this.btn9.Text = "9";
			this.btn9.Click += new System.EventHandler(this.btn9_Click);
			// 
			// btn8
			// 
			this.btn8.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
			this.btn8.Location = new System.Drawing.Point(56, 48);
			this.btn8.Name = "btn8";
			this.btn8.Size = new System.Drawing.Size(44, 28);
			this.btn8.TabIndex = 20;
			this.btn8.Text = "8";
			this.btn8.Click += new System.EventHandler(this.btn8_Click);
			// 
			// btn7
			// 
			this.btn7.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
			this.btn7.Location = new System.Drawing.Point(8, 48);
			this.btn7.Name = "btn7";
			this.btn7.Size = new System.Drawing.Size(44, 28);
			this.btn7.TabIndex = 21;
			this.btn7.Text = "7";
			this.btn7.Click += new System.EventHandler(this.btn7_Click);
			// 
			// pnlDigit1
			// 
			this.pnlDigit1.BackColor = System.Drawing.Color.Gray;
			this.pnlDigit1.Controls.Add(this.lblDigit1);
			this.pnlDigit1.Location = new System.Drawing.Point(8, 8);
			this.pnlDigit1.Name = "pnlDigit1";
			this.pnlDigit1.Size = new System.Drawing.Size(20, 28);
			// 
			// lblDigit1
			// 
			this.lblDigit1.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.lblDigit1.Location = new System.Drawing.Point(4, 4);
			this.lblDigit1.Name = "lblDigit1";
			this.lblDigit1.Size = new System.Drawing.Size(16, 20);
			// 
			// pnlDigit2
			// 
			this.pnlDigit2.BackColor = System.Drawing.Color.Gray;
			this.pnlDigit2.Controls.Add(this.lblDigit2);
			this.pnlDigit2.Location = new System.Drawing.Point(32, 8);
			this.pnlDigit2.Name = "pnlDigit2";
			this.pnlDigit2.Size = new System.Drawing.Size(20, 28);
			// 
			// lblDigit2
			// 
			this.lblDigit2.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.lblDigit2.Location = new System.Drawing.Point(4, 4);
			this.lblDigit2.Name = "lblDigit2";
			this.lblDigit2.Size = new System.Drawing.Size(16, 20);
			// 
			// pnlDigit3
			// 
			this.pnlDigit3.BackColor = System.Drawing.Color.Gray;
			this.pnlDigit3.Controls.Add(this.lblDigit3);
			this.pnlDigit3.Location = new System.Drawing.Point(56, 8);
			this.pnlDigit3.Name = "pnlDigit3";
			this.pnlDigit3.Size = new System.Drawing.Size(20, 28);
			// 
			// lblDigit3
			// 
			this.lblDigit3.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.lblDigit3.Location = new System.Drawing.Point(4, 4);
			this.lblDigit3.Name = "lblDigit3";
			this.lblDigit3.Size = new System.Drawing.Size(16, 20);
			// 
			// pnlDigit4
			// 
			this.pnlDigit4.BackColor = System.Drawing.Color.Gray;
			this.pnlDigit4.Controls.Add(this.lblDigit4);
			this.pnlDigit4.Location = new System.Drawing.Point(88, 8);
			this.pnlDigit4.Name = "pnlDigit4";
			this.pnlDigit4.Size = new System.Drawing.Size(20, 28);
			// 
			// lblDigit4
			// 
			this.lblDigit4.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.lblDigit4.Location = new System.Drawing.Point(4, 4);
			this.lblDigit4.Name = "lblDigit4";
			this.lblDigit4.Size = new System.Drawing.Size(16, 20);
			// 
			// pnlDigit7
			// 
			this.pnlDigit7.BackColor = System.Drawing.Color.Gray;
			this.pnlDigit7.Controls.Add(this.lblDigit7);
			this.pnlDigit7.Location = new System.Drawing.Point(168, 8);
			this.pnlDigit7.Name = "pnlDigit7";
			this.pnlDigit7.Size = new System.Drawing.Size(20, 28);
			// 
			// lblDigit7
			// 
			this.lblDigit7.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.lblDigit7.Location = new System.Drawing.Point(4, 4);
			this.lblDigit7.Name = "lblDigit7";
			this.lblDigit7.Size = new System.Drawing.Size(16, 20);
			// 
			// pnlDigit8
			// 
			this.pnlDigit8.BackColor = System.Drawing.Color.Gray;
			this.pnlDigit8.Controls.Add(this.lblDigit8);
			this.pnlDigit8.Location = new System.Drawing.Point(192, 8);
			this.pnlDigit8.Name = "pnlDigit8";
			this.pnlDigit8.Size = new System.Drawing.Size(20, 28);
			// 
			// lblDigit8
			// 
			this.lblDigit8.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.lblDigit8.Location = new System.Drawing.Point(4, 4);
			this.lblDigit8.Name = "lblDigit8";
			this.lblDigit8.Size = new System.Drawing.Size(16, 20);
			// 
			// pnlDigit5
			// 
			this.pnlDigit5.BackColor = System.Drawing.Color.Gray;
			this.pnlDigit5.Controls.Add(this.lblDigit5);
			this.pnlDigit5.Location = new System.Drawing.Point(112, 8);
			this.pnlDigit5.Name = "pnlDigit5";
			this.pnlDigit5.Size = new System.Drawing.Size(20, 28);
			// 
			// lblDigit5
			// 
			this.lblDigit5.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.lblDigit5.Location = new System.Drawing.Point(4, 4);
			this.lblDigit5.Name = "lblDigit5";
			this.lblDigit5.Size = new System.Drawing.Size(16, 20);
			// 
			// pnlDigit6
			// 
			this.pnlDigit6.BackColor = System.Drawing.Color.Gray;
			this.pnlDigit6.Controls.Add(this.lblDigit6);
			this.pnlDigit6.Location = new System.Drawing.Point(136, 8);
			this.pnlDigit6.Name = "pnlDigit6";
			this.pnlDigit6.Size = new System.Drawing.Size(20, 28);
			// 
			// lblDigit6
			// 
			this.lblDigit6.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.lblDigit6.Location = new System.Drawing.Point(4, 4);
			this.lblDigit6.Name = "lblDigit6";
			this.lblDigit6.Size = new System.Drawing.Size(16, 20);
			// 
			// pnlDigit9
			// 
			this.pnlDigit9.BackColor = System.Drawing.Color.Gray;
			this.pnlDigit9.Controls.Add(this.lblDigit9);
			this.pnlDigit9.Location = new System.Drawing.Point(216, 8);
			this.pnlDigit9.Name = "pnlDigit9";
			this.pnlDigit9.Size = new System.Drawing.Size(20, 28);
			// 
			// lblDigit9
			// 
			this.lblDigit9.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.lblDigit9.Location = new System.Drawing.Point(4, 4);
			this.lblDigit9.Name = "lblDigit9";
			this.lblDigit9.Size = new System.Drawing.Size(16, 20);
			// 
			// pnlDigit10
			// 
			this.pnlDigit10.BackColor = System.Drawing.Color.Gray;
			this.pnlDigit10.Controls.Add(this.lblDigit10);
			this.pnlDigit10.Location = new System.Drawing.Point(240, 8);
			this.pnlDigit10.Name = "pnlDigit10";
			this.pnlDigit10.Size = new System.Drawing.Size(20, 28);
			// 
			// lblDigit10
			// 
			this.lblDigit10.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
			this.lblDigit10.Location = new System.Drawing.Point(4, 4);
			this.lblDigit10.Name = "lblDigit10";
			this.lblDigit10.Size = new System.Drawing.Size(16, 20);
			// 
			// btnClear
			// 
			this.btnClear.Enabled = false;
			this.btnClear.Location = new System.Drawing.Point(168, 48);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(88, 28);
			this.btnClear.TabIndex = 2;
			this.btnClear.Text = "Cancel";
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// btnCheck
			// 
			this.btnCheck.Enabled = false;
			this.btnCheck.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
			this.btnCheck.Location = new System.Drawing.Point(168, 80);
			this.btnCheck.Name = "btnCheck";
			this.btnCheck.Size = new System.Drawing.Size(88, 28);
			this.btnCheck.TabIndex = 1;
			this.btnCheck.Text = "Check";
			this.btnCheck.Click += new System.EventHandler(this.btnCheck_Click);
			// 
			// lblStatus
			// 
			this.lblStatus.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblStatus.Location = new System.Drawing.Point(168, 120);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(96, 56);
			// 
			// AddLicense
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.DarkGray;
			this.ClientSize = new System.Drawing.Size(266, 184);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.btnCheck);
			this.Controls.Add(this.btnClear);
			this.Controls.Add(this.pnlDigit9);
			this.Controls.Add(this.pnlDigit10);
			this.Controls.Add(this.pnlDigit7);
			this.Controls.Add(this.pnlDigit8);
			this.Controls.Add(this.pnlDigit5);
			this.Controls.Add(this.pnlDigit6);
			this.Controls.Add(this.pnlDigit3);
			this.Controls.Add(this.pnlDigit4);
			this.Controls.Add(this.pnlDigit1);
			this.Controls.Add(this.btn0);
			this.Controls.Add(this.btn3);
			this.Controls.Add(this.btn2);
			this.Controls.Add(this.btn1);
			this.Controls.Add(this.btn6);
			this.Controls.Add(this.btn5);
			this.Controls.Add(this.btn4);
			this.Controls.Add(this.btn9);
			this.Controls.Add(this.btn8);
			this.Controls.Add(this.btn7);
			this.Controls.Add(this.pnlDigit2);
			this.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddLicense";
			this.Text = "Enter License Key";
			this.pnlDigit1.ResumeLayout(false);
			this.pnlDigit2.ResumeLayout(false);
			this.pnlDigit3.ResumeLayout(false);
			this.pnlDigit4.ResumeLayout(false);
			this.pnlDigit7.ResumeLayout(false);
			this.pnlDigit8.ResumeLayout(false);
			this.pnlDigit5.ResumeLayout(false);
			this.pnlDigit6.ResumeLayout(false);
			this.pnlDigit9.ResumeLayout(false);
			this.pnlDigit10.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
