/*
 * Contract for a Func<bool>-driven component with an int interval, start/stop and a result event;
 * Dispose is declared directly, not through IDisposable, so using cannot take an ITasker.
 */
using System;

namespace Peldetix.Device.Driver.Scheduling
{
    public interface ITasker
    {
        void Dispose();

        event EventHandler<TaskerResultArgs> OnResultReceived;

        void SetTaskerFunction(Func<bool> taskToRun, int triggerInterval);

        void Start();

        int StartDelay { get; set; }

        void Stop();

        bool StopOnFalse { get; set; }

        Func<bool> TaskerFunction { get; }

        int TriggerInterval { get; }

        Exception LastExecutionException { get; }

        bool AutoManagament { get; set; }

        bool CurrentResult { get; }
    }
}
