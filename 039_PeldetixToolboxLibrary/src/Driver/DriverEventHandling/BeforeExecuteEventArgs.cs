/*
 * Event data holding a single cancel flag. The flag is set only by the constructor and has no
 * setter, so handlers can read it but not change it.
 */
using System;

namespace Peldetix.Toolbox.Library.Driver.DriverEventHandling
{
    public class BeforeExecuteEventArgs : EventArgs
    {
        #region ATTRIBUTES

        private Boolean blnCancel;

        #endregion

        #region CONSTRUCTORS

        public BeforeExecuteEventArgs(Boolean blnCancel)
        {
            this.blnCancel = blnCancel;
        }
        #endregion

        #region PROPERTIES

        public Boolean BlnCancel { get { return blnCancel; } }

        #endregion
    }
}
