/*
 * Event data holding a success flag and a response of any type T, both fixed at construction.
 */
using System;

namespace Peldetix.Toolbox.Library.Driver.DriverEventHandling
{
    public class AfterExecuteEventArgs<T> : EventArgs
    {
        #region ATTRIBUTES

        private Boolean success;
        private T response;

        #endregion

        #region CONSTRUCTORS

        public AfterExecuteEventArgs(Boolean success, T response)
        {
            this.success = success;
            this.response = response;
        }
        #endregion

        #region PROPERTIES

        public bool Success { get { return success; } }

        /// <summary>
        /// Returns the response exactly as given, so it may be null or default(T).
        /// </summary>
        public T RESPONSE { get { return response; } }

        #endregion
    }
}
