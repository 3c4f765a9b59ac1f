/*
 * Carries one workflow tracking record to event handlers, together with a time span and the
 * related activity. The constructor sets all three, and each stays settable afterwards.
 */
using System;
using System.Activities;
using System.Activities.Tracking;

namespace Peldetix.Toolbox.Module.Sequence.Common
{
    internal class TrackingEventArgs : EventArgs
    {
        public TrackingEventArgs(TrackingRecord trackingRecord, TimeSpan timeout, Activity activity)
        {
            Record = trackingRecord;
            Timeout = timeout;
            Activity = activity;
        }

        public TrackingRecord Record { get; set; }

        public TimeSpan Timeout { get; set; }

        public Activity Activity { get; set; }
    }
}
