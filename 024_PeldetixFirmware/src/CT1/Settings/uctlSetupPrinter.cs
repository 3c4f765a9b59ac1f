/*
 * Shows the printer page of the settings tabs, with setup buttons for a thermal and a USB printer
 * and check boxes for print options. ReloadValues copies the AutoPrintResults, PrintGraph and
 * PrintACT flags from the Config object into the check boxes, and UpdateConfig copies them back. A
 * caller shows stored values with the first call and keeps the edits with the second. The USB
 * button opens the USB printer setup dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

using Peldetix.Library.CE;
using Peldetix.Library.CE.Settings;
using Peldetix.Library.CE.Forms;

using SettingsForm = Peldetix.Library.CE.Settings;

namespace Peldetix.Firmware.CT1.Settings
{
    public partial class uctlSetupPrinter : UserControl, IuctlSetupPage
    {
        Config cfg;

        public Resco.Controls.CommonControls.TabPage TapPage
        { get { return this.tpgPrinterSetup; } }

        public uctlSetupPrinter()
        {
            InitializeComponent();

            this.btnPrinterThermo.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Flat;
            this.btnPrinterUSB.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Flat;

            // Looks up the keys below in the resources tied to the uctlSetupPicturesTable type,
            // not in this control's own resources.
            ResourceManager r = new Peldetix.Library.CE.Resources.ComponentResourceManager(typeof(uctlSetupPicturesTable));
            tpgPrinterSetup.TabItem.CustomSize = new Size(0, 0);
            tpgPrinterSetup.TabItem.Font = new Font("Tahoma", 10, FontStyle.Regular);
            tpgPrinterSetup.TabItem.ImageDefault = (Bitmap)r.GetObject("resource_TabPrinterDefault");
            tpgPrinterSetup.TabItem.ImagePressed = (Bitmap)r.GetObject("resource_TapPrinterPressed");

            this.btnPrinterThermo.ImageDefault = (Image)(Bitmap)r.GetObject("ThermalPrinter_51x48");
            this.btnPrinterUSB.ImageDefault = (Image)(Bitmap)r.GetObject("USB_Drucker_51x51");

            // Overrides the designer, which creates the thermal printer button disabled.
            this.btnPrinterUSB.Enabled = true;
            this.btnPrinterThermo.Enabled = true;

            tpgPrinterSetup.TabItem.Name = "";

            // ReloadValues and UpdateConfig read and write the check-box flags through the object
            // held here.
            this.cfg = Config.GetInstance;
        }

        private void btnPrinter_Click(object sender, EventArgs e)
        {
         SettingsForm.SetupUSBPrinter SetupUSBPrinterForm = new Peldetix.Library.CE.Settings.SetupUSBPrinter(Drivers.Prt.PrinterUSB.GetInstance, (Peldetix.Library.CE.Settings.Config)cfg);
            // ShowDialog blocks until the USB setup dialog closes, so WinCE.Suspend runs only
            // after that.
            SetupUSBPrinterForm.ShowDialog();
            WinCE.Suspend();
        }

        private void btnPrinterThermo_Click(object sender, EventArgs e)
        {
        }

        #region IuctlSetupPage Members

        public void ReloadValues()
        {
            // PrintGraph and PrintACT are loaded even though their check boxes start hidden. While
            // those boxes stay hidden, UpdateConfig writes back the same values.
            this.chkAutoPrintResults.Checked = cfg.AutoPrintResults.Value;
            this.chkPrintGraph.Checked = cfg.PrintGraph.Value;
            this.chkPrintACT.Checked = cfg.PrintACT.Value;
        }

        public void ReloadComboboxes(ComboBox cb)
        { }

        public void RefreshPanelColors()
        { }

        public void UpdateConfig()
        {
            cfg.AutoPrintResults.Value = this.chkAutoPrintResults.Checked;
            this.cfg.PrintGraph.Value = this.chkPrintGraph.Checked;
            this.cfg.PrintACT.Value = this.chkPrintACT.Checked;
        }

        #endregion
    }
}
