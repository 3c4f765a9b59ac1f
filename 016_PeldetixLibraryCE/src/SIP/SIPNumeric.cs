/*
 * Numeric keypad panel: a keypad image in a picture box, with twenty-two tap points registered
 * with the base form, which picks the nearest point for each tap.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Peldetix.Library.CE.Resources;

namespace Peldetix.Library.CE.SIP
{
	public class SIPNumeric : SIPBaseForm
	{
		private System.Windows.Forms.PictureBox picKeyboard;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		

		public SIPNumeric()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Applied after InitializeComponent, so it replaces the 211x169 client size set there;
			// SIPControl positions the panel using these dimensions.
			this.Size = new System.Drawing.Size(145,110);
			// Attaches the base form's mouse handlers to the picture box, which covers the form
			// from (0,0).
			Keyboard = this.picKeyboard;
				// Three points share each command, so the top row works as two wide Clear and
				// Close zones; taps in the top HEADER_HEIGHT pixels still drag the panel.
				AddKey(new SIPBaseForm.KeyDefinition(19,17,SIPBaseForm.Commands.Clear));
				AddKey(new SIPBaseForm.KeyDefinition(37,17,SIPBaseForm.Commands.Clear));
				AddKey(new SIPBaseForm.KeyDefinition(55,17,SIPBaseForm.Commands.Clear));
				AddKey(new SIPBaseForm.KeyDefinition(90,17,SIPBaseForm.Commands.Close));
				AddKey(new SIPBaseForm.KeyDefinition(107,17,SIPBaseForm.Commands.Close));
				AddKey(new SIPBaseForm.KeyDefinition(125,17,SIPBaseForm.Commands.Close));
				AddKey(new SIPBaseForm.KeyDefinition(19,37,Keys.D7));
				AddKey(new SIPBaseForm.KeyDefinition(55,37,Keys.D8));
				AddKey(new SIPBaseForm.KeyDefinition(90,37,Keys.D9));
				AddKey(new SIPBaseForm.KeyDefinition(125,37,Keys.Back));
				AddKey(new SIPBaseForm.KeyDefinition(19,57,Keys.D4));
				AddKey(new SIPBaseForm.KeyDefinition(55,57,Keys.D5));
				AddKey(new SIPBaseForm.KeyDefinition(90,57,Keys.D6));
				AddKey(new SIPBaseForm.KeyDefinition(125,57,Keys.Subtract));
				AddKey(new SIPBaseForm.KeyDefinition(19,77,Keys.D1));
				AddKey(new SIPBaseForm.KeyDefinition(55,77,Keys.D2));
				AddKey(new SIPBaseForm.KeyDefinition(90,77,Keys.D3));
				AddKey(new SIPBaseForm.KeyDefinition(125,77,190));  // '.'
				// "00" and "000" are user-defined commands; SIPNumeric does not override
				// UserDefinedCommand, so they are pasted through the clipboard.
				AddKey(new SIPBaseForm.KeyDefinition(19,97,"00"));
				AddKey(new SIPBaseForm.KeyDefinition(55,97,Keys.D0));
				AddKey(new SIPBaseForm.KeyDefinition(90,97,"000"));
				AddKey(new SIPBaseForm.KeyDefinition(125,97,Keys.Return));
		}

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

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Peldetix.Library.CE.Resources.ComponentResourceManager resources = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(SIPNumeric));
			this.picKeyboard = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// picKeyboard
			// 
			this.picKeyboard.Image = ((System.Drawing.Image)(resources.GetObject("picKeyboard.Image")));
			this.picKeyboard.Location = new System.Drawing.Point(0, 0);
			this.picKeyboard.Name = "picKeyboard";
			this.picKeyboard.Size = new System.Drawing.Size(169, 149);
			// 
			// SIPNumeric
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(211, 169);
			this.ControlBox = false;
			this.Controls.Add(this.picKeyboard);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SIPNumeric";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
