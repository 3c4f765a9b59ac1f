/*
 * Drives a turn ratio measurement on the ATOS device as a workflow step. Execute puts the device
 * in TR mode and then starts or stops a measurement, with the data service's pre and post delays
 * around it. A start selects the WS vector group and the test voltage on the dispatcher, sets
 * continuous mode and runs the Go command for the chosen phase. ExecuteStartStopAction then blocks
 * until the measurement controller is neither measuring nor unsafe. Non-continuous work runs in a
 * scheduled helper child and continuous work runs inline. Controller error popups and commands
 * that cannot run go to StatementErrorHandler with the On error setting.
 */
using System;
using System.Activities;
using System.Activities.Tracking;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.ViewModel;
using Peldetix.Toolbox.Module.Sequence.Common;
using Peldetix.Toolbox.Module.Sequence.Editors;
using Peldetix.Toolbox.Module.Sequence.Resources;
using Peldetix.Toolbox.Module.Sequence.Statements.TypeConverters;

namespace Peldetix.Toolbox.Module.Sequence.Statements
{
    [ToolboxBitmap(typeof(TRMeasurement), "Measurement.png")]
    public sealed class TRMeasurement : AsyncNativeActivity, ICustomTracking
    {
        /// <summary>
        /// Child activity whose ExecutionAction is replaced on each Execute. CacheMetadata must
        /// register it as an implementation child before Execute can schedule it.
        /// </summary>
        private readonly HelperActivity innerActivity;

        /// <summary>
        /// These defaults leave Action as None, which CacheMetadata reports as a validation error,
        /// so a new instance cannot run until Start or Stop is chosen. ElementAt(0) takes the first
        /// WS choice and throws if that source is empty.
        /// </summary>
        public TRMeasurement()
        {
            innerActivity = new HelperActivity();
            DisplayName = "TR Measurement";
            Action = StartStopAction.None;
            Error = ActionOnError.Default;
            Phase = Phase.ABC;
            Voltage = "Auto";
            Continious = false;
            Vector = WorkflowDataService.TurnRatioWsSelectionSource.ElementAt(0);
        }

        [Category("Setup")]
        public StartStopAction Action { get; set; }

        [DisplayName("On error")]
        [Category("Setup")]
        [TypeConverter(typeof(ActionOnErrorTypeConverter))]
        public ActionOnError Error { get; set; }

        [DisplayName("WS")]
        [Category("Setup")]
        [TypeConverter(typeof(TrWsSelectionTypeConverter))]
        public string Vector { get; set; }

        [Category("Setup")]
        public Phase Phase { get; set; }

        [Category("Setup")]
        [System.ComponentModel.Editor(typeof(Editors.TrUtestEditor), typeof(System.Activities.Presentation.PropertyEditing.PropertyValueEditor))]
        [DisplayName("U test")]
        public string Voltage { get; set; }

        [Category("Setup")]
        public bool Continious { get; set; }
        protected override void Execute(NativeActivityContext context)
        {
            Track(context);

            var atos = context.GetExtension<IAtosControlViewModel>();
            var dataService = context.GetExtension<IWorkflowDataService>();

            // This is set for Start and Stop alike, before any delay or command runs.
            atos.ModeControl.IsTrMode = true;

            // The closure captures this run's context, atos and dataService. The pre and post
            // delays wrap both Start and Stop, so an Action of None only sleeps.
            innerActivity.ExecutionAction = () =>
            {
                Thread.Sleep(dataService.PreDelayDuration);

                switch (Action)
                {
                    case StartStopAction.Start:
                        if (Continious)
                        {
                            // A continuous start does not call Start here but hands over to the
                            // asynchronous base. BeginExecute below is the override that runs
                            // Start on a task.
                            base.Execute(context);
                        }
                        else
                        {
                            Start(atos, dataService);
                        }
                        break;
                    case StartStopAction.Stop:
                        // Stop checks CanExecute again on the dispatcher. This outer check skips
                        // the whole stop-and-wait when stopping is not allowed.
                        if (atos.TurnRatioSlave.StopCommand.CanExecute(null))
                        {
                            Stop(atos, dataService);
                        }
                        break;
                }

                Thread.Sleep(dataService.PostDelayDuration);
            };

            // In continuous mode the closure runs on the current workflow thread instead of in the
            // child, so both delays block this Execute call.
            if (Continious)
            {
                innerActivity.ExecutionAction();
            }
            else
            {
                context.ScheduleActivity(innerActivity);
            }
        }

