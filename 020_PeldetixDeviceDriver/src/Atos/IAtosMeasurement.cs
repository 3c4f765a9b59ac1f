using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Device.Driver.WRxx;

namespace Peldetix.Device.Driver.Atos
{
    /// <summary>
    /// Runs one winding resistance measurement on all WR devices of an ATOS setup together.
    /// </summary>
    public interface IAtosMeasurement
    {
        /// <summary>Every reading of every measuring adapter.</summary>
        event EventHandler<ReceivedDataEventArgs> DataReceived;

        /// <summary>Console texts of the handler.</summary>
        event EventHandler<EventArgsGeneric<string>> Message;

        /// <summary>A set of readings, one per measuring adapter, is to be stored.</summary>
        event EventHandler PoolResult;

        /// <summary>The measurement run ended (count reached, stopped or ended by a device).</summary>
        event EventHandler OnMeasurementOver;

        /// <summary>The WR adapters of the setup.</summary>
        IEnumerable<IWRxxAdapter> Drivers { get; set; }

        /// <summary>The user's measurement configuration: mode S, C or I, interval count and time (s).</summary>
        WRxxConfiguration Configuration { get; set; }

        /// <summary>The adapters that take part, each with its WR channels 1 to 3 switched on or not.</summary>
        IList<Tuple<IWRxxAdapter, bool, bool, bool>> AdapterActiveChannels { get; }

        /// <summary>The latest valid (measuring) reading of each adapter in the current run.</summary>
        IEnumerable<WRxxMeasurement> LastMeasurements { get; }

        Task SetWatchDogForAllAsync(float reloadTime);

        void StartKeepAliveService();

        void StopKeepAliveService();

        Task StartMeasurementAsync(bool parallel, bool showIntermediateResults);

        Task StopMeasurementAsync();
    }
}
