/*
 * Workflow instance extension that resumes bookmarks on the instance it is attached to. The
 * runtime hands over the instance proxy through SetInstance, which must happen before
 * ResumeBookmark is called; ResumeBookmark then blocks until the resume call completes.
 */
using System.Activities;
using System.Activities.Hosting;
using System.Collections.Generic;

namespace Peldetix.Toolbox.Module.Sequence.Common
{
    internal class BookmarkResumptionHelper : IWorkflowInstanceExtension
    {
        private WorkflowInstanceProxy instance;

        public void ResumeBookmark(Bookmark bookmark, object value)
        {
            var result = instance.BeginResumeBookmark(bookmark, value, null, null);
            instance.EndResumeBookmark(result);
        }

        IEnumerable<object> IWorkflowInstanceExtension.GetAdditionalExtensions()
        {
            // Contributes no further extensions to the instance.
            yield break;
        }

        void IWorkflowInstanceExtension.SetInstance(WorkflowInstanceProxy instance)
        {
            this.instance = instance;
        }
    }
}
