/*
 * Declares the contracts the sequence module shares: preparing and resetting an automated
 * activity, cleaning, a disposable data provider that exposes the database context and current
 * profile, and the workflow data service that carries abort and cancellation signals, delay
 * durations, channel states and the default error action. SequenceNotifications holds three
 * GUID-formatted string constants used as notification keys.
 */
namespace Peldetix.Toolbox.Module.Sequence.Common
{
    public interface IAutomatedActivity
    {
        void PrepareRun();
        void Reset();
    }

    internal interface ICleanable
    {
        void Clean();
    }

    internal interface IDataProvider : System.IDisposable
    {
        void Reload();

        Database.ToolboxDatabaseEntities DbContext { get; }

        Database.Entities.Profile CurrentProfile { get; set; }

        bool IsDisposed { get; }
    }

    public interface IWorkflowDataService
    {
        void Abort(string reason);
        event System.EventHandler<SequenceAbortExecutionEventArgs> AbortRequested;
        /// <summary>
        /// WorkflowDataService sets this in InvokeCancellationRequest and clears it in
        /// ResetCancellationRequest, and only the set raises WorkflowCancelationRequested.
        /// </summary>
        bool IsCancelationRequested { get; }
        event System.EventHandler WorkflowCancelationRequested;
        void InvokeCancellationRequest(object requester);
        void ResetCancellationRequest(object requester);
        int PostDelayDuration { get; set; }
        int PreDelayDuration { get; set; }
        void SetChannelStates(Statements.GlobalSettings settingsActivity);
        Editors.Switch StateChannelA { get; }
        Editors.Switch StateChannelB { get; }
        Editors.Switch StateChannelC { get; }
        Editors.Switch StateChannelD { get; }
        Statements.GlobalSettings RootActivity { get; set; }

        /// <summary>
        /// Kept as an int; WorkflowDataService reads and writes it straight through application
        /// Settings.
        /// </summary>
        int DefaultActionOnError { get; set; }
    }

    internal static class SequenceNotifications
    {
        public const string GET_DATA_PROVIDER = "{EA159BF3-9A8C-4C08-84EF-36AFB7C6C2EF}";
        public const string GET_WORKFLOW_DATA_SERVICE = "{11267A5B-FE73-4C3C-A2ED-AD8757C7B8BA}";
        public const string DESIGNER_RELOADED = "{656FD50F-52F4-4441-B2A7-84E3995BF4C1}";
    }
}
