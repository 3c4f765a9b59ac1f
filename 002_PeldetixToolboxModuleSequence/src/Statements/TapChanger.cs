/*
 * Moves the tap position of one channel as an asynchronous workflow step. It runs a tap command on
 * the channel's view model, then either waits for an automatic changer to finish or asks the user
 * to set a manual one and confirm. BeginExecute fetches the control view model and the data
 * service, then runs on a pool task: pre-delay, the change for the selected channel, post-delay.
 * ChangeTap checks preconditions and picks a single-step or full-range command from Direction and
 * the full flags. HandleTapChange then waits until the change is done. Errors reach
 * StatementErrorHandler either directly or through the task continuation.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Profile.ViewModel;
using Peldetix.Toolbox.Module.Sequence.Editors;
using Peldetix.Toolbox.Module.Sequence.Resources;
using Peldetix.Toolbox.Module.Sequence.Common;
using System;
using System.Activities;
using System.Activities.Tracking;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using System.Windows;
using Peldetix.Toolbox.Module.Sequence.Statements.TypeConverters;
using System.Reflection;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Module.Profile.Common;

namespace Peldetix.Toolbox.Module.Sequence.Statements
{
    [ToolboxBitmap(typeof(TapChanger), "TapChanger.png")]
    public sealed class TapChanger : AsyncNativeActivity, ICustomTracking
    {
        /// <summary>
        /// Set in BeginExecute and read by ChangeTap and CheckCanExecute, so those two methods only
        /// work after BeginExecute has run.
        /// </summary>
        private IAtosControlViewModel atos;

        /// <summary>
        /// Set by SetFullUp and SetFullDown. A set flag turns a single step into a move to the last
        /// or first tap and removes the 40-second wait limit. Nothing in this class clears them.
        /// </summary>
        private bool isFullUp;

        private bool isFullDown;

        public TapChanger()
        {
            Channel = WrChannel.None;
            Error = ActionOnError.Default;
        }

        public TapChangerDirection Direction
        { get; set; }

        public WrChannel Channel
        { get; set; }

        [DisplayName("On Error")]
        [TypeConverter(typeof(ActionOnErrorTypeConverter))]
        public ActionOnError Error { get; set; }

        protected override IAsyncResult BeginExecute(NativeActivityContext context, AsyncCallback callback, object state)
        {
            this.atos = context.GetExtension<IAtosControlViewModel>();
            IWorkflowDataService dataService = context.GetExtension<IWorkflowDataService>();

            // The work runs on a pool task because it sleeps and blocks until the tap change is
            // done.
            var task = System.Threading.Tasks.Task.Factory.StartNew(t =>
            {
                Thread.Sleep(dataService.PreDelayDuration);

                // Channels A to D map to the first to fourth display context. Any other value,
                // such as None, skips the change but still runs both delays.
                switch (Channel)
                {
                    case WrChannel.A:
                        this.ChangeTap(this.atos.Base.FirstDisplayContext, dataService);
                        break;

                    case WrChannel.B:
                        this.ChangeTap(this.atos.Base.SecondDisplayContext, dataService);
                        break;

                    case WrChannel.C:
                        this.ChangeTap(this.atos.Base.ThirdDisplayContext, dataService);
                        break;

                    case WrChannel.D:
                        this.ChangeTap(this.atos.Base.FourthDisplayContext, dataService);
                        break;

                    default:
                        break;
                }

                Thread.Sleep(dataService.PostDelayDuration);
            }, state);

            // The Handle callback always returns true, so each inner exception is marked handled
            // after it is reported. The callback then receives the task, so the runtime can call
            // EndExecute.
            task.ContinueWith(t =>
            {
                if (t.Exception != null)
                {
                    t.Exception.Handle(ex =>
                    {
                        StatementErrorHandler.Handle(ex, this.Error, this, dataService);
                        return true;
                    });
                }

                callback?.Invoke(t);
            });

            // The task serves as the IAsyncResult that the runtime passes back to EndExecute.
            return task;
        }

        /// <summary>
        /// Does nothing with the result, so failures inside the task reach the workflow only
        /// through the handler calls made earlier.
        /// </summary>
        protected override void EndExecute(NativeActivityContext context, IAsyncResult result)
        {
        }

        /// <summary>
        /// Direction is set together with the flag, so a full move always matches its direction.
        /// </summary>
        internal void SetFullUp()
        {
            this.Direction = TapChangerDirection.Up;
            this.isFullUp = true;
        }

        internal void SetFullDown()
        {
            this.Direction = TapChangerDirection.Down;
            this.isFullDown = true;
        }

        private void ChangeTap(IWrResultPanelViewModel model, IWorkflowDataService dataService)
        {
            if (!this.CheckCanExecute(model, dataService))
            {
                return;
            }

            var currentChannel = (KeyValuePair<int, string>)model.TapChangerCollectionView.CurrentItem;
            var sourceCollection = (ObservableDictionary<int, string>)model.TapChangerCollectionView.SourceCollection;

            var canExecute = false;
            // Up with isFullUp runs GoToLastTapCommand, and plain Up runs NextTapCommand. Down
            // with isFullDown runs GoToFirstTapCommand, and plain Down runs PreviousTapCommand.
            // Each command runs through the dispatcher, and this worker blocks on Wait until that
            // call completes. If a command cannot execute, the error is reported and
            // HandleTapChange is skipped.
            switch (this.Direction)
            {
                case TapChangerDirection.Up:
                    if(isFullUp)
                    {
                        canExecute = model.GoToLastTapCommand.CanExecute(null);
                        if (canExecute)
                        {
                            ExtendedDispatcher.RunAsync(() => { model.GoToLastTapCommand.Execute(null); }).Wait();
                        }
                        else
                        {
                            StatementErrorHandler.Handle("Failed to set Tapchanger to the last position", this.Error, this, dataService);
                            return;
                        }

                    }
                    else
                    {
                        canExecute = model.NextTapCommand.CanExecute(null);
                        if (canExecute)
                        {
                            ExtendedDispatcher.RunAsync(() => { model.NextTapCommand.Execute(null); }).Wait();
                        }
                        else
                        {
                            StatementErrorHandler.Handle("Failed to set Tapchanger to the next position", this.Error, this, dataService);
                            return;
                        }

                    }
                    break;

                case TapChangerDirection.Down:

                    if (isFullDown)
                    {
                        canExecute = model.GoToFirstTapCommand.CanExecute(null);
                        if (canExecute)
                        {
                            ExtendedDispatcher.RunAsync(() => { model.GoToFirstTapCommand.Execute(null); }).Wait();
                        }
                        else
                        {
                            StatementErrorHandler.Handle("Failed to set Tapchanger to the first position", this.Error, this, dataService);
                            return;
                        }

                    }
                    else
                    {
                        canExecute = model.PreviousTapCommand.CanExecute(null);
                        if (canExecute)
                        {
                            ExtendedDispatcher.RunAsync(() => { model.PreviousTapCommand.Execute(null); }).Wait();
                        }
                        else
                        {
                            StatementErrorHandler.Handle("Failed to set Tapchanger to the previous position", this.Error, this, dataService);
                            return;
                        }
                    }
                   
                    break;
            }

            // A Direction other than Up or Down leaves canExecute false. HandleTapChange then does
            // nothing for an automatic changer but still shows the dialog for a manual one.
            this.HandleTapChange(model, dataService, canExecute);
        }

        private void HandleTapChange(IWrResultPanelViewModel model, IWorkflowDataService dataService, bool canExecute)
        {
            // An automatic changer is followed through the view model's IsTapchangeActive flag. A
            // manual one waits for the user to confirm a dialog.
            if (model.IsAutomaticTapChanger)
            {
                if (canExecute)
                {
                    using (var autoreset = new AutoResetEvent(false))
                    {
                        try
                        {
                            ViewModelBase wrContextBase = (ViewModelBase)model;
                            PropertyChangedEventHandler handler = (s, e) =>
                            {
                                // Guards against a PropertyChanged that arrives after the using
                                // block has disposed the event.
                                if (autoreset.SafeWaitHandle.IsClosed)
                                {
                                    return;
                                }

                                if(!model.IsTapchangeActive)
                                {
                                    autoreset.Set();
                                }
                            };

                            try
                            {
                                // Subscribing before the first check means a change that finishes
                                // between the two steps is still seen, because either the check or
                                // the handler sets the event.
                                wrContextBase.PropertyChanged += handler;
                                if (!model.IsTapchangeActive)
                                {
                                    autoreset.Set();
                                }
                                // When cancellation has been requested, no wait is done.
                                if (!dataService.IsCancelationRequested)
                                {
                                    // A full move may pass many positions, so it waits without a
                                    // limit. A single step is reported through the handler after
                                    // 40 seconds.
                                    if(this.isFullDown || this.isFullUp)
                                    {
                                        autoreset.WaitOne();
                                    }
                                    else
                                    {
                                        if (!autoreset.WaitOne(TimeSpan.FromSeconds(40)))
                                        {
                                            StatementErrorHandler.Handle("Tap changer activity timeout. Failed to set tap position.", this.Error, this, dataService);
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                // Removed in finally, so the handler is detached whether the wait
                                // ends, times out or throws.
                                wrContextBase.PropertyChanged -= handler;
                            }
                        }
                        catch (Exception ex)
                        {
                            // The wrapped exception leaves the task and is reported by the
                            // continuation in BeginExecute.
                            autoreset.Set();
                            throw new Exception("Failed to change tap position", ex);
                        }
                    }
                }
            }
            else
            {
                // The tap shown is the view's current item at this point, after the command above
                // has run.
                var message = string.Format(
                    CultureInfo.InvariantCulture,
                    "Set tap changer for the channel {0} on the position:\n\n\t{1}\n\nSubsequently click OK in order to proceed",
                    model.Channel.Value,
                    ((KeyValuePair<int, string>)model.TapChangerCollectionView.CurrentItem).Value);

                var wait = true;

                // The dialog callback clears the flag. This worker polls it every 10 ms and stays
                // blocked, with no timeout, until the user answers.
                Action<MessageBoxResult> callback = (r) => wait = false;
                Messenger.Default.Send(new InformationDialogMessage(this, message, callback));

                while (wait == true)
                {
                    Thread.Sleep(10);
                }
            }
        }

        private bool CheckCanExecute(IWrResultPanelViewModel model, IWorkflowDataService dataService)
        {
            // A pending cancellation stops the change without calling the error handler.
            if (dataService.IsCancelationRequested)
            {
                return false;
            }

            string cannotExecuteMessage = string.Empty;
            IMeasurementController measurementController = this.atos.Base.MeasurementControllerInstance;

            // Checks run in order, and only the first failing one is reported. They cover a
            // missing model or current tap; a running or unsafe measurement when
            // OnOrOffloadTapChanger is 0; and a change already in progress.
            if (model == null || model.TapChangerCollectionView.CurrentItem == null)
            {
                cannotExecuteMessage = string.Format(CultureInfo.InvariantCulture, "Channel {0} is inactiv. Check configuration.", this.Channel);
            }
            else if ((measurementController.IsUnsafe || measurementController.IsMeasuring) && model.OnOrOffloadTapChanger == 0)
            {
                cannotExecuteMessage = string.Format(CultureInfo.InvariantCulture, "No-Load Tap changer is requiring a power lead to be disconnected", this.Channel);
            }
            else if (model.IsTapchangeActive)
            {
                cannotExecuteMessage = string.Format(CultureInfo.InvariantCulture, "Tap changer on channel {0} is currently active, aborting execution", this.Channel);
            }

            // Any message means the change is skipped and reported with the configured Error
            // action.
            var avoidExecution = !string.IsNullOrEmpty(cannotExecuteMessage);
            if (avoidExecution)
            {
                StatementErrorHandler.Handle(cannotExecuteMessage, this.Error, this, dataService);
            }

            return !avoidExecution;
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
            // None maps to no display context in BeginExecute, so it is rejected at validation.
            if (this.Channel == WrChannel.None)
            {
                metadata.AddValidationError("Channel must be selected");
            }
        }

        /// <summary>
        /// The args are ignored; the record holds Direction and Channel as a single text value.
        /// </summary>
        public void Track(NativeActivityContext context, params object[] args)
        {
            CustomTrackingRecord record = new CustomTrackingRecord("TapChanger", TraceLevel.Info);
            var content = string.Format(
                CultureInfo.InvariantCulture,
                "Direction: {0}; Channel: {1}",
                this.Direction,
                this.Channel);

            record.Data.Add("Tap changer: ", content);
            context.Track(record);
        }
    }
}