        /// <summary>
        /// Throws SequenceException when there is no turn ratio device or when the WS or voltage
        /// has no match. Each selection is set through the dispatcher and awaited before the phase
        /// command runs, so the command sees the new values.
        /// </summary>
        private void Start(IAtosControlViewModel atos, IWorkflowDataService dataService)
        {
            if (atos.TurnRatioSlave == null)
            {
                throw new SequenceException("Turn ratio device could not be found. Check ATOS device configuration");
            }

            var mc = atos.TurnRatioSlave.MeasurementControllerInstance;
            // Dialogs stay suppressed and error popups go to HandlePopupMessage for the whole
            // start. The finally block undoes both even when a selection throws.
            mc.NoDialogs = true;

            mc.ControllerMessenger.Register<PopupMessage>(this, m => HandlePopupMessage(dataService, m));
            try
            {
                // vector group

                var vectorModel = atos.TurnRatioSlave.VectorModel;
                // Whitespace is stripped from the WS value before it is matched as a prefix of the
                // caption values. When several captions start with it, the shortest one is taken.
                var vector = RemoveWhiteSpaces(Vector);
                if (vectorModel.CaptionExpression.Values.Any(v => v.StartsWith(vector)))
                {
                    // For example, a WS of "Yd 1" becomes "Yd1". If the captions "Yd1" and "Yd11"
                    // both start with it, ordering by length picks "Yd1". When lengths are equal,
                    // the first one in CaptionExpression order wins.
                    ExtendedDispatcher.RunAsync(() =>
                       vectorModel.VectorGroupSelection = vectorModel.CaptionExpression
                           .OrderBy(k => k.Value.Length)
                           .First(k => k.Value.StartsWith(vector))).Wait();

                }
                else
                {
                    throw new SequenceException("Invalid vector selection. Check measurement configuration");
                }

                // vltage

                var vlt = atos.TurnRatioSlave.VoltageSelectionSource.SingleOrDefault(v => v.Contains(Voltage));
                // SingleOrDefault throws InvalidOperationException when more than one voltage
                // entry contains the text. It yields null when none does, which leads to the
                // exception below.
                if (!string.IsNullOrEmpty(vlt))
                {
                    ExtendedDispatcher.RunAsync(() => atos.TurnRatioSlave.VoltageSelectionValue = vlt).Wait();
                }
                else
                {
                    throw new SequenceException("Invalid vector selection. Check measurement configuration");
                }

                // This is set before the phase command so the device starts in the chosen mode.
                atos.TurnRatioSlave.IsContinious = Continious;

                Action executionAction = null;

                // If a phase's Go command cannot run, the case calls StatementErrorHandler and
                // leaves executionAction null, so nothing is run or waited for. A Phase value with
                // no case is skipped the same way.
                switch (Phase)
                {
                    case Phase.ABC:
                        if (atos.TurnRatioSlave.GoAbcCommand.CanExecute(null))
                        {
                            executionAction = () => atos.TurnRatioSlave.GoAbcCommand.Execute(null);
                        }
                        else StatementErrorHandler.Handle(StaticUi.GO_ABC_COMMAND_EXECUTION_ERROR, Error, this, dataService);

                        break;
                    case Phase.A:
                        if (atos.TurnRatioSlave.GoACommand.CanExecute(null))
                        {
                            executionAction = () => atos.TurnRatioSlave.GoACommand.Execute(null);
                        }
                        else StatementErrorHandler.Handle(StaticUi.GO_A_COMMAND_EXECUTION_ERROR, Error, this, dataService);

                        break;
                    case Phase.B:
                        if (atos.TurnRatioSlave.GoBCommand.CanExecute(null))
                        {
                            executionAction = () => atos.TurnRatioSlave.GoBCommand.Execute(null);
                        }
                        else StatementErrorHandler.Handle(StaticUi.GO_B_COMMAND_EXECUTION_ERROR, Error, this, dataService);

                        break;
                    case Phase.C:
                        if (atos.TurnRatioSlave.GoCCommand.CanExecute(null))
                        {
                            executionAction = () => atos.TurnRatioSlave.GoCCommand.Execute(null);
                        }
                        else StatementErrorHandler.Handle(StaticUi.GO_C_COMMAND_EXECUTION_ERROR, Error, this, dataService);

                        break;
                }

                if (executionAction != null)
                {
                    ExecuteStartStopAction(atos, executionAction, dataService);
                }
            }
            finally
            {
                mc.NoDialogs = false;
                mc.ControllerMessenger.Unregister(this);
            }
        }

        /// <summary>
        /// Only Error popups are acted on; other message types are dropped while dialogs are
        /// suppressed.
        /// </summary>
        private void HandlePopupMessage(IWorkflowDataService dataService, PopupMessage m)
        {
            if (m.MessageType == MessageType.Error)
            {
                StatementErrorHandler.Handle(m.Content, Error, this, dataService);
            }
        }

