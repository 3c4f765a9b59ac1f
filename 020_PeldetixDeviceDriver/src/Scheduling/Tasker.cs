/*
 * Runs a boolean function on a repeating System.Timers timer and reports each result through
 * OnResultReceived. SetTaskerFunction sets the function and interval while the timer is stopped,
 * Start arms the timer after an optional delay, and Stop disarms it. With AutoManagament on, the
 * driver's measurement-started event stops the timer and measurement-over restarts it.
 * startVersion is the shared counter that lets a later Start or Stop cancel an earlier delayed
 * Start.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.Resources;
using Timer = System.Timers.Timer;

namespace Peldetix.Device.Driver.Scheduling
{
    public class Tasker : IDisposable, ITasker
    {
        private readonly IDriverBase driver;

        private bool autoManagament;

        private Timer timer;

        /// <summary>
        /// Incremented by every Start and Stop; a delayed Start goes on only if no other call
        /// incremented it during the delay.
        /// </summary>
        private int startVersion;

        public Tasker(IDriverBase driver)
        {
            this.driver = driver;
            this.StopOnFalse = false;
            // Goes through the setter, so construction subscribes to the driver's measurement
            // events.
            this.AutoManagament = true;
            // AutoReset keeps Elapsed firing every interval until Stop.
            this.timer = new Timer { AutoReset = true };
        }

        public Tasker(IDriverBase driver, Func<bool> taskToRun, int triggerInterval) : this(driver)
        {
            SetTaskerFunction(taskToRun, triggerInterval);
        }

        public event EventHandler<TaskerResultArgs> OnResultReceived;

        public bool IsRunning => this.timer?.Enabled ?? false;

        public bool CurrentResult { get; private set; }

        public Func<bool> TaskerFunction { get; private set; }

        public int TriggerInterval { get; private set; }

        public int StartDelay { get; set; }

        public bool StopOnFalse { get; set; }

        public bool AutoManagament
        {
            get
            {
                return this.autoManagament;
            }
            set
            {
                this.autoManagament = value;
                this.SetAutoManagament();
            }
        }

        public Exception LastExecutionException { get; private set; }

        public void SetTaskerFunction(Func<bool> taskToRun, int triggerInterval)
        {
            if (IsRunning)
            {
                throw new TaskerException(DriverMessages.TASKER_IS_RUNNING_ERROR);
            }

            this.TaskerFunction = taskToRun;
            this.TriggerInterval = triggerInterval;
        }

        public async void Start()
        {
            // A zero or negative interval, including the default before SetTaskerFunction, makes
            // Start do nothing.
            if (this.TriggerInterval <= 0)
            {
                return;
            }

            var version = Interlocked.Increment(ref this.startVersion);
            timer.Interval = this.TriggerInterval;
            // Removing before adding keeps the handler attached only once, however often Start is
            // called.
            timer.Elapsed -= timer_Elapsed;
            timer.Elapsed += timer_Elapsed;

            if (this.StartDelay > 0)
            {
                await Task.Run(() =>
                                   {
                                       Thread.Sleep(this.StartDelay);
                                   });

                // Example: Start with StartDelay 500 takes version 1; a Stop 200 ms later raises
                // it to 2, so after the delay 1 != 2 and the timer is not started.
                if (version != Volatile.Read(ref this.startVersion))
                {
                    return;
                }
            }

            // Start is async void, so an exception from here could not reach the caller; a timer
            // disposed during the delay is ignored instead.
            try
            {
                timer.Start();
            }
            catch (ObjectDisposedException)
            {
                
            }
        }

        public void Stop()
        {
            // Cancels any Start still waiting out its StartDelay.
            Interlocked.Increment(ref this.startVersion);
            timer.Stop();
            timer.Elapsed -= timer_Elapsed;
        }
        
        public void Dispose()
        {
            // Unsubscribes whether or not the handlers were attached; removing a handler that was
            // never added has no effect.
            this.driver.OnMeasurementStarted -= driver_OnMeasurementStarted;
            this.driver.OnMeasurementOver -= driver_OnMeasurementOver;
            this.timer?.Dispose();
            GC.SuppressFinalize(this);
        }

        private async void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // The function runs on the thread pool; the timer keeps firing while this awaits,
                // so a slow function can overlap with the next run.
                this.CurrentResult = await Task.Run(TaskerFunction);
                // With StopOnFalse, a false result stops the timer before listeners are told, and
                // they still receive that false.
                if (!CurrentResult && this.StopOnFalse)
                {
                    Stop();
                }
                this.OnResultReceived?.Invoke(this, new TaskerResultArgs(this.CurrentResult));
            }
            catch (Exception exception)
            {
                // The exception is stored, not rethrown, and no result event is raised for this
                // run.
                this.LastExecutionException = exception;

                // hard fix, when the communication is lost, and we need to restart everything - 
                // so the device gets unplugged and apps are stuck and we need to restart,
                // not stopping the timer will still invoke it after the apps are plugged back in and that will
                // cause a smashing display error
                if (this.StopOnFalse)
                {
                    Stop();
                }
            }
        }

        /// <summary>
        /// Called by the AutoManagament setter to attach or detach the driver handlers.
        /// </summary>
        private void SetAutoManagament()
        {
            if (this.AutoManagament)
            {
                this.driver.OnMeasurementStarted += driver_OnMeasurementStarted;
                this.driver.OnMeasurementOver += driver_OnMeasurementOver;
            }
            else
            {
                this.driver.OnMeasurementStarted -= driver_OnMeasurementStarted;
                this.driver.OnMeasurementOver -= driver_OnMeasurementOver;
            }
        }

        private void driver_OnMeasurementStarted(object sender, EventArgs e)
        {
            Stop();
        }

        private void driver_OnMeasurementOver(object sender, EventArgs e)
        {
            Start();
        }

       
    }
}
