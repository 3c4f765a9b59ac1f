/*
 * Loads a report into a window, edits its parameters and saves edits back to the opened file. It
 * opens either a Crystal .rpt file directly or a .prof zip archive. An archive is extracted to a
 * temp folder, the working database is rebuilt from an embedded copy and filled from the archive,
 * any saved report.config parameters are copied in, and the report type is chosen from the
 * file-name prefix. Editing the property grid sets HasChanges, which enables the apply command.
 * Applying saves the edited entities, rebuilds the report, exports the profile with a fresh
 * report.config, and replaces the archive through a .temp backup that is restored if the new zip
 * is not finished. One parameter container and one graph-option collection are reused for every
 * file opened.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Xml;
using System.Xml.Serialization;
using CrystalDecisions.CrystalReports.Engine;
using log4net;
using Microsoft.Win32;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Component.Common.Models;
using Peldetix.Toolbox.DataExport;
using Peldetix.Toolbox.Grahics.Common;
using Peldetix.Toolbox.Lite.Edit.Common;
using Peldetix.Toolbox.Lite.Edit.Properties;
using Peldetix.Toolbox.Library.Common;
using Peldetix.Toolbox.Library.Data;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MessageHandling;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.Extended;
using CommonMessages = Peldetix.Toolbox.Library.MVVM.CommonMessages;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Settings = Peldetix.Toolbox.DataExport.Properties.Settings;

namespace Peldetix.Toolbox.Lite.Edit
{
    /// <summary>
    /// Acts as container class for the <see cref="ReportWindow"/> and provides helper and convenience methods for it
    /// </summary>
    internal partial class ReportWindowModel : ViewModelBase
    {
        #region Constants

        /// <summary>
        /// Prefix compared case-insensitively with the opened file's name in LoadReportAsync to
        /// choose the report type; for example "tr_check.prof" becomes a turn-ratio report.
        /// </summary>
        private const string CAPO = "CAPO";

        private const string CAPO_REPORT = @"Reporting\CAPOREport.rpt";

        private const string CT = "CT";

        private const string CT_REPORT = @"Reporting\CTxxReport.rpt";

        /// <summary>
        /// Parameter file at the root of a profile archive: WriteReportConfigFile writes it before
        /// zipping and DeserializeArchiveConfig reads it after extraction.
        /// </summary>
        private const string REPORT_CONFIG = "report.config";

        private const string TR = "TR";

        private const string TR_REPORT = @"Reporting\TrReport.rpt";

        private const string WR = "WR";

        private const string WR_REPORT = @"Reporting\WrReport.rpt";

        #endregion

        #region Fields



        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Display names indexed by the database WS number minus one, so WS 1 maps to Primary and
        /// WS 3 to Tertiary; other WS values get no entry.
        /// </summary>
        private static readonly string[] WS_SELECTION_SOURCE = { "Primary", "Secondary", "Tertiary" };

        private string busyContent;

        private int busyMax;

        private int busyValue;

        /// <summary>
        /// Backs GraphTypeCollectionView; cleared on every report load and refilled only for TR and
        /// WR reports, so it stays empty for CT and CAPO.
        /// </summary>
        private readonly ObservableCollection<string> graphTypeCollection;

        /// <summary>
        /// Set by any grid edit and read by the apply command's can-execute check; cleared after
        /// every save attempt, whether it succeeded or not.
        /// </summary>
        private bool hasChangesToApply;

        private bool isBusy;

        /// <summary>
        /// Single container reused for every file opened in this window: archive config values are
        /// copied into it, and the loaded profile and trafo check are stored on it.
        /// </summary>
        private readonly IReportParameterContainer param;

        /// <summary>
        /// Path of the file being shown and also the target the saved archive is zipped to, so
        /// saving overwrites the opened file.
        /// </summary>
        private string sourceFileName;

        /// <summary>
        /// Extraction folder for the current .prof archive; a new GUID-based name is chosen on each
        /// open, and the folder is deleted when the open finishes.
        /// </summary>
        private string tempDir;

        #endregion

        #region Construction

        /// <summary>
        /// The public constructor of the <see cref="ReportWindowModel"/> class.
        /// </summary>
        public ReportWindowModel()
        {
            // Registry settings are synced before command-line arguments are checked, so a file
            // passed on the command line starts loading with those settings in place.
            DocumentImportType = ImportType.None;
            param = new ReportParameterContainer();
            graphTypeCollection = new ObservableCollection<string>();

            // create commands
            OpenProfileFileCommand = new RelayCommand(OpenProfileFileCommandExecuted);
            // Can-execute reads HasChanges, so the command is enabled only after the grid reports
            // an edit; Propgridmod_PropertyChanged calls RaiseCanExecuteChanged to refresh it.
            ApplyChangesCommand = new RelayCommand(ApplyChangesCommandExecutedAsync, () => HasChanges);

            // attach to incoming messages
            MessengerInstance.Register<StatusProgressMessage>(this, OnStatusProgressMessageReceived);

            // Setup T.BASE Plotter view type selection source
            GraphTypeCollectionView = CollectionViewSource.GetDefaultView(graphTypeCollection);

            // load the settings from the registry
            LoadReportSettings();

            // check for command line arguments
            CheckCommandLineArguments();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Holds the libraries <see cref="RelayCommand"/> used to apply the change made in the View
        /// </summary>
        public RelayCommand ApplyChangesCommand { get; }

        /// <summary>
        /// Null or empty input becomes the default loading message, so the save path's BusyContent
        /// = null resets the text instead of blanking it; change notification is raised on every
        /// set.
        /// </summary>
        public string BusyContent
        {
            get => busyContent;
            set
            {
                if (string.IsNullOrEmpty(value))
                    busyContent = Resources.LOADING_WAIT_MESSAGE;
                else
                    busyContent = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Upper bound for the progress display; it is taken from Init progress messages and raises
        /// a change only when the value differs.
        /// </summary>
        public int BusyMax
        {
            get => busyMax;
            set
            {
                if (busyMax != value)
                {
                    busyMax = value;
                    RaisePropertyChanged();
                }
            }
        }

        public int BusyValue
        {
            get => busyValue;
            set
            {
                if (busyValue != value)
                {
                    busyValue = value;
                    RaisePropertyChanged();
                }
            }
        }

        public ReportDocument Document { get; private set; }

        public ImportType DocumentImportType { get; private set; }

        /// <summary>
        /// The <see cref="ICollectionView"/> used for the plot selection in the <see cref="ReportWindow"/>
        /// </summary>
        public ICollectionView GraphTypeCollectionView { get; }

        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the value is unchanged.
        /// </summary>
        public bool HasChanges
        {
            get => hasChangesToApply;
            set
            {
                hasChangesToApply = value;
                RaisePropertyChanged();
            }
        }

        public bool IsBusy
        {
            get => isBusy;
            set
            {
                isBusy = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Holds the libraries <see cref="RelayCommand"/> used to open Prof archive files
        /// </summary>
        public RelayCommand OpenProfileFileCommand { get; }

        /// <summary>
        /// The property grid model used to edit the report parameters in the <see cref="ReportWindow"/>
        /// </summary>
        public object PropertyModel { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Copies every public instance property of the deserialized config that is not marked
        /// XmlIgnore onto the target, so parameters saved in report.config overwrite current ones
        /// while XmlIgnore properties keep their values.
        /// </summary>
        private static void CloneSerializedConfigProperties(ReportParameterContainer sourceConfig,
            ReportParameterContainer targetConfig)
        {
            var propertyInfos = sourceConfig.GetType()
                .GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => !p.IsDefined(typeof(XmlIgnoreAttribute), false));

            var targetProperties = targetConfig.GetType()
                .GetProperties(BindingFlags.Instance | BindingFlags.Public);

            foreach (var source in propertyInfos)
            {
                var value = source.GetValue(sourceConfig, null);
                // Names are matched ordinally, and Single throws if the target has no property
                // with that name; both arguments are ReportParameterContainer, so each source
                // property finds its counterpart.
                targetProperties.Single(p => p.Name.Equals(source.Name, StringComparison.Ordinal))
                    .SetValue(targetConfig, value, null);
            }
        }

        /// <summary>
        /// Creates the GUID-named folder under the system temp path used for the save export and
        /// returns its path.
        /// </summary>
        private static string CreateTempDirectory()
        {
            var tempPath = Path.Combine(Path.GetTempPath(), GetTempDirectoryName());
            Directory.CreateDirectory(tempPath);
            log.Info("Temp folder creted: " + tempPath);
            return tempPath;
        }

        /// <summary>
        /// Returns null when the folder has no report.config, and the caller then keeps the current
        /// parameters. DTD processing is prohibited and no resolver is set, so no DTD or external
        /// entity is resolved while reading.
        /// </summary>
        private static IReportParameterContainer DeserializeArchiveConfig(string path)
        {
            var configFile = Path.Combine(path, REPORT_CONFIG);
            IReportParameterContainer config = null;

            if (File.Exists(configFile))
            {
                var xmlSerializer = new XmlSerializer(typeof(ReportParameterContainer));

                using (var reader = File.OpenRead(configFile))
                using (var sr = new StreamReader(reader, System.Text.Encoding.UTF8))
                using (var xtr = new XmlTextReader(sr) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })
                    config = (IReportParameterContainer)xmlSerializer.Deserialize(xtr);
            }

            return config;
        }

        /// <summary>
        /// Extracts the Database (.sdf) file from the running assembly to the apps data folder.
        /// </summary>
        private static void ExtractDatabaseFile()
        {
            log.Info("Extracting database file");
            var assembly = Assembly.GetExecutingAssembly();
            // Single requires exactly one embedded resource whose name ends with
            // ToolboxDatabase.sdf, and throws if there are none or several.
            var resourceName =
                assembly.GetManifestResourceNames().Single(r => r.EndsWith("ToolboxDatabase.sdf", StringComparison.OrdinalIgnoreCase));
            // FileMode.Create truncates any existing file, so each import starts from the embedded
            // copy.
            var target = Path.Combine(Properties.Settings.Default.AppDataFolder, "ToolboxDatabase.sdf");
            using (var s = assembly.GetManifestResourceStream(resourceName))
            using (var fs = new FileStream(target, FileMode.Create))
            {
                // Copies Length bytes one at a time from the resource stream to the target file.
                for (var i = 0; i < s.Length; i++)
                    fs.WriteByte((byte)s.ReadByte());
            }
        }

        /// <summary>
        /// Builds a unique path of the form temp folder plus "tbl" plus a new GUID without creating
        /// it; ZIP extraction or CreateTempDirectory creates the folder later.
        /// </summary>
        private static string GetTempDirectoryName()
        {
            return Path.Combine(Path.GetTempPath(), $"tbl{Guid.NewGuid()}");
        }

        /// <summary>
        /// Puts the first Profile row and the first TrafoCheck row of the working database onto the
        /// container; FirstAsync throws if either table is empty.
        /// </summary>
        private static async Task LoadProfileAndTraofCheckAsync(IReportParameterContainer param)
        {
            using (var context = new ToolboxDatabaseEntities())
            {
                param.ProfileObject = await context.Profiles.FirstAsync();
                param.TrafoCheckObject = await context.TrafoChecks.FirstAsync();

                // A non-empty Pass on the container overrides the stored value, while an empty
                // Pass leaves the value from the database.
                if (!string.IsNullOrEmpty(param.Pass))
                    param.TrafoCheckObject.Pass = param.Pass;
            }
        }

        /// <summary>
        /// Writes the grid's edited profile and trafo check back to the working database, then
        /// rebuilds the document so it shows the edited values; PropertyModel must already hold a
        /// PropertyGridModelBase.
        /// </summary>
        private async Task ApplyChangesAsync()
        {
            log.Info("Applying changes to the report");

            // save changes to database
            using (var context = new ToolboxDatabaseEntities())
            {
                var propGridModel = (PropertyGridModelBase)PropertyModel;
                context.Profiles.Attach(propGridModel.ProfileObj);
                // Attach alone would leave the entity Unchanged, and SaveChangesAsync would write
                // nothing; marking it Modified makes it update all columns.
                context.Entry(propGridModel.ProfileObj).State = EntityState.Modified;
                context.TrafoChecks.Attach(propGridModel.TrafoCheckObj);
                context.Entry(propGridModel.TrafoCheckObj).State = EntityState.Modified;

                var rowCount = await context.SaveChangesAsync();
                log.Info($"Changes saved to database, affected row count: {rowCount}");
            }

            // reload the report
            await LoadReportAsync();
        }

        /// <summary>
        /// Saves the edits into the opened archive. After the user confirms, the database is
        /// updated and the report reloaded. Then, on a worker thread, the profile is exported to a
        /// temp folder, the original is renamed to a .temp backup, report.config is added, and the
        /// export folder is zipped under the original name. The backup is deleted only once the new
        /// file exists.
        /// </summary>
        private async void ApplyChangesCommandExecutedAsync()
        {
            log.Info("Save changes command executed");

            // ask the user to overwrite current archive
            if (!AskUserToOverwriteFile()) return;

            // Reached only after a Yes answer; any other answer leaves the archive and HasChanges
            // untouched.
            IsBusy = true;
            BusyContent = Resources.SAVING_WAIT_MESSAGE;

            // Declared outside the try so the finally block can clean up; they stay null if a step
            // fails before assigning them, and File.Exists and Directory.Exists return false for
            // null.
            string tempPath = null;
            string backupFile = null;
            try
            {
                // update the changed fields in current profile
                await ApplyChangesAsync();

                // redirect to async
                await Task.Run(() =>
                {
                    // create temp directory
                    tempPath = CreateTempDirectory();

                    // export profile data to temp dir
                    ProfileDataHandler.Export(tempPath, param.ProfileObject, true);

                    // The Single call below throws unless Export left exactly one subdirectory in
                    // tempPath.
                    log.Info("Profile data exported to: " + tempPath);

                    // rename the original file
                    backupFile = BackupCurrentFile();

                    // there will be only one directory under the temp folder
                    var exportPath = Directory.GetDirectories(tempPath).Single();

                    // write configuration file (report setting for SSD use)
                    WriteReportConfigFile(exportPath);

                    // create zip from archive data including the report parameters
                    log.Info("Creating ZIP file from directory: " + exportPath);
                    // CreateFromDirectory throws if the target file already exists, which is why
                    // the original was moved to the backup name first. The export folder becomes
                    // the zip root, so report.config sits at the archive root, where
                    // DeserializeArchiveConfig looks for it.
                    ZipFile.CreateFromDirectory(exportPath, sourceFileName);

                    // check and delete backup file
                    CheckNewFileAndRemoveBackup(backupFile);
                });
            }
            finally
            {
                // the backup is left only when the new file was not completed: restore the original file
                if (File.Exists(backupFile))
                {
                    // The backup is still present only when the new archive was not completed. A
                    // partial zip at the original name is deleted (File.Delete does not fail when
                    // it is absent), and the backup takes its name back. Example: a failure in
                    // CreateFromDirectory leaves TR1.prof.temp, which is moved back to TR1.prof.
                    File.Delete(sourceFileName);
                    File.Move(backupFile, sourceFileName);
                }

                // clear changes made flag
                HasChanges = false;

                // remove temp directory
                if (Directory.Exists(tempPath))
                {
                    // Deletes the export folder recursively; a null tempPath, from a failure
                    // before the folder was created, ends in the warning branch.
                    Directory.Delete(tempPath, true);
                    log.Info("Removed temp folder: " + tempPath);
                }
                else
                    log.Warn("Remove temp folder failed (not found): " + tempPath);

                // HasChanges was cleared above even on failure, which disables the apply command
                // until the next grid edit.
                IsBusy = false;
                BusyContent = null;
            }
        }

        /// <summary>
        /// Sends a yes/no question through the default messenger and returns the answer. The
        /// callback has to run during Send for the answer to count; if no recipient invokes it,
        /// result stays false and the save is cancelled.
        /// </summary>
        private bool AskUserToOverwriteFile()
        {
            var result = false;
            var message = sourceFileName + " " + Resources.FILE_OVERWRITE_CONFIRMATION;
            var action = new Action<MessageBoxResult>(r => result = r == MessageBoxResult.Yes);
            var overwriteResponse = new QuestionDialogMessage(message, action, MessageBoxButton.YesNo);
            Messenger.Default.Send(overwriteResponse);
            return result;
        }

        private string BackupCurrentFile()
        {
            // The backup sits next to the original, for example TR1.prof becomes TR1.prof.temp;
            // File.Move throws if a file with that name already exists.
            var backupFile = sourceFileName + ".temp";
            File.Move(sourceFileName, backupFile);
            log.Info("Backup file created: " + backupFile);
            return backupFile;
        }

        /// <summary>
        /// Removes TR plot options that would show only one series. For the given check it joins
        /// headers with results; if the results hold fewer than two distinct phases, primary taps
        /// or secondary taps, the matching option is removed. Example: rows that all have the same
        /// phase give one distinct value, so "Phase" is removed. Removing an absent item does
        /// nothing.
        /// </summary>
        private async Task CheckAndNarrowTrGraphSelectionTypeCollectionAsync(int checkId)
        {
            using (var context = new ToolboxDatabaseEntities())
            {
                var headerQry = context.TrafoChecks.Where(tc => tc.Id == checkId);

                var query = from h in headerQry
                            join r in context.TRHeaders on h.Id equals r.TrafoCheckId
                            join res in context.TRResults on r.Id equals res.TRHeaderId
                            select new { Phase = res.Phase, Tap1id = res.SetupTapId, Tap2id = res.SetupTapId1 };

                var trproperites = await query.ToListAsync();
                if (trproperites.Select(x => x.Phase).Distinct().Count() < 2)
                    graphTypeCollection.Remove("Phase");

                if (trproperites.Select(x => x.Tap1id).Distinct().Count() < 2)
                    graphTypeCollection.Remove("Tap Prim");

                if (trproperites.Select(x => x.Tap2id).Distinct().Count() < 2)
                    graphTypeCollection.Remove("Tap Sec");

                // Selects the first remaining option so LoadReportAsync can read it as the graph
                // view type.
                GraphTypeCollectionView.MoveCurrentToFirst();
            }
        }

        /// <summary>
        /// Finds the first command-line argument with a .prof or .rpt extension, compared
        /// case-insensitively, and opens it without the file dialog; if no argument matches,
        /// nothing is opened.
        /// </summary>
        private void CheckCommandLineArguments()
        {
            log.Info("Checking command line arguments");
            var cliArgs = Environment.GetCommandLineArgs();
            if (cliArgs != null && cliArgs.Length > 0)
            {
                sourceFileName = Array.Find(cliArgs, a =>
                {
                    var extLower = Path.GetExtension(a).ToLowerInvariant();
                    return extLower == @".prof" || extLower == @".rpt";
                });

                if (string.IsNullOrEmpty(sourceFileName))
                    return;

                log.Info("Valid command line argument found. Opening file: " + sourceFileName);
                // Fire-and-forget: the constructor returns before the file finishes loading, and
                // IsBusy shows the load in progress.
                OpenProfileFileCommandExecutedAsync(false);
            }
            else
                log.Info("No valid command line arguments found");
        }

        /// <summary>
        /// Deletes the backup only when a file exists under the original name; otherwise the backup
        /// is kept so the caller's finally block can restore it.
        /// </summary>
        private void CheckNewFileAndRemoveBackup(string backupFileName)
        {
            if (File.Exists(sourceFileName))
            {
                File.Delete(backupFileName);
                log.Info("Backup file removed: " + backupFileName);
            }
            else
                log.Warn("Failed to remove backup file (not found): " + backupFileName);
        }

        /// <summary>
        /// On a worker thread, deletes the top-level files of the AppDomain's DataDirectory, writes
        /// a fresh database from the embedded resource, then imports the archive extracted into
        /// tempDir. The order matters because the import must go into the freshly extracted
        /// database; subfolders of DataDirectory are not touched.
        /// </summary>
        private async Task CleanAndImportDataAsync()
        {
            await Task.Run(() =>
            {
                BusyContent = Resources.STATUS_CLEANING_DIRECTORY;
                log.Info("Cleaning working directory");
                Directory
                    .EnumerateFiles((string)AppDomain.CurrentDomain.GetData("DataDirectory")).ToList()
                    .ForEach(File.Delete);

                BusyContent = Resources.STATUS_EXTRACTING_DATABASE_FILE;
                ExtractDatabaseFile();

                ProfileDataHandler.Import(tempDir);
            });
        }

        /// <summary>
        /// Fills the <see cref="ReportWindowModel.graphTypeCollection" />
        /// used in <see cref="ReportWindow" /> for TR selection to plot table values
        /// </summary>
        private void FillTrGraphTypeSelectionSource()
        {
            // GetFields returns the public fields, and IsLiteral keeps only const ones; each value
            // is added as a display string, so adding a constant to TrChartViewType adds a plot
            // option.
            foreach (var constant in typeof(TrChartViewType).GetFields())
            {
                if (constant.IsLiteral)
                    graphTypeCollection.Add((string)constant.GetRawConstantValue());
            }
        }

        /// <summary>
        /// Creates the grid model that matches param.Type once per opened file. An existing model
        /// is kept, so the reload after Apply reuses it, while opening a file resets it to null
        /// first. A report without a title gets the default title for its type from the export
        /// settings. A Type outside the four cases leaves PropertyModel null.
        /// </summary>
        private void GetPropertyEditorModel()
        {
            if (PropertyModel != null) return;

            var applyStandardTitle = string.IsNullOrEmpty(param.ReportTitle);

            // create editor model
            switch (param.Type)
            {
                case NavigationTarget.TurnRatio:
                    PropertyModel = new TrPropertyGridModel();
                    if (applyStandardTitle)
                        param.ReportTitle = Settings.Default.TrReportTitel;
                    break;

                case NavigationTarget.WindingResistance:
                    PropertyModel = new WrPropertyGridModel();
                    if (applyStandardTitle)
                        param.ReportTitle = Settings.Default.WrReportTitel;
                    break;

                case NavigationTarget.CT:
                    PropertyModel = new CtPropertyGridModel();
                    if (applyStandardTitle)
                        param.ReportTitle = Settings.Default.CtReportTitel;
                    break;

                case NavigationTarget.CAPO:
                    PropertyModel = new CAPOPropertyGridModel();
                    if (applyStandardTitle)
                        param.ReportTitle = Settings.Default.CapoReportTitel;
                    break;
            }

            if (PropertyModel != null)
            {
                // monitor change
                var editorModel = (PropertyGridModelBase)PropertyModel;
                // Removing the handler before adding it keeps exactly one subscription, so one
                // edit sets HasChanges once.
                editorModel.PropertyChanged -= Propgridmod_PropertyChanged;
                editorModel.PropertyChanged += Propgridmod_PropertyChanged;

                // set report parameters
                editorModel.SetParameterContainer(param);

                // Notifies the view after SetParameterContainer, so the grid binds to a model that
                // already holds the parameters.
                RaisePropertyChanged(() => PropertyModel);
            }
        }

        /// <summary>
        /// Adds the full TR option list first, then removes options the check's data cannot vary
        /// over; the narrowing step only removes items, so it must run second.
        /// </summary>
        private async Task GetTrViewTypeSelectionSourceAsync(int checkId)
        {
            FillTrGraphTypeSelectionSource();
            await CheckAndNarrowTrGraphSelectionTypeCollectionAsync(checkId);
        }

        /// <summary>
        /// Fills the <see cref="ReportWindowModel.graphTypeCollection" /> for WR: "All", then the
        /// winding systems (Primary, Secondary, Tertiary) that hold results of the check.
        /// </summary>
        private async Task GetWrViewTypeSelectionSourceAsync(int checkId)
        {
            using (var context = new ToolboxDatabaseEntities())
            {
                var query = from h in context.WRHeaders.Where(h => h.TrafoCheckId == checkId)
                            from r in h.WRResults
                            select r.SetupTap.WindingSystem.WS;

                // Distinct runs in the database and the ordering in memory, so options appear in
                // ascending WS order; for example, WS values 2 and 1 give All, Primary, Secondary.
                var windingSystems = (await query.Distinct().ToListAsync()).OrderBy(ws => ws);

                graphTypeCollection.Add("All");
                foreach (var ws in windingSystems)
                {
                    // WS counts from 1 (1 = Primary).
                    if (ws > 0 && ws <= WS_SELECTION_SOURCE.Length)
                        graphTypeCollection.Add(WS_SELECTION_SOURCE[ws - 1]);
                }

                GraphTypeCollectionView.MoveCurrentToFirst();
            }
        }

        /// <summary>
        /// Loads the .rpt file directly as the document; no database import, grid model or graph
        /// options are set up, so PropertyModel stays null from the open step.
        /// </summary>
        private void ImportCrystal()
        {
            log.Info("Loading crystal report: " + sourceFileName);
            DocumentImportType = ImportType.Crystal;
            Document = new ReportDocument();
            Document.Load(sourceFileName);
            RaisePropertyChanged(() => Document);
        }

        /// <summary>
        /// Extracts the zip into the new tempDir, rebuilds the working database from it, copies any
        /// saved report.config values into param, then builds the report. The config must be read
        /// here, because the caller's finally block deletes tempDir.
        /// </summary>
        private async Task ImportProfileAsync()
        {
            log.Info("Importing profile archive, filename: " + sourceFileName);
            DocumentImportType = ImportType.Profile;

            // open profile archive and extract archive files to temp directory
            using (var sourceArchive = ZipFile.Open(sourceFileName, ZipArchiveMode.Read))
                sourceArchive.ExtractToDirectory(tempDir);

            await CleanAndImportDataAsync();

            var config = DeserializeArchiveConfig(tempDir);
            if (config != null)
                CloneSerializedConfigProperties((ReportParameterContainer)config,
                    (ReportParameterContainer)param);

            await LoadReportAsync();
        }

        /// <summary>
        /// Rebuilds the report from the working database. Graph options are cleared, the profile
        /// and trafo check are reloaded into param, the type and options are chosen from the
        /// file-name prefix, the grid model is created if missing, and the document is built from
        /// the grid model's container.
        /// </summary>
        private async Task LoadReportAsync()
        {
            log.Info("Loading archive: " + sourceFileName);

            graphTypeCollection.Clear();

            // load profile and trafo check from database
            await LoadProfileAndTraofCheckAsync(param);

            // to set sensible parameters we need the right report type
            var filename = new FileInfo(sourceFileName).Name;
            // Prefixes are tested in this order, and only the first match applies; a name that
            // matches none keeps the previous param.Type, which may have come from report.config.
            if (filename.StartsWith(TR, StringComparison.OrdinalIgnoreCase))
            {
                await GetTrViewTypeSelectionSourceAsync(param.TrafoCheckObject.Id);
                param.Type = NavigationTarget.TurnRatio;
            }
            else if (filename.StartsWith(WR, StringComparison.OrdinalIgnoreCase))
            {
                await GetWrViewTypeSelectionSourceAsync(param.TrafoCheckObject.Id);
                param.Type = NavigationTarget.WindingResistance;
            }
            else if (filename.StartsWith(CT, StringComparison.OrdinalIgnoreCase))
            {
                param.Type = NavigationTarget.CT;
            }
            else if (filename.StartsWith(CAPO, StringComparison.OrdinalIgnoreCase))
            {
                param.Type = NavigationTarget.CAPO;
            }

            log.Info($"Set report type to: {param.Type}");
            // For TR and WR this is the first remaining option; for CT and CAPO the collection is
            // empty, so null is stored.
            param.GraphViewType = (string)GraphTypeCollectionView.CurrentItem;

            // create property grid model
            GetPropertyEditorModel();

            // create document
            log.Info("Creating source document...");
            // Uses the grid model's Container, which SetParameterContainer filled from param; a
            // null result is only logged, and no change notification is raised.
            Document = await CrystalReportHandler.GetReportDocumentStaticAsync(((PropertyGridModelBase)PropertyModel).Container);

            if (Document != null)
            {
                log.Info("Source document created");
                RaisePropertyChanged(() => Document);
            }
            else
                log.Warn("Report source document is null");
        }

        /// <summary>
        /// Maps progress messages onto the busy display: the maximum is taken only from Init
        /// messages, text and current value change on every message, and empty text falls back to
        /// the loading message.
        /// </summary>
        private void OnStatusProgressMessageReceived(StatusProgressMessage m)
        {
            if (m.Action == CommonMessages.ShowProgressAction.Init)
                BusyMax = m.Max;

            BusyContent = m.Text;
            BusyValue = m.Current;
        }

        private void OpenProfileFileCommandExecuted()
        {
            OpenProfileFileCommandExecutedAsync(true);
        }

        /// <summary>
        /// Used both by the open command, with the file dialog, and by the command-line path,
        /// without it. A new tempDir is chosen first, and the load stops if the name is empty or
        /// the file is reported open. Otherwise the old grid model is dropped, .prof files go
        /// through archive import, and any other extension is loaded as a Crystal report. The
        /// finally block deletes the extraction folder and clears IsBusy on every exit, including
        /// the early returns.
        /// </summary>
        private async void OpenProfileFileCommandExecutedAsync(bool openFileManger)
        {
            log.Info("Open file command executed");
            try
            {
                IsBusy = true;
                tempDir = GetTempDirectoryName();

                // show file open dialog
                if (openFileManger)
                    sourceFileName = IOService.OpenFileStatic();

                if (string.IsNullOrEmpty(sourceFileName))
                    return;

                // check if file already opened by another application
                var errorMessage = string.Empty;
                // When the check returns true, its message is logged and shown, and nothing is
                // loaded.
                if (IOService.CheckFileIsOpen(sourceFileName, out errorMessage))
                {
                    log.Error(errorMessage);
                    MessageBoxFactory.ShowError(errorMessage);
                    return;
                }

                // set the model to null, so it will be re-created for the new source document
                PropertyModel = null;

                // check imported file extension
                if (Path.GetExtension(sourceFileName).Equals(".prof", StringComparison.OrdinalIgnoreCase))
                    await ImportProfileAsync();
                else
                    ImportCrystal();
            }
            finally
            {
                // remove temp dir
                if (Directory.Exists(tempDir))
                    Directory.Delete(tempDir, true);

                IsBusy = false;
            }
        }

        /// <summary>
        /// Any property change on the grid model marks pending changes and re-evaluates the apply
        /// command, so the command becomes enabled after the first edit.
        /// </summary>
        private void Propgridmod_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            HasChanges = true;
            ApplyChangesCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Serializes param as a ReportParameterContainer into report.config in the export folder,
        /// which is then zipped. If the file does not exist afterwards it throws ToolboxException,
        /// which ends the save, and the caller restores the backup.
        /// </summary>
        private void WriteReportConfigFile(string tempPath)
        {
            log.Info("Create archive configuration file");
            var configFile = Path.Combine(tempPath, REPORT_CONFIG);

            var serializer = new XmlSerializer(typeof(ReportParameterContainer));
            using (var sw = new StringWriter())
            using (var xw = XmlWriter.Create(sw))
            {
                serializer.Serialize(xw, param);
                var xml = sw.ToString();

                // FileMode.Create overwrites any report.config already in the folder.
                using (var fs = new FileStream(configFile, FileMode.Create))
                using (var sw2 = new StreamWriter(fs))
                    sw2.Write(xml);
            }

            if (File.Exists(configFile) == false)
                throw new ToolboxException("Failed to create measurement config file");
        }

        /// <summary>
        /// Copies report settings from the application's key under HKCU into the export settings.
        /// The settings are saved only when a value changed and not while running under a unit
        /// test. CreateSubKey opens the key, or creates it empty, in which case every value reads
        /// as null.
        /// </summary>
        private static void LoadReportSettings()
        {
            // in case we have any report settings in the registry, we will use/load them here

            // first, check the registry
            log.Info("Checking report settings registry entries...");
            var sd = Settings.Default;
            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\Peldetix\T-BaseLite"))
            {
                // get values
                var logoImage = (string)key.GetValue("LogoImage");
                var capoReportFile = (string)key.GetValue("CAPOReportFile");
                var ctReportFile = (string)key.GetValue("CTReportFile");
                var trReportFile = (string)key.GetValue("TurnRationReportFile");
                var wrReportFile = (string)key.GetValue("WindingResistanceReportFile");

                // check and save values to the settings files
                var saveSettings = false;
                // Unlike the report files, the logo is copied even when null or empty, so a
                // missing registry value clears a stored logo setting.
                if (!string.Equals(logoImage, sd.ReportLogoImage, StringComparison.Ordinal))
                {
                    log.Info("Settings report logo image: " + logoImage);
                    sd.ReportLogoImage = logoImage;
                    saveSettings = true;
                }

                // Report file paths override the settings only when non-empty and different, so a
                // missing registry value keeps the current setting.
                if (!string.IsNullOrEmpty(capoReportFile) &&
                    !string.Equals(capoReportFile, sd.CAPOReportFile, StringComparison.Ordinal))
                {
                    log.Info("Settings CAPO report file:  " + capoReportFile);
                    sd.CAPOReportFile = capoReportFile;
                    saveSettings = true;
                }

                if (!string.IsNullOrEmpty(ctReportFile) &&
                    !string.Equals(ctReportFile, sd.CTReportFile, StringComparison.Ordinal))
                {
                    log.Info("Settings CT report file:  " + ctReportFile);
                    sd.CTReportFile = ctReportFile;
                    saveSettings = true;
                }

                if (!string.IsNullOrEmpty(trReportFile) &&
                    !string.Equals(trReportFile, sd.TurnRationReportFile, StringComparison.Ordinal))
                {
                    log.Info("Settings TR report file:  " + trReportFile);
                    sd.TurnRationReportFile = trReportFile;
                    saveSettings = true;
                }

                if (!string.IsNullOrEmpty(wrReportFile) &&
                    !string.Equals(wrReportFile, sd.WindingResistanceReportFile, StringComparison.Ordinal))
                {
                    log.Info("Settings WR report file:  " + wrReportFile);
                    sd.WindingResistanceReportFile = wrReportFile;
                    saveSettings = true;
                }

                // finally save all settings
                if (saveSettings && !UnitTestDetector.IsInUnitTest)
                    sd.Save();
            }
        }

        #endregion
    }
}
