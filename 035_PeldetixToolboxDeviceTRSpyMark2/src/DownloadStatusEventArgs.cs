using System;

namespace Peldetix.Toolbox.Device.TRSpyMark2
{
    /// <summary>
    /// Progress of a firmware download: current step, number of steps (null when unknown) and the
    /// text of the stage.
    /// </summary>
    public class DownloadStatusEventArgs : EventArgs
    {
        public DownloadStatusEventArgs(int current, int? total, string description)
        {
            Current = current;
            Total = total;
            Description = description;
        }

        public int Current { get; }

        public int? Total { get; }

        public string Description { get; }
    }
}
