/*
 * Workflow activity that starts or stops a measurement on the ATOS device, reached through the
 * IAtosControlViewModel and IWorkflowDataService extensions. At design time, CacheMetadata checks
 * the action and the three range strings. When the workflow root is GlobalSettings, it also checks
 * the channel switches and captions. At run time, BeginExecute logs a tracking record and runs
 * StartStopExecution on a task between the data service's pre- and post-delays. That method pushes
 * mode, channel states, captions and ranges to the view model on the dispatcher, issues the
 * command, and waits on an AutoResetEvent signalled by device state events. Errors go to
 * StatementErrorHandler together with the configured Error action.
 */
namespace Peldetix.Toolbox.Module.Sequence.Statements
{
    using Common;
    using Editors;
    using Editors.Misc;
    using Library.MVVM;
    using Profile.Common;
    using Profile.ViewModel;
    using Profile.ViewModel.Extended;
    using System;
    using System.Activities;
    using System.Activities.Presentation.PropertyEditing;
    using System.Activities.Tracking;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Controls;
    using TypeConverters;

    [ToolboxBitmap(typeof(WRMeasurement), "Measurement.png")]
    public sealed class WRMeasurement : AsyncNativeActivity, ICustomTracking
    {
        /// <summary>
        /// SetCaptions writes this value into the caption property of every channel that exists on
        /// the device but is switched off.
        /// </summary>
        private const string BYPASS = "Bypass";
        /// <summary>
        /// Initial range for all three devices. SetRanges accepts it only if it lies within each
        /// device's minimum and maximum.
        /// </summary>
        private const string DEFAULT_RANGE = "5.0";
        private readonly HelperActivity innerActivity;
        /// <summary>
        /// Guards every read of a panel's CaptionItemsSource in TryGetCaptionValue and SetCaption.
        /// </summary>
        private readonly object syncRoot;
        /// <summary>
        /// Reused by CacheMetadata for all three range strings, always with the invariant culture.
        /// </summary>
        private readonly WrMeasurementRangeValidation validator;

        /// <summary>
        /// With Action left at None, CacheMetadata reports a validation error until Start or Stop
        /// is chosen. All four channels also start Off, so CheckSettings complains unless the mode
        /// model reports continuous mode.
        /// </summary>
        public WRMeasurement()
        {
            this.syncRoot = new object();
            this.innerActivity = new HelperActivity();

            this.validator = new WrMeasurementRangeValidation();

            //default prpoperties
            this.MeasurmentMode = new WrModeViewModel();
            this.Action = StartStopAction.None;
            this.Error = ActionOnError.Default;
            this.FirstDeviceRange = DEFAULT_RANGE;
            this.SecondDeviceRange = DEFAULT_RANGE;
            this.ThirdDeviceRange = DEFAULT_RANGE;
            this.AutoSwitch = true;
            this.DisplayName = "WR Measurement";
            this.SwitchA = Switch.Off;
            this.SwitchB = Switch.Off;
            this.SwitchC = Switch.Off;
            this.SwitchD = Switch.Off;
        }

        /// <summary>
        /// StartStopExecution acts only on Start or Stop. None falls through to the default branch
        /// and does nothing.
        /// </summary>
        [Category("Setup")]
        public StartStopAction Action { get; set; }

        /// <summary>
        /// Copied to atos.DoSequentialMeasurementStart during setup.
        /// </summary>
        [Category("Setup")]
        [DisplayName("Sequential Start")]
        public bool AutoSwitch { get; set; }

        /// <summary>
        /// At run time this must match an entry in the panel's caption list exactly (ordinal
        /// comparison). When channel A is off and its panel exists, SetCaptions overwrites it with
        /// "Bypass".
        /// </summary>
        [Category("Channel A")]
        [DisplayName("2. Caption")]
        [Editor(typeof(CaptionSelectionEditor.ChannelA), typeof(DialogPropertyValueEditor))]
        public string CaptionChannelA { get; set; }

        [Category("Channel B")]
        [DisplayName("2. Caption")]
        [Editor(typeof(CaptionSelectionEditor.ChannelB), typeof(DialogPropertyValueEditor))]
        public string CaptionChannelB { get; set; }

