/*
 * Event data carrying an abort reason, fixed in the constructor and read-only afterward.
 */
using System;

namespace Peldetix.Toolbox.Module.Sequence.Common
{
    public class SequenceAbortExecutionEventArgs : EventArgs
    {
        public string Reason { get; private set; }

        public SequenceAbortExecutionEventArgs(string reason)
        {
            this.Reason = reason;
        }
    }
}
