/*
 * Shows an on-screen keyboard as one of two bitmaps, a standard alphanumeric layout or a symbol
 * layout, and maps pixel points on the shown bitmap to keys or command strings through the
 * inherited AddKey and ClearAllKeys. Command strings reaching UserDefinedCommand either switch
 * between the two layouts or are typed as text, after which the standard layout comes back. Each
 * layout method clears the previous key map before registering its own, so only one layout's keys
 * are active at a time.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Peldetix.Library.CE.SIP
{
	/// <summary>
	/// SIPAlphanumeric is the standard GUI for the Alphanumeric SIP
	/// The bitmaps for this GUI are designed with the following format:
	/// 320 x 107
	/// </summary>
	public class SIPAlphanumeric : SIPBaseForm
	{
		#region Win32 Constructor
		/// <summary>
		/// SIPAlphanumeric
		/// </summary>
		public SIPAlphanumeric() 
		{
			// The designer places the symbol bitmap at (0,166) in a 361x334 client area; the lines
			// below move both bitmaps to the origin and shrink the form to 320x107, so the two
			// images overlap and only their Visible flags decide which one is seen.
			InitializeComponent();
			//
			// Initialize the background images
			this.picKeyboard.Location = new Point(0,0);
			// Without this, the symbol bitmap would stay 166 pixels down and fall outside the
			// 107-pixel-high form.
			this.picKeyboardSymb.Location = new Point(0,0);
			this.Size = new System.Drawing.Size(320,107);
			//
			CreateStandardKeyboard();
		}
		#endregion

		#region Win32 HandleCommands
		/// <summary>
		/// UserDefinedCommands
		/// </summary>
		/// <param name="Command"></param>
		/// <param name="Handled"></param>
		protected override void UserDefinedCommand(string Command,ref bool Handled)
		{
			#region BT Commands
			// The outer switch's default runs the inner switch, so both layout-switch commands are
			// checked before any string is treated as text to type.
			switch(Command)
			{
				// Switches to the symbol layout and returns at once, so "SymbKeybd" itself is
				// never sent as text.
				case "SymbKeybd":
					CreateSymbolicKeyboard();
					Handled = true;
					return;
				default:
					#region Local Commands
					// "StdKeybd" is registered only in the symbol layout, as its way back to the
					// standard keys.
					switch(Command)
					{
						case "StdKeybd":
							CreateStandardKeyboard();
							Handled = true;
							return;
						default:
							break;
					}
					#endregion
					break;
			}
			#endregion
		
			#region User text strings
			// Any other command string is typed as given; for example, pressing the "€" point in
			// the symbol layout sends "€" here.
			SendText(Command);
			// After each typed string the standard layout is rebuilt, so the symbol layout lasts
			// for one character only.
			CreateStandardKeyboard();
			Handled = true;
			#endregion
		}
		#endregion

		#region Win32 StandardKeyboardCommands
		/// <summary>
		/// CreateStandardKeyboard
		/// </summary>
		private void CreateStandardKeyboard()
		{
			// Clear all the keys
			ClearAllKeys();
			//
			this.picKeyboard.Visible = true;
			this.picKeyboardSymb.Visible = false;
			// Hands the visible bitmap to the base class as the keyboard surface that the key
			// points refer to.
			this.Keyboard = this.picKeyboard;
			//
			AddKey(new KeyDefinition(280,17,SIPBaseForm.Commands.ESC));
			AddKey(new KeyDefinition(305,17,SIPBaseForm.Commands.ESC));
			AddKey(new KeyDefinition(280,37,SIPBaseForm.Commands.Fn1));
			AddKey(new KeyDefinition(305,37,SIPBaseForm.Commands.Fn1));
			AddKey(new KeyDefinition(280,57,SIPBaseForm.Commands.Fn2));
			AddKey(new KeyDefinition(305,57,SIPBaseForm.Commands.Fn2));
			AddKey(new KeyDefinition(280,77,SIPBaseForm.Commands.Fn3));
			AddKey(new KeyDefinition(305,77,SIPBaseForm.Commands.Fn3));
			AddKey(new KeyDefinition(280,97,SIPBaseForm.Commands.Fn4));
			AddKey(new KeyDefinition(305,97,SIPBaseForm.Commands.Fn4));
			//
			AddKey(new KeyDefinition(14,19,Keys.D1));
			// Character keys lie on rows at y=19, 44, 68 and 91, in columns roughly 24 pixels
			// apart from x=14 to x=256.
			AddKey(new KeyDefinition(38,19,Keys.D2));
			AddKey(new KeyDefinition(63,19,Keys.D3));
			AddKey(new KeyDefinition(87,19,Keys.D4));
			AddKey(new KeyDefinition(112,19,Keys.D5));
			AddKey(new KeyDefinition(135,19,Keys.D6));
			AddKey(new KeyDefinition(160,19,Keys.D7));
			AddKey(new KeyDefinition(184,19,Keys.D8));
			AddKey(new KeyDefinition(208,19,Keys.D9));
			AddKey(new KeyDefinition(232,19,Keys.D0));
			AddKey(new KeyDefinition(256,19,Keys.Back));
				//
			AddKey(new KeyDefinition(14,44,"SymbKeybd"));
			// The first point in this row is a string command, not a key, and leads to
			// UserDefinedCommand, which switches layouts.
			AddKey(new KeyDefinition(38,44,Keys.Q));
			AddKey(new KeyDefinition(63,44,Keys.W));
			AddKey(new KeyDefinition(87,44,Keys.E));
			AddKey(new KeyDefinition(112,44,Keys.R));
			AddKey(new KeyDefinition(135,44,Keys.T));
			AddKey(new KeyDefinition(160,44,Keys.Y));
			AddKey(new KeyDefinition(184,44,Keys.U));
			AddKey(new KeyDefinition(208,44,Keys.I));
			AddKey(new KeyDefinition(232,44,Keys.O));
			AddKey(new KeyDefinition(256,44,Keys.P));

			// Unlike every other key here, Shift is registered with an extra true argument.
			AddKey(new KeyDefinition(14,68,Keys.ShiftKey,true));
			AddKey(new KeyDefinition(38,68,Keys.A));
			AddKey(new KeyDefinition(63,68,Keys.S));
			AddKey(new KeyDefinition(87,68,Keys.D));
			AddKey(new KeyDefinition(112,68,Keys.F));
			AddKey(new KeyDefinition(135,68,Keys.G));
			AddKey(new KeyDefinition(160,68,Keys.H));
			AddKey(new KeyDefinition(184,68,Keys.J));
			AddKey(new KeyDefinition(208,68,Keys.K));
			AddKey(new KeyDefinition(232,68,Keys.L));
			AddKey(new KeyDefinition(256,68,Keys.Return));

			AddKey(new KeyDefinition(14,91,Keys.Space));
			AddKey(new KeyDefinition(38,91,Keys.Z));
			AddKey(new KeyDefinition(63,91,Keys.X));
			AddKey(new KeyDefinition(87,91,Keys.C));
			AddKey(new KeyDefinition(112,91,Keys.V));
			AddKey(new KeyDefinition(135,91,Keys.B));
			AddKey(new KeyDefinition(160,91,Keys.N));
			AddKey(new KeyDefinition(184,91,Keys.M));
			AddKey(new KeyDefinition(208,91,","));
			// These three string keys take the text path in UserDefinedCommand, so the standard
			// layout is rebuilt after each one.
			AddKey(new KeyDefinition(232,91,":"));
			AddKey(new KeyDefinition(256,91,"."));
		}
		#endregion

		#region Win32 SymbolicKeyboardCommands
		/// <summary>
		/// CreateSymbolicKeyboard
		/// </summary>
		private void CreateSymbolicKeyboard()
		{
			// Clear all the keys
			ClearAllKeys();
			//
			this.picKeyboardSymb.Visible = true;
			this.picKeyboard.Visible = false;
			// The symbol bitmap becomes the keyboard surface, mirroring CreateStandardKeyboard.
			this.Keyboard = this.picKeyboardSymb;
			//
			AddKey(new KeyDefinition(280,17,"StdKeybd"));
			AddKey(new KeyDefinition(305,17,"StdKeybd"));
			//
			AddKey(new KeyDefinition(14,19,"!"));
			AddKey(new KeyDefinition(38,19,"@"));
			AddKey(new KeyDefinition(63,19,"#"));
			AddKey(new KeyDefinition(87,19,"$"));
			AddKey(new KeyDefinition(112,19,"%"));
			AddKey(new KeyDefinition(135,19,"^"));
			AddKey(new KeyDefinition(160,19,"&"));
			AddKey(new KeyDefinition(184,19,"*"));
			AddKey(new KeyDefinition(208,19,"/"));
			AddKey(new KeyDefinition(232,19,"\\"));
			AddKey(new KeyDefinition(256,19,"?"));
			//
			AddKey(new KeyDefinition(14,44,"("));
			AddKey(new KeyDefinition(38,44,")"));
			AddKey(new KeyDefinition(63,44,"["));
			AddKey(new KeyDefinition(87,44,"]"));
			AddKey(new KeyDefinition(112,44,"{"));
			AddKey(new KeyDefinition(135,44,"}"));
			AddKey(new KeyDefinition(160,44,"£"));
			AddKey(new KeyDefinition(184,44,"-"));
			AddKey(new KeyDefinition(208,44,"="));
			AddKey(new KeyDefinition(232,44,"|"));
			AddKey(new KeyDefinition(256,44,"°"));
			// The lower three rows have 13 points each, reaching x=305, where the standard
			// layout's character rows end at x=256.
			AddKey(new KeyDefinition(280,44,"µ"));
			AddKey(new KeyDefinition(305,44,"ß"));
				
			AddKey(new KeyDefinition(14,68,";"));
			AddKey(new KeyDefinition(38,68,":"));
			AddKey(new KeyDefinition(63,68,"_"));
			AddKey(new KeyDefinition(87,68,"<"));
			AddKey(new KeyDefinition(112,68,">"));
			AddKey(new KeyDefinition(135,68,"ä"));
			AddKey(new KeyDefinition(160,68,"ö"));
			AddKey(new KeyDefinition(184,68,"ü"));
			AddKey(new KeyDefinition(208,68,"à"));
			AddKey(new KeyDefinition(232,68,"á"));
			AddKey(new KeyDefinition(256,68,"â"));
			AddKey(new KeyDefinition(280,68,"ø"));
			AddKey(new KeyDefinition(305,68,"Ω"));

			AddKey(new KeyDefinition(14,91,"ç"));
			AddKey(new KeyDefinition(38,91,"è"));
			AddKey(new KeyDefinition(63,91,"é"));
			AddKey(new KeyDefinition(87,91,"ê"));
			AddKey(new KeyDefinition(112,91,"ï"));
			AddKey(new KeyDefinition(135,91,"ò"));
			AddKey(new KeyDefinition(160,91,"ó"));
			AddKey(new KeyDefinition(184,91,"ô"));
			AddKey(new KeyDefinition(208,91,"ù"));
			AddKey(new KeyDefinition(232,91,"ú"));
			AddKey(new KeyDefinition(256,91,"û"));
			AddKey(new KeyDefinition(280,91,"§")); 
			AddKey(new KeyDefinition(305,91,"€"));
		}
		#endregion

		#region Win32 Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only an explicit Dispose call releases the designer's component container; a
			// finalizer call skips it and goes straight to the base class.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Win32 InitializeComponents
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            Peldetix.Library.CE.Resources.ComponentResourceManager resources = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(SIPAlphanumeric));
            this.picKeyboard = new System.Windows.Forms.PictureBox();
            this.picKeyboardSymb = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // picKeyboard
            // 
            this.picKeyboard.Image = ((System.Drawing.Image)(resources.GetObject("picKeyboard.Image")));
            this.picKeyboard.Location = new System.Drawing.Point(0, 0);
            this.picKeyboard.Name = "picKeyboard";
            this.picKeyboard.Size = new System.Drawing.Size(341, 125);
            // 
            // picKeyboardSymb
            // 
            this.picKeyboardSymb.Image = ((System.Drawing.Image)(resources.GetObject("picKeyboardSymb.Image")));
            this.picKeyboardSymb.Location = new System.Drawing.Point(0, 166);
            this.picKeyboardSymb.Name = "picKeyboardSymb";
            this.picKeyboardSymb.Size = new System.Drawing.Size(341, 127);
            this.picKeyboardSymb.Visible = false;
            // 
            // SIPAlphanumeric
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(361, 334);
            this.ControlBox = false;
            this.Controls.Add(this.picKeyboardSymb);
            this.Controls.Add(this.picKeyboard);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SIPAlphanumeric";
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Stays null unless designer code assigns it, which is why Dispose checks for null.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Standard layout bitmap; CreateStandardKeyboard shows it and CreateSymbolicKeyboard hides
        /// it.
        /// </summary>
        private PictureBox picKeyboard;
        private PictureBox picKeyboardSymb;
        #endregion
	}
}
