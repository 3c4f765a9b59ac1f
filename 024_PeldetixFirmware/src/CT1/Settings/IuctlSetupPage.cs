/*
 * Contract for a settings page: exposes its tab page, reloads values, updates configuration and
 * refreshes panel colours.
 */
using Resco.Controls.CommonControls;
using Resco.Controls.SmartGrid;

namespace Peldetix.Firmware.CT1.Settings
{
    using Peldetix.Controls.CT1;

    interface IuctlSetupPage
    {
        void ReloadValues();
        TabPage TapPage { get; }

        void UpdateConfig();
        void RefreshPanelColors();
    }
}
