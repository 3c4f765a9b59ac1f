using System;
using System.Activities;
using System.Activities.Tracking;
using System.Collections.Generic;

namespace Peldetix.Toolbox.Module.Sequence.Common
{
    /// <summary>
    /// Reicht die Tracking-Records des laufenden Workflows an TrackingRecordReceived weiter.
    /// Aktivitätszustände tragen die Aktivität des Designers (über ActivityIdToWorkflowElementMap);
    /// Aktivitäten, die dort fehlen, werden nicht gemeldet. Alle anderen Records kommen ohne
    /// Aktivität.
    /// </summary>
    internal class VisualTrackingParticipant : TrackingParticipant
    {
        public event EventHandler<TrackingEventArgs> TrackingRecordReceived;

        public Dictionary<string, Activity> ActivityIdToWorkflowElementMap { get; set; }

        protected override void Track(TrackingRecord record, TimeSpan timeout)
        {
            var handler = TrackingRecordReceived;
            if (handler == null)
            {
                return;
            }

            if (record is ActivityStateRecord stateRecord)
            {
                if (ActivityIdToWorkflowElementMap != null
                    && ActivityIdToWorkflowElementMap.TryGetValue(stateRecord.Activity.Id, out Activity activity))
                {
                    handler(this, new TrackingEventArgs(record, timeout, activity));
                }
            }
            else
            {
                handler(this, new TrackingEventArgs(record, timeout, null));
            }
        }
    }
}
