/*
 * Gives each instance its own database context, while the current device is static state shared by
 * every instance. The device id is requested over the default messenger, and the reply handler
 * resolves it through this instance's context. A registered notification and Reload both force
 * that lookup again. Dispose unregisters from the messenger before releasing the context.
 */
using System;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Common;

namespace Peldetix.Toolbox.Module.Sequence.Common
{
    /// <summary>
    ///     This DataProvider provides an individual database context to each instance and thus
    ///     avoids lifetime and multi-thread issues related to a shared database context.
    /// </summary>
    internal class DataProvider : IDataProvider, IDisposable
    {
        #region Members

        private Peldetix.Toolbox.Database.Entities.Profile profile;

        #endregion

        #region Constructors

        public DataProvider()
        {
            DbContext = new ToolboxDatabaseEntities(true);
            LoadAtos();
            Messenger.Default.Register<NotificationMessage>(this, m =>
            {
                if (m.Notification == "{3BFA09C2-C8D7-40A8-8259-BCEC3F93030B}")
                {
                    LoadAtos(true);
                }
            });
        }

        #endregion

        /// <summary>
        /// Static, so one lookup serves all instances; it keeps its previous value when the id
        /// reply carries no value.
        /// </summary>
        public static AtosDevice CurrentAtosDevice { get; private set; }

        /// <summary>
        /// Set by any id reply, even an empty one; once it is set, later constructors skip the
        /// request.
        /// </summary>
        public static bool IsAtosLoaded { get; private set; }

        #region Properties

        public Peldetix.Toolbox.Database.Entities.Profile CurrentProfile
        {
            get => profile;
            // A null value is ignored and the current profile is kept. Otherwise the entity is
            // fetched again by Id from this instance's context, and a missing Id throws
            // ToolboxException.
            set
            {
                if (value != null)
                {
                    profile = DbContext.Profiles.Find(value.Id);
                    if (profile == null)
                    {
                        throw new ToolboxException("Profile with the id " + value.Id +
                                               " does not exsists in the database");
                    }
                }
            }
        }

        public ToolboxDatabaseEntities DbContext { get; private set; }

        public bool IsDisposed { get; private set; }

        #endregion

        #region Private Methods

        public void Dispose()
        {
            try
            {
                Messenger.Default.Unregister(this);
                if (DbContext != null)
                {
                    this.DbContext.Dispose();
                    DbContext = null;
                }
            }
            finally
            {
                // Set in finally, so the flag is true even if releasing the context throws.
                IsDisposed = true;
            }

            GC.SuppressFinalize(this);
        }

        public void Reload()
        {
            LoadAtos(true);
        }

        private void LoadAtos(bool reload = false)
        {
            if (IsAtosLoaded && !reload)
            {
                return;
            }

            // If no recipient replies, IsAtosLoaded stays false and the next constructor asks
            // again.
            var atosIdMessage = new NotificationMessageAction<int?>("{9DBE9D91-EE2C-4454-8AFB-16A89158920F}",
                result =>
                {
                    if (result.HasValue)
                    {
                        CurrentAtosDevice = DbContext.AtosDeviceSet.Find(result.Value);
                    }

                    IsAtosLoaded = true;
                });
            Messenger.Default.Send(atosIdMessage);
        }

        #endregion
    }
}
