/*
 * Pauses a workflow for a span of hours, minutes and seconds by scheduling the framework's
 * built-in Delay activity as an implementation child. Each setter rebuilds the inner Duration from
 * all three fields, so the inner delay matches the current values in whatever order they are
 * assigned. Execute first writes a tracking record with the formatted span and then schedules the
 * inner delay. CacheMetadata registers the inner delay and reports any field that is out of range.
 */
namespace Peldetix.Toolbox.Module.Sequence.Statements
{
    using System;
    using System.Activities;
    using System.Activities.Statements;
    using System.ComponentModel;
    using System.Drawing;
    using Peldetix.Toolbox.Module.Sequence.Editors;
    using System.Activities.Tracking;
    using Peldetix.Toolbox.Module.Sequence.Common;
    using System.Globalization;

    [ToolboxBitmap(typeof(Delay), "Delay.png")]
    public sealed class Delay : NativeActivity, ICustomTracking
    {
        /// <summary>
        /// Starts at TimeSpan.Zero until a setter runs.
        /// </summary>
        private readonly System.Activities.Statements.Delay innerDelay;

        private int seconds;

        private int minutes;

        private int hours;

        public Delay()
        {
            innerDelay = new System.Activities.Statements.Delay { Duration = TimeSpan.Zero };
        }

        [Category("Delay parameter")]
        public int Seconds
        {
            get
            {
                return seconds;
            }

            set
            {
                seconds = value;
                // TimeSpan normalizes overflow: Hours 0, Minutes 1, Seconds 90 yields 00:02:30,
                // though validation still reports Seconds above 60.
                innerDelay.Duration = new TimeSpan(Hours, Minutes, Seconds);
            }
        }

        [Category("Delay parameter")]
        public int Hours
        {
            get
            {
                return hours;
            }

            set
            {
                hours = value;
                innerDelay.Duration = new TimeSpan(Hours, Minutes, Seconds);
            }
        }

        [Category("Delay parameter")]
        public int Minutes
        {
            get
            {
                return minutes;
            }

            set
            {
                minutes = value;
                innerDelay.Duration = new TimeSpan(Hours, Minutes, Seconds);
            }
        }

        protected override void Execute(NativeActivityContext context)
        {
            Track(context);
            context.ScheduleActivity(innerDelay);
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
            metadata.AddImplementationChild(innerDelay);

            // Ranges are inclusive, so 24 hours, 60 minutes and 60 seconds all pass; each field is
            // checked on its own, so several errors can be reported at once.
            if (Hours < 0 || Hours > 24)
            {
                metadata.AddValidationError("Min: 0 | Max: 24 Hours");
            }

            if (Minutes < 0 || Minutes > 60)
            {
                metadata.AddValidationError("Min: 0 | Max: 60 Minutes");
            }

            if (Seconds < 0 || Seconds > 60)
            {
                metadata.AddValidationError("Min: 0 | Max: 60 Seconds");
            }
        }

        public void Track(NativeActivityContext context, params object[] args)
        {
            var record = new CustomTrackingRecord("Delay", System.Diagnostics.TraceLevel.Info);
            // Example: Hours 1, Minutes 5, Seconds 9 gives "01:05:09"; the invariant culture keeps
            // the separators fixed.
            string stringValue = new TimeSpan(Hours, Minutes, Seconds).ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture);
            record.Data.Add("Delay duration: ", stringValue);
            context.Track(record);
        }
    }
}
