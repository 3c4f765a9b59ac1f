/*
 * Builds and runs the single application controller of a WPF desktop program: the first call to
 * Instance shows a splash screen, upgrades saved settings once, prepares data folders, creates the
 * App and main window, loads device drivers and subscribes to messenger dialog messages, and Run
 * then starts the dispatcher loop. Once the window has loaded, an update check runs, and then the
 * installed Crystal Reports runtime is compared with a minimum version by reading both registry
 * views. Dialog, question, error and firmware update requests from other components arrive as
 * messages and are shown as message boxes or modal windows owned by the main window. Unhandled
 * exceptions from the dispatcher and the application domain are logged and shown, and closing the
 * window asks for confirmation first.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using MahApps.Metro.Controls.Dialogs;
using Peldetix.Device.Driver;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Toolbox.Component.Dialog;
using Peldetix.Toolbox.Component.Resources;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Lite.Core.Properties;

namespace Peldetix.Toolbox.Lite.Core
{
    /// <summary>
    /// Singleton whose private constructor does all setup, so the first Instance call runs on the
    /// thread that will own the App and main window.
    /// </summary>
    public sealed class AppController : IAppController
    {
        private const string PELDETIX_FILE_FOLDER = "Peldetix";
        private const string DATA_DIRECTORY = "DataDirectory";
        private const string DEVICES_DIR = "Devices";
        // WPF stores its resources under forward-slash names ("images/startlogo.png").
        private const string RESOURCES_URI = "Resources/AppResources.xaml";
        private const string START_LOGO = "Images/startlogo.png";
        private const string TBL_DIRECTORY = "TBL";

        /// <summary>
        /// CheckCrystalRuntimeVersion warns when the highest registry version compares below this;
        /// for example 13.0.20 triggers the warning, while 13.0.21 or 13.0.22 does not.
        /// </summary>
        public static readonly Version CR_MINIMUM_VERSION = new Version("13.0.21");

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static object mLock = new object();

        /// <summary>
        /// Opened under the current user's hive by GetDocumentFolder; of the entry names below,
        /// only DATA_FOLDER_ENTRY_NAME is read or written in this class.
        /// </summary>
        public const string DATA_FOLDER_REG_KEY = "Software\\Peldetix\\T-BaseLite";
        public const string DATA_FOLDER_ENTRY_NAME = "StorageFolder";
        public const string DISSIPATION_ENTRY_NAME = "Dissipation";
        public const string REPORT_CAPO_REPORT_FILE_ENTRY_NAME = "CAPOReportFile";
        public const string REPORT_CT_REPORT_FILE_ENTRY_NAME = "CTReportFile";
        public const string REPORT_WR_REPORT_FILE_ENTRY_NAME = "WindingResistanceReportFile";
        public const string REPORT_TR_REPORT_FILE_ENTRY_NAME = "TurnRationReportFile";
        public const string REPORT_LOGO_IMAGE_ENTRY_NAME = "LogoImage";

        /// <summary>
        /// volatile, so a thread that sees a non-null reference in the unlocked check of Instance
        /// also sees the fully constructed object.
        /// </summary>
        private static volatile AppController instance;

        /// <summary>
        /// Set only after the user confirms closing; once it is true, MainView_Closing lets the
        /// close go ahead.
        /// </summary>
        private bool closeAppIsConfirmed;

        private readonly MainWindow mainView;
        private readonly SplashScreen splashScreen;
        private readonly App toolboxApplication;

        private AppController()
        {
            // Under unit tests no splash screen is created, so splashScreen stays null and the
            // null-conditional Close at the end of the constructor does nothing.
            if (!UnitTestDetector.IsInUnitTest)
            {
                this.splashScreen = new SplashScreen(AppController.START_LOGO);
                this.splashScreen.Show(true);
            }

            log.Info("Application started");

            // Upgrade brings saved values from the previous version's settings into the current
            // ones; clearing IsFirstRun and saving stops this from running on later starts.
            if (Settings.Default.IsFirstRun && !UnitTestDetector.IsInUnitTest)
            {
                Settings.Default.Upgrade();
                Settings.Default.IsFirstRun = false;
                Settings.Default.Save();
            }

            Peldetix.Toolbox.Library.MVVM.ExtendedDispatcher.Initialize();

            // Sets the DataDirectory entry of the application domain, so paths built on it resolve
            // to the Peldetix folder under the roaming application data folder.
            AppController.SetDataDirectoryPath();
            // CreateDocumentsFolder goes through GetDocumentFolder, so on first use it also writes
            // the default storage path to the registry.
            AppController.CreateArchiveDataFolder();
            AppController.CreateDocumentsFolder();

            // The App must exist before LoadResources, which merges into Application.Current, and
            // this constructor call sets that property.
            this.toolboxApplication = new App();
            // Dispatcher exceptions are marked handled and the app keeps running; domain-level
            // exceptions, for example from other threads, go to CurrentDomainUnhandledException,
            // which cannot stop termination.
            this.toolboxApplication.DispatcherUnhandledException += this.ToolboxApplication_DispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += this.CurrentDomainUnhandledException;

            AppController.LoadResources();

            // Created after the resource merge, so resource lookups made while the window is built
            // can find the merged dictionary.
            this.mainView = new MainWindow();
            this.mainView.Closing += this.MainView_Closing;
            this.mainView.Loaded += new RoutedEventHandler(MainViewLoadedAsync);

            this.toolboxApplication.MainWindow = this.mainView;

            DriverManager.Instance.Compose(AppController.DEVICES_DIR);

            // Static event, so diagnostic text from every driver reaches the log; trailing
            // carriage returns and line feeds are trimmed so entries do not end with an extra
            // blank line.
            DriverBase.DiagnosticMessage += (s, e) =>
                {
                    log.Debug(e.Message.TrimEnd(Environment.NewLine.ToCharArray()));
                };

            // Each message type goes to one handler with this controller as recipient; the
            // handlers show modal boxes, so a sender waits until the user answers.
            Messenger.Default.Register<DialogMessage>(this, this.OnDialogMessageReceived);
            Messenger.Default.Register<QuestionDialogMessage>(this, this.OnQuestionDialogMessageReceived);
            Messenger.Default.Register<GalaSoft.MvvmLight.Messaging.NotificationMessage<object[]>>(this, this.OnNotificationMessageWithArgsReceived);
            Messenger.Default.Register<ErrorDialogMessage>(this, this.OnErrorDialogMessageReceived);

            // The splash fades out over three seconds once construction is complete.
            this.splashScreen?.Close(new TimeSpan(0, 0, 3));
        }

        public Window MainWindow => this.mainView;

        /// <summary>
        /// Double-checked locking: the outer check avoids taking mLock after creation, and the
        /// inner check stops two threads that both saw null from each building a controller.
        /// </summary>
        public static AppController Instance()
        {
            if (AppController.instance == null)
            {
                lock (AppController.mLock)
                {
                    if (AppController.instance == null)
                    {
                        AppController.instance = new AppController();
                    }
                }
            }

            return AppController.instance;
        }

        /// <summary>
        /// Only clears the reference under the lock; the next Instance call runs the whole
        /// constructor again.
        /// </summary>
        public static void Reset()
        {
            lock (AppController.mLock)
            {
                AppController.instance = null;
            }
        }

        public void Run()
        {
            // Shows the main window and blocks in the dispatcher loop until the application shuts
            // down.
            toolboxApplication.Run(this.mainView);
        }

        private static void CheckCrystalRuntimeVersion()
        {
            // 0.0.0 means nothing found; any real version read from the registry compares higher
            // and replaces it.
            var highestVersion = new Version("0.0.0");

            // layout of registry is different in 64 bit Windows ;( Both must be checked
            using (RegistryKey registry32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            using (RegistryKey registry64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (RegistryKey reg32CrystalReportsNode = registry32.OpenSubKey(@"SOFTWARE\SAP BusinessObjects\Crystal Reports for .NET Framework 4.0\Crystal Reports"))
            using (RegistryKey reg64CrystalReportsNode = registry64.OpenSubKey(@"SOFTWARE\SAP BusinessObjects\Crystal Reports for .NET Framework 4.0\Crystal Reports"))
            {
                // If CR engine is not present on the machine then showing a warning message
                if (reg32CrystalReportsNode == null && reg64CrystalReportsNode == null)
                {
                    MessageBox.Show(string.Format("{0} {1} ({2} {3})", StaticUi.CR_WRONG_VERSION, CR_MINIMUM_VERSION, StaticUi.INSTALLED,  StaticUi.NONE), "Crystal Reports", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // Both views feed one running maximum, so a new enough runtime registered in
                // either view satisfies the check.
                if (reg32CrystalReportsNode != null)
                {
                    highestVersion = GetHighestCrVersion(reg32CrystalReportsNode, highestVersion);
                }

                if (reg64CrystalReportsNode != null)
                {
                    highestVersion = GetHighestCrVersion(reg64CrystalReportsNode, highestVersion);
                }
            }

            if (highestVersion < CR_MINIMUM_VERSION)
            {
                // Major 0 means a key existed but no usable version value was read, so the message
                // reports none instead of 0.0.0.
                string foundVersion = highestVersion.Major == 0 ? StaticUi.NONE : highestVersion.ToString();
                log.Warn($"Installed version '{foundVersion}' of CrystalReports engine does not meet minimum version '{AppController.CR_MINIMUM_VERSION}'");
                log.Warn("CRRuntimeMSMVersion = " + foundVersion);
                MessageBox.Show($"{StaticUi.CR_WRONG_VERSION} {AppController.CR_MINIMUM_VERSION} ({StaticUi.INSTALLED} {foundVersion})", "Crystal Reports", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                log.Info("Found Crystal Reports runtime version " + highestVersion.ToString());
            }
        }

        /// <summary>
        /// Compares up to four version values of one registry node with the running maximum and
        /// returns the largest, skipping missing values; for example, 13.0.20 from the 32-bit view
        /// and a CRRuntime64Version of 13.0.25 here give 13.0.25.
        /// </summary>
        private static Version GetHighestCrVersion(RegistryKey registryNode, Version highestVersion)
        {
            var cr4vs = registryNode.GetValue("CR4VSVersion");
            var msm = registryNode.GetValue("CRRuntimeMSMVersion");
            var cr32 = registryNode.GetValue("CRRuntime32Version");
            var cr64 = registryNode.GetValue("CRRuntime64Version");

            if (cr4vs != null && new Version(cr4vs.ToString()) > highestVersion)
            {
                highestVersion = new Version(cr4vs.ToString());
            }

            if (msm != null && new Version(msm.ToString()) > highestVersion)
            {
                highestVersion = new Version(msm.ToString());
            }

            if (cr32 != null && new Version(cr32.ToString()) > highestVersion)
            {
                highestVersion = new Version(cr32.ToString());
            }

            if (cr64 != null && new Version(cr64.ToString()) > highestVersion)
            {
                highestVersion = new Version(cr64.ToString());
            }

            return highestVersion;
        }

        private static void CreateArchiveDataFolder()
        {
            // Ensures that <AppData>\Peldetix\TBL exists. CreateDirectory also creates missing
            // parent folders.
            string appDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), PELDETIX_FILE_FOLDER, TBL_DIRECTORY);
            if (!Directory.Exists(appDirectory))
            {
                log.Info("Creating appdata folder:'" + appDirectory + "'");
                Directory.CreateDirectory(appDirectory);
            }
            else
            {
                log.Info("Appdata folder check:'" + appDirectory + "' OK");
            }
        }

        private static void CreateDocumentsFolder()
        {
            string documentFolder = AppController.GetDocumentFolder();
            if (!Directory.Exists(documentFolder))
            {
                log.Info("Creating documents folder:'" + documentFolder + "'");
                Directory.CreateDirectory(documentFolder);
            }
            else
            {
                log.Info("Documents folder check:'" + documentFolder + "' OK");
            }
        }

        private static MetroDialogSettings GetMetroDialogSettings()
        {
            return new MetroDialogSettings()
                {
                    AffirmativeButtonText = Resources.OK
                };
        }

        private static void LoadResources()
        {
            // Skipped under unit tests; otherwise the dictionary from RESOURCES_URI joins the
            // application-wide merged dictionaries, so every window can resolve its keys.
            if (!UnitTestDetector.IsInUnitTest)
            {
                var res = (ResourceDictionary)Application.LoadComponent(new Uri(RESOURCES_URI, UriKind.Relative));
                Application.Current.Resources.MergedDictionaries.Add(res);
            }
        }
        /// <summary>
        /// async void because it is an event handler; an exception from it is raised on the WPF
        /// dispatcher. The runtime check waits until update handling has finished.
        /// </summary>
        private static async void MainViewLoadedAsync(object sender, RoutedEventArgs e)
        {
            await UpdateHandler.HandleUpdate();

            CheckCrystalRuntimeVersion();
        }

        /// <summary>
        /// Reads the storage folder from the current user's registry key and creates the key if it
        /// does not exist. On first use it stores My Documents\Peldetix, so later calls return the
        /// same path even after the user changes it.
        /// </summary>
        public static string GetDocumentFolder()
        {
            // CreateSubKey opens the key if it exists and creates it otherwise, so a first run
            // needs no setup step.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(DATA_FOLDER_REG_KEY))
            {
                string documentFolder = (string)key.GetValue(DATA_FOLDER_ENTRY_NAME);

                if (documentFolder != null)
                {
                    return documentFolder;
                }

                // Personal is the My Documents folder; the default is written back, so later calls
                // read the same path from the key.
                documentFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), PELDETIX_FILE_FOLDER);
                key.SetValue(DATA_FOLDER_ENTRY_NAME, documentFolder);

                return documentFolder;
            }
        }

        private static void SetDataDirectoryPath()
        {
            string dataDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), PELDETIX_FILE_FOLDER);
            // Only records the path; the folder itself is created when CreateArchiveDataFolder
            // creates its TBL child.
            AppDomain.CurrentDomain.SetData(DATA_DIRECTORY, dataDirectory);
            log.Info("Set application data folder:" + dataDirectory);
        }

        private void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // ExceptionObject can be any object, so for a non-Exception the cast gives null
                // and the fixed fallback text is used.
                string reasonMessage = (e.ExceptionObject as Exception)?.Message ?? "Unknown error.";
                string message = "Unhandled exception:" + reasonMessage;
                log.Error(message, e.ExceptionObject as Exception);

                // Off the main window's thread, the box is shown without an owner, because a
                // window can only be used from the thread that owns it.
                if (this.mainView != null && !this.mainView.Dispatcher.CheckAccess())
                {
                    MessageBox.Show("Error: " + reasonMessage, Resources.TBASE_LITE, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    MessageBox.Show(this.mainView, "Error: " + reasonMessage, Resources.TBASE_LITE, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            finally
            {
                // finally makes the connection shutdown run even if showing the message throws;
                // Wait blocks this thread until the closing task completes, before the process
                // ends.
                if (e.IsTerminating)
                {
                    ConnectionManager.Instance.ForceAllConnectionsClosing().Wait();

                    log.Fatal("Application terminated due to the exception");
                }
            }
        }

        private void MainView_Closing(object sender, CancelEventArgs e)
        {
            if (this.closeAppIsConfirmed)
            {
                return;
            }

            // The dialog method returns at its first await, so the close is cancelled now; on
            // confirmation it sets closeAppIsConfirmed and calls Close again, which re-enters this
            // handler and passes the check.
            this.ShowClosingApplicationConfirmation();
            e.Cancel = true;
        }

        private void OnQuestionDialogMessageReceived(QuestionDialogMessage m)
        {
            log.Info($"Dialog message: Sender:{m.Sender}|Taget:{m.Target}|{m.Caption}|Message:{m.Content}");
            var result = MessageBox.Show(this.mainView, m.Content, Resources.TBASE_LITE, MessageBoxButton.YesNo, MessageBoxImage.Question);
            log.Info($"Dialog message result:{result}");

            // The callback receives the Yes or No result, so the sender can act on the answer.
            m.Callback(result);
        }

        private void OnDialogMessageReceived(DialogMessage m)
        {
            log.Info($"Dialog message: Sender:{m.Sender}|Taget:{m.Target}|{m.Caption}|Message:{m.Content}");
            // Unlike the fixed Yes/No of the question handler, the buttons come from the message,
            // and the result is returned through the callback.
            var result = MessageBox.Show(this.mainView, m.Content, Resources.TBASE_LITE, m.Button, MessageBoxImage.Asterisk);
            log.Info($"Dialog message result:{result}");

            m.Callback(result);
        }

        private void OnErrorDialogMessageReceived(ErrorDialogMessage m)
        {
            string message = "Error dialog message received:" + m.Content;
            log.Error(message);
            // No callback: the result of this box is discarded.
            MessageBox.Show(this.mainView, m.Content, Resources.TBASE_LITE, m.Button, MessageBoxImage.Warning);
        }

        private void OnNotificationMessageWithArgsReceived(GalaSoft.MvvmLight.Messaging.NotificationMessage<object[]> m)
        {
            // Only notifications carrying this fixed identifier open the firmware update dialog;
            // all others are ignored.
            if (m.Notification == "{DC0CCFED-F4AE-44F9-AB73-DE8B17E0CB75}")
            {
                this.UpdateFirmware(m);
            }
        }

        private async void ShowClosingApplicationConfirmation()
        {
            log.Info("Message dialog:" + Resources.CLOSE_APPLICATION_CONFIRMATION);
            var result = await DialogManager.ShowMessageAsync(this.mainView, Resources.TBASE_LITE, Resources.CLOSE_APPLICATION_CONFIRMATION, MessageDialogStyle.AffirmativeAndNegative);
            log.Info($"Message dialog result:{result}");

            if (result == MessageDialogResult.Affirmative)
            {
                // Must be set before Close; otherwise Close would raise Closing again, which would
                // cancel the close and ask once more.
                this.closeAppIsConfirmed = true;
                log.Info("Closing main window");
                this.mainView.Close();
            }
        }

        private void ToolboxApplication_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            string message = "Unhandled exception:" + e.Exception.Message;
            log.Error(message, e.Exception);

            MessageBox.Show(this.mainView, "Error: " + e.Exception.Message, Resources.TBASE_LITE, MessageBoxButton.OK, MessageBoxImage.Error);
            // Marking the exception handled keeps the application running after the error box
            // instead of terminating.
            e.Handled = true;
        }

        private void UpdateFirmware(GalaSoft.MvvmLight.Messaging.NotificationMessage<object[]> m)
        {
            // The content is positional: index 0 must be the device and index 1 a string for the
            // dialog; content of any other shape fails these casts.
            IDriverBase device = (IDriverBase)m.Content[0];
            log.Info("Open firmware update dialog for device " + device.DeviceName);

            var dialog = new FirmwareUpdateView(device, (string)m.Content[1], null)
            {
                Owner = this.mainView
            };

            // Modal and owned by the main window, so it blocks until the user closes it.
            dialog.ShowDialog();
        }
    }

}
