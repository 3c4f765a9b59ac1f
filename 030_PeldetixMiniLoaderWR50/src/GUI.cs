/*
 * Shows a small fixed-size dialog of seven buttons, where each click stores a command-line switch
 * string, sets the result to OK and closes the form. GetParameter builds the form, shows it
 * modally and returns the stored switch only when the dialog ended with OK. Otherwise it returns
 * an empty string.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;

namespace Peldetix.MiniLoader.WR50
{
   /// <summary>
   /// 使用者介面
   /// </summary>
	public class GUI : Form
	{
		private Button btnInstall;
		private Button btnUninstall;
		private Button btnDeleteAll;
		private Button btnDelete;
		private Button btnSuspend;
		private Button btnReboot;
		private Button btnCalib;
    /// <summary>
    /// Static, so it outlives the form instance that GetParameter creates and reads after
    /// ShowDialog returns. It is never cleared, but a non-OK close makes GetParameter ignore it.
    /// </summary>
    private static string _args = string.Empty;//送出的結果

    public GUI()
    {
        InitializeComponent();
    }

    #region 使用者介面
    #region Overrides

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
    }
    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.btnInstall = new System.Windows.Forms.Button();
        this.btnUninstall = new System.Windows.Forms.Button();
        this.btnDeleteAll = new System.Windows.Forms.Button();
        this.btnDelete = new System.Windows.Forms.Button();
        this.btnSuspend = new System.Windows.Forms.Button();
        this.btnReboot = new System.Windows.Forms.Button();
        this.btnCalib = new System.Windows.Forms.Button();

        //
        // btnInstall
        //
        this.btnInstall.Location = new System.Drawing.Point(16, 104);
        this.btnInstall.Text = "Install";
        this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);

        //
        // btnUninstall
        //
        this.btnUninstall.Location = new System.Drawing.Point(96, 104);
        this.btnUninstall.Text = "Uninstall";
        this.btnUninstall.Click += new System.EventHandler(this.btnUninstall_Click);

        //
        // btnDeleteAll
        //
        this.btnDeleteAll.Location = new System.Drawing.Point(96, 16);
        this.btnDeleteAll.Text = "Delete all";
        this.btnDeleteAll.Click += new System.EventHandler(this.btnDeleteAll_Click);

        //
        // btnDelete
        //
        this.btnDelete.Location = new System.Drawing.Point(16, 16);
        this.btnDelete.Text = "Delete";
        this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);

        //
        // btnSuspend
        //
        this.btnSuspend.Location = new System.Drawing.Point(96, 40);
        this.btnSuspend.Text = "Suspend";
        this.btnSuspend.Click += new System.EventHandler(this.btnSuspend_Click);

        //
        // btnReboot
        //
        this.btnReboot.Location = new System.Drawing.Point(16, 40);
        this.btnReboot.Text = "Reboot";
        this.btnReboot.Click += new System.EventHandler(this.btnReboot_Click);

        //
        // btnCalib
        //
        this.btnCalib.Location = new System.Drawing.Point(16, 64);
        this.btnCalib.Text = "Calib";
        this.btnCalib.Click += new System.EventHandler(this.btnCalib_Click);

        //
        // GUI
        //
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
        this.ClientSize = new System.Drawing.Size(186, 136);
        this.Controls.Add(this.btnCalib);
        this.Controls.Add(this.btnSuspend);
        this.Controls.Add(this.btnReboot);
        this.Controls.Add(this.btnDeleteAll);
        this.Controls.Add(this.btnDelete);
        this.Controls.Add(this.btnUninstall);
        this.Controls.Add(this.btnInstall);
        this.Location = new System.Drawing.Point(72, 48);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Text = "Peldetix WR50 MiniLoader";
        this.Load += new System.EventHandler(this.GUI_Load);

    }
    #endregion
    #endregion

    /// <summary>
    /// 執行參考用介面
    /// </summary>
    /// <returns></returns>
     public static string GetParameter()
     {
         GUI gui = new GUI();

         // Starts from None so that only a button handler's explicit OK counts as a choice.
         // Closing the window another way does not count.
         gui.DialogResult = DialogResult.None;
         gui.ShowDialog();

         if (gui.DialogResult == DialogResult.OK)
         {
             return _args;
         }
         else
         {
             return string.Empty;
         }
     }

    /// <summary>
    /// 置中視窗畫面
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
     private void GUI_Load(object sender, EventArgs e)
     {
         // Centers the form on a 320 by 240 area. For example, a form 200 wide gets Left = (320 -
         // 200) / 2 = 60.
         this.Left = (320 - this.Width) / 2;
         this.Top = (240 - this.Height) / 2;
     }


		private void btnInstall_Click(object sender, EventArgs e)
		{
			_args = "/i";
			this.DialogResult = DialogResult.OK;
			this.Close();			
		}

		private void btnUninstall_Click(object sender, EventArgs e)
		{
			_args = "/u";
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
      _args = "/d";
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void btnDeleteAll_Click(object sender, EventArgs e)
		{
			// Unlike the plain delete button, this sends the delete switch together with /a as one
			// space-separated string.
			_args = "/d /a";
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void btnReboot_Click(object sender, EventArgs e)
		{
      _args = "/r";
      this.DialogResult = DialogResult.OK;
      this.Close();
		}

		private void btnSuspend_Click(object sender, EventArgs e)
		{
			_args = "/s";
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void btnCalib_Click(object sender, EventArgs e)
		{
			_args = "/c";
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}
