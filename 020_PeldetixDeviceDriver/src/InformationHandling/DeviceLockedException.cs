using System;
using Peldetix.Device.Driver.Common;

namespace Peldetix.Device.Driver.InformationHandling
{
    /// <summary>
    /// The device is locked (for example by another unit or a missing licence) and refused the
    /// command; the message is the device's reply.
    /// </summary>
    [Serializable]
    public class DeviceLockedException : Exception
    {
        public DeviceLockedException(IDriverBase driver, string message)
            : base(message)
        {
            Driver = driver;
        }

        [NonSerialized]
        private IDriverBase driver;

        public IDriverBase Driver
        {
            get { return driver; }
            private set { driver = value; }
        }
    }
}
