/*
 * Removes the CommonFiles folder under the app domain's DataDirectory when the host initializes
 * the plugin. Apart from a per-instance id, its other members return null or defaults.
 */
using Peldetix.Toolbox.Extensibility;
using System;
using System.Collections.Generic;
using System.IO;

namespace Peldetix.Toolbox.Plugin.UpdateFix
{
    [PluginMetadata("UpdateFix", "0.0.1", false, false, false, true, " ", "updatefix")]
    public class Plugin : IPlugin
    {
        private readonly String id;

        public Plugin()
        {
            // A new GUID per construction gives each instance a distinct UniqueInstanceId.
            this.id = Guid.NewGuid().ToString();
        }

        public String UniqueInstanceId { get { return this.id; } }
        public System.Collections.ObjectModel.ObservableCollection<RibbonTabBase> TabCollection { get; private set; }
        public IApplication Application { get { return null; } }
        public IReadOnlyCollection<IStatusBarItem> StatusBarItemCollection { get { return null; } }
        public IReadOnlyCollection<ISettingsDialog> SettingsDialogCollection { get { return null; } }

        public void Initialize(params Object[] parameter)
        {
            // GetData returns Object, hence the cast; if DataDirectory is unset, Path.Combine
            // receives null and throws ArgumentNullException.
            String commonFilesDirectoryPath = Path.Combine((String)AppDomain.CurrentDomain.GetData("DataDirectory"),
                "CommonFiles");

            if (Directory.Exists(commonFilesDirectoryPath))
                Directory.Delete(commonFilesDirectoryPath, true);

        }

        public Object[] GetValues(params object[] args)
        {
            return null;
        }

        public bool CanCloseApplication()
        {
            // Always true, so this plugin never blocks shutdown.
            return true;
        }

    }
}
