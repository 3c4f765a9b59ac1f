/*
 * Moves the tap changer to its last tap by calling SetFullUp on a wrapped TapChanger and
 * scheduling it as a child. Channel and Error forward to that child, so this activity keeps no
 * settings of its own and the child runs with whatever was set here.
 */
using System;
using System.Activities;
using System.Activities.Tracking;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using Peldetix.Toolbox.Module.Sequence.Common;
using Peldetix.Toolbox.Module.Sequence.Editors;
using Peldetix.Toolbox.Module.Sequence.Statements.TypeConverters;

namespace Peldetix.Toolbox.Module.Sequence.Statements
{
    [ToolboxBitmap(typeof(WRMeasurement), "UpTapChanger.png")]
    public sealed class UpTapChanger : NativeActivity, ICustomTracking
    {
        private readonly TapChanger innerActivity;
        public UpTapChanger()
        {
            DisplayName = "Go To Last Tap";

            innerActivity = new TapChanger();
            Error = ActionOnError.Default;
        }

        /// <summary>
        /// Both properties read and write the inner TapChanger directly, so the designer's values
        /// are the child's values.
        /// </summary>
        public WrChannel Channel { get => innerActivity.Channel; set => innerActivity.Channel = value; }
        [DisplayName("On Error")]
        [TypeConverter(typeof(ActionOnErrorTypeConverter))]
        public ActionOnError Error { get => innerActivity.Error; set => innerActivity.Error = value; }
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected override void Execute(NativeActivityContext context)
        {
            Track(context);

            // If SetFullUp or scheduling throws, the exception goes to the On error handling and
            // the child does not run.
            try
            {
                innerActivity.SetFullUp();

                context.ScheduleActivity(innerActivity);
            }
            catch (Exception e)
            {
                StatementErrorHandler.Handle(e, Error, this, context.GetExtension<IWorkflowDataService>());
            }
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);

            metadata.AddImplementationChild(innerActivity);
        }

        public void Track(NativeActivityContext context, params object[] args)
        {
            // The record holds the Channel value, formatted with the invariant culture as
            // "Channel: <value>", under the key "Go up tap changer: ".
            var bmp = new CustomTrackingRecord("UpTapChanger", TraceLevel.Info);
            var data = string.Format(CultureInfo.InvariantCulture,
                "Channel: {0}",
                Channel);

            bmp.Data.Add("Go up tap changer: ", data);
            context.Track(bmp);
        }
    }
}
