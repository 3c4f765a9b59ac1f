using System;

namespace Peldetix.Device.Driver.Common
{
    /// <summary>
    /// One line received from the device, parsed (see ExecutionData).
    /// </summary>
    public class ExecutionDataEventArgs : EventArgs
    {
        public ExecutionDataEventArgs(ExecutionData data)
        {
            Data = data;
        }

        public ExecutionData Data { get; private set; }
    }
}
