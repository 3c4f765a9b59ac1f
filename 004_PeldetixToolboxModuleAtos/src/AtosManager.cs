using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Device.Atos;
using Peldetix.Toolbox.Module.Atos.Properties;
using System;
using System.Linq;

namespace Peldetix.Toolbox.Module.Atos
{
    /// <summary>
    /// Serves as the single access point for the currently selected Atos device.
    /// </summary>
    internal class AtosManager : IAtosManager
    {
        #region Static Fields

        private static readonly object mLock = new object();

        /// <summary>
        /// The second null check under the lock stops two threads that both saw null from each
        /// creating an instance; volatile makes the published reference visible to threads that
        /// skip the lock.
        /// </summary>
        private static volatile AtosManager instance;

        #endregion Static Fields

        #region Constructors

        /// <summary>
        /// Prevents a default instance of the <see cref="AtosManager"/> class from being created.
        /// </summary>
        private AtosManager() { }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets the singleton instance (thread-safe) of AtosManager
        /// NOTE:   We use the Double-Checked locking pattern to reduce threading overhead. http://en.wikipedia.org/wiki/Double-checked_locking
        ///         Kind of taken out of MSDN. http://msdn.microsoft.com/en-us/library/ff650316.aspx
        /// </summary>
        internal static AtosManager Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (mLock)
                    {
                        if (instance == null)
                        {
                            instance = new AtosManager();
                        }
                    }
                }

                return instance;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// A null device is ignored, so the stored selection stays as it was rather than being
        /// cleared.
        /// </summary>
        public void SetCurrentDevice(AtosDevice atosDevice)
        {
            if (null != atosDevice)
            {
                // A fresh Settings object is saved so the selection outlives the process; callers
                // always read it back from settings, not from this class.
                new Settings() { AtosDeviceSelectionId = atosDevice.Id }.Save();
            }
        }

        public AtosDevice CurrentAtosDevice
        {
            get
            {
                // An Id of -1 means no device is selected and skips the database query.
                var settings = new Settings();
                if (settings.AtosDeviceSelectionId != -1)
                {
                    using (var ctx = new Database.ToolboxDatabaseEntities())
                    {
                        // Returns null when the stored Id no longer matches a row; the entity is
                        // detached once the context is disposed, so lazy navigation on it cannot
                        // load.
                        return ctx.AtosDeviceSet.SingleOrDefault(d => d.Id == settings.AtosDeviceSelectionId);
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        #endregion Public Methods
    }
}
