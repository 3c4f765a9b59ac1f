/*
 * Turns the volume change notifications of Windows into .NET events. The constructor starts one
 * WMI watcher for each requested kind, each filtered on that kind's EventType number. When a
 * watcher fires, Raise builds the event arguments from the WMI object, raises the event of that
 * kind and then OnAnyChanged. Dispose stops and releases every watcher once.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace Peldetix.Toolbox.Library.USB
{
    /// <summary>
    /// Watches the volume change events of Windows (WMI Win32_VolumeChangeEvent) for the kinds given
    /// to the constructor and raises one event per kind plus OnAnyChanged.
    /// </summary>
    public class RemovableDeviceWatcher : IRemovableDeviceWatcher, IDisposable
    {
        public delegate void AnyChangeEventHandler(object sender, RemovableDeviceEventArgs e);
        public delegate void ConfigurationChangeEventHandler(object sender, RemovableDeviceEventArgs e);
        public delegate void DeviceConnectedEventHandler(object sender, RemovableDeviceEventArgs e);
        public delegate void DevicDockedEventHandler(object sender, RemovableDeviceEventArgs e);
        public delegate void DevicRemovedEventHandler(object sender, RemovableDeviceEventArgs e);

        // Win32_VolumeChangeEvent.EventType: 1 configuration changed, 2 arrival, 3 removal, 4 docking.
        private static readonly KeyValuePair<RemovableDeviceEventType, int>[] wmiEventTypes =
        {
            new KeyValuePair<RemovableDeviceEventType, int>(RemovableDeviceEventType.ConfigurationChanged, 1),
            new KeyValuePair<RemovableDeviceEventType, int>(RemovableDeviceEventType.DeviceConnected, 2),
            new KeyValuePair<RemovableDeviceEventType, int>(RemovableDeviceEventType.DeviceRemoved, 3),
            new KeyValuePair<RemovableDeviceEventType, int>(RemovableDeviceEventType.Docked, 4),
        };

        private readonly List<ManagementEventWatcher> watchers = new List<ManagementEventWatcher>();
        private bool disposed;

        public RemovableDeviceWatcher(RemovableDeviceEventType eventTypes)
        {
            foreach (var eventType in wmiEventTypes)
            {
                // A kind is watched only when its bits overlap the requested eventTypes; no
                // overlap means no watcher and no events of that kind.
                if ((eventTypes & eventType.Key) == 0)
                {
                    continue;
                }

                var watcher = new ManagementEventWatcher(new WqlEventQuery("SELECT * FROM Win32_VolumeChangeEvent WHERE EventType = " + eventType.Value));
                // Copied into a local so that each handler keeps the kind of its own watcher.
                var kind = eventType.Key;
                watcher.EventArrived += (sender, e) => Raise(kind, e.NewEvent);
                watchers.Add(watcher);
                // The watcher is added to the list before it starts, so Dispose can stop it.
                // EventArrived handlers run on a thread WMI delivers on, not on the UI thread.
                watcher.Start();
            }
        }

        public event AnyChangeEventHandler OnAnyChanged;
        public event ConfigurationChangeEventHandler OnConfigurationChanged;
        public event DeviceConnectedEventHandler OnDeviceConnected;
        public event DevicDockedEventHandler OnDeviceDocked;
        public event DevicRemovedEventHandler OnDeviceRemoved;

        public void Dispose()
        {
            // A second Dispose does nothing, because the list has already been cleared.
            if (disposed)
            {
                return;
            }

            disposed = true;
            foreach (var watcher in watchers)
            {
                watcher.Stop();
                watcher.Dispose();
            }

            watchers.Clear();
        }

        private void Raise(RemovableDeviceEventType kind, ManagementBaseObject wmiEvent)
        {
            // Convert.ToString turns a missing DriveName into an empty string rather than null.
            var driveName = Convert.ToString(wmiEvent["DriveName"]);
            var timeCreated = wmiEvent["TIME_CREATED"];
            // TIME_CREATED counts 100-nanosecond steps in the FILETIME format, and FromFileTime
            // gives local time. Without it, the time of handling is used.
            var created = timeCreated != null ? DateTime.FromFileTime((long)Convert.ToUInt64(timeCreated)) : DateTime.Now;
            var args = new RemovableDeviceEventArgs(driveName, created);

            // A kind outside these four cases raises only OnAnyChanged.
            switch (kind)
            {
                case RemovableDeviceEventType.ConfigurationChanged:
                    OnConfigurationChanged?.Invoke(this, args);
                    break;
                case RemovableDeviceEventType.DeviceConnected:
                    OnDeviceConnected?.Invoke(this, args);
                    break;
                case RemovableDeviceEventType.DeviceRemoved:
                    OnDeviceRemoved?.Invoke(this, args);
                    break;
                case RemovableDeviceEventType.Docked:
                    OnDeviceDocked?.Invoke(this, args);
                    break;
            }

            // Raised after the event of the specific kind, for every kind.
            OnAnyChanged?.Invoke(this, args);
        }
    }
}
