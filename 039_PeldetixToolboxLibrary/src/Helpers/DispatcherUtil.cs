/*
 * Lets the current thread's WPF dispatcher run its queued work synchronously: DoEvents pushes a
 * nested frame and queues ExitFrame at Background priority, so the frame ends once the
 * higher-priority work has run.
 */
namespace Peldetix.Toolbox.Library.Helpers
{
    using System;
    using System.Security.Permissions;
    using System.Windows.Threading;

    public static class DispatcherUtil
    {
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            // Background is below input and render priority, so those pending operations are
            // processed before ExitFrame stops the frame.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                new DispatcherOperationCallback(ExitFrame), frame);
            Dispatcher.PushFrame(frame);
        }

        private static object ExitFrame(object frame)
        {
            ((DispatcherFrame)frame).Continue = false;
            return null;
        }
    }
}
