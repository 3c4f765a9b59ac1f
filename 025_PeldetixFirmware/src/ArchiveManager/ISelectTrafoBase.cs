/*
 * Declares the members of a transformer-selection window: selection flags and the selected
 * transformer, switching its data source between the device and a USB key, layout refresh, and
 * marshalling onto the UI thread. ShowDialog, BeginInvoke and Dispose have the same signatures as
 * the Windows Forms form members, so a form class can satisfy them directly.
 */
namespace Peldetix.Firmware.ArchiveManager {
	using System;
	using System.Windows.Forms;
	using System.Linq.Expressions;
	using System.Data.SqlTypes;
	using Resco.Controls.CommonControls;
	using Resco.Controls.OutlookControls;
	using Resco.Controls.SmartGrid;
	using Microsoft.WindowsCE.Forms;
	using Peldetix.Firmware.Res;
	using Peldetix.Library.CTD.Devices;
	using Peldetix.DataAdapter;
	using Peldetix.Library.CE.Forms;
	using Peldetix.Library.CE.Settings;

	public interface ISelectTrafoBase {
		bool bSelectTrafo { get; set; }
		void ButtonShowControl();
		void USBKeyAttached(bool Attached);
		bool MultiSelect { get; set; }
		TransformerFast SelectedTransformer { get; }

		void SetDatasourceDevice(bool Force);
		void SetDatasourceUSBKey(bool Force);
		void UpdateDataSource(bool force);
		void InvokeCond(Action a);
		void UpdateLayout();
		void ClearSelected();
		DialogResult ShowDialog();
		IAsyncResult BeginInvoke(Delegate method, params object[] args);
		void Dispose();
	}
}
