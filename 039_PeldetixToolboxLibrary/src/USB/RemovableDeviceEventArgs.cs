using System;

namespace Peldetix.Toolbox.Library.USB
{
    /// <summary>
    /// Encapsulates the name and the created time of a removable drive
    /// </summary>
    public class RemovableDeviceEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RemovableDeviceEventArgs"/> class.
        /// </summary>
        /// <param name="driveName"> The drive name.</param>
        /// <param name="created">The date and time the removable drive was created.</param>
        public RemovableDeviceEventArgs(string driveName, DateTime created)
        {
            // The name is stored exactly as given, with no check for null or empty, so handlers
            // should be ready for either.
            DriveName = driveName;
            // Both values are set only here; the private setters keep them fixed for every handler
            // that receives the event.
            Created = created;
        }

        /// <summary>
        /// Gets the name of the removable drive
        /// </summary>
        /// <value>The name of the drive.</value>
        public string DriveName { get; private set; }

        /// <summary>
        /// Gets the time stamp when the removable drive was created.
        /// </summary>
        /// <value>The creation date-time.</value>
        public DateTime Created { get; private set; }
    }
}
