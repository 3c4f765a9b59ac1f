/*
 * Shows connection hints from resource strings and two inputs, power S in kVA and voltage U in kV.
 * Pressing "=" parses both inputs and calls the static RatedCurrent. The result label then shows
 * the rated current and a demagnetising current range of 0.5 % to 2 % of it. Nothing is computed
 * while typing; only the button triggers the calculation.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.WR50.ResWR;

namespace Peldetix.Firmware.WR50
{
    /// <summary>
    /// Hilfe zur Entmagnetisierung: Hinweise zum Anschluss und aus den Nenndaten des
    /// Transformators (Leistung, Spannung) der Nennstrom und der empfohlene Entmagnetisierungsstrom
    /// (0.5..2 % des Nennstroms).
    /// </summary>
    public class DemagAssistant2 : ExtendedForm
    {
        private Label lblInfo;
        private Label lblPower;
        private TextBox txtPower;
        private Label lblVoltage;
        private TextBox txtVoltage;
        private Label lblResult;
        private Button btnCalc;
        private Button btnOK;

        public DemagAssistant2()
        {
            this.lblInfo = new Label();
            this.lblPower = new Label();
            this.txtPower = new TextBox();
            this.lblVoltage = new Label();
            this.txtVoltage = new TextBox();
            this.lblResult = new Label();
            this.btnCalc = new Button();
            this.btnOK = new Button();
            this.SuspendLayout();
            this.lblInfo.Location = new Point(4, 4);
            this.lblInfo.Size = new Size(312, 90);
            // The three resource texts are joined with CRLF into one label.
            this.lblInfo.Text = MainRes2.Demag_Assistant_TrafoNomData + "\r\n" + MainRes2.Demag_Assistant_Use1 + "\r\n" + MainRes2.Demag_Assistant_Use2;
            this.lblPower.Location = new Point(4, 100);
            this.lblPower.Size = new Size(150, 20);
            this.lblPower.Text = "S [kVA]";
            this.txtPower.Location = new Point(160, 98);
            this.txtPower.Size = new Size(100, 22);
            this.lblVoltage.Location = new Point(4, 128);
            this.lblVoltage.Size = new Size(150, 20);
            this.lblVoltage.Text = "U [kV]";
            this.txtVoltage.Location = new Point(160, 126);
            this.txtVoltage.Size = new Size(100, 22);
            this.lblResult.Location = new Point(4, 156);
            this.lblResult.Size = new Size(312, 40);
            this.btnCalc.Location = new Point(4, 206);
            this.btnCalc.Size = new Size(90, 28);
            this.btnCalc.Text = "=";
            // The calculation runs only on this button. Editing a field leaves the old result on
            // screen until "=" is pressed again.
            this.btnCalc.Click += new EventHandler(btnCalc_Click);
            this.btnOK.Location = new Point(226, 206);
            this.btnOK.Size = new Size(90, 28);
            this.btnOK.Text = "OK";
            this.btnOK.DialogResult = DialogResult.OK;
            this.ClientSize = new Size(320, 240);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.lblPower);
            this.Controls.Add(this.txtPower);
            this.Controls.Add(this.lblVoltage);
            this.Controls.Add(this.txtVoltage);
            this.Controls.Add(this.lblResult);
            this.Controls.Add(this.btnCalc);
            this.Controls.Add(this.btnOK);
            this.FullScreen = true;
            this.Name = "DemagAssistant2";
            this.Text = MainRes2.Demag_Assistant_Title;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Nennstrom der Wicklung I = S / (√3 · U) und Entmagnetisierungsstrom 1 % davon.
        /// </summary>
        public static float RatedCurrent(float S_kVA, float U_kV)
        {
            // A voltage of zero or below returns 0 instead of dividing by it. The result label
            // then shows 0.00 A and a range of 0.000 .. 0.000 A.
            if (U_kV <= 0) return 0;
            // kVA divided by kV gives amperes directly. For example, S = 1000 and U = 10 give 1000
            // / (1.732 × 10) ≈ 57.74 A.
            return (float)(S_kVA / (Math.Sqrt(3) * U_kV));
        }

        private void btnCalc_Click(object sender, EventArgs e)
        {
            float s, u;
            // Both fields are parsed with the device's current culture, so the decimal separator
            // must match it. If the power field fails, the voltage field is never parsed, and the
            // label is cleared.
            if (!float.TryParse(txtPower.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out s) ||
                !float.TryParse(txtVoltage.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out u))
            {
                lblResult.Text = string.Empty;
                return;
            }
            float irat = RatedCurrent(s, u);
            // For example, with Irat = 57.74 the bounds are 57.74 × 0.005 ≈ 0.289 A and 57.74 ×
            // 0.02 ≈ 1.155 A.
            lblResult.Text = string.Format("Irat = {0:0.00} A\r\nImax = {1:0.000} .. {2:0.000} A", irat, irat * 0.005f, irat * 0.02f);
        }
    }
}
