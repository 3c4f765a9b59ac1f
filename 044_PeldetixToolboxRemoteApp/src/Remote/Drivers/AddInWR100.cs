/*
 * Registers a WR100 add-in that is always available, supports simulation and offers COM or USB
 * connections. Running it hands the chosen driver and owner window to a new WRxx.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using Peldetix.Toolbox.Library.Communication;
using Peldetix.Toolbox.Library.AddIn;
using Peldetix.Toolbox.Library.Driver;

namespace Peldetix.Toolbox.RemoteApp.Remote.Drivers
{
  class AddInWR100 : IAddIn
  {
    #region IAddIn Members

    public bool Available
    {
      get { return true; }
    }

    public bool CloseConnectionAfterExecution
    {
      get { return true; }
    }

    public CommunicationTypes[] ComTypes
    {
      get { return new CommunicationTypes[]{CommunicationTypes.COM, CommunicationTypes.USB}; }
    }

    public string Description
    {
      get { return "Remote Application"; }
    }

    public Type DriverType
    {
      // Names NetDCU as the driver type this add-in works with.
      get { return typeof(NetDCU); }
    }

    public string GroupName
    {
      get { return "WR100"; }
    }

    public Icon Icon
    {
      get
      {
        Assembly myAssembly = Assembly.GetExecutingAssembly();
        // The icon is built from an embedded resource on every read, so each read returns a new
        // Icon object.
        return new Icon(myAssembly.GetManifestResourceStream("Peldetix.Toolbox.RemoteApp.Resources.DataExport.ico"));
      }
    }

    public bool Run(IDriver driver, IWin32Window owner)
    {
      // The result is whatever WRxx.Run reports.
      return new WRxx().Run(driver, owner);
    }

    public bool SimulationSupport
    {
      get { return true; }
    }

    public string Title
    {
      get { return "Remote"; }
    }

    #endregion
  }
}
