/*
 * Shows a numeric keypad dialog with unit keys (micro, m, k and space) for entering a value with a
 * unit. The constructor builds the controls, registers the keys, then fits and centres the window.
 * UserDefinedCommand catches the unit commands, sends the unit after a space and hides the dialog,
 * so choosing a unit ends input.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Peldetix.Library.CE.SIP.WR
{
	public class SIPNumericUnits : Peldetix.Library.CE.SIP.WR.SIPBaseForm
    {
        private IContainer components;
        private PictureBox picKeyboard;
        private TextBox textBox1;
        /// <summary>
        /// UserDefinedCommand compares commands against both this value and a separate "µ" literal.
        /// </summary>
        private string mikro = 'μ'.ToString();

		#region Disopse

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        } 
		#endregion

		#region Designer
        private void InitializeComponent()
        {
            Library.CE.Resources.ComponentResourceManager resources = new Library.CE.Resources.ComponentResourceManager(typeof(SIPNumericUnits));
            this.picKeyboard= new PictureBox();
            this.textBox1= new TextBox();
            
            this.SuspendLayout();
            // 
            // picKeyboard
            // 
            this.picKeyboard.Image = ((System.Drawing.Image) (resources.GetObject("picKeyboard.Image")));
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
            // SIPNumericUnits
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.ClientSize = new Size(144, 136);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.picKeyboard);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SIPNumericUnits";
            base.Text = "Title";
            
            this.ResumeLayout(false);
        }
		#endregion

		
		#region Constructors
	    public SIPNumericUnits() : base()
		{
            this.InitializeComponent();
            // A fixed outer size before measuring gives the TitleHeight formula a known frame; the
            // final size computed afterwards replaces it.
            this.Size = new Size(145, 110);
            this.Keyboard=this.picKeyboard;

            this.DefineKeyBoard();

            this.ControlBox = true;

            int TitleHeight = this.Size.Height - this.ClientSize.Height - (this.Size.Width- this.ClientSize.Width)/2;

            // Example: a 145x110 picture at (0,25) with a TitleHeight of 26 gives a 145x161
            // window.
            this.Size = new Size(this.picKeyboard.Size.Width + this.picKeyboard.Location.X , this.picKeyboard.Size.Height + this.picKeyboard.Location.Y  + TitleHeight);

            this.Location = new Point((Screen.PrimaryScreen.Bounds.Width - this.Size.Width) / 2, (Screen.PrimaryScreen.Bounds.Height - this.Size.Height) / 2);
		}
		#endregion

        private void DefineKeyBoard()
        {
            // Row 1
            this.AddKey(new KeyDefinition(19,  17, Commands.Action_Up));
            this.AddKey(new KeyDefinition(37,  17, Commands.Action_Up));
            this.AddKey(new KeyDefinition(70,  17, Commands.Action_CloseKeyboard));
            this.AddKey(new KeyDefinition(90,  17, Commands.Action_CloseKeyboard));
            this.AddKey(new KeyDefinition(125, 17, Keys.Back));

            // Row 2
            this.AddKey(new KeyDefinition(19,  37, Keys.D7));
            this.AddKey(new KeyDefinition(55,  37, Keys.D8));
            this.AddKey(new KeyDefinition(90,  37, Keys.D9));
            // The right-column unit keys carry strings that UserDefinedCommand matches.
            this.AddKey(new KeyDefinition(125, 37, this.mikro));

            // Row 3
            this.AddKey(new KeyDefinition(19,  57, Keys.D4));
            this.AddKey(new KeyDefinition(55,  57, Keys.D5));
            this.AddKey(new KeyDefinition(90,  57, Keys.D6));
            this.AddKey(new KeyDefinition(125, 57, "m"));

            // Row 4
            this.AddKey(new KeyDefinition(19,  77, Keys.D1));
            this.AddKey(new KeyDefinition(55,  77, Keys.D2));
            this.AddKey(new KeyDefinition(90,  77, Keys.D3));
            this.AddKey(new KeyDefinition(125, 77, " "));

            // Row 5
            this.AddKey(new KeyDefinition(19,  97, Keys.Subtract));
            this.AddKey(new KeyDefinition(55,  97, Keys.D0));
            this.AddKey(new KeyDefinition(90,  97, (byte) Keys.OemPeriod));
            this.AddKey(new KeyDefinition(125, 97, "k"));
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

        /// <summary>
        /// This function can be used by inherited classes to add additional commands
        /// </summary>
        protected override void UserDefinedCommand(string Command, ref bool Handled)
        {
            // Only the unit strings are matched; any other command leaves Handled untouched. "k"
            // sends the text " k", while the space key sends nothing but still hides the dialog.
            if (Command == "µ" || Command == mikro || Command == "m" || Command == " " || Command == "k")
            {
                Handled = true;
                if (Command != " ") this.SendText(" " + Command);
                // Hiding rather than closing ends input while leaving the form and its text box
                // available for the caller to read.
                Hide();
            }
        }
    }
}
