/*
 * Runs delegates as tasks and routes their failures to the UI. Every helper attaches a fault-only
 * continuation that sends each inner exception as an ExtendedErrorDialogMessage through the MVVM
 * Light messenger. Initialize must run once on the STA thread to capture its scheduler and thread
 * id; until then the RunFromUiTaskScheduler overloads throw ToolboxException, and afterwards they
 * queue work to that scheduler. RunSimpleTask overloads start on the current scheduler, and
 * RunSynchronouslyAsync overloads take an explicit one. The returned task is the original one, so
 * callers still see it as faulted.
 */
namespace Peldetix.Toolbox.Library.Helpers
{
    #region Type Definitions

    using GalaSoft.MvvmLight.Messaging;
    using Common;
    using MVVM.Extended;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    #endregion

    public static class TaskHelper
    {
        #region Properties

        public static bool IsInitialized
        {
            get { return UiTaskScheduler != null; }
        }

        /// <summary>
        /// Stays 0 until Initialize runs, and the thread checks below compare against whatever
        /// value it holds.
        /// </summary>
        public static int MainThreadId { get; private set; }

        public static TaskScheduler UiTaskScheduler { get; private set; }

        #endregion

        #region Methods

        public static void Initialize()
        {
            if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
            {
                // Throws InvalidOperationException if the STA thread has no SynchronizationContext
                // at this point.
                UiTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
                MainThreadId = Thread.CurrentThread.ManagedThreadId;
            }
            else
            {
                throw new ToolboxException("Initialization of the TaskHelper can only be done from STA thread");
            }
        }

        public static bool IsMainThread(this Thread thread)
        {
            return thread.ManagedThreadId == MainThreadId;
        }

        public static bool IsNotMainThread(this Thread thread)
        {
            return !(thread.ManagedThreadId == MainThreadId);
        }

