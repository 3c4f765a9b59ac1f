namespace Peldetix.Firmware.Capo {
	using System.Windows.Forms;
	using Resco.Controls.CommonControls;
	using Resco.Controls.OutlookControls;
	using Resco.Controls.SmartGrid;
	using Microsoft.WindowsCE.Forms;
	using Peldetix.Library.CE.Extensions;
	using Peldetix.Library.CTD.Devices;
	using Peldetix.DataAdapter;
	using Peldetix.Library.CE.GoFControls;
	using Peldetix.Library.CE.Settings;
	using Peldetix.Library.CE.SmartDevice;
	using Peldetix.Library.CE.DataTableExtensions;
	using Peldetix.Library.CE.Forms;
	using Peldetix.Library.CTD.Extensions;
	using Peldetix.Firmware.Res;
	using Firmw_CAPO_V1.Error;
}