        /// <summary>
        /// Stop needs no selection. StopCommand is checked and run on the dispatcher inside the
        /// action, and the wait ends once the controller is idle and safe.
        /// </summary>
        private void Stop(IAtosControlViewModel atos, IWorkflowDataService dataService)
        {
            if (atos.TurnRatioSlave == null)
            {
                throw new SequenceException("Turn ratio device could not be found. Check ATOS device configuration");
            }

            ExecuteStartStopAction(atos, () =>
            {
                ExtendedDispatcher.RunAsync(() =>
                {
                    if (atos.TurnRatioSlave.StopCommand.CanExecute(null))
                    {
                        atos.TurnRatioSlave.StopCommand.Execute(null);
                    }
                }).Wait();
            }, dataService);
        }

        /// <summary>
        /// Runs the start or stop command on the dispatcher, then blocks until the controller
        /// reports it is neither measuring nor unsafe, or until cancellation is requested.
        /// Nothing runs when cancellation was already requested.
        /// </summary>
        private void ExecuteStartStopAction(IAtosControlViewModel atos, Action action, IWorkflowDataService dataService)
        {
            using (var autoreset = new AutoResetEvent(false))
            {
                var mc = atos.TurnRatioSlave.MeasurementControllerInstance;

                // Both events call this same check, so the event is set only once the controller
                // is neither measuring nor unsafe, whichever flag changed last.
                var onStateChangeAction = new Action(
                    () =>
                    {
                        if (!mc.IsMeasuring && !mc.IsUnsafe)
                        {
                            autoreset.Set();
                        }
                    });

                EventHandler safeUnsafeEventHandler = (s, e) => onStateChangeAction();
                EventHandler<MeasurementStateEventArgs> measurementStateEventHandler = (s, e) => onStateChangeAction();

                // The handlers are attached before the command runs, so a state change raised by
                // the command itself is not missed.
                mc.SafeUnsafeChanged += safeUnsafeEventHandler;
                mc.MeasurementStateChanged += measurementStateEventHandler;

                try
                {
                    // If cancellation was already requested, nothing runs and the method returns
                    // at once.
                    if (!dataService.IsCancelationRequested)
                    {
                        ExtendedDispatcher.RunAsync(action).Wait();

                        // Cancellation is polled, so a stop request ends the wait even when no
                        // state change event comes.
                        while (!autoreset.WaitOne(100))
                        {
                            if (dataService.IsCancelationRequested)
                            {
                                break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Exceptions from the command or the wait go to the On error handling instead
                    // of leaving this method.
                    StatementErrorHandler.Handle(e, Error, this, dataService);
                }
                finally
                {
                    // Detaching in finally keeps the controller from holding handlers that point
                    // at the AutoResetEvent once it is disposed.
                    mc.SafeUnsafeChanged -= safeUnsafeEventHandler;
                    mc.MeasurementStateChanged -= measurementStateEventHandler;
                }
            }
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);

            // Registering the child lets Execute call ScheduleActivity on it.
            metadata.AddImplementationChild(innerActivity);

            if (Action == StartStopAction.None)
            {
                metadata.AddValidationError("Start and Stop are valid Action values");
            }

            // Continuous mode is rejected for the three-phase ABC selection unless Action is Stop.
            if (Action != StartStopAction.Stop && Phase == Phase.ABC && Continious)
            {
                metadata.AddValidationError("Continious mode can be selected with single phase only");
            }
        }

        /// <summary>
        /// Start runs on a background task while the result reports synchronous completion. The
        /// workflow therefore moves on at once, EndExecute has nothing to collect, and errors
        /// thrown in Start are left to TaskHelper.
        /// </summary>
        protected override IAsyncResult BeginExecute(NativeActivityContext context, AsyncCallback callback, object state)
        {
            var atos = context.GetExtension<IAtosControlViewModel>();
            var dataService = context.GetExtension<IWorkflowDataService>();

            TaskHelper.RunSimpleTaskAsync(() => Start(atos, dataService), GetType(), nameof(BeginExecute));

            return new ActivityAsyncResult
            {
                CompletedSynchronously = true
            };
        }

        protected override void EndExecute(NativeActivityContext context, IAsyncResult result)
        { }

        /// <summary>
        /// args is not used.
        /// </summary>
        public void Track(NativeActivityContext context, params object[] args)
        {
            // For example, Phase A, Voltage "Auto" and a continuous run are recorded as "Phase: A;
            // Voltage: Auto; Continious: True" under the key "TR measuremenent: ".
            var bmp = new CustomTrackingRecord("TRMeasurement", TraceLevel.Info);
            var data = string.Format(CultureInfo.InvariantCulture,
                "Phase: {0}; Voltage: {1}; Continious: {2}",
                Phase, Voltage, Continious);

            bmp.Data.Add("TR measuremenent: ", data);
            context.Track(bmp);
        }

        /// <summary>
        /// \s+ removes spaces, tabs and line breaks anywhere in the text. A null argument makes
        /// Regex.Replace throw ArgumentNullException.
        /// </summary>
        private static string RemoveWhiteSpaces(string arg)
        {
            return Regex.Replace(arg, @"\s+", "");
        }
    }
}
