/*
 * Configures four measurement channels (A to D) in one workflow step and then runs a single child
 * activity. In the designer, each channel has a winding-system string and two tap-changer enums,
 * and all channels share temperature-correction and tap-changer view models that are edited
 * through dialogs. CacheMetadata checks the four winding-system strings and checks that Body is
 * set. At run time, Execute records the settings and then schedules innerActivity, whose action
 * pushes the values onto the four display contexts of the IAtosControlViewModel extension on the
 * dispatcher. Body is scheduled only after that child completes.
 */
using System;
using System.Activities;
using System.Activities.Presentation.PropertyEditing;
using System.Activities.Tracking;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Controls;
using log4net;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.ViewModel;
using Peldetix.Toolbox.Module.Profile.ViewModel.Extended;
using Peldetix.Toolbox.Module.Sequence.Common;
using Peldetix.Toolbox.Module.Sequence.Editors;
using Peldetix.Toolbox.Module.Sequence.Editors.Misc;

namespace Peldetix.Toolbox.Module.Sequence.Statements
{
    [ToolboxBitmap(typeof(GlobalSettings), "GlobalSettings.png")]
    public sealed class GlobalSettings : NativeActivity, ICustomTracking
    {
        /// <summary>
        /// Private child that carries the apply-settings closure built in Execute. Because it is
        /// scheduled as a child, its completion triggers CallbackOnComplete. It is registered as an
        /// implementation child in CacheMetadata, since private members are not picked up as public
        /// children.
        /// </summary>
        private readonly HelperActivity innerActivity;
        /// <summary>
        /// One rule instance is reused for all four channel strings in CacheMetadata.
        /// </summary>
        private readonly WsEditorValidationRule wsValidationRule;
        /// <summary>
        /// Backing fields for the four winding-system strings, so that each setter can raise
        /// Changed.
        /// </summary>
        private string wsa;
        private string wsb;
        private string wsc;
        private string wsd;

        public GlobalSettings()
        {
            DisplayName = "Settings";

            innerActivity = new HelperActivity();
            wsValidationRule = new WsEditorValidationRule();

            // Every channel starts as "OFF", which SetWs treats as clearing the selection. These
            // setters raise Changed, but no handler can be attached yet inside the constructor.
            WindingSystemChannelA = "OFF";
            WindingSystemChannelB = "OFF";
            WindingSystemChannelC = "OFF";
            WindingSystemChannelD = "OFF";

            // Manual maps to IsAutomaticTapChanger = false in SetRelaySwitchMode. The LoadMode
            // properties keep their enum default.
            TapChangerModeChannelA = TapChangerSwitchMode.Manual;
            TapChangerModeChannelB = TapChangerSwitchMode.Manual;
            TapChangerModeChannelC = TapChangerSwitchMode.Manual;
            TapChangerModeChannelD = TapChangerSwitchMode.Manual;

            // Fresh instances that are edited through dialogs and copied into atos.Base at run
            // time.
            TempCorrection = new WrTempCorrectionViewModel();
            TapChanger = new WrAutoTapSwitchViewModel();
        }

        /// <summary>
        /// Hidden from the property grid, the editor browser and designer serialization. Nothing in
        /// this class reads it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public IModuleController ProfileController { get; set; }

