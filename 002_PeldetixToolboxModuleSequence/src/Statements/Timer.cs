/*
 * Starts or stops the timer on the control view model as an asynchronous workflow step.
 * BeginExecute writes a tracking record, then runs on a pool task. The task waits the pre-delay,
 * applies Action only while WR mode is on, and waits the post-delay. Errors inside the task reach
 * StatementErrorHandler through the continuation, and EndExecute does nothing further.
 */
using System;
using System.Activities;
using System.Activities.Tracking;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Module.Profile.ViewModel;
using Peldetix.Toolbox.Module.Sequence.Common;
using Peldetix.Toolbox.Module.Sequence.Editors;
using Peldetix.Toolbox.Module.Sequence.Statements.TypeConverters;

namespace Peldetix.Toolbox.Module.Sequence.Statements
{
    [ToolboxBitmap(typeof(Timer), "Timer.png")]
    public sealed class Timer : AsyncNativeActivity
    {
        public Timer()
        {
            // With Action set to None by default, a new Timer fails validation until Start or Stop
            // is chosen.
            Error = ActionOnError.Default;
            Action = Editors.StartStopAction.None;
        }

        [DisplayName("On error")]
        [Category("Setup")]
        [TypeConverter(typeof(ActionOnErrorTypeConverter))]
        public ActionOnError Error { get; set; }

        [Category("Setup")]
        public StartStopAction Action { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string Time { get; set; }

        protected override IAsyncResult BeginExecute(NativeActivityContext context, AsyncCallback callback, object state)
        {
            IWorkflowDataService dataService = context.GetExtension<IWorkflowDataService>();
            IAtosControlViewModel atos = context.GetExtension<IAtosControlViewModel>();
            // The record is written before the task starts, so it appears even when the action is
            // later skipped.
            Track(context);
            // Running on a pool task keeps the sleeps off the workflow thread.
            var task = System.Threading.Tasks.Task.Factory.StartNew(t =>
            {
                Thread.Sleep(dataService.PreDelayDuration);
                // Outside WR mode the action is skipped without any error, but both delays still
                // run.
                if (atos.ModeControl.IsWrMode)
                {
                    switch (this.Action)
                    {
                        case Editors.StartStopAction.Start:
                            // Starting a timer that is already running changes nothing. Otherwise
                            // the stop dialog is turned off before the timer is switched on.
                            if (!atos.Base.TimerActive)
                            {
                                atos.Base.ShowDialogAtTimerStop = false;
                                atos.Base.TimerActive = true;
                            }
                            break;

                        case Editors.StartStopAction.Stop:
                            if (atos.Base.TimerActive)
                            {
                                atos.Base.TimerActive = false;
                            }

                            // In WR mode, Stop turns the stop dialog back on even when the timer
                            // was not running.
                            atos.Base.ShowDialogAtTimerStop = true;
                            break;

                        default:
                            break;
                    }
                }

                Thread.Sleep(dataService.PostDelayDuration);
            }, state);

            // Exceptions thrown inside the task go to the handler with the configured Error action
            // before the callback receives the task.
            task.ContinueWith(t =>
            {
                if (t.Exception != null)
                {
                    t.Exception.Handle(ex =>
                    {
                        StatementErrorHandler.Handle(ex, Error, this, dataService);
                        return true;
                    });
                }

                callback?.Invoke(t);
            });

            // The task is the IAsyncResult that the runtime hands back to EndExecute.
            return task;
        }

        protected override void EndExecute(NativeActivityContext context, IAsyncResult result)
        {
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
            // None would do nothing at run time, so only Start and Stop pass validation.
            if (this.Action == StartStopAction.None)
            {
                metadata.AddValidationError("Start and Stop are valid Action values");
            }
        }

        /// <summary>
        /// The args are ignored; the text follows Action, and for None the value added is null.
        /// </summary>
        public void Track(NativeActivityContext context, params object[] args)
        {
            CustomTrackingRecord record = new CustomTrackingRecord("Timer", TraceLevel.Info);
            string text = null;
            switch (Action)
            {
                case Editors.StartStopAction.Start:
                    text = "Timer start";
                    break;

                case Editors.StartStopAction.Stop:
                    text = "Timer stop";
                    break;

                default:
                    break;
            }
            record.Data.Add("Timer: ", text);
            context.Track(record);
        }
    }
}
