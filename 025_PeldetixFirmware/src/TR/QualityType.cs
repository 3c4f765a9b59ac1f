/*
 * Defines a four-value rating, Good, Fair, Poor and None, with underlying values 0 to 3; since
 * Good is 0, a QualityType field left at its default value reads as Good, not None.
 */
namespace Peldetix.Firmware.TR {
	using System.Windows.Forms;
	using Resco.Controls.CommonControls;
	using Resco.Controls.OutlookControls;
	using Resco.Controls.SmartGrid;
	using Microsoft.WindowsCE.Forms;
	using Peldetix.Library.CE.Extensions;
	using Peldetix.Library.CTD.DeviceControl;
	using Peldetix.Library.CTD.Devices;
	using Peldetix.Library.CE.GoFControls;
	using Peldetix.Library.CE.SmartDevice;
	using Peldetix.Library.CE.Forms;
	using Peldetix.Library.CE.DataTableExtensions;
	using Peldetix.Library.CTD.Extensions;
	using Peldetix.Library.CE.SIPS;
	using Peldetix.Firmware.Res;
	using Firmw_CAPO_V1.Error;
	using Peldetix.Firmware.Capo.Structures;

	public enum QualityType { Good, Fair, Poor, None };
}
