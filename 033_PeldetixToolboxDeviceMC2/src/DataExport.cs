/*
 * Gives the Micro Centurion II group a data-export add-in that is tied to this project's serial
 * Driver and uses an embedded icon.
 */
using System.Drawing;
using System.Reflection;

using Peldetix.Toolbox.Library.Legacy;

namespace Peldetix.Toolbox.Device.MC2
{
	class DataExport : LegacyAddIn
	{
		#region Constructor
		/// <summary>
		/// The resource name must match the embedded icon exactly, or no stream is found and
		/// building the Icon fails.
		/// </summary>
		public DataExport()
			: base("MC2DataExport.AddIn", Globals.GroupName, new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("Peldetix.Toolbox.Device.MC2.Resources.DataExport.ico")), typeof(Driver))
		{
			return;
		}
		#endregion
	}
}
