using System;

namespace Peldetix.Toolbox.Device.TRSpyMark2
{
    /// <summary>
    /// Thrown into a running firmware download when the user cancels it.
    /// </summary>
    public class ActionAbortedByUserException : Exception
    {
        public ActionAbortedByUserException()
            : base("Action aborted by user.")
        {
        }
    }
}