        public static void OnFaultedTaskContinueAction(Task task, Type type, string parentMethodName)
        {
            // Handle with a predicate that always returns true marks every inner exception as
            // handled, so the continuation itself ends normally. One message is sent per inner
            // exception, so an AggregateException holding two sends two. The continuation runs on
            // TaskScheduler.Current as it stands at this call.
            task.ContinueWith(
                t => t.Exception.Handle(ex =>
                {
                    Messenger.Default.Send(new ExtendedErrorDialogMessage(type, parentMethodName, ex));
                    return true;
                }), 
                TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Queues the action to the captured UI scheduler, so it runs when that thread processes
        /// its queue, not inline in this call.
        /// </summary>
        public static Task RunFromUiTaskSchedulerAsync(Action action, Type type, string parentMethodName)
        {
            CheckIsInitializedOrThrow();
            return RunSynchronouslyAsync(action, type, UiTaskScheduler, parentMethodName);
        }

        public static Task<T> RunFromUiTaskSchedulerAsync<T>(Func<T> action, Type type, string parentMethodName)
        {
            CheckIsInitializedOrThrow();
            return RunSynchronouslyAsync(action, type, UiTaskScheduler, parentMethodName);
        }

        public static Task<T> RunFromUiTaskSchedulerAsync<T, T1>(Func<T1, T> action, T1 arg, Type type, string parentMethodName)
        {
            CheckIsInitializedOrThrow();
            return RunSynchronouslyAsync(action, arg, type, UiTaskScheduler, parentMethodName);
        }

        public static Task<T> RunFromUiTaskSchedulerAsync<T, T1, T2>(Func<T1, T2, T> action, T1 arg1, T2 arg2, Type type, string parentMethodName)
        {
            CheckIsInitializedOrThrow();
            return RunSynchronouslyAsync(action, arg1, arg2, type, UiTaskScheduler, parentMethodName);
        }

        public static Task<T> RunFromUiTaskSchedulerAsync<T, T1, T2, T3>(Func<T1, T2, T3, T> action, T1 arg1, T2 arg2, T3 arg3, Type type, string parentMethodName)
        {
            // Performs the same check as CheckIsInitializedOrThrow, written inline with the same
            // message.
            if (IsInitialized == false)
            {
                throw new ToolboxException("TaskHelper must be initialized first");
            }

            return RunSynchronouslyAsync(action, arg1, arg2, arg3, type, UiTaskScheduler, parentMethodName);
        }

        public static Task RunSimpleTaskAsync(Action action, Type type, string parentMethodName)
        {
            // StartNew without a scheduler uses TaskScheduler.Current. Called from a task already
            // on the UI scheduler, this work also runs on the UI thread rather than the thread
            // pool.
            var task = Task.Factory.StartNew(action);
            OnFaultedTaskContinueAction(task, type, parentMethodName);
            return task;
        }

        public static Task<T> RunSimpleTaskAsync<T>(Func<T> action, Type type, string parentMethodName)
        {
            var task = Task.Factory.StartNew(action);
            OnFaultedTaskContinueAction(task, type, parentMethodName);
            return task;
        }

        public static Task RunSimpleTaskAsync<inT>(Action<inT> action, inT arg, Type type, string parentMethodName)
        {
            var task = Task.Factory.StartNew(() =>
            {
                // A null action makes this task complete without doing anything. In the other
                // overloads a null delegate either makes StartNew throw at once or faults the task
                // with NullReferenceException, which then reaches the messenger.
                if (action != null)
                {
                    action(arg);
                }
            });
            OnFaultedTaskContinueAction(task, type, parentMethodName);
            return task;
        }

        public static Task<T> RunSimpleTaskAsync<T, T1>(Func<T1, T> action, T1 arg, Type type, string parentMethodName)
        {
            var task = Task.Factory.StartNew(() => action(arg));
            OnFaultedTaskContinueAction(task, type, parentMethodName);
            return task;
        }

        public static Task<T> RunSimpleTaskAsync<T, T1, T2>(Func<T1, T2, T> action, T1 arg1, T2 arg2, Type type, string parentMethodName)
        {
            var task = Task.Factory.StartNew(() => action(arg1, arg2));
            OnFaultedTaskContinueAction(task, type, parentMethodName);
            return task;
        }

        public static Task<T> RunSimpleTaskAsync<T, T1, T2, T3>(Func<T1, T2, T3, T> action, T1 arg1, T2 arg2, T3 arg3, Type type, string parentMethodName)
        {
            var task = Task.Factory.StartNew(() => action(arg1, arg2, arg3));
            OnFaultedTaskContinueAction(task, type, parentMethodName);
            return task;
        }

        public static Task RunSynchronouslyAsync(Action action, Type type, TaskScheduler sheduler, string parentMethodName)
        {
            return RunSynchronouslyAsync(action, type, sheduler, parentMethodName, null);
        }

        public static Task RunSynchronouslyAsync(Action action, Type type, TaskScheduler sheduler, string parentMethodName, object cancellationToken)
        {
            // The token arrives boxed as object: null means no cancellation, and any value that is
            // not a CancellationToken makes the cast throw InvalidCastException. If the token is
            // canceled before the task starts, the task ends canceled rather than faulted, so no
            // error message is sent.
            CancellationToken ct = CancellationToken.None;
            if (cancellationToken != null)
            {
                ct = (CancellationToken)cancellationToken;
            }

            var task = Task.Factory.StartNew(action, ct, TaskCreationOptions.None, sheduler);
            OnFaultedTaskContinueAction(task, type, parentMethodName);
            return task;
        }

        public static Task<T> RunSynchronouslyAsync<T>(Func<T> action, Type type, TaskScheduler sheduler, string parentMethodName)
        {
            var task = Task.Factory.StartNew(action, CancellationToken.None, TaskCreationOptions.None, sheduler);
            OnFaultedTaskContinueAction(task, type, parentMethodName);
            return task;
        }

        public static Task<T> RunSynchronouslyAsync<T, T1>(Func<T1, T> action, T1 arg, Type type, TaskScheduler sheduler, string parentMethodName)
        {
            var task = Task.Factory.StartNew(() => action(arg), CancellationToken.None, TaskCreationOptions.None, sheduler);
            OnFaultedTaskContinueAction(task, type, parentMethodName);
            return task;
        }

        public static Task<T> RunSynchronouslyAsync<T, T1, T2>(Func<T1, T2, T> action, T1 arg1, T2 arg2, Type type, TaskScheduler sheduler, string parentMethodName)
        {
            var task = Task.Factory.StartNew(() => action(arg1, arg2), CancellationToken.None, TaskCreationOptions.None, sheduler);
            OnFaultedTaskContinueAction(task, type, parentMethodName);
            return task;
        }

        public static Task<T> RunSynchronouslyAsync<T, T1, T2, T3>(Func<T1, T2, T3, T> action, T1 arg1, T2 arg2, T3 arg3, Type type, TaskScheduler sheduler, string parentMethodName)
        {
            var task = Task.Factory.StartNew(() => action(arg1, arg2, arg3), CancellationToken.None, TaskCreationOptions.None, sheduler);
            OnFaultedTaskContinueAction(task, type, parentMethodName);
            return task;
        }

        public static void WaitIfNotMainThread(this Task arg)
        {
            // On the main thread this returns at once without waiting. On any other thread Wait
            // blocks and rethrows a fault as AggregateException.
            if(Thread.CurrentThread.IsNotMainThread())
            {
                arg.Wait();
            }
        }

        private static void CheckIsInitializedOrThrow()
        {
            if (IsInitialized == false)
            {
                throw new ToolboxException("TaskHelper must be initialized first");
            }
        }

        #endregion
    }
}
