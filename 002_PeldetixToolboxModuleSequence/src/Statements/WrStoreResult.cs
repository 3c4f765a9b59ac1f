/*
 * Workflow activity that triggers the store command of the control view model. Execute builds a
 * closure with the pre-delay, the command call and the post-delay. It assigns that closure to a
 * helper activity and schedules the helper. The helper is registered as an implementation child in
 * CacheMetadata.
 */
using Peldetix.Toolbox.Module.Profile.ViewModel;
using Peldetix.Toolbox.Module.Sequence.Common;
using Peldetix.Toolbox.Module.Sequence.Editors;
using Peldetix.Toolbox.Module.Sequence.Resources;
using Peldetix.Toolbox.Module.Sequence.Statements.TypeConverters;

using System.Activities;
using System.ComponentModel;
using System.Drawing;
using Peldetix.Toolbox.Library.MVVM;

namespace Peldetix.Toolbox.Module.Sequence.Statements
{
    [ToolboxBitmap(typeof(WrStoreResult), "StoreResult.png")]
    public sealed class WrStoreResult : NativeActivity
    {
        /// <summary>
        /// Each activity instance has one helper, and Execute replaces its ExecutionAction on every
        /// call.
        /// </summary>
        private readonly HelperActivity innerActivity;
        
        public WrStoreResult()
        {
            DisplayName = "WR Store Result";
            this.innerActivity = new HelperActivity();
            Error = ActionOnError.Default;
        }

        [DisplayName("On error")]
        [TypeConverter(typeof(ActionOnErrorTypeConverter))]
        public ActionOnError Error { get; set; }

        protected override void Execute(NativeActivityContext context)
        {
            var atos = context.GetExtension<IAtosControlViewModel>();
            var dataService = context.GetExtension<IWorkflowDataService>();
            this.innerActivity.ExecutionAction = () =>
            {
                System.Threading.Thread.Sleep(dataService.PreDelayDuration);
                // When the command cannot execute, the error handler receives the Error action and
                // the command is not run.
                if (atos.Base.StoreCommand.CanExecute(null))
                {
                    // The command runs through ExtendedDispatcher and is waited on, so the
                    // post-delay starts after the store call returns.
                    ExtendedDispatcher.RunAsync(() =>
                    {
                        atos.Base.StoreCommand.Execute(null);
                    }).Wait();
                }
                else
                {
                    StatementErrorHandler.Handle("Failed to store WR measurement result", Error, this, dataService);
                }
                System.Threading.Thread.Sleep(dataService.PostDelayDuration);
            };
            context.ScheduleActivity(this.innerActivity);
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
            // The helper must be declared here as an implementation child before ScheduleActivity
            // in Execute can schedule it.
            metadata.AddImplementationChild(this.innerActivity);
        }
    }
}
