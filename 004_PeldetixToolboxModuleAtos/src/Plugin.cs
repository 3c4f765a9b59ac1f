using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Library.Device.Atos;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Module.Atos.Properties;
using Peldetix.Toolbox.Module.Atos.View;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Peldetix.Toolbox.Extensibility;
using System.Windows.Media.Imaging;
using System.Windows.Controls;

namespace Peldetix.Toolbox.Module.Atos
{
    [PluginMetadata("Atos", "3.1.0", false, false, false, true,
        "pack://application:,,,/Peldetix.Toolbox.Module.Atos;component/Images/module.png", "atos")]
    public class Plugin : IPlugin
    {
        private readonly string id;

        /// <summary>
        /// Every plug-in instance hands out the same shared manager.
        /// </summary>
        private readonly IAtosManager atosManager = AtosManager.Instance;

        public Plugin()
        {
            this.id = Guid.NewGuid().ToString();

            // Upgrade copies values from the previous settings version; clearing the flag and
            // saving keeps it to a single run, and unit tests skip it to avoid touching user
            // settings.
            if (Settings.Default.IsSettingsUpgradeNeeded == true && !UnitTestDetector.IsInUnitTest)
            {
                Settings.Default.Upgrade();
                Settings.Default.IsSettingsUpgradeNeeded = false;
                Settings.Default.Save();
            }

            // Both steps run in the constructor, so the messenger handler and settings dialog
            // exist before Initialize is called.
            this.InitializeMessenger();
            this.InitializeSettingsDialog();
        }

        /// <summary>
        /// A unique instance id of the plugin.
        /// </summary>
        public string UniqueInstanceId
        {
            get
            {
                return this.id;
            }
        }

        /// <summary>
        /// A collection of ribbon tabs, which are provided by the plugin. It can be empty.
        /// </summary>
        public ObservableCollection<RibbonTabBase> TabCollection
        {
            get;
            private set;
        } // ATOS module doesn't have UI functions.

        /// <summary>
        /// The application instance, which provides base functionality for communication and so on.
        /// </summary>
        public IApplication Application
        {
            get
            {
                return null; // ATOS module doesn't use the application provided by Toolbox.
            }
        }

        /// <summary>
        /// Status bar items of the plugin. It can be empty.
        /// </summary>
        public IReadOnlyCollection<IStatusBarItem> StatusBarItemCollection
        {
            get
            {
                return null; // ATOS module doesn't have UI functions.
            }
        }

        /// <summary>
        /// Settings dialog of the plugin. It can be empty.
        /// </summary>
        public IReadOnlyCollection<ISettingsDialog> SettingsDialogCollection
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes the plugin with a given list of parameters.
        /// </summary>
        /// <param name="parameter">Parameters for module initialization.</param>
        public void Initialize(params object[] parameter)
        {
            // Nothing to initialize in this phase.
        }

        /// <summary>
        /// Returns the interface instances provided by the plugin.
        /// </summary>
        /// <param name="args">Argument list, which holds interface types as arguments.</param>
        /// <returns>Array holding the Atos manager instance.</returns>
        public object[] GetValues(params object[] args)
        {
            // The arguments are ignored; the manager is always the only value returned, whatever
            // interface types are asked for.
            return new object[] { this.atosManager };
        }

        /// <summary>
        /// Method will be called when the main window closes to check if application can be closed
        /// or if something needs to be finished - otherwise cancel should be true.
        /// </summary>
        /// <returns>Returns true if application can be closed, otherwise false.</returns>
        public bool CanCloseApplication()
        {
            return true;
        }

        private void InitializeSettingsDialog()
        {
            var sd = new SettingsDialog()
            {
                ApplicationName = "Atos",
                CurrentModuleID = this.id,
                DialogView = new SettingsView(),
                Title = Peldetix.Toolbox.Module.Atos.Resources.StaticUi.ATOS_SETTINGS_WINDOW_TITLE,
                Icon = GetIcon()
            };

            var sdList = new List<ISettingsDialog> { sd };

            this.SettingsDialogCollection = new ReadOnlyCollection<ISettingsDialog>(sdList);
        }

        private static Image GetIcon()
        {
            var bmp = new BitmapImage();
            bmp.BeginInit();
            bmp.UriSource = new Uri("pack://application:,,,/Peldetix.Toolbox.Module.Atos;component/Images/module.png", UriKind.RelativeOrAbsolute);
            bmp.EndInit();
            // Freezing makes the bitmap read-only so it can be shared across threads.
            bmp.Freeze();
            return new Image() { Source = bmp };
        }

        private void InitializeMessenger()
        {
            // The handler replies only to the message whose notification matches this key; any
            // other NotificationMessageAction<int?> is ignored.
            Messenger.Default.Register<NotificationMessageAction<int?>>(this, message =>
            {
                if (message.Notification == "{9DBE9D91-EE2C-4454-8AFB-16A89158920F}")
                {
                    int id = Settings.Default.AtosDeviceSelectionId;
                    // Any negative stored Id is reported as null, meaning no selection; 0 and
                    // above pass through.
                    int? result = (id > -1) ? (int?)id : null;
                    message.Execute(result);
                }
            });
        }
    }
}
