/*
 * Declares four members for a settings page: its tab page as TapPage, reloading its values,
 * writing them back to the configuration and refreshing panel colours; internal, so only this
 * assembly can implement it.
 */
namespace Peldetix.Firmware.Settings {
	using System.Windows.Forms;
	using Resco.Controls.CommonControls;
	using Resco.Controls.OutlookControls;
	using Peldetix.Library.CTD.Devices;
	using Peldetix.Library.CE.Forms;
	using Peldetix.Firmware.Capo;
	using Peldetix.Library.CE.Settings;
	using Peldetix.Firmware.Res;
	using Peldetix.Firmware.BaseBoards;

	internal interface IuctlSetupPage {
		void ReloadValues();
		Resco.Controls.CommonControls.TabPage TapPage { get;}
		void UpdateConfig();
		void RefreshPanelColors();
	}
}
