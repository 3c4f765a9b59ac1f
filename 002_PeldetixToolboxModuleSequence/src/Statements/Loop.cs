/*
 * Runs its Body a fixed number of times, from 1 to 1000. Each run is chained from the completion
 * callback of the run before it. Execute resets the run index and schedules the first run.
 * CompletitionCallback increments the index and then either schedules the next run or writes the
 * total to ExecutionCount. The index is kept in an implementation variable, so it belongs to the
 * workflow instance rather than to this activity object.
 */
using System;
using System.Activities;
using System.Activities.Tracking;
using System.ComponentModel;
using System.Drawing;
using System.Activities.Validation;

namespace Peldetix.Toolbox.Module.Sequence.Statements
{
    [ToolboxBitmap(typeof(Connection), "Loop.png")]
    public sealed class Loop : NativeActivity, ICustomTracking
    {
        /// <summary>
        /// Per-instance run index, held in the workflow instance and reset at each execution.
        /// </summary>
        private readonly Variable<int> executionIndexVariable = new Variable<int>();

        public Loop()
        {
            Count = 1;
        }

        [RequiredArgument]
        public int Count
        {
            get;
            set;
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public OutArgument<int>
        ExecutionCount
        { get; set; }

        [DefaultValue(null)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Activity Body
        { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
            Track(context, "Loop, count: ", this.Count);
            // The index is reset here so that running the same activity again starts counting from
            // zero.
            this.executionIndexVariable.Set(context, 0);
            Track(context, "Loop step index: ", this.executionIndexVariable.Get(context));

            if (this.Body != null)
            {
                context.ScheduleActivity(this.Body, this.CompletitionCallback);
            }
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
            // The variable must be registered here before Get and Set can use it with a context.
            metadata.AddImplementationVariable(this.executionIndexVariable);
            if (this.Count < 1 || this.Count > 1000)
            {
                metadata.AddValidationError("Invalid Count value: min. 1, max. 1000");
            }

            if (Body == null)
            {
                metadata.AddValidationError("Body cannot be null.");
            }
        }

        private void CompletitionCallback(NativeActivityContext context, ActivityInstance instance)
        {
            // Worked case for Count 3: after each run the index becomes 1 and then 2, and each
            // time Body is scheduled again. At 3 the loop stops and ExecutionCount is set to 3.
            int index = this.executionIndexVariable.Get(context) + 1;
            this.executionIndexVariable.Set(context, index);
            if (index < this.Count)
            {
                Track(context, "Loop, executing step: ", index);
                context.ScheduleActivity(this.Body, this.CompletitionCallback);
            }
            else
            {
                ExecutionCount.Set(context, index);
            }
        }

        /// <summary>
        /// Expects at least two args: a string key followed by its value.
        /// </summary>
        public void Track(NativeActivityContext context, params object[] args)
        {
            CustomTrackingRecord record = new CustomTrackingRecord("LoopInfo");
            record.Data.Add((string)args[0], args[1]);
            context.Track(record);
        }
    }
}
