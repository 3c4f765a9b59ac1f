using System;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Threading;

namespace Peldetix.Toolbox.Library.MVVM
{
    /// <summary>
    /// Runs actions on the UI thread through MvvmLight's DispatcherHelper. Initialize must be called
    /// once on the UI thread before the other members are used.
    /// </summary>
    public static class ExtendedDispatcher
    {
        public static void Initialize()
        {
            DispatcherHelper.Initialize();
        }

        /// <summary>
        /// Runs the action at once when called on the UI thread, else queues it there; the task ends
        /// when the action has run.
        /// </summary>
        public static Task CheckBeginInvokeOnUI(Action action)
        {
            var dispatcher = DispatcherHelper.UIDispatcher;
            if (action == null || dispatcher == null || dispatcher.CheckAccess())
            {
                DispatcherHelper.CheckBeginInvokeOnUI(action);
                return Task.CompletedTask;
            }

            return Queue(dispatcher, action);
        }

        /// <summary>
        /// Runs the action on the UI thread; the task ends when the action has run (at once when
        /// called on the UI thread). An exception of the action faults the task.
        /// </summary>
        public static Task RunAsync(Action action)
        {
            if (action == null)
            {
                return Task.CompletedTask;
            }

            var dispatcher = DispatcherHelper.UIDispatcher;
            if (dispatcher == null)
            {
                throw new InvalidOperationException("The ExtendedDispatcher is not initialized. Call ExtendedDispatcher.Initialize() on the UI thread.");
            }

            if (dispatcher.CheckAccess())
            {
                try
                {
                    action();
                    return Task.CompletedTask;
                }
                catch (Exception ex)
                {
                    var failed = new TaskCompletionSource<object>();
                    failed.SetException(ex);
                    return failed.Task;
                }
            }

            return Queue(dispatcher, action);
        }

        private static Task Queue(System.Windows.Threading.Dispatcher dispatcher, Action action)
        {
            var completion = new TaskCompletionSource<object>();
            dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    action();
                    completion.SetResult(null);
                }
                catch (Exception ex)
                {
                    completion.SetException(ex);
                }
            }));
            return completion.Task;
        }
    }

    /// <summary>
    /// A message for the views and controllers of one module instance: Id names the instance (e.g.
    /// the profile tab), Content carries the payload.
    /// </summary>
    public class InternalMessage<T> : GalaSoft.MvvmLight.Messaging.MessageBase
    {
        public InternalMessage(T content)
        {
            Content = content;
        }

        public InternalMessage(string id, T content)
        {
            Id = id;
            Content = content;
        }

        public InternalMessage(string id, object sender, T content)
            : base(sender)
        {
            Id = id;
            Content = content;
        }

        public string Id { get; private set; }

        public T Content { get; private set; }
    }

    /// <summary>
    /// Actions sent inside a module.
    /// </summary>
    public enum InternalAction
    {
        None,
        CleanUp
    }
}
