/*
 * Runs a demagnetization on one selected channel as a workflow step, and supplies the designer
 * with channel and caption choices. At design time CacheMetadata binds once to the GlobalSettings
 * root and lists each channel whose setting is not "OFF". It also reloads captions from the
 * database whenever Channel changes, and Clean removes the settings subscription. At run time a
 * helper child waits the pre-delay, picks the demag item matching IValue, scans the chosen channel
 * and mutes the rest, selects the caption, and issues the demag command on the dispatcher. It then
 * waits for the controller to become idle and safe; errors and error popups go through
 * StatementErrorHandler with the Error policy.
 */
namespace Peldetix.Toolbox.Module.Sequence.Statements
{
    using System;
    using System.Activities;
    using System.Activities.Presentation.PropertyEditing;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data.Entity;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Linq;
    using GalaSoft.MvvmLight.Ioc;
    using GalaSoft.MvvmLight.Threading;
    using Peldetix.Toolbox.Database;
    using Peldetix.Toolbox.Database.Entities;
    using Peldetix.Toolbox.Library.MVVM;
    using Peldetix.Toolbox.Module.Profile.Common;
    using Peldetix.Toolbox.Module.Profile.ViewModel;
    using Peldetix.Toolbox.Module.Profile.ViewModel.Extended;
    using Peldetix.Toolbox.Module.Sequence.Common;
    using Peldetix.Toolbox.Module.Sequence.Editors;
    using System.Threading;
    using System.Activities.Tracking;
    using System.Globalization;

    [ToolboxBitmap(typeof(WRMeasurement), "Demag.png")]
    public sealed class Demag : NativeActivity, ICleanable, ICustomTracking
    {
        private const string EMPTY = "-----";

        private readonly HelperActivity innerActivity;

        /// <summary>
        /// Set on the first CacheMetadata call and kept; its Changed event refills ChannelsSource
        /// until Clean runs.
        /// </summary>
        private GlobalSettings root;
        /// <summary>
        /// Channel value whose captions were last requested; it is compared ordinally so captions
        /// reload only when Channel really changes.
        /// </summary>
        private string lastChannelValue;

