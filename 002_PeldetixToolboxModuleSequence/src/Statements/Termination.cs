/*
 * Wraps the built-in TerminateWorkflow activity so that a sequence step can end the workflow with
 * a configurable reason. The Reason setter forwards each value to the inner activity. Execute
 * schedules that child, and CacheMetadata registers it so that it can be scheduled.
 */
namespace Peldetix.Toolbox.Module.Sequence.Statements
{
    using System.Activities;
    using System.Activities.Statements;
    using System.Drawing;

    [ToolboxBitmap(typeof(Termination), "Termination.png")]
    public sealed class Termination : NativeActivity
    {
        private readonly TerminateWorkflow innerActivity;
        private const string DEFAULT_REASON = "Unknown";
        private string reason;

        public Termination()
        {
            this.innerActivity = new TerminateWorkflow { Reason = DEFAULT_REASON };
        }

        public string Reason
        {
            get
            {
                return this.reason;
            }
            set
            {
                this.reason = value;
                // The getter returns the raw value, but an empty value is forwarded as "Unknown".
                // For example, setting "" makes Reason return "" while the workflow still
                // terminates with reason "Unknown".
                this.innerActivity.Reason = string.IsNullOrEmpty(this.reason) ? DEFAULT_REASON : this.reason;
            }
        }

        protected override void Execute(NativeActivityContext context)
        {
            context.ScheduleActivity(this.innerActivity);
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
            // A native activity can only schedule children that are declared in its metadata, so
            // Execute depends on this registration.
            metadata.AddImplementationChild(this.innerActivity);
        }
    }
}
