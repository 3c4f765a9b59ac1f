/*
 * Sets up the editor process before any window opens. The constructor hooks a handler for
 * unhandled UI exceptions and carries settings over on a first run. It then creates a hidden
 * folder for this session under the roaming application data folder, publishes that folder as the
 * domain's "DataDirectory", and makes sure the documents folder named in the current user's
 * registry exists. Settings.Default.AppDataFolder holds the session path, so the folder's
 * creation, the DataDirectory value and the deletion in OnExit all refer to the same folder. At
 * startup it listens for question and error dialog messages and shows them as Xceed message boxes
 * over the main window.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using QuestionDialogMessage = Peldetix.Toolbox.Library.MVVM.Extended.QuestionDialogMessage;
using ErrorDialogMessage = Peldetix.Toolbox.Library.MVVM.Extended.ErrorDialogMessage;
using IOPath = System.IO.Path;

namespace Peldetix.Toolbox.Lite.Edit
{
    using System.IO;
    using GalaSoft.MvvmLight.Messaging;
    using log4net;
    using Microsoft.Win32;
    using Properties;

    public partial class App : Application
    {
        /// <summary>
        /// Logger named after App, the type that declares this field.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Value name and key under HKEY_CURRENT_USER that store the documents folder path;
        /// MainWindow also reads "Dissipation" from the same key.
        /// </summary>
        public const string DATA_FOLDER_ENTRY_NAME = "StorageFolder";
        public const string DATA_FOLDER_REG_KEY = @"Software\Peldetix\T-BaseLite";
        /// <summary>
        /// Subfolder name used both under the roaming application data folder and under the user's
        /// Documents folder.
        /// </summary>
        public const string PELDETIX_FILE_FOLDER = "Peldetix";
        public const string REPORT_CAPO_REPORT_FILE_ENTRY_NAME = "CAPOReportFile";
        public const string REPORT_CT_REPORT_FILE_ENTRY_NAME = "CTReportFile";
        public const string REPORT_LOGO_IMAGE_ENTRY_NAME = "LogoImage";
        public const string REPORT_TR_REPORT_FILE_ENTRY_NAME = "TurnRationReportFile";
        public const string REPORT_WR_REPORT_FILE_ENTRY_NAME = "WindingResistanceReportFile";

        public App()
        {
            log.Info(@"Starting editor");
            // Subscribed before the rest of construction, so later exceptions on the UI dispatcher
            // are logged and shown in a message box.
            DispatcherUnhandledException += App_DispatcherUnhandledException;

            // if the app is upgraded, invoke the upgrade routine to ensure settings carry over
            if (Settings.Default.IsFirstRun)
            {
                // Each of these four settings classes keeps its own store, so each is upgraded
                // separately; clearing IsFirstRun and saving it makes later starts skip this
                // block.
                Settings.Default.Upgrade();
                DataExport.Properties.Settings.Default.Upgrade();
                Graphics.Properties.Settings.Default.Upgrade();
                Component.Properties.Settings.Default.Upgrade();
                Settings.Default.IsFirstRun = false;
                Settings.Default.Save();
            }

            Peldetix.Toolbox.Library.MVVM.ExtendedDispatcher.Initialize();

            // The order matters: CreateHiddenTempFolder writes the new AppDataFolder path, which
            // SetTempApplicationDataFolder then reads.
            CreateHiddenTempFolder();
            SetTempApplicationDataFolder();
            CreateDocumentsFolder();
        }

        private static void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // The exception object is passed to the logger along with its message, while the user
            // sees only the message text.
            log.Error(e.Exception.Message, e.Exception);
            MessageBox.Show(e.Exception.Message);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);
            // Runs after the base exit handling and removes the session folder along with
            // everything written into it.
            DeleteHiddenTempFolder();
            log.Info(@"Editor exit");
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // This App is the recipient, so any sender that uses Messenger.Default with these
            // message types reaches the two handlers below.
            Messenger.Default.Register<QuestionDialogMessage>(this, OnQuestionDialogMessageReceived);
            Messenger.Default.Register<ErrorDialogMessage>(this, OnErrorDialogMessageReceived);
        }

        /// <summary>
        /// Sets the temporary application data folder.
        /// </summary>
        private static void SetTempApplicationDataFolder()
        {
            log.Info(@"Set appdata location: 'DataDirectory'");
            // ADO.NET connection strings that use the |DataDirectory| token resolve against this
            // value, so they point into the session folder.
            AppDomain.CurrentDomain.SetData(@"DataDirectory", Settings.Default.AppDataFolder);
        }

        private static void CreateHiddenTempFolder()
        {
            var commonAppDataFolder =
                IOPath.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    PELDETIX_FILE_FOLDER);
            // A new GUID on every start gives each session its own folder, for example
            // %AppData%\Peldetix\<guid>.
            Settings.Default.AppDataFolder = IOPath.Combine(commonAppDataFolder, Guid.NewGuid().ToString());
            // Saved at once so that DeleteHiddenTempFolder can read the same path back from
            // settings on exit.
            Settings.Default.Save();

            var info = Directory.CreateDirectory(Settings.Default.AppDataFolder);
            // Marks the new folder as hidden in addition to being a directory.
            info.Attributes = FileAttributes.Directory | FileAttributes.Hidden;
            if (!info.Exists)
            {
                throw new DirectoryNotFoundException("Failed to create AppData temp folder");
            }

            log.Info($@"Temp data folder created: '{info}'");
        }

        private static void DeleteHiddenTempFolder()
        {
            // If the folder is already gone, nothing is deleted and only a warning is logged.
            var info = new DirectoryInfo(Settings.Default.AppDataFolder);
            if (info.Exists)
            {
                // Passing true deletes the folder's files and subfolders as well.
                info.Delete(true);
                log.Info($@"Temp data folder deleted: '{info}'");
            }
            else
            {
                log.Warn($@"Delete temp data folder: folder '{info}' not found.");
            }
        }

        private static void OnQuestionDialogMessageReceived(QuestionDialogMessage m)
        {
            log.Info(
                $@"Question dialog message received sender:{m.Sender}|target:{m.Target}|caption:{m.Caption}|message:{m.Content}");
            // The box is modal and owned by the main window, and it uses the buttons chosen by the
            // sender; its result goes to the sender's callback, so the sender receives the user's
            // choice.
            var result = Xceed.Wpf.Toolkit.MessageBox.Show(Current.MainWindow, m.Content, m.Caption, m.Button,
                MessageBoxImage.Question);
            log.Info($@"Question dialog message result:{result}");
            m.Callback(result);
        }

        private void OnErrorDialogMessageReceived(ErrorDialogMessage m)
        {
            // Error messages are logged and shown, but they carry no callback, so the button the
            // user presses is not reported back.
            var detail = $"Error dialog message received:{m.Content}";
            log.Error(detail);
            Xceed.Wpf.Toolkit.MessageBox.Show(Current.MainWindow, m.Content, m.Caption, m.Button,
                MessageBoxImage.Question);
        }

        /// <summary>
        /// Looks for the Documents folder, if it's not found, creates it under windows user profile My Documents folder.
        /// </summary>
        private static void CreateDocumentsFolder()
        {
            string folder;

            // CreateSubKey opens the key or creates it. On first use the default Documents\Peldetix
            // path is stored. Later runs use whatever path is stored there. The folder is created
            // if missing.
            using var key = Registry.CurrentUser.CreateSubKey(DATA_FOLDER_REG_KEY);
            // GetValue returns null when the entry does not exist, which is how a first run is
            // detected.
            var value = key.GetValue(DATA_FOLDER_ENTRY_NAME);
            if (value == null)
            {
                folder = IOPath.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    PELDETIX_FILE_FOLDER);

                key.SetValue(DATA_FOLDER_ENTRY_NAME, folder);
            }
            else
            {
                folder = (string)value;
            }

            if (!Directory.Exists(folder))
            {
                log.Info("Creating documents folder:'" + folder + @"'");
                // CreateDirectory also creates any missing parent folders in a user-set path.
                Directory.CreateDirectory(folder);
            }
            else
            {
                log.Info("Documents folder check:'" + folder + @"' OK");
            }
        }
    }
}
