using System;
using System.Drawing;
using System.Windows.Forms;
using Peldetix.Toolbox.Library.AddIn;
using Peldetix.Toolbox.Library.Communication;
using Peldetix.Toolbox.Library.Driver;

namespace Peldetix.Toolbox.Library.Legacy {
	/// <summary>
	/// Add-in whose work is done by a COM add-in (ProgID) of the older device software. Title,
	/// description and simulation support are read from the COM add-in; Run hands it the COM driver
	/// object of the connected LegacyDriver.
	/// </summary>
	public class LegacyAddIn : IAddIn {
		private readonly string _strProgID;
		private readonly string _strGroupName;
		private readonly Icon _icon;
		private readonly Type _driverType;

		public LegacyAddIn(string strProgID, string strGroupName, Icon icon, Type driverType) {
			_strProgID = strProgID;
			_strGroupName = strGroupName;
			_icon = icon;
			_driverType = driverType;
		}

		/// <summary>
		/// True when the COM add-in is registered on this computer.
		/// </summary>
		public bool Available {
			get {
				// Mono kennt kein COM: GetTypeFromProgID wirft dort NotImplementedException.
				try {
					return Type.GetTypeFromProgID(_strProgID) != null;
				} catch (NotImplementedException) {
					return false;
				}
			}
		}

		public string Title {
			get {
				return Available ? new ComAddIn(_strProgID).Caption : _strProgID;
			}
		}

		public string GroupName {
			get {
				return _strGroupName;
			}
		}

		public string Description {
			get {
				return Available ? new ComAddIn(_strProgID).Description : string.Empty;
			}
		}

		public Icon Icon {
			get {
				return _icon;
			}
		}

		public CommunicationTypes[] ComTypes {
			get {
				return new CommunicationTypes[] { CommunicationTypes.Serial };
			}
		}

		public Type DriverType {
			get {
				return _driverType;
			}
		}

		public bool CloseConnectionAfterExecution {
			get {
				return Available && new ComAddIn(_strProgID).ReconnectRequired;
			}
		}

		public bool SimulationSupport {
			get {
				return Available && new ComAddIn(_strProgID).SimulationModeSupported;
			}
		}

		/// <summary>
		/// Runs the COM add-in in the product language with the COM driver object of the driver.
		/// </summary>
		public bool Run(IDriver driver, IWin32Window owner) {
			ComAddIn addIn = new ComAddIn(_strProgID);
			addIn.Language = (Language)Config.GetInstance().GetValueAsInteger("Toolbox", "ProductLanguage");
			LegacyDriver legacyDriver = driver as LegacyDriver;
			return addIn.Run(legacyDriver != null ? legacyDriver.ComObject : null);
		}
	}
}
