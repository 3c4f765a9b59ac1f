using System;

namespace Peldetix.Toolbox.Module.Profile.Common
{
    /// <summary>
    /// Carries whether a measurement controller is generating the measurement entries.
    /// </summary>
    public class MeasurementGeneratorEventArgs : EventArgs
    {
        public MeasurementGeneratorEventArgs(bool isGenerating)
        {
            IsGenerating = isGenerating;
        }

        public bool IsGenerating { get; private set; }
    }
}
