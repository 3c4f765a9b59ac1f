/*
 * Two event-argument types carry a device command for new settings and an exception for
 * notifications.
 */
using System;
using Peldetix.Library.SerialDriver;


namespace Peldetix.Library.CTD
{
    #region Event args

    public class NewSettingsEventArgs : EventArgs
    {
        public Devices.CapoCommand parameter;
        public NewSettingsEventArgs(Devices.CapoCommand cmd)
        {
            this.parameter = cmd;
        }
    }

    public class NotificationEventArgs : EventArgs
    {
        public Exception ex;
        public NotificationEventArgs(Exception ex)
        {
            // The exception is stored as given, and a null value is not rejected.
            this.ex = ex;
        }
    }


    #endregion Event args
}