        [Category("Channel C")]
        [DisplayName("2. Caption")]
        [Editor(typeof(CaptionSelectionEditor.ChannelC), typeof(DialogPropertyValueEditor))]
        public string CaptionChannelC { get; set; }

        [Category("Channel D")]
        [DisplayName("2. Caption")]
        [Editor(typeof(CaptionSelectionEditor.ChannelD), typeof(DialogPropertyValueEditor))]
        public string CaptionChannelD { get; set; }

        /// <summary>
        /// Passed to every StatementErrorHandler call made by this activity.
        /// </summary>
        [Category("Setup")]
        [DisplayName("On error")]
        [TypeConverter(typeof(ActionOnErrorTypeConverter))]
        public ActionOnError Error { get; set; }

        /// <summary>
        /// Always validated and always applied to the first range context. The second and third
        /// ranges are skipped when empty.
        /// </summary>
        [Category("Setup")]
        [DisplayName("WR 1 Range [A]")]
        [Editor(typeof(WrRangeEditor), typeof(PropertyValueEditor))]
        public string FirstDeviceRange { get; set; }

        /// <summary>
        /// SetMode copies this whole object onto atos.Base.ModeTabContext. CheckSettings reads its
        /// continuous-mode flag.
        /// </summary>
        [Category("Setup")]
        [DisplayName("Measurement Mode")]
        [Editor(typeof(MeasurementModeEditor), typeof(DialogPropertyValueEditor))]
        public IWrModeViewModel MeasurmentMode { get; set; }

        [Category("Setup")]
        [DisplayName("WR 2 Range [A]")]
        [Editor(typeof(WrRangeEditor), typeof(PropertyValueEditor))]
        public string SecondDeviceRange { get; set; }

        /// <summary>
        /// SetOnOffAndAutoSwitch casts this value to int and uses it directly as the panel's
        /// OnOffSelection, so the enum's numeric values act as selection indices.
        /// </summary>
        [Category("Channel A")]
        [DisplayName("1. State")]
        public Switch SwitchA { get; set; }

        [Category("Channel B")]
        [DisplayName("1. State")]
        public Switch SwitchB { get; set; }

        [Category("Channel C")]
        [DisplayName("1. State")]
        public Switch SwitchC { get; set; }

        [Category("Channel D")]
        [DisplayName("1. State")]
        public Switch SwitchD { get; set; }

        [Category("Setup")]
        [DisplayName("WR 3 Range [A]")]
        [Editor(typeof(WrRangeEditor), typeof(PropertyValueEditor))]
        public string ThirdDeviceRange { get; set; }

        /// <summary>
        /// Builds a single tracking record whose data holds one multi-line text. Captions that are
        /// empty or equal to "off" (in any case) are left out. For example, Action Start with only
        /// channel A captioned "X" yields the lines "Action: Start", "Caption ch. A: X", "Ranges:
        /// 5.0, 5.0, 5.0" and "Action: Start". The args parameter is not read.
        /// </summary>
        public void Track(NativeActivityContext context, params object[] args)
        {
            var record = new CustomTrackingRecord("WRMeasurment", System.Diagnostics.TraceLevel.Info);
            var activityInfo = new StringBuilder();

            activityInfo.AppendFormat("Action: {0}", this.Action);
            activityInfo.AppendLine();

            if (!String.IsNullOrEmpty(this.CaptionChannelA) && !this.CaptionChannelA.Equals("off", StringComparison.OrdinalIgnoreCase))
            {
                activityInfo.AppendFormat("Caption ch. A: {0}", this.CaptionChannelA);
                activityInfo.AppendLine();
            }

            if (!String.IsNullOrEmpty(this.CaptionChannelB) && !this.CaptionChannelB.Equals("off", StringComparison.OrdinalIgnoreCase))
            {
                activityInfo.AppendFormat("Caption ch. B: {0}", this.CaptionChannelB);
                activityInfo.AppendLine();
            }

            if (!String.IsNullOrEmpty(this.CaptionChannelC) && !this.CaptionChannelC.Equals("off", StringComparison.OrdinalIgnoreCase))
            {
                activityInfo.AppendFormat("Caption ch. C: {0}", this.CaptionChannelC);
                activityInfo.AppendLine();
            }

            if (!String.IsNullOrEmpty(this.CaptionChannelD) && !this.CaptionChannelD.Equals("off", StringComparison.OrdinalIgnoreCase))
            {
                activityInfo.AppendFormat("Caption ch. D: {0}", this.CaptionChannelD);
                activityInfo.AppendLine();
            }

            activityInfo.AppendFormat("Ranges: {0}, {1}, {2}", this.FirstDeviceRange, this.SecondDeviceRange, this.ThirdDeviceRange);
            activityInfo.AppendLine();
            activityInfo.AppendFormat("Action: {0}", this.Action);

            record.Data.Add("WR measuremenent: ", activityInfo.ToString());
            context.Track(record);
        }

