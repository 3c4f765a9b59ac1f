/*
 * Declares the firmware-update add-in the same way as the data-export one, with its own name and
 * embedded icon but the same group and DriverOLD type.
 */
using Peldetix.Toolbox.Device.uOhmJunior.Resources;
using Peldetix.Toolbox.Library.Legacy;
using System.Drawing;
using System.Reflection;

namespace Peldetix.Toolbox.Device.uOhmJunior
{
	internal class FirmwareUpdate : LegacyAddIn
	{
		public FirmwareUpdate() : base("uOhmJuniorFirmwareUpdate.AddIn", Globals.GroupName, new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("Peldetix.Toolbox.Device.uOhmJunior.Resources.FirmwareUpdate.ico")), typeof(DriverOLD))
		{
		}
	}
}
