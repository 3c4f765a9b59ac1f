using System;
using Peldetix.Device.Driver.WRxx;

namespace Peldetix.Device.Driver.Atos
{
    /// <summary>
    /// One reading of one ATOS member: the adapter it came from and its measurement.
    /// </summary>
    public class ReceivedDataEventArgs : EventArgs
    {
        public ReceivedDataEventArgs(IWRxxAdapter driver, WRxxMeasurement measurement)
        {
            Driver = driver;
            Measurement = measurement;
        }

        public IWRxxAdapter Driver { get; private set; }

        public WRxxMeasurement Measurement { get; private set; }
    }
}
