/*
 * Declares the data-export add-in for the legacy toolbox. It hands its base class a name, the
 * shared group name, an embedded icon and the DriverOLD type.
 */
using Peldetix.Toolbox.Device.uOhmJunior.Resources;
using Peldetix.Toolbox.Library.Legacy;
using System.Drawing;
using System.Reflection;

namespace Peldetix.Toolbox.Device.uOhmJunior
{
	internal class DataExport : LegacyAddIn
	{
		public DataExport() : base("uOhmJuniorDataExport.AddIn", Globals.GroupName, new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("Peldetix.Toolbox.Device.uOhmJunior.Resources.DataExport.ico")), typeof(DriverOLD))
		{
		}
	}
}
