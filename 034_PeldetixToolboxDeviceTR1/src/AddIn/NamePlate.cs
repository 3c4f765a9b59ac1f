/*
 * Exposes the TR-1 name-plate dialog as a toolbox add-in. The host reads these properties to list,
 * group and filter it, then calls Run with a driver of the type given by DriverType. Run opens
 * NamePlateForm modally on that driver and reports success once the dialog closes, and the add-in
 * asks that the connection not be closed afterwards.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

using Peldetix.Toolbox.Library.Communication;
using Peldetix.Toolbox.Library.Driver;
using Peldetix.Toolbox.Library.AddIn;

namespace Peldetix.Toolbox.Device.TR1.AddIn
{
	/// <summary>
	/// Display NamePlate dialog
	/// </summary>
	class NamePlate : IAddIn
	{
		#region IAddIn Members

		public bool Available
		{
			get
			{
				return true;
			}
		}

		public bool CloseConnectionAfterExecution
		{
			get
			{
				return false;
			}
		}

		public Library.Communication.CommunicationTypes[] ComTypes
		{
			get 
			{
				// Offered only for serial connections; simulation support is turned off further
				// down.
				return new CommunicationTypes[] { CommunicationTypes.Serial };
			}
		}

		public string Description
		{
			get 
			{
				return ResNamePlate.Description;
			}
		}

		public Type DriverType
		{
			get 
			{
				return typeof(Driver);
			}
		}

		public string GroupName
		{
			get { return Globals.GroupName; }
		}

		public System.Drawing.Icon Icon
		{
			get 
			{
				Assembly myAssembly = Assembly.GetExecutingAssembly();
				// A new Icon is built from the embedded resource stream on every read of this
				// property.
				System.Drawing.Icon addin_tr1_nameplate_active = new System.Drawing.Icon(myAssembly.GetManifestResourceStream("Peldetix.Toolbox.Device.TR1.Resources.NamePlate.ico"));
				return addin_tr1_nameplate_active;
			}
		}

		public bool Run(IDriver driver, IWin32Window owner)
		{
			Form dialog = new NamePlateForm(driver);
			dialog.ShowDialog();
			return true;
		}

		public bool SimulationSupport
		{
			get { return false; }
		}

		public string Title
		{
			get { return ResNamePlate.Titel; }
		}

		#endregion
	}
}
