using System;

namespace Peldetix.Toolbox.Module.Profile.Common
{
    /// <summary>
    /// Carries the edit state. It is fixed at construction and read-only afterwards.
    /// </summary>
    public class EditModeEventArgs : EventArgs
    {
        public EditModeEventArgs(bool isInEditMode)
        {
            IsInEditMode = isInEditMode;
        }

        /// <summary>
        /// Sets or gets the edit state.
        /// </summary>
        public bool IsInEditMode { get; private set; }
    }
}
