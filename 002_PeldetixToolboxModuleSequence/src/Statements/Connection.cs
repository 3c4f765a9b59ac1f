/*
 * Connects or disconnects the instrument through ConnectionManager as one workflow step, with the
 * blocking work placed in a helper child activity. Execute reads the module controller and the
 * workflow data service from the context extensions. It then gives the child a closure that waits
 * the pre-delay, runs the chosen Action with Timeout and waits the post-delay, and schedules the
 * child. CacheMetadata registers the child so it can be scheduled, and reports a validation error
 * when Timeout falls outside 0..1000.
 */
namespace Peldetix.Toolbox.Module.Sequence.Statements
{
    using System;
    using System.Activities;
    using System.ComponentModel;
    using System.Drawing;
    using Peldetix.Toolbox.Module.Profile.Common;
    using Peldetix.Toolbox.Module.Sequence.Editors;
    using Peldetix.Toolbox.Module.Sequence.Common;
    using System.Threading;

    [ToolboxBitmap(typeof(Connection), "Connection.png")]
    public sealed class Connection : NativeActivity
    {
        /// <summary>
        /// Created once per instance; Execute replaces its ExecutionAction on every run, so the
        /// closure from the latest run is the one the child holds.
        /// </summary>
        private readonly HelperActivity child;

        public Connection()
        {
            Action = ConnectionAction.Connect;
            Timeout = 60;
            child = new HelperActivity();
        }

        [Category("Connection parameter")]
        public ConnectionAction Action { get; set; }

        [Category("Connection parameter")]
        public int Timeout { get; set; }

        protected override void CacheMetadata(NativeActivityMetadata metadata)
        {
            base.CacheMetadata(metadata);
            metadata.AddImplementationChild(child);
            // Bounds are inclusive: 0 and 1000 pass, and 1001 is reported.
            if (Timeout < 0 || Timeout > 1000)
            {
                metadata.AddValidationError("Timeout min value 0, max value 1000 sec.");
            }
        }

        protected override void Execute(NativeActivityContext context)
        {
            var controller = context.GetExtension<IModuleController>();
            var dataService = context.GetExtension<IWorkflowDataService>();
            child.ExecutionAction = () =>
            {
                Thread.Sleep(dataService.PreDelayDuration);

                switch (Action)
                {
                    case ConnectionAction.Connect:
                        ConnectionManager.Connect(controller, Timeout);
                        break;
                    case ConnectionAction.Disconnect:
                        ConnectionManager.Disconnect(controller, Timeout);
                        break;
                }

                // The post-delay is at least 500 ms: a setting of 200 becomes 500, and 800 stays
                // 800.
                if (dataService.PostDelayDuration < 500)
                {
                    // Streightline connection with instrument are sensible for consecutive connections...
                    Thread.Sleep(500);
                }
                else
                {
                    Thread.Sleep(dataService.PostDelayDuration);
                }
            };

            context.ScheduleActivity(child);
        }
    }
}
