/*
 * Gives the same device group a firmware-update add-in that is bound to Driver, with its own
 * embedded icon.
 */
using System.Drawing;
using System.Reflection;

using Peldetix.Toolbox.Library.Legacy;

namespace Peldetix.Toolbox.Device.MC2
{
	class FirmwareUpdate : LegacyAddIn
	{
		#region Constructor
		/// <summary>
		/// Constructed like DataExport, but with a different add-in name and icon resource.
		/// </summary>
		public FirmwareUpdate()
			: base("MC2FirmwareUpdate.AddIn", Globals.GroupName, new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("Peldetix.Toolbox.Device.MC2.Resources.FirmwareUpdate.ico")), typeof(Driver))
		{
			return;
		}
		#endregion
	}
}