        /// <summary>
        /// Both extensions are fetched from the context, and their members are used without null
        /// checks. If Stop is requested while the stop command cannot execute, the problem goes to
        /// the error handler and the method returns an already completed result, without tracking
        /// or starting the task.
        /// </summary>
        protected override IAsyncResult BeginExecute(NativeActivityContext context, AsyncCallback callback, object state)
        {
            var dataService = context.GetExtension<IWorkflowDataService>();
            var atos = context.GetExtension<IAtosControlViewModel>();

            if (this.Action == StartStopAction.Stop && !atos.Base.StopCommand.CanExecute(null))
            {
                StatementErrorHandler.Handle("ATOS device is not running", this.Error, this, dataService);
                return new ActivityAsyncResult { CompletedSynchronously = true };
            }

            this.Track(context);

            // The work runs on a Task, off the workflow thread, and that Task is returned as the
            // IAsyncResult. It sleeps for the pre-delay, switches the device to WR mode, runs the
            // action, then sleeps for the post-delay.
            var result = Task.Factory.StartNew(_ =>
            {
                Thread.Sleep(dataService.PreDelayDuration);

                // Set for both Start and Stop, before StartStopExecution runs.
                atos.ModeControl.IsWrMode = true;

                this.StartStopExecution(atos, dataService);

                Thread.Sleep(dataService.PostDelayDuration);
            }, state);

            result.ContinueWith(task =>
            {
                // Exceptions thrown inside the task go to the handler with the configured Error
                // action before the callback receives the task.
                if (task.Exception != null)
                {
                    task.Exception.Handle(ex =>
                    {
                        StatementErrorHandler.Handle(ex, this.Error, this, dataService);
                        return true;
                    });
                }

                callback?.Invoke(task);
            });

            return result;
        }

        /// <summary>
        /// Problems are collected as validation errors, not thrown. The first range is validated
        /// even when empty, while the second and third are checked only when non-empty. This
        /// mirrors how SetRanges applies them.
        /// </summary>
        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);

            if (this.Action == StartStopAction.None)
            {
                metadata.AddValidationError("Start and Stop are valid Action values");
            }

            var validationResult = this.validator.Validate(this.FirstDeviceRange, CultureInfo.InvariantCulture);

            if (!validationResult.IsValid)
            {
                metadata.AddValidationError(validationResult.ErrorContent.ToString());
            }

            if (!String.IsNullOrEmpty(this.SecondDeviceRange))
            {
                validationResult = this.validator.Validate(this.SecondDeviceRange, CultureInfo.InvariantCulture);

                if (!validationResult.IsValid)
                {
                    metadata.AddValidationError(validationResult.ErrorContent.ToString());
                }
            }

            if (!String.IsNullOrEmpty(this.ThirdDeviceRange))
            {
                validationResult = this.validator.Validate(this.ThirdDeviceRange, CultureInfo.InvariantCulture);

                if (!validationResult.IsValid)
                {
                    metadata.AddValidationError(validationResult.ErrorContent.ToString());
                }
            }

