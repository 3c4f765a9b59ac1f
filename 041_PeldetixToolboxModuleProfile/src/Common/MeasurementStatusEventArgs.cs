using System;

namespace Peldetix.Toolbox.Module.Profile.Common
{
    /// <summary>
    /// Carries the new status text of a measurement controller.
    /// </summary>
    public class MeasurementStatusEventArgs : EventArgs
    {
        public MeasurementStatusEventArgs(string status)
        {
            Status = status;
        }

        public string Status { get; private set; }
    }
}
