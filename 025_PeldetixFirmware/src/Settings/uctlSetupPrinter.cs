/*
 * Builds the printer tab of the settings screen, with a thermal-printer button, a USB-printer
 * button and an auto-print checkbox. The constructor fills in localized texts and images; clicking
 * the USB button opens a modal setup dialog. ReloadValues copies the shared configuration's
 * auto-print flag into the checkbox, and UpdateConfig writes it back.
 */
using Peldetix.Firmware.Drivers.Prt.CAPO;
using Peldetix.Firmware.Res;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Drivers;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Settings;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Peldetix.Firmware.Settings
{
    public partial class uctlSetupPrinter : UserControl, IuctlSetupPage
    {
        #region Constructors

        public uctlSetupPrinter()
        {
            // Must run first, because every control used below is created inside it.
            InitializeComponent();
            // Set the buttons to a button style.
            this.btnPrinterThermo.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Normal;
            this.btnPrinterUSB.ButtonStyle = Resco.Controls.OutlookControls.ImageButton.ButtonType.Normal;

            // Resources
            this.chkAutoPrintResults.Text = MainRes.Setup_lbl_AutoPrintResults;
            this.lblPrinterUSB.Text = MainRes.Setup_lbl_PrinterUSB;
            this.lblPrinterThermal.Text = MainRes.Setup_lbl_PrinterThermal;
            this.lblSetup1.Text = MainRes.Setup_lbl_Setup; ;
            this.lblSetup2.Text = MainRes.Setup_lbl_Setup; ;

                        
            // Tab and button images come from the resources of the uctlSetupPicturesTable type,
            // not from this control's own resources.
            Peldetix.Library.CE.Resources.ComponentResourceManager manager = new Peldetix.Library.CE.Resources.ComponentResourceManager( typeof(Peldetix.Firmware.CTD.Settings.uctlSetupPicturesTable) );
            this.tpgPrinterSetup.TabItem.CustomSize = new System.Drawing.Size(0, 0);
            this.tpgPrinterSetup.TabItem.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.tpgPrinterSetup.TabItem.ImageDefault = ((System.Drawing.Bitmap)(manager.GetObject("resource_TabPrinterDefault")));
            this.tpgPrinterSetup.TabItem.ImagePressed = ((System.Drawing.Bitmap)(manager.GetObject("resource_TabPrinterPressed")));
            
            this.btnPrinterThermo.ImageDefault = ((System.Drawing.Bitmap)(manager.GetObject("ThermalPrinter_51x48")));
            this.btnPrinterUSB.ImageDefault = ((System.Drawing.Bitmap)(manager.GetObject("USB_Drucker_51x51")));
            // Both buttons are enabled here, overriding the disabled thermal button set in the
            // designer.
            this.btnPrinterUSB.Enabled = true;
            this.btnPrinterThermo.Enabled = true;
            this.tpgPrinterSetup.TabItem.Name = "";

            // The designer hides the checkbox; it is shown here and stays unchecked until
            // ReloadValues reads the configuration.
            chkAutoPrintResults.Visible = true;
            this.chkAutoPrintResults.Checked = false;
            // Later event handlers and the reload and update methods depend on this shared
            // configuration.
            cfg = Config.GetInstance;
        }
        #endregion

        // ------------------------------------------------
        #region Event Handlers
        // ------------------------------------------------

        private void btnPrinter_Click(object sender, EventArgs e)
        {
            // The dialog gets the USB printer singleton and the shared configuration; ShowDialog
            // blocks until the dialog closes, and only then does Suspend run.
            SetupUSBPrinter print = new SetupUSBPrinter(Peldetix.Firmware.Drivers.Prt.CAPO.PrinterUSB.GetInstance, cfg);
            print.ShowDialog();
            WinCE.Suspend();
        }

        private void btnPrinterThermo_Click(object sender, EventArgs e)
        {
            
        }

        #endregion
        //---------------------------------------
        #region Public Methods
        //----------------------------------------
        public void ReloadValues()
        {
            // Configuration to checkbox; UpdateConfig copies the value back the other way.
            chkAutoPrintResults.Checked = cfg.AutoPrintResults.Value;
        }        

        public void ReloadComboboxes(ComboBox cb)
        {
        }

        public void RefreshPanelColors()
        {            
        }

        public void UpdateConfig()
        {
            cfg.AutoPrintResults.Value = chkAutoPrintResults.Checked;
        }
        #endregion
    }
}
