/*
 * Workflow step that shows a message and waits for the user to answer it. Before anything runs, it
 * writes a custom tracking record holding Content. A thread-pool task then sends an
 * InformationDialogMessage through the default MVVM Light messenger, whose receiver reports the
 * chosen button through a callback. The task polls until that callback has set a result, and its
 * continuation invokes the runtime callback so that EndExecute follows. Design-time validation
 * rejects an empty or null Content.
 */
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Library.MVVM.Extended;
using System;
using System.Activities;
using System.Activities.Tracking;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Peldetix.Toolbox.Module.Sequence.Statements
{
    [ToolboxBitmap(typeof(Confirmation), "Confirmation.png")]
    public sealed class Confirmation : AsyncNativeActivity, ICustomTracking
    {
        public string Content { get; set; }

        protected override IAsyncResult BeginExecute(NativeActivityContext context, AsyncCallback callback, object state)
        {
            Track(context);

            // The task is created with the runtime's state object, so its AsyncState is the state
            // the runtime handed in, as the IAsyncResult pattern expects.
            var task = Task.Factory.StartNew((t) =>
            {
                MessageBoxResult result = MessageBoxResult.None;
                Messenger.Default.Send(new InformationDialogMessage(Content, (r) => result = r));

                // MessageBoxResult.None is the "no answer yet" value, so this thread-pool thread
                // stays occupied, sleeping about 1 ms per pass, until the dialog's callback
                // assigns a real button.
                while(result == MessageBoxResult.None) { Thread.Sleep(1); }
            }, state);
            // The runtime callback gets the finished task as its IAsyncResult, and that call
            // signals the runtime to complete the activity.
            task?.ContinueWith((t) => callback?.Invoke(t));

            return task;
        }

        protected override void EndExecute(NativeActivityContext context, IAsyncResult result)
        {
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);

            // A null or empty message is reported as a validation error in the designer, before
            // the workflow can run.
            if (string.IsNullOrEmpty(Content))
            {
                metadata.AddValidationError("Message content in cannot be emty");
            }
        }

        /// <summary>
        /// The record is named "Confirmation" at Info level and carries the message text, so
        /// tracking participants can tell which prompt was shown. The args parameter is not read.
        /// </summary>
        public void Track(NativeActivityContext context, params object[] args)
        {
            var record = new CustomTrackingRecord("Confirmation", System.Diagnostics.TraceLevel.Info);

            record.Data.Add("Message: ", Content);
            context.Track(record);
        }
    }
}
