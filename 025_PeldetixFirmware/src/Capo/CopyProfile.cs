namespace Peldetix.Firmware.Capo {
	using System.Windows.Forms;
	using Resco.Controls.CommonControls;
	using Resco.Controls.OutlookControls;
	using Resco.Controls.SmartGrid;
	using Microsoft.WindowsCE.Forms;
	using Peldetix.Library.CTD.Devices;
	using Peldetix.DataAdapter;
	using Peldetix.Library.CE.Settings;
	using Peldetix.Library.CE.Forms;
	using Peldetix.Firmware.Res;
}
