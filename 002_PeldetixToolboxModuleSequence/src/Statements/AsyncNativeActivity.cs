using System;
using System.Activities;
using Peldetix.Toolbox.Module.Sequence.Common;

namespace Peldetix.Toolbox.Module.Sequence.Statements
{
    /// <summary>
    /// Basis der asynchronen Anweisungen: Execute ruft BeginExecute auf. Ist das Ergebnis schon
    /// synchron fertig, folgt sofort EndExecute; sonst wartet die Anweisung an einem Bookmark, das
    /// der Callback über den BookmarkResumptionHelper fortsetzt (der Workflow bleibt so lange
    /// nicht persistierbar). BeginExecute muss state als AsyncState des Ergebnisses weitergeben.
    /// </summary>
    public abstract class AsyncNativeActivity : NativeActivity
    {
        private Variable<NoPersistHandle> noPersistHandle;

        protected override bool CanInduceIdle
        {
            get { return true; }
        }

        protected abstract IAsyncResult BeginExecute(NativeActivityContext context, AsyncCallback callback, object state);

        protected abstract void EndExecute(NativeActivityContext context, IAsyncResult result);

        protected override void Execute(NativeActivityContext context)
        {
            var handle = noPersistHandle.Get(context);
            handle.Enter(context);

            var bookmark = context.CreateBookmark(BookmarkResumed);
            var helper = context.GetExtension<BookmarkResumptionHelper>();
            Action<IAsyncResult> resume = r => helper.ResumeBookmark(bookmark, r);

            var result = BeginExecute(context, AsyncCompleted, resume);

            if (result.CompletedSynchronously)
            {
                handle.Exit(context);
                context.RemoveBookmark(bookmark);
                EndExecute(context, result);
            }
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);

            noPersistHandle = new Variable<NoPersistHandle>();
            metadata.AddImplementationVariable(noPersistHandle);
            metadata.RequireExtension<BookmarkResumptionHelper>();
            metadata.AddDefaultExtensionProvider(() => new BookmarkResumptionHelper());
        }

        private static void AsyncCompleted(IAsyncResult result)
        {
            if (!result.CompletedSynchronously)
            {
                ((Action<IAsyncResult>)result.AsyncState)(result);
            }
        }

        private void BookmarkResumed(NativeActivityContext context, Bookmark bookmark, object value)
        {
            noPersistHandle.Get(context).Exit(context);
            EndExecute(context, (IAsyncResult)value);
        }
    }
}
