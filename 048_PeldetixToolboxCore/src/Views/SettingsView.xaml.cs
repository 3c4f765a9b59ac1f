using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Peldetix.Toolbox.Core.ViewModels.SettingsViewModel;
using Peldetix.Toolbox.Extensibility;

namespace Peldetix.Toolbox.Core.Views
{
    /// <summary>
    /// Settings dialog of tbase.exe: the database connection and data directory, the language and
    /// formats, and the settings pages the modules and plug-ins offer in their
    /// SettingsDialogCollection.
    /// </summary>
    public partial class SettingsView : Window
    {
        private readonly DatabaseSettingsViewModel databaseSettings;

        public SettingsView(Window owner)
        {
            InitializeComponent();
            Owner = owner;

            databaseSettings = new DatabaseSettingsViewModel();
            databaseTab.DataContext = databaseSettings;
            passwordBox.Password = databaseSettings.Password ?? string.Empty;
            localizationTab.DataContext = new LocalizationSettingsViewModel();

            AddSettingsDialogs(ModuleController.Instance);
            AddSettingsDialogs(PluginController.Instance);
        }

        /// <summary>
        /// The profile editor is created by the host for each opened profile, so it is left out
        /// here.
        /// </summary>
        private void AddSettingsDialogs(IModuleController controller)
        {
            if (controller.Collection == null)
            {
                return;
            }

            foreach (var item in controller.Collection.Where(m => m.Metadata.Key != "profile_edit"))
            {
                var dialogs = item.Value.SettingsDialogCollection;
                if (dialogs == null)
                {
                    continue;
                }

                foreach (var dialog in dialogs)
                {
                    var tab = new TabItem { Header = dialog.Title, Content = dialog.DialogView };
                    settingsTabs.Items.Add(tab);

                    // The module keeps its page for the next opening of this dialog.
                    Closed += (s, e) => tab.Content = null;
                }
            }
        }

        private void PasswordChanged(object sender, RoutedEventArgs e)
        {
            databaseSettings.Password = passwordBox.Password;
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
