/*
 * Stores the current turn ratio result as a workflow step. Execute sets a helper child's action
 * and schedules it. That action waits the pre delay, runs the device's StoreCommand on the
 * dispatcher and waits for it, then waits the post delay.
 */
using System.Activities;
using System.ComponentModel;
using System.Drawing;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.ViewModel;
using Peldetix.Toolbox.Module.Sequence.Common;
using Peldetix.Toolbox.Module.Sequence.Editors;
using Peldetix.Toolbox.Module.Sequence.Resources;
using Peldetix.Toolbox.Module.Sequence.Statements.TypeConverters;

namespace Peldetix.Toolbox.Module.Sequence.Statements
{
    [ToolboxBitmap(typeof(TrStoreResult), "StoreResult.png")]
    public sealed class TrStoreResult : NativeActivity
    {
        private readonly HelperActivity innerActivity;

        public TrStoreResult()
        {
            DisplayName = "TR Store Result";
            innerActivity = new HelperActivity();
            Error = ActionOnError.Default;
        }

        [DisplayName("On error")]
        [TypeConverter(typeof(ActionOnErrorTypeConverter))]
        public ActionOnError Error { get; set; }
        protected override void Execute(NativeActivityContext context)
        {
            var atos = context.GetExtension<IAtosControlViewModel>();
            var dataService = context.GetExtension<IWorkflowDataService>();
            
            // When storing is not allowed, the On error setting decides the outcome. The post
            // delay still runs unless that handling throws.
            innerActivity.ExecutionAction = () =>
            {
                System.Threading.Thread.Sleep(dataService.PreDelayDuration);

                if (atos.TurnRatioSlave.StoreCommand.CanExecute(null))
                {
                    ExtendedDispatcher.RunAsync(() => atos.TurnRatioSlave.StoreCommand.Execute(null)).Wait();
                }
                else
                {
                    StatementErrorHandler.Handle("Failed to store TR measurement result", Error, this, dataService);
                }

                System.Threading.Thread.Sleep(dataService.PostDelayDuration);
            };

            context.ScheduleActivity(innerActivity);
        }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);

            // Registering the child is what lets Execute schedule it.
            metadata.AddImplementationChild(innerActivity);
        }
    }
}
