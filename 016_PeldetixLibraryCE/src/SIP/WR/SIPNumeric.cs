/*
 * Shows a small numeric keypad dialog with a text box above a keypad picture. The constructor
 * builds the controls and registers the key layout on the picture. It then sizes the window to fit
 * the picture plus its title bar and centres it on the primary screen. No layout switching or
 * command override is defined here.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Peldetix.Library.CE.SIP.WR
{
	public class SIPNumeric : SIPBaseForm
	{
		#region Variables
		/// <summary>
		/// Required designer variable.
		/// </summary>
        private IContainer components;
        private PictureBox picKeyboard;
        private TextBox textBox1;
 		#endregion

		public SIPNumeric() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();
			// Fixing the outer size before measuring gives the TitleHeight formula below a known
			// frame; the final size computed afterwards replaces it.
			this.Size = new Size(145, 110);
			this.Keyboard=this.picKeyboard;

			this.DefineKeyBoardLayout();

			this.ControlBox = true;

			int TitleHeight = this.Size.Height - this.ClientSize.Height - (this.Size.Width- this.ClientSize.Width)/2;

			// With the picture 145x110 at (0,25), the window becomes 145 wide and 135 +
			// TitleHeight high.
			this.Size = new Size(this.picKeyboard.Size.Width + this.picKeyboard.Location.X , this.picKeyboard.Size.Height + this.picKeyboard.Location.Y  + TitleHeight);

			this.Location = new Point((Screen.PrimaryScreen.Bounds.Width - this.Size.Width) / 2, (Screen.PrimaryScreen.Bounds.Height - this.Size.Height) / 2);
		}
	
		#region Properties
		/// <summary>
		/// Title of the Form
		/// </summary>
		public string Title
		{
			get{return base.Text;}
			set{base.Text=value;}
		}

		/// <summary>
		/// Text in Textbox
		/// </summary>
		public string Text
		{
			// Text here means the text box contents; the caption is read and set through Title.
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
		private void DefineKeyBoardLayout()
		{
			// Row 1
			this.AddKey(new KeyDefinition( 19,  17, SIPBaseForm.Commands.Action_Up));
			this.AddKey(new KeyDefinition( 37,  17, SIPBaseForm.Commands.Action_Up));
			this.AddKey(new KeyDefinition( 55,  17, SIPBaseForm.Commands.Action_Up));
			this.AddKey(new KeyDefinition( 90,  17, SIPBaseForm.Commands.Action_CloseKeyboard));
            this.AddKey(new KeyDefinition( 107,  17, SIPBaseForm.Commands.Action_CloseKeyboard));
			this.AddKey(new KeyDefinition(125,  17, SIPBaseForm.Commands.Action_CloseKeyboard));

			// Row 2
			this.AddKey(new KeyDefinition( 19,  37, Keys.D7));
			this.AddKey(new KeyDefinition( 55,  37, Keys.D8));
			this.AddKey(new KeyDefinition( 90,  37, Keys.D9));
			this.AddKey(new KeyDefinition(125,  37, Keys.Back));

			// Row 3
			this.AddKey(new KeyDefinition( 19,  57, Keys.D4));
			this.AddKey(new KeyDefinition( 55,  57, Keys.D5));
			this.AddKey(new KeyDefinition( 90,  57, Keys.D6));
			this.AddKey(new KeyDefinition(125,  57, Keys.Subtract));

			// Row 4
			this.AddKey(new KeyDefinition( 19,  77, Keys.D1));
			this.AddKey(new KeyDefinition( 55,  77, Keys.D2));
			this.AddKey(new KeyDefinition( 90,  77, Keys.D3));
			// The byte cast makes this call bind to a KeyDefinition overload other than the Keys
			// ones used around it.
			this.AddKey(new KeyDefinition(125,  77, (byte) Keys.OemPeriod));

			// Row 5
			this.AddKey(new KeyDefinition( 19,  97,"00"));
			this.AddKey(new KeyDefinition( 55,  97, Keys.D0));
			this.AddKey(new KeyDefinition( 90,  97,"000"));
			this.AddKey(new KeyDefinition(125,  97, SIPBaseForm.Commands.Action_CloseKeyboard));

		}
		#endregion

		#region Disopse
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
		/// Builds the text box and keypad picture, loading the image by name. The client size set
		/// here is overridden by the constructor, and the caption set here can be changed by any
		/// caller through Title.
		/// </summary>
		private void InitializeComponent()
		{
			Library.CE.Resources.ComponentResourceManager resources = new Library.CE.Resources.ComponentResourceManager(typeof(SIPNumeric));
            this.picKeyboard = new PictureBox();
            this.textBox1 = new TextBox();
            
            this.SuspendLayout();
            // 
            // picKeyboard
            // 
            this.picKeyboard.Image = ((System.Drawing.Image)(resources.GetObject("picKeyboard.Image")));
            this.picKeyboard.Location = new Point(0, 25);
            this.picKeyboard.Name = "picKeyboard";
            this.picKeyboard.Size = new Size(145, 110);
            
            // 
            // textBox1
            // 
            this.textBox1.Location = new Point(1, 1);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(143, 23);
            this.textBox1.TabIndex = 1;
            
            // 
            // SIPNumeric
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.ClientSize = new Size(145, 135);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.picKeyboard);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SIPNumeric";
            base.Text = "Titel";
            
            this.ResumeLayout(false);
		}
		#endregion

	}
}
