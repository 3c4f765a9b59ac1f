/*
 * Workflow activity that waits until every active display channel of the control view model
 * reports a quality of 3, running the wait on a background task. BeginExecute takes the view model
 * and data service extensions from the context and sleeps the pre-delay. It stops early when the
 * quality assistant is off. Otherwise it polls the four display contexts every 10 ms until they
 * pass, the configured timeout expires or cancellation is requested. Errors and timeouts go to
 * StatementErrorHandler with the Error action, and the continuation hands the finished task to the
 * runtime callback.
 */
using Peldetix.Toolbox.Module.Profile.ViewModel;
using Peldetix.Toolbox.Module.Sequence.Common;
using Peldetix.Toolbox.Module.Sequence.Editors;
using Peldetix.Toolbox.Module.Sequence.Statements.TypeConverters;

using System;
using System.Activities;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading.Tasks;

namespace Peldetix.Toolbox.Module.Sequence.Statements
{
    [ToolboxBitmap(typeof(WrQualityChecker), "WrQualityChecker.png")]
    public sealed class WrQualityChecker : AsyncNativeActivity
    {
        const int DEFAULT_WAIT_LOOP_COUNT = 1000;
        public WrQualityChecker()
        {
            DisplayName = "WR Quality Checker";
            Error = ActionOnError.Default;
        }

        /// <summary>
        /// Zero or a negative value means wait without limit. The unit comes from TimeoutUnit.
        /// </summary>
        public int Timeout { get; set; } = 0;
        [DisplayName("Timeout unit")]
        public TimeoutUnit TimeoutUnit { get; set; }

        [DisplayName("On error")]
        [Description("0 means no timeout")]
        [TypeConverter(typeof(ActionOnErrorTypeConverter))]
        public ActionOnError Error { get; set; }

        protected override IAsyncResult BeginExecute(NativeActivityContext context, AsyncCallback callback, object state)
        {
            var atos = context.GetExtension<IAtosControlViewModel>();
            var dataservice = context.GetExtension<IWorkflowDataService>();
            // The task receives state as its AsyncState, so the returned IAsyncResult carries the
            // runtime's state back.
            var task = Task.Factory.StartNew(t =>
            {
                System.Threading.Thread.Sleep(dataservice.PreDelayDuration);
                if (!atos.Base.ModeTabContext.IsQualityAssistantEnabled)
                {
                    // This early return skips the post-delay as well as the polling loop.
                    StatementErrorHandler.Handle("Quality Assitant is not enabled.", Error, this, dataservice);
                    return;
                }
                bool success = true;
                var sw = Stopwatch.StartNew();
                TimeSpan timeout = GetTimeoutSpan();
                do
                {
                    // Cancellation ends the wait as a pass, without calling the error handler.
                    if (dataservice.IsCancelationRequested)
                    {
                        success = true;
                        break;
                    }
                    var isSuccess1 = true;
                    // A channel passes when its context is null, its channel is off or its Quality
                    // equals 3. Only an active channel with any other value fails.
                    if (atos.Base.FirstDisplayContext != null && !atos.Base.FirstDisplayContext.IsChannelOff && atos.Base.FirstDisplayContext.Quality != 3)
                    {
                        isSuccess1 = false;
                    }
                    var isSuccess2 = true;
                    if (atos.Base.SecondDisplayContext != null && !atos.Base.SecondDisplayContext.IsChannelOff && atos.Base.SecondDisplayContext.Quality != 3)
                    {
                        isSuccess2 = false;
                    }
                    var isSuccess3 = true;
                    if (atos.Base.ThirdDisplayContext != null && !atos.Base.ThirdDisplayContext.IsChannelOff && atos.Base.ThirdDisplayContext.Quality != 3)
                    {
                        isSuccess3 = false;
                    }
                    var isSuccess4 = true;
                    if (atos.Base.FourthDisplayContext != null && !atos.Base.FourthDisplayContext.IsChannelOff && atos.Base.FourthDisplayContext.Quality != 3)
                    {
                        isSuccess4 = false;
                    }
                    success = isSuccess1 && isSuccess2 && isSuccess3 && isSuccess4;
                    if (!success)
                    {
                        // The timeout is checked only after a failed pass and its 10 ms pause, so
                        // a passing check never times out. For example, with Timeout 2 in Minutes,
                        // the loop gives up once more than 120 seconds have elapsed.
                        System.Threading.Thread.Sleep(10);
                        if (sw.Elapsed > timeout)
                        {
                            StatementErrorHandler.Handle("Quality Checker timeout.", Error, this, dataservice);
                            break;
                        }
                    }
                }
                while (!success);
                System.Threading.Thread.Sleep(dataservice.PostDelayDuration);
            }, state);
            // The continuation runs whether the task completes or faults, so the callback fires in
            // both cases and the workflow can resume.
            task.ContinueWith(t =>
            {
                // Exceptions thrown inside the task go to the handler with the configured Error
                // action before the callback receives the task.
                if (t.Exception != null)
                {
                    t.Exception.Handle(ex =>
                    {
                        StatementErrorHandler.Handle(ex, Error, this, dataservice);
                        return true;
                    });
                }

                callback?.Invoke(t);
            });
            return task;
        }

        /// <summary>
        /// Nothing is read from the result here, because the continuation has already passed any
        /// failures to the error handler.
        /// </summary>
        protected override void EndExecute(NativeActivityContext context, IAsyncResult result)
        {
            
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
        }

        protected override void Cancel(NativeActivityContext context)
        {
            base.Cancel(context);
        }

        protected override void Abort(NativeActivityAbortContext context)
        {
            base.Abort(context);
        }

        private TimeSpan GetTimeoutSpan()
        {
            // A positive Timeout is converted only for Hours or Minutes. Every other case returns
            // TimeSpan.MaxValue, which the elapsed time does not exceed.
            TimeSpan timeoutSpan = TimeSpan.MaxValue;
            if (this.Timeout > 0)
            {
                switch (TimeoutUnit)
                {
                    case TimeoutUnit.Hours:
                        timeoutSpan = TimeSpan.FromHours(this.Timeout);
                        break;
                    case TimeoutUnit.Minutes:
                        timeoutSpan = TimeSpan.FromMinutes(this.Timeout);
                        break;
                    default: break;
                }
            }

            return timeoutSpan;
        }
    }
}
