using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Device.Driver.WRxx;

namespace Peldetix.Device.Driver.Atos
{
    /// <summary>
    /// Runs the adapters of AdapterActiveChannels as one measurement. Every reading is passed on
    /// through DataReceived; the latest reading in state Measuring is kept per adapter. The
    /// handler's Configuration decides when a set of readings is stored (PoolResult) and when the
    /// run ends: single mode ('S') pools once, as soon as every adapter measures, and ends; interval
    /// mode ('I') pools every IntervalTime seconds and ends after IntervalCount pools; continuous
    /// mode ('C') runs until it is stopped. The members run in interval mode, so their own
    /// measurement-over events do not end the run. OnMeasurementOver is raised once per run.
    /// </summary>
    public class AtosMeasurement : IAtosMeasurement
    {
        private readonly object runLock = new object();
        private readonly ConcurrentDictionary<IWRxxAdapter, WRxxMeasurement> lastMeasurements =
            new ConcurrentDictionary<IWRxxAdapter, WRxxMeasurement>();

        private List<IWRxxAdapter> runningAdapters = new List<IWRxxAdapter>();
        private Timer intervalTimer;
        private int poolCount;
        private bool isRunning;

        public AtosMeasurement()
        {
            Drivers = Enumerable.Empty<IWRxxAdapter>();
            AdapterActiveChannels = new List<Tuple<IWRxxAdapter, bool, bool, bool>>();
        }

        public event EventHandler<ReceivedDataEventArgs> DataReceived;

        public event EventHandler<EventArgsGeneric<string>> Message;

        public event EventHandler PoolResult;

        public event EventHandler OnMeasurementOver;

        public IEnumerable<IWRxxAdapter> Drivers { get; set; }

        public WRxxConfiguration Configuration { get; set; }

        public IList<Tuple<IWRxxAdapter, bool, bool, bool>> AdapterActiveChannels { get; }

        public IEnumerable<WRxxMeasurement> LastMeasurements => lastMeasurements.Values.ToList();

        public Task SetWatchDogForAllAsync(float reloadTime)
        {
            return Task.WhenAll(Drivers.ToList().Select(d => Task.Run(() => d.SetWatchDog(reloadTime))));
        }

        public void StartKeepAliveService()
        {
            foreach (IWRxxAdapter driver in Drivers.ToList())
            {
                driver.StartKeepAliveService();
            }
        }

        public void StopKeepAliveService()
        {
            foreach (IWRxxAdapter driver in Drivers.ToList())
            {
                driver.StopKeepAliveService();
            }
        }

        /// <summary>
        /// Starts every adapter of AdapterActiveChannels, all at once (parallel) or one after the
        /// other.
        /// </summary>
        public async Task StartMeasurementAsync(bool parallel, bool showIntermediateResults)
        {
            List<IWRxxAdapter> adapters = AdapterActiveChannels.Select(a => a.Item1).Distinct().ToList();

            lock (runLock)
            {
                lastMeasurements.Clear();
                poolCount = 0;
                runningAdapters = adapters;
                isRunning = true;
            }

            foreach (IWRxxAdapter adapter in adapters)
            {
                adapter.OnSendResult += AdapterOnSendResult;
            }

            IntermediateResultDisplay display = showIntermediateResults ? IntermediateResultDisplay.Show : IntermediateResultDisplay.Hide;
            Action<IWRxxAdapter> start = adapter =>
            {
                SendMessage(string.Format(CultureInfo.InvariantCulture, "Start {0} ({1})", adapter.DeviceName, adapter.DeviceSerial));
                adapter.StartMeasure(WRxxMeasurementMode.SendResult, display);
            };

            if (parallel)
            {
                await Task.WhenAll(adapters.Select(a => Task.Run(() => start(a))));
            }
            else
            {
                await Task.Run(() => adapters.ForEach(start));
            }

            int intervalSeconds = Configuration?.IntervalTime ?? 0;
            if (Configuration?.MeasurementMode == 'I' && intervalSeconds > 0)
            {
                lock (runLock)
                {
                    if (isRunning)
                    {
                        intervalTimer = new Timer(OnIntervalElapsed, null, intervalSeconds * 1000, intervalSeconds * 1000);
                    }
                }
            }
        }

        /// <summary>
        /// Stops every running adapter and ends the run; does nothing when no run is active.
        /// </summary>
        public async Task StopMeasurementAsync()
        {
            List<IWRxxAdapter> adapters = EndRun();
            if (adapters == null)
            {
                return;
            }

            await Task.WhenAll(adapters.Select(a => Task.Run(() =>
            {
                SendMessage(string.Format(CultureInfo.InvariantCulture, "Stop {0} ({1})", a.DeviceName, a.DeviceSerial));
                a.StopMeasure();
            })));

            OnMeasurementOver?.Invoke(this, EventArgs.Empty);
        }

        private void AdapterOnSendResult(object sender, MeasurementResultArgs e)
        {
            var adapter = (IWRxxAdapter)sender;
            var measurement = (WRxxMeasurement)e.Result;

            if (measurement.Status == WRxxMeasurementStatus.Measuring)
            {
                lastMeasurements[adapter] = measurement;
            }

            DataReceived?.Invoke(this, new ReceivedDataEventArgs(adapter, measurement));

            if (Configuration?.MeasurementMode == 'S' && AllAdaptersMeasure())
            {
                Pool();
                StopMeasurementAsync();
            }
        }

        private void OnIntervalElapsed(object state)
        {
            if (!AllAdaptersMeasure())
            {
                return;
            }

            int count = Pool();
            if (count >= (Configuration?.IntervalCount ?? int.MaxValue))
            {
                StopMeasurementAsync();
            }
        }

        private bool AllAdaptersMeasure()
        {
            lock (runLock)
            {
                return isRunning && runningAdapters.All(a => lastMeasurements.ContainsKey(a));
            }
        }

        private int Pool()
        {
            int count;
            lock (runLock)
            {
                if (!isRunning)
                {
                    return poolCount;
                }

                count = ++poolCount;
            }

            PoolResult?.Invoke(this, EventArgs.Empty);
            return count;
        }

        /// <summary>
        /// Marks the run as ended and returns its adapters, or null when no run was active.
        /// </summary>
        private List<IWRxxAdapter> EndRun()
        {
            List<IWRxxAdapter> adapters;
            lock (runLock)
            {
                if (!isRunning)
                {
                    return null;
                }

                isRunning = false;
                intervalTimer?.Dispose();
                intervalTimer = null;
                adapters = runningAdapters;
            }

            foreach (IWRxxAdapter adapter in adapters)
            {
                adapter.OnSendResult -= AdapterOnSendResult;
            }

            return adapters;
        }

        private void SendMessage(string text)
        {
            Message?.Invoke(this, new EventArgsGeneric<string>(text));
        }
    }
}
