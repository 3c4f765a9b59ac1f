/*
 * A modal dialog lets the user pick a serial port for the driver and shows, for three actions, the
 * command-line parameters that select it with that port. The constructor lists the ports,
 * preselects the driver's current one, then blocks in ShowDialog; each port choice is written back
 * to the driver and the three labels are rewritten.
 */
using System.Windows.Forms;

using Peldetix.Toolbox.Library.Driver;

namespace Peldetix.Toolbox.Device.TRSpyMark2
{
    public partial class ProgramChooser: Form
    {
        private readonly IDriver _driver;
        
        public const string ParameterRemote = "remote";
        public const string ParameterFirmwareUpdate = "firmware";
        public const string ParameterDataExport = "export";
       

        public ProgramChooser(IDriver driver, string Execute)
        {
            InitializeComponent();

            _driver = driver;

            cBInterface.Items.Clear();

            foreach (string message in System.IO.Ports.SerialPort.GetPortNames())
            {
                int i = cBInterface.Items.Add(message);

                // Selecting here raises SelectedIndexChanged, so the driver's port name takes the
                // listed casing, e.g. com1 becomes COM1, and the labels refresh.
                if (cBInterface.Items[i].ToString().ToUpper().Equals(_driver.PortName.ToUpper()))
                {
                    cBInterface.SelectedIndex = i;
                }
            }
            // DropDownList stops the user from typing a port name that is not listed.
            cBInterface.DropDownStyle = ComboBoxStyle.DropDownList;

            ShowDialog();
        }

        // Button 1 : Remote program
        private void btnRemote_Click(object sender, System.EventArgs e)
        {
        }

        // Button 2 : Firmware update
        private void btnFirmware_Click(object sender, System.EventArgs e)
        {
        }

        // Button 3 : Export Data
        private void btnExport_Click(object sender, System.EventArgs e)
        {
            _driver.Connect();
        }

        private void cBInterface_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            _driver.PortName = cBInterface.Text;
            // Each label follows /ex:action /p:port, e.g. /ex:export /p:COM3.
            lblParametersDataExport.Text = string.Format("/ex:{0} /p:{1}", ParameterDataExport, _driver.PortName);
            lblParametersFirmware.Text = string.Format("/ex:{0} /p:{1}", ParameterFirmwareUpdate, _driver.PortName);
            lblParametersRemote.Text = string.Format("/ex:{0} /p:{1}", ParameterRemote, _driver.PortName);
        }

    }
}
