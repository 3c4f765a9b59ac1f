/*
 * Fixed-size centered pop-up with a read-only multiline box and an OK button. The warning text
 * isn't set here; the caller writes it through the TextBox property before showing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.Library.CE.Forms;

namespace Peldetix.Firmware.WR50.Settings
{
    /// <summary>
    /// Warnung vor Prüfströmen über 10 A: der Text steht in TextBox, OK schließt.
    /// </summary>
    public class SetupCurrentWarn : PopUpForm
    {
        private TextBox txtWarning;
        private Button btnOK;

        public SetupCurrentWarn()
        {
            this.txtWarning = new TextBox();
            this.btnOK = new Button();
            this.SuspendLayout();
            this.txtWarning.Multiline = true;
            this.txtWarning.ReadOnly = true;
            this.txtWarning.Location = new Point(4, 4);
            this.txtWarning.Size = new Size(232, 100);
            this.btnOK.Location = new Point(80, 110);
            this.btnOK.Size = new Size(80, 26);
            this.btnOK.Text = "OK";
            this.btnOK.DialogResult = DialogResult.OK;
            this.ClientSize = new Size(240, 140);
            // With no control box, OK is the only button that closes the pop-up.
            this.ControlBox = false;
            this.Controls.Add(this.txtWarning);
            this.Controls.Add(this.btnOK);
            this.Name = "SetupCurrentWarn";
            this.StartPosition = eStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Exposes the box itself, so callers set Text or other properties directly.
        /// </summary>
        public TextBox TextBox
        {
            get { return txtWarning; }
        }
    }
}
