using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Peldetix.Toolbox.Extensibility;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Module.Data.Properties;
using Peldetix.Toolbox.Module.Data.View;
using Peldetix.Toolbox.Module.Data.View.SettingsView;

namespace Peldetix.Toolbox.Module.Data
{
    /// <summary>
    /// The data module: the host loads it first under the key "dataview"; its tabs lead the ribbon
    /// and its view is the main content whenever no profile is opened.
    /// </summary>
    [PluginMetadata("Data", "3.2.0", true, false, false, false,
        "pack://application:,,,/Peldetix.Toolbox.Module.Data;component/Images/module.png", "dataview")]
    public class Plugin : IPlugin
    {
        private const string NAME = "Data";

        private readonly string id;

        public Plugin()
        {
            this.id = Guid.NewGuid().ToString();

            // Upgrade copies values from the previous settings version once; unit tests skip it.
            if (Settings.Default.IsSettingsUpgradeNeeded && !UnitTestDetector.IsInUnitTest)
            {
                Settings.Default.Upgrade();
                Settings.Default.IsSettingsUpgradeNeeded = false;
                Settings.Default.Save();
            }

            // The tabs carry the module name and id, so the host shows this module's view when
            // one of them is selected.
            this.TabCollection = new ObservableCollection<RibbonTabBase>
            {
                new DataRibbonTab(NAME, this.id),
                new ReportRibbonTab(NAME, this.id)
            };

            this.Application = new Extensibility.Application
            {
                ApplicationName = NAME,
                CurrentModuleID = this.id,
                ApplicationView = new ApplicationView()
            };

            var settingsDialog = new SettingsDialog
            {
                ApplicationName = NAME,
                CurrentModuleID = this.id,
                DialogView = new HeatRunTestSettingsView(),
                Title = Resources.StaticUi.HEAT_RUN_TEST,
                Icon = GetIcon()
            };

            this.SettingsDialogCollection = new ReadOnlyCollection<ISettingsDialog>(new List<ISettingsDialog> { settingsDialog });
        }

        public string UniqueInstanceId => this.id;

        public ObservableCollection<RibbonTabBase> TabCollection { get; }

        public IApplication Application { get; }

        public IReadOnlyCollection<IStatusBarItem> StatusBarItemCollection => null;

        public IReadOnlyCollection<ISettingsDialog> SettingsDialogCollection { get; }

        public void Initialize(params object[] parameter)
        {
            // Everything is set up in the constructor.
        }

        public object[] GetValues(params object[] args)
        {
            return null;
        }

        public bool CanCloseApplication()
        {
            return true;
        }

        private static Image GetIcon()
        {
            var bmp = new BitmapImage();
            bmp.BeginInit();
            bmp.UriSource = new Uri("pack://application:,,,/Peldetix.Toolbox.Module.Data;component/Images/module.png", UriKind.RelativeOrAbsolute);
            bmp.EndInit();
            bmp.Freeze();
            return new Image { Source = bmp };
        }
    }
}
