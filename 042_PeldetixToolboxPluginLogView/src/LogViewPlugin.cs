using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using log4net;
using Peldetix.Toolbox.Extensibility;
using System;
using System.IO;

namespace Peldetix.Toolbox.Plugin.LogView
{

    /// <summary>
    /// This class represents the LogView plugin.
    /// </summary>
    [PluginMetadata("T-Base Log View", "0.0.1", false, true, false, false, "pack://application:,,,/Peldetix.Toolbox.Plugin.LogView;component/Images/log.ico", "logview")]
    public class LogViewPlugin : IPlugin
    {
        // logger instance
        private static readonly ILog log = LogManager.GetLogger(typeof(LogViewPlugin));

        private readonly string id = null;

        /// <summary>
        /// Default c'tor.
        /// </summary>
        public LogViewPlugin()
        {
            // A new GUID per construction gives every plug-in instance a distinct
            // UniqueInstanceId.
            id = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// The unique instance ID of this log view
        /// </summary>
        public string UniqueInstanceId { get { return id; } }


        /// <summary>
        /// The ribbon collection
        /// </summary>
        public ObservableCollection<RibbonTabBase> TabCollection { get; private set; }

        /// <summary>
        /// Contains a reference to the application.
        /// </summary>
        public IApplication Application
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the status bar item collection
        /// </summary>
        public IReadOnlyCollection<IStatusBarItem> StatusBarItemCollection { get { return null; } }

        /// <summary>
        /// Gets the settings dialog collection
        /// </summary>
        public IReadOnlyCollection<ISettingsDialog> SettingsDialogCollection { get { return null; } }

        /// <summary>
        /// Initializes the plugin.
        /// </summary>
        /// <param name="parameter">Parameters to initialize the plugin.</param>
        public void Initialize(params object[] parameter)
        {
            // The viewer is looked up in a YALV folder beside the assembly that called Initialize,
            // not beside this plug-in's own assembly, so the bundled viewer must ship next to that
            // caller.
            var path = Path.Combine(Path.GetDirectoryName(Assembly.GetCallingAssembly().Location), "YALV", "YALV.exe");

            // This is the roaming ApplicationData folder despite the variable name; the log folder
            // is built under it.
            var localAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            if (File.Exists(path))
            {
                var startInfo = new ProcessStartInfo(path)
                {
                    Arguments = "\"" + Path.Combine(localAppDataPath, "Peldetix", "Log", "Pro") + "\""
                };

                log.Info($"Starting log viewer at location \"{path}\" with argument: \"{startInfo.Arguments}\"");

                // The viewer runs as a separate process that is not tracked or awaited, so closing
                // the application leaves it open.
                Process.Start(startInfo);
            }
            else
            {
                // A missing viewer is only logged; Initialize returns normally and the caller gets
                // no error.
                log.Error($"Log viewer not found on location {path}");
            }            
        }

        /// <summary>
        /// Returns the values of the plugin.
        /// </summary>
        /// <returns>Returns the values of the plugin.</returns>
        public object[] GetValues(params object[] args)
        {
            return null;
        }

        /// <summary>
        /// Determines wether the application will be closed or not.
        /// </summary>
        /// <returns>Returns true if the gui will be closed else false.</returns>
        public bool CanCloseApplication()
        {
            // This plug-in never blocks the application from closing.
            return true;
        }
    }
}
