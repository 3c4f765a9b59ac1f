/*
 * Event arguments that carry one value of any type, set in the constructor and read-only
 * afterwards.
 */
using System;

namespace Peldetix.Device.Driver.InformationHandling {
    public class EventArgsGeneric<T> : EventArgs
    {
        #region Constructors
        public EventArgsGeneric(T value)
        {
            this.Value = value;
        }
        #endregion

        #region Properties
        public T Value { get; private set; }
        #endregion
    }
}
