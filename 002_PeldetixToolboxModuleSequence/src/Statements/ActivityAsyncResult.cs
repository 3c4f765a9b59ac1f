using System;
using System.Threading;

namespace Peldetix.Toolbox.Module.Sequence.Statements
{
    /// <summary>
    /// Ein bereits abgeschlossenes Ergebnis für BeginExecute, wenn nichts asynchron zu tun bleibt.
    /// </summary>
    public class ActivityAsyncResult : IAsyncResult
    {
        public object AsyncState { get; set; }

        public WaitHandle AsyncWaitHandle
        {
            get { return new ManualResetEvent(true); }
        }

        public bool CompletedSynchronously { get; set; }

        public bool IsCompleted
        {
            get { return true; }
        }
    }
}
