/*
 * Starts and runs the desktop application through one process-wide controller. Construction first
 * shows a splash screen on its own STA thread. It then prepares culture, data directory, database,
 * main window, resources, error handling, messenger handlers and exit hooks in a fixed order,
 * reporting progress steps 0 to 6. Steps 7 to 12 (module, plugin and driver composition, the
 * reporting engine and the update check) run only when the main window raises Loaded, after
 * RunApplication has started the message loop. The static SplashScreenWindow is shared by the
 * splash thread and the main thread, and shutdown and restart go through the main window's Closing
 * and Closed events and the application's Exit event.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition.Primitives;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;

using GalaSoft.MvvmLight.Messaging;

using log4net;

using Peldetix.Device.Driver;
using Peldetix.Device.Driver.Common;

using Peldetix.Toolbox.Core.Common;
using Peldetix.Toolbox.Core.Controls;
using Peldetix.Toolbox.Core.ErrorHandling;
using Peldetix.Toolbox.Core.ViewModels.SettingsViewModel;
using Peldetix.Toolbox.Core.Views;
using Peldetix.Toolbox.Core.StaticResources;
using Peldetix.Toolbox.DataExport.Helpers;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Extensibility;
using Peldetix.Toolbox.Library;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MessageHandling;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.Extended;

using AggregateException = System.AggregateException;
using Application = System.Windows.Application;
using DriverBase = Peldetix.Device.Driver.Common.DriverBase;

namespace Peldetix.Toolbox.Core
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public sealed class AppController : IAppController
    {
        #region Private Fields

        private const string DEVICES = "Devices";
        private const string HD_START_OPTION = "-HD";

        private const string MODULES = "Modules";
        private const string PLUGINS = "Plugins";

        /// <summary>
        /// These three folders are resolved against the process's current directory when the
        /// controller is constructed, not against the executable's location, so starting from
        /// another working directory changes where modules, plugins and drivers are searched.
        /// </summary>
        private readonly string DRIVER_DIRECTORY = Path.Combine(Environment.CurrentDirectory, DEVICES);
        private readonly string MODULE_DIRECTORY = Path.Combine(Environment.CurrentDirectory, MODULES);
        private readonly string PLUGIN_DIRECTORY = Path.Combine(Environment.CurrentDirectory, PLUGINS);

        private static readonly ILog driverLogger = LogManager.GetLogger(typeof(DriverBase));
        private static readonly ILog log = LogManager.GetLogger(typeof(AppController));
        private static readonly object mLock = new object();

        /// <summary>
        /// Volatile, so the double-checked read in Instance sees a fully published controller
        /// without taking the lock on every call.
        /// </summary>
        private static volatile AppController instance;
        /// <summary>
        /// Assigned on the splash thread by ShowSplash before the constructor is released from its
        /// wait, so the SetProgress calls in the constructor can rely on it being set.
        /// </summary>
        public static ISplashScreenWindow SplashScreenWindow;

        [SuppressMessage("Microsoft.Performance",
            "CA1823: Avoid unused private fields",
            Justification = "Singleton initialization")]
        private IMessenger applicationMessengerInstance;

        private readonly string[] cmdArgs;
        private readonly MainWindow mainView;
        private ManualResetEvent resetSplashCreated;
        private Thread splashThread;

        private readonly App toolboxApplication;

        [SuppressMessage("Microsoft.Performance",
            "CA1823:AvoidUnusedPrivateFields",
            Justification = "Singleton initialization")]
        private readonly ModelPropertyArchivDictionary viewArchiv;

        #endregion Private Fields

        #region Internal Constructors
        private AppController(string[] args)
        {
            cmdArgs = args;

            // With "test" as the first argument, the constructor stores the arguments and returns
            // before any splash, settings, database or window work, leaving the other fields
            // unassigned.
            if (cmdArgs?.Length > 0 && cmdArgs[0] == "test")
            {
                return;
            }

            // Diagnostic messages raised by drivers are written to a logger named after
            // DriverBase, keeping them apart from this class's own log.
            DriverBase.DiagnosticMessage += (s, e) => driverLogger.Info(e.Message);

            // WPF reads its compatibility preferences when they are first used, so this is set
            // before any window or text box exists.
            FrameworkCompatibilityPreferences.KeepTextBoxDisplaySynchronizedWithTextProperty = false;

            StartSplashScreenThread();

            // Upgrade copies values saved by an earlier application version into each settings
            // class. IsFirstRun is then cleared and saved, so later starts skip this, and unit
            // test runs never touch stored settings.
            if (Core.Properties.Settings.Default.IsFirstRun && !UnitTestDetector.IsInUnitTest)
            {
                Core.Properties.Settings.Default.Upgrade();
                DataExport.Properties.Settings.Default.Upgrade();
                Graphics.Properties.Settings.Default.Upgrade();
                Component.Properties.Settings.Default.Upgrade();

                Core.Properties.Settings.Default.IsFirstRun = false;
                Core.Properties.Settings.Default.Save();
            }

            // init culture
            SplashScreenWindow.SetProgress("Set language...", 0);
            SetLanguage();

            ExtendedDispatcher.Initialize();

            SplashScreenWindow.SetProgress("Set directory path...", 1);
            AppControllerHelper.SetDataDirectoryPath();

            SplashScreenWindow.SetProgress("Checking database...", 2);
            CheckAndSetDatabaseConnection();

            SplashScreenWindow.SetProgress("Create main window...", 3);
            // The window and App are created after the culture is set, so their elements pick up
            // the language metadata override made in SetLanguage.
            mainView = new MainWindow();
            toolboxApplication = new App();

            SplashScreenWindow.SetProgress("Loading resources...", 4);
            // Must follow the App constructor, because LoadApplicationResources merges into
            // Application.Current.Resources, which exists only once an Application instance has
            // been created.
            LoadApplicationResources();

            toolboxApplication.MainWindow = mainView;

            InitUnhandledExceptionHandling();

            SplashScreenWindow.SetProgress("Loading settings...", 5);
            LoadSettings();

            InitializeApplicationMessenger();
            InitializeStartAndExitActions();

            SplashScreenWindow.SetProgress("Composing application...", 6);
            // Only attaches a Loaded handler; the composition work itself runs later on the UI
            // thread, once RunApplication shows the window.
            ComposeApplication();

            viewArchiv = ModelPropertyArchivDictionary.GetInstance();

            // Device watching starts last, after composition has been scheduled, and the handler
            // is kept only in this local variable.
            var handler = new RemovableDeviceHandler();
            handler.StartWatching();
        }
        #endregion Internal Constructors

        #region Public Properties

        public Window MainWindow => mainView;

        #endregion

        #region Public Methods

        /// <summary>
        /// Restart works by closing the main window and starting a new process from the Closed
        /// event. If a module, the open-connection prompt or the exit question cancels the close,
        /// Closed is not raised and no new process starts.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Global exception handling")]
        public void RestartApplication(bool showConfirmationDialog)
        {
            log.Info("Initializing application restart...");
            // The caller's choice is stored as ShowConfirmationOnExit, so MainView_Closing asks
            // the exit question only when a confirmation was requested.
            Core.Properties.Settings.Default.ShowConfirmationOnExit = showConfirmationDialog;
            Core.Properties.Settings.Default.Save();

            // Close the the main window to cause the application to exit
            EventHandler closeHandler = (s, e) =>
            {
                log.Info("Restart action, starting process: " + Application.ResourceAssembly.Location);
                Process.Start(Application.ResourceAssembly.Location);
            };

            try
            {
                Core.Properties.Settings.Default.IsRestarting = true;
                Core.Properties.Settings.Default.Save();

                // With OnMainWindowClose, closing the main window ends the application, which then
                // raises Exit and saves the window settings.
                Application.Current.ShutdownMode = ShutdownMode.OnMainWindowClose;
                mainView.Closed += closeHandler;

                // Close raises Closing and then Closed before it returns, so closeHandler has
                // already run, or the close was canceled, by the time finally detaches it.
                mainView.Close();
            }
            catch (Exception ex)
            {
                HandleError(nameof(RestartApplication), ex);
            }
            finally
            {
                mainView.Closed -= closeHandler;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Global exception handling")]
        public void RunApplication()
        {
            try
            {
                // The message loop is entered only when no other process with the same name is
                // still running; otherwise the method returns after the error box and the
                // application never shows its main window.
                if (!CheckRunningToolboxInstance())
                {
                    toolboxApplication.Run(mainView);
                }
            }
            catch (Exception ex)
            {
                HandleError(nameof(RunApplication), ex);
            }
        }

        #endregion Public Methods

        #region Internal Methods

        /// <summary>
        /// Returns the existing controller, or constructs one with null arguments if none exists
        /// yet.
        /// </summary>
        internal static AppController Instance()
        {
            return Instance(null);
        }

        /// <summary>
        /// Double-checked locking: only the first call constructs the controller, so arguments
        /// passed on any later call are ignored.
        /// </summary>
        internal static AppController Instance(string[] args)
        {
            if (instance == null)
            {
                lock (mLock)
                {
                    if (instance == null)
                    {
                        instance = new AppController(args);
                    }
                }
            }

            return instance;
        }

        #endregion Internal Methods

        #region Private Methods

        private static bool CheckRunningToolboxInstance()
        {
            log.Info("Searching running application instances...");
            var mutexExists = false;
            // Polls up to 100 times with 100 ms sleeps, so a second process is tolerated for about
            // 10 seconds. This gives a process started by RestartApplication time for the closing
            // instance to exit. For example, if the old process ends during the fifth check, the
            // loop breaks and false is returned.
            for (var i = 0; i < 100; i++)
            {
                var processName = Process.GetCurrentProcess().ProcessName;
                var runningProcesses = Process.GetProcessesByName(processName);

                if (runningProcesses.Length > 1)
                {
                    log.Info($"[{i}]Found running application instance, waiting 100ms to check again...");
                    mutexExists = true;
                    Thread.Sleep(100);
                }
                else
                {
                    log.Info("No running programm instances found");
                    mutexExists = false;
                    break;
                }
            }

            if (mutexExists)
            {
                // The splash lives on its own thread, so the box it owns is shown there.
                ((Window)SplashScreenWindow).Dispatcher.Invoke(() => MessageBoxFactory.ShowError((Window)SplashScreenWindow, StaticUi.APPLICATION_ALREADY_RUNNING_ERROR));
                // The splash is completed here because no main window will be loaded to complete
                // it in ComposeApplication.
                SplashScreenWindow.LoadComplete();
            }

            return mutexExists;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Global exception handling")]
        private void CheckAndSetDatabaseConnection()
        {
            log.Info("Check and set database connection...");
            // A null initializer turns off Entity Framework's automatic database initialization
            // for this context type, so the schema is checked only by the explicit
            // DatabaseInitializer call below.
            System.Data.Entity.Database.SetInitializer<ToolboxDatabaseEntities>(null);

            try
            {
                SqlServerConnectionHandler.SetDatabaseConnectionParameters(null, true);

                // The external server is checked only when the settings do not select the local
                // database; the splash is passed in, presumably so any prompt can be owned by it.
                if (!Core.Properties.Settings.Default.UseLocalDatabase)
                {
                    SqlServerConnectionHandler.CheckExternalDatabase(SplashScreenWindow);
                }

                DatabaseInitializer.CheckDatabase(Core.Properties.Settings.Default.UseLocalDatabase);
                log.Info("Check and set database connection OK");
            }
            catch (System.Data.Entity.Core.ProviderIncompatibleException)
            {
                log.Error(StaticUi.DATABASE_CONNECTION_FAILED);
                MessageBoxFactory.ShowError(null, StaticUi.DATABASE_CONNECTION_FAILED);
            }
            catch (Exception ex)
            {
                HandleError(nameof(CheckAndSetDatabaseConnection), ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Global exception handling")]
        private void ComposeApplication()
        {
            // Deferred to Loaded so that composition runs after the main window is shown and the
            // dispatcher is pumping messages.
            mainView.Loaded += (a, c) =>
            {
                try
                {
                    TaskHelper.Initialize();

                    SplashScreenWindow.SetProgress("Searching modules...", 7);
                    // Order matters here: modules, then plugins, then drivers are composed from
                    // their folders. If one fails, the later steps are skipped and the error goes
                    // to HandleError.
                    ModuleController.Instance.Compose(MODULE_DIRECTORY);

                    SplashScreenWindow.SetProgress("Searching plugins...", 8);
                    PluginController.Instance.Compose(PLUGIN_DIRECTORY);

                    SplashScreenWindow.SetProgress("Searching drivers...", 9);
                    DriverManager.Instance.Compose(DRIVER_DIRECTORY);

                    SplashScreenWindow.SetProgress("Loading reporting engine...", 10);
                    ReportHelper.CrystalReportStartupLoad();

                    SplashScreenWindow.SetProgress("Checking updates...", 11);
                    UpdateHandler.HandleUpdate(cmdArgs);

                    // Announces that composition has finished, through the default messenger under
                    // a fixed notification string.
                    Messenger.Default.Send(new NotificationMessage("{1237B8AE-4EB4-43FC-AD7D-0CCF1A24AC43}"));
                }
                catch (Exception ex)
                {
                    HandleError(nameof(ComposeApplication), ex);
                }
                finally
                {
                    SplashScreenWindow.SetProgress("Starting application...", 12);
                    Thread.Sleep(TimeSpan.FromSeconds(1));
                    SplashScreenWindow.LoadComplete();
                    mainView.Activate();
                }
            };
        }

        private void HandleError(string methodName, Exception ex)
        {
            // Errors are shown over the splash while it is active, because the main window may not
            // be visible yet; otherwise they are shown over the main window.
            ErrorHandlingHelper.HandleError(SplashScreenWindow?.SplashIsActive == true ? (Window)SplashScreenWindow : mainView, GetType(), methodName, ex);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Messenger initialization")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Global exception handling")]
        private void InitializeApplicationMessenger()
        {
            log.Info("Initializing application messenger...");
            try
            {
                // Every registration below uses this controller as the recipient, and most
                // handlers marshal their dialog to the UI thread with CheckBeginInvokeOnUI, so
                // messages may be sent from any thread.
                applicationMessengerInstance = Messenger.Default;

                applicationMessengerInstance.Register<ErrorDialogMessage>(this,
                    message =>
                    {
                        // The button the user pressed is passed back to the sender through the
                        // message's callback. The warning, information and question handlers below
                        // work the same way, and only the question uses the button set carried by
                        // the message.
                        ExtendedDispatcher.CheckBeginInvokeOnUI(() => message.ProcessCallback(MessageBoxFactory.ShowError(mainView, message.Content)));
                    });

                applicationMessengerInstance.Register<WarningDialogMessage>(this,
                    message =>
                    {
                        ExtendedDispatcher.CheckBeginInvokeOnUI(() => message.ProcessCallback(MessageBoxFactory.ShowWarning(mainView, message.Content, MessageBoxButton.OK)));
                    });

                applicationMessengerInstance.Register<InformationDialogMessage>(this,
                    message =>
                    {
                        ExtendedDispatcher.CheckBeginInvokeOnUI(() => message.ProcessCallback(MessageBoxFactory.ShowInformation(mainView, message.Content, MessageBoxButton.OK)));
                    });

                applicationMessengerInstance.Register<QuestionDialogMessage>(this,
                    message =>
                    {
                        ExtendedDispatcher.CheckBeginInvokeOnUI(() => message.ProcessCallback(MessageBoxFactory.ShowQuestion(mainView, message.Content, message.Button)));
                    });

                applicationMessengerInstance.Register<CoreAction>(this,
                    message =>
                    {
                        // Only the OpenSettingsWindow value is acted on, and any other CoreAction
                        // value is ignored. The settings dialog is modal and owned by the main
                        // window.
                        if (message == CoreAction.OpenSettingsWindow)
                        {
                            ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
                            {
                                var settings = new SettingsView(mainView);
                                settings.ShowDialog();
                            });
                        }
                    });

                applicationMessengerInstance.Register<ExtendedErrorDialogMessage>(this,
                    message =>
                    {
                        // AggregateException goes to the task error handler, so the inner task
                        // exceptions are processed. For an EntityException only its inner
                        // exception's message is shown. Anything else takes the general error
                        // path.
                        if (message.ExceptionObject is AggregateException)
                        {
                            ErrorHandlingHelper.HandleTaskError(mainView, message.ObjectType, message.MethodName, message.ExceptionObject);
                        }
                        else if (message.ExceptionObject is System.Data.Entity.Core.EntityException)
                        {
                            ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
                            {
                                MessageBoxFactory.ShowError(mainView, ((System.Data.Entity.Core.EntityException)message.ExceptionObject).InnerException.Message);
                            });
                        }
                        else
                        {
                            ErrorHandlingHelper.HandleError(mainView, message.ObjectType, message.MethodName, message.ExceptionObject);
                        }
                    });

                applicationMessengerInstance.Register<CustomContentDialog>(this,
                    message =>
                    {
                        ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
                        {
                            var dialog = new CustomDialogContentView(message.Caption, message.DialogSize, (System.Windows.Controls.UserControl)message.DialogControl);

                            // An async dialog is shown without an owner and without blocking,
                            // while a modal one is owned by the main window and blocks until it
                            // closes.
                            if (!message.IsAsync)
                            {
                                dialog.Owner = mainView;
                            }

                            CancelEventHandler handler = (s, e) =>
                            {
                                // On closing, the sender receives the dialog's result converted to
                                // an array, or null when the dialog has no result.
                                message.ProcessCallback(dialog.DialogResult?.ToArray());
                            };

                            try
                            {
                                dialog.Closing += handler;

                                if (message.IsAsync)
                                {
                                    dialog.Show();
                                }
                                else
                                {
                                    dialog.ShowDialog();
                                }
                            }
                            finally
                            {
                                // The Closing handler can be removed only for modal dialogs,
                                // because ShowDialog returns after the dialog has closed. For
                                // async dialogs Show returns at once, so the handler stays
                                // attached until the dialog closes later.
                                if (!message.IsAsync)
                                {
                                    dialog.Closing -= handler;
                                }
                            }
                        });
                    });

                applicationMessengerInstance.Register<NotificationMessageWithCallback>(this,
                    message =>
                    {
                        // Only this one notification string is answered, with the ShowStartScreen
                        // setting as the single callback argument; other notifications are
                        // ignored.
                        if (message.Notification == "{CD999E70-4295-4FB6-A568-D1491D851168}")
                        {
                            message.Execute(new object[] { Core.Properties.Settings.Default.ShowStartScreen });
                        }
                    });

                log.Info("Initializing application messenger OK");
            }
            catch (Exception ex)
            {
                HandleError(nameof(InitializeApplicationMessenger), ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Global exception handling")]
        private void InitializeStartAndExitActions()
        {
            // Closing handles user vetoes before the window goes away, and Exit handles saving
            // once the application ends.
            mainView.Closing += MainView_Closing;
            toolboxApplication.Exit += ToolboxApplication_Exit;
        }

        private async void MainView_Closing(object sender, CancelEventArgs e)
        {
            log.Info("Main window is closing...");

            // The first loaded module whose CanCloseApplication returns false cancels the close,
            // and no prompts are shown after that.
            foreach (var plugin in ModuleController.Instance.GetLoadedItems())
            {
                if (!plugin.Value.CanCloseApplication())
                {
                    log.Info($"Module '{plugin.Metadata.Name}' canceled window close.");
                    e.Cancel = true;
                    return;
                }
            }

            // When connections are open, the warning decides everything and the exit confirmation
            // is not asked. OK closes all connections, and Cancel keeps the window open.
            if (ConnectionManager.Instance.OpenConnections)
            {
                if (MessageBoxFactory.ShowWarning(StaticUi.EXIT_APPLICATION_CLOSE_CONNECTIONS_QUESTION, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    log.Info("Closing all connections...");
                    await ConnectionManager.Instance.ForceAllConnectionsClosing();
                }
                else
                {
                    log.Info("Canceling window close.");
                    e.Cancel = true;
                }
            }
            else if (Core.Properties.Settings.Default.ShowConfirmationOnExit && MessageBoxFactory.ShowQuestion(StaticUi.EXIT_APPLICATION_QUESTION, MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                log.Info("User canceled window close.");
                e.Cancel = true;
            }
        }

        private void ToolboxApplication_Exit(object sender, ExitEventArgs e)
        {
            log.Info("Application is closing...");
            try
            {
                // Settings are saved before the main window is closed. Any failure in either step
                // is reported under the SaveSettings name.
                SaveSettings();
                mainView.Close();
            }
            catch (Exception ex)
            {
                HandleError(nameof(SaveSettings), ex);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Global exception handling")]
        private void InitUnhandledExceptionHandling()
        {
            // Exceptions thrown on the UI dispatcher are logged under the sender's type and
            // reported. Handled is set in finally, so the application keeps running even when
            // reporting itself throws; in that case a plain error box shows the message.
            toolboxApplication.DispatcherUnhandledException += (s, e) =>
            {
                try
                {
                    LogManager.GetLogger(s.GetType()).Error(e.Exception);
                    HandleError(nameof(InitUnhandledExceptionHandling), e.Exception);
                }
                catch (Exception ex)
                {
                    MessageBoxFactory.ShowError(mainView, ex.Message);
                }
                finally
                {
                    e.Handled = true;
                }
            };

            // An AppDomain unhandled exception cannot be marked handled, so this handler only
            // reports it. When IsTerminating is true it also closes connections and warns that the
            // application will close.
            AppDomain.CurrentDomain.UnhandledException += async (s, e) =>
            {
                // The logger is chosen by the sender's runtime type, so entries are grouped under
                // the object that raised the event.
                LogManager.GetLogger(s.GetType()).Error(e.ExceptionObject);
                try
                {
                    if (e.ExceptionObject is AggregateException aggregateException)
                    {
                        ErrorHandlingHelper.HandleTaskError(mainView, GetType(), nameof(InitUnhandledExceptionHandling), aggregateException);
                    }
                    else if (e.ExceptionObject is Exception exception)
                    {
                        HandleError(nameof(InitUnhandledExceptionHandling), exception);
                    }
                    else
                    {
                        // ExceptionObject need not be an Exception, so any other object is wrapped
                        // in a new Exception whose message names the object's type.
                        var ex = new Exception("Unhandled Exception." + Environment.NewLine + "Error Object: " + e.ExceptionObject.GetType().Name);
                        HandleError(nameof(InitUnhandledExceptionHandling), ex);
                    }
                }
                catch (Exception ex)
                {
                    MessageBoxFactory.ShowError(mainView, ex.Message);
                }
                finally
                {
                    if (e.IsTerminating)
                    {
                        log.Fatal("Application terminating due to unhandled exception...");
                        await ConnectionManager.Instance.ForceAllConnectionsClosing();
                        MessageBoxFactory.ShowWarning(mainView, StaticUi.CRITICAL_ERROR_APPLICATION_CLOSE, MessageBoxButton.OK);
                    }
                }
            };
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Global exception handling")]
        private void LoadApplicationResources()
        {
            try
            {
                log.Info("Loading resources...");
                // Both dictionaries are merged into the application's resources. In WPF a key
                // found in a later merged dictionary wins, so the theme overrides any key it
                // shares with the core resources.
                var coreDictionary = Application.LoadComponent(new Uri("ApplicationResources.xaml", UriKind.Relative)) as ResourceDictionary;
                Application.Current.Resources.MergedDictionaries.Add(coreDictionary);

                var toolboxTheme = Application.LoadComponent(new Uri("/Peldetix.Toolbox.Component;component/Themes/ToolboxTheme.xaml", UriKind.Relative)) as ResourceDictionary;
                Application.Current.Resources.MergedDictionaries.Add(toolboxTheme);
                log.Info("Loading resources OK");
            }
            catch (Exception ex)
            {
                HandleError(nameof(LoadApplicationResources), ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Global exception handling")]
        private void LoadSettings()
        {
            try
            {
                log.Info("Loading settings...");
                // Arguments are compared after ToUpperInvariant, so "-hd" and "-Hd" both match. A
                // match forces a 1920 by 1080 window in normal state instead of the stored size.
                if (cmdArgs.Any(a => a.ToUpperInvariant().Equals(HD_START_OPTION)))
                {
                    mainView.Width = 1920;
                    mainView.Height = 1080;
                    mainView.WindowState = WindowState.Normal;
                }
                else
                {
                    mainView.Width = Core.Properties.Settings.Default.MainWindowWidth;
                    mainView.Height = Core.Properties.Settings.Default.MainWindowHeight;
                    // The stored maximized flag only chooses the window state; the stored width
                    // and height still set the normal size that is used when the window is
                    // restored.
                    mainView.WindowState = Core.Properties.Settings.Default.MainWindowMaximized ? WindowState.Maximized : WindowState.Normal;
                }

                log.Info("Loading settings OK");
            }
            catch (Exception ex)
            {
                HandleError(nameof(LoadSettings), ex);
            }
        }

        private void SaveSettings()
        {
            log.Info("Saving settings...");
            // A new settings instance is created with the current size and maximized state. Its
            // Save call writes these values to the user settings store.
            var settings = new Core.Properties.Settings
            {
                MainWindowHeight = mainView.Height,
                MainWindowWidth = mainView.Width,
                MainWindowMaximized = mainView.WindowState == WindowState.Maximized,
            };

            settings.Save();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Global exception handling")]
        private void SetLanguage()
        {
            log.Info("Setting application language...");
            try
            {
                // Localization is initialized before the language is read, because the culture is
                // built from settings values below.
                LocalizationSettingsViewModel.Initalize();
                var settings = new Core.Properties.Settings();
                // Any stored language other than English_US is overwritten and saved, so the UI
                // culture is always built from English_US. Dates and numbers still follow their
                // own stored LCIDs.
                if (settings.LanguageCode != LanguageCode.English_US)
                {
                    settings.LanguageCode = LanguageCode.English_US;
                    settings.Save();
                }

                // Combines three settings into one culture: for example, an English_US UI culture
                // with a date LCID for German and a number LCID for French formats dates the
                // German way and numbers the French way.
                var culture = new CultureInfo(settings.LanguageCode)
                {
                    DateTimeFormat = new CultureInfo(settings.DateCultureLCID).DateTimeFormat,
                    NumberFormat = new CultureInfo(settings.NumberCultureLCID).NumberFormat,
                };

                // Only the thread running the constructor gets this culture; the splash thread has
                // already been started and keeps its own.
                Thread.CurrentThread.CurrentUICulture = culture;
                Thread.CurrentThread.CurrentCulture = culture;

                // Overriding the Language metadata makes WPF elements format bound values with
                // this culture instead of the default en-US. WPF allows such an override only once
                // per type, which the single controller instance keeps to.
                FrameworkElement.LanguageProperty.OverrideMetadata(
                    typeof(FrameworkElement),
                    new FrameworkPropertyMetadata(
                        XmlLanguage.GetLanguage(CultureInfo.CurrentUICulture.IetfLanguageTag)));
                log.Info($"Application language set to {culture.EnglishName} OK");
            }
            catch (Exception ex)
            {
                HandleError(nameof(SetLanguage), ex);
            }
        }

        private void ShowSplash()
        {
            log.Info("Opening splash screen...");

            // The splash window is created on this thread so that it belongs to this thread's own
            // dispatcher and stays responsive while the main thread is busy with startup.
            var window = new SplashScreenWindow();
            SplashScreenWindow = window;

            window.Show();

            // Releases the constructor, which is waiting in StartSplashScreenThread, only after
            // SplashScreenWindow is assigned and shown.
            resetSplashCreated.Set();
            // Dispatcher.Run pumps messages for the splash until this thread's dispatcher shuts
            // down, so the log line after it is written only then.
            Dispatcher.Run();
            log.Info("Opening splash screen OK");
        }

        private void StartSplashScreenThread()
        {
            log.Info("Starting splash screen thread...");
            using (resetSplashCreated = new ManualResetEvent(false))
            {
                // The thread is a background thread so that it cannot keep the process alive after
                // the application exits, and it is STA because WPF windows require a
                // single-threaded apartment.
                splashThread = new Thread(ShowSplash)
                {
                    IsBackground = true,
                    Name = "Splash Screen",
                };
                splashThread.SetApartmentState(ApartmentState.STA);
                splashThread.Start();
                // Blocks until ShowSplash signals, so SplashScreenWindow can be used as soon as
                // this method returns. The event is disposed when the using block ends, after the
                // signal has been received.
                resetSplashCreated.WaitOne();
            }

            log.Info("Starting splash screen thread OK");
        }


        #endregion Private Methods
    }
}
