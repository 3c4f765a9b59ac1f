/*
 * Brings a SQL CE database up to REQUIRED_DATABASE_VERSION by running numbered .sqlce scripts from
 * the application's Sql folder. UpdateRequired must be called before RunUpdate. It first tries two
 * column additions whose failures are tolerated, then reads the highest version in DBVersionSet
 * into currentDbVersion. RunUpdate runs, in numeric order, only scripts whose numeric prefix
 * exceeds that stored version, and records each one as a new version row. A failing script rolls
 * back its transaction and rethrows, which stops the remaining scripts.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using ErikEJ.SqlCeScripting;

using log4net;

namespace Peldetix.Toolbox.Database
{
    /// <summary>
    /// The database updater class.
    /// </summary>
    public class DatabaseUpdater
    {
        #region Static Fields

        /// <summary>
        /// The log.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(DatabaseUpdater));

        #endregion

        #region Constants

        /// <summary>
        /// The required database version.
        /// </summary>
        public const int REQUIRED_DATABASE_VERSION = 5;

        /// <summary>
        /// Get current database version command.
        /// </summary>
        private const string GET_DATABASE_VERSION_COMMAND_TEXT = "SELECT MAX(Version) FROM DBVersionSet";

        /// <summary>
        /// Script insert command text.
        /// </summary>
        private const string INSERT_COMMAND_TEXT =
            "INSERT INTO [DBVersionSet] (Version, InstallDate, UpdateDate) VALUES (@dbversion, @installdate, @updatedate)";

        /// <summary>
        /// The sqlc file pattern.
        /// </summary>
        private const string SQLC_FILE_PATTERN = "*.sqlce";

        #endregion

        #region Fields

        /// <summary>
        /// The backup directory.
        /// </summary>
        private readonly string backupDirectory;

        /// <summary>
        /// The database connection.
        /// </summary>
        private readonly string connectionString;

        /// <summary>
        /// The current database version.
        /// </summary>
        private int currentDbVersion;

        /// <summary>
        /// The toolbox data directory.
        /// </summary>
        private readonly string toolboxDataDirectory;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseUpdater"/> class.
        /// </summary>
        public DatabaseUpdater(string connectionString)
        {
            log.Info("Initialized database updater.");

            // The same connection string serves the version query, the column additions, the
            // script repository and the version inserts.
            this.connectionString = connectionString;
            // DataDirectory comes from the AppDomain data slot, as in DatabaseInitializer, and the
            // backup path is derived from it.
            this.toolboxDataDirectory = (string)AppDomain.CurrentDomain.GetData("DataDirectory");
            this.backupDirectory = Path.Combine(this.toolboxDataDirectory, "Backup");
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Runs the update.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void RunUpdate()
        {
            // Scripts come from a Sql folder under the application's base directory, not from the
            // data directory.
            var directory = new DirectoryInfo(
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sql"));

            // The early return counts files of any extension, so a folder holding only other files
            // still goes on to the .sqlce search.
            if (directory.GetFiles().Length < 1)
            {
                return;
            }

            using (var conn = new SqlCeConnection(connectionString))
            {
                conn.Open();
                var command = conn.CreateCommand();

                // Sorting by the numeric prefix puts "3_x.sqlce" before "10_y.sqlce", which plain
                // name order would reverse.
                var files = directory.GetFiles(SQLC_FILE_PATTERN)
                    .OrderBy(n => SqlFileOrder(n.Name)).ToArray();

                log.InfoFormat("Searching for update files, found {0}", files.Length);
                log.Info("Connection opened for update.");

                foreach (var file in files)
                {
                    var parts = file.Name.Split('_');
                    var sqlVer = 0;

                    // Only files with a numeric prefix above currentDbVersion run; with a stored
                    // version of 3, "4_" and "5_" run while "2_" and "3_" are skipped.
                    // currentDbVersion is 0 unless UpdateRequired set it.
                    if (int.TryParse(parts[0].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out sqlVer) &&
                        sqlVer > this.currentDbVersion)
                    {
                        log.InfoFormat("'{0}' file opened", file.Name);
                        SqlCeTransaction trn = null;
                        // Each script gets its own transaction, so one recorded version
                        // corresponds to one completed file.
                        using (trn = conn.BeginTransaction())
                        {
                            try
                            {
                                log.InfoFormat("{0}: Transaction started", DateTime.Now);

                                var script = file.OpenText().ReadToEnd();

                                // The script text is executed through a DB4Repository built from
                                // the connection string, while the version insert below runs on
                                // conn under trn.
                                using (var repository = new DB4Repository(connectionString))
                                {
                                    log.Info("Executing script...");
                                    log.Info(script);
                                    repository.ExecuteSql(script);
                                    log.Info("Script executed OK");
                                }

                                log.Info("Database version number updated OK.");

                                command.CommandText =
                                        INSERT_COMMAND_TEXT;
                                // Parameters are cleared because the same command object is reused
                                // for every file.
                                command.Transaction = trn;
                                command.Parameters.Clear();
                                // The recorded version is the file's prefix, and install and
                                // update dates both use the current time.
                                command.Parameters.Add(new SqlCeParameter("@dbversion", sqlVer));
                                command.Parameters.Add(new SqlCeParameter("@installdate", DateTime.Now));
                                command.Parameters.Add(new SqlCeParameter("@updatedate", DateTime.Now));

                                var result = command.ExecuteNonQuery();

                                log.Info($"Command executed OK, affected rows: {result}");
                                trn.Commit();
                            }
                            catch (Exception e)
                            {
                                // After a failure the update stops and the error goes to the
                                // caller, so later scripts do not run.
                                log.FatalFormat("Database update failed, message: " + e.Message + Environment.NewLine + "Rolling back transaction...", e);
                                trn.Rollback();
                                throw;
                            }
                        }
                    }

                    // Logged once per file, whether the file ran or was skipped.
                    log.Info("Closing connection...");
                }
            }
        }

        /// <summary>
        /// Determines if update required by comparing current database version is lower than needed.
        /// </summary>
        public bool UpdateRequired()
        {
            log.Info("Checking is database update required...");
            // The column additions run before the version query on every check.
            CheckAlphaCompatibility();

            var result = false;

            try
            {
                using (var conn = new SqlCeConnection(connectionString))
                {
                    conn.Open();
                    var command = conn.CreateCommand();

                    command.CommandText = GET_DATABASE_VERSION_COMMAND_TEXT;
                    // MAX returns one row; on an empty table its value is NULL, so GetInt32 throws
                    // SqlNullValueException, which the catch below handles.
                    var reader = command.ExecuteReader();

                    // -1 remains only if the reader returns no row at all.
                    var version = -1;
                    if (reader.Read())
                    {
                        version = reader.GetInt32(0);
                    }

                    this.currentDbVersion = version;

                    // A stored version of 3 gives true because 3 < 5, and a stored version of 5
                    // gives false.
                    result |= version < REQUIRED_DATABASE_VERSION;
                }
            }
            catch (SqlNullValueException)
            {
                // With no recorded version, currentDbVersion is -1, so every script with a
                // non-negative prefix qualifies. This path returns before the final log line.
                this.currentDbVersion = -1;
                result = true;
                return result;
            }


            log.Info($"Checking is database update required OK, result: {result}");
            return result;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the index of file in sorted list.
        /// </summary>
        /// <param name="arg">The argument.</param>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Int32.TryParse(System.String,System.Globalization.NumberStyles,System.IFormatProvider,System.Int32@)")]
        private static int SqlFileOrder(string arg)
        {
            var file = arg.Split('_');

            var i = -1;
            // The result of TryParse is ignored, and a failed parse writes 0 to i, so a name
            // without a numeric prefix sorts as 0.
            int.TryParse(
                file[0].Trim(),
                NumberStyles.Integer,
                CultureInfo.InvariantCulture,
                out i);

            return i;
        }

        /// <summary>
        /// Checks the alpha compatibility.
        /// </summary>
        [DebuggerStepThrough]
        private void CheckAlphaCompatibility()
        {
            // Tries to add TRef to WindingSystems and Phase to WRResults, each with a default
            // value. A SqlCeException, for example from an existing column, is logged and ignored,
            // and the separate try blocks let one statement fail without stopping the other.
            log.Info("Checking database alpha compatibility...");
            SqlCeConnection conn = null;
            // The using block disposes the connection after both statements, whether they
            // succeeded or failed.
            using (conn = new SqlCeConnection(this.connectionString))
            {
                conn.Open();
                var command = conn.CreateCommand();

                try
                {
                    command.CommandText =
                        "ALTER TABLE [WindingSystems] ADD COLUMN [TRef] real NOT NULL default(0)";

                    log.Info("Executing sql command: " + command.CommandText + "...");

                    var result = command.ExecuteNonQuery();

                    log.Info($"Command execution ok, affected data: {result}");
                }
                catch (SqlCeException sce)
                {
                    log.Info("Sql command execution failed. This is expected behavior, no need to panic. Error: " + sce.Message);
                }

                try
                {
                    command.CommandText =
                        "ALTER TABLE [WRResults] ADD COLUMN [Phase] nvarchar(4000) NOT NULL default('" + string.Empty + "')";

                    log.Info("Executing sql command: " + command.CommandText + "...");

                    var result = command.ExecuteNonQuery();

                    log.Info($"Command execution ok, affected data: {result}");
                }
                catch (SqlCeException sce)
                {
                    log.Info("Sql command execution failed. This is expected behavior, no need to panic. Error: " + sce.Message);
                }
            }
        }

        #endregion
    }
}
