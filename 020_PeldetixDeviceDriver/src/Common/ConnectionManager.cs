/*
 * Process-wide registry of connected USB devices and of the drivers using them. The single
 * instance is created lazily under a lock. Device additions and removals happen under the list's
 * SyncRoot and raise ConnectionChanged only when the list actually changes. Drivers are held
 * through WeakReference, so registering a driver does not keep it alive, and dead entries are
 * pruned on each registration. ForceAllConnectionsClosing disconnects every live, connected driver
 * in parallel.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using LibUsbDotNet;
using Peldetix.Device.Driver.Helpers;

namespace Peldetix.Device.Driver.Common
{
  public sealed class ConnectionManager
  {
    private static readonly object mLock = new object();
    /// <summary>
    /// volatile, together with the second null check inside the lock, lets concurrent first callers
    /// create only one instance.
    /// </summary>
    private static volatile ConnectionManager instance;

    private readonly object deviceCollectionSyncRoot;
    private readonly List<WeakReference> driverReferences;
    public event EventHandler ConnectionChanged;

    private ConnectionManager()
    {
      ConnectedUsbDevices = new List<IUsbDevice>();
      // Locking on the list's own SyncRoot serialises IsFree, Add and Remove.
      deviceCollectionSyncRoot = ((System.Collections.ICollection)ConnectedUsbDevices).SyncRoot;
      driverReferences = new List<WeakReference>();
      this.DriverReferences = new ReadOnlyCollection<WeakReference>(driverReferences);
    }

    public static ConnectionManager Instance
    {
      get
      {
        if (instance == null)
        {
          lock (mLock)
          {
            if (instance == null)
            {
              instance = new ConnectionManager();
            }
          }
        }

        return instance;
      }
    }

    public IList<IUsbDevice> ConnectedUsbDevices { get; private set; }

    public ReadOnlyCollection<WeakReference> DriverReferences { get; private set; }

    public bool OpenConnections
    {
      get
      {
        return driverReferences.Any(r => r.IsAlive && ((IDriverBase)r.Target).IsConnected);
      }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Parallel exception handling")]
    public async Task ForceAllConnectionsClosing()
    {
      var m = driverReferences.Where(r => r.IsAlive).Select(r => r.Target).Cast<IDriverBase>();
      var exceptions = new ConcurrentQueue<Exception>();
      // Every driver is attempted even when others fail. Exceptions, including any from
      // IsConnected, are collected and thrown together as one AggregateException after all have
      // finished.
      await Task.WhenAll(m.Select(async d =>
      {
        try
        {
          if (d.IsConnected)
          {
            // run disconnect on a threadpool thread or wait allows blocking to continue afterwards.
            await Task.Run(() =>
            {
              d.Disconnect();
            });
          }
        }
        catch (Exception e)
        {
          exceptions.Enqueue(e);
        }
      }));
      if (exceptions.Count > 0)
      {
        throw new AggregateException(exceptions);
      }
    }

    public bool IsFree(IUsbDevice device)
    {
      lock (deviceCollectionSyncRoot)
      {
        return !ConnectedUsbDevices.Where(d => d != null).Any(d => d.Info.ProductString.Equals(device.Info.ProductString, StringComparison.Ordinal));
      }
    }

    public bool IsFree(string serialNumber)
    {
      lock (deviceCollectionSyncRoot)
      {
        int serialToCheck = DriverHelper.GetValidSerialNumber(serialNumber);
        // Each ProductString needs a second comma-separated part, e.g. "A,123" passes "123" to
        // GetValidSerialNumber, and that result is compared with the one for serialNumber.
        return !ConnectedUsbDevices.Any(d => DriverHelper.GetValidSerialNumber(d.Info.ProductString.Split(',')[1]).Equals(serialToCheck));
      }
    }

    internal void Add(IUsbDevice device)
    {
      lock (deviceCollectionSyncRoot)
      {
        if (!ConnectedUsbDevices.Contains(device))
        {
          ConnectedUsbDevices.Add(device);
          // Copying the handler first avoids a null call if the last subscriber leaves in between;
          // handlers run while the lock is still held.
          EventHandler evt = ConnectionChanged;
          if (evt != null)
          {
            evt(this, EventArgs.Empty);
          }
        }
      }
    }

    internal void AddDriverReference(IDriverBase driver)
    {
      if (!driverReferences.Any(d => d.IsAlive && d.Target.Equals(driver)))
      {
        driverReferences.Add(new WeakReference(driver));
      }

      // Runs even when the driver was already present, pruning entries whose targets were
      // collected.
      CheckAliveDrivers();
    }

    internal void Remove(IUsbDevice device)
    {
      lock (deviceCollectionSyncRoot)
      {
        // Matches by ProductString rather than by object; SingleOrDefault throws
        // InvalidOperationException if two entries share one.
        IUsbDevice deviceToRemove = ConnectedUsbDevices.SingleOrDefault(d => d.Info.ProductString.Equals(device.Info.ProductString, StringComparison.Ordinal));
        if (deviceToRemove != null && ConnectedUsbDevices.Remove(deviceToRemove))
        {
          EventHandler evt = ConnectionChanged;
          if (evt != null)
          {
            evt(this, EventArgs.Empty);
          }
        }
      }
    }

    internal void RemoveDriverReference(IDriverBase driver)
    {
      var d = driverReferences.FirstOrDefault(r => r.IsAlive && r.Target.Equals(driver));
      if (d != null)
      {
        driverReferences.Remove(d);
      }
    }

    private void CheckAliveDrivers()
    {
      // ToList copies the dead entries first, so the list is not changed while it is being
      // enumerated.
      foreach (var d in driverReferences.Where(r => !r.IsAlive).ToList())
      {
        driverReferences.Remove(d);
      }
    }
  }
}
