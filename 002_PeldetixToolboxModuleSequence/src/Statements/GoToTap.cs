/*
 * Moves one channel's tap changer to a named tap as an asynchronous workflow step. BeginExecute
 * runs the work on a task: it waits the data service's pre-delay, resolves the channel letter to
 * one of four display contexts, calls ChangeTap, then waits the post-delay. ChangeTap first waits
 * for and checks its preconditions, finds the tap entry by name and selects it on the dispatcher.
 * It then either waits for the automatic tap changer to run through a cycle or blocks on a dialog
 * until the user confirms a manual change. Failures go through StatementErrorHandler with the
 * configured Error action, and HelperActivity runs an arbitrary Action as a code activity.
 */
using System;
using System.Activities;
using System.Activities.Presentation.PropertyEditing;
using System.Activities.Tracking;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.ViewModel;
using Peldetix.Toolbox.Module.Sequence.Common;
using Peldetix.Toolbox.Module.Sequence.Editors;
using Peldetix.Toolbox.Module.Sequence.Statements.TypeConverters;

namespace Peldetix.Toolbox.Module.Sequence.Statements
{
    [ToolboxBitmap(typeof(GoToTap), "GoToTap.png")]
    public sealed class GoToTap : AsyncNativeActivity, ICustomTracking
    {
        /// <summary>
        /// Set in BeginExecute and read by the check helpers on the worker task, so it holds the
        /// extension from the latest execution.
        /// </summary>
        private IAtosControlViewModel atos;

        public GoToTap()
        {
            this.DisplayName = "Tap Selector";
        }

        [Category("Setup")]
        [DisplayName("1. Channel")]
        [Editor(typeof(TapChangerChannelSelectionEditor), typeof(PropertyValueEditor))]
        public string Channel { set; get; }

        [Category("Setup")]
        [DisplayName("2. Tap")]
        [Editor(typeof(TapSelectionEditor), typeof(PropertyValueEditor))]
        public string Tap { set; get; }

        [DisplayName("On Error")]
        [TypeConverter(typeof(ActionOnErrorTypeConverter))]
        public ActionOnError Error { set; get; }

        protected override IAsyncResult BeginExecute(NativeActivityContext context, AsyncCallback callback, object state)
        {
            Track(context);

            atos = context.GetExtension<IAtosControlViewModel>();
            var dataService = context.GetExtension<IWorkflowDataService>();

            // The state object is handed to StartNew, so it becomes the AsyncState of the returned
            // IAsyncResult.
            var resultTask = Task.Factory.StartNew(t =>
            {
                Thread.Sleep(dataService.PreDelayDuration);
                // Parsing is case-insensitive. A value that parses but is not A to D, such as
                // None, matches no case, so the task only sleeps.
                switch ((WrChannel)Enum.Parse(typeof(WrChannel), Channel, true))
                {
                    case WrChannel.A:
                        ChangeTap(atos.Base.FirstDisplayContext, dataService);
                        break;
                    case WrChannel.B:
                        ChangeTap(atos.Base.SecondDisplayContext, dataService);
                        break;
                    case WrChannel.C:
                        ChangeTap(atos.Base.ThirdDisplayContext, dataService);
                        break;
                    case WrChannel.D:
                        ChangeTap(atos.Base.FourthDisplayContext, dataService);
                        break;
                }

                Thread.Sleep(dataService.PostDelayDuration);
            }, state);

            // Each inner exception is reported and then marked handled, and the callback is
            // invoked whether or not the task failed, so the activity still completes.
            resultTask.ContinueWith(t =>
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

            return resultTask;
        }

        /// <summary>
        /// Nothing is collected here, because errors were already handled in the continuation set
        /// up in BeginExecute.
        /// </summary>
        protected override void EndExecute(NativeActivityContext context, IAsyncResult result)
        {
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);

            if (String.IsNullOrEmpty(Channel))
            {
                metadata.AddValidationError("Channel must be selected");
            }

            if (!string.IsNullOrEmpty(Channel))
            {
                WrChannel ch = WrChannel.None;
                if (!Enum.TryParse(Channel, true, out ch))
                {
                    metadata.AddValidationError("Invalid 'Channel' parameter value");
                }
            }
        }

