/*
 * Describes the remote application as a toolbox add-in: it reports itself available and
 * simulation-capable, usable over the TR slave or standard serial link with a NetDCU driver, and
 * asks for the connection to be closed after it runs. Run passes the supplied driver and owner
 * window to a new WRxx instance and returns that instance's result.
 */
using Peldetix.Toolbox.Library.AddIn;
using Peldetix.Toolbox.Library.Communication;
using Peldetix.Toolbox.Library.Driver;
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Peldetix.Toolbox.RemoteApp.Remote.Drivers {
    internal class AddInWR14 : IAddIn {
        public bool Available {
            get {
                return true;
            }
        }

        public bool CloseConnectionAfterExecution {
            get {
                return true;
            }
        }

        public CommunicationTypes[] ComTypes {
            get {
                // A new array is built on every read, so a caller that changes it does not affect
                // what other callers see.
                return new CommunicationTypes[] {
                    CommunicationTypes.PeldetixTRSlave,
                    CommunicationTypes.StandardSerial
                };
            }
        }

        public string Description {
            get {
                return "Remote Application";
            }
        }

        public Type DriverType {
            get {
                return typeof(NetDCU);
            }
        }

        public string GroupName {
            get {
                return "WR14";
            }
        }

        public Icon Icon {
            get {
                Assembly assmName = Assembly.GetExecutingAssembly();
                // Loaded from the embedded resource on every read, producing a new Icon each time.
                return new Icon(assmName.GetManifestResourceStream("Peldetix.Toolbox.RemoteApp.Resources.DataExport.ico"));
            }
        }

        public bool Run(IDriver driver, IWin32Window owner) {
            return new WRxx().Run(driver, owner);
        }

        public bool SimulationSupport {
            get { return true; }
        }

        public string Title {
            get {
                return "Remote";
            }
        }
    }
}
