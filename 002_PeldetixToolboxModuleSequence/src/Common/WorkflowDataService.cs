/*
 * Holds the run-time state of a sequence: a cancellation flag with its event, an abort event that
 * carries a reason, four channel switch states derived from a GlobalSettings activity, and delay
 * and error-action values kept in application Settings. Each Settings-backed setter writes the
 * value, saves and raises PropertyChanged. The delay getters first replace any stored value below
 * 100 with 1000 and save it, so a read can change persisted settings. The static lists give
 * editors their selectable strings.
 */
namespace Peldetix.Toolbox.Module.Sequence.Common
{
    using Peldetix.Toolbox.Module.Sequence.Editors;
    using Peldetix.Toolbox.Module.Sequence.Editors.Misc;
    using Peldetix.Toolbox.Module.Sequence.Properties;
    using Peldetix.Toolbox.Module.Sequence.Resources;
    using Peldetix.Toolbox.Module.Sequence.Statements;
    using System;
    using System.Collections.Generic;

    internal class WorkflowDataService : GalaSoft.MvvmLight.ViewModelBase, IWorkflowDataService
    {
        public const string OFF = "OFF";

        public WorkflowDataService()
        {
            // Every channel starts Off until SetChannelStates copies states from a GlobalSettings
            // activity.
            this.StateChannelA = Switch.Off;
            this.StateChannelB = Switch.Off;
            this.StateChannelC = Switch.Off;
            this.StateChannelD = Switch.Off;
        }

        public event EventHandler<SequenceAbortExecutionEventArgs> AbortRequested;

        public event EventHandler WorkflowCancelationRequested;

        public static IEnumerable<string> OnErrorActionCollection
        {
            get
            {
                yield return StaticUi.IGNORE;
                yield return StaticUi.STOP;
                yield return StaticUi.ASK;
            }
        }

        /// <summary>
        /// Same order as ActionOnError, so an item's index equals its enum value: DEFAULT 0, IGNORE
        /// 1, STOP 2, ASK 3; the shorter list above lacks DEFAULT, so its indexes are one lower.
        /// </summary>
        public static IEnumerable<string> OnErrorActionCollectionFull
        {
            get
            {
                yield return StaticUi.DEFAULT;
                yield return StaticUi.IGNORE;
                yield return StaticUi.STOP;
                yield return StaticUi.ASK;
            }
        }

        public static IEnumerable<string> TurnRatioWsSelectionSource
        {
            get
            {
                // Yields nine strings, from "1 : 2" up to "1 : 10".
                for (int i = 2; i <= 10; i++)
                {
                    yield return $"1 : {i}";
                }
            }
        }

        public int DefaultActionOnError
        {
            get { return Settings.Default.DefaultActionOnError; }
            // PropertyChanged is raised before Save here, while the delay setters save first.
            set { Settings.Default.DefaultActionOnError = value; RaisePropertyChanged("DefaultActionOnError"); Settings.Default.Save(); }
        }

        public bool IsCancelationRequested
        {
            get;
            private set;
        }

        public int PostDelayDuration
        {
            get
            {
                // A stored 50 becomes 1000, is saved and returned; a stored 100 is kept as it is.
                CheckExecutionPostDelayValue(Settings.Default);
                return Settings.Default.ActivityExecutionPostDelay;
            }
            set
            {
                Settings.Default.ActivityExecutionPostDelay = value;
                Settings.Default.Save();
                RaisePropertyChanged("PostDelayDuration");
            }
        }

        public int PreDelayDuration
        {
            get
            {
                CheckExecutionPreDelayValue(Settings.Default);
                return Settings.Default.ActivityExecutionPreDelay;
            }
            set
            {
                Settings.Default.ActivityExecutionPreDelay = value;
                Settings.Default.Save();
                RaisePropertyChanged("PreDelayDuration");
            }
        }

        public GlobalSettings RootActivity { get; set; }

        public Switch StateChannelA { get; private set; }

        public Switch StateChannelB { get; private set; }

        public Switch StateChannelC { get; private set; }

        public Switch StateChannelD { get; private set; }

        public void Abort(string reason)
        {
            AbortRequested?.Invoke(this, new SequenceAbortExecutionEventArgs(reason));
        }

        public void InvokeCancellationRequest(object requester)
        {
            // The flag is set before the event fires, so handlers that read IsCancelationRequested
            // already see true.
            IsCancelationRequested = true;
            WorkflowCancelationRequested?.Invoke(requester, EventArgs.Empty);
        }

        public void ResetCancellationRequest(object requester)
        {
            // Only the flag is cleared, and no event is raised, so listeners see the reset only by
            // reading IsCancelationRequested.
            IsCancelationRequested = false;
        }

        public void SetChannelStates(GlobalSettings settingsActivity)
        {
            // The comparison with "OFF" is exact and case-sensitive: a match casts 1 to
            // Switch.Off, and anything else, including "off" or null, casts 0 to Switch.On.
            StateChannelA = (Switch)(settingsActivity.WindingSystemChannelA == OFF ? 1 : 0);
            StateChannelB = (Switch)(settingsActivity.WindingSystemChannelB == OFF ? 1 : 0);
            StateChannelC = (Switch)(settingsActivity.WindingSystemChannelC == OFF ? 1 : 0);
            StateChannelD = (Switch)(settingsActivity.WindingSystemChannelD == OFF ? 1 : 0);
        }

        private static void CheckExecutionPostDelayValue(Settings s)
        {
            // Values under 100 ms count as invalid and fall back to 1000.
            if (s.ActivityExecutionPostDelay < 100)
            {
                s.ActivityExecutionPostDelay = 1000;
                s.Save();
            }
        }

        private static void CheckExecutionPreDelayValue(Settings s)
        {
            if (s.ActivityExecutionPreDelay < 100)
            {
                s.ActivityExecutionPreDelay = 1000;
                s.Save();
            }
        }
    }
}