        public Demag()
        {
            innerActivity = new HelperActivity();
            Error = ActionOnError.Default;
            // Stored as text and parsed with the invariant culture at run time, so "5.0" means 5
            // on any locale.
            IValue = "5.0";

            ChannelsSource = new ObservableCollection<string>();
            CaptionSource = new ObservableCollection<string>();
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ObservableCollection<string> ChannelsSource { get; set; }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ObservableCollection<string> CaptionSource { get; set; }

        [Category("Setup")]
        [DisplayName("1. Channel")]
        [Editor(typeof(DemagChannelSelectionEditor), typeof(PropertyValueEditor))]
        public string Channel { get; set; }

        [Category("Setup")]
        [DisplayName("2. Caption")]
        [Editor(typeof(DemagCaptionSelectionEditor), typeof(PropertyValueEditor))]
        public string Caption { get; set; }

        [Category("Setup")]
        [DisplayName("3. I demag [A]")]
        [Editor(typeof(WrDemagRangeEditor), typeof(PropertyValueEditor))]
        public string IValue { get; set; }

        [DisplayName("On error")]
        [TypeConverter(typeof(TypeConverters.ActionOnErrorTypeConverter))]
        public ActionOnError Error { get; set; }


        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected override void Execute(NativeActivityContext context)
        {
            Track(context);

            var atos = context.GetExtension<IAtosControlViewModel>();
            var dataService = context.GetExtension<IWorkflowDataService>();
            // The closure reads Channel, Caption, IValue and Error when the child runs, not when
            // Execute is called.
            innerActivity.ExecutionAction = () =>
            {
                try
                {
                    // Initial delay
                    Thread.Sleep(dataService.PreDelayDuration);

                    // Registered with this instance as recipient, so the Unregister(this) in the
                    // outer finally removes it whatever path the closure takes.
                    atos.Base.MeasurementControllerInstance.ControllerMessenger.Register<PopupMessage>(
                        this,
                        m =>
                        {
                            HandlePopupMessage(m, dataService);
                        });

                    // When the command cannot execute, no demag is attempted and no error is
                    // reported; only the post-delay still runs.
                    if (atos.Base.DemagCommand.CanExecute(null))
                    {
                        // Find demag tap degree index.
                        var tapDegree = float.Parse(IValue, CultureInfo.InvariantCulture);
                        // First throws when no item has exactly this float value, which sends
                        // control to the outer catch; the comparison is exact, so IValue must
                        // equal an item's value once parsed.
                        var demagTapDegreeItem = atos.Base.DemagButtonModel.Items.First(i => i.Value == tapDegree);
                        if (demagTapDegreeItem != null)
                        {
                            demagTapDegreeItem.IsChecked = true;

                            // Signalled by proceed, and only from SafeUnsafeChanged, once the
                            // controller is neither measuring nor unsafe.
                            using (var autoreset = new AutoResetEvent(false))
                            {
                                var mc = atos.Base.MeasurementControllerInstance;

                                Action proceed = () =>
                                {
                                    if (!mc.IsMeasuring && !mc.IsUnsafe)
                                    {
                                        // ReSharper disable once AccessToDisposedClosure
                                        autoreset.Set();
                                    }
                                };

                                EventHandler safeUnsafeHandler = (s, e) =>
                                {
                                    proceed();
                                };

                                // Subscribed before the channel is set up and the command is
                                // issued, so a state change during the demag reaches the handler.
                                mc.SafeUnsafeChanged += safeUnsafeHandler;
                                {
                                    // Single throws when zero or several result panels match the
                                    // first character of Channel; that exception, like a missing
                                    // caption, leaves through the finally and reaches the outer
                                    // catch.
                                    try
                                    {
                                        // Specific channel.
                                        var model = atos.ResultPanelModelCollection.Single(m => m.Channel.Value.Equals(Channel[0]));

                                        // Activate the selected channel and mute all others.
                                        SetResultModelChanelState(atos, model);

                                        // If a Caption is provided this should set it.
                                        TrySetCaption(model);

                                        // Sleep for a while before issuing a demag command.
                                        Thread.Sleep(1000);

                                        // Issue a new schedule
                                        if (!dataService.IsCancelationRequested)
                                        {
                                            // Runs the command on the dispatcher with false and
                                            // the panel's driver, and blocks until it has
                                            // executed. The following WaitOne returns after at
                                            // most 10 minutes, its result unchecked; if
                                            // cancellation was already requested, the command is
                                            // skipped but AfterDemagActions still runs.
                                            ExtendedDispatcher.RunAsync(() => atos.Base.DemagCommand.Execute(new object[] { false, model.DriverInstance })).Wait();

                                            // Syncronize on end of demag event or not event and the time to run out...
                                            autoreset.WaitOne(TimeSpan.FromMinutes(10));
                                        }

                                        // After demag actions.
                                        AfterDemagActions(dataService, mc);
                                    }
                                    finally
                                    {
                                        // Removed before the using block disposes the event that
                                        // the handler sets.
                                        mc.SafeUnsafeChanged -= safeUnsafeHandler;
                                    }
                                }
                            }
                        }
                        else
                        {
                            StatementErrorHandler.Handle("Invalid value (?)", Error, this, dataService);
                        }
                    }

                    // Buffer delay
                    Thread.Sleep(dataService.PostDelayDuration);
                }
                catch (Exception ex)
                {
                    // Any exception from parsing, panel lookup, caption search or the command
                    // lands here, and the post-delay is then skipped.
                    StatementErrorHandler.Handle(ex, Error, this, dataService);
                }
                finally
                {
                    atos.Base.MeasurementControllerInstance.ControllerMessenger.Unregister(this);
                }
            };

            context.ScheduleActivity(innerActivity);
        }

        /// <summary>
        /// Waits one second, then polls IsUnsafe about every millisecond until it clears or
        /// cancellation is requested; there is no other time limit.
        /// </summary>
        private static void AfterDemagActions(IWorkflowDataService dataService, IMeasurementController mc)
        {
            // We wait a bit and check if measurement controller is unsafe to ensure
            // that we wait till it's safe again (i.e. measurement has ended).
            // We don't need to re-check IsMeasuring flag, since demag only ends
            // when measurement is allowed again.
            Thread.Sleep(1000);
            while (mc.IsUnsafe)
            {
                if (dataService.IsCancelationRequested)
                {
                    break;
                }

                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Checks up to 30000 times, one per millisecond of 30 seconds, with a 1 ms sleep between
        /// checks, so the real wait can exceed 30 seconds. A found Caption is selected by index on
        /// the dispatcher; otherwise a SequenceException is thrown.
        /// </summary>
        private void TrySetCaption(IWrResultPanelViewModel model)
        {
            int captionIndex = -1;
            bool captionError = true;
            for (int i = 0; i < TimeSpan.FromSeconds(30).TotalMilliseconds; i++)
            {
                if (model.CaptionItemsSource.Values.Contains(Caption))
                {
                    ExtendedDispatcher.RunAsync(() =>
                    {
                        // IndexOf returns the first occurrence, so with duplicate captions the
                        // earliest one is selected.
                        captionIndex = model.CaptionItemsSource.Values.ToList().IndexOf(Caption);
                        model.CaptionSelection = captionIndex;
                        captionError = false;
                    }).Wait();

                    break;
                }

                Thread.Sleep(1);
            }

            if (captionError)
            {
                throw new SequenceException("Caption \"" + Caption + "\" could not be found.");
            }
        }

        /// <summary>
        /// OnOffSelection 0 selects scan and 1 selects mute, and the whole change runs on the
        /// dispatcher while the caller blocks. Other panels are matched by Channel.Key, so the
        /// selected panel is never muted.
        /// </summary>
        private static void SetResultModelChanelState(IAtosControlViewModel atos, IWrResultPanelViewModel model)
        {
            ExtendedDispatcher.RunAsync(() =>
            {
                if (model.OnOffSelection != 0)
                {
                    // Change new selected channel to state "Scan"
                    model.OnOffSelection = 0;
                }

                // All other channels have to be switched to "Mute"
                atos.ResultPanelModelCollection.Where(m => m.Channel.Key != model.Channel.Key).ToList().ForEach(m => m.OnOffSelection = 1);
            }).Wait();
        }

        /// <summary>
        /// Only error popups are handled; other message types are ignored.
        /// </summary>
        private void HandlePopupMessage(PopupMessage m, IWorkflowDataService dataService)
        {
            if (m.MessageType == MessageType.Error)
            {
                StatementErrorHandler.Handle(m.Content, Error, this, dataService);
            }
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);

            // The root environment is cast to GlobalSettings; any other root type throws
            // InvalidCastException here.
            var rootEnv = metadata.Environment.Root;
            // Guarded so the Changed handler is subscribed only once, however often the designer
            // re-caches metadata.
            if (root == null)
            {
                root = (GlobalSettings)rootEnv;
                FillSelectionData();
                root.Changed += root_Changed;
            }

            metadata.AddImplementationChild(innerActivity);

            // Channel
            if (string.IsNullOrEmpty(Channel))
            {
                metadata.AddValidationError("Channel value is requered");
            }

            // Caption
            if (string.IsNullOrEmpty(Caption))
            {
                metadata.AddValidationError("Caption value is required");
            }

            // On the first pass both values are null and count as equal, so nothing loads until
            // Channel gets a value; switching from "A" to "B" triggers one reload.
            if (!string.Equals(Channel, lastChannelValue, StringComparison.Ordinal))
            {
                lastChannelValue = Channel;
                // GetCaptions is async void, so CacheMetadata returns before the captions arrive
                // and does not see its exceptions.
                GetCaptions();
            }
        }

        /// <summary>
        /// Requires that CacheMetadata has run, since root is null until then.
        /// </summary>
        public void Clean()
        {
            root.Changed -= root_Changed;
        }

        public void Track(NativeActivityContext context, params object[] args)
        {
            var record = new CustomTrackingRecord("Demag", System.Diagnostics.TraceLevel.Info);
            // Example: "Channel: A; Caption: X; I: 5.0; Error: Default".
            string stringValue = string.Format(CultureInfo.InvariantCulture, "Channel: {0}; Caption: {1}; I: {2}; Error: {3}", Channel, Caption, IValue, Error);
            record.Data.Add("Demag execution: ", stringValue);
            context.Track(record);
        }

        #region Selections
        private void root_Changed(object sender, EventArgs e)
        {
            FillSelectionData();
        }

        /// <summary>
        /// Rebuilds the list in A to D order, adding each letter whose setting differs from "OFF"
        /// under an exact, case-sensitive comparison.
        /// </summary>
        private void FillSelectionData()
        {
            ChannelsSource.Clear();

            if (root.WindingSystemChannelA != "OFF")
            {
                ChannelsSource.Add("A");
            }

            if (root.WindingSystemChannelB != "OFF")
            {
                ChannelsSource.Add("B");
            }

            if (root.WindingSystemChannelC != "OFF")
            {
                ChannelsSource.Add("C");
            }

            if (root.WindingSystemChannelD != "OFF")
            {
                ChannelsSource.Add("D");
            }
        }

        /// <summary>
        /// Maps the first letter of Channel to its winding-system setting, and returns early for a
        /// missing profile controller, an unknown letter or an "OFF" setting.
        /// </summary>
        private async void GetCaptions()
        {
            if (root.ProfileController == null || string.IsNullOrEmpty(Channel))
            {
                return;
            }

            string wr = string.Empty;
            switch (Channel.First())
            {
                case 'A':
                    wr = root.WindingSystemChannelA;
                    break;
                case 'B':
                    wr = root.WindingSystemChannelB;
                    break;
                case 'C':
                    wr = root.WindingSystemChannelC;
                    break;
                case 'D':
                    wr = root.WindingSystemChannelD;
                    break;

                default:
                    return;
            }

            if (wr == "OFF")
            {
                return;
            }

            using (var context = new ToolboxDatabaseEntities())
            {
                // The winding-system number is the first character of the trimmed setting, for
                // example " 3x" gives 3; a non-digit there makes int.Parse throw.
                var wsno = int.Parse(wr.Trim().First().ToString(), CultureInfo.InvariantCulture);
                // Takes the first winding system of the current profile whose WS equals that
                // number; when none exists, CaptionSource is left unchanged.
                WindingSystem ws = await context.WindingSystems.Where(w => w.ProfileId == root.ProfileController.CurrentProfile.Id).FirstOrDefaultAsync(w => w.WS == wsno);

                if (ws != null)
                {
                    var muxmodel = new MuxSettingsGridViewModel(null, ws.TermNames);
                    // CaptionSource is cleared and refilled on the dispatcher; an empty WRConfigs
                    // lists every mux configuration, and otherwise only the stored ones are
                    // listed.
                    await ExtendedDispatcher.RunAsync(() =>
                    {
                        CaptionSource.Clear();
                        if (string.IsNullOrEmpty(ws.WRConfigs))
                        {
                            foreach (var combo in muxmodel.ConfigurationCollection)
                            {
                                CaptionSource.Add(muxmodel.GetDisplayString(combo.Configuration));
                            }
                        }
                        else
                        {
                            // Splitting "x;y;" yields "x", "y" and an empty entry, and each entry
                            // is passed to GetDisplayString.
                            var captions = ws.WRConfigs.Split(';');
                            foreach (var cap in captions)
                            {
                                CaptionSource.Add(muxmodel.GetDisplayString(cap));
                            }
                        }
                    });
                }
            }
        }
        #endregion
    }
}
