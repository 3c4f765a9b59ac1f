/// <summary>
/// Numeric keyboard for text-entry.
/// </summary>
/// <remarks>To open modal use Show of NumericKeyboard dialog.
/// </remarks>
using System;
using System.Windows.Forms;

namespace WR50.config.Peldetix.Library.CE
{
/// <summary>
/// A modal 3×4 keypad form. Digit buttons append to one shared buffer, * clears it and # confirms,
/// and the static Show method returns the buffer only on confirmation.
/// </summary>
public class NumericKeyboard : Form
{
	private System.Windows.Forms.Button btn0;
	private System.Windows.Forms.Button btn1;
	private System.Windows.Forms.Button btn2;
	private System.Windows.Forms.Button btn3;
	private System.Windows.Forms.Button btn4;
	private System.Windows.Forms.Button btn5;
	private System.Windows.Forms.Button btn6;
	private System.Windows.Forms.Button btn7;
	private System.Windows.Forms.Button btn8;
	private System.Windows.Forms.Button btn9;
	private System.Windows.Forms.Button btnAsterisk;
	private System.Windows.Forms.Button btnRomb;
	/// <summary>
	/// Static, so every instance shares one buffer; Show resets it before each dialog, which allows
	/// only one keyboard to be entered at a time.
	/// </summary>
	private static string _input=string.Empty;
	public NumericKeyboard()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Each digit handler appends one character with no length limit, so the result may be any run
	/// of digits.
	/// </summary>
	private void btn0_Click(System.Object sender, System.EventArgs e)
	{
		_input += "0";
	}

	private void btn1_Click(System.Object sender, System.EventArgs e)
	{
		_input += "1";
	}

	private void btn2_Click(System.Object sender, System.EventArgs e)
	{
		_input += "2";
	}

	private void btn3_Click(System.Object sender, System.EventArgs e)
	{
		_input += "3";
	}

	private void btn4_Click(System.Object sender, System.EventArgs e)
	{
		_input += "4";
	}

	private void btn5_Click(System.Object sender, System.EventArgs e)
	{
		_input += "5";
	}

	private void btn6_Click(System.Object sender, System.EventArgs e)
	{
		_input += "6";
	}

	private void btn7_Click(System.Object sender, System.EventArgs e)
	{
		_input += "7";
	}

	private void btn8_Click(System.Object sender, System.EventArgs e)
	{
		_input += "8";
	}

	private void btn9_Click(System.Object sender, System.EventArgs e)
	{
		_input += "9";
	}

	private void btnAsterisk_Click(System.Object sender, System.EventArgs e)
	{
		// Clears the whole entry; there is no single-character delete.
		_input = string.Empty;
	}

	private void btnRomb_Click(System.Object sender, System.EventArgs e)
	{
		// Setting DialogResult to OK is what makes Show return the buffer; with ControlBox off, #
		// is the only button that does so.
		this.DialogResult = DialogResult.OK;
		this.Close();
	}
	/// <summary>
	/// Check if entered value matches given value.
	/// </summary>
	/// <param name="strTitle"></param>
	/// <param name="strExpectedValue"></param>
	/// <returns></returns>
	/// <remarks></remarks>
	public static bool Check(string strTitle, string strExpectedValue)
	{
		// A null expected value counts as empty, so an entry confirmed with no digits matches both
		// null and "".
		return Show(strTitle) == (strExpectedValue ?? string.Empty);
	}


