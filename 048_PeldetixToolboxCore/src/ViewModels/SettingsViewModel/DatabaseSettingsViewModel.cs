namespace Peldetix.Toolbox.Core.ViewModels.SettingsViewModel
{
    using Peldetix.Toolbox.Core.Common;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Globalization;
    using System.Threading.Tasks;
    using System.IO;
    using System.Windows;
    using log4net;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;
    using Peldetix.Toolbox.Database;
    using Peldetix.Toolbox.Library.MVVM.CommonMessages;
    using Peldetix.Toolbox.Library.MVVM.Extended;
    using Peldetix.Toolbox.Core.StaticResources;
    using Peldetix.Toolbox.Core.Properties;
    using static Peldetix.Toolbox.Library.Data.DialogFactory;

    /// <summary>
    /// Database settings view model to handle the database connection settings.
    /// </summary>
    public class DatabaseSettingsViewModel : ViewModelBase
    {
        //// Global variables

        // General variables
        private bool connectionTestSuccess;
        private bool isBusy;
        private readonly bool isLoadingSettings;
        private readonly Properties.Settings settings;
        private string sqlConnectionString;
        private string dataDirectory;

        // Database connection related
        private int connectionTimeout;
        private string databaseName;
        private string host;
        private string initialCatalog;
        private string password;
        private string serverName;
        private bool sqlSecurityEnabled;
        private bool useLocalDatabase;
        private string userName;

        // log4net configure
        private static readonly ILog Log = LogManager.GetLogger(typeof(DatabaseSettingsViewModel));

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseSettingsViewModel" /> class.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Usage",
            "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public DatabaseSettingsViewModel()
        {
            // We don't want to check connection changes,
            // because load-settings should not lead to a reload dialog
            this.isLoadingSettings = true;

            try
            {
                // DataDirectory is assigned before the commands exist; its setter uses a
                // null-conditional on SaveDataDirectoryPathCommand so that it does not throw here.
                this.DataDirectory = Properties.Settings.Default.DataDirectory;

                // Commands, that the UI can bind to
                this.OpenFolderSelectionCommand = new RelayCommand(
                    this.OpenFolderSelectionCommandExecuted);

                this.SaveDataDirectoryPathCommand = new RelayCommand(
                    this.SaveDataDirectoryPathCommandExecuted, this.SaveDataDirectoryPathCommandCanExecute);

                this.connectionTestSuccess = false;

                // Host, ServerName, InitialCatalog, UserName, Password and SqlSecurityEnabled call
                // TestConnectionCommand.RaiseCanExecuteChanged in their setters, so this command
                // must be created before lines 91-97 assign them.
                this.TestConnectionCommand = new RelayCommand(
                    this.OnTestConnectionCommandExecutedAsync, this.OnTestConnectionCommandCanExecute);

                this.SaveConnectionCommand = new RelayCommand(
                    this.OnSaveConnectionExecuted,
                    this.OnSaveConnectionStringCanExecute);

                // Set default values if properties are null
                this.ConnectionTimeout = 60;

                // A separate Settings instance, not Settings.Default, holds the connection values;
                // only this instance is changed and saved by SaveAndReload.
                this.settings = new Properties.Settings();

                // isLoadingSettings is still true here, so this assignment does not trigger a
                // connection test or the restart dialog.
                this.UseLocalDatabase = this.settings.UseLocalDatabase;
                this.Host = this.settings.Host;
                this.ServerName = this.settings.Server;
                this.InitialCatalog = this.settings.Database;
                // When the stored value is false, the SqlSecurityEnabled setter clears UserName
                // and Password; lines 96 and 97 then set them again from settings.
                this.SqlSecurityEnabled = this.settings.IntegratedSqlSecurity;
                this.UserName = this.settings.User;
                // The password is stored encrypted and decrypted here;
                // CheckAndChangeExternalDbSettings encrypts it again before saving.
                this.Password = Library.Data.Security.Decrypt(this.settings.Password);
                this.sqlConnectionString = this.settings.SqlDatabaseConnectionString;
            }
            finally
            {
                // From this point property changes count as user edits, so UseLocalDatabase can
                // trigger the save, test and reload logic.
                this.isLoadingSettings = false;
            }
        }

        /// <summary>
        /// Gets the delegated command for opening the folder selection dialog.
        /// </summary>
        /// <value>
        /// The delegated command to select the new data directory.
        /// </value>
        public RelayCommand OpenFolderSelectionCommand { get; private set; }

        /// <summary>
        /// Gets the save data directory path delegated command.
        /// </summary>
        /// <value>
        /// The save data directory path command to save the new data directory.
        /// </value>
        public RelayCommand SaveDataDirectoryPathCommand { get; private set; }

        /// <summary>
        /// Gets or sets the data directory.
        /// </summary>
        /// <value>
        /// The data directory where the database is located.
        /// </value>
        public string DataDirectory
        {
            get
            {
                return this.dataDirectory;
            }

            set
            {
                // A null value throws here because Trim is called on it; callers pass settings
                // values or a non-empty folder path.
                this.dataDirectory = value.Trim();
                RaisePropertyChanged("DataDirectory");
                SaveDataDirectoryPathCommand?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets or sets the connection timeout.
        /// </summary>
        /// <value>
        /// The connection timeout.
        /// </value>
        public int ConnectionTimeout
        {
            get { return this.connectionTimeout; }
            set { this.connectionTimeout = value; RaisePropertyChanged("ConnectionTimeout"); }
        }

        /// <summary>
        /// Gets or sets the name of the database.
        /// </summary>
        /// <value>
        /// The name of the database.
        /// </value>
        public string DatabaseName
        {
            get { return this.databaseName; }
            set { this.databaseName = value; RaisePropertyChanged("DatabaseName"); this.TestConnectionCommand.RaiseCanExecuteChanged(); }
        }

        /// <summary>
        /// Gets or sets the host.
        /// </summary>
        /// <value>
        /// The host.
        /// </value>
        public string Host
        {
            get { return this.host; }
            set { this.host = value; RaisePropertyChanged("Host"); this.TestConnectionCommand.RaiseCanExecuteChanged(); }
        }

        /// <summary>
        /// Gets or sets the initial catalog.
        /// </summary>
        /// <value>
        /// The initial catalog.
        /// </value>
        public string InitialCatalog
        {
            get { return this.initialCatalog; }
            set { this.initialCatalog = value; RaisePropertyChanged("InitialCatalog"); this.TestConnectionCommand.RaiseCanExecuteChanged(); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is busy.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is busy; otherwise, <c>false</c>.
        /// </value>
        public bool IsBusy
        {
            get { return this.isBusy; }
            set { this.isBusy = value; RaisePropertyChanged("IsBusy"); }
        }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password
        {
            get { return this.password; }
            set { this.password = value; RaisePropertyChanged("Password"); this.TestConnectionCommand.RaiseCanExecuteChanged(); }
        }

        /// <summary>
        /// Gets the save configuration command.
        /// </summary>
        /// <value>
        /// The save configuration command.
        /// </value>
        public RelayCommand SaveConnectionCommand { get; private set; }

        /// <summary>
        /// Gets or sets the name of the server.
        /// </summary>
        /// <value>
        /// The name of the server.
        /// </value>
        public string ServerName
        {
            get { return this.serverName; }
            set { this.serverName = value; RaisePropertyChanged("ServerName"); this.TestConnectionCommand.RaiseCanExecuteChanged(); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [SQL security enabled].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [SQL security enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool SqlSecurityEnabled
        {
            get
            {
                return this.sqlSecurityEnabled;
            }

            set
            {
                // Turning this flag off clears the stored credentials. Turning it back on does not
                // restore them.
                if (!value)
                {
                    this.UserName = null;
                    this.Password = null;
                }

                this.sqlSecurityEnabled = value;
                RaisePropertyChanged("SqlSecurityEnabled");
                this.TestConnectionCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets the test connection command.
        /// </summary>
        /// <value>
        /// The test connection command.
        /// </value>
        public RelayCommand TestConnectionCommand { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether UseLocalDatabase is checked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use local database]; otherwise, <c>false</c>.
        /// </value>
        public bool UseLocalDatabase
        {
            get
            {
                return this.useLocalDatabase;
            }

            set
            {
                if (this.useLocalDatabase != value)
                {
                    this.useLocalDatabase = value;
                    RaisePropertyChanged("UseLocalDatabase");

                    // A change made by the user to true saves at once and asks about a restart. A
                    // change to false first needs a successful connection test before anything is
                    // saved.
                    if (!this.isLoadingSettings)
                    {
                        if (value)
                        {
                            // Save and reload
                            this.SaveAndReload();
                        }
                        else
                        {
                            if (this.TestConnectionCommand.CanExecute(null))
                            {
                                // The continuation runs on a thread-pool thread after the test, so
                                // the dialogs and the save that follow are sent from that thread.
                                this.TestConnectionAsync()
                                    .ContinueWith(x =>
                                    {
                                        // If the test failed, connectionTestSuccess stays false,
                                        // and UseLocalDatabase keeps the new value without being
                                        // saved.
                                        if (this.connectionTestSuccess)
                                        {
                                            // The save command saves and asks about a restart
                                            // once; the direct call is used only when it cannot run.
                                            if (this.SaveConnectionCommand.CanExecute(null))
                                            {
                                                this.SaveConnectionCommand.Execute(null);
                                            }
                                            else
                                            {
                                                this.CheckAndChangeExternalDbSettings();
                                            }
                                        }
                                    });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        public string UserName
        {
            get { return this.userName; }
            set { this.userName = value; RaisePropertyChanged("UserName"); this.TestConnectionCommand.RaiseCanExecuteChanged(); }
        }

        /// <summary>
        /// Check and change database settings
        /// </summary>
        private void CheckAndChangeExternalDbSettings()
        {
            this.settings.Host = this.Host;
            this.settings.Server = this.ServerName;
            this.settings.Database = this.InitialCatalog;
            this.settings.IntegratedSqlSecurity = this.SqlSecurityEnabled;
            this.settings.User = this.UserName;
            // The value is encrypted before storage; lines 97 and 342 must use the same Security
            // pair.
            this.settings.Password = Library.Data.Security.Encrypt(this.Password);
            // The string is built from the current field values, so it matches the saved fields.
            this.sqlConnectionString = this.GetConnectionString();
            this.settings.SqlDatabaseConnectionString = this.sqlConnectionString;
            this.SaveAndReload();
        }

        /// <summary>
        /// Generates the connection string.
        /// </summary>
        /// <returns>Returns the generated connection string.</returns>
        private string GetConnectionString()
        {
            var connectionStringBuilder = new SqlConnectionStringBuilder();
            // When Host and ServerName differ, a named instance is used, for example Host "srv01"
            // and ServerName "SQLEXPRESS" give "srv01\SQLEXPRESS". When they are equal, the host
            // alone is used.
            if (this.Host != this.ServerName)
            {
                connectionStringBuilder.DataSource = string.Format(
                    CultureInfo.InvariantCulture, @"{0}\{1}", this.Host, this.ServerName);
            }
            else
            {
                connectionStringBuilder.DataSource = this.Host;
            }

            connectionStringBuilder.InitialCatalog = this.InitialCatalog;
            // SqlSecurityEnabled maps to IntegratedSecurity, so the user name and password are set
            // only when it is false.
            connectionStringBuilder.IntegratedSecurity = this.SqlSecurityEnabled;

            if (!this.SqlSecurityEnabled)
            {
                // The builder rejects null for UserID and Password, so null or empty values become
                // an empty string.
                connectionStringBuilder.UserID = string.IsNullOrEmpty(this.UserName) ? string.Empty : this.UserName;
                connectionStringBuilder.Password = string.IsNullOrEmpty(this.Password) ? string.Empty : this.Password;
            }

            connectionStringBuilder.ConnectTimeout = this.ConnectionTimeout;
            // MultipleActiveResultSets is enabled for Entity Framework contexts that open this
            // connection string.
            connectionStringBuilder.MultipleActiveResultSets = true;
            return connectionStringBuilder.ToString();
        }

        /// <summary>
        /// Handles the connection error.
        /// </summary>
        /// <param name="ex">The EX.</param>
        private void HandleConnectionError(Exception ex)
        {
            this.MessengerInstance.Send(new ErrorDialogMessage(ex.Message));
            // A failed test blocks SaveConnectionCommand until a later test succeeds.
            this.connectionTestSuccess = false;
        }

        /// <summary>
        /// Saves the connection.
        /// </summary>
        private void OnSaveConnectionExecuted()
        {
            this.CheckAndChangeExternalDbSettings();
        }

        /// <summary>
        /// Determines whether this instance [can execute save configuration].
        /// </summary>
        /// <returns>Returns true, if the save connection command can be execute, otherwise false.</returns>
        private bool OnSaveConnectionStringCanExecute()
        {
            // A successful test stays valid even after later edits to the fields, because the
            // setters do not reset this flag.
            return this.connectionTestSuccess;
        }

        /// <summary>
        /// Check if can be executed.
        /// </summary>
        /// <returns>Returns true, if the command can be executed, otherwise false.</returns>
        private bool OnTestConnectionCommandCanExecute()
        {
            // Check if neccessary parameter are available for a connection
            return !string.IsNullOrEmpty(this.Host) && !string.IsNullOrEmpty(this.ServerName) && !string.IsNullOrEmpty(this.InitialCatalog);
        }

        /// <summary>
        /// Validates the connection.
        /// </summary>
        private async void OnTestConnectionCommandExecutedAsync()
        {
            // This is an async void handler for RelayCommand; TestConnectionAsync catches only
            // EntityException and SqlException, so other exceptions escape here.
            await this.TestConnectionAsync();
        }

        /// <summary>
        /// Saves and reload the database settings.
        /// </summary>
        private void SaveAndReload()
        {
            Messenger.Default.Send(new QuestionDialogMessage(
                StaticUi.RESTART_TO_APPLY_SETTINGS_CONFIRMATION,
                r =>
                {
                    // Yes and No both save; only Cancel leaves the settings unsaved. Yes also
                    // restarts the application.
                    if (r == MessageBoxResult.Yes || r == MessageBoxResult.No)
                    {
                        // Store database settings unless cancelled
                        this.settings.UseLocalDatabase = this.useLocalDatabase;
                        this.settings.Save();
                        // The saved settings are applied to the live connection handler before any
                        // restart.
                        SqlServerConnectionHandler.SetDatabaseConnectionParameters(this.settings, false);

                        if (r == MessageBoxResult.Yes)
                        {
                            AppController.Instance().RestartApplication(false);
                        }
                    }
                },
                 MessageBoxButton.YesNoCancel));
        }
        /// <summary>
        /// Validates the connection.
        /// </summary>
        /// <returns>Awaitable Task.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Catch all possible Exceptions and display it")]
        private async Task TestConnectionAsync()
        {
            try
            {
                this.IsBusy = true;
                // The string is built from the current field values; the save builds it again from
                // the fields, so edits made after the test are stored as well.
                this.sqlConnectionString = this.GetConnectionString();

                using (var context = new ToolboxDatabaseEntities(this.sqlConnectionString))
                {
                    await context.Database.Connection.OpenAsync();

                    if (context.Database.Connection.State == ConnectionState.Open)
                    {
                        this.MessengerInstance.Send(new InformationDialogMessage(StaticUi.SQL_SERVER_CONNECTION_SUCCESS));
                        // The flag is set only on success. A failed retry resets it through
                        // HandleConnectionError.
                        this.connectionTestSuccess = true;
                    }
                }
            }
            catch (System.Data.Entity.Core.EntityException ex)
            {
                this.HandleConnectionError(ex);
            }
            catch (SqlException ex)
            {
                this.HandleConnectionError(ex);
            }
            finally
            {
                this.IsBusy = false;
                // SaveConnectionCommand can change state only after a test, so its CanExecute is
                // refreshed here.
                this.SaveConnectionCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Executes the command to set the location of the database.
        /// </summary>
        private void OpenFolderSelectionCommandExecuted()
        {
            string tempDirectory = DirectorySelector("Select new data directory");
            if (!string.IsNullOrEmpty(tempDirectory))
            {
                this.DataDirectory = tempDirectory;
            }
        }

        /// <summary>
        /// Executes the command to save the data path.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Catch all possible Exceptions and display it")]
        private void SaveDataDirectoryPathCommandExecuted()
        {
            string currentPath = Properties.Settings.Default.DataDirectory;
            // The current file path is read before any change; the database file name is fixed.
            string actualDbFile = Path.Combine(Properties.Settings.Default.DataDirectory, "ToolboxDatabase.sdf");
            string newDbFile = Path.Combine(this.DataDirectory, "ToolboxDatabase.sdf");
            bool databaseAlreadyExists = File.Exists(actualDbFile);
            bool targetAlreadyContainsDatabase = File.Exists(newDbFile);
            bool canceled = false;

            // Check if we have already a database file in this folder and ask the user if he/she wants to move it to the new folder (or overwrite the old one).
            if (databaseAlreadyExists)
            {
                var confirmationQuestion = string.Format(
                    targetAlreadyContainsDatabase ? StaticUi.CONFIRM_DATABASE_OVERWRITE : StaticUi.CONFIRM_DATABASE_MOVE,
                    this.DataDirectory);

                // This code assumes the dialog callback runs synchronously, because it sets
                // canceled before line 552 reads it.
                Messenger.Default.Send(new QuestionDialogMessage(
                    confirmationQuestion,
                    result =>
                    {
                        switch (result)
                        {
                            case MessageBoxResult.Yes:
                                // Move databse to new folder (only if confirmation with Yes)
                                if (!Directory.Exists(this.DataDirectory))
                                {
                                    Directory.CreateDirectory(this.DataDirectory);
                                }

                                try
                                {
                                    // The source must be free before the target is removed.
                                    using (File.Open(actualDbFile, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                                    {
                                    }

                                    if (File.Exists(newDbFile))
                                    {
                                        // Overwriting needs an explicit delete first, because
                                        // File.Move throws if the target file exists.
                                        File.Delete(newDbFile);
                                    }

                                    File.Move(actualDbFile, newDbFile);
                                    Log.Info("Database moved.");
                                }
                                catch (Exception ex)
                                {
                                    Log.Error("Database could not be moved.", ex);
                                    this.MessengerInstance.Send(new ErrorDialogMessage(ex.Message));
                                    this.DataDirectory = currentPath;
                                    canceled = true;
                                }

                                break;

                            case MessageBoxResult.Cancel:
                                // In case of cancel => revert to previous directory.
                                this.DataDirectory = currentPath;
                                canceled = true;
                                break;

                            // No keeps the old database file in place and still switches to the
                            // new folder; an empty or new database may be created there.
                            default:
                                break;
                        }
                    },
                    MessageBoxButton.YesNoCancel));
            }

            if (!canceled)
            {
                // Settings.Default still holds the old path at this point, so the log shows both
                // paths.
                Log.Info("Database directory changed from '" + Properties.Settings.Default.DataDirectory + "' to '" + this.DataDirectory + "'.");

                // Set for database init.
                AppDomain.CurrentDomain.SetData("DataDirectory", this.DataDirectory);

                Properties.Settings.Default.DataDirectory = this.DataDirectory;
                Properties.Settings.Default.Save();

                // The database is checked after the new path is stored, so it points to the new
                // folder.
                DatabaseInitializer.CheckDatabase(Properties.Settings.Default.UseLocalDatabase);

                this.SaveDataDirectoryPathCommand.RaiseCanExecuteChanged();

                // Reset view to load new database
                Messenger.Default.Send(new ResetViewMessage(this, true));

                // Send information to rebuild data source (linked statistics view)
                Messenger.Default.Send(Library.MVVM.Command.DataHandlingAction.Update);
            }
        }

        /// <summary>
        /// Determines whether this instance [can save data directory path].
        /// </summary>
        /// <returns>Returns true, if save to new directory is possible, otherwise false.</returns>
        private bool SaveDataDirectoryPathCommandCanExecute()
        {
            // The path must be a non-blank, rooted path that differs from the saved one, compared
            // without regard to case.
            return !string.IsNullOrWhiteSpace(this.DataDirectory)
                && !string.Equals(
                    this.DataDirectory,
                    Properties.Settings.Default.DataDirectory,
                    StringComparison.OrdinalIgnoreCase)
                && Path.IsPathRooted(this.DataDirectory);
        }
    }
}
