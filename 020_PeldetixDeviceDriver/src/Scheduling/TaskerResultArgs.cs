/*
 * Event arguments carrying the boolean returned by one run of the tasker's function.
 */
using System;

namespace Peldetix.Device.Driver.Scheduling
{
    public class TaskerResultArgs : EventArgs
    {
        public TaskerResultArgs(bool result)
        {
            this.Result = result;
        }

        public bool Result { get; private set; }
    }
}
