/*
 * Keeps an observable list of device controllers in step with the USB devices present, and turns
 * each new-data notification from a device into a zipped .prof archive in the document folder. The
 * constructor fills the list once, then subscribes to plug-in and plug-out events, whose handler
 * reconciles the list under a lock. A placeholder controller is listed whenever no real device is.
 * On new data, profile, transformer-check and results XML are written into a fresh temp folder,
 * zipped, optionally opened in an external editor, and recorded in the device activity file, or a
 * synchronize view is shown when no record exists. Messenger notifications from a device
 * controller open the same view in import or synchronize mode.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using LibUsbDotNet;
using LibUsbDotNet.DeviceNotify;
using log4net;
using Microsoft.Win32;
using Peldetix.DataAdapter;
using Peldetix.Device.Driver.Helpers;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.USB;
using Peldetix.Toolbox.Lite.Device;
using DV = Peldetix.Toolbox.Lite.Core.Data.DataImportView;
using InitMode = Peldetix.Toolbox.Lite.Core.Data.DataImportMode;
using Helper = Peldetix.Toolbox.Lite.Core.Data.Helper;

namespace Peldetix.Toolbox.Lite.Core
{
    internal class MainWindowModel : ViewModelBase
    {
        private const string PROFILE_XML = "Profil.xml";
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Static lock shared by every instance, so two USB events never reconcile the collection
        /// at the same time.
        /// </summary>
        private static readonly object mlock = new object();
        /// <summary>
        /// Holds only the editor process most recently started by StartEditor, since each start
        /// overwrites it; only that one can be killed later.
        /// </summary>
        private Process editFileProcess;
        private readonly IUsbDeviceHandler usbDeviceHandler;

        public static string WindowTitle
        {
            get
            {
                string version = Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
                return $"Peldetix T-Base Lite Ver. {version}";
            }
        }

        public RelayCommand OpenDataFolderCommand { get; }

        public ObservableCollection<DeviceController> UsbDeviceCollection { get; }

        public MainWindowModel()
        {
            OpenDataFolderCommand = new RelayCommand(OpenFileFolderCommandExecuted);

            usbDeviceHandler = UsbDeviceHandler.Instance;
            UsbDeviceCollection = new ObservableCollection<DeviceController>();
            // Both events go to one handler, which compares the whole device list each time rather
            // than acting on the event's own device.
            usbDeviceHandler.OnUSBDevicePluggedIn += UsbDeviceHandlerOnEvent;
            usbDeviceHandler.OnUSBDevicePluggedOut += UsbDeviceHandlerOnEvent;
            // Fills the list with the devices present now; later changes arrive only through the
            // events above.
            GetConnectedDevices();
            // Messages whose sender is a device controller open the data import view; see
            // OnNotificationMessageReceived.
            MessengerInstance.Register<NotificationMessage>(this, OnNotificationMessageReceived);
        }

        private static void CreateProfileXmlFile(string temp, string source)
        {
            string profilePath = Path.Combine(temp, PROFILE_XML);
            log.Info($"Create {profilePath}");
            File.WriteAllText(path: profilePath, contents: source);
        }

        private static void CreateResultsXmlFile(DateTime measurementDate, string folder, string source)
        {
            // The measurement date is passed as both start and end of the file name range.
            string measurementsPath = Path.Combine(folder, Transformer.GetMeasurementFileName(measurementDate, measurementDate));
            log.Info($"Create {measurementsPath}");
            File.WriteAllText(path: measurementsPath, contents: source);
        }

        private static void CreateTrafoCheckXmlFile(DateTime measurmentDate, string folder, string source)
        {
            string trafoCheckPath = Path.Combine(folder, Transformer.GetTrafoCheckFileName(measurmentDate));
            log.Info($"Create {trafoCheckPath}");
            File.WriteAllText(path: trafoCheckPath, contents: source);
        }

        /// <summary>
        /// Deletes recursively and skips directories that do not exist, so the call is harmless
        /// when the temp folder was never created.
        /// </summary>
        private static void DeleteDirectories(params string[] directories)
        {
            foreach (string directory in directories)
            {
                if (Directory.Exists(directory))
                {
                    log.Info($"Removing directory: {directory}");
                    Directory.Delete(directory, true);
                }
            }
        }

        /// <summary>
        /// Opens (if exist) an existing zip archive and reads the profile.xml into the targeted temp folder.
        /// After that, we delete the archive which we later re-create with all used files. This implies,
        /// profiles will not be overwritten and kept, if no external file (new or override one) got exported
        /// with the exact same name of the already existing profile.
        /// </summary>
        /// <param name="temp">The temp folder where we want to store the extracted profile.xml</param>
        /// <param name="zipFileName">The Zip archive fileName</param>
        private static void ExtractExistingProfileXml(string temp, string zipFileName)
        {
            log.Info($"Opening existing \"Profile.xml\" from \"{zipFileName}\" archive");

            using (var archive = ZipFile.OpenRead(zipFileName))
            {
                var profileFileEntry = archive.GetEntry(PROFILE_XML);
                string cachedProfileXmlPath = Path.Combine(temp, PROFILE_XML);
                profileFileEntry.ExtractToFile(cachedProfileXmlPath);
                archive.Dispose();
                // The archive is deleted only once the extracted profile is on disk, because
                // ZipFile.CreateFromDirectory fails if the destination file already exists.
                if (File.Exists(cachedProfileXmlPath))
                {
                    log.Info($"Deleting existing archive: {zipFileName}");
                    File.Delete(zipFileName);
                }
            }
        }

        /// <summary>
        /// Marks each listed controller as disconnected in parallel on a pool thread, and kills the
        /// editor process if it is still running.
        /// </summary>
        public async Task CloseOpenConnectionsAndDialogsAsync()
        {
            await Task.Run(() => Parallel.ForEach(UsbDeviceCollection, x =>
            {
                log.Info($"Disconnecting device: {x.Device?.Info?.ProductString}");
                x.IsConnected = false;
                CheckAndKillEditProcess();
            }));
        }

        private void CheckAndKillEditProcess()
        {
            // The comparison is false when no process was started (null), so only a started editor
            // that has not exited is killed.
            if (editFileProcess?.HasExited == false)
            {
                log.Info($"Killing editor process id {editFileProcess.Id}");
                editFileProcess.Kill();
            }
        }

        private void GetConnectedDevices()
        {
            foreach (var usbDevice in usbDeviceHandler.GetDevices())
            {
                log.Info($"Discovered device: {usbDevice.Info.ProductString}");
                var deviceController = new DeviceController(usbDevice);
                deviceController.OnNewDataNotification += OnNewDataNotificationAsync;
                UsbDeviceCollection.Add(deviceController);
            }
            // Adds the placeholder when no device was found.
            HandleDummy();
        }

        /// <summary>
        /// With an empty list the placeholder is added; otherwise placeholder entries are removed.
        /// The USB handler's second loop has already dropped the placeholder, so a list left empty
        /// gets it back here.
        /// </summary>
        private void HandleDummy()
        {
            if (UsbDeviceCollection.Count < 1)
            {
                UsbDeviceCollection.Add(DeviceController.DummyObject);
            }
            else
            {
                // ToList copies the matches first, because removing from the collection while
                // enumerating it would throw.
                UsbDeviceCollection.Where(x => x.IsDummy).ToList().ForEach(x => UsbDeviceCollection.Remove(x));
            }
        }

        private static string NewTblTempFolderName()
        {
            // Each import gets its own folder in the user temp path, named tbl followed by a new
            // GUID, so concurrent imports do not share files.
            return Path.Combine(Path.GetTempPath(), $"tbl{Guid.NewGuid()}");
        }

        /// <summary>
        /// Handles a controller's new-data event; ProfileXmlData is read as profile XML,
        /// transformer-check XML and results XML at indexes 0, 1 and 2.
        /// </summary>
        private async void OnNewDataNotificationAsync(object sender, NewDataEventArgs e)
        {
            log.Info("New data notification event received.");
            CheckAndKillEditProcess();

            string temp = NewTblTempFolderName();

            string[] args = e.ProfileXmlData;

            var deviceController = (IDeviceController)sender;
            // The file work runs off the UI thread, and any exception is caught and logged inside
            // the task because the handler is async void.
            await Task.Run(() =>
            {
                log.Debug("Started new import data task.");
                try
                {
                    Directory.CreateDirectory(temp);

                    // Null comes back for unparsable XML or a missing element, and that null is
                    // passed on to the file name helper as it is.
                    string profileName = ExtractProfileName(args[0]);

                    // The name is built from device name, measurement date and profile name, so a
                    // repeat import of the same measurement and profile maps to the same .prof
                    // file.
                    var fileName = $"{Helper.FormatZipFileFolderName(e.DeviceName, e.MeasurementDate, profileName)}.prof";

                    string archivePath = Path.Combine(AppController.GetDocumentFolder(), fileName);

                    // Only a new archive takes the device's profile text from args[0].
                    if (File.Exists(archivePath))
                    {
                        ExtractExistingProfileXml(temp: temp, zipFileName: archivePath);
                    }
                    else
                    {
                        CreateProfileXmlFile(temp: temp, source: args[0]);
                    }

                    // Check and results files are always written from the device data, replacing
                    // those held in any earlier archive of the same name.
                    CreateTrafoCheckXmlFile(e.MeasurementDate, temp, args[1]);
                    CreateResultsXmlFile(e.MeasurementDate, temp, args[2]);

                    log.Info($"Create temp archive file {archivePath}");
                    // Zips the whole temp folder, which holds just the profile, check and results
                    // files written above.
                    ZipFile.CreateFromDirectory(sourceDirectoryName: temp, destinationArchiveFileName: archivePath);

                    StartEditor(deviceController, archivePath);

                    // Activity records are keyed by product string; the entry whose CheckId equals
                    // this measurement date is the one updated.
                    var deviceActivityHandler = new DeviceActivityHandler(deviceController.Device.Info.ProductString);
                    // SingleOrDefault throws if two entries share the date; that exception is
                    // caught and logged below.
                    var entry = deviceActivityHandler.ImportedData.SingleOrDefault(x => x.CheckId == e.MeasurementDate);
                    if (entry != null)
                    {
                        string profileGuid = entry.ProfileGuid.ToString(System.Globalization.CultureInfo.InvariantCulture);

                        // The file list is replaced, not appended: cleared, then filled with the
                        // driver's files for the profile GUID whose names contain this date's
                        // check-file prefix.
                        entry.Files.Clear();

                        var files = deviceController.Driver.GetFiles(profileGuid).Where(f => f.Contains(Transformer.GetTrafoCheckFileNameBegin(e.MeasurementDate)));
                        entry.Files.AddRange(files);

                        deviceActivityHandler.LastSyncTime = DateTime.Now;
                        deviceActivityHandler.WriteToFile();
                    }
                    else
                    {
                        // With no record for this measurement, the synchronize view is shown on
                        // the UI thread; Wait blocks this pool thread until that call completes,
                        // so the temp folder is deleted only afterwards.
                        ExtendedDispatcher.RunAsync(() =>
                        {
                            var customView = new DV(InitMode.Synchronize, deviceController);
                            customView.Show();
                        }).Wait();
                    }
                    
                }
                catch (Exception ex)
                {
                    log.Error("Import data task failed.", ex);
                }
                finally
                {
                    // The temp folder is removed on success and failure alike.
                    DeleteDirectories(temp);
                }
            });
        }

        /// <summary>
        /// Reads Root/Profiles/Name in the driver's XML namespace; a parse error or a missing
        /// element at any level gives null instead of an exception.
        /// </summary>
        private static string ExtractProfileName(string profileXml)
        {
            try
            {
                var ns = DriverHelper.PeldetixXDocumentNamespace;
                XName profilesElement = ns + "Profiles";
                XName nameElement = ns + "Name";
                var doc = XDocument.Parse(profileXml);
                var name = doc.Root?.Element(profilesElement)?.Element(nameElement);
                return name?.Value;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static void OnNotificationMessageReceived(NotificationMessage m)
        {
            if (m.Sender is IDeviceController controller)
            {
                var mode = InitMode.None;
                log.Info("Notification notification received");
                // Any other notification string leaves the mode at None, so only a warning is
                // logged.
                switch (m.Notification)
                {
                    case "{97672974-9CC0-4950-9C63-4E6E8321DCEB}":
                        mode = InitMode.Import;
                        break;
                    case "{3E771ED6-B8EB-47FE-B828-03450559FD6C}":
                        mode = InitMode.Synchronize;
                        break;
                }

                if (mode != InitMode.None)
                {
                    var customView = new DV(mode, controller);
                    customView.Show();
                }
                else
                {
                    log.Warn("DataImportView cannot execute, unknown mode");
                }
            }
            else
            {
                log.Warn("OnNotificationMessageReceived cannot execute, unknown sender");
            }
        }

        private void StartEditor(IDeviceController deviceController, string zipFileName)
        {
            // With AutoOpenEditor off, the archive is written but not opened.
            if (deviceController.AutoOpenEditor)
            {
                // The editor executable is looked for in this assembly's folder; CodeBase is a
                // file URI, so its path is unescaped (e.g. %20 to a space) before the directory is
                // taken.
                UriBuilder builder = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
                var editorPath = Path.Combine(path1: Path.GetDirectoryName(Uri.UnescapeDataString(builder.Path)), path2: "profedit.exe");
                log.Info($"Starting external process for file: {zipFileName}");
                // The path is quoted so names with spaces reach the editor as one argument; the
                // handle is kept for a later kill.
                editFileProcess = Process.Start(editorPath, $"\"{zipFileName}\"");
            }
            else
            {
                log.Info($"Skipping external edit process for file: {zipFileName}. Auto edit mode disabled");
            }
        }

        /// <summary>
        /// Reconciles the list with a fresh device list by serial string: first adds controllers
        /// for devices not yet listed, then removes and closes listed controllers whose serial is
        /// no longer present.
        /// </summary>
        private void UsbDeviceHandlerOnEvent(object sender, DeviceNotifyEventArgs e)
        {
            lock (mlock)
            {
                var connectedDevices = usbDeviceHandler.GetDevices().ToList();

                foreach (var d in connectedDevices)
                {
                    if (!UsbDeviceCollection.Any(x => !x.IsDummy && x?.Device?.Info?.SerialString == d?.Info?.SerialString))
                    {
                        var deviceController = new DeviceController(d);
                        deviceController.OnNewDataNotification += OnNewDataNotificationAsync;
                        UsbDeviceCollection.Add(deviceController);
                        log.Info($"Usb event, device connected: {d?.Info?.ProductString}");
                    }
                }
                
                foreach (var device in UsbDeviceCollection.ToList())
                {
                    // The IsDummy test means the placeholder never matches, so it is always
                    // removed here and re-added by HandleDummy only if the list ends up empty.
                    if (!connectedDevices.Any(x => !device.IsDummy && x?.Info?.SerialString == device?.Device?.Info?.SerialString))
                    {
                        // Unsubscribing first means the removed controller no longer triggers
                        // imports.
                        device.OnNewDataNotification -= OnNewDataNotificationAsync;
                        UsbDeviceCollection.Remove(device);
                        device.Close();
                        log.Info($"Usb event, device removed: {device?.Device?.Info?.ProductString}");
                    }
                }
                HandleDummy();
            }
        }

        /// <summary>
        /// Opens the storage folder stored under the current user's registry key; CreateSubKey
        /// creates the key when it is absent, and a missing value does nothing.
        /// </summary>
        private static void OpenFileFolderCommandExecuted()
        {
            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\Peldetix\T-BaseLite"))
            {
                string storageFolder = (string) key.GetValue("StorageFolder");
                if (storageFolder != null)
                {
                    Process.Start(storageFolder);
                }
            }
        }
    }
}