        /// <summary>
        /// Reports only the first failing condition, checked in this order: a missing model or
        /// current tap, then the no-load wait in CheckModeAndState, then an active tap change.
        /// Returns true only when none of them applies.
        /// </summary>
        private bool CheckCanExecute(IWrResultPanelViewModel model, IWorkflowDataService dataService)
        {
            var errorMessage = String.Empty;
            var measurementController = atos.Base.MeasurementControllerInstance;

            if (model == null || model.TapChangerCollectionView.CurrentItem == null)
            {
                errorMessage = string.Format(CultureInfo.InvariantCulture, "Channel {0} is inactiv. Check configuration.", Channel);
            }
            else if (!CheckModeAndState(model))
            {
                errorMessage = string.Format(CultureInfo.InvariantCulture, "No-Load Tap changer is requiring a power lead to be disconnected", Channel);
            }
            else if (model.IsTapchangeActive)
            {
                errorMessage = string.Format(CultureInfo.InvariantCulture, "Tap changer on channel {0} is currently active, aborting execution", Channel);
            }

            var hasError = !String.IsNullOrEmpty(errorMessage);
            if (hasError)
            {
                StatementErrorHandler.Handle(errorMessage, Error, this, dataService);
            }

            return !hasError;
        }

        /// <summary>
        /// Polls up to 10000 times (10 s in milliseconds), sleeping at least 1 ms each time, while
        /// the controller is unsafe or measuring and the channel has OnOrOffloadTapChanger 0.
        /// Returns true as soon as either condition clears, and false if the loop runs out.
        /// </summary>
        private bool CheckModeAndState(IWrResultPanelViewModel model)
        {
            var measurementController = atos.Base.MeasurementControllerInstance;
            double totalMilliseconds = TimeSpan.FromSeconds(10).TotalMilliseconds;
            for (var i = 0; i < totalMilliseconds; i++)
            {
                if (measurementController.IsUnsafe || measurementController.IsMeasuring)
                {
                    if (model.OnOrOffloadTapChanger == 0)
                    {
                        Thread.Sleep(1);
                        continue;
                    }
                }

                return true;
            }

            return false;
        }

        private void ChangeTap(IWrResultPanelViewModel model, IWorkflowDataService dataService)
        {
            if (!CheckAndWaitCanExecute(model, dataService))
            {
                return;
            }

            // Entries are int-keyed pairs whose value is the tap label shown to the user.
            var  dataSource = (ObservableDictionary<int, string>)model.TapChangerCollectionView.SourceCollection;

            // Example: Tap " 5 " matches an entry labelled "5 (some text)" because both sides
            // reduce to "5".
            Predicate<KeyValuePair<int, string>> matchPredicate = arg => arg.Value.Split('(')[0].Trim().Equals(Tap.Trim());

           // With no match, FirstOrDefault yields the default pair, whose Value is null; the check
           // below treats that as not found.
           var tapToSet = dataSource.FirstOrDefault(t => matchPredicate(t));

            if (((KeyValuePair<int, string>)model.TapChangerCollectionView.CurrentItem).Key == tapToSet.Key)
            {
                // tap is already set
                return;
            }

            if (tapToSet.Value == null)
            {
                HandelTapNotFoundError(dataService);
                return;
            }

            // The selection is changed on the dispatcher and awaited with Wait before the device
            // step continues.
            ExtendedDispatcher.RunAsync(() => { model.TapChangerCollectionView.MoveCurrentTo(tapToSet); }).Wait();

            if (model.IsAutomaticTapChanger)
            {
                SetAutomaticTapChanger(model, dataService);
            }
            else
            {
                // On manual channels, the user performs the change and confirms it in a dialog.
                SendChangeTapNotification(model, tapToSet.Value);
            }
        }
       
