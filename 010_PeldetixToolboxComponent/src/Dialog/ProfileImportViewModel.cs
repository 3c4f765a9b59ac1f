/*
 * Lets the user browse profiles from one of three sources: a ".prof" zip archive, a folder on disk
 * or a connected device driver. The user then drills into a profile's trafo checks and their
 * measurement headers, and can import, merge or delete the selection. The constructor used fixes
 * the source kind: the id-only constructor picks Device and waits for DeviceDriver to be assigned,
 * while the path constructor picks Archive or FileSystem and loads at once. Picking a profile
 * loads its trafo checks, and picking a trafo check loads its headers into ResultCollection. Each
 * non-null pick also becomes CurrentSelectedObject, which gates the Import, Merge and Delete
 * commands. An archive is unpacked into a temp folder that Cleanup removes.
 */
namespace Peldetix.Toolbox.Component.Dialog
{
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Ioc;
    using GalaSoft.MvvmLight.Messaging;
    using log4net;
    using Peldetix.DataAdapter;
    using Peldetix.Device.Driver.Common;
    using Peldetix.Toolbox.Database.Entities;
    using Peldetix.Toolbox.Library;
    using Peldetix.Toolbox.Library.Data;
    using Peldetix.Toolbox.Library.Helpers;
    using Peldetix.Toolbox.Library.MessageHandling;
    using Peldetix.Toolbox.Library.MVVM.Extended;
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Threading;
    using System.Xml.Linq;
    using Resources = Peldetix.Toolbox.Component.Resources;

    public class ProfileImportViewModel : ViewModelBase
    {
        /// <summary>
        /// Compared case-insensitively against the end of the path, so "data.PROF" also selects
        /// Archive mode.
        /// </summary>
        private const string PROF = ".prof";
        /// <summary>
        /// Serves as the profile section title in Device mode and as the element local name that
        /// DeleteElementCommand routes to profile removal.
        /// </summary>
        private const string PROFILES = "Profiles";
        /// <summary>
        /// Element local name that marks a selected trafo check; it enables MergeCommand and routes
        /// deletion to RemoveTrafoCheck.
        /// </summary>
        private const string TRAFO_CHECK = "TrafoCheck";
        private static readonly ILog log = LogManager.GetLogger(typeof(ProfileImportViewModel));
        /// <summary>
        /// Last non-null profile or trafo check picked. Neither selection setter assigns null here,
        /// so clearing a selection leaves this pointing at the previous element.
        /// </summary>
        private XElement current;
        private IDriverBase driver;
        private string globalBusyMessage;
        private string importpath;
        private ImportType importType;

        private bool isBusy;
        private bool isMeasurementHeadersLoading;
        private bool isProfileDataLoading;
        private bool isTrafoCheckDataLoading;
        private readonly object mlock;
        private XElement profileSelection;
        /// <summary>
        /// Assigned only by ReadDataFromArchive and null in the other modes. Directory.Exists
        /// returns false for null, so Cleanup then deletes nothing.
        /// </summary>
        private string tempFolder;
        private XElement trafoCheckSelection;
        /// <summary>
        /// Header document of the selected trafo check; its root's children fill ResultCollection,
        /// and GetSelectedTrafoCheckType inspects it.
        /// </summary>
        private XDocument xmlMeasurementDataSource;
        /// <summary>
        /// Trafo check document of the selected profile; its root's children fill
        /// TrafoCheckCollection.
        /// </summary>
        private XDocument xmlProfileDataSource;
        /// <summary>
        /// Profile list document; its root's children fill ProfileCollection.
        /// </summary>
        private XDocument xmlProfileSource;

        /// <summary>
        /// Collections and commands are created first because every selection setter and loader
        /// touches them. Nothing loads here; in Device mode loading starts only when a connected
        /// DeviceDriver is assigned.
        /// </summary>
        public ProfileImportViewModel(string id)
        {
            this.mlock = new object();
            this.Id = id;

            this.ProfileCollection = new ObservableCollection<XElement>();
            this.TrafoCheckCollection = new ObservableCollection<XElement>();
            this.ResultCollection = new ObservableCollection<XElement>();

            this.InitializeCommands();
            this.importType = ImportType.Device;
        }

