/*
 * Lists the stored Atos devices, restores and saves the chosen device, and shows the device
 * entries of its members. Choosing a device stores its id in the application settings, sends a
 * notification and starts an asynchronous detail load. A version counter ensures that only the
 * newest load fills the detail list. After the edit dialog closes, the device list is reloaded,
 * and the selection made in this session is preferred over the stored setting.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Module.Atos.Resources;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Settings = Peldetix.Toolbox.Module.Atos.Properties.Settings;

namespace Peldetix.Toolbox.Module.Atos.ViewModel
{
    /// <summary>
    /// The settings view model.
    /// </summary>
    public class SettingsViewModel : ViewModelBase
    {
        #region Fields
        AtosDevice currentSelection;
        /// <summary>
        /// Holds the id of the last non-null selection; it survives reloads and takes priority over
        /// the settings value in InitializeCollectionAsync.
        /// </summary>
        int? lastAtosDeviceSelectionId;
        /// <summary>
        /// Incremented by each detail load; an older load that finds a different value after an
        /// await stops adding rows.
        /// </summary>
        int detailLoadVersion;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsViewModel"/> class.
        /// </summary>
        public SettingsViewModel()
        {
            // In design mode no collections or command are created, so they stay null.
            if (IsInDesignMode)
                return;

            DeviceCollection = new ObservableCollection<AtosDevice>();
            AtosDetailCollection = new ObservableCollection<Tuple<string, string, string>>();
            EditCommand = new RelayCommand(EditCommandExecuted);
            InitializeCollectionAsync();
        }
        #endregion Constructors

        #region Public Properties
        /// <summary>
        /// Gets the atos device collection.
        /// </summary>
        public ObservableCollection<AtosDevice> DeviceCollection { get; private set; }

        /// <summary>
        /// Gets or sets the atos device selection.
        /// </summary>
        public AtosDevice DeviceSelection
        {
            get { return currentSelection; }
            set
            {
                if (currentSelection != value)
                {
                    currentSelection = value;
                    RaisePropertyChanged("DeviceSelection");

                    // A null selection is stored as -1, and the settings are saved on every
                    // change, not only when the id differs.
                    if (value == null)
                        Settings.Default.AtosDeviceSelectionId = -1;
                    else if (currentSelection.Id != Settings.Default.AtosDeviceSelectionId)
                        Settings.Default.AtosDeviceSelectionId = currentSelection.Id;

                    Settings.Default.Save();
                    // Listeners registered for this token on the default messenger are told that
                    // the selection changed.
                    Messenger.Default.Send(new NotificationMessage("{3BFA09C2-C8D7-40A8-8259-BCEC3F93030B}"));
                    // This call is not awaited, so the setter returns before the details are
                    // loaded; the version check inside discards results from an earlier selection.
                    UpdateAtosDetailViewAsync();

                    if (currentSelection != null)
                        lastAtosDeviceSelectionId = currentSelection.Id;
                }
            }
        }

        /// <summary>
        /// Gets the edit command.
        /// </summary>
        public RelayCommand EditCommand { get; private set; }

        /// <summary>
        /// Gets the atos detail collection.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public ObservableCollection<Tuple<string, string, string>> AtosDetailCollection { get; private set; }
        #endregion Public Properties

        #region Private Methods
        private async void InitializeCollectionAsync()
        {
            DeviceCollection.Clear();
            using (var context = new ToolboxDatabaseEntities())
            {
                // Fill combo box.
                var query = await context.AtosDeviceSet.ToListAsync();
                query.ForEach(d => DeviceCollection.Add(d));

                // The selection is chosen in this order: the id picked earlier in this session,
                // then the id stored in settings, then the first device. With an empty table the
                // selection becomes null.
                var device = DeviceCollection.SingleOrDefault(d => d.Id == Settings.Default.AtosDeviceSelectionId);

                if (lastAtosDeviceSelectionId.HasValue)
                {
                    var savedDevice = DeviceCollection.SingleOrDefault(d => d.Id == lastAtosDeviceSelectionId.Value);
                    DeviceSelection = savedDevice ?? DeviceCollection.FirstOrDefault();
                }
                else
                {
                    DeviceSelection = device ?? DeviceCollection.FirstOrDefault();
                }
            }
        }

        private void EditCommandExecuted()
        {
            Size size = new Size(780, 480);
            View.ConfigurationView configView = null;

            if (DeviceSelection != null)
                configView = new View.ConfigurationView(DeviceSelection.Id);
            else
                configView = new View.ConfigurationView(null);

            Messenger.Default.Send(new CustomContentDialog(StaticUi.EDITOR_TITLE_EDIT_DEVICE, size, configView, (r) =>
            {
                // The list is reloaded whatever the dialog returned.
                InitializeCollectionAsync();
            }));
        }

        private async void UpdateAtosDetailViewAsync()
        {
            // Example: selecting A sets the version to 1, and selecting B before A's FindAsync
            // completes sets it to 2. A's load then sees 1 != 2 and adds nothing, so only B's
            // members appear.
            var version = ++detailLoadVersion;
            AtosDetailCollection.Clear();

            if (DeviceSelection != null)
            {
                using (var context = new ToolboxDatabaseEntities(true))
                {
                    var dbDevice = await context.AtosDeviceSet.FindAsync(DeviceSelection.Id);

                    if (dbDevice != null && version == detailLoadVersion)
                    {
                        foreach (var m in dbDevice.AtosMember)
                        {
                            var tuple = await GetTupleAsync(m);
                            if (version != detailLoadVersion)
                                return;
                            if (tuple != null)
                                AtosDetailCollection.Add(tuple);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the member's Device on a thread-pool thread and returns its Name and Serial
        /// together with the member's Interface; a member without a Device gives null, which the
        /// caller skips.
        /// </summary>
        private static async Task<Tuple<string, string, string>> GetTupleAsync(AtosMember member)
        {
            Tuple<string, string, string> tuple = null;

            await Task.Run(() =>
            {
                if (member.Device != null)
                    tuple = Tuple.Create(member.Device.Name, member.Device.Serial, member.Interface);
            });

            return tuple;
        }
        #endregion Private Methods
    }
}
