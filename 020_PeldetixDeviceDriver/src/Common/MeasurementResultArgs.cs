using System;

namespace Peldetix.Device.Driver.Common
{
    /// <summary>
    /// Carries a measurement result; the driver fills it with Set.
    /// </summary>
    public class MeasurementResultArgs : EventArgs
    {
        public MeasurementBase Result { get; private set; }

        public void Set<T>(T result) where T : MeasurementBase
        {
            Result = result;
        }
    }
}
