using System;

namespace Peldetix.Toolbox.Module.Profile.Common
{
    /// <summary>
    /// Carries the measuring state of a measurement controller.
    /// </summary>
    public class MeasurementStateEventArgs : EventArgs
    {
        public MeasurementStateEventArgs(bool isMeasuring)
        {
            IsMeasuring = isMeasuring;
        }

        public bool IsMeasuring { get; private set; }
    }
}
