/*
 * Declares a catalogue of drivers, each held as a Lazy paired with IDriverMetadata, so the
 * metadata can be read before the driver is created. Its members compose from a path, report
 * composition, look up, remove and list modules.
 */
using System;
using System.Collections.Generic;

namespace Peldetix.Device.Driver
{
    public interface IDriverManager
    {
        List<Lazy<IDriver, IDriverMetadata>> Collection { get; }

        bool IsComposed { get; }

        event EventHandler Composed;

        void Compose(string path);

        Lazy<IDriver, IDriverMetadata> GetModule(string key);

        Lazy<IDriver, IDriverMetadata> GetModuleByName(string name);

        Lazy<IDriver, IDriverMetadata> GetModuleByProductString(string productString);

        Lazy<IDriver, IDriverMetadata> GetModuleByUsbProductId(int pid);

        void Remove(string key);

        IEnumerable<Lazy<IDriver, IDriverMetadata>> GetLoadedItems();
    }
}
