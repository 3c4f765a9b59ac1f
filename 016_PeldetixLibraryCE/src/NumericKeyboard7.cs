/*
 * Shows a modal on-screen keypad and returns the digits typed on it. GetCode resets the shared
 * static input, shows the form centred with a caption formatted from the caller's pattern, and
 * returns the input only when the dialog ends with OK. The twelve buttons and the hardware key
 * handler both edit the same static _input and refresh the caption through UpdateTitle. The
 * constructor uses fixed button grids for 320- and 800-pixel screens and derives one from the
 * client size otherwise.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Peldetix.Library.CE.Forms;

namespace Peldetix.Library.CE
{
  public class NumericKeyboard7: PopUpForm
  {
    /// <summary>
    /// These fields are static so GetCode can still read the result after the form is disposed.
    /// Because they are shared, only one keyboard can hold input at a time.
    /// </summary>
    static string fmtTitle;
    static string _input = string.Empty;

    private void SetButton(string Text, int X, int Y, EventHandler action)
    {
      Button button = new Button();
      button.Font = fnt;
      // Converts a grid cell to pixels. With the 320-wide values, button "6" at column 2, row 1
      // lands at x = 8 + (48+4)*2 = 112 and y = 8 + (32+4)*1 = 44.
      button.Location = new Point(X0 + (dX+sp)*X, Y0 + (dY+sp)*Y);
      button.Size = new System.Drawing.Size(dX, dY);
      button.TabStop = false;
      button.Text = Text;
      button.Click += new EventHandler(action);  
      this.Controls.Add(button);
    }

    private int X0 = 8;
    private int Y0 = 8;
    private int dX = 48; // x-rozmer tlačítka
    private int dY = 32; // y-rozmer tlačítka
    private int sp = 4; // rozteč (velikost mezery)
    private Font fnt = new Font("Tahoma", 12F, FontStyle.Regular) ;

    public NumericKeyboard7()
    {
      InitializeComponent();

        // The scaling to a 800x480 resolution was not working
        if (ExtendedForm.FullScreenSize.Width == 320)
        {
            // 168 = 8 + 3*48 + 2*4 + 8, so the three columns fit with an 8-pixel margin on each
            // side.
            ClientSize = new System.Drawing.Size(168, 159);
            fnt = new Font("Tahoma", 12F, FontStyle.Regular);
            sp = 4;
            X0 = Y0 = 8;
            dX = 48; // x-rozmer tlačítka
            dY = 32; // y-rozmer tlačítka
        } else if (ExtendedForm.FullScreenSize.Width == 800)
        {
            ClientSize = new System.Drawing.Size(378, 351);
            fnt = new Font("Tahoma", 24F, FontStyle.Regular);
            sp = 9;
            X0 = Y0 = 18;
            dX = 108; // x-rozmer tlačítka
            dY = 72; // y-rozmer tlačítka
        }
        else
        {

            // Fallback grid scaled from the current client area, all by integer division. For
            // 152x148 this gives sp = 3, X0 = Y0 = 6, dX = (152-18)/3 = 44 and dY = (148-21)/4 =
            // 31.
            sp = this.ClientSize.Width / 42; // rozteč (velikost mezery)
            X0 = sp * 2;

            dX = (this.ClientSize.Width - 6 * sp) / 3;

            Y0 = X0;
            dY = (this.ClientSize.Height - 7 * sp) / 4;
        }


        // uprava k lepsiemu rozoznávaniu KEY_EVENT

        SetButton("7", 0, 0, new EventHandler(this.btn_Click));
        SetButton("8", 1, 0, new EventHandler(this.btn_Click));
        SetButton("9", 2, 0, new EventHandler(this.btn_Click));
        SetButton("4", 0, 1, new EventHandler(this.btn_Click));
        SetButton("5", 1, 1, new EventHandler(this.btn_Click));
        SetButton("6", 2, 1, new EventHandler(this.btn_Click));
        SetButton("1", 0, 2, new EventHandler(this.btn_Click));
        SetButton("2", 1, 2, new EventHandler(this.btn_Click));
        SetButton("3", 2, 2, new EventHandler(this.btn_Click));
        SetButton("0", 1, 3, new EventHandler(this.btn_Click));
        // * clears everything typed so far, and # accepts the code with OK.
        SetButton("*", 0, 3, new EventHandler(this.btnAsterisk_Click));
        SetButton("#", 2, 3, new EventHandler(this.btnRomb_Click));

        this.EnableKeyHandler = true;
        this.KeyPressHdl += new KeyPressEventHandler(c_KeyPress);
    }
    private void c_KeyPress(object sender, KeyPressEventArgs e)
    {
      
      // Mirrors the buttons for hardware keys. Digits append, backspace (8) drops the last
      // character if there is one, Enter (0xD) confirms like #, and Escape (27) closes without OK,
      // so GetCode returns an empty string. All other characters are ignored.
      int kc = e.KeyChar;
      if (((char)kc) >= '0' && ((char)kc) <= '9')
      {
        _input += (char)kc;
        UpdateTitle();
      }
      if (kc == 8)
      {
        if (_input != "")
        {
          _input = _input.Substring(0, _input.Length - 1);
        }
        UpdateTitle();
      }
        if(kc == 0xD)
        {
            btnRomb_Click(null, null);
        }
        if(kc == 27)
        {
            Close();
        }
    }
    
    public static string GetCode(string strTitle)
    {
      _input = string.Empty;
      using (NumericKeyboard7 f = new NumericKeyboard7())
      {
        // fmtTitle must be set before UpdateTitle, which passes it to string.Format with _input as
        // argument {0}. For example, "Code: {0}" with input 12 shows "Code: 12".
        fmtTitle = strTitle;
        f.UpdateTitle();
        // Centres the form on the screen using the size it has after the constructor's layout.
        f.Location = new Point((WinCE.ScreenWidth - f.Width) / 2, (WinCE.ScreenHeight - f.Height) / 2);
        f.ShowDialog();
        if (f.DialogResult == DialogResult.OK)
          return _input;
      }
      return string.Empty;
    }
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
        // Detaches the key handler attached in the constructor before the base form is torn down.
        this.KeyPressHdl -= new KeyPressEventHandler(c_KeyPress);
        base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.SuspendLayout();
      
      this.AutoScaleMode = AutoScaleMode.Inherit;
      this.ClientSize = new System.Drawing.Size(152, 148);
      this.ControlBox = false;
      this.Font = new Font("Tahoma", 10F, FontStyle.Regular );
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "NumericKeyboard7";
      this.Text = "Numeric Keyboard";

      this.ResumeLayout(false);
    }
    #endregion
    private void UpdateTitle()
    {
      this.Text = string.Format(fmtTitle, _input);
    }
    private void btn_Click(object sender, EventArgs e)
    {
      // Each digit button's caption is the digit it adds.
      Button btn = sender as Button;
      _input = _input + btn.Text;
      UpdateTitle();
    }

    private void btnAsterisk_Click(object sender, EventArgs e)
    {
      _input = string.Empty;
      UpdateTitle();
    }
    // pridane ENTER
    private void btnRomb_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.OK;
      Close();
    }
    
  }
}
