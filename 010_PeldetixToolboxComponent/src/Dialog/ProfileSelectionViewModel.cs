/*
 * Backs a dialog that lets the user pick stored profiles and write them to a connected device. The
 * constructor loads every database profile into a source list, whose view is filtered by
 * SearchText and sorted by name on demand. The add and remove commands move ticked items between
 * that source list and a selection list. Export reads the device's current profiles as XML, asks
 * before overwriting any profile that matches, sends each accepted profile through the driver, and
 * moves each exported item back to the source list. Export is enabled only while a driver is set
 * and connected and the selection is not empty.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Device.Driver.Common;
using Peldetix.Toolbox.Component.Resources;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.MVVM.Extended;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using log4net;
namespace Peldetix.Toolbox.Component.Dialog
{
    public class ProfileSelectionViewModel : ViewModelBase
    {
        /// <summary>
        /// Pairs a Profile with its tick state. The same instance moves between the two
        /// collections, so its flag goes with it and is cleared on each move.
        /// </summary>
        public class SelectionSourceItem
        {
            public SelectionSourceItem( Profile item )
            {
                Item = item;
            }

            public bool IsSelected { get; set; }
            public Profile Item { get; private set; }
        }
        #region Fields
        private static readonly ILog log = LogManager.GetLogger(typeof( ProfileSelectionViewModel ));
        private string busyText;
        private IDriverBase driver;
        private bool isBusy;
        private readonly ObservableCollection<SelectionSourceItem> profileCollection;
        private string searchText;
        private readonly ObservableCollection<SelectionSourceItem> selectionCollection;
        #endregion
        #region Constructor
        /// <summary>
        /// In design mode this returns at once, leaving the collections, views and commands null.
        /// LoadData is async void, so the constructor returns before the profiles arrive. Each view
        /// is the collection's default WPF view, so a list bound to that collection shows the
        /// filter and sort set here.
        /// </summary>
        public ProfileSelectionViewModel(string id)
        {
            if ( IsInDesignMode )
                return;
            Id = id;
            profileCollection = new ObservableCollection<SelectionSourceItem>();
            ProfileViewSource = CollectionViewSource.GetDefaultView(profileCollection);
            // The predicate runs for each item when the view is built and again on every Refresh,
            // which the SearchText setter triggers.
            ProfileViewSource.Filter = DataFilterPredicate;
            selectionCollection = new ObservableCollection<SelectionSourceItem>();
            ProfileSelectionViewSource = CollectionViewSource.GetDefaultView(selectionCollection);
            InitializeCommands();
            LoadData();
        }
        #endregion
        #region Properties
        public RelayCommand AddSelectedItemsCommand { get; private set; }
        public string BusyText
        {
            get => busyText;
            private set
            {
                busyText = value;
                RaisePropertyChanged();
            }
        }
        public RelayCommand CancelCommand { get; private set; }
        /// <summary>
        /// Export's enable state depends on the driver, so assigning one re-evaluates
        /// ExportCommand. No PropertyChanged is raised here.
        /// </summary>
        public IDriverBase DeviceDriver
        {
            get => driver;
            set
            {
                driver = value;
                ExportCommand.RaiseCanExecuteChanged();
            }
        }
        public RelayCommand ExportCommand { get; private set; }
        public string Id { get; private set; }
        public bool IsBusy
        {
            get => isBusy;
            set
            {
                isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }
        public ICollectionView ProfileSelectionViewSource { get; private set; }
        public ICollectionView ProfileViewSource { get; private set; }
        public RelayCommand RemoveSelectedItemsCommand { get; private set; }
        public string SearchText
        {
            get => searchText;
            set
            {
                searchText = value;
                RaisePropertyChanged();
                ProfileViewSource.Refresh();
            }
        }
        public RelayCommand SortAscendingCommand { get; private set; }
        public RelayCommand SortDescendingCommand { get; private set; }
        #endregion
        #region Methods
        private void AddSelectedItemsCommadExecuted()
        {
            // The ToList snapshot is needed because the loop removes items from profileCollection,
            // and changing a collection while enumerating it directly throws.
            foreach ( SelectionSourceItem item in profileCollection.Where(s => s.IsSelected).ToList() )
            {
                item.IsSelected = false;
                selectionCollection.Add(item);
                if ( profileCollection.Contains(item) )
                    profileCollection.Remove(item);
            }
            // The selection count may have changed, and Export depends on it.
            ExportCommand.RaiseCanExecuteChanged();
        }
        private void CancelCommandExecuted()
        {
            // Disconnects only when a serial or USB link is open. Otherwise cancelling does
            // nothing here.
            if ( DeviceDriver != null )
                if ( DeviceDriver.IsSerialConnected || DeviceDriver.IsUsbConnected )
                    DeviceDriver.Disconnect();
        }
        /// <summary>
        /// Returns true when the profile should be written. Profiles with no match on the device
        /// return true at once. A TRMarkII export type matches on the GuidProfile element and any
        /// other type on Guid. The dialog answer is read right after Send, so only an answer
        /// delivered during Send counts. Otherwise dialogResult stays None and the method returns
        /// false.
        /// </summary>
        private bool CheckDeviceProfile(IEnumerable<XElement> deviceCollection, string guid, Profile profile)
        {
            bool res = true;
            bool isMultiport = driver.ExportType == DriverExportType.TRMarkII;
            XElement deviceData = null;
            if ( isMultiport )
                deviceData = deviceCollection.FirstOrDefault(p => p.Element("GuidProfile").Value == guid);
            else
                deviceData = deviceCollection.FirstOrDefault(p => p.Element("Guid").Value == guid);
            if ( deviceData != null )
            {
                string name = profile.Name;
                string content = string.Format(CultureInfo.InvariantCulture, StaticUi.OVERWRITE_PROFILE_CONFIRMATION,
                    name) + Environment.NewLine + StaticUi.REMOVE_PROFILE_CONFIRMATION;
                MessageBoxResult dialogResult = MessageBoxResult.None;
                Messenger.Default.Send(new QuestionDialogMessage(content, (r) =>
                {
                    dialogResult = r;
                }, MessageBoxButton.YesNo));
                // For multiport devices, "No" still returns true, so the profile is written
                // without deleting the existing one. For other devices, "No" returns false and the
                // profile is skipped.
                if ( isMultiport && dialogResult == MessageBoxResult.No )
                    return true;
                if ( dialogResult == MessageBoxResult.Yes )
                {
                    // "Yes" deletes the device copy first. If the delete fails, the user is warned
                    // and the profile is skipped.
                    if ( !DeviceDriver.DeleteProfile(guid) )
                    {
                        string warnString = string.Format(CultureInfo.InvariantCulture, StaticUi.DELETE_PROFILE_FAILED,
                            name, DeviceDriver.GetDeviceInfo());
                        Messenger.Default.Send(new WarningDialogMessage(warnString));
                        log.Warn(warnString);
                        return false;  // If we failed to remove profile we should stop here
                    }
                    else
                        res = true;   // And try to add it afterwards on export
                }
                else
                    res = false;   //  we shouldn't add it further
            }
            return res;
        }
        /// <summary>
        /// Matching is a case-insensitive substring test on the profile name. For example,
        /// SearchText "ab" keeps "Lab Profile", because "LAB PROFILE" contains "AB". A null or
        /// empty search keeps every item.
        /// </summary>
        private bool DataFilterPredicate(object item)
        {
            if ( string.IsNullOrEmpty(SearchText) )
                return true;
            string name = ((SelectionSourceItem)item).Item.Name.ToUpper(CultureInfo.InvariantCulture);
            string rank = SearchText.ToUpper(CultureInfo.InvariantCulture);
            return name.Contains(rank);
        }
        /// <summary>
        /// All three conditions must hold. Connection is checked only when a driver exists, which
        /// avoids a null dereference.
        /// </summary>
        private bool ExportCommandCanExecute()
        {
            bool isDriverExists = DeviceDriver != null;
            bool isItemsFound = selectionCollection.Count > 0;
            bool isconnected = false;
            if ( isDriverExists )
                isconnected = DeviceDriver.IsSerialConnected || DeviceDriver.IsUsbConnected;
            return isDriverExists && isItemsFound && isconnected;
        }
        /// <summary>
        /// Driver calls run on worker threads, so the dialog stays responsive while IsBusy shows
        /// the export message. Only CommunicationException is caught and shown. IsBusy is cleared
        /// in every case, but BusyText keeps the export message.
        /// </summary>
        private async void ExportCommandExecuted()
        {
            BusyText = StaticUi.DATA_EXPORT_MESSAGE;
            IsBusy = true;
            try
            {
                string deviceStringData = await Task.Run(() => DeviceDriver.GetProfiles());
                // Takes the "Profiles" elements directly under the root of the device's XML.
                // CheckDeviceProfile searches them by GUID.
                IEnumerable<XElement> profiles = XDocument.Parse(deviceStringData).Root.Elements("Profiles");
                // The loop runs over a snapshot because successful items are removed from
                // selectionCollection inside it. Failed imports stay in the selection with a
                // warning.
                foreach ( SelectionSourceItem item in selectionCollection.ToList() )
                {
                    if ( CheckDeviceProfile(profiles, item.Item.Guid.ToString(CultureInfo.InvariantCulture), item.Item) )
                    {
                        // Converts the profile into the string array format required by this
                        // driver's export type.
                        string[] exportArr = ProfileDataHandler.GetDriverCompatibleExportStringArray(item.Item, driver.ExportType);
                        bool isOk = await Task.Run(() => DeviceDriver.ImportData(exportArr));
                        if ( isOk )
                        {
                            if ( selectionCollection.Contains(item) )
                                selectionCollection.Remove(item);
                            if ( !profileCollection.Contains(item) )
                                profileCollection.Add(item);
                        }
                        else
                        {
                            string warnString = string.Format(CultureInfo.InvariantCulture, StaticUi.PROFILE_EXPORT_FAILED,
                                item.Item.Name);
                            Messenger.Default.Send(new WarningDialogMessage(warnString));
                            log.Warn(warnString);
                        }
                    }
                }
            }
            catch ( CommunicationException ce )
            {
                Messenger.Default.Send(new WarningDialogMessage(ce.Message));
            }
            finally
            {
                IsBusy = false;
            }
        }
        private void InitializeCommands()
        {
            SortAscendingCommand = new RelayCommand(SortAscendingCommandExecuted);
            SortDescendingCommand = new RelayCommand(SortDescendingCommandExecuted);
            AddSelectedItemsCommand = new RelayCommand(AddSelectedItemsCommadExecuted);
            RemoveSelectedItemsCommand = new RelayCommand(RemoveSelectedItemsCommandExecuted);
            CancelCommand = new RelayCommand(CancelCommandExecuted);
            ExportCommand = new RelayCommand(ExportCommandExecuted, ExportCommandCanExecute);
        }
        /// <summary>
        /// Clears any search before loading so that every loaded item passes the filter. The
        /// database context is disposed once the list is read. The busy state is reset in finally
        /// even if the query throws.
        /// </summary>
        private async void LoadData()
        {
            if ( !string.IsNullOrEmpty(SearchText) )
                SearchText = string.Empty;
            SetDataLoadingMode(true);
            try
            {
                using ( ToolboxDatabaseEntities context = new ToolboxDatabaseEntities() )
                {
                    List<Profile> data = await context.Profiles.ToListAsync();
                    // Appends to the existing contents without clearing or de-duplicating them. It
                    // is called only from the constructor.
                    data.ForEach(p => profileCollection.Add(new SelectionSourceItem(p)));
                }
            }
            finally
            {
                SetDataLoadingMode(false);
            }
        }
        /// <summary>
        /// Mirrors the add command: ticked selection items return unticked to the source list, and
        /// Export is then re-evaluated.
        /// </summary>
        private void RemoveSelectedItemsCommandExecuted()
        {
            foreach ( SelectionSourceItem item in selectionCollection.Where(s => s.IsSelected).ToList() )
            {
                item.IsSelected = false;
                profileCollection.Add(item);
                if ( selectionCollection.Contains(item) )
                    selectionCollection.Remove(item);
            }
            ExportCommand.RaiseCanExecuteChanged();
        }
        /// <summary>
        /// The message text is set before IsBusy, so the busy indicator already has its message
        /// when it appears. Leaving loading mode clears both.
        /// </summary>
        private void SetDataLoadingMode(bool loading)
        {
            if ( loading )
            {
                BusyText = StaticUi.LOADING;
                IsBusy = true;
            }
            else
            {
                BusyText = null;
                IsBusy = false;
            }
        }
        private void SortAscendingCommandExecuted()
        {
            ProfileViewSource.SortDescriptions.Clear();
            // Sorts by the nested property path "Item.Name". Clearing first keeps a single sort
            // key, so switching between ascending and descending replaces the previous sort
            // instead of adding to it.
            ProfileViewSource.SortDescriptions.Add(new SortDescription($"{nameof(SelectionSourceItem.Item)}.{nameof(Profile.Name)}", ListSortDirection.Ascending));
        }
        private void SortDescendingCommandExecuted()
        {
            ProfileViewSource.SortDescriptions.Clear();
            ProfileViewSource.SortDescriptions.Add(new SortDescription($"{nameof(SelectionSourceItem.Item)}.{nameof(Profile.Name)}", ListSortDirection.Descending));
        }
        #endregion
    }
}
