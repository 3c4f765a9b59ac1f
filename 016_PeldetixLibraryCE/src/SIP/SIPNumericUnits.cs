/*
 * Soft input panel drawn from a keyboard image. It offers digits, minus, backspace, unit-change
 * commands and unit keys for mikro, "m", "k" and space. The constructor hands the image to the
 * base class as Keyboard and registers key definitions with AddKey. Each definition pairs an x,y
 * position on the image with a key code, a base-class command, a byte or a string. Strings that
 * reach UserDefinedCommand as unit keys are handled here: the unit is sent after a leading space
 * and the panel hides. Any other command leaves Handled as it was.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;


namespace Peldetix.Library.CE.SIP
{
	public class SIPNumericUnits : SIP.SIPBaseForm
	{
		private System.Windows.Forms.PictureBox picKeyboard;
        /// <summary>
        /// UserDefinedCommand accepts this string as well as its own separate literal.
        /// </summary>
        private string mikro = 'μ'.ToString();
		private System.ComponentModel.IContainer components;

		#region Konstruktion/Destruktion
        public SIPNumericUnits()
        {
            InitializeComponent();
            // Resizes the form after InitializeComponent, overriding the designer's size.
            this.Size = new System.Drawing.Size(145, 110);

            //
            // Notwendig für Erweiterung der Laufzeitumgebung: Bezeichner des initialisierten
            // Bilds zur internen Keyboard-Controlval zuweisen.
            //
            this.Keyboard = picKeyboard;

            //
            // Serviceaufrufe wie Größe und Position eicht notwendig da die passende Definition
            // anhand der Bilddaten erfolgt
            //

            //
            // Zuordnungstabelle für Keyboardpositionen erstellen siehe auch die Kommando-Konstanten
            // der SIPBaseForm-Klasse!!
            //

            this.AddKey(new SIP.SIPBaseForm.KeyDefinition(19, 17, SIP.SIPBaseForm.Commands.CmdToUnits));
            // Top row: two positions send CmdToUnits, two send CmdToUnits2, and the rightmost is
            // backspace.
            this.AddKey(new SIP.SIPBaseForm.KeyDefinition(37, 17, SIP.SIPBaseForm.Commands.CmdToUnits));
            this.AddKey(new SIP.SIPBaseForm.KeyDefinition(70, 17, SIP.SIPBaseForm.Commands.CmdToUnits2));
            this.AddKey(new SIP.SIPBaseForm.KeyDefinition(90, 17, SIP.SIPBaseForm.Commands.CmdToUnits2));
            this.AddKey(new SIP.SIPBaseForm.KeyDefinition(125, 17, System.Windows.Forms.Keys.Back));

            // Digit rows run at y 37, 57 and 77 with x columns 19, 55 and 90. Column 125 holds the
            // unit keys.
            this.AddKey(new SIP.SIPBaseForm.KeyDefinition(19, 37, System.Windows.Forms.Keys.D7));
            this.AddKey(new SIP.SIPBaseForm.KeyDefinition(55, 37, System.Windows.Forms.Keys.D8));
            this.AddKey(new SIP.SIPBaseForm.KeyDefinition(90, 37, System.Windows.Forms.Keys.D9));
            this.AddKey(new SIP.SIPBaseForm.KeyDefinition(125, 37, mikro));

            this.AddKey(new SIP.SIPBaseForm.KeyDefinition(19, 57, System.Windows.Forms.Keys.D4));
            this.AddKey(new SIP.SIPBaseForm.KeyDefinition(55, 57, System.Windows.Forms.Keys.D5));
            this.AddKey(new SIP.SIPBaseForm.KeyDefinition(90, 57, System.Windows.Forms.Keys.D6));
            this.AddKey(new SIP.SIPBaseForm.KeyDefinition(125, 57, "m"));

            this.AddKey(new SIP.SIPBaseForm.KeyDefinition(19, 77, System.Windows.Forms.Keys.D1));
            this.AddKey(new SIP.SIPBaseForm.KeyDefinition(55, 77, System.Windows.Forms.Keys.D2));
            this.AddKey(new SIP.SIPBaseForm.KeyDefinition(90, 77, System.Windows.Forms.Keys.D3));
            // The space key sends nothing. It only closes the panel, as handled in
            // UserDefinedCommand.
            this.AddKey(new SIP.SIPBaseForm.KeyDefinition(125, 77, " "));

            // Bottom row at y 97.
            this.AddKey(new SIP.SIPBaseForm.KeyDefinition(19, 97, System.Windows.Forms.Keys.Subtract));
            this.AddKey(new SIP.SIPBaseForm.KeyDefinition(55, 97, System.Windows.Forms.Keys.D0));
            this.AddKey(new SIP.SIPBaseForm.KeyDefinition(90, 97, (byte)190));
            this.AddKey(new SIP.SIPBaseForm.KeyDefinition(125, 97, "k"));
            
        }
		#endregion

        #region -------------- Overridings ----------------------------------

        /// <summary>
        /// Claims the unit commands by setting Handled to true. For all other commands the flag is
        /// left untouched.
        /// </summary>
        protected override void UserDefinedCommand(string Command, ref bool Handled)
        {
            if (Command == "µ" || Command == mikro || Command == "m" || Command == " " || Command == "k")
            {
                Handled = true;
                if (Command != " ")
                {
                    // The leading space separates the unit from the number typed before it. Typing
                    // 12 and then "k" sends " k", which gives "12 k".
                    SendText(" " + Command);
                }
                // Any unit key, including space, closes the panel.
                Hide();
            }
        }

        #endregion -------------- Overridings ------------------------------

        #region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases designer components before the base class cleans up.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Peldetix.Library.CE.Resources.ComponentResourceManager resources = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(SIPNumericUnits));
			this.picKeyboard = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// picKeyboard
			// 
			this.picKeyboard.Image = ((System.Drawing.Image)(resources.GetObject("picKeyboard.Image")));
			this.picKeyboard.Location = new System.Drawing.Point(0, 0);
			this.picKeyboard.Name = "picKeyboard";
			this.picKeyboard.Size = new System.Drawing.Size(169, 125);
			// 
			// SIPNumericUnits
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(211, 142);
			this.ControlBox = false;
			this.Controls.Add(this.picKeyboard);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SIPNumericUnits";
			this.ResumeLayout(false);
		}
		#endregion
		#endregion

	}
}
