/*
 * Entity Framework 6 DbContext for the toolbox database. The database can be SQL Server Compact or
 * full SQL Server, chosen by whether the configured connection string contains the compact file
 * name. Besides the DbSets and the model setup in OnModelCreating, it offers maintenance helpers:
 * comparing the tables the model maps with the tables the server reports, dropping every table,
 * and running SQL script files such as the initial creation script. GetLocalTables reads Entity
 * Framework's store-side metadata, GetRemoteTables asks information_schema, and
 * CheckRemoteTablesExitsts combines the two lists.
 */
namespace Peldetix.Toolbox.Database
{
    using Entities;
    using EntityConfigurations;
    using log4net;
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.Data.Common;
    using System.Data.Entity;
    using System.Data.Entity.Core.Metadata.Edm;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Infrastructure;
    using System.Data.SqlClient;
    using System.Data.SqlServerCe;
    using System.IO;
    using System.Linq;
    using Resources;

    // ReSharper disable once RedundantExtendsListEntry
    public partial class ToolboxDatabaseEntities : DbContext, IToolboxDatabaseEntities
    {
        /// <summary>
        /// Name of the connectionStrings entry in the application configuration that
        /// IsCompactDatabase and GetSqlConnection read.
        /// </summary>
        private const string CONNECTION_STRING_NAME = "ToolboxDatabaseEntities";
        /// <summary>
        /// The compact engine is chosen when this name appears in the connection string, ignoring
        /// case.
        /// </summary>
        private const string COMPACT_DATABASE_NAME = "ToolboxDatabase.sdf";

        private static readonly ILog log = LogManager.GetLogger(typeof(ToolboxDatabaseEntities));

        /// <summary>
        /// Both constructors forward false to the overloads that take a bool.
        /// </summary>
        public ToolboxDatabaseEntities()
            : this(false)
        {
        }

        public ToolboxDatabaseEntities(string connectionString)
            : this(connectionString, false)
        {
        }

        public DbSet<AtosChannelConfig> AtosChannelConfigSet { get; set; }

        public DbSet<AtosDevice> AtosDeviceSet { get; set; }

        public DbSet<AtosIOConfig> AtosIOConfigSet { get; set; }

        public DbSet<AtosMember> AtosMemberSet { get; set; }

        public DbSet<DBVersion> DBVersionSet { get; set; }

        public DbSet<Device> DeviceSet { get; set; }

        public DbSet<HRTSettings> HRTSettingsSet { get; set; }

        public DbSet<MaterialTempIndex> MaterialTempIndexes { get; set; }

        /// <summary>
        /// Exposes the ObjectContext underneath this DbContext; GetLocalTables reads its metadata
        /// workspace.
        /// </summary>
        public ObjectContext ObjectContext => ((IObjectContextAdapter)this).ObjectContext;

        public DbSet<ProfileGroup> ProfileGroupSet { get; set; }

        public DbSet<Profile> Profiles { get; set; }

        public DbSet<PSyncData> PSyncDataSet { get; set; }

        public DbSet<SetupTap> SetupTaps { get; set; }

        public DbSet<TbUser> TbUserSet { get; set; }

        public DbSet<TempSensorConfig> TempSensorConfigSet { get; set; }

        public DbSet<TrafoCheck> TrafoChecks { get; set; }

        public DbSet<TRHeader> TRHeaders { get; set; }

        public DbSet<TRResult> TRResults { get; set; }

        public DbSet<VectorGroup> VectorGroups { get; set; }

        public DbSet<VGRelaisConfig> VGRelaisConfigs { get; set; }

        public DbSet<WindingSystem> WindingSystems { get; set; }

        public DbSet<WRHeader> WRHeaders { get; set; }

        public DbSet<WRResult> WRResults { get; set; }

        public DbSet<WSPhase> WSPhases { get; set; }

        public DbSet<CTHeader> CTHeaders { get; set; }

        public DbSet<CTResult> CTResults { get; set; }

        public DbSet<CAPOHeader> CAPOHeaders { get; set; }

