/*
 * Contract for the view model behind a device connection dialog. Driver, connection type and port
 * choices are exposed as lists with an integer selection for each, next to USB device data,
 * connection status, the chosen driver and a ConnectionChanged event.
 */
using Peldetix.Device.Driver.Common;
using System.Collections.Generic;
using System.ComponentModel;
using System;
namespace Peldetix.Toolbox.Component.Dialog
{
    public interface IDeviceConnectionViewModel
    {
        bool CanConnect { get; }

        void Cleanup();

        event EventHandler ConnectionChanged;

        string ConnectionStatusText { get; }

        IEnumerable<string> ConnectionType { get; }

        /// <summary>
        /// Selections are integers that pair with the matching list above.
        /// </summary>
        int ConnectionTypeSelection { get; set; }

        IDriverBase DeviceDriver { get; }

        IList<string> Drivers { get; }

        int DriverSelection { get; set; }

        string Id { get; }

        bool IsConnected { get; set; }

        IEnumerable<string> Ports { get; }

        int PortSelection { get; set; }

        bool UsbComboEditable { get; }

        ICollectionView UsbDevicesView { get; }

        string UsbText { get; }
    }
}
