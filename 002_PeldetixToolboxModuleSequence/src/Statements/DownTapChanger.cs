/*
 * Moves a channel's tap changer to its first tap by configuring an inner TapChanger with
 * SetFullDown and scheduling it as an implementation child. Channel and Error hold no state of
 * their own: they read and write the inner activity's values, so the two always agree. Execute
 * tracks the settings, calls SetFullDown and schedules the child. Failures in those steps go to
 * StatementErrorHandler with the Error policy, and CacheMetadata registers the child so it can be
 * scheduled.
 */
namespace Peldetix.Toolbox.Module.Sequence.Statements
{
    using System;
    using System.Activities;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using Peldetix.Toolbox.Module.Sequence.Editors;
    using Peldetix.Toolbox.Module.Sequence.Common;
    using System.Activities.Tracking;
    using System.Globalization;

    [ToolboxBitmap(typeof(DownTapChanger), "DownTapChanger.png")]
    public sealed class DownTapChanger : NativeActivity, ICustomTracking
    {
        private readonly TapChanger innerActivity;

        public DownTapChanger()
        {
            DisplayName = "Go to First Tap";
            innerActivity = new TapChanger();
            Error = ActionOnError.Default;
        }

        /// <summary>
        /// Setting Channel here sets it on the inner TapChanger, which is the activity that
        /// actually runs.
        /// </summary>
        public WrChannel Channel
        {
            get
            {
                return innerActivity.Channel;
            }

            set
            {
                innerActivity.Channel = value;
            }
        }

        [DisplayName("On Error")]
        [TypeConverter(typeof(TypeConverters.ActionOnErrorTypeConverter))]
        public ActionOnError Error
        {
            get
            {
                return innerActivity.Error;
            }

            set
            {
                innerActivity.Error = value;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected override void Execute(NativeActivityContext context)
        {
            try
            {
                Track(context);
                // Called on each execution before scheduling, so the child is scheduled only after
                // SetFullDown has configured it.
                innerActivity.SetFullDown();
                context.ScheduleActivity(innerActivity);
            }
            catch (Exception ex)
            {
                // Only exceptions from tracking, SetFullDown or scheduling are caught here; the
                // scheduled child runs later, outside this try.
                StatementErrorHandler.Handle(ex, Error, this, context.GetExtension<IWorkflowDataService>());
            }
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
            metadata.AddImplementationChild(innerActivity);
        }

        public void Track(NativeActivityContext context, params object[] args)
        {
            string stringValue = string.Format(CultureInfo.InvariantCulture, "Channel: {0}; Error: {1}", Channel, Error);
            var record = new CustomTrackingRecord("DownTapChangerInfo");
            record.Data.Add("Down tap changer: ", stringValue);
            context.Track(record);
        }
    }
}