	/// <summary>
	/// Dispose of the form and other released resources.
	/// </summary>
	/// <param name="disposing"></param>
	/// <remarks></remarks>
	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);

	}

	//
	// Required by the Windows Form Designer
	private void InitializeComponent()
	{
		this.btn7 = new System.Windows.Forms.Button();
		this.btn8 = new System.Windows.Forms.Button();
		this.btn9 = new System.Windows.Forms.Button();
		this.btn6 = new System.Windows.Forms.Button();
		this.btn5 = new System.Windows.Forms.Button();
		this.btn4 = new System.Windows.Forms.Button();
		this.btn3 = new System.Windows.Forms.Button();
		this.btn2 = new System.Windows.Forms.Button();
		this.btn1 = new System.Windows.Forms.Button();
		this.btnRomb = new System.Windows.Forms.Button();
		this.btnAsterisk = new System.Windows.Forms.Button();
		this.btn0 = new System.Windows.Forms.Button();
		this.btn7.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular);
		this.btn7.Location = new System.Drawing.Point(8, 8);
		this.btn7.Size = new System.Drawing.Size(44, 28);
		this.btn7.Text = "7";
		this.btn7.Click += new System.EventHandler(btn7_Click);
        btn8.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular);
        btn8.Location = new System.Drawing.Point(56,8);
        btn8.Size = new System.Drawing.Size(44,28);
        btn8.Text = "8";
        btn8.Click += new System.EventHandler(btn8_Click);
        btn9.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular);
        btn9.Location = new System.Drawing.Point(104,8);
        btn9.Size = new System.Drawing.Size(44,28);
        btn9.Text = "9";
        btn9.Click += new System.EventHandler(btn9_Click);
        btn6.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular);
        btn6.Location = new System.Drawing.Point(104,40);
        btn6.Size = new System.Drawing.Size(44,28);
        btn6.Text = "6";
        btn6.Click += new System.EventHandler(btn6_Click);
        btn5.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular);
        btn5.Location = new System.Drawing.Point(56,40);
        btn5.Size = new System.Drawing.Size(44,28);
        btn5.Text = "5";
        btn5.Click += new System.EventHandler(btn5_Click);
        btn4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular);
        btn4.Location = new System.Drawing.Point(8,40);
        btn4.Size = new System.Drawing.Size(44,28);
        btn4.Text = "4";
        btn4.Click += new System.EventHandler(btn4_Click);
        btn3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular);
        btn3.Location = new System.Drawing.Point(104,72);
        btn3.Size = new System.Drawing.Size(44,28);
        btn3.Text = "3";
        btn3.Click += new System.EventHandler(btn3_Click);
        btn2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular);
        btn2.Location = new System.Drawing.Point(56,72);
        btn2.Size = new System.Drawing.Size(44,28);
        btn2.Text = "2";
        btn2.Click += new System.EventHandler(btn2_Click);
        btn1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular);
        btn1.Location = new System.Drawing.Point(8,72);
        btn1.Size = new System.Drawing.Size(44,28);
        btn1.Text = "1";
        btn1.Click += new System.EventHandler(btn1_Click);
        btnRomb.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular);
        btnRomb.Location = new System.Drawing.Point(104,104);
        btnRomb.Size = new System.Drawing.Size(44,28);
        btnRomb.Text = "#";
        btnRomb.Click += new System.EventHandler(btnRomb_Click);
        btnAsterisk.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular);
        btnAsterisk.Location = new System.Drawing.Point(8,104);
        btnAsterisk.Size = new System.Drawing.Size(44,28);
        btnAsterisk.Text = "*";
        btnAsterisk.Click += new System.EventHandler(btnAsterisk_Click);
        btn0.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular);
        btn0.Location = new System.Drawing.Point(56,104);
        btn0.Size = new System.Drawing.Size(44,28);
        btn0.Text = "0";
        btn0.Click += new System.EventHandler(btn0_Click);

		this.ClientSize = new System.Drawing.Size(154, 140);
		this.ControlBox = false;
		this.Controls.Add(this.btn0);
		this.Controls.Add(this.btnRomb);
		this.Controls.Add(this.btnAsterisk);
		this.Controls.Add(this.btn3);
		this.Controls.Add(this.btn2);
		this.Controls.Add(this.btn1);
		this.Controls.Add(this.btn6);
		this.Controls.Add(this.btn5);
		this.Controls.Add(this.btn4);
		this.Controls.Add(this.btn9);
		this.Controls.Add(this.btn8);
		this.Controls.Add(this.btn7);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Text = "NumericKeyboard";
	}
	/// <summary>
	/// Show NumericKeyboard modal and return entered text..
	/// </summary>
	/// <param name="strTitle">Title of the keyboard</param>
	/// <returns>entered text or nothing</returns>
	/// <remarks>Usage: 
	/// myValue = NumericKeyboard.Show("Title of the keyboard")
	/// </remarks>
	public static string Show(string strTitle)
	{
		// Cleared first so digits from an earlier dialog never leak into this one.
		_input = string.Empty;
		NumericKeyboard numericKeyboard = new NumericKeyboard();
		numericKeyboard.Text = strTitle;
		// Centres the form on a 320×240 screen; for a form 160 pixels wide, X is (320−160)/2 = 80.
		numericKeyboard.Location = new System.Drawing.Point((int)Math.Round((320 - numericKeyboard.Width) / 2.0), (int)Math.Round((240 - numericKeyboard.Height) / 2.0));
		numericKeyboard.ShowDialog();
		// Any close other than # returns the empty string instead of the typed digits.
		if (numericKeyboard.DialogResult == DialogResult.OK)
			return _input;
		return string.Empty;
	}

}
}
