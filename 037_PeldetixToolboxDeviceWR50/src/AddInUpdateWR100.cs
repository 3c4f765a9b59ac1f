/*
 * Registers the firmware-update routine as a second add-in under the group name "WR100". It
 * reports itself as always available, USB only, driven by the WR50 Driver type, and without
 * simulation. Run passes the driver and owner window to a new FirmwareUpdate and returns that
 * object's result.
 */
using System;
using Peldetix.Toolbox.Library.AddIn;
using System.Drawing;
using Peldetix.Toolbox.Library.Driver;
using System.Windows.Forms;
using System.Reflection;

namespace Peldetix.Toolbox.Device.WR50
{
    class AddInUpdateWR100 : IAddIn
    {
        #region IAddIn Members

        public bool Available
        {
            get { return true; }
        }

        public string Title
        {
            get { return FirmwareUpdate_Resources.Title; }
        }

        public string GroupName
        {
            // This literal differs from Globals.GroupName, so this entry is listed apart from the
            // "WR50" add-ins.
            get { return "WR100"; }
        }

        public string Description
        {
            get { return FirmwareUpdate_Resources.Description; }
        }

        public Icon Icon
        {
            get
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                return new Icon(assembly.GetManifestResourceStream(@"Peldetix.Toolbox.Device.WR50.Resources.FirmwareUpdate.ico"));
            }
        }

        public Peldetix.Toolbox.Library.Communication.CommunicationTypes[] ComTypes
        {
            get { return new Peldetix.Toolbox.Library.Communication.CommunicationTypes[]{Peldetix.Toolbox.Library.Communication.CommunicationTypes.Usb}; }
        }

        public Type DriverType
        {
            get { return typeof(Driver); }
        }

        public bool CloseConnectionAfterExecution
        {
            // This stays false even when the FirmwareUpdate it wraps would report true after an OK
            // dialog.
            get { return false; }
        }

        public bool SimulationSupport
        {
            get { return false; }
        }

        public bool Run(IDriver driver, IWin32Window owner)
        {
            FirmwareUpdate u = new FirmwareUpdate();
            return u.Run(driver, owner);
        }

        #endregion
    }
}
