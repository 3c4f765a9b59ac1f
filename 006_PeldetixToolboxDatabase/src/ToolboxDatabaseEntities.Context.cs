namespace Peldetix.Toolbox.Database
{
    using System.Data.Common;
    using System.Data.Entity;
    using Queries;

    // Zweite Hälfte der partiellen Klasse: Konstruktoren und das Speichern mit langer Wartezeit.
    public partial class ToolboxDatabaseEntities
    {
        /// <summary>
        /// Uses the "ToolboxDatabaseEntities" entry of the application configuration. The name of the
        /// flag is the one the callers use; true gives a context whose navigation properties load on
        /// first read (lazy-loading proxies), as every caller passing true reads them after the query
        /// and DatabaseInitializer requires proxy creation; false gives plain entities, loaded
        /// eagerly with Include by the callers.
        /// </summary>
        public ToolboxDatabaseEntities(bool disableLazyLoading)
            : this("name=" + CONNECTION_STRING_NAME, disableLazyLoading)
        {
        }

        /// <summary>
        /// Takes a connection string or "name=..." of a configuration entry.
        /// </summary>
        public ToolboxDatabaseEntities(string connectionString, bool disableLazyLoading)
            : base(connectionString)
        {
            SetLoadingBehaviour(disableLazyLoading);
        }

        /// <summary>
        /// Builds the context on the connection of an open transaction; the caller enlists the
        /// context with Database.UseTransaction. With ownsConnection false the connection stays open
        /// after the context is disposed.
        /// </summary>
        public ToolboxDatabaseEntities(DbTransaction transaction, bool ownsConnection)
            : base(transaction.Connection, ownsConnection)
        {
            SetLoadingBehaviour(false);
        }

        /// <summary>
        /// Saves through LongTimeoutSaver: one save at a time, retried while the compact database file
        /// is locked.
        /// </summary>
        public int LongTimeoutSave()
        {
            return LongTimeoutSaver.Save(this);
        }

        private void SetLoadingBehaviour(bool lazyLoading)
        {
            Configuration.LazyLoadingEnabled = lazyLoading;
            Configuration.ProxyCreationEnabled = lazyLoading;
        }
    }
}