        /// <summary>
        /// Raised after any winding-system setter, even when the new value equals the old one. The
        /// tap-changer properties do not raise it.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Read by SetWs at run time. "OFF" in any case clears the selection; otherwise the first
        /// character must be a digit.
        /// </summary>
        [Category("Channel A")]
        [DisplayName("1. WS Channel A")]
        [Editor(typeof(WsSelectionEditor), typeof(PropertyValueEditor))]
        public string WindingSystemChannelA
        {
            get { return wsa; }
            set
            {
                wsa = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Only TapChangerSwitchMode.Auto turns on automatic tap changing for this channel; every
        /// other value turns it off.
        /// </summary>
        [Category("Channel A")]
        [DisplayName("2. Tap changer")]
        public TapChangerSwitchMode TapChangerModeChannelA { get; set; }

        /// <summary>
        /// NLTC writes 0 and OLTC writes 1 to the channel's OnOrOffloadTapChanger. Any other value
        /// leaves that field unchanged.
        /// </summary>
        [Category("Channel A")]
        [DisplayName("3. Tap Changer Type")]
        public TapChangerLtcMode LoadModeTapChangerChannelA { get; set; }

        /// <summary>
        /// Same rules as channel A, applied to SecondDisplayContext.
        /// </summary>
        [Category("Channel B")]
        [DisplayName("1. WS Channel B")]
        [Editor(typeof(WsSelectionEditor), typeof(PropertyValueEditor))]
        public string WindingSystemChannelB
        {
            get { return wsb; }
            set
            {
                wsb = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        [Category("Channel B")]
        [DisplayName("2. Tap changer")]
        public TapChangerSwitchMode TapChangerModeChannelB { get; set; }

        [Category("Channel B")]
        [DisplayName("3. Tap Changer Type")]
        public TapChangerLtcMode LoadModeTapChangerChannelB { get; set; }

        /// <summary>
        /// Same rules as channel A, applied to ThirdDisplayContext.
        /// </summary>
        [Category("Channel C")]
        [DisplayName("1. WS Channel C")]
        [Editor(typeof(WsSelectionEditor), typeof(PropertyValueEditor))]
        public string WindingSystemChannelC
        {
            get { return wsc; }
            set
            {
                wsc = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        [Category("Channel C")]
        [DisplayName("2. Tap changer")]
        public TapChangerSwitchMode TapChangerModeChannelC { get; set; }

        [Category("Channel C")]
        [DisplayName("3. Tap Changer Type")]
        public TapChangerLtcMode LoadModeTapChangerChannelC { get; set; }

        /// <summary>
        /// Same rules as channel A, applied to FourthDisplayContext.
        /// </summary>
        [Category("Channel D")]
        [DisplayName("1. WS Channel D")]
        [Editor(typeof(WsSelectionEditor), typeof(PropertyValueEditor))]
        public string WindingSystemChannelD
        {
            get { return wsd; }
            set
            {
                wsd = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        [Category("Channel D")]
        [DisplayName("2. Tap changer")]
        public TapChangerSwitchMode TapChangerModeChannelD { get; set; }

        [Category("Channel D")]
        [DisplayName("3. Tap Changer Type")]
        public TapChangerLtcMode LoadModeTapChangerChannelD { get; set; }

        [Browsable(false)]
        public TabControl Tab { get; private set; }

        /// <summary>
        /// Copied into atos.Base.TempCorrectionModel by Cloner.CopyTo. A false result stops the
        /// step with a SequenceException.
        /// </summary>
        [Category("Measurement Settings")]
        [DisplayName("Temp. Correction")]
        [Editor(typeof(TempCorrectionEditor), typeof(DialogPropertyValueEditor))]
        public IWrTempCorrectionViewModel TempCorrection { get; set; }

        /// <summary>
        /// Copied into atos.Base.AutoTapSwitchSettingsModel after the temperature correction, with
        /// the same failure handling.
        /// </summary>
        [Category("Measurement Settings")]
        [DisplayName("Tap Changer")]
        [Editor(typeof(TapChangerTypeEditor), typeof(DialogPropertyValueEditor))]
        public IWrAutoTapSwitchViewModel TapChanger { get; set; }

        /// <summary>
        /// Required child; a null Body is a validation error. As a public Activity property, it is
        /// registered as a child by base.CacheMetadata, and it is scheduled from
        /// CallbackOnComplete.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public Activity Body { get; set; }

        /// <summary>
        /// Only tracking, the extension lookup and scheduling run inside this try. The closure runs
        /// later, when innerActivity executes, so exceptions it throws are not caught here. Errors
        /// caught here go to StatementErrorHandler with ActionOnError.Stop.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected override void Execute(NativeActivityContext context)
        {
            try
            {
                // Tracking comes first, so the configured values are recorded even if applying
                // them fails.
                Track(context);
                var atos = context.GetExtension<IAtosControlViewModel>();
                innerActivity.ExecutionAction = new Action(() =>
                {
                    // The three setters and both copies run together on the dispatcher. Wait
                    // blocks the workflow thread until they finish, so the child cannot complete
                    // before the display contexts and models are updated.
                    ExtendedDispatcher.RunAsync(() =>
                    {
                        SetWsChannelValues(atos);
                        SetRelaySwitchMode(atos);
                        SetTapChangerMode(atos);
                        // Cloner.CopyTo returns false on failure, and each copy turns that into a
                        // SequenceException. When the temperature copy fails, the tap-changer copy
                        // is skipped.
                        if (!Cloner.CopyTo(TempCorrection, atos.Base.TempCorrectionModel))
                        {
                            throw new SequenceException("Failed to adjust measurment mode");
                        }

                        if (!Cloner.CopyTo(TapChanger, atos.Base.AutoTapSwitchSettingsModel))
                        {
                            throw new SequenceException("Failed to adjust measurment mode");
                        }
                    }).Wait();
                });

                // CallbackOnComplete runs when innerActivity finishes, which holds Body back until
                // the settings are applied.
                context.ScheduleActivity(innerActivity, CallbackOnComplete);
            }
            catch (Exception ex)
            {
                StatementErrorHandler.Handle(ex, ActionOnError.Stop, this, context.GetExtension<IWorkflowDataService>());
            }
        }

        private void CallbackOnComplete(NativeActivityContext context, ActivityInstance instance)
        {
            // Pauses the workflow thread for one second after the settings are applied, before the
            // body starts.
            System.Threading.Thread.Sleep(1000);
            // No completion callback is given, so this activity completes when Body does.
            context.ScheduleActivity(Body);
        }

        /// <summary>
        /// Validation runs in the designer and before execution. Each channel error is prefixed
        /// with its letter; for example, an invalid channel C string yields "Ch. C: " plus the
        /// rule's message. All four channels are checked, so several errors can be reported at
        /// once.
        /// </summary>
        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);

            metadata.AddImplementationChild(innerActivity);
            var validationResult = this.wsValidationRule.Validate(this.WindingSystemChannelA, CultureInfo.InvariantCulture);
            if (!validationResult.IsValid)
            {
                metadata.AddValidationError("Ch. A: " + validationResult.ErrorContent.ToString());
            }

            validationResult = this.wsValidationRule.Validate(this.WindingSystemChannelB, CultureInfo.InvariantCulture);
            if (!validationResult.IsValid)
            {
                metadata.AddValidationError("Ch. B: " + validationResult.ErrorContent.ToString());
            }

            validationResult = this.wsValidationRule.Validate(this.WindingSystemChannelC, CultureInfo.InvariantCulture);
            if (!validationResult.IsValid)
            {
                metadata.AddValidationError("Ch. C: " + validationResult.ErrorContent.ToString());
            }

            validationResult = this.wsValidationRule.Validate(this.WindingSystemChannelD, CultureInfo.InvariantCulture);
            if (!validationResult.IsValid)
            {
                metadata.AddValidationError("Ch. D: " + validationResult.ErrorContent.ToString());
            }

            if (this.Body == null)
            {
                metadata.AddValidationError("Child activity cannot be empty");
            }
        }

        /// <summary>
        /// A channel whose display context is null is skipped without error, so absent channels
        /// keep whatever selection they had.
        /// </summary>
        private void SetWsChannelValues(IAtosControlViewModel atos)
        {
            if (atos.Base.FirstDisplayContext != null)
            {
                SetWs(this.WindingSystemChannelA, atos.Base.FirstDisplayContext);
            }

            if (atos.Base.SecondDisplayContext != null)
            {
                SetWs(this.WindingSystemChannelB, atos.Base.SecondDisplayContext);
            }

            if (atos.Base.ThirdDisplayContext != null)
            {
                SetWs(this.WindingSystemChannelC, atos.Base.ThirdDisplayContext);
            }

            if (atos.Base.FourthDisplayContext != null)
            {
                SetWs(this.WindingSystemChannelD, atos.Base.FourthDisplayContext);
            }
        }

        /// <summary>
        /// Example: "off" or "OFF" goes to SetOff, while "2" followed by any text goes to
        /// SetWsSelection.
        /// </summary>
        private static void SetWs(string value, IWrResultPanelViewModel model)
        {
            if (value.Equals("off", StringComparison.InvariantCultureIgnoreCase))
            {
                SetOff(model);
            }
            else
            {
                SetWsSelection(value, model);
            }
        }

        private static void SetWsSelection(string value, IWrResultPanelViewModel model)
        {
            var culture = CultureInfo.InvariantCulture;
            // Only the first character is parsed, so "3" followed by any text selects 3. A
            // non-digit first character makes int.Parse throw FormatException.
            var val = int.Parse(value[0].ToString(culture), NumberStyles.Integer, culture);

            // Example: with three entries in WsSource, values 1 to 3 are accepted and 4 throws. A
            // value of 0 passes the check and gives the same selection as SetOff.
            if (model.WsSource.Count >= val)
            {
                model.WsSelection = val;
            }
            else
            {
                // The message names the channel by model.Channel.Key.
                throw new SequenceException(string.Format(CultureInfo.CurrentCulture, "Invalid Winding System selection for channel {0}", model.Channel.Key));
            }
        }

        /// <summary>
        /// With an empty WsSource, the selection is left as it was.
        /// </summary>
        private static void SetOff(IWrResultPanelViewModel model)
        {
            if (model.WsSource.Count > 0)
            {
                model.WsSelection = 0;
            }
        }

        /// <summary>
        /// Maps each channel's TapChangerSwitchMode to a bool on its display context. Null contexts
        /// are skipped, as in SetWsChannelValues.
        /// </summary>
        private void SetRelaySwitchMode(IAtosControlViewModel atos)
        {
            if (atos.Base.FirstDisplayContext != null)
            {
                switch (TapChangerModeChannelA)
                {
                    case TapChangerSwitchMode.Auto:
                        atos.Base.FirstDisplayContext.IsAutomaticTapChanger = true;
                        break;
                    default:
                        atos.Base.FirstDisplayContext.IsAutomaticTapChanger = false;
                        break;
                }
            }

            if (atos.Base.SecondDisplayContext != null)
            {
                switch (TapChangerModeChannelB)
                {
                    case TapChangerSwitchMode.Auto:
                        atos.Base.SecondDisplayContext.IsAutomaticTapChanger = true;
                        break;
                    default:
                        atos.Base.SecondDisplayContext.IsAutomaticTapChanger = false;
                        break;
                }
            }

            if (atos.Base.ThirdDisplayContext != null)
            {
                switch (TapChangerModeChannelC)
                {
                    case TapChangerSwitchMode.Auto:
                        atos.Base.ThirdDisplayContext.IsAutomaticTapChanger = true;
                        break;
                    default:
                        atos.Base.ThirdDisplayContext.IsAutomaticTapChanger = false;
                        break;
                }
            }

            if (atos.Base.FourthDisplayContext != null)
            {
                switch (TapChangerModeChannelD)
                {
                    case TapChangerSwitchMode.Auto:
                        atos.Base.FourthDisplayContext.IsAutomaticTapChanger = true;
                        break;
                    default:
                        atos.Base.FourthDisplayContext.IsAutomaticTapChanger = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Maps NLTC to 0 and OLTC to 1 on OnOrOffloadTapChanger; any other enum value matches no
        /// case and leaves the field unchanged. GoToTap treats 0 as the no-load case when deciding
        /// whether to wait.
        /// </summary>
        private void SetTapChangerMode(IAtosControlViewModel atos)
        {
            if (atos.Base.FirstDisplayContext != null)
            {
                switch (LoadModeTapChangerChannelA)
                {
                    case TapChangerLtcMode.NLTC:
                        atos.Base.FirstDisplayContext.OnOrOffloadTapChanger = 0;
                        break;
                    case TapChangerLtcMode.OLTC:
                        atos.Base.FirstDisplayContext.OnOrOffloadTapChanger = 1;
                        break;
                }
            }

            if (atos.Base.SecondDisplayContext != null)
            {
                switch (LoadModeTapChangerChannelB)
                {
                    case TapChangerLtcMode.NLTC:
                        atos.Base.SecondDisplayContext.OnOrOffloadTapChanger = 0;
                        break;
                    case TapChangerLtcMode.OLTC:
                        atos.Base.SecondDisplayContext.OnOrOffloadTapChanger = 1;
                        break;
                }
            }

            if (atos.Base.ThirdDisplayContext != null)
            {
                switch (LoadModeTapChangerChannelC)
                {
                    case TapChangerLtcMode.NLTC:
                        atos.Base.ThirdDisplayContext.OnOrOffloadTapChanger = 0;
                        break;
                    case TapChangerLtcMode.OLTC:
                        atos.Base.ThirdDisplayContext.OnOrOffloadTapChanger = 1;
                        break;
                }
            }

            if (atos.Base.FourthDisplayContext != null)
            {
                switch (LoadModeTapChangerChannelD)
                {
                    case TapChangerLtcMode.NLTC:
                        atos.Base.FourthDisplayContext.OnOrOffloadTapChanger = 0;
                        break;
                    case TapChangerLtcMode.OLTC:
                        atos.Base.FourthDisplayContext.OnOrOffloadTapChanger = 1;
                        break;
                }
            }
        }

        /// <summary>
        /// Builds a four-block text of the winding-system and tap-changer values and sends it as
        /// one CustomTrackingRecord. The StringBuilder itself is stored in Data, not a string, and
        /// args is unused. Example block: a line "Channel A:", then "WS: OFF", then "TC: Manual, "
        /// followed by the load mode.
        /// </summary>
        public void Track(NativeActivityContext context, params object[] args)
        {
            var sb = new StringBuilder();
            sb.AppendLine();
            sb.AppendLine("Channel A:");
            sb.AppendFormat(CultureInfo.InvariantCulture, "WS: {0}", WindingSystemChannelA);
            sb.AppendLine();
            sb.AppendFormat(CultureInfo.InvariantCulture, "TC: {0}, {1}", TapChangerModeChannelA, LoadModeTapChangerChannelA);
            sb.AppendLine();
            sb.AppendLine("Channel B:");
            sb.AppendFormat(CultureInfo.InvariantCulture, "WS: {0}", WindingSystemChannelB);
            sb.AppendLine();
            sb.AppendFormat(CultureInfo.InvariantCulture, "TC: {0}, {1}", TapChangerModeChannelB, LoadModeTapChangerChannelB);
            sb.AppendLine();
            sb.AppendLine("Channel C:");
            sb.AppendFormat(CultureInfo.InvariantCulture, "WS: {0}", WindingSystemChannelC);
            sb.AppendLine();
            sb.AppendFormat(CultureInfo.InvariantCulture, "TC: {0}, {1}", TapChangerModeChannelC, LoadModeTapChangerChannelC);
            sb.AppendLine();
            sb.AppendLine("Channel D:");
            sb.AppendFormat(CultureInfo.InvariantCulture, "WS: {0}", WindingSystemChannelD);
            sb.AppendLine();
            sb.AppendFormat(CultureInfo.InvariantCulture, "TC: {0}, {1}", TapChangerModeChannelD, LoadModeTapChangerChannelD);
            var record = new CustomTrackingRecord("Measurement settings", TraceLevel.Info);
            record.Data.Add("Measurement settings:", sb);
            context.Track(record);
        }
    }
}
