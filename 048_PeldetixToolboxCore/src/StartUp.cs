/*
 * Starts, restarts and closes the application, and resolves its data directory. RestartApplication
 * saves the ShowConfirmationOnExit and IsRestarting settings, then shuts WPF down and launches the
 * application's executable again. Main in the new process sees IsRestarting, sets both flags back
 * to their normal values, saves them and pauses before running AppController. AppControllerHelper
 * also supplies a close command and the data directory path, filling a default into the settings
 * on first use.
 */
using log4net;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Threading;

namespace Peldetix.Toolbox.Core
{
    internal static class AppControllerHelper
    {
        public static GalaSoft.MvvmLight.Command.RelayCommand CloseApplicationCommand
        {
            get
            {
                // A new RelayCommand is built on every get, and AppController.Instance() is only
                // called when the command executes.
                return new GalaSoft.MvvmLight.Command.RelayCommand(() => AppController.Instance().MainWindow.Close());
            }
        }

        public static string ApplicationDataDirectory
        {
            get
            {
                // An empty setting falls back to the roaming application data folder, for example
                // "%APPDATA%\Peldetix", and is persisted except under unit tests.
                if (string.IsNullOrEmpty(global::Peldetix.Toolbox.Core.Properties.Settings.Default.DataDirectory))
                {
                    var appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    global::Peldetix.Toolbox.Core.Properties.Settings.Default.DataDirectory = System.IO.Path.Combine(appData, "Peldetix");

                    if (!Library.Helpers.UnitTestDetector.IsInUnitTest)
                    {
                        global::Peldetix.Toolbox.Core.Properties.Settings.Default.Save();
                    }
                }

                return global::Peldetix.Toolbox.Core.Properties.Settings.Default.DataDirectory;
            }
        }

        private static readonly ILog log = LogManager.GetLogger(typeof(AppControllerHelper));

        public static void SetDataDirectoryPath()
        {
            // The first read may write and save the default setting; the second read below then
            // finds it non-empty, so both reads return the same path.
            var path = ApplicationDataDirectory;

            log.Info($"Setting application data directory to: \"{path}\"");

            AppDomain.CurrentDomain.SetData("DataDirectory", ApplicationDataDirectory);
        }

        public static void RestartApplication(bool showConfirmationDialog)
        {
            // Whatever is stored here only holds until the next Main, which sets
            // ShowConfirmationOnExit back to true.
            global::Peldetix.Toolbox.Core.Properties.Settings.Default.ShowConfirmationOnExit = showConfirmationDialog;
            global::Peldetix.Toolbox.Core.Properties.Settings.Default.IsRestarting = true;
            global::Peldetix.Toolbox.Core.Properties.Settings.Default.Save();

            if (Application.Current != null)
            {
                // A named local function is used so that the same delegate can be removed from
                // Exit in the catch block.
                void handler(object s, ExitEventArgs e) => System.Diagnostics.Process.Start(Application.ResourceAssembly.Location);

                try
                {
                    Application.Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
                    // The new process is started from the Exit event, once Shutdown is under way,
                    // not before Shutdown is called.
                    Application.Current.Exit += handler;
                    Application.Current.Shutdown();
                }
                catch
                {
                    // Removing the handler when Shutdown fails means a later Exit cannot launch an
                    // unexpected process.
                    Application.Current.Exit -= handler;
                    throw;
                }
            }
            else
            {
                // With no WPF Application object, the new process is started at once and this one
                // ends with exit code 0.
                System.Diagnostics.Process.Start(Application.ResourceAssembly.Location);
                Environment.Exit(0);
            }
        }
    }

    internal static class StartUp
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(StartUp));

        [STAThread]
        public static void Main(string[] args)
        {
            // These handlers are attached only if debug logging is on at startup; turning it on
            // later adds none.
            if (log.IsDebugEnabled)
            {
                AppDomain.CurrentDomain.AssemblyLoad += (s, e) => log.Debug($"Assembly loaded: \"{e.LoadedAssembly.FullName}\"");

                AppDomain.CurrentDomain.FirstChanceException += (s, e) => log.Debug("First chance exception", e.Exception);
            }

            if (global::Peldetix.Toolbox.Core.Properties.Settings.Default.IsRestarting)
            {
                log.Info("Application restarted...");

                global::Peldetix.Toolbox.Core.Properties.Settings.Default.ShowConfirmationOnExit = true;
                global::Peldetix.Toolbox.Core.Properties.Settings.Default.IsRestarting = false;
                // The flags are saved before the pause, so if this run fails, the next start is
                // treated as a normal start and not a restart.
                global::Peldetix.Toolbox.Core.Properties.Settings.Default.Save();

                System.Threading.Thread.Sleep(1000);
            }
            else
            {
                log.Info("Application started...");
            }

            AppController.Instance(args).RunApplication();

            log.Info($"Application exit with code 0.");

            // Environment.Exit ends the process with code 0 even if foreground threads are still
            // running.
            Environment.Exit(0);
        }
    }
}
