/*
 * An empty public class whose only member is a parameterless constructor.
 */
using Peldetix.Toolbox.Device.uOhmJunior.Driver;
using Peldetix.Toolbox.Library;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Peldetix.Toolbox.Device.uOhmJunior.DataHandling
{
	public class DataExport
	{
		public DataExport()
		{
		}
	}
}
