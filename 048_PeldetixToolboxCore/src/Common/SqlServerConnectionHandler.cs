/*
 * Switches the application's database connection between a local SQL Server Compact file and an
 * external SQL Server, and prepares an external database for use. SetDatabaseConnectionParameters
 * derives the connection string and provider from the settings and passes them to
 * SaveConfigurationStringToConfiguration. That method writes the config file through an external
 * process, reads it back to verify the write, and may restart the application.
 * CheckExternalDatabase inspects the remote table list and, after two confirmations, recreates the
 * schema. The three name properties are constants used both to build the setting and to name the
 * config entry.
 */
namespace Peldetix.Toolbox.Core.Common
{
    using System;
    using System.ComponentModel;
    using System.Configuration;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using GalaSoft.MvvmLight.Messaging;
    using Peldetix.Toolbox.Core.Controls;
    using Peldetix.Toolbox.Core.Properties;
    using Peldetix.Toolbox.Core.StaticResources;
    using Peldetix.Toolbox.Database;
    using Peldetix.Toolbox.Library.MVVM.Extended;
    using Settings = Peldetix.Toolbox.Core.Properties.Settings;

    internal static class SqlServerConnectionHandler
    {
        public static string SqlClientProviderName
        {
            get { return "System.Data.SqlClient"; }
        }

        public static string SqlCeClientProviderName
        {
            get { return "System.Data.SqlServerCe.4.0"; }
        }

        public static string ConnectionStringEntryName
        {
            get { return "ToolboxDatabaseEntities"; }
        }

        /// <summary>
        /// Saves the connection string to the application configuration.
        /// </summary>
        /// <param name="arg">The arg.</param>
        public static void SetDatabaseConnectionParameters(Settings arg, bool autorestart)
        {
            // A null argument falls back to a fresh Settings instance, so the saved values then
            // come from that object rather than from the caller.
            var settings = arg ?? new Settings();

            string connectionString;
            string connectionType;
            // Local mode uses a fixed file path under |DataDirectory| and ignores
            // SqlDatabaseConnectionString entirely.
            if (settings.UseLocalDatabase)
            {
                connectionString = "Data Source=|DataDirectory|\\ToolboxDatabase.sdf";
                connectionType = SqlCeClientProviderName;
            }
            else
            {
                connectionString = settings.SqlDatabaseConnectionString;
                connectionType = SqlClientProviderName;
            }

            // Example: with UseLocalDatabase false, the entry is named ToolboxDatabaseEntities,
            // holds the user's SQL Server string and carries the System.Data.SqlClient provider
            // name.
            var newConnectionSettings =
                new ConnectionStringSettings(ConnectionStringEntryName, connectionString) { ProviderName = connectionType };

            SaveConfigurationStringToConfiguration(ConnectionStringEntryName, newConnectionSettings, autorestart);
        }

        public static void CheckExternalDatabase(ISplashScreenWindow splash)
        {
            using (var dbContext = new ToolboxDatabaseEntities())
            {
                // Check if external database already contains tables.
                var remoteTables = dbContext.GetRemoteTables().ToList();

                // True only when the remote database has more than 20 tables and one of them is
                // Profiles; 25 tables without Profiles, or exactly 20 with it, both count as
                // empty.
                bool itLooksLikeExternalDatabasehHasStructure = !(remoteTables.Count <= 20 || !remoteTables.Contains("Profiles"));

                // If remote database is empty, ask user to initialize database.
                if (!itLooksLikeExternalDatabasehHasStructure)
                {
                    // The splash is minimized while each of the two message boxes is shown and
                    // restored right after it closes.
                    splash.Minimize();

                    var result = System.Windows.MessageBox.Show(StaticUi.REWRITE_REMOTE_DB_SHEMA_QUESTION, string.Empty, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question);

                    splash.Restore();

                    // The user forced initialization of new database.
                    if (result == System.Windows.MessageBoxResult.Yes)
                    {
                        splash.Minimize();

                        var secondResult = System.Windows.MessageBox.Show(StaticUi.ACTION_CONFIRMATION, string.Empty, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question);

                        splash.Restore();

                        // Recreation runs only after two Yes answers; a No at either prompt leaves
                        // the remote database as it is. The local or remote choice passed on is
                        // read from Settings.Default.
                        if (secondResult == System.Windows.MessageBoxResult.Yes)
                        {
                            DatabaseInitializer.RecreateAndInitalizeDatabase(Settings.Default.UseLocalDatabase);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the connection entry only when it differs from the current one, so an unchanged
        /// string causes no process start and no restart. After the external tool exits, the config
        /// is read back to confirm the write, and a mismatch is reported through an error dialog
        /// that shows both strings. The restart follows whenever the string differed and
        /// autorestart is set, whether or not the write succeeded.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            MessageId = "autorestart",
            Justification = "Conditional build")]
        [SuppressMessage("Usage", "CC0057", Justification = "Conditional build")]
        private static void SaveConfigurationStringToConfiguration(
            string sectionName, ConnectionStringSettings connectionSettings, bool autorestart)
        {
            // Before we save, check if string is really updated
            // Not really necessary but takes up precious seconds
            string currentEntityConnectString =
                ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None)
                                    .ConnectionStrings.ConnectionStrings[sectionName].ConnectionString;

            var newString = connectionSettings.ConnectionString;

            // If identical, nothing to do
            if (!string.Equals(currentEntityConnectString, newString, StringComparison.Ordinal))
            {
                // We use an external process because app.config can not be saved from inside app
                var configSaveToolbarProcess = new ProcessStartInfo("admt.exe");

                // Parameters in form:
                //   $format = "-f {0} -n {1} -s {2} -p {3}"
                var connectionStringArgument = connectionSettings.ConnectionString.Replace(' ', '#');
                var connectionProviderArgument = connectionSettings.ProviderName.Replace(' ', '#');
                // Spaces in the connection string and provider were replaced by '#', so each value
                // stays one command-line token. The file and entry names here are literals rather
                // than sectionName, so they must stay in step with ConnectionStringEntryName.
                configSaveToolbarProcess.Arguments = string.Format(
                    CultureInfo.InvariantCulture,
                    "-writeconnectionstring -f {0} -n {1} -s {2} -p {3}",
                    "tbase.exe.config", 
                    "ToolboxDatabaseEntities", 
                    connectionStringArgument, 
                    connectionProviderArgument);
                configSaveToolbarProcess.WindowStyle = ProcessWindowStyle.Hidden;

                try
                {
                    // WaitForExit blocks until the tool finishes, so the re-read below sees its
                    // result. A Win32Exception, such as a missing admt.exe, only produces a
                    // warning, and the check below then reports the failure.
                    Process.Start(configSaveToolbarProcess).WaitForExit();
                }
                catch (Win32Exception e)
                {
                    Messenger.Default.Send(new WarningDialogMessage(e.Message));
                }

                // Check once again
                currentEntityConnectString =
                    ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None)
                                        .ConnectionStrings.ConnectionStrings[sectionName].ConnectionString;

                string auditMessage = "Current conn. string: " + Environment.NewLine + currentEntityConnectString + Environment.NewLine
                            + "New conn. string: " + Environment.NewLine + newString + Environment.NewLine;

                // If no success, warn
                if (!string.Equals(currentEntityConnectString, newString, StringComparison.Ordinal))
                {
                    Messenger.Default.Send(new ErrorDialogMessage("Failed to save connection string." + Environment.NewLine + auditMessage));
                }

                // Perform application restart
                if (autorestart)
                {
                    AppControllerHelper.RestartApplication(false);
                }
            }
        }
    }
}