            // Channel and caption checks run only when the workflow root is a GlobalSettings
            // activity; otherwise they are skipped.
            if (metadata.Environment.Root is GlobalSettings root)
            {
                CheckSettings(metadata, root);
            }
        }

        protected override void EndExecute(NativeActivityContext context, IAsyncResult result)
        {
        }

        /// <summary>
        /// Parses the string with WrRangeViewModel.GetValidFloat and accepts it when it lies inside
        /// the model's range. Both bounds are inclusive, so a value equal to the maximum passes.
        /// </summary>
        private static bool CheckValue(IWrRangeViewModel model, string actual)
        {
            var actualFloat = WrRangeViewModel.GetValidFloat(actual);

            return actualFloat >= model.MinimumRangeValue && actualFloat <= model.MaximumRangeValue;
        }

        /// <summary>
        /// Always throws. The message includes the position word, the model's minimum and maximum,
        /// and the rejected string, formatted with the invariant culture.
        /// </summary>
        private static void ThrowSequenceExceptionOnInvalidRangeValue(IWrRangeViewModel model, string position, string range)
        {
            throw new SequenceException(
                 string.Format(CultureInfo.InvariantCulture, "Invalid {0} range value. (Min.: {1}; Max.: {2}). Actual value: {3}.", position, model.MinimumRangeValue, model.MaximumRangeValue, range));
        }

        /// <summary>
        /// Reports an empty range string only for devices that actually exist, matched by position
        /// in RangeTabContextCollection's values. For example, with two devices and an empty
        /// ThirdDeviceRange, nothing is reported because the array has length 2.
        /// </summary>
        private void CheckMeasurementParameterAtRuntime(IAtosControlViewModel atos, IWorkflowDataService dataService)
        {
            var rangeContext = atos.Base.RangeTabContextCollection.Values.ToArray();
            void ThrowExcetpion(int i) => StatementErrorHandler.Handle(
                String.Format(CultureInfo.InvariantCulture, "Invalid range value (null) for device {0}", rangeContext[i].DeviceName), this.Error, this, dataService);

            if (String.IsNullOrEmpty(this.FirstDeviceRange) && rangeContext.Length > 0)
            {
                ThrowExcetpion(0);
            }

            if (String.IsNullOrEmpty(this.SecondDeviceRange) && rangeContext.Length > 1)
            {
                ThrowExcetpion(1);
            }

            if (String.IsNullOrEmpty(this.ThirdDeviceRange) && rangeContext.Length > 2)
            {
                ThrowExcetpion(2);
            }
        }

        /// <summary>
        /// Stop actions skip all of these checks. Each channel switched On is compared against the
        /// matching GlobalSettings channel value using a case-sensitive, exact "OFF".
        /// </summary>
        private void CheckSettings(NativeActivityMetadata metadata, GlobalSettings root)
        {
            if (this.Action != StartStopAction.Stop)
            {
                if (this.SwitchA == Switch.On && root.WindingSystemChannelA == "OFF")
                {
                    metadata.AddValidationError("Channel A is not active. Change global settings");
                }

                if (this.SwitchB == Switch.On && root.WindingSystemChannelB == "OFF")
                {
                    metadata.AddValidationError("Channel B is not active. Change global settings");
                }

                if (this.SwitchC == Switch.On && root.WindingSystemChannelC == "OFF")
                {
                    metadata.AddValidationError("Channel C is not active. Change global settings");
                }

                if (this.SwitchD == Switch.On && root.WindingSystemChannelD == "OFF")
                {
                    metadata.AddValidationError("Channel D is not active. Change global settings");
                }

                // When all four channels are off, this passes only if the mode model has
                // continuous mode checked.
                if (this.SwitchA == Switch.Off && this.SwitchB == Switch.Off && this.SwitchC == Switch.Off && this.SwitchD == Switch.Off && !this.MeasurmentMode.IsContiniousModeChecked)
                {
                    metadata.AddValidationError("Single or continous mode requires at least one channel to be online");
                }

                // An On channel needs a non-empty caption here. Whether it exists in the device's
                // list is checked only at run time, by SetCaption.
                if (this.SwitchA == Switch.On && String.IsNullOrEmpty(this.CaptionChannelA))
                {
                    metadata.AddValidationError("Caption channel A invalid selection");
                }

                if (this.SwitchB == Switch.On && String.IsNullOrEmpty(this.CaptionChannelB))
                {
                    metadata.AddValidationError("Caption channel B invalid selection");
                }

                if (this.SwitchC == Switch.On && String.IsNullOrEmpty(this.CaptionChannelC))
                {
                    metadata.AddValidationError("Caption channel C invalid selection");
                }

                if (this.SwitchD == Switch.On && String.IsNullOrEmpty(this.CaptionChannelD))
                {
                    metadata.AddValidationError("Caption channel D invalid selection");
                }
            }
        }

        /// <summary>
        /// Only popups of type Error reach the error handler; every other message type is ignored.
        /// </summary>
        private void HandlePopupMessage(IWorkflowDataService data, PopupMessage m)
        {
            if (m.MessageType != MessageType.Error)
                return;

            StatementErrorHandler.Handle(m.Content, this.Error, this, data);
        }

        /// <summary>
        /// The four steps run inside one call on the UI dispatcher, in this order. Wait blocks the
        /// background task until that work has finished, so the start command is issued only after
        /// setup is done.
        /// </summary>
        private void MeasurementSetup(IAtosControlViewModel atos, IWorkflowDataService dataService)
        {
            var result = Library.MVVM.ExtendedDispatcher.RunAsync(() =>
            {
                this.SetMode(atos);

                this.SetOnOffAndAutoSwitch(atos);

                this.SetCaptions(atos, dataService);

                this.SetRanges(atos);
            });

            result.Wait();
        }

        /// <summary>
        /// First looks for the expected caption in the panel's list. If it is missing, the method
        /// searches the mux configurations for the first one whose display string matches. It
        /// activates that configuration, confirms with OkCommand, and polls the list up to 30000
        /// times, pumping dispatcher events and sleeping 1 ms between tries. If the caption still
        /// cannot be found, it is reported and CaptionSelection is left unchanged.
        /// </summary>
        private void SetCaption(IWrResultPanelViewModel model, string expectedCaption, IWorkflowDataService dataService)
        {
            string actualCaption = null;

            actualCaption = TryGetCaptionValue(model, expectedCaption);

            if (String.IsNullOrEmpty(actualCaption))
            {
                foreach (var config in model.MuxGridModel.ConfigurationCollection)
                {
                    if (model.MuxGridModel.GetDisplayString(config.Configuration).Equals(expectedCaption, StringComparison.Ordinal))
                    {
                        config.IsActiv = true;
                        model.MuxGridModel.OkCommand.Execute(null);

                        for (var i = 0; i < TimeSpan.FromSeconds(30).TotalMilliseconds; i++)
                        {

                            actualCaption = TryGetCaptionValue(model, expectedCaption);
                            if (actualCaption != null)
                            {
                                break;
                            }

                            // This code runs on the dispatcher inside MeasurementSetup, so pumping
                            // events here lets the list update that OkCommand triggers be
                            // processed while the loop waits.
                            Library.Helpers.DispatcherUtil.DoEvents();
                            Thread.Sleep(1);
                        }
                        // Only the first matching configuration is tried, whether or not polling
                        // found the caption.
                        break;
                    }
                }

                if (String.IsNullOrEmpty(actualCaption))
                {
                    var message = "Caption \"{0}\" could not be found for this profile. Check settings.";
                    StatementErrorHandler.Handle(String.Format(CultureInfo.InvariantCulture, message, expectedCaption), this.Error, this, dataService);
                    return;
                }
            }

            lock (this.syncRoot)
            {
                // The selection is the caption's position in the current order of Values. For
                // example, with values "A", "B", "C" and caption "B", CaptionSelection becomes 1.
                var index = model.CaptionItemsSource.Values.ToList().IndexOf(actualCaption);
                model.CaptionSelection = index;
            }
        }

        /// <summary>
        /// Handles each display panel that exists. A switched-on channel gets its caption applied,
        /// while a switched-off channel has the activity's own caption property replaced with
        /// "Bypass". Panels that are null are skipped entirely.
        /// </summary>
        private void SetCaptions(IAtosControlViewModel atos, IWorkflowDataService dataService)
        {
            if (atos.Base.FirstDisplayContext != null)
            {
                if (this.SwitchA != Switch.Off)
                {
                    this.SetCaption(atos.Base.FirstDisplayContext, this.CaptionChannelA, dataService);
                }
                else
                {
                    this.CaptionChannelA = BYPASS;
                }
            }

            if (atos.Base.SecondDisplayContext != null)
            {
                if (this.SwitchB != Switch.Off)
                {
                    this.SetCaption(atos.Base.SecondDisplayContext, this.CaptionChannelB, dataService);
                }
                else
                {
                    this.CaptionChannelB = BYPASS;
                }
            }

            if (atos.Base.ThirdDisplayContext != null)
            {
                if (this.SwitchC != Switch.Off)
                {
                    this.SetCaption(atos.Base.ThirdDisplayContext, this.CaptionChannelC, dataService);
                }
                else
                {
                    this.CaptionChannelC = BYPASS;
                }
            }

            if (atos.Base.FourthDisplayContext != null)
            {
                if (this.SwitchD != Switch.Off)
                {
                    this.SetCaption(atos.Base.FourthDisplayContext, this.CaptionChannelD, dataService);
                }
                else
                {
                    this.CaptionChannelD = BYPASS;
                }
            }
        }

        /// <summary>
        /// Cloner.CopyTo returning false raises a SequenceException inside the dispatcher work.
        /// That exception stops the remaining setup steps before on/off states, captions and ranges
        /// are applied.
        /// </summary>
        private void SetMode(IAtosControlViewModel atos)
        {
            if (!Library.Helpers.Cloner.CopyTo(this.MeasurmentMode, atos.Base.ModeTabContext))
            {
                throw new SequenceException("Failed to adjust measurment mode");
            }
        }

        /// <summary>
        /// The AutoSwitch flag is applied even when no display panels exist.
        /// </summary>
        private void SetOnOffAndAutoSwitch(IAtosControlViewModel atos)
        {
            if (atos.Base.FirstDisplayContext != null)
            {
                atos.Base.FirstDisplayContext.OnOffSelection = (int)this.SwitchA;
            }

            if (atos.Base.SecondDisplayContext != null)
            {
                atos.Base.SecondDisplayContext.OnOffSelection = (int)this.SwitchB;
            }

            if (atos.Base.ThirdDisplayContext != null)
            {
                atos.Base.ThirdDisplayContext.OnOffSelection = (int)this.SwitchC;
            }

            if (atos.Base.FourthDisplayContext != null)
            {
                atos.Base.FourthDisplayContext.OnOffSelection = (int)this.SwitchD;
            }

            atos.DoSequentialMeasurementStart = AutoSwitch;
        }

        /// <summary>
        /// The first range context is indexed without a length check. The second and third are
        /// applied only when their string is non-empty and that device exists. An out-of-range
        /// value throws, which stops any later ranges. For example, with two devices,
        /// ThirdDeviceRange "5.0" is ignored.
        /// </summary>
        private void SetRanges(IAtosControlViewModel atos)
        {
            var rangeContext = atos.Base.RangeTabContextCollection.Values.ToArray();

            if (CheckValue(rangeContext[0], this.FirstDeviceRange))
            {
                rangeContext[0].SelectedValue = this.FirstDeviceRange;
            }
            else
            {
                ThrowSequenceExceptionOnInvalidRangeValue(rangeContext[0], "first", this.FirstDeviceRange);
            }

            if (!String.IsNullOrEmpty(this.SecondDeviceRange))
            {
                if (rangeContext.Length > 1)
                {
                    if (CheckValue(rangeContext[1], this.SecondDeviceRange))
                    {
                        rangeContext[1].SelectedValue = this.SecondDeviceRange;
                    }
                    else
                    {
                        ThrowSequenceExceptionOnInvalidRangeValue(rangeContext[1], "second", this.SecondDeviceRange);
                    }
                }
            }

            if (!String.IsNullOrEmpty(this.ThirdDeviceRange))
            {
                if (rangeContext.Length > 2)
                {
                    if (CheckValue(rangeContext[2], this.ThirdDeviceRange))
                    {
                        rangeContext[2].SelectedValue = this.ThirdDeviceRange;
                    }
                    else
                    {
                        ThrowSequenceExceptionOnInvalidRangeValue(rangeContext[2], "third", this.ThirdDeviceRange);
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes to the device's safety and measurement events, runs the chosen action, and
        /// unsubscribes in finally. The event is signalled whenever either event fires while the
        /// device is neither measuring nor unsafe. Start runs only if the start command can
        /// execute: it checks the ranges, performs setup, and starts unless cancellation was
        /// requested. Stop runs only while the device is measuring and waits at most one minute.
        /// Any exception goes to the error handler with the configured Error action.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void StartStopExecution(IAtosControlViewModel atos, IWorkflowDataService data)
        {

            using (var autoreset = new AutoResetEvent(false))
            {
                // Called before the handlers are attached.
                atos.StopSafeUnsafeChekers();

                var device = atos.Base.MeasurementControllerInstance;

                void handleEvent()
                {
                    if (!device.IsMeasuring && !device.IsUnsafe)
                    {
                        autoreset.Set();
                    }
                }

                void onSafetyChange(object s, EventArgs e) => handleEvent();
                void onMeasurementChange(object s, MeasurementStateEventArgs e) => handleEvent();

                device.SafeUnsafeChanged += onSafetyChange;
                device.MeasurementStateChanged += onMeasurementChange;

                // Registered with this activity as the token, so the Unregister(this) call in
                // finally removes the subscription.
                device.ControllerMessenger.Register<PopupMessage>(this, m => this.HandlePopupMessage(data, m));

                try
                {
                    switch (this.Action)
                    {
                        case StartStopAction.Start:
                            if (atos.Base.StartCommand.CanExecute(null))
                            {
                                this.CheckMeasurementParameterAtRuntime(atos, data);

                                this.MeasurementSetup(atos, data);

                                // Cancellation is checked after the blocking setup, so a stop
                                // request made during setup prevents the start command from
                                // running.
                                if (!data.IsCancelationRequested)
                                {
                                    atos.Base.StartCommand.Execute(null);
                                    // Waits with no timeout until a state event reports that the
                                    // device is idle and safe. Cancellation is polled, so a stop
                                    // request ends the wait even when no such event comes.
                                    while (!autoreset.WaitOne(100))
                                    {
                                        if (data.IsCancelationRequested)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }

                            break;
                        case StartStopAction.Stop:
                            if (atos.Base.MeasurementControllerInstance.IsMeasuring)
                            {
                                atos.Base.StopCommand.Execute(null);

                                // The wait result is ignored, so the step finishes after one
                                // minute even if the device never reports that it is idle and
                                // safe.
                                autoreset.WaitOne(TimeSpan.FromMinutes(1));
                            }

                            break;
                        default: break;
                    }
                }
                catch (Exception e)
                {
                    StatementErrorHandler.Handle(e, this.Error, this, data);
                    autoreset.Set();
                }
                finally
                {
                    device.SafeUnsafeChanged -= onSafetyChange;
                    device.MeasurementStateChanged -= onMeasurementChange;
                    device.ControllerMessenger.Unregister(this);
                }
            }
        }

        /// <summary>
        /// Returns the caption that matches exactly (ordinal comparison), or null. It returns null
        /// when the caption is absent, and also when reading the list throws. For instance, values
        /// "X", "X" with arg "X" make SingleOrDefault throw, so the method returns null.
        /// </summary>
        private string TryGetCaptionValue(IWrResultPanelViewModel model, string arg)
        {
            string result = null;

            try
            {
                lock (this.syncRoot)
                    result = model.CaptionItemsSource.Values.ToList().SingleOrDefault(v => v.Equals(arg, StringComparison.Ordinal));
            }
            catch
            {
                return null;
            }

            return result;
        }
    }
}