        /// <summary>
        /// Waits up to 100 times 10 ms for an active tap change to end, then checks once, so a
        /// failure is reported once; the check may itself wait up to 10 s in CheckModeAndState.
        /// </summary>
        private bool CheckAndWaitCanExecute(IWrResultPanelViewModel model, IWorkflowDataService dataService)
        {
            for (int i =0; i < 100; i ++)
            {
                if (model == null || model.TapChangerCollectionView.CurrentItem == null || !model.IsTapchangeActive)
                {
                    break;
                }

                Thread.Sleep(10);
            }

            return CheckCanExecute(model, dataService);
        }


        /// <summary>
        /// Waits up to 40 s for IsTapchangeActive to become true and then false again. A
        /// timeout is reported through the handler, not thrown.
        /// </summary>
        private void SetAutomaticTapChanger(IWrResultPanelViewModel model, IWorkflowDataService dataService)
        {
            using (var autoreset = new AutoResetEvent(false))
            {
                try
                {
                    var vm = (GalaSoft.MvvmLight.ViewModelBase)model;
                    var started = false;
                    PropertyChangedEventHandler handler = (s, e) =>
                    {
                        // Ignores events that arrive once the wait handle has been closed.
                        if (autoreset.SafeWaitHandle.IsClosed)
                        {
                            return;
                        }

                        // A change must be seen as active and then inactive. Notifications while
                        // still inactive and before any start are ignored.
                        if (model.IsTapchangeActive)
                        {
                            started = true;
                        }
                        else if (started)
                        {
                            autoreset.Set();
                        }
                    };
                    try
                    {
                        // Subscribing before reading IsTapchangeActive means a start that happens
                        // in between is still seen by the handler.
                        vm.PropertyChanged += handler;
                        if (model.IsTapchangeActive)
                        {
                            started = true;
                        }
                        if (!autoreset.WaitOne(TimeSpan.FromSeconds(40)))
                        {
                            StatementErrorHandler.Handle("Tap changer activity timeout. Failed to set tap position.", Error, this, dataService);
                        }
                    }
                    finally
                    {
                        vm.PropertyChanged -= handler;
                    }
                }
                catch (Exception ex)
                {
                    // Releases any waiter before the exception is rethrown, wrapped with the same
                    // message.
                    autoreset.Set();
                    throw new Exception(ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Sends the dialog message and polls every millisecond until its callback runs. The dialog
        /// result is ignored, so any button continues the sequence.
        /// </summary>
        private void SendChangeTapNotification(IWrResultPanelViewModel model, string nextTap)
        {
            var message = string.Format(CultureInfo.InvariantCulture, "Set tap changer for the channel {0} on the position:\n\n\t{1}\n\nSubsequently click OK in order to proceed", model.Channel.Value, nextTap);
            var wait = true;
            Messenger.Default.Send(new InformationDialogMessage(this, message, new Action<MessageBoxResult>(result => { wait = false; })));
            while (wait)
            {
                Thread.Sleep(1);
            }
        }

        private void HandelTapNotFoundError(IWorkflowDataService dataService)
        {
            var msg = String.Format(CultureInfo.InvariantCulture, "Tap '{0}' could not be found. Check configuration.", Tap);
            StatementErrorHandler.Handle(msg, Error, this, dataService);
        }

        /// <summary>
        /// Records only the requested tap, not the channel.
        /// </summary>
        public void Track(NativeActivityContext context, params object[] args)
        {
            var record = new CustomTrackingRecord("GoToTap", TraceLevel.Info);
            record.Data.Add("Set tap: ", Tap);
            context.Track(record);
        }
    }

    /// <summary>
    /// Runs the assigned Action when the activity executes and does nothing if it is null.
    /// GlobalSettings uses it so that its code runs as a scheduled child with a completion
    /// callback.
    /// </summary>
    public class HelperActivity : CodeActivity
    {
        public Action ExecutionAction { get; set; }

        protected override void Execute(CodeActivityContext context)
        {
            ExecutionAction?.Invoke();
        }
    }
}
