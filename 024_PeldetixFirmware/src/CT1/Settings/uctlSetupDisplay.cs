/*
 * Builds one numbered row per entry of Config.MeasResTypesDisp, each with a drop-down of all
 * measurement type names. The row count is fixed when the page is constructed. A combo index is
 * used directly as the Config.eMeasurementType value, so item i of MeasurementTypesStrings stands
 * for enum value i.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Peldetix.Firmware.CT1.Settings
{
    /// <summary>
    /// Setup-Seite Anzeige: welche Ergebnisart (Kniepunkt nach ASA 10/50, IEEE 30°, IEEE 45° oder
    /// Übersetzung) in den vier Ergebniszeilen gezeigt, gedruckt und exportiert wird
    /// (Config.MeasResTypesDisp).
    /// </summary>
    public class uctlSetupDisplay : UserControl, IuctlSetupPage
    {
        Config cfg;
        private Resco.Controls.CommonControls.TabPage tpgDisplay;
        private Label[] lblLines;
        private ComboBox[] cbxLines;

        public Resco.Controls.CommonControls.TabPage TapPage
        { get { return this.tpgDisplay; } }

        public uctlSetupDisplay()
        {
            this.cfg = Config.GetInstance;
            InitializeComponent();
            tpgDisplay.TabItem.Name = "Display";
        }

        /// <summary>
        /// Rows are spaced 30 pixels apart: the combo of the third row (i = 2) sits at y = 70.
        /// </summary>
        private void InitializeComponent()
        {
            this.tpgDisplay = new Resco.Controls.CommonControls.TabPage();
            this.tpgDisplay.SuspendLayout();
            this.SuspendLayout();
            int n = cfg.MeasResTypesDisp.Value.Length;
            lblLines = new Label[n];
            cbxLines = new ComboBox[n];
            for (int i = 0; i < n; i++)
            {
                lblLines[i] = new Label();
                lblLines[i].Location = new Point(10, 12 + i * 30);
                lblLines[i].Size = new Size(90, 20);
                lblLines[i].Text = string.Format("{0}.", i + 1);
                cbxLines[i] = new ComboBox();
                cbxLines[i].DropDownStyle = ComboBoxStyle.DropDownList;
                cbxLines[i].Location = new Point(110, 10 + i * 30);
                cbxLines[i].Size = new Size(150, 22);
                cbxLines[i].Items.AddRange(cfg.MeasurementTypesStrings);
                this.tpgDisplay.Controls.Add(lblLines[i]);
                this.tpgDisplay.Controls.Add(cbxLines[i]);
            }
            this.tpgDisplay.BackColor = System.Drawing.Color.FromArgb(255, 226, 255);
            this.tpgDisplay.Location = new System.Drawing.Point(0, 0);
            this.tpgDisplay.Name = "tpgDisplay";
            this.tpgDisplay.Size = new System.Drawing.Size(320, 164);
            this.Controls.Add(this.tpgDisplay);
            this.Name = "uctlSetupDisplay";
            this.Size = new System.Drawing.Size(320, 164);
            this.tpgDisplay.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region IuctlSetupPage Members

        public void ReloadValues()
        {
            for (int i = 0; i < cbxLines.Length; i++)
            {
                // The stored enum value becomes the selected index. A value outside the item range
                // would make ComboBox throw.
                cbxLines[i].SelectedIndex = (int)cfg.GetMeasurementType(i);
            }
        }

        public void RefreshPanelColors()
        {
            tpgDisplay.BackColor = cfg.ColorBackground.Value;
        }

        public void UpdateConfig()
        {
            for (int i = 0; i < cbxLines.Length; i++)
            {
                // A row with no selection (-1) leaves its stored type unchanged.
                if (cbxLines[i].SelectedIndex >= 0)
                    cfg.SetMeasurementType(i, (Config.eMeasurementType)cbxLines[i].SelectedIndex);
            }
        }

        #endregion
    }
}
