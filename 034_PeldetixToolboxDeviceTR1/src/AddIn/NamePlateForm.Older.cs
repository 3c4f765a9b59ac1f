/*
 * Partial NamePlateForm that keeps the supplied driver twice, as the generic IDriver and cast to
 * Driver, which is null for another driver type; the designer setup runs first.
 */
using System.Windows.Forms;

using Peldetix.Toolbox.Library.Driver;

namespace Peldetix.Toolbox.Device.TR1.AddIn
{
	public partial class NamePlateForm : Form
	{
		#region class global variables

		IDriver	driver;
		Driver drv;

		#endregion
	
		#region class program


		/// <summary>
		/// Default constructor
		/// </summary>
		public NamePlateForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Construction
		/// </summary>
		public NamePlateForm(IDriver theDriver)
			: this()
		{
			driver = theDriver;
			drv = driver as Driver;
		}
		#endregion
	}
}
