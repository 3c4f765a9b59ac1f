/*
 * Event data carrying a firmware version of type T, with T limited to primitive types when the
 * object is built.
 */
using System;

namespace Peldetix.Toolbox.Library.Driver.DriverEventHandling
{
    public class InvalidFirmwareEventArgs<T> : EventArgs
    {
        #region ATTRIBUTES

        private T firmwareVersion;

        #endregion

        #region CONSTRUCTORS

        public InvalidFirmwareEventArgs(T firmwareVersion)
        {
            // This is checked at run time rather than by a generic constraint. For example, int is
            // accepted, but string and decimal throw because neither is primitive.
            if (!typeof(T).IsPrimitive)
            {
                throw new ArgumentException("Only primitive types allowed.");
            }
            this.firmwareVersion = firmwareVersion;
        }
        #endregion

        #region PROPERTIES

        public T FirmwareVersion { get { return firmwareVersion; } }

        #endregion
    }    
}
