/*
 * Settings page for length correction, kept as a single reusable instance. The unit list is filled
 * from RLenCorr once when the form is built. OK copies the selected unit and the length text into
 * the RLenCorr instance, saves the configuration and then ends with OK, while Cancel ends without
 * touching either.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.WR50.RLength;

namespace Peldetix.Firmware.WR50.Settings
{
    /// <summary>
    /// Einstellung der Längenkorrektur: Bezugseinheit (Ω/m, Ω/km, Ω/ft ...) und Länge des
    /// Prüflings; OK übernimmt beides in RLenCorr (und damit in die Konfiguration).
    /// </summary>
    public class SetupLenCorr : ExtendedForm
    {
        /// <summary>
        /// Reused while not disposed, so the last choices stay in the controls between showings.
        /// </summary>
        private static SetupLenCorr _this = null;

        /// <summary>
        /// Public so other code can set or read the controls directly.
        /// </summary>
        public Label lblRLC_RcorrTo;
        public Label lblRLCLengthTestObject;
        public ComboBox cbxRLUnit;
        public TextBox txbRLLength;
        public Button btnOk;
        public Button btnCancel;

        private SetupLenCorr()
        {
            this.lblRLC_RcorrTo = new Label();
            this.lblRLCLengthTestObject = new Label();
            this.cbxRLUnit = new ComboBox();
            this.txbRLLength = new TextBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lblRLC_RcorrTo.Location = new Point(8, 20);
            this.lblRLC_RcorrTo.Size = new Size(150, 20);
            this.lblRLC_RcorrTo.Text = "Correct to";
            this.cbxRLUnit.Location = new Point(164, 18);
            this.cbxRLUnit.Size = new Size(140, 22);
            this.cbxRLUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            this.lblRLCLengthTestObject.Location = new Point(8, 60);
            this.lblRLCLengthTestObject.Size = new Size(150, 20);
            this.lblRLCLengthTestObject.Text = "Length of test object";
            this.txbRLLength.Location = new Point(164, 58);
            this.txbRLLength.Size = new Size(140, 22);
            this.btnOk.Location = new Point(124, 200);
            this.btnOk.Size = new Size(90, 28);
            this.btnOk.Text = "OK";
            this.btnOk.Click += new EventHandler(btnOk_Click);
            this.btnCancel.Location = new Point(220, 200);
            this.btnCancel.Size = new Size(90, 28);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.ClientSize = new Size(320, 240);
            this.Controls.Add(this.lblRLC_RcorrTo);
            this.Controls.Add(this.cbxRLUnit);
            this.Controls.Add(this.lblRLCLengthTestObject);
            this.Controls.Add(this.txbRLLength);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FullScreen = true;
            this.Name = "SetupLenCorr";
            this.Text = "Length Correction";
            this.ResumeLayout(false);
            // Filled once per instance; the selected item and the length box are not loaded from
            // the stored settings here.
            RLenCorr.FillCbx(this.cbxRLUnit);
        }

        public static SetupLenCorr GetInstance()
        {
            if (_this == null || _this.IsDisposed)
                _this = new SetupLenCorr();
            return _this;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            RLenCorr rlc = RLenCorr.GetInstance();
            // If no item of type RLCorrection is selected, the stored unit stays as it was.
            if (cbxRLUnit.SelectedItem is RLenCorr.RLCorrection)
                rlc.RLC_Unit = ((RLenCorr.RLCorrection)cbxRLUnit.SelectedItem).N;
            // Stored as entered with no parsing here, so an empty box hands over an empty string.
            rlc.RLC_Length = txbRLLength.Text;
            // Saved before DialogResult is set, so the form reports OK only after the
            // configuration is written.
            Config.GetInstance.Save();
            this.DialogResult = DialogResult.OK;
        }
    }
}
