/*
 * Describes a device whose type was not recognised. It keeps all behaviour of TRMark3 and changes
 * only the displayed name and the firmware packages it accepts.
 */
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using System.Runtime.Remoting.Messaging;

using Peldetix.DataAdapter;
using Peldetix.Library.SerialDriver;
using Peldetix.Library.TR.DeviceControl;

namespace Peldetix.Library.TR.Devices
{
    public class TRUnkn : TRMark3, IDevice
    {
        #region IDevice Members
        override public string DeviceName
        {
            get { return "TR UNKN"; }
        }

        /// <summary>
        /// Firmware search pattern in the Firmware-OS-Directory
        /// </summary>
        override public string[] FirmwareUpdateSerachPattern
        {
            get
            {
                // Accepts the generic, the Mark3 and the TR3 update package names, so any of the
                // three kinds of package is offered for an unknown device.
                return new string[]
                {
                    "Peldetix.Firmware.TR.Update.*.zip",
                    "Peldetix.Firmware.TRMark3.Update.*.zip",
                    "Peldetix.Firmware.TR3.Update.*.zip",   
                 };
            }
        }
        #endregion
    }
}
