using System;

namespace Peldetix.Toolbox.Library.USB
{
    /// <summary>
    /// Values start at 1, so zero matches no event kind. The kinds are flags, so a watcher can be
    /// asked for several at once; the other spellings of the callers are names of the same value.
    /// </summary>
    [Flags]
    public enum RemovableDeviceEventType
    {
        ConfigurationChanged = 1,
        VolumeChange = ConfigurationChanged,
        DeviceConnected = 2,
        Arrival = DeviceConnected,
        Inserted = DeviceConnected,
        DeviceRemoved = 4,
        Removed = DeviceRemoved,
        Docked = 8,
        Any = ConfigurationChanged | DeviceConnected | DeviceRemoved | Docked,
    }
}
