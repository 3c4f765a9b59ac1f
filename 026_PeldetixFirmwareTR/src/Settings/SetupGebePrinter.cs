/*
 * Shows a small dialog for the thermal printer. The constructor builds the controls, localizes
 * their captions and shows the configured COM port followed by "ok" or "-", depending on
 * Printer.IsType(). The print button sends one diagnostic page: the about text filled with the
 * application version, serial number and device name. OK closes the dialog with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.TR.Res;

namespace Peldetix.Firmware.TR
{
    /// <summary>
    /// Einstellung des seriellen Thermodruckers (GeBE) im Setup: zeigt, ob die Druckerschnittstelle
    /// offen ist, und druckt auf Wunsch eine Probeseite (Diagnose mit Gerätedaten).
    /// </summary>
    public class SetupGebePrinter : PopUpForm
    {
        private Drivers.Prt.Printer _printer;
        private Config _config;
        private Label lblStatus;
        private Button btnTestPage;
        private Button btnOK;

        public SetupGebePrinter(Drivers.Prt.Printer printer, Config config)
        {
            _printer = printer;
            _config = config;
            // InitializeComponent creates lblStatus, btnTestPage and btnOK. It must run before the
            // captions below are set, because those fields are null until then.
            InitializeComponent();
            Text = MainRes.Setup_lbl_PrinterThermal;
            btnTestPage.Text = MainRes.MB_btnPrint;
            btnOK.Text = MainRes.MB_btnOK;
            BackColor = _config.ColorBackground.Value;
            // The status text is written only here, so it reflects the printer state when the
            // dialog opened.
            lblStatus.Text = string.Format("COM{0}: {1}", _config.ComPortPrinter, _printer.IsType() ? "ok" : "-");
            CenterForm();
        }

        private void btnTestPage_Click(object sender, EventArgs e)
        {
            _printer.PrintDiagnostics(string.Format(MainRes.Setup_AboutText,
                _config.GetApplicationVersion, _config.SerialNumber, _config.DeviceName, ""));
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            lblStatus = new Label();
            btnTestPage = new Button();
            btnOK = new Button();
            SuspendLayout();
            lblStatus.Location = new Point(6, 8);
            lblStatus.Size = new Size(200, 20);
            btnTestPage.Location = new Point(6, 40);
            btnTestPage.Size = Peldetix.Library.CE.Controls.CmdButton.Siz5;
            btnTestPage.Click += new EventHandler(btnTestPage_Click);
            btnOK.Location = new Point(150, 40);
            btnOK.Size = Peldetix.Library.CE.Controls.CmdButton.Siz5;
            btnOK.Click += new EventHandler(btnOK_Click);
            Controls.Add(lblStatus);
            Controls.Add(btnTestPage);
            Controls.Add(btnOK);
            AutoScaleMode = AutoScaleMode.Inherit;
            ClientSize = new Size(212, 72);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SetupGebePrinter";
            ResumeLayout(false);
        }
    }
}
