/*
 * A popup that shows whether the USB printer is available and what it is called, polling once a
 * second, and lets the user pick the printer emulation, which is saved to Config at once. The
 * constructor raises _Initialize while the combo box is filled and pre-selected, so that setup
 * does not trigger a save. RefreshControls is the single refresh path for the timer and all three
 * buttons. Info can be forced open while the printer is unavailable by repeated clicks.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Peldetix.Library.CE.Settings
{
    public partial class SetupUSBPrinter : Forms.PopUpForm
    {
        /// <summary>
        /// A Windows Forms timer, so Tick runs on the UI thread and can touch controls directly.
        /// </summary>
        private Timer tmr = new Timer();
        private bool _Initialize;
        private Config _config;
        private Drivers.PrinterUSB _usbPrinter;

        /// <summary>
        /// Counts Info clicks while the printer is unavailable; it is reset after the info box is
        /// shown.
        /// </summary>
        private int btnInfoForceCounter;

        public SetupUSBPrinter(Drivers.PrinterUSB usbPrinter, Config config)
        {
            _usbPrinter = usbPrinter;
            _config = config;

            InitializeComponent();

            this.Text = Res.LibCERes.PrtUsb_Title;

            this.lblUSBPrinter.Text = Res.LibCERes.PrtUsb_USBPrinter;
            this.lblUSBPrinterName.Text = Res.LibCERes.PrtUsb_Printername;
            this.lblUSBPrinterCMD.Text = Res.LibCERes.PrtUsb_PrinterEmul;
            this.btnInfo.Text = Res.LibCERes.MB_btnInfo;
            this.btnTestPage.Text = Res.LibCERes.MB_btnTestPage;
            this.btnRefresh.Text = Res.LibCERes.MB_btnRefresh;

            BackColor = _config.ColorBackground.Value;

            // Setting SelectedItem in FillPrinterCMDBox raises SelectedIndexChanged; with this
            // flag set, the handler returns before saving.
            _Initialize = true;
            FillPrinterCMDBox();
            RefreshControls();

            // The tick handler is attached after the first RefreshControls, so the form starts
            // filled and is then refreshed every 1000 ms.
            tmr.Interval = 1000;
            tmr.Enabled = true;

            tmr.Tick += delegate(Object s, EventArgs e) { RefreshControls(); };

            _Initialize = false;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Stops the timer so no tick reaches controls of a closing form.
            tmr.Enabled = false;
            tmr = null;
            base.OnClosing(e);
        }

        private void RefreshControls()
        {
            //Available
            string _Status = Res.LibCERes.Setup_USBPrinter_NotAvailable;
            // An unavailable printer keeps the "not available" text.
            if (_usbPrinter.IsAvailable)
            {
                _Status = Res.LibCERes.Setup_USBPrinter_Available;
            }
            lblStatus.Text = _Status;

            //Printer Name
            lblUSBPrinterNameValue.Text = _usbPrinter.PrinterSettings.Name;

            //Enable/Disable Controls
            DeactivateControlsAvailable(_usbPrinter.IsAvailable);

        }
        private void DeactivateControlsAvailable(bool _Enable)
        {
            if (_Enable)
            {
                // Info is only greyed and never disabled, so clicks still reach btnInfo_Click and
                // can count toward forcing it open.
                btnInfo.ForeColor = System.Drawing.SystemColors.ControlText;
            }
            else
            {
                btnInfo.ForeColor = System.Drawing.SystemColors.ControlDark;
            }
            btnTestPage.Enabled = _Enable;
            lblUSBPrinterNameValue.Enabled = _Enable;
            if (!_Enable)
            {
                lblUSBPrinterNameValue.Text = "";
            }
        }


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Centres on the device screen, e.g. ScreenWidth 320 and Width 258 give Left = 31.
            Left = (WinCE.ScreenWidth - Width) / 2;
            Top = (WinCE.ScreenHeight - Height) / 2;
        }

        /// <summary>
        /// Combo box entry: ToString returns Bez for display. Being a struct, it compares by field
        /// value, so a fresh getItem result equals the matching entry already in the list.
        /// </summary>
        public struct ListObj
        {
            public int Value;
            public String Bez;

            public ListObj(Int32 f, String s)
            {
                Value = f;
                Bez = s;
            }

            public override string ToString()
            {
                return Bez;
            }
        }

        /// <summary>
        /// Maps an emulation to its display entry; values without a case get an empty Bez and match
        /// no listed entry.
        /// </summary>
        private ListObj getItem(Drivers.Emulation _emulation)
        {
            ListObj item = new ListObj((int)_emulation, "");

            switch ((Int32)_emulation)
            {
                case (int)Drivers.Emulation.HPPCL:
                    item.Bez = "HP PCL";
                    break;
                case (int)Drivers.Emulation.EscP2:
                    item.Bez = "Epson ESC/P 2";
                    break;
                case (int)Drivers.Emulation.EpsStylus:
                    item.Bez = "Epson Stylus COLOR";
                    break;
                case (int)Drivers.Emulation.PocketJetII:
                    item.Bez = "PocketJet II";
                    break;
                case (int)Drivers.Emulation.PocketJet200:
                    item.Bez = "PocketJet 200";
                    break;
                case (int)Drivers.Emulation.BJ300:
                    item.Bez = "Canon BJ (300 dpi)";
                    break;
                case (int)Drivers.Emulation.BJ360:
                    item.Bez = "Canon BJ (360 dpi)";
                    break;
                case (int)Drivers.Emulation.BJ600:
                    item.Bez = "Canon BJ (600 dpi)";
                    break;
                case (int)Drivers.Emulation.Amtech:
                    item.Bez = "Amtech";
                    break;
                case (int)Drivers.Emulation.LX300:
                    item.Bez = "Epson LX (9-pin)";
                    break;
                case (int)Drivers.Emulation.MtePrinter:
                    item.Bez = "MTE W40";
                    break;
                case (int)Drivers.Emulation.CanonIP90:
                    item.Bez = "Canon iP90";
                    break;
                case (int)Drivers.Emulation.PDF:
                    item.Bez = "PDF";
                    break;
                case (int)Drivers.Emulation.Posprinter:
                    item.Bez = "M1POS";
                    break;
                default:
                    break;
            }

            return item;
        }

        /// <summary>
        /// The Add order is the display order; LX300 is listed before BJ600 here.
        /// </summary>
        private void FillPrinterCMDBox()
        {
            this.cmbUSBPrinterCMDValue.Items.Clear();

            this.cmbUSBPrinterCMDValue.Items.Add(getItem(Drivers.Emulation.HPPCL));
            this.cmbUSBPrinterCMDValue.Items.Add(getItem(Drivers.Emulation.EscP2));
            this.cmbUSBPrinterCMDValue.Items.Add(getItem(Drivers.Emulation.EpsStylus));
            this.cmbUSBPrinterCMDValue.Items.Add(getItem(Drivers.Emulation.PocketJetII));
            this.cmbUSBPrinterCMDValue.Items.Add(getItem(Drivers.Emulation.PocketJet200));
            this.cmbUSBPrinterCMDValue.Items.Add(getItem(Drivers.Emulation.BJ300));
            this.cmbUSBPrinterCMDValue.Items.Add(getItem(Drivers.Emulation.BJ360));
            this.cmbUSBPrinterCMDValue.Items.Add(getItem(Drivers.Emulation.LX300));
            this.cmbUSBPrinterCMDValue.Items.Add(getItem(Drivers.Emulation.BJ600));
            this.cmbUSBPrinterCMDValue.Items.Add(getItem(Drivers.Emulation.Amtech));
            this.cmbUSBPrinterCMDValue.Items.Add(getItem(Drivers.Emulation.MtePrinter));
            this.cmbUSBPrinterCMDValue.Items.Add(getItem(Drivers.Emulation.CanonIP90));
            this.cmbUSBPrinterCMDValue.Items.Add(getItem(Drivers.Emulation.PDF));
            this.cmbUSBPrinterCMDValue.Items.Add(getItem(Drivers.Emulation.Posprinter));

            // Pre-selects the saved emulation by value equality with the entries added above.
            this.cmbUSBPrinterCMDValue.SelectedItem = getItem((Drivers.Emulation)_config.Printer_USB_Emulation.Value);
        }


        private void btnTestPage_Click(object sender, EventArgs e)
        {
            _usbPrinter.PrintTestPage();
            // Refreshes at once after printing instead of waiting for the next tick.
            RefreshControls();
        }

        private void btnInfo_Click(object sender, EventArgs e)
        {
            // While unavailable, clicks 1 to 5 only count, and the sixth consecutive click shows
            // the info anyway.
            if (_usbPrinter.IsAvailable || (btnInfoForceCounter >= 5))
            {
                Forms.MessageBox2.Show("Printer Info", _usbPrinter.PrinterInfo, MessageBoxButtons.OK);
                btnInfoForceCounter = 0;
            }
            else
            {
                btnInfoForceCounter++;
            }
            RefreshControls();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshControls();
        }

        private void cmbUSBPrinterCMDValue_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_Initialize)
            {
                return;
            }

            // Each change is written to Printer_USB_Emulation and saved immediately; there is no
            // separate confirm step.
            ListObj item = (ListObj)cmbUSBPrinterCMDValue.SelectedItem;

            _config.Printer_USB_Emulation.Value = item.Value;

            _config.Save();
        }
    }
}