        /// <summary>
        /// The chained constructor runs first, so importType is briefly Device before being
        /// overwritten. The Archive and FileSystem branches of the loader contain no await, so
        /// extraction and scanning finish before this constructor returns.
        /// </summary>
        public ProfileImportViewModel(string path, string id)
            : this(id)
        {
            // Example: "C:\x\a.prof" gives Archive; a folder path such as "C:\x\profiles" gives
            // FileSystem.
            if (path.EndsWith(PROF, StringComparison.OrdinalIgnoreCase))
            {
                this.importType = ImportType.Archive;
            }
            else
            {
                this.importType = ImportType.FileSystem;
            }
            // Must be stored before the load call, because both file branches and
            // ProfileSectionTitle read it.
            this.importpath = path;

            this.GetPofileDataAsync();
        }

        private enum ImportType
        {
            None,
            Archive,
            FileSystem,
            Device
        }

        public RelayCommand CancelCommand { get; private set; }

        /// <summary>
        /// Re-queries CanExecute of the three commands only when the reference actually changes. No
        /// PropertyChanged is raised for this property.
        /// </summary>
        public XElement CurrentSelectedObject
        {
            get => this.current;
            set
            {
                if (this.current != value)
                {
                    this.current = value;
                    ImportCommand.RaiseCanExecuteChanged();
                    MergeCommand.RaiseCanExecuteChanged();
                    DeleteElementCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public RelayCommand DeleteElementCommand { get; private set; }

        /// <summary>
        /// Every assignment, including null or the same driver, empties all lists and selections.
        /// Profiles are fetched only when the driver reports a serial or USB connection.
        /// </summary>
        public IDriverBase DeviceDriver
        {
            get => this.driver;
            set
            {
                this.driver = value;
                this.ClearSelectionsAndSources();

                if (this.driver != null && (this.driver.IsSerialConnected || this.driver.IsUsbConnected))
                {
                    this.GetPofileDataAsync();
                }
            }
        }

        public string GlobalBusyMessage
        {
            get => this.globalBusyMessage;
            private set
            {
                this.globalBusyMessage = value;
                RaisePropertyChanged(nameof(GlobalBusyMessage));
            }
        }

        public string Id { get; private set; }

        public RelayCommand ImportCommand { get; private set; }

        public bool IsBusy
        {
            get => this.isBusy;
            set
            {
                this.isBusy = value;
                RaisePropertyChanged(nameof(IsBusy));
            }
        }

        public bool IsMeasurementHeadersLoading
        {
            get => this.isMeasurementHeadersLoading;
            private set
            {
                this.isMeasurementHeadersLoading = value;
                RaisePropertyChanged(nameof(IsMeasurementHeadersLoading));
            }
        }

        public bool IsProfileDataLoading
        {
            get => this.isProfileDataLoading;
            private set
            {
                this.isProfileDataLoading = value;
                RaisePropertyChanged(nameof(IsProfileDataLoading));
            }
        }

        public bool IsTrafoCheckDataLoading
        {
            get => this.isTrafoCheckDataLoading;
            private set
            {
                this.isTrafoCheckDataLoading = value;
                RaisePropertyChanged(nameof(IsTrafoCheckDataLoading));
            }
        }

        public RelayCommand MergeCommand { get; private set; }

        public ObservableCollection<XElement> ProfileCollection { get; private set; }
        public string ProfileSectionTitle
        {
            get
            {
                // Device mode shows the fixed "Profiles" text; otherwise the title quotes the
                // source path, for example Source: "C:\x\a.prof".
                if (this.importType == ImportType.Device)
                {
                    return PROFILES;
                }

                return "Source: \"" + this.importpath + "\"";
            }
        }

        /// <summary>
        /// Assigning null still calls LoadTrafoChecksAsync, which then skips loading and leaves the
        /// trafo check lists as they were.
        /// </summary>
        public XElement ProfileSelection
        {
            get => this.profileSelection;
            set
            {
                this.profileSelection = value;
                RaisePropertyChanged(nameof(ProfileSelection));

                if (value != null)
                {
                    this.CurrentSelectedObject = value;
                }

                // Fire-and-forget: the async void call returns at its first await, so the setter
                // does not wait for the checks to arrive.
                this.LoadTrafoChecksAsync();
            }
        }

        public RelayCommand ProfileSelectionCommand { get; private set; }

        public ObservableCollection<XElement> ResultCollection { get; private set; }

        public ObservableCollection<XElement> TrafoCheckCollection { get; private set; }

        public XElement TrafoCheckSelection
        {
            get => this.trafoCheckSelection;
            set
            {
                this.trafoCheckSelection = value;
                RaisePropertyChanged(nameof(TrafoCheckSelection));

                if (value != null)
                {
                    this.CurrentSelectedObject = value;
                }

                // Same fire-and-forget pattern as the profile setter, loading headers for the new
                // check.
                this.TrafoCheckSelectionChanged();
            }
        }

        /// <summary>
        /// Deletes the extracted archive folder with all its content.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            if (Directory.Exists(this.tempFolder))
            {
                Directory.Delete(this.tempFolder, recursive: true);
            }
        }

        /// <summary>
        /// Disconnects a still-connected driver before the shared cleanup.
        /// </summary>
        private void CancelCommandExecuted()
        {
            if (this.driver?.IsConnected == true)
            {
                this.driver.Disconnect();
            }
            this.Cleanup();
        }

        /// <summary>
        /// Selections are nulled before their collections are cleared. Their setters start the
        /// loaders, which see a null selection and load nothing.
        /// </summary>
        private void ClearSelectionsAndSources()
        {
            this.ResultCollection.Clear();
            this.TrafoCheckSelection = null;
            this.TrafoCheckCollection.Clear();

            this.ProfileSelection = null;
            this.ProfileCollection.Clear();
        }

        private bool DeleteElementCommandCanExecute()
        {
            return this.CurrentSelectedObject != null;
        }

        /// <summary>
        /// Routes by the selected element's local name; any name other than the two constants does
        /// nothing.
        /// </summary>
        private void DeleteElementCommandExecuted()
        {
            if (this.CurrentSelectedObject != null)
            {
                switch (this.CurrentSelectedObject.Name.LocalName)
                {
                    case PROFILES:
                        this.RemoveProfileAsync();
                        break;

                    case TRAFO_CHECK:
                        this.RemoveTrafoCheck();
                        break;
                }
            }
        }

        /// <summary>
        /// Fills xmlProfileSource according to importType and then rebuilds ProfileCollection from
        /// it. In Device mode the driver call runs on the thread pool. A null or empty reply,
        /// including when no driver is set, leaves xmlProfileSource unchanged, so the rebuild shows
        /// whatever document it held before. The loading flag is reset in the finally block even if
        /// parsing throws.
        /// </summary>
        private async void GetPofileDataAsync()
        {
            try
            {
                this.IsProfileDataLoading = true;
                switch (this.importType)
                {
                    case ImportType.Archive:
                        this.ReadDataFromArchive();
                        break;

                    case ImportType.Device:
                        string profiles = await Task.Run(() => this.driver?.GetProfiles());

                        if (!string.IsNullOrEmpty(profiles))
                        {
                            this.xmlProfileSource = XDocument.Parse(profiles);
                        }

                        break;

                    case ImportType.FileSystem:
                        if (!string.IsNullOrEmpty(this.importpath))
                        {
                            this.xmlProfileSource = XmlFileHandler.GetXmlProfileFiles(this.importpath);
                        }

                        break;

                    default:
                        break;
                }

                this.InitProfileCollectionView();
            }
            finally
            {
                this.IsProfileDataLoading = false;
            }
        }

        /// <summary>
        /// Returns null when the selection has no "Guid" element or it is empty. With no driver,
        /// the null-conditional call also makes the task result null.
        /// </summary>
        private async Task<string> GetProfileDataAsync()
        {
            string profileId = this.ProfileSelection.Element("Guid")?.Value;

            if (!string.IsNullOrEmpty(profileId))
            {
                return await Task.Run(() => this.driver?.ExportData(profileId));
            }

            return null;
        }

        /// <summary>
        /// Builds a Profile from the selected source without importing it; the merge flow uses it
        /// to look for compatible profiles. The file modes pass the directory holding the
        /// selection's "Filename" file, so "C:\t\p1\profile.xml" gives "C:\t\p1". Device mode
        /// exports the profile from the driver and feeds its UTF-8 bytes through a memory stream.
        /// </summary>
        private async Task<Profile> GetTempProfileObjectAsync()
        {
            this.IsBusy = true;
            Profile destination = null;

            try
            {
                switch (this.importType)
                {
                    case ImportType.Archive:
                    case ImportType.FileSystem:
                        {
                            this.GlobalBusyMessage = Resources.StaticUi.IMPORTING_DATA;
                            var path = this.ProfileSelection.Element("Filename").Value;
                            var dir = new FileInfo(path).Directory.FullName;
                            destination = await Task.Run(() => ProfileDataHandler.GetProfile(dir, true));
                        }
                        break;

                    case ImportType.Device:
                        {
                            this.GlobalBusyMessage = Resources.StaticUi.RETREIVING_DATA;
                            var profileData = await this.GetProfileDataAsync();

                            this.GlobalBusyMessage = Resources.StaticUi.IMPORTING_DATA;
                            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(profileData)))
                            {
                                destination = await Task.Run(() => ProfileDataHandler.GetProfile(stream, true));
                            }
                        }
                        break;

                    default:
                        break;
                }

                return destination;
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// The collection is rebuilt only for a non-empty reply. Otherwise it stays as
        /// LoadTrafoChecksAsync left it, which is empty.
        /// </summary>
        private async Task GetTrafoChecksFromDeviceAsync()
        {
            var profileId = this.ProfileSelection.Element("Guid").Value;
            var profileData = await Task.Run(() => this.driver?.GetTrafoCheck(profileId));

            if (!string.IsNullOrEmpty(profileData))
            {
                this.xmlProfileDataSource = XDocument.Parse(profileData);
                this.InitTrafoCheckCollectionView();
            }
        }

        /// <summary>
        /// Archive and FileSystem modes read trafo checks from the directory of the profile's file,
        /// keyed by the profile's "ProfilId" element.
        /// </summary>
        private void GetTrafoChecksFromFileSystem()
        {
            var path = this.ProfileSelection.Element("Filename").Value;
            var profileDir = new FileInfo(path).Directory.FullName;
            var id = this.ProfileSelection.Element("ProfilId").Value;
            this.xmlProfileDataSource = XmlFileHandler.GetXmlTransformerChecksFiles(
                profileDir, id);

            this.InitTrafoCheckCollectionView();
        }            

        private bool ImportCommandCanExecute()
        {
            return this.CurrentSelectedObject != null;
        }

        /// <summary>
        /// RelayCommand takes an Action, so this async void wrapper starts the awaited import.
        /// </summary>
        private async void ImportCommandExecutedAsync()
        {
            await this.ImportDataAsync();
        }

        /// <summary>
        /// Imports the whole selected profile. The file modes hand over its directory, while Device
        /// mode first exports the profile from the driver and then imports that text. The busy
        /// message switches from retrieving to importing between the two Device steps.
        /// </summary>
        private async Task ImportDataAsync()
        {
            this.IsBusy = true;

            try
            {
                switch (this.importType)
                {
                    case ImportType.Archive:
                    case ImportType.FileSystem:
                        {
                            this.GlobalBusyMessage = Resources.StaticUi.IMPORTING_DATA;
                            var path = this.ProfileSelection.Element("Filename").Value;
                            var dir = new FileInfo(path).Directory.FullName;
                            await Task.Run(() => ProfileDataHandler.Import(dir));
                        }
                        break;

                    case ImportType.Device:
                        {
                            this.GlobalBusyMessage = Resources.StaticUi.RETREIVING_DATA;
                            string data = await this.GetProfileDataAsync();

                            this.GlobalBusyMessage = Resources.StaticUi.IMPORTING_DATA;
                            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(data)))
                            {
                                await Task.Run(() => ProfileDataHandler.Import(stream));
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Commands with a CanExecute delegate are re-queried whenever CurrentSelectedObject
        /// changes.
        /// </summary>
        private void InitializeCommands()
        {
            this.DeleteElementCommand = new RelayCommand(this.DeleteElementCommandExecuted, this.DeleteElementCommandCanExecute);
            this.CancelCommand = new RelayCommand(this.CancelCommandExecuted);
            this.ImportCommand = new RelayCommand(this.ImportCommandExecutedAsync, this.ImportCommandCanExecute);
            this.MergeCommand = new RelayCommand(this.MergeCommandExecutedAsync, this.MergeCommandCanExecute);
        }

        /// <summary>
        /// Each direct child of the document root becomes one list entry, and nested elements stay
        /// inside their entry.
        /// </summary>
        private void InitProfileCollectionView()
        {
            this.ProfileCollection.Clear();

            if (this.xmlProfileSource != null)
            {
                foreach (XElement profile in this.xmlProfileSource.Root.Elements())
                {
                    this.ProfileCollection.Add(profile);
                }
            }
        }

        private void InitTrafoCheckCollectionView()
        {
            this.TrafoCheckCollection.Clear();

            if (this.xmlProfileDataSource != null)
            {
                foreach (XElement tcheck in this.xmlProfileDataSource.Root.Elements())
                {
                    this.TrafoCheckCollection.Add(tcheck);
                }
            }
        }

        /// <summary>
        /// Same flattening as the profile list: one entry per root child of the header document.
        /// </summary>
        private void LoadResults()
        {
            this.ResultCollection.Clear();

            if (this.xmlMeasurementDataSource != null)
            {
                foreach (XElement result in this.xmlMeasurementDataSource.Root.Elements())
                {
                    this.ResultCollection.Add(result);
                }
            }
        }

        /// <summary>
        /// Polls every 1 ms until an earlier load has finished, so quick successive selections load
        /// one after another instead of mixing entries in the shared collections. There is no await
        /// between the loop's last check and setting the flag. ProfileSelection is read only after
        /// waiting, so the load uses the latest selection.
        /// </summary>
        private async void LoadTrafoChecksAsync()
        {
            while (this.IsTrafoCheckDataLoading)
            {
                await Task.Delay(1);
            }

            if (this.ProfileSelection != null)
            {
                try
                {
                    this.IsTrafoCheckDataLoading = true;
                    this.TrafoCheckCollection.Clear();
                    this.ResultCollection.Clear();
                    // Any other importType leaves both lists cleared.
                    switch (this.importType)
                    {
                        case ImportType.Archive:
                        case ImportType.FileSystem:
                            this.GetTrafoChecksFromFileSystem();
                            break;

                        case ImportType.Device:
                            await this.GetTrafoChecksFromDeviceAsync();
                            break;
                    }
                }
                finally
                {
                    this.IsTrafoCheckDataLoading = false;
                }
            }
        }

        private async void LoadXmlFileCollectionAsync(string path)
        {
            this.GlobalBusyMessage = Resources.StaticUi.LOADING_FILE_LIST;
            try
            {
                this.IsBusy = true;
                await Task.Run(() => XmlFileHandler.GetXmlProfileFiles(path));
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Merge works on a single trafo check, so picking a profile disables it.
        /// </summary>
        private bool MergeCommandCanExecute()
        {
            return this.CurrentSelectedObject != null &&
                   this.CurrentSelectedObject.Name.LocalName == TRAFO_CHECK;
        }

        /// <summary>
        /// Detects the measurement type from the first header element found, checked in this order:
        /// TR, WR, CT, CAPO. Unknown or missing headers fall back to TurnRatio. Assumes a check
        /// has been selected so xmlMeasurementDataSource is loaded.
        /// </summary>
        private DataAdapter.DeviceType GetSelectedTrafoCheckType()
        {
            if (this.xmlMeasurementDataSource.Root?.Element("TRHeader") != null)
            {
                return DataAdapter.DeviceType.TurnRatio;
            }
            else if (this.xmlMeasurementDataSource.Root?.Element("WRHeader") != null)
            {
                return DataAdapter.DeviceType.WindingResistance;
            }
            else if (this.xmlMeasurementDataSource.Root?.Element("CTHeader") != null)
            {
                return DataAdapter.DeviceType.CTT;
            }
            else if (this.xmlMeasurementDataSource.Root?.Element("CAPOHeader") != null)
            {
                return DataAdapter.DeviceType.CAPO;
            }
            else
            {
                return DataAdapter.DeviceType.TurnRatio;
            }
        }

        /// <summary>
        /// Merge flow: build a Profile from the source, let ProfileDataHandler find compatible
        /// profiles, let the user pick one in a modal dialog and confirm a warning. It then imports
        /// the source, passing only the selected trafo check's date, into the chosen profile.
        /// IsBusy stays set until the finally block.
        /// </summary>
        private async void MergeCommandExecutedAsync()
        {
            this.IsBusy = true;

            try
            {
                var sourceProfile = await this.GetTempProfileObjectAsync();

                // The compatibility search is told only whether the check is CAPO; TR, WR and CT
                // are treated alike here.
                var isCapoHeader = this.GetSelectedTrafoCheckType() == DataAdapter.DeviceType.CAPO;

                var filteredProfiles = await ProfileDataHandler.FindCompatibleProfilesAsync(
                    sourceProfile,
                    isCapoHeader);

                // A null or empty result shows a warning instead of the dialog.
                if (filteredProfiles != null && filteredProfiles.Count() > 0)
                {
                    ProfileMergeSelectionDialog dialog;

                    // Materialised once so the dialog gets a fixed list.
                    var profileCollection = filteredProfiles.ToList();
                    // Owning the dialog by the main window keeps the modal dialog above it.
                    dialog = new ProfileMergeSelectionDialog(sourceProfile, profileCollection) { Owner = Application.Current.MainWindow };

                    var result = dialog.ShowDialog();

                    if (result == true)
                    {
                        var res = MessageBoxFactory.ShowWarning(Resources.StaticUi.MOVE_MEASUREMENT_WARNING, MessageBoxButton.YesNo);

                        if (res == MessageBoxResult.Yes)
                        {
                            // Single requires exactly one filtered profile whose Id equals the
                            // dialog's chosen id.
                            Profile destination = filteredProfiles.Single(p => p.Id == dialog.ProfileSelectionId);

                            var encodedDate = this.TrafoCheckSelection.Element("Date")?.Value;
                            // Invariant culture makes the stored "Date" text parse the same way
                            // under any regional settings.
                            var date = DateTime.Parse(encodedDate, CultureInfo.InvariantCulture);

                            switch (this.importType)
                            {
                                case ImportType.Archive:
                                case ImportType.FileSystem:
                                    {
                                        this.GlobalBusyMessage = Resources.StaticUi.IMPORTING_DATA;
                                        var file = new FileInfo(this.ProfileSelection.Element("Filename").Value);
                                        var path = file.Directory.FullName;
                                        // Same directory rule as GetTempProfileObjectAsync, now
                                        // with the destination profile and a one-element date
                                        // array.
                                        await Task.Run(() => ProfileDataHandler.Import(path, destination, new[] { date }));
                                    }
                                    break;

                                case ImportType.Device:
                                    {
                                        this.GlobalBusyMessage = Resources.StaticUi.RETREIVING_DATA;
                                        var profileData = await this.GetProfileDataAsync();

                                        this.GlobalBusyMessage = Resources.StaticUi.IMPORTING_DATA;
                                        using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(profileData)))
                                        {
                                            await Task.Run(() => ProfileDataHandler.Import(stream, destination, new[] { date }));
                                        }
                                    }
                                    break;

                                default:
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    MessageBoxFactory.ShowWarning("No compatible profiles found.", MessageBoxButton.OK);
                }
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Unpacks the whole zip into a fresh folder named "tb" plus a new GUID under the user temp
        /// path, so repeated opens never share a folder. The folder is then scanned like a
        /// FileSystem source. A missing file leaves xmlProfileSource unset.
        /// </summary>
        private void ReadDataFromArchive()
        {
            if (File.Exists(this.importpath))
            {
                this.tempFolder = Path.Combine(Path.GetTempPath(), string.Format("tb{0}", Guid.NewGuid().ToString()));
                Directory.CreateDirectory(this.tempFolder);

                ZipFile.ExtractToDirectory(this.importpath, this.tempFolder);

                this.xmlProfileSource = XmlFileHandler.GetXmlProfileFiles(this.tempFolder);
            }
        }

        /// <summary>
        /// Empties everything and reads the source again, so the lists reflect a deletion.
        /// </summary>
        private void ReloadView()
        {
            this.ClearSelectionsAndSources();
            this.GetPofileDataAsync();
        }

        /// <summary>
        /// Asks for confirmation before IsBusy is set. FileSystem deletes the whole directory that
        /// holds the profile file. Device asks the driver to delete the profile and reports a false
        /// result through the messenger and the log. Archive has no case, yet any Yes still reloads
        /// the view.
        /// </summary>
        private async void RemoveProfileAsync()
        {
            if (this.ProfileSelection == null)
            {
                return;
            }

            MessageBoxResult result = MessageBoxFactory.ShowQuestion(null, Resources.StaticUi.REMOVE_PROFILE_CONFIRMATION, MessageBoxButton.YesNo);

            try
            {
                this.IsBusy = true;

                if (result == MessageBoxResult.Yes)
                {
                    switch (this.importType)
                    {
                        case ImportType.FileSystem:
                            {
                                string path = this.ProfileSelection.Element("Filename").Value;
                                string directory = new FileInfo(path).Directory.FullName;

                                await Task.Run(() => { Directory.Delete(directory, recursive: true); });
                            }
                            break;

                        case ImportType.Device:
                            {
                                XElement guid = this.ProfileSelection.Element("Guid");

                                if (!(await Task.Run(() => this.driver.DeleteProfile(guid.Value))))
                                {
                                    string profileName = this.ProfileSelection.Element("Name").Value;
                                    // Built with invariant culture from the profile's "Name"
                                    // element and the device info.
                                    string msg = string.Format(
                                        CultureInfo.InvariantCulture,
                                        Resources.StaticUi.DELETE_PROFILE_FAILED,
                                        profileName,
                                        this.DeviceDriver.GetDeviceInfo());

                                    Messenger.Default.Send(new WarningDialogMessage(msg));
                                    log.Warn(msg);
                                }
                            }
                            break;
                    }

                    this.ReloadView();
                }
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Deletes only in Device mode and after a Yes. The view reloads only when the driver
        /// reports success, and nothing is shown otherwise.
        /// </summary>
        private async void RemoveTrafoCheck()
        {
            if (this.TrafoCheckSelection == null)
            {
                return;
            }

            MessageBoxResult result = MessageBoxFactory.ShowQuestion(null, Resources.StaticUi.REMOVE_MEASUREMENT_CONFIRMATION, MessageBoxButton.YesNo);

            try
            {
                this.IsBusy = true;
                if (this.importType == ImportType.Device && result == MessageBoxResult.Yes)
                {
                    var profileId = this.ProfileSelection.Element("Guid")?.Value;
                    var id = this.TrafoCheckSelection.Element("TrafoCheckId")?.Value;

                    if (await Task.Run(() => this.driver.DeleteTrafoCheck(profileId, id)))
                    {
                        this.ReloadView();
                    }
                }
            }
            finally
            {
                this.IsBusy = false;
            }
        }
        /// <summary>
        /// Uses the same wait-then-flag pattern as LoadTrafoChecksAsync, guarded by
        /// IsMeasurementHeadersLoading. Headers load only when both selections are set and the
        /// check list is non-empty. The file modes look them up by trafo check id in the profile
        /// directory. Device asks the driver using the profile "Guid" and "TrafoCheckId" and keeps
        /// the old results cleared when the reply is empty.
        /// </summary>
        private async void TrafoCheckSelectionChanged()
        {
            while (this.IsMeasurementHeadersLoading)
            {
                await Task.Delay(1);
            }

            if (this.ProfileSelection != null &&
                this.TrafoCheckSelection != null &&
                this.TrafoCheckCollection.Count > 0)
            {
                try
                {
                    this.IsMeasurementHeadersLoading = true;
                    this.ResultCollection.Clear();
                    var profileId = this.ProfileSelection?.Element("Guid").Value;
                    var trafoCheckId = this.TrafoCheckSelection?.Element("TrafoCheckId").Value;

                    switch (this.importType)
                    {
                        case ImportType.Archive:
                        case ImportType.FileSystem:
                            {
                                var path = this.ProfileSelection.Element("Filename").Value;
                                var profileDir = new FileInfo(path).Directory.FullName;
                                this.xmlMeasurementDataSource = XmlFileHandler.GetXmlMeasurementHeaderFiles(profileDir, trafoCheckId);
                                this.LoadResults();
                            }
                            break;

                        case ImportType.Device:
                            {
                                var measurementdata = await Task.Run(() => this.driver?.GetHeader(profileId, trafoCheckId));
                                if (!string.IsNullOrEmpty(measurementdata))
                                {
                                    this.xmlMeasurementDataSource = XDocument.Parse(measurementdata);
                                    this.LoadResults();
                                }
                            }
                            break;
                    }
                }
                finally
                {
                    this.IsMeasurementHeadersLoading = false;
                }
            }
        }
    }
}
