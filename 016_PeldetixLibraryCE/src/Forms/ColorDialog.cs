/*
 * Color picker dialog that keeps one RGB color in step across three views: text boxes per channel,
 * scroll bars per channel ranged 0 to 255, and a preview panel. Palette swatches and the
 * SelectedColor setter write the channel texts, then RefreshColor copies valid texts to the scroll
 * bars and repaints the preview from the scroll bar values. Two flags stop text and scroll events
 * from feeding back into each other. OK closes with DialogResult.OK so the caller can read
 * SelectedColor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Peldetix.Library.CE.Forms
{
	public class ColorDialog : ExtendedForm
	{
		/// <summary>
		/// True while RefreshColor writes the scroll bar values, so the ValueChanged handlers do
		/// not write the text back and recurse.
		/// </summary>
		private bool _IgnoreEvent;
		/// <summary>
		/// True inside the SelectedColor setter, so the TextChanged handlers do not push each
		/// channel into its scroll bar before all three texts are written.
		/// </summary>
		private bool SelectedColorChanging;
		private Panel pnlColor;
		private Panel panel1;
		private Panel panel10;
		private Panel panel17;
		private Panel panel20;
		private Panel panel21;
		private Panel panel22;
		private Panel panel23;
		private Panel panel24;
		private Panel panel26;
		private Panel panel27;
		private Panel panel36;
		private Panel panel45;
		private Button btnOK;
		private TabControl tabColor;
		private TabPage tpgPalette;
		private TabPage tpgUserDefined;
		private Label lblBlue;
		private TextBox txtBlue;
		private HScrollBar scrBlue;
		private Label lblGreen;
		private TextBox txtGreen;
		private HScrollBar scrGreen;
		private Label lblRed;
		private TextBox txtRed;
		private HScrollBar scrRed;
		private Color _color = Color.Black;
		public ColorDialog()
		{
			InitializeComponent();

			this.Text = Peldetix.Library.CE.Res.LibCERes.SysColor_Titel;
			lblBlue.Text=Peldetix.Library.CE.Res.LibCERes.SysColor_Blue;
			lblGreen.Text=Peldetix.Library.CE.Res.LibCERes.SysColor_Green;
			lblRed.Text=Peldetix.Library.CE.Res.LibCERes.SysColor_Red;
			tpgPalette.Text=Peldetix.Library.CE.Res.LibCERes.SysColor_TabPalette;
			tpgUserDefined.Text=Peldetix.Library.CE.Res.LibCERes.SysColor_TabUserDefined;
			btnOK.Text=Peldetix.Library.CE.Res.LibCERes.MB_btnSet;

			WrapControl(this.tabColor);

			txtBlue.TextChanged += new EventHandler(txtBlue_TextChanged);
			txtGreen.TextChanged += new EventHandler(txtGreen_TextChanged);
			txtRed.TextChanged += new EventHandler(txtRed_TextChanged);

			CenterForm();
			// Only controls whose exact type is Panel get the handler, so pressing any palette
			// swatch selects that swatch's BackColor.
			foreach(Control ctl in GetAllChildControls(this.tpgPalette))
				if(ctl.GetType()==typeof(Panel))
					ctl.MouseDown += new MouseEventHandler(ColorPaletteMouseDown);
		}

		private void ColorPaletteMouseDown(object sender, MouseEventArgs e)
		{
			Panel pnl = (Panel)sender;
			this.SelectedColor = pnl.BackColor;
			RefreshColor();
		}

		public Color SelectedColor
		{
			set
			{
				SelectedColorChanging = true;
				_color = value;
				txtRed.Text = _color.R.ToString();
				txtGreen.Text = _color.G.ToString();
				txtBlue.Text = _color.B.ToString();
				RefreshColor();
				SelectedColorChanging=false;
			}
			get{ return _color;}
		}

		private void RefreshColor()
		{
			_IgnoreEvent = true;
			// A channel text that is not a number, or is outside the scroll bar's range, leaves
			// that bar as it is. For example, red text "300" with scrRed at 12 keeps 12, so the
			// preview shows 12 while the box still reads 300.
			scrRed.Value = ParseChannel(txtRed, scrRed);
			scrGreen.Value = ParseChannel(txtGreen, scrGreen);
			scrBlue.Value = ParseChannel(txtBlue, scrBlue);
			_IgnoreEvent = false;
			pnlColor.BackColor = Color.FromArgb(scrRed.Value, scrGreen.Value, scrBlue.Value);
			// _color is read back from the scroll bars, not from the texts, so after each refresh
			// SelectedColor matches the preview.
			_color = pnlColor.BackColor;
		}

		private static int ParseChannel(TextBox txt, HScrollBar scr)
		{
			try
			{
				int v = Convert.ToInt32(txt.Text);
				return (v < scr.Minimum || v > scr.Maximum) ? scr.Value : v;
			}
			catch { return scr.Value; }
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
		private void scrRed_ValueChanged(object sender, EventArgs e)
		{
			// Returns early during RefreshColor's own writes; otherwise a user scroll copies the
			// value into the text box and repaints.
			if(this._IgnoreEvent)
				return;
			txtRed.Text= scrRed.Value.ToString();
			RefreshColor();
		}

		private void scrGreen_ValueChanged(object sender, EventArgs e)
		{
			if(this._IgnoreEvent)
				return;
			txtGreen.Text= scrGreen.Value.ToString();
			RefreshColor();
		}

		private void scrBlue_ValueChanged(object sender, EventArgs e)
		{
			if(this._IgnoreEvent)
				return;
			txtBlue.Text= scrBlue.Value.ToString();
			RefreshColor();
		}

		private void txtRed_TextChanged(object sender, EventArgs e)
		{
			try
			{
				// Typed text sets the scroll bar, whose ValueChanged handler then rewrites the
				// text and refreshes. Text that is not a number or is out of range throws and is
				// swallowed, so the color stays unchanged.
				if(!this.SelectedColorChanging)
					scrRed.Value = Convert.ToInt32(txtRed.Text);
			}
			catch{}
		}

		private void txtGreen_TextChanged(object sender, EventArgs e)
		{
			try
			{
				if(!this.SelectedColorChanging)
					scrGreen.Value = Convert.ToInt32(txtGreen.Text);
			}
			catch{}
		}

		private void txtBlue_TextChanged(object sender, EventArgs e)
		{
			try
			{
				if(!this.SelectedColorChanging)
					scrBlue.Value = Convert.ToInt32(txtBlue.Text);
			}
			catch{}
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.pnlColor = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.tabColor = new System.Windows.Forms.TabControl();
			this.tpgPalette = new System.Windows.Forms.TabPage();
			this.panel10 = new System.Windows.Forms.Panel();
			this.panel45 = new System.Windows.Forms.Panel();
			this.panel36 = new System.Windows.Forms.Panel();
			this.panel20 = new System.Windows.Forms.Panel();
			this.panel21 = new System.Windows.Forms.Panel();
			this.panel22 = new System.Windows.Forms.Panel();
			this.panel23 = new System.Windows.Forms.Panel();
			this.panel24 = new System.Windows.Forms.Panel();
			this.panel26 = new System.Windows.Forms.Panel();
			this.panel27 = new System.Windows.Forms.Panel();
			this.panel17 = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.tpgUserDefined = new System.Windows.Forms.TabPage();
			this.lblBlue = new System.Windows.Forms.Label();
			this.txtBlue = new System.Windows.Forms.TextBox();
			this.scrBlue = new System.Windows.Forms.HScrollBar();
			this.lblGreen = new System.Windows.Forms.Label();
			this.txtGreen = new System.Windows.Forms.TextBox();
			this.scrGreen = new System.Windows.Forms.HScrollBar();
			this.lblRed = new System.Windows.Forms.Label();
			this.txtRed = new System.Windows.Forms.TextBox();
			this.scrRed = new System.Windows.Forms.HScrollBar();
			this.tabColor.SuspendLayout();
			this.tpgPalette.SuspendLayout();
			this.tpgUserDefined.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlColor
			// 
			this.pnlColor.Location = new System.Drawing.Point(8, 176);
			this.pnlColor.Name = "pnlColor";
			this.pnlColor.Size = new System.Drawing.Size(104, 28);
			// 
			// btnOK
			// 
			this.btnOK.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.btnOK.Location = new System.Drawing.Point(199, 179);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(57, 25);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// tabColor
			// 
			this.tabColor.Controls.Add(this.tpgPalette);
			this.tabColor.Controls.Add(this.tpgUserDefined);
			this.tabColor.Location = new System.Drawing.Point(8, 8);
			this.tabColor.Name = "tabColor";
			this.tabColor.SelectedIndex = 0;
			this.tabColor.Size = new System.Drawing.Size(248, 160);
			this.tabColor.TabIndex = 0;
			// 
			// tpgPalette
			// 
			this.tpgPalette.Controls.Add(this.panel10);
			this.tpgPalette.Controls.Add(this.panel45);
			this.tpgPalette.Controls.Add(this.panel36);
			this.tpgPalette.Controls.Add(this.panel20);
			this.tpgPalette.Controls.Add(this.panel21);
			this.tpgPalette.Controls.Add(this.panel22);
			this.tpgPalette.Controls.Add(this.panel23);
			this.tpgPalette.Controls.Add(this.panel24);
			this.tpgPalette.Controls.Add(this.panel26);
			this.tpgPalette.Controls.Add(this.panel27);
			this.tpgPalette.Controls.Add(this.panel17);
			this.tpgPalette.Controls.Add(this.panel1);
			this.tpgPalette.Location = new System.Drawing.Point(4, 25);
			this.tpgPalette.Name = "tpgPalette";
			this.tpgPalette.Size = new System.Drawing.Size(240, 131);
			this.tpgPalette.Text = "Palette";
			// 
			// panel10
			// 
			this.panel10.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.panel10.Location = new System.Drawing.Point(46, 8);
			this.panel10.Name = "panel10";
			this.panel10.Size = new System.Drawing.Size(36, 36);
			// 
			// panel45
			// 
			this.panel45.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.panel45.Location = new System.Drawing.Point(154, 8);
			this.panel45.Name = "panel45";
			this.panel45.Size = new System.Drawing.Size(36, 36);
			// 
			// panel36
			// 
			this.panel36.BackColor = System.Drawing.Color.Gray;
			this.panel36.Location = new System.Drawing.Point(118, 8);
			this.panel36.Name = "panel36";
			this.panel36.Size = new System.Drawing.Size(36, 36);
			// 
			// panel20
			// 
			this.panel20.BackColor = System.Drawing.Color.Magenta;
			this.panel20.Location = new System.Drawing.Point(190, 56);
			this.panel20.Name = "panel20";
			this.panel20.Size = new System.Drawing.Size(36, 36);
			// 
			// panel21
			// 
			this.panel21.BackColor = System.Drawing.Color.Blue;
			this.panel21.Location = new System.Drawing.Point(154, 56);
			this.panel21.Name = "panel21";
			this.panel21.Size = new System.Drawing.Size(36, 36);
			// 
			// panel22
			// 
			this.panel22.BackColor = System.Drawing.Color.Aqua;
			this.panel22.Location = new System.Drawing.Point(118, 56);
			this.panel22.Name = "panel22";
			this.panel22.Size = new System.Drawing.Size(36, 36);
			// 
			// panel23
			// 
			this.panel23.BackColor = System.Drawing.Color.Lime;
			this.panel23.Location = new System.Drawing.Point(82, 56);
			this.panel23.Name = "panel23";
			this.panel23.Size = new System.Drawing.Size(36, 36);
			// 
			// panel24
			// 
			this.panel24.BackColor = System.Drawing.Color.Yellow;
			this.panel24.Location = new System.Drawing.Point(10, 56);
			this.panel24.Name = "panel24";
			this.panel24.Size = new System.Drawing.Size(36, 36);
			// 
			// panel26
			// 
			this.panel26.BackColor = System.Drawing.Color.Red;
			this.panel26.Location = new System.Drawing.Point(46, 56);
			this.panel26.Name = "panel26";
			this.panel26.Size = new System.Drawing.Size(36, 36);
			// 
			// panel27
			// 
			this.panel27.BackColor = System.Drawing.Color.Silver;
			this.panel27.Location = new System.Drawing.Point(82, 8);
			this.panel27.Name = "panel27";
			this.panel27.Size = new System.Drawing.Size(36, 36);
			// 
			// panel17
			// 
			this.panel17.BackColor = System.Drawing.Color.Black;
			this.panel17.Location = new System.Drawing.Point(190, 8);
			this.panel17.Name = "panel17";
			this.panel17.Size = new System.Drawing.Size(36, 36);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Location = new System.Drawing.Point(10, 8);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(36, 36);
			// 
			// tpgUserDefined
			// 
			this.tpgUserDefined.Controls.Add(this.lblBlue);
			this.tpgUserDefined.Controls.Add(this.txtBlue);
			this.tpgUserDefined.Controls.Add(this.scrBlue);
			this.tpgUserDefined.Controls.Add(this.lblGreen);
			this.tpgUserDefined.Controls.Add(this.txtGreen);
			this.tpgUserDefined.Controls.Add(this.scrGreen);
			this.tpgUserDefined.Controls.Add(this.lblRed);
			this.tpgUserDefined.Controls.Add(this.txtRed);
			this.tpgUserDefined.Controls.Add(this.scrRed);
			this.tpgUserDefined.Location = new System.Drawing.Point(4, 25);
			this.tpgUserDefined.Name = "tpgUserDefined";
			this.tpgUserDefined.Size = new System.Drawing.Size(240, 131);
			this.tpgUserDefined.Text = "User Defined Colors";
			// 
			// lblBlue
			// 
			this.lblBlue.Location = new System.Drawing.Point(4, 56);
			this.lblBlue.Name = "lblBlue";
			this.lblBlue.Size = new System.Drawing.Size(40, 20);
			this.lblBlue.Text = "Blue";
			// 
			// txtBlue
			// 
			this.txtBlue.Location = new System.Drawing.Point(196, 56);
			this.txtBlue.Name = "txtBlue";
			this.txtBlue.Size = new System.Drawing.Size(40, 23);
			this.txtBlue.TabIndex = 1;
			this.txtBlue.Text = "0";
			// 
			// scrBlue
			// 
			this.scrBlue.LargeChange = 5;
			this.scrBlue.Location = new System.Drawing.Point(44, 56);
			this.scrBlue.Maximum = 255;
			this.scrBlue.Name = "scrBlue";
			this.scrBlue.Size = new System.Drawing.Size(144, 20);
			this.scrBlue.TabIndex = 2;
			this.scrBlue.ValueChanged += new System.EventHandler(this.scrBlue_ValueChanged);
			// 
			// lblGreen
			// 
			this.lblGreen.Location = new System.Drawing.Point(4, 32);
			this.lblGreen.Name = "lblGreen";
			this.lblGreen.Size = new System.Drawing.Size(40, 20);
			this.lblGreen.Text = "Green";
			// 
			// txtGreen
			// 
			this.txtGreen.Location = new System.Drawing.Point(196, 32);
			this.txtGreen.Name = "txtGreen";
			this.txtGreen.Size = new System.Drawing.Size(40, 23);
			this.txtGreen.TabIndex = 4;
			this.txtGreen.Text = "0";
			// 
			// scrGreen
			// 
			this.scrGreen.LargeChange = 5;
			this.scrGreen.Location = new System.Drawing.Point(44, 32);
			this.scrGreen.Maximum = 255;
			this.scrGreen.Name = "scrGreen";
			this.scrGreen.Size = new System.Drawing.Size(144, 20);
			this.scrGreen.TabIndex = 5;
			this.scrGreen.ValueChanged += new System.EventHandler(this.scrGreen_ValueChanged);
			// 
			// lblRed
			// 
			this.lblRed.Location = new System.Drawing.Point(4, 8);
			this.lblRed.Name = "lblRed";
			this.lblRed.Size = new System.Drawing.Size(40, 20);
			this.lblRed.Text = "Red";
			// 
			// txtRed
			// 
			this.txtRed.Location = new System.Drawing.Point(196, 8);
			this.txtRed.Name = "txtRed";
			this.txtRed.Size = new System.Drawing.Size(40, 23);
			this.txtRed.TabIndex = 7;
			this.txtRed.Text = "0";
			// 
			// scrRed
			// 
			this.scrRed.LargeChange = 5;
			this.scrRed.Location = new System.Drawing.Point(44, 8);
			this.scrRed.Maximum = 255;
			this.scrRed.Name = "scrRed";
			this.scrRed.Size = new System.Drawing.Size(144, 20);
			this.scrRed.TabIndex = 8;
			this.scrRed.ValueChanged += new System.EventHandler(this.scrRed_ValueChanged);
			// 
			// ColorDialog
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(266, 212);
			this.Controls.Add(this.tabColor);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.pnlColor);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ColorDialog";
			this.Text = "Color Selection";
			this.tabColor.ResumeLayout(false);
			this.tpgPalette.ResumeLayout(false);
			this.tpgUserDefined.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
