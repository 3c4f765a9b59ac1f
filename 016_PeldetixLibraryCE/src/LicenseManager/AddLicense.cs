/*
 * A modal numeric keypad dialog collects a ten-digit license key, shows it one character per
 * label, and passes it to a RentTimeBase for checking. Digits come from the on-screen buttons or
 * from key presses routed through the base form's key handler. Both paths go through ProcessKey,
 * which appends to the shared _strValue string and redraws all ten labels. Once the key is full,
 * the digit buttons lock and Check becomes available. The check result picks a status message or,
 * on Ok, is handed to the overridable CheckCommand, while Delete removes one digit or resets the
 * whole entry.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Res;
using Peldetix.Library.CE.Settings;
using Rectangle = System.Drawing.Rectangle;

namespace Peldetix.Library.CE.LicenseManager
{
public class AddLicense : PopUpForm
{
	/// <summary>
	/// Key length, and also the count EnableDigitKeys uses to index buttons, so it must not exceed
	/// the ten buttons GetDigitButton can return.
	/// </summary>
	private const int KEY_LEN = 10;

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
	private System.Windows.Forms.Button btnOk;




	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		base.Dispose( disposing );
	}

	#region Windows CE Designer generated code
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
		this.btnOk = new System.Windows.Forms.Button();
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
		this.btn0.TabIndex = 1;
		this.btn0.TabStop = false;
		this.btn0.Text = "0";
		this.btn0.Click += new EventHandler(this.btn0_Click);
		// 
		// btn3
		// 
		this.btn3.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
		this.btn3.Location = new System.Drawing.Point(104, 112);
		this.btn3.Name = "btn3";
		this.btn3.Size = new System.Drawing.Size(44, 28);
		this.btn3.TabIndex = 4;
		this.btn3.TabStop = false;
		this.btn3.Text = "3";
		this.btn3.Click += new EventHandler(this.btn3_Click);
		// 
		// btn2
		// 
		this.btn2.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
		this.btn2.Location = new System.Drawing.Point(56, 112);
		this.btn2.Name = "btn2";
		this.btn2.Size = new System.Drawing.Size(44, 28);
		this.btn2.TabIndex = 3;
		this.btn2.TabStop = false;
		this.btn2.Text = "2";
		this.btn2.Click += new EventHandler(this.btn2_Click);
		// 
		// btn1
		// 
		this.btn1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
		this.btn1.Location = new System.Drawing.Point(8, 112);
		this.btn1.Name = "btn1";
		this.btn1.Size = new System.Drawing.Size(44, 28);
		this.btn1.TabIndex = 2;
		this.btn1.TabStop = false;
		this.btn1.Text = "1";
		this.btn1.Click += new EventHandler(this.btn1_Click);
		// 
		// btn6
		// 
		this.btn6.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
		this.btn6.Location = new System.Drawing.Point(104, 80);
		this.btn6.Name = "btn6";
		this.btn6.Size = new System.Drawing.Size(44, 28);
		this.btn6.TabIndex = 7;
		this.btn6.TabStop = false;
		this.btn6.Text = "6";
		this.btn6.Click += new EventHandler(this.btn6_Click);
		// 
		// btn5
		// 
		this.btn5.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
		this.btn5.Location = new System.Drawing.Point(56, 80);
		this.btn5.Name = "btn5";
		this.btn5.Size = new System.Drawing.Size(44, 28);
		this.btn5.TabIndex = 6;
		this.btn5.TabStop = false;
		this.btn5.Text = "5";
		this.btn5.Click += new EventHandler(this.btn5_Click);
		// 
		// btn4
		// 
		this.btn4.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
		this.btn4.Location = new System.Drawing.Point(8, 80);
		this.btn4.Name = "btn4";
		this.btn4.Size = new System.Drawing.Size(44, 28);
		this.btn4.TabIndex = 5;
		this.btn4.TabStop = false;
		this.btn4.Text = "4";
		this.btn4.Click += new EventHandler(this.btn4_Click);
		// 
		// btn9
		// 
		this.btn9.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
		this.btn9.Location = new System.Drawing.Point(104, 48);
		this.btn9.Name = "btn9";
		this.btn9.Size = new System.Drawing.Size(44, 28);
		this.btn9.TabIndex = 10;
		this.btn9.TabStop = false;
		this.btn9.Text = "9";
		this.btn9.Click += new EventHandler(this.btn9_Click);
		// 
		// btn8
		// 
		this.btn8.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
		this.btn8.Location = new System.Drawing.Point(56, 48);
		this.btn8.Name = "btn8";
		this.btn8.Size = new System.Drawing.Size(44, 28);
		this.btn8.TabIndex = 9;
		this.btn8.TabStop = false;
		this.btn8.Text = "8";
		this.btn8.Click += new EventHandler(this.btn8_Click);
		// 
		// btn7
		// 
		this.btn7.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
		this.btn7.Location = new System.Drawing.Point(8, 48);
		this.btn7.Name = "btn7";
		this.btn7.Size = new System.Drawing.Size(44, 28);
		this.btn7.TabIndex = 8;
		this.btn7.TabStop = false;
		this.btn7.Text = "7";
		this.btn7.Click += new EventHandler(this.btn7_Click);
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
		this.btnClear.TabIndex = 11;
		this.btnClear.Text = "Delete";
		this.btnClear.Click += new EventHandler(this.btnClear_Click);
		// 
		// btnCheck
		// 
		this.btnCheck.Enabled = false;
		this.btnCheck.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
		this.btnCheck.Location = new System.Drawing.Point(168, 80);
		this.btnCheck.Name = "btnCheck";
		this.btnCheck.Size = new System.Drawing.Size(88, 28);
		this.btnCheck.TabIndex = 0;
		this.btnCheck.Text = "Check";
		this.btnCheck.Click += new EventHandler(this.btnCheck_Click);
		// 
		// lblStatus
		// 
		this.lblStatus.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
		this.lblStatus.Location = new System.Drawing.Point(168, 120); 
		this.lblStatus.Name = "lblStatus"; 
		this.lblStatus.Size = new System.Drawing.Size(96, 31); 
		// 
		// btnOk
		// 
		this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.btnOk.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
		this.btnOk.Location = new System.Drawing.Point(168, 144);
		this.btnOk.Name = "btnOk";
		this.btnOk.Size = new System.Drawing.Size(88, 28);
		this.btnOk.TabIndex = 22;
		this.btnOk.Text = "Ok";
		// 
		// AddLicense
		// 
		this.AutoScaleMode = AutoScaleMode.Inherit;
		this.BackColor = System.Drawing.Color.DarkGray;
		this.ClientSize = new System.Drawing.Size(266, 184); 
		this.Controls.Add(this.btnOk);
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

	/// <summary>
	/// Digits entered so far as characters '0' to '9', never longer than KEY_LEN; every display,
	/// check and delete step reads it.
	/// </summary>
	private string _strValue = string.Empty;
	private Config _cfg;
	private RentTimeBase _rt;

	/// <summary>
	/// This constructor does not run InitializeComponent, so no controls exist and IsInitialized
	/// stays false.
	/// </summary>
	public AddLicense() { }

	/// <summary>
	/// True, wenn das Formular mit Config und RentTime aufgebaut wurde (nicht der leere
	/// Konstruktor).
	/// </summary>
	public bool IsInitialized { get; private set; }

	public AddLicense(Config cfg, RentTimeBase rt)
	{
		_cfg = cfg;
		_rt = rt;
		IsInitialized = true;

		// Controls exist only after this call, so the resource texts below must be assigned
		// afterwards; they replace the designer's captions.
		this.InitializeComponent();

		this.Text            = LibCERes.AddLic_Title;
		this.btnCheck.Text   = LibCERes.MB_btnCheck;
		this.btnClear.Text   = LibCERes.MB_btnClear;
		this.btnOk.Text      = LibCERes.MB_btnOK;
		// Key presses reach c_KeyPress through the base form's KeyPressHdl event once
		// EnableKeyHandler is set.
		EnableKeyHandler = true;
		KeyPressHdl += new KeyPressEventHandler(c_KeyPress);
	} 

	private void c_KeyPress(object sender, KeyPressEventArgs e)
	{
		char ch = e.KeyChar;
		if (ch >= '0' && ch <= '9')
		{
			// Subtracting 48 turns a digit character into its value: '7' is 55, giving 7.
			ProcessKey(ch - 48);
		}
		// Character 8 is backspace and 27 is escape.
		if (ch == 8)
		{
			ProcessBS();
		}
		if (ch == 27)
		{
			Close();
		}
	}

	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);
		// Centers the dialog on the screen: a width of 266 on a 320-wide screen gives Left 27.
		Left = (WinCE.ScreenWidth - this.Width) / 2;
		Top = (WinCE.ScreenHeight - this.Height) / 2;
	}
	
	private void btn0_Click(object sender, EventArgs e)
	{
		this.ProcessKey(0);
	}
	private void btn1_Click(object sender, EventArgs e)
	{
		this.ProcessKey(1);
	}
	private void btn2_Click(object sender, EventArgs e)
	{
		this.ProcessKey(2);
	}
	private void btn3_Click(object sender, EventArgs e)
	{
		this.ProcessKey(3);
	}
	private void btn4_Click(object sender, EventArgs e)
	{
		this.ProcessKey(4);
	}
	private void btn5_Click(object sender, EventArgs e)
	{
		this.ProcessKey(5);
	}
	private void btn6_Click(object sender, EventArgs e)
	{
		this.ProcessKey(6);
	}
	private void btn7_Click(object sender, EventArgs e)
	{
		this.ProcessKey(7);
	}
	private void btn8_Click(object sender, EventArgs e)
	{
		this.ProcessKey(8);
	}
	private void btn9_Click(object sender, EventArgs e)
	{
		this.ProcessKey(9);
	}

	private void btnClear_Click(object sender, EventArgs e)
	{
		this.Clear();
	}
	
	private void btnCheck_Click(object sender, EventArgs e)
	{
        short Command;
        ushort Options;
        short Delta;
        long KVer;
        CheckLicenseResult Result;

		// For these two fixed key values the CheckLicense overload with the extra "100000"
		// argument is used, and every other key goes to the plain overload.
		if( _strValue == "0856876859" || _strValue == "1635420763" )
		{
			Result = _rt.CheckLicense( _strValue, "100000", out Command, out Delta, out Options, out KVer);
		}
		else
		{
			Result = _rt.CheckLicense(_strValue, out Command, out Delta, out Options, out KVer);
		}
		
		// Check is switched off before the result is handled, so a key is submitted once. After a
		// failure the digits stay locked, and Delete, now carrying the clear-all caption, is the
		// way back.
		this.btnCheck.Enabled = false;
		switch (Result)
		{
			case CheckLicenseResult.Ok:
				this.DisableAll();
				// Ok results pass the returned command to CheckCommand, which does nothing in this
				// class.
				this.CheckCommand(Command);
				break;
			case CheckLicenseResult.FullLicense:
				this.DisableAll();
                this.SetStatus(string.Format(LibCERes.AddLic_FullLicensActivated, _rt.GetOptionString(Options)));
				break;
			case CheckLicenseResult.LicenseExtended:
				this.DisableAll();
                this.SetStatus(string.Format(LibCERes.AddLic_LicenseExtended, Delta, _rt.GetOptionString(Options)));
				break;
			case CheckLicenseResult.OptionNotAvailable:
                this.SetStatus(LibCERes.AddLic_OptionNotAvailable, true);
				break;
			case CheckLicenseResult.KeyAlreadyUsed:
                this.SetStatus(LibCERes.AddLic_KeyAlreadyUsed, true);
				break;
			case CheckLicenseResult.InvalidSignature:
			case CheckLicenseResult.InvalidCode:
                this.SetStatus(LibCERes.AddLic_InvalidKey, true);
				break;
			// Any other result leaves the status label as it was.
			default:
				break;
		}
	}

	private void ProcessKey(int nKeyValue)
	{
		// Extra digits beyond KEY_LEN are ignored.
		if (_strValue.Length >= KEY_LEN)
		{
			return;
		}
		_strValue += nKeyValue.ToString();
		RefreshValue();
		btnClear.Enabled = _strValue.Length > 0;
		// The tenth digit locks the keypad, enables Check and relabels Delete with the clear-all
		// text that Clear's reset branch later restores.
		if (_strValue.Length == KEY_LEN)
		{
			EnableDigitKeys(false);
			this.btnCheck.Enabled = true;
			this.btnCheck.Focus();
            this.btnClear.Text = LibCERes.AddLic_CommandClear;
		}
	}

	private void ProcessBS()
	{
		if (_strValue.Length == 0)
		{
			return;
		}
		// Drops one digit and redraws; button states are not changed here.
		_strValue = _strValue.Substring(0, _strValue.Length - 1);
		this.RefreshValue();
	}

	private void RefreshValue()
	{
		// Padding blanks the unused labels: "123" shows 1, 2, 3 followed by seven spaces.
		string tmpString = _strValue.PadRight(KEY_LEN, ' ');
		for (int nDigit = 0; nDigit < tmpString.Length; nDigit++)
		{
			this.WriteDigit(nDigit, tmpString[nDigit] );
		}
	}

	private void WriteDigit(int nDigit, char chValue)
	{
		Label digitLabel = this.GetDigitLabel(nDigit);
		if (digitLabel != null)
		{
			string newValue = chValue.ToString();
			// Assignment is skipped when the label already shows this character.
			if (newValue != digitLabel.Text)
			{
				digitLabel.Text = newValue;
			}
		}
	}

	/// <summary>
	/// Maps a zero-based position to its label, returning null outside 0 to 9, which WriteDigit
	/// ignores.
	/// </summary>
	private Label GetDigitLabel(int nDigit)
	{
		switch (nDigit)
		{
			case 0:
				return this.lblDigit1;
			case 1:
				return this.lblDigit2;
			case 2:
				return this.lblDigit3;
			case 3:
				return this.lblDigit4;
			case 4:
				return this.lblDigit5;
			case 5:
				return this.lblDigit6;
			case 6:
				return this.lblDigit7;
			case 7:
				return this.lblDigit8;
			case 8:
				return this.lblDigit9;
			case 9:
				return this.lblDigit10;
			default:
				return null;
		}
	}

	private Button GetDigitButton(int nDigit)
	{
		switch (nDigit)
		{
			case 0:
				return this.btn0;
			case 1:
				return this.btn1;
			case 2:
				return this.btn2;
			case 3:
				return this.btn3;
			case 4:
				return this.btn4;
			case 5:
				return this.btn5;
			case 6:
				return this.btn6;
			case 7:
				return this.btn7;
			case 8:
				return this.btn8;
			case 9:
				return this.btn9;
			default:
				return null;
		}
	}

	private void EnableDigitKeys(bool bEnabled)
	{
		for (int nDigit = 0; nDigit < KEY_LEN; nDigit++)
		{
			this.GetDigitButton(nDigit).Enabled = bEnabled;
		}
	}

	private void DisableAll()
	{
		this.EnableDigitKeys(false);
		this.btnCheck.Enabled = false;
	}

	protected void SetStatus(string strMessage)
	{
		this.SetStatus(strMessage, false);
	}

	/// <summary>
	/// Failures show in red, everything else in blue.
	/// </summary>
	protected void SetStatus(string strMessage, bool bFailure)
	{
		this.lblStatus.Text = strMessage;
		this.lblStatus.ForeColor = bFailure ? Color.Red : Color.Blue;
	}

	public void Clear()
	{
		// A partial key of one to nine digits loses only its last digit, and Delete is disabled
		// once nothing is left. A full key, for example after ten digits, is wiped in one press.
		if (_strValue.Length < KEY_LEN && _strValue.Length > 0)
		{
			_strValue = _strValue.Substring(0, _strValue.Length - 1);
			if (_strValue.Length == 0)
				btnClear.Enabled = false;
		}
		else
		{
			_strValue = string.Empty;
            btnClear.Text = LibCERes.AddLic_CommandDelete;
			btnClear.Enabled = false;
		}
		this.RefreshValue();
		// After either branch the keypad is unlocked, Check is disabled and the status line is
		// cleared.
		this.EnableDigitKeys(true);
		this.btnCheck.Enabled = false;
		this.SetStatus(string.Empty);
	}

	/// <summary>
	/// Subclasses can override this to act on the command returned by an Ok check.
	/// </summary>
	virtual protected void CheckCommand(short Command) 
	{ 
	}
}
}
