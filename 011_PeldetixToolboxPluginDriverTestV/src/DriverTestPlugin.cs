/*
 * Each plug-in instance gets a new GUID as its id. Initialize stores that id in the shared
 * Controller singleton and builds the application view and the one ribbon tab only on its first
 * call. CanCloseApplication raises the controller's closing event and always lets the application
 * close. The status bar and settings collections and GetValues all give null.
 */
namespace Peldetix.Toolbox.Plugin.DriverTest
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows.Controls;

    using Peldetix.Toolbox.Extensibility;
    using Peldetix.Toolbox.Plugin.DriverTest.Views;

    /// <summary>
    ///     Driver test plug-in: a console on the device drivers (raw commands, configuration, help,
    ///     firmware update, result monitor, driver event log). Opened from the application menu.
    /// </summary>
    [PluginMetadata(NAME, "0.1.0", false, true, false, false, "pack://application:,,,/Peldetix.Toolbox.Plugin.DriverTestV;component/Images/drivertest.ico", "drivertest")]
    public class DriverTestPlugin : IPlugin
    {
        /// <summary>
        /// A constant because the metadata attribute needs it as an argument; it also names the
        /// application and the tab.
        /// </summary>
        private const string NAME = "Driver Test";

        public DriverTestPlugin()
        {
            this.UniqueInstanceId = Guid.NewGuid().ToString();
        }

        public string UniqueInstanceId { get; }

        public ObservableCollection<RibbonTabBase> TabCollection { get; private set; }

        public IApplication Application { get; private set; }

        public IReadOnlyCollection<IStatusBarItem> StatusBarItemCollection => null;

        public IReadOnlyCollection<ISettingsDialog> SettingsDialogCollection => null;

        /// <summary>
        ///     Builds the tab and the view once; later calls (each menu click) keep them.
        /// </summary>
        public void Initialize(params object[] parameter)
        {
            // TabCollection is only set in the last step, so once it is set every later call
            // returns here.
            if (this.TabCollection != null)
            {
                return;
            }

            // The singleton holds one id, so a second plug-in instance would overwrite it.
            Controller.Instance.ModuleId = this.UniqueInstanceId;
            this.Application = new Extensibility.Application
            {
                ApplicationName = NAME,
                CurrentModuleID = this.UniqueInstanceId,
                ApplicationView = new ContentControl { Content = new ApplicationView() },
            };
            this.TabCollection = new ObservableCollection<RibbonTabBase>
            {
                new RibbonTabBase(NAME, this.UniqueInstanceId) { Header = NAME, Content = new DriverSelectionView() },
            };
        }

        public object[] GetValues(params object[] args)
        {
            return null;
        }

        public bool CanCloseApplication()
        {
            // Subscribers to ModuleIsClosing are told first; closing is never vetoed.
            Controller.Instance.CloseModule();
            return true;
        }
    }
}
