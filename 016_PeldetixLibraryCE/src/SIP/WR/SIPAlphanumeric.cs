/*
 * Shows a fixed-size on-screen keyboard dialog with a text box above a keyboard picture, switching
 * between a letter-and-digit layout and a symbol-and-accent layout. The constructor builds the
 * controls, stacks both pictures at one spot, sizes the window to the standard picture, centres
 * it, then loads the standard layout. Each layout method clears the keys, shows its own picture,
 * makes it the Keyboard and registers its keys. UserDefinedCommand swaps layouts on the SymbKeybd
 * and StdKeybd commands, and returns to the standard layout after any other command string is sent
 * as text.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Peldetix.Library.CE.SIP.WR
{
	public class SIPAlphanumeric : SIPBaseForm
	{
		#region Variables
		/// <summary>
		/// Required designer variable.
		/// </summary>
        private IContainer components;
        private PictureBox picKeyboard;
        private PictureBox picKeyboardSymb;
        private TextBox textBox1;
		#endregion

		#region Constructors
		/// <summary>
		/// The order matters: InitializeComponent creates the pictures whose positions are read
		/// below, and the frame is measured only after ControlBox is set.
		/// </summary>
		public SIPAlphanumeric() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();

			this.ControlBox = true;
			// Moves the symbol picture from its designer position onto the standard one, so
			// swapping layouts only toggles which picture is visible.
			this.picKeyboardSymb.Location = this.picKeyboard.Location;

			// Outer minus client height counts the title bar plus the top and bottom borders; half
			// the width difference is one side border, which is subtracted. For example, an outer
			// 326x330 around a 320x297 client gives 33 - 3 = 30.
			int TitleHeight = this.Size.Height - this.ClientSize.Height - (this.Size.Width- this.ClientSize.Width)/2;

			// The window is sized from picKeyboard alone: with picKeyboard 320x109 at (0,27) and a
			// TitleHeight of 30, this gives 320x166, leaving the 27-pixel offset for the text box
			// above the picture.
			this.Size = new Size(this.picKeyboard.Size.Width + this.picKeyboard.Location.X , this.picKeyboard.Size.Height + this.picKeyboard.Location.Y  + TitleHeight);

			// Centres on the primary screen; for example, a 480-wide screen and a 320-wide form
			// give X = 80.
			this.Location = new Point((Screen.PrimaryScreen.Bounds.Width - this.Size.Width) / 2, (Screen.PrimaryScreen.Bounds.Height - this.Size.Height) / 2);

			this.CreateStandardKeyboard();
		}
		#endregion

		#region User commands
		/// <summary>
		/// This function can be used by inherited classes to add additional commands
		/// </summary>
		protected override void UserDefinedCommand(string Command,  ref bool Handled)
		{
			// Every branch marks the command handled. Any string other than the two layout
			// commands is typed as text and the standard layout then comes back, so on the symbol
			// layout each key press enters one symbol and returns to letters.
			switch (Command)
			{
				case "SymbKeybd":
					this.CreateSymbolicKeyboard();
					Handled = true;
					break;
				case "StdKeybd":
					this.CreateStandardKeyboard();
					Handled = true;
					break;
				default:
					this.SendText(Command);
					this.CreateStandardKeyboard();
					Handled = true;
					break;
			}
		}
	
		#endregion

		#region Properties
		/// <summary>
		/// Title of the Form
		/// </summary>
		public string Title
		{
			// Title maps to the form caption because Text below is redefined to mean the text box
			// contents.
			get{return base.Text;}
			set{base.Text=value;}
		}

		/// <summary>
		/// Text in Textbox
		/// </summary>
		public string Text
		{
			// Reading or setting Text through this type reaches textBox1, not the caption; code
			// holding a plain Form reference still gets the caption, because this property hides
			// rather than overrides.
			get{return this.textBox1.Text;}
			set{this.textBox1.Text=value;}
		}

		/// <summary>
		/// Textbox
		/// </summary>
		public TextBox TextBox
		{
			get{return this.textBox1;}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Create standard keyboard
		/// </summary>
		private void CreateStandardKeyboard()
		{
			// Both layout methods begin by clearing and then register every key again, so each
			// switch rebuilds the full key set for the picture being shown.
			this.ClearAllKeys();

			this.picKeyboard.Visible=true;
			this.picKeyboardSymb.Visible=false;

			this.Keyboard=this.picKeyboard;

			// Row 0
			this.AddKey(new KeyDefinition(280, 17, SIPBaseForm.Commands.Action_CloseKeyboard));
			this.AddKey(new KeyDefinition(305, 17, SIPBaseForm.Commands.Action_CloseKeyboard));

			this.AddKey(new KeyDefinition(280, 37,     SIPBaseForm.Commands.Action_Left));
			this.AddKey(new KeyDefinition(305, 37,     SIPBaseForm.Commands.Action_Left));

			this.AddKey(new KeyDefinition(280, 57,     SIPBaseForm.Commands.Action_Right));
			this.AddKey(new KeyDefinition(305, 57,     SIPBaseForm.Commands.Action_Right));

			this.AddKey(new KeyDefinition(280, 77,     SIPBaseForm.Commands.Action_Down));
			this.AddKey(new KeyDefinition(305, 77,     SIPBaseForm.Commands.Action_Down));

			this.AddKey(new KeyDefinition(280, 97,     SIPBaseForm.Commands.Action_Up));
			this.AddKey(new KeyDefinition(305, 97,     SIPBaseForm.Commands.Action_Up));

			// Row 1
			this.AddKey(new KeyDefinition(14, 19,    Keys.D1));
			this.AddKey(new KeyDefinition(38, 19,    Keys.D2));
			this.AddKey(new KeyDefinition(63, 19,    Keys.D3));
			this.AddKey(new KeyDefinition(87, 19,    Keys.D4));
			this.AddKey(new KeyDefinition(112, 19,   Keys.D5));
			this.AddKey(new KeyDefinition(135, 19,   Keys.D6));
			this.AddKey(new KeyDefinition(160, 19,   Keys.D7));
			this.AddKey(new KeyDefinition(184, 19,   Keys.D8));
			this.AddKey(new KeyDefinition(208, 19,   Keys.D9));
			this.AddKey(new KeyDefinition(232, 19,   Keys.D0));
			this.AddKey(new KeyDefinition(256, 19,   Keys. Back));

			// Second row
			this.AddKey(new KeyDefinition(14, 44,    "SymbKeybd"));
			this.AddKey(new KeyDefinition(38, 44,    Keys. Q));
			this.AddKey(new KeyDefinition(63, 44,    Keys. W));
			this.AddKey(new KeyDefinition(87, 44,    Keys. E));
			this.AddKey(new KeyDefinition(112, 44,   Keys. R));
			this.AddKey(new KeyDefinition(135, 44,   Keys. T));
			this.AddKey(new KeyDefinition(160, 44,   Keys. Y));
			this.AddKey(new KeyDefinition(184, 44,   Keys. U));
			this.AddKey(new KeyDefinition(208, 44,   Keys. I));
			this.AddKey(new KeyDefinition(232, 44,   Keys. O));
			this.AddKey(new KeyDefinition(256, 44,   Keys. P));

			// Third row
			this.AddKey(new KeyDefinition(14 , 68,   Keys. ShiftKey,true));
			this.AddKey(new KeyDefinition(38 , 68,   Keys. A));
			this.AddKey(new KeyDefinition(63 , 68,   Keys. S));
			this.AddKey(new KeyDefinition(87 , 68,   Keys. D));
			this.AddKey(new KeyDefinition(112, 68,   Keys. F));
			this.AddKey(new KeyDefinition(135, 68,   Keys. G));
			this.AddKey(new KeyDefinition(160, 68,   Keys. H));
			this.AddKey(new KeyDefinition(184, 68,   Keys. J));
			this.AddKey(new KeyDefinition(208, 68,   Keys. K));
			this.AddKey(new KeyDefinition(232, 68,   Keys. L));
			this.AddKey(new KeyDefinition(256, 68,   SIPBaseForm.Commands.Action_CloseKeyboard));

			// Fourth row
			this.AddKey(new KeyDefinition(14, 91,    Keys. Space));
			this.AddKey(new KeyDefinition(38, 91,    Keys. Z));
			this.AddKey(new KeyDefinition(63, 91,    Keys. X));
			this.AddKey(new KeyDefinition(87, 91,    Keys. C));
			this.AddKey(new KeyDefinition(112, 91,   Keys. V));
			this.AddKey(new KeyDefinition(135, 91,   Keys. B));
			this.AddKey(new KeyDefinition(160, 91,   Keys. N));
			this.AddKey(new KeyDefinition(184, 91,   Keys. M));
			this.AddKey(new KeyDefinition(208, 91,   ","));
			this.AddKey(new KeyDefinition(232, 91,   ":"));
			this.AddKey(new KeyDefinition(256, 91,   "."));
		}

		/// <summary>
		/// Create keyboard with symbols and national characters
		/// </summary>
		private void CreateSymbolicKeyboard()
		{
			this.ClearAllKeys();

			this.picKeyboardSymb.Visible=true;
			this.picKeyboard.Visible=false;

			this.Keyboard=this.picKeyboardSymb;


			// Row 0
			this.AddKey(new KeyDefinition(280, 17,   "StdKeybd"));
			this.AddKey(new KeyDefinition(305, 17,   "StdKeybd"));

			// Row 1
			this.AddKey(new KeyDefinition(14, 19,  "!"));
			this.AddKey(new KeyDefinition(38, 19,  "@"));
			this.AddKey(new KeyDefinition(63, 19,  "#"));
			this.AddKey(new KeyDefinition(87, 19,  "$"));
			this.AddKey(new KeyDefinition(112, 19, "%"));
			this.AddKey(new KeyDefinition(135, 19, "^"));
			this.AddKey(new KeyDefinition(160, 19, "&"));
			this.AddKey(new KeyDefinition(184, 19, "*"));
			this.AddKey(new KeyDefinition(208, 19, "/"));
			this.AddKey(new KeyDefinition(232, 19, "\\"));
			this.AddKey(new KeyDefinition(256, 19, "?"));

			// Second row
			this.AddKey(new KeyDefinition(14, 44,  "("));
			this.AddKey(new KeyDefinition(38, 44,  ")"));
			this.AddKey(new KeyDefinition(63, 44,  "["));
			this.AddKey(new KeyDefinition(87, 44,  "]"));
			this.AddKey(new KeyDefinition(112, 44, "{"));
			this.AddKey(new KeyDefinition(135, 44, "}"));
			this.AddKey(new KeyDefinition(160, 44, "£"));
			this.AddKey(new KeyDefinition(184, 44, "-"));
			this.AddKey(new KeyDefinition(208, 44, "="));
			this.AddKey(new KeyDefinition(232, 44, "|"));
			this.AddKey(new KeyDefinition(256, 44, "°"));
			// Rows two to four of this layout also use x = 280 and 305, positions that the
			// standard layout gives to its action keys.
			this.AddKey(new KeyDefinition(280, 44, "µ"));
			this.AddKey(new KeyDefinition(305, 44, "ß"));

 			// Third row
			this.AddKey(new KeyDefinition(14, 68,  ";"));
			this.AddKey(new KeyDefinition(38, 68,  ":"));
			this.AddKey(new KeyDefinition(63, 68,  "_"));
			this.AddKey(new KeyDefinition(87, 68,  "<"));
			this.AddKey(new KeyDefinition(112, 68, ">"));
			this.AddKey(new KeyDefinition(135, 68, "ä"));
			this.AddKey(new KeyDefinition(160, 68, "ö"));
			this.AddKey(new KeyDefinition(184, 68, "ü"));
			this.AddKey(new KeyDefinition(208, 68, "à"));
			this.AddKey(new KeyDefinition(232, 68, "á"));
			this.AddKey(new KeyDefinition(256, 68, "â"));
			this.AddKey(new KeyDefinition(280, 68, "ø"));
			this.AddKey(new KeyDefinition(305, 68, "Ω"));

			// Fourth row
			this.AddKey(new KeyDefinition(14, 91,  "ç"));
			this.AddKey(new KeyDefinition(38, 91,  "è"));
			this.AddKey(new KeyDefinition(63, 91,  "é"));
			this.AddKey(new KeyDefinition(87, 91,  "ê"));
			this.AddKey(new KeyDefinition(112, 91, "ï"));
			this.AddKey(new KeyDefinition(135, 91, "ò"));
			this.AddKey(new KeyDefinition(160, 91, "ó"));
			this.AddKey(new KeyDefinition(184, 91, "ô"));
			this.AddKey(new KeyDefinition(208, 91, "ù"));
			this.AddKey(new KeyDefinition(232, 91, "ú"));
			this.AddKey(new KeyDefinition(256, 91, "û"));
			this.AddKey(new KeyDefinition(280, 91, "§"));
			this.AddKey(new KeyDefinition(305, 91, "€"));
		}

		#endregion

		#region Disopse
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is disposed only when it is set and only on explicit disposal;
			// base.Dispose runs in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Designer
		/// <summary>
		/// Builds the text box and both keyboard pictures, loading their images by name through the
		/// library's ComponentResourceManager while layout is suspended. The client size and the
		/// symbol picture's position set here are replaced by the constructor, and scaling is
		/// relative to a 96 DPI design.
		/// </summary>
		private void InitializeComponent()
		{
			Library.CE.Resources.ComponentResourceManager resources = new Library.CE.Resources.ComponentResourceManager(typeof(SIPAlphanumeric));
			this.picKeyboard = new System.Windows.Forms.PictureBox();
			this.picKeyboardSymb = new System.Windows.Forms.PictureBox();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// picKeyboard
			// 
			this.picKeyboard.Image = ((System.Drawing.Image)(resources.GetObject("picKeyboard.Image")));
			this.picKeyboard.Location = new System.Drawing.Point(0, 27);
			this.picKeyboard.Name = "picKeyboard";
			this.picKeyboard.Size = new System.Drawing.Size(320, 109);
			// 
			// picKeyboardSymb
			// 
			this.picKeyboardSymb.Image = ((System.Drawing.Image)(resources.GetObject("picKeyboardSymb.Image")));
			this.picKeyboardSymb.Location = new System.Drawing.Point(0, 166);
			this.picKeyboardSymb.Name = "picKeyboardSymb";
			this.picKeyboardSymb.Size = new System.Drawing.Size(324, 111);
			this.picKeyboardSymb.Visible = false;
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(2, 2);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(315, 23);
			this.textBox1.TabIndex = 2;
			// 
			// SIPAlphanumeric
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode=AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(320, 297);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.picKeyboardSymb);
			this.Controls.Add(this.picKeyboard);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SIPAlphanumeric";
			base.Text = "Text Input";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
