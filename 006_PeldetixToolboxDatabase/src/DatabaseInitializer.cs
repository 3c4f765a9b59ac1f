/*
 * Prepares the toolbox database for use and repairs its data after any schema change.
 * CheckDatabase is the entry point. For a local database it first copies an embedded database file
 * into the DataDirectory if none exists there. It then runs the numbered SQL script updates
 * through DatabaseUpdater, followed by Entity Framework migrations, and takes one backup before
 * the first change. When either step changed the database, the same context runs four repairs:
 * seeding material temperature indexes, splitting turn-ratio headers by vector group, syncing
 * header test voltages and filling empty pass values. Repairs that accept a context reuse it only
 * when proxy creation is enabled; otherwise they create their own context and dispose of it.
 */
using EntityFramework.BulkInsert;
using EntityFramework.BulkInsert.SqlServerCe;
using log4net;
using Peldetix.Toolbox.Database.Common;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Database.Migrations;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Peldetix.Toolbox.Database
{
    public static class DatabaseInitializer
    {
        #region Static Fields

        public const string SQL_CE_PROVIDER_STRING = "System.Data.SqlServerCe.SqlCeConnection";

        public const string DATABASE_FILE = "ToolboxDatabase.sdf";

        private static readonly ILog log = LogManager.GetLogger(typeof(DatabaseInitializer));

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Starts as true and is overwritten by CheckDatabase and RecreateAndInitalizeDatabase;
        /// CheckDatabase passes its Value to the backup helper, so it is never null there.
        /// </summary>
        public static bool? UseLocalDatabase { get; private set; } = true;

        #endregion

        public static int Version { get; private set; }

        #region Public Methods and Operators

        public static void CheckAndConvertTurnRatioDataStructure()
        {
            CheckAndConvertTurnRatioDataStructure(null);
        }

        public static void CheckAndConvertTurnRatioDataStructure(ToolboxDatabaseEntities ctx)
        {
            log.Info("Checking TR data structure...");
            // A caller's context is reused only if proxy creation is enabled on it; a null or
            // non-proxy context leads to a new context, which the finally block disposes.
            var context = ctx?.Configuration.ProxyCreationEnabled == true ? ctx : new ToolboxDatabaseEntities(true);

            try
            {
                // ToList materializes the checks before the loop adds new headers to the same
                // context, so the query is not enumerated while the set changes.
                foreach (var chk in context.TrafoChecks.Where(c => c.TRHeaders.Count > 0).ToList())
                {
                    foreach (var item in chk.TRHeaders.ToList())
                    {
                        var time = item.Date;
                        // A header whose results span several vector groups is split: the first
                        // group stays on the original header and each further group moves to a new
                        // header.
                        var groups = item.TRResults.GroupBy(g => g.VectorGroupId);

                        if (groups.Count() > 1)
                        {
                            // Skipping the first group leaves the original header's results for
                            // that group untouched.
                            groups = groups.Skip(1);

                            foreach (var group in groups)
                            {
                                // Each new header is one second later than the previous one; an
                                // original at 10:00:00 with three groups yields new headers at
                                // 10:00:01 and 10:00:02.
                                time = time.AddSeconds(1);
                                // The new header copies device data and remarks from the original
                                // and takes its test voltage from the UTestNom of the group's
                                // first result.
                                var header = new TRHeader
                                                    {
                                                        Date = time,
                                                        DeviceName = item.DeviceName,
                                                        DeviceSerial = item.DeviceSerial,
                                                        Remarks = item.Remarks,
                                                        TrafoCheck = item.TrafoCheck,
                                                        Testvoltage = group.First().UTestNom
                                                    };
                                context.TRHeaders.Add(header);

                                foreach (var trResult in group)
                                {
                                    // Removing from the old header before adding to the new one
                                    // re-parents each result, so every result belongs to exactly
                                    // one header.
                                    item.TRResults.Remove(trResult);
                                    header.TRResults.Add(trResult);
                                }
                                item.TrafoCheck = chk;
                                var dat = DateTime.Now;

                                item.LastChangeTime = dat;
                                header.LastChangeTime = dat;
                            }
                        }
                    }
                }

                // One SaveChanges call writes all splits together; the logged count is the number
                // of affected rows.
                var result = context.SaveChanges();
                log.Info($"TR data structure OK, affected rows {result}");
            }
            finally
            {
                // Only a context created here is disposed; a caller's context stays open for the
                // next repair in CheckDatabase.
                if (context != ctx)
                {
                    context.Dispose();
                }
            }
        }

        /// <summary>
        /// Writes the embedded resource "&lt;assembly name&gt;.ToolboxDatabase.sdf" into the
        /// DataDirectory only when the file is missing, so an existing database is never
        /// overwritten.
        /// </summary>
        public static void CheckAndCopyDatabaseFile()
        {
            var dataDirectory = (string)AppDomain.CurrentDomain.GetData("DataDirectory");
            var dbPath = Path.Combine(dataDirectory, DATABASE_FILE);
            if (!File.Exists(dbPath))
            {
                var asm = Assembly.GetExecutingAssembly();
                var resource = asm.GetName().Name + ".ToolboxDatabase.sdf";
                using (var stream = asm.GetManifestResourceStream(resource))
                {
                    using (var fs = new FileStream(dbPath, FileMode.Create))
                    {
                        // Copies one byte per iteration, running stream.Length times.
                        for (var i = 0; i < stream.Length; i++)
                        {
                            fs.WriteByte((byte)stream.ReadByte());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Synchronized on a static method locks on the type, so concurrent calls run one after
        /// another.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static bool CheckDatabase(bool useLocalDatabase)
        {
            UseLocalDatabase = useLocalDatabase;

            if (useLocalDatabase)
            {
                CheckAndCopyDatabaseFile();
            }

            using (var context = new ToolboxDatabaseEntities(true))
            {
                var databaseUpdated = false;
                var databaseBackuped = false;

                // The script updater runs only for a local database, while migrations are checked
                // in both cases.
                if (useLocalDatabase)
                {
                    var updater = new DatabaseUpdater(context.Database.Connection.ConnectionString);
                    if (updater.UpdateRequired())
                    {
                        // The backup is taken before the first change; databaseBackuped keeps the
                        // migration step from taking a second backup.
                        Helpers.BackupDatabase(UseLocalDatabase.Value, null);
                        databaseBackuped = true;
                        updater.RunUpdate();
                        databaseUpdated = true;
                    }
                }

                if (MigrationRequired())
                {
                    if (!databaseBackuped)
                    {
                        Helpers.BackupDatabase(UseLocalDatabase.Value, null);
                    }

                    DoMigration();
                    databaseUpdated = true;
                }

                // Data repairs run only after a script update or migration, and they share one
                // context; true tells the caller that the database changed.
                if (databaseUpdated)
                {
                    FillTableMaterialTempIndex(context);
                    CheckAndConvertTurnRatioDataStructure(context);
                    CheckTrHeadersUtestValues(context);
                    CheckTrafoCheckPassValues(context);
                    return true;
                }
            }

            return false;
        }

        public static void CheckTrHeadersUtestValues()
        {
            CheckTrHeadersUtestValues(null);
        }

        public static void CheckTrHeadersUtestValues(ToolboxDatabaseEntities ctx)
        {
            ToolboxDatabaseEntities context = null;
            if (ctx != null && ctx.Configuration.ProxyCreationEnabled)
            {
                context = ctx;
            }
            else
            {
                context = new ToolboxDatabaseEntities(true);
            }
            try
            {
                // Selects headers that have at least one result and whose Testvoltage differs from
                // the UTestNom of their first result; headers without results are left alone.
                var headers = from h in context.TRHeaders
                              let r = h.TRResults.FirstOrDefault()
                              where r != null
                              where h.Testvoltage != r.UTestNom
                              select new { Header = h, r.UTestNom };
                foreach (var item in headers)
                {
                    item.Header.Testvoltage = item.UTestNom;
                    item.Header.LastChangeTime = DateTime.Now;
                }
                context.SaveChanges();
            }
            finally
            {
                if (context != ctx)
                {
                    context.Dispose();
                }
            }
        }

        /// <summary>
        /// Orphans are removed first. Each local migration missing from the database is then
        /// applied in local order, with every Update moving the database up to that migration.
        /// </summary>
        public static void DoMigration()
        {
            log.Info("Migrating database...");

            DbMaintenance.RemoveOrphanes();

            var dbMigrator = new DbMigrator(new Configuration());

            var localMigrations = dbMigrator.GetLocalMigrations();
            var databaseMigrations = dbMigrator.GetDatabaseMigrations();

            foreach (var migration in localMigrations.Where(m => !databaseMigrations.Contains(m)))
            {
                log.Info("Executing database migration " + migration);
                dbMigrator.Update(migration);
            }

            log.Info("Migrating database OK");
        }

        public static void FillTableMaterialTempIndex(ToolboxDatabaseEntities context)
        {
            // Seeds the three rows only when the table is empty, so existing values, including a
            // user-edited "User" row, are kept.
            if (context.MaterialTempIndexes.Count() < 1)
            {
                context.MaterialTempIndexes.Add(
                    new MaterialTempIndex
                        {
                            Code = "Cu",
                            Min = 234.5f,
                            Max = 234.5f
                        });
                context.MaterialTempIndexes.Add(
                    new MaterialTempIndex
                        {
                            Code = "Al",
                            Min = 225,
                            Max = 225
                        });
                context.MaterialTempIndexes.Add(
                    new MaterialTempIndex
                        {
                            Code = "User",
                            Min = 225,
                            Max = 225
                        });
                context.SaveChanges();
            }
        }

        public static void InitalizeProviders()
        {
            // Registers the SQL CE bulk insert provider under the SQL CE connection type name so
            // EntityFramework.BulkInsert can handle those connections.
            ProviderFactory.Register<SqlCeBulkInsertProvider>(SQL_CE_PROVIDER_STRING);
        }

        /// <summary>
        /// Drops every table, runs the creation script, forces Entity Framework initialization and
        /// then runs CheckDatabase with the same flag, so updates, migrations and repairs follow a
        /// rebuild.
        /// </summary>
        public static void RecreateAndInitalizeDatabase(bool useLocalDatabase)
        {
            UseLocalDatabase = useLocalDatabase;
            using (var ef = new ToolboxDatabaseEntities())
            {
                ef.RemoveAllTables();
                ef.RunInitialCreationScript();
                ef.Database.Initialize(true);
                CheckDatabase(useLocalDatabase);
            }
        }

        #endregion

        #region Methods

        private static bool MigrationRequired()
        {
            var migrator = new DbMigrator(new Configuration());
            var localMigrations = migrator.GetLocalMigrations();
            // The database list is reversed so both lists are compared in the same order; any
            // difference in count, id or order counts as requiring migration.
            var executedMigrations = migrator.GetDatabaseMigrations().Reverse();

            return !localMigrations.SequenceEqual(executedMigrations);
        }

        private static void CheckTrafoCheckPassValues(ToolboxDatabaseEntities context)
        {
            // Checks with a null or empty Pass get "none"; SaveChanges runs only when at least one
            // check was changed.
            var trChecks = context.TrafoChecks.Where(x => string.IsNullOrEmpty(x.Pass))?.ToList();

            if (trChecks?.Count > 0)
            {
                trChecks.ForEach(x => x.Pass = "none");
                context.SaveChanges();
            }
        }

        #endregion
    }
}
