/*
 * Exposes a firmware update for the WR14 group as an add-in that offers only COM connections,
 * names Driver as its driver type and reports no simulation support; Run creates a FirmwareUpdate
 * dialog and hands it the driver and owner window.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Peldetix.Toolbox.Library.AddIn;
using Peldetix.Toolbox.Library.Driver;
using Peldetix.Toolbox.Library.Communication;
using System.IO.Ports;


namespace Peldetix.Toolbox.Device.WR50
{
    class AddInUpdateWR14 : IAddIn
    {
        #region Properties...

        public bool Available { get { return true; } }

        public String Title { get { return FirmwareUpdate_Resources.Title; } }

        public String GroupName { get { return "WR14"; } }

        public String Description { get { return FirmwareUpdate_Resources.Description; } }

        /// <summary>
        /// Each read creates a new Icon from the embedded resource stream, so repeated calls
        /// produce separate instances.
        /// </summary>
        public Icon Icon { get { Assembly oAssembly = Assembly.GetExecutingAssembly(); return new Icon(oAssembly.GetManifestResourceStream("Peldetix.Toolbox.Device.WR50.Resources.FirmwareUpdate.ico")); } }

        public CommunicationTypes[] ComTypes { get { return new CommunicationTypes[] { CommunicationTypes.COM }; } }

        public Type DriverType { get { return typeof(Driver); } }

        public bool CloseConnectionAfterExecution { get { return false; } }

        public bool SimulationSupport { get { return false; } }

        #endregion Properties...

        #region Interface Method(s)...

        public bool Run(IDriver driver, IWin32Window owner)
        {
            FirmwareUpdate dlg = new FirmwareUpdate();
            // The dialog's own Run result is passed straight back to the caller.
            return dlg.Run(driver, owner);
        }

        #endregion Interface Method(s)...
    }
}
