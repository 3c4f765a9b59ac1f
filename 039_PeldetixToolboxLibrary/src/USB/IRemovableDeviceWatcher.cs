/*
 * Describes a watcher for removable devices that raises events on change, configuration,
 * connection, docking and removal. Dispose is a plain member here, so the interface alone does not
 * allow a using statement.
 */
namespace Peldetix.Toolbox.Library.USB
{
    public interface IRemovableDeviceWatcher
    {
        void Dispose();
        event RemovableDeviceWatcher.AnyChangeEventHandler OnAnyChanged;
        event RemovableDeviceWatcher.ConfigurationChangeEventHandler OnConfigurationChanged;
        event RemovableDeviceWatcher.DeviceConnectedEventHandler OnDeviceConnected;
        event RemovableDeviceWatcher.DevicDockedEventHandler OnDeviceDocked;
        event RemovableDeviceWatcher.DevicRemovedEventHandler OnDeviceRemoved;
    }
}