        public DbSet<CAPOResult> CAPOResults { get; set; }

        public static bool IsCompactDatabase
        {
            get
            {
                // If the entry is missing, the indexer returns null and this line throws a
                // NullReferenceException. For example, "Data
                // Source=|DataDirectory|\ToolboxDatabase.sdf" yields true and an empty string
                // yields false.
                string connectionString = ConfigurationManager.ConnectionStrings[CONNECTION_STRING_NAME].ConnectionString;
                return !String.IsNullOrEmpty(connectionString) && connectionString.ToLowerInvariant().Contains(COMPACT_DATABASE_NAME.ToLowerInvariant());
            }
        }

        /// <summary>
        /// Returns a new connection that has not been opened; the caller must open and dispose it.
        /// </summary>
        public static DbConnection GetSqlConnection()
        {
            string connectionString = ConfigurationManager.ConnectionStrings[CONNECTION_STRING_NAME].ConnectionString;
            if (IsCompactDatabase)
            {
                return new SqlCeConnection(connectionString);
            }

            return new SqlConnection(connectionString);
        }

        public bool CheckRemoteTablesExitsts()
        {
            var externalTables = GetRemoteTables().ToList();
            // SkipWhile drops only the leading names that contain MIGRATION and stops at the first
            // name that does not. For ["__MigrationHistory", "Device", "MigrationX"] the result is
            // ["Device", "MigrationX"].
            var localTables = GetLocalTables().ToList().SkipWhile(t => t.ToUpperInvariant().Contains("MIGRATION")).ToList();

            // Uses an exact, case-sensitive match. If the model maps no tables, the method returns
            // true.
            return localTables.All(e => externalTables.Contains(e));
        }

        /// <summary>
        /// Sends the whole file as one command. An empty file sends nothing, and a missing file
        /// throws FileNotFoundException.
        /// </summary>
        public void ExecuteSqlScript(string filename)
        {
            string sqlScript = GetFileContent(filename);
            if (!string.IsNullOrEmpty(sqlScript))
            {
                Database.ExecuteSqlCommand(sqlScript);
            }
        }

        /// <summary>
        /// Returns null for an empty file. Otherwise the query runs only when the result is
        /// enumerated.
        /// </summary>
        public DbRawSqlQuery<T> ExecuteSqlScript<T>(string filename)
        {
            string sqlScript = GetFileContent(filename);
            DbRawSqlQuery<T> result = null;
            if (!string.IsNullOrEmpty(sqlScript))
            {
                result = Database.SqlQuery<T>(sqlScript);
            }

            return result;
        }

        public IEnumerable<string> GetLocalTables()
        {
            // Single requires exactly one store entity container. Entity sets with no Type
            // property, or with Type "Tables", are kept; any other Type is filtered out.
            var items = ObjectContext.MetadataWorkspace
                                     .GetItemCollection(DataSpace.SSpace)
                                     .GetItems<EntityContainer>()
                                     .Single()
                                     .BaseEntitySets
                                     .OfType<EntitySet>()
                                     .Where(s => !s.MetadataProperties.Contains("Type")
                                                 || s.MetadataProperties["Type"].ToString() == "Tables");

            // Because this is an iterator, the metadata is read only when the caller enumerates.
            foreach (var item in items)
            {
                // Find the storage entity set (table) that the entity is mapped
                var tableName = item.MetadataProperties.Contains("Table")
                                && item.MetadataProperties["Table"].Value != null
                    ? item.MetadataProperties["Table"].Value.ToString()
                    : item.Name;

                yield return tableName;
            }
        }

        /// <summary>
        /// Excludes views. The query runs when enumeration starts and yields the names in the order
        /// the server returns them.
        /// </summary>
        public IEnumerable<string> GetRemoteTables()
        {
            IEnumerable<string> result =
              Database.SqlQuery<string>(
                  "SELECT table_name FROM information_schema.tables WHERE TABLE_TYPE <> 'VIEW'");

            foreach (string r in result)
            {
                yield return r;
            }
        }

