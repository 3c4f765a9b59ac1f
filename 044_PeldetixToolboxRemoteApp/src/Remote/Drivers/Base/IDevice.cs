/*
 * Contract for a device add-in: it takes a driver through SetPort, connects and disconnects, and
 * raises events on connection and around measurements. It also creates and erases measurements,
 * sets the device clock, fills a data adapter passed by reference, imports transformers from an
 * archive and applies a transformer as a template.
 */
using Peldetix.DataAdapter;
using static Peldetix.DataAdapter.TrafoProfilStructure;
using Peldetix.Toolbox.Library.AddIn;
using Peldetix.Toolbox.Library.Driver;
using Peldetix.Toolbox.RemoteApp.Remote.DataAdapters;
using System;
using System.Data;

namespace Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base {
    public interface IDevice : IAddIn {
        DataRow NewMeasurement(TrafoCheckRow TrafoCheck, Transformer Transformer);

        event EventHandler DeviceConnected;

        event EventHandler DeviceDisconnected;

        event EventHandler MeasureEnded;

        event EventHandler MeasureStarted;

        IControl Control { get; }

        Peldetix.DataAdapter.DataAdapter.DeviceType DeviceType { get; }

        string Serial { get; }

        void SetPort(IDriver Driver);

        void Connect();

        void Disconnect();

        bool Connected { get; }

        void SetTime(DateTime Date);

        void LoadStruct(ref Peldetix.DataAdapter.DataAdapter Adapter);

        void ImportTransformers(Archiv Archiv);

        void EraseMeasurement(Int32 Measurement);

        void SetTemplate(Transformer Transformer);
    }
}