        /// <summary>
        /// Each pass re-reads the table list and tries to drop every table. A drop that fails, for
        /// example because another table still references it, is retried in the next pass after
        /// other tables are gone. The loop ends when no tables remain.
        /// </summary>
        public void RemoveAllTables()
        {
            int safetyCount = 0;
            for (List<string> tables = new List<string>(GetRemoteTables());
                 tables.Count > 0;
                 tables = new List<string>(GetRemoteTables()))
            {
                foreach (var table in tables)
                {
                    try
                    {
                        string sqlCommand = string.Format(System.Globalization.CultureInfo.InvariantCulture, "DROP TABLE {0}",
                            table);
                        Database.ExecuteSqlCommand(sqlCommand);
                    }
                    catch (SqlException)
                    {
                        // safetyCount counts failed drops over all passes. With the
                        // post-increment, failures 1 to 1001 are ignored and the 1002nd is
                        // rethrown, which keeps the loop from running forever.
                        if (safetyCount++ > 1000)
                        {
                            throw;
                        }
                    }
                    catch (SqlCeException)
                    {
                        if (safetyCount++ > 1000)
                        {
                            throw;
                        }
                    }
                }
            }
        }

        public void RunInitialCreationScript()
        {
            // Resolves to Sql\init.sql under the application's base directory.
            string scriptName = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sql", "init.sql");
            ExecuteSqlScript(scriptName);
        }

        /// <summary>
        /// Entity Framework usually calls this only once, when it first builds the model for this
        /// context type, and then caches the model. Changes here therefore apply only to a newly
        /// built model. Each configuration receives an empty string.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            modelBuilder.Configurations.Add(new AtosChannelConfigConfiguration(""));
            modelBuilder.Configurations.Add(new AtosDeviceSetConfiguration(""));
            modelBuilder.Configurations.Add(new AtosIoConfigConfiguration(""));
            modelBuilder.Configurations.Add(new AtosMemberConfiguration(""));
            modelBuilder.Configurations.Add(new DBVersionConfiguration(""));
            modelBuilder.Configurations.Add(new DeviceSetConfiguration(""));
            modelBuilder.Configurations.Add(new MaterialTempIndexConfiguration(""));
            modelBuilder.Configurations.Add(new ProfileConfiguration(""));
            modelBuilder.Configurations.Add(new ProfileGroupSetConfiguration(""));
            modelBuilder.Configurations.Add(new PSyncDataSetConfiguration(""));
            modelBuilder.Configurations.Add(new SetupTapConfiguration(""));
            modelBuilder.Configurations.Add(new TbUserConfiguration(""));
            modelBuilder.Configurations.Add(new TempSensorConfigSetConfiguration(""));
            modelBuilder.Configurations.Add(new TrafoCheckConfiguration(""));
            modelBuilder.Configurations.Add(new TrHeaderConfiguration(""));
            modelBuilder.Configurations.Add(new TrResultConfiguration(""));
            modelBuilder.Configurations.Add(new VectorGroupConfiguration(""));
            modelBuilder.Configurations.Add(new VgRelaisConfigConfiguration(""));
            modelBuilder.Configurations.Add(new WindingSystemConfiguration(""));
            modelBuilder.Configurations.Add(new WrHeaderConfiguration(""));
            modelBuilder.Configurations.Add(new WrResultConfiguration(""));
            modelBuilder.Configurations.Add(new WsPhaseConfiguration(""));
            modelBuilder.Configurations.Add(new HRTSettingsConfiguration(""));
            modelBuilder.Configurations.Add(new CTHeaderConfiguration(""));
            modelBuilder.Configurations.Add(new CTResultConfiguration(""));
            modelBuilder.Configurations.Add(new CAPOHeaderConfiguration(""));
        }

        /// <summary>
        /// A missing file throws instead of being treated as empty, so only an existing empty file
        /// is skipped silently.
        /// </summary>
        private static string GetFileContent(string filename)
        {
            if (!File.Exists(filename))
            {
                throw new FileNotFoundException("File not found", filename);
            }

            return File.ReadAllText(filename);
        }
    }
}
