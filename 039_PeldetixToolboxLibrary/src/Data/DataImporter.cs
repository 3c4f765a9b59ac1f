/*
 * Imports transformer profile data into the entity database, read either from a directory of XML
 * exports or from a stream, or builds a profile in memory without saving it. Import picks the
 * source, each source fills the typed data set held in transformerStructure, and DoImport walks
 * its profile rows inside one database context. For each row it creates or loads the profile with
 * its windings, taps and vector groups, then adds the TrafoChecks with their TR, WR, CT and CAPO
 * headers and results. When a destination profile is given, measurements are attached to it
 * instead, with source tap and vector group ids mapped onto its entities. Counters shared by all
 * steps feed a progress bar and a final report, both sent through the MVVM messenger.
 */
using Peldetix.DataAdapter;
using Peldetix.DataAdapter.Misc;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Common;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Database.Queries;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.MVVM.Extended;
using Peldetix.Toolbox.Library.Resources;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

namespace Peldetix.Toolbox.Library.Data
{
    // import data from an external source into this database
    internal class DataImporter
    {
        /// <summary>
        /// Class-wide logger; each Import* helper logs the entity it created, and
        /// ShowAndLogImportReport logs the final summary as well.
        /// </summary>
        static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(DataImporter));

        /// <summary>
        /// Identifier of the current progress job, regenerated by InitializeProgressView for each
        /// DoImport run; MoveProgressBar and StopProgressView send the same id so their messages
        /// update that one progress display.
        /// </summary>
        private string currentJobId;

        /// <summary>
        /// Profile the import works on: created by ImportProfile, replaced by a stored profile in
        /// LoadLocalProfile, or, with a destination, first parsed from the source so its taps and
        /// vector groups can be paired with the destination's. GetProfile returns whatever it holds
        /// at the end.
        /// </summary>
        private Profile localProfile;
        /// <summary>
        /// Total row count across all tables of transformerStructure, used as the progress maximum
        /// and in the progress text.
        /// </summary>
        private int currentRecordCount;
        /// <summary>
        /// Root folder for file imports; stays null for stream imports.
        /// </summary>
        private readonly string dataDirectory;
        /// <summary>
        /// When set, measurements are appended to this profile instead of the imported one;
        /// ImportTrafoChecks replaces it with a copy reloaded together with its winding systems.
        /// </summary>
        private Profile destinationProfile;
        /// <summary>
        /// Report tallies. They are set to zero only in the constructor, so over several
        /// subfolders, or over repeated Import calls on one instance, they add up.
        /// </summary>
        private int importedProfileCount;
        /// <summary>
        /// Progress position, reset at the start of each DoImport and raised by MoveProgressBar
        /// once per entity built.
        /// </summary>
        private int importedRecordCount;
        private int importedTrafoCheckCount;
        private int importedTrMeasurementCount;
        private int importedWrMeasurementCount;
        private int importTrMeasurementErrorCount;
        private int importedCapoMeasurementCount;
        private int importCapoeMeasurementErrorCount;
        private int importedCTMeasurementCount;
        private int importCTMeasurementErrorCount;

        /// <summary>
        /// Fixed by the public constructor that was used; selects the branch taken in Import.
        /// </summary>
        private readonly ImportType importType;

        private int importWrMeasurementErrorCount;
        /// <summary>
        /// Source stream for stream imports; it is read twice when a destination profile is set and
        /// is always rewound, so it has to support setting Position.
        /// </summary>
        private readonly Stream inputStream;
        /// <summary>
        /// False only after GetProfile; then nothing is saved, the Guid lookup of stored profiles
        /// is skipped, and neither navigation messages nor the report are sent.
        /// </summary>
        private bool saveToDatabase;
        /// <summary>
        /// Optional TrafoCheck dates; when the array is non-empty only checks whose Date equals one
        /// of them are imported.
        /// </summary>
        private DateTime[] measurementImportSelection;
        private int notImportedProfileCount;
        private int skippedTrafoCheckCount;
        /// <summary>
        /// Started in each Import call and stopped in its finally block; it is never reset, so the
        /// elapsed time in the report covers every Import call made on this instance.
        /// </summary>
        private readonly Stopwatch stopWatch;
        /// <summary>
        /// Typed data set filled from the source; all row lookups of the import go through it, and
        /// Import disposes it when the run ends.
        /// </summary>
        private TrafoProfilStructure transformerStructure;
        /// <summary>
        /// Cleared only through GetProfile(false); when false, no TrafoChecks or results are read
        /// from the data set.
        /// </summary>
        private bool importMeasurements;

        /// <summary>
        /// Sets up an import from a folder; both null and empty paths throw ArgumentNullException
        /// before anything is logged.
        /// </summary>
        public DataImporter(string dataDirectory) : this()
        {
            if (string.IsNullOrEmpty(dataDirectory))
                throw new ArgumentNullException(nameof(dataDirectory), CommonMessages.PATH_CANNOT_BE_NULL);
            log.Info("Initializing data import from directory (" + dataDirectory + ")");
            this.dataDirectory = dataDirectory;
            this.importType = ImportType.File;
        }

        /// <summary>
        /// Sets up an import from an already opened stream holding the XML data.
        /// </summary>
        public DataImporter(Stream inputStream) : this()
        {
            log.Info("Initializing data import from stream");
            this.inputStream = inputStream;
            this.importType = ImportType.Stream;
        }

        /// <summary>
        /// Shared defaults for both public constructors: save to the database, import measurements,
        /// and start all report counters at zero.
        /// </summary>
        private DataImporter()
        {
            stopWatch = new Stopwatch();
            importMeasurements = true;
            saveToDatabase = true;
            importedProfileCount = 0;
            notImportedProfileCount = 0;
            importedTrafoCheckCount = 0;
            skippedTrafoCheckCount = 0;
            importedTrMeasurementCount = 0;
            importTrMeasurementErrorCount = 0;
            importedWrMeasurementCount = 0;
            importWrMeasurementErrorCount = 0;
            importedCapoMeasurementCount = 0;
            importCapoeMeasurementErrorCount = 0;
            importedCTMeasurementCount = 0;
            importCTMeasurementErrorCount = 0;
        }

        /// <summary>
        /// Builds a profile in memory: saving, the Guid lookup of stored profiles, navigation
        /// messages and the final report are turned off, then the normal import runs and the
        /// profile last built or loaded is returned. The flags stay changed on this instance, so a
        /// later Import call would not save either.
        /// </summary>
        public Profile GetProfile(bool includeMesurements = true)
        {
            saveToDatabase = false;
            importMeasurements = includeMesurements;
            Import();
            return localProfile;
        }

        /// <summary>
        /// Entry point of every import. Both arguments are kept in fields for the whole run.
        /// Exceptions other than entity validation errors reach the caller, but the finally block
        /// still disposes the data set, stops the timer and, when saving, shows the report with the
        /// counts reached so far.
        /// </summary>
        public void Import(Profile destinationProfile = null, DateTime[] measurementImportSelection = null)
        {
            log.Info("Starting data import...");

            this.destinationProfile = destinationProfile;
            this.measurementImportSelection = measurementImportSelection;

            try
            {
                stopWatch.Start();

                switch (importType)
                {
                    case ImportType.File:

                        // Directory.GetDirectories throws if the folder does not exist. Each
                        // subfolder is taken as one export; a folder without subfolders is itself
                        // read as a single export.
                        var directoryList = Directory.GetDirectories(dataDirectory);

                        if (directoryList.Length == 0)
                        { // It is a directory containing .xml files
                            FileImport(dataDirectory);
                            break;
                        }

                        // Each subfolder runs a full FileImport and DoImport with its own context
                        // and save. A validation error is caught inside DoImport, so the loop goes
                        // on with the next folder; other exceptions end the loop, and folders
                        // saved earlier stay saved.
                        foreach (var directory in directoryList)
                        {
                            FileImport(directory);
                        }

                        break;

                    case ImportType.Stream:

                        StreamImport();

                        break;
                }
            }
            finally
            {
                // At this point the field holds only the data set of the source read last; the
                // null check covers a run that failed before any data set was set.
                transformerStructure?.Dispose();
                stopWatch.Stop();

                log.Info("Data import finisched.");

                // The report is shown only for saving imports, so GetProfile stays silent.
                if(saveToDatabase)
                    ShowAndLogImportReport();
            }
        }

        /// <summary>
        /// Sums the row counts of all tables; for example 1 profile row, 2 winding rows and 10 tap
        /// rows give 13, and an empty set gives 0. The result is the progress maximum, while the
        /// bar moves once per created entity, and skipped checks never move it.
        /// </summary>
        private static int DataSetRecordCount(TrafoProfilStructure set)
        {
            int recordCount = 0;
            foreach (DataTable table in set.Tables)
            {
                recordCount += table.Rows.Count;
            }

            return recordCount;
        }

        /// <summary>
        /// Runs one source through a single database context. For each profile row it either reuses
        /// a stored profile or creates a new one, then imports its measurements; everything is
        /// saved together after the loop, so an exception thrown earlier leaves this source
        /// unsaved.
        /// </summary>
        private void DoImport()
        {
            // Recomputed per source, so the progress bar restarts for each folder.
            currentRecordCount = DataSetRecordCount(transformerStructure);
            importedRecordCount = 0;

            InitializeProgressView();

            try
            {
                // One context for the whole source; entities added here are found again through
                // its Local collections when results are linked to taps and vector groups.
                using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities())
                {
                    foreach (TrafoProfilStructure.ProfilesRow profileRow in transformerStructure.Profiles)
                    {
                        //is profile a new destination profile or to be imported
                        if (destinationProfile != null)
                        {
                            LoadLocalProfile(context); // assuming profiles with multiple windigns
                            notImportedProfileCount++;
                        }
                        else
                        {
                            // A stored profile with the same Guid is reused together with its
                            // windings, taps and vector groups, so only new measurements get
                            // added. When not saving, this lookup is skipped and a fresh profile
                            // is always built.
                            if (saveToDatabase && context.Profiles.Any(p => p.Guid == profileRow.Guid))
                            {
                                LoadLocalProfile(context, guid: profileRow.Guid);
                                notImportedProfileCount++;
                            }
                            else
                            {
                                ImportProfile(context, profileRow);
                                // Must follow ImportProfile, which sets localProfile, because the
                                // windings and vector groups are attached to it.
                                ImportVectorsAndWindings(context);
                            }
                        }

                        if (importMeasurements)
                        {
                            // The source ProfilId picks this profile's check rows out of the data
                            // set.
                            ImportTrafoChecks(context, profileRow.ProfilId);
                        }
                    }

                    if (saveToDatabase)
                    {
                        // The single save for everything added during the loop above.
                        context.LongTimeoutSave();
                    }

                    // Runs on the same context after the save, and also in GetProfile mode, where
                    // nothing was saved.
                    DatabaseInitializer.CheckAndConvertTurnRatioDataStructure(context);
                    DatabaseInitializer.CheckTrHeadersUtestValues(context);

                }
            }
            catch (System.Data.Entity.Validation.DbEntityValidationException ex)
            {
                // Validation errors are logged and sent as a message instead of being thrown, so
                // the caller of Import does not see them.
                log.Warn("Database validation exception", ex);
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(ex.GetValidationErrorMessage(), null);
            }
            finally
            {
                // Always closes the progress job opened above, also when the import fails.
                StopProgressView();
            }
        }



        /// <summary>
        /// Reads one export folder. With a destination, the folder is first parsed into
        /// localProfile without measurements, so its taps and vector groups can later be paired
        /// with the destination's; then the folder is loaded into the typed data set and imported.
        /// </summary>
        private void FileImport(string path)
        {
            if (destinationProfile != null)
            {
                this.localProfile = ProfileDataHandler.GetProfile(path, importMeasurements: false);
            }

            var tfm = new Transformer(path, true, false);
            
            // Replaces the data set of the previous folder; only the current one is kept for
            // DoImport.
            transformerStructure = tfm._structure; // get structure for External usage
            
            DoImport();
        }

        /// <summary>
        /// Merges the Tr Head and Res Rows to a dictionarry for an specific TrafoCheck
        /// </summary>
        /// <param name="trafoCheckRow">The foreign constrained checkRow</param>
        /// <returns>The pair of header row STRONGLY TYPED</returns>
        private Dictionary<TrafoProfilStructure.TRHeaderRow, TrafoProfilStructure.TRResultsRow[]>
            GetTrHeaderTrResultDictionary(TrafoProfilStructure.TrafoCheckRow trafoCheckRow)
        {
            var dictionary = new Dictionary<TrafoProfilStructure.TRHeaderRow, TrafoProfilStructure.TRResultsRow[]>();

            // Headers are matched to the check on TrafoCheckId read as a DateTime, then results to
            // each header on HeaderId; a check without headers gives an empty dictionary, and a
            // header without results maps to an empty array.
            foreach (TrafoProfilStructure.TRHeaderRow header in transformerStructure.TRHeader.AsEnumerable().Where(th => th.Field<DateTime>("TrafoCheckId") == trafoCheckRow.TrafoCheckId))
            {
                TrafoProfilStructure.TRResultsRow[] results =
                    transformerStructure.TRResults.AsEnumerable().
                        Where(trr => trr.Field<DateTime>("HeaderId") == header.HeaderId).Cast<TrafoProfilStructure.TRResultsRow>(
                            ).ToArray();

                dictionary.Add(header, results);
            }
            return dictionary;
        }

        /// <summary>
        /// Merges the WR Head and Res Rows to a dictionarry for an specific TrafoCheck
        /// </summary>
        /// <param name="trafoCheckRow">The foreign constrained checkRow</param>
        /// <returns>The pair of header row STRONGLY TYPED</returns>
        private Dictionary<TrafoProfilStructure.WRHeaderRow, TrafoProfilStructure.WRResultsRow[]>
            GetWrHeaderWrResultDictionary(TrafoProfilStructure.TrafoCheckRow trafoCheckRow)
        {
            var dictionary = new Dictionary<TrafoProfilStructure.WRHeaderRow, TrafoProfilStructure.WRResultsRow[]>();

            // Same grouping as for TR headers: WR headers of the check by TrafoCheckId, each with
            // its results matched on HeaderId.
            foreach (TrafoProfilStructure.WRHeaderRow header in transformerStructure.WRHeader.AsEnumerable().Where(wh => wh.Field<DateTime>("TrafoCheckId") == trafoCheckRow.TrafoCheckId))
            {
                TrafoProfilStructure.WRResultsRow[] results =
                    transformerStructure.WRResults.AsEnumerable().
                        Where(wrr => wrr.Field<DateTime>("HeaderId") == header.HeaderId).Cast<TrafoProfilStructure.WRResultsRow>(
                            ).ToArray();

                dictionary.Add(header, results);
            }

            return dictionary;
        }

        /// <summary>
        /// Groups the CAPO headers of one check by TrafoCheckId, each with the results whose
        /// CAPOHeaderId equals the header's key; a check without CAPO headers gives an empty
        /// dictionary.
        /// </summary>
        private Dictionary<TrafoProfilStructure.CAPOHeaderRow, TrafoProfilStructure.CAPOResultRow[]> GetCapoHeaderResultDictionary(TrafoProfilStructure.TrafoCheckRow trafoCheckRow){
            var dictionary = new Dictionary<TrafoProfilStructure.CAPOHeaderRow, TrafoProfilStructure.CAPOResultRow[]>();

            foreach (TrafoProfilStructure.CAPOHeaderRow header in transformerStructure.CAPOHeader.AsEnumerable().Where(wh => wh.Field<DateTime>("TrafoCheckId") == trafoCheckRow.TrafoCheckId))
            {
                TrafoProfilStructure.CAPOResultRow[] results =
                    transformerStructure.CAPOResult.AsEnumerable().
                        Where(r => r.Field<DateTime>("CAPOHeaderId") == header.CAPOHeaderId).Cast<TrafoProfilStructure.CAPOResultRow>(
                            ).ToArray();

                dictionary.Add(header, results);
            }

            return dictionary;
        }

        /// <summary>
        /// Groups the CT headers of one check by TrafoCheckId, each with the results whose
        /// CTHeaderId equals the header's key, read as a DateTime.
        /// </summary>
        private Dictionary<TrafoProfilStructure.CTHeaderRow, TrafoProfilStructure.CTResultsRow[]> GetCTHeaderResultDictionary(TrafoProfilStructure.TrafoCheckRow trafoCheckRow){
            var dictionary = new Dictionary<TrafoProfilStructure.CTHeaderRow, TrafoProfilStructure.CTResultsRow[]>();

            foreach (TrafoProfilStructure.CTHeaderRow header in transformerStructure.CTHeader.AsEnumerable().Where(h => h.Field<DateTime>("TrafoCheckId") == trafoCheckRow.TrafoCheckId))
            {
                TrafoProfilStructure.CTResultsRow[] results =
                    transformerStructure.CTResults.AsEnumerable().
                        Where(r => r.Field<DateTime>("CTHeaderId") == header.CTHeaderId).Cast<TrafoProfilStructure.CTResultsRow>(
                            ).ToArray();

                dictionary.Add(header, results);
            }

            return dictionary;
        }

        /// <summary>
        /// Sets the localProfile instance
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="row">Profile Row</param>
        private void ImportProfile(ToolboxDatabaseEntities context, TrafoProfilStructure.ProfilesRow row)
        {
            // set local profile
            localProfile = new Profile
            {
                Name = row.Name,
                AddInfoTrafoType = row.AddInfoTrafoType,
                AddInfoTrafoSN = row.AddInfoTrafoSN,
                AddInfoTrafoLocation = row.AddInfoTrafoLocation,
                AddInfoTrafoRemarks = row.AddInfoTrafoRemarks,
                AddInfoTrafoRating = row.AddInfoTrafoRating,
                AddInfoTrafoManufacturer = row.AddInfoTrafoManufacturer,
                WRTCRef = row.WRTCRef,
                MaxResistanceDev = row.MaxResistanceDev,
                MaxRatioDev = row.MaxRatioDev,
                Std = row.Std,
                GPSLocation = row.GPSLocation,
            };

            // Keeps the source Guid when GuidHandler.CheckGuid accepts it and otherwise assigns a
            // new one; that Guid is what DoImport later compares to find the profile again on a
            // repeated import.
            if (GuidHandler.CheckGuid(row.Guid))
            {
                localProfile.Guid = row.Guid;
            }
            else
            {
                localProfile.Guid = GuidHandler.NewGuid();
            }

            localProfile.Creator = row.Creator;
            localProfile.Owner = row.Owner;
            localProfile.LastChangeTime = DateTime.Now;

            // The source ProfilId is kept as ImportId.
            localProfile.ImportId = row.ProfilId;
            localProfile.ProfileGroupId = null;// importing group is not supported
            // A profile whose serial number field reads "template", in any letter case, is stored
            // as a template.
            localProfile.IsTemplate = row.AddInfoTrafoSN.Equals("template", StringComparison.OrdinalIgnoreCase);

            // Only added to the context here; DoImport saves it.
            context.Profiles.Add(localProfile);

            log.Info("Imported profile, name: " + localProfile.Name + ".");

            importedProfileCount++;
            MoveProgressBar();

            // Only for saving imports; GetProfile builds the profile without telling the UI.
            if (saveToDatabase)
            {
                ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(
                       new NavigationMessage((object)this, localProfile, null, NavigationTarget.Profile, NavigationAction.Import)));
            }
        }

        
        /// <summary>
        /// Copies one tap row with a fresh Guid; the source SetupTapsId is kept as ImportId, so WR,
        /// TR and CT results can later find the tap among the context's tracked taps.
        /// </summary>
        private SetupTap ImportSetupTaps(TrafoProfilStructure.SetupTapsRow row)
        {

            var setupTap = new SetupTap()
            {
                Description = row.Bezeichnung,
                Unom = row.Unom,
                Inom = row.Inom,
                Rnom = row.Rnom,
                Guid = Guid.NewGuid(),
                ImportId = row.SetupTapsId,
                LastChangeTime = DateTime.Now,
            };

            log.Info("SetupTap (Description: " + setupTap.Description + "), imported.");

            MoveProgressBar();

            return setupTap;
        }

        /// <summary>
        /// Copies one check row with a fresh Guid; Pass starts as "none" whatever the source says,
        /// and the caller links the check to a profile.
        /// </summary>
        private TrafoCheck ImportTrafoCheck(TrafoProfilStructure.TrafoCheckRow row)
        {
            var trafoCheck = new TrafoCheck()
            {
                Date = row.Date,
                AddInfoRelativeHumidity = row.AddInfoRelativeHumidity,
                AddInfoTemperature = row.AddInfoTemperature,
                OperatorFirstName = row.OperatorFirstName,
                OperatorSurname = row.OperatorSurName,
                Guid = Guid.NewGuid(),
                LastChangeTime = DateTime.Now,
                Remarks = row.Remarks,
                Pass = "none"
            };

            log.Info(string.Format("{0} (date: {1}) imported.", nameof(TrafoCheck), trafoCheck.Date));

            MoveProgressBar();

            return trafoCheck;
        }

        /// <summary>
        /// Imports the checks of one source profile together with their results. With a
        /// destination, it first reloads the destination with its windings and builds the tap and
        /// vector group id maps, since result rows then point to the destination's existing
        /// entities instead of newly created ones.
        /// </summary>
        private void ImportTrafoChecks(ToolboxDatabaseEntities context, int profileId)
        {
            Dictionary<int, SetupTap> stDict = null;
            Dictionary<int, VectorGroup> vgDict = null;
            //set profile for existing measurement appending
            if (destinationProfile != null)
            {
                // Blocks on the asynchronous load through Result; GetSetupTapsDictionary needs the
                // destination's winding systems loaded.
                destinationProfile = ProfileDataHandler.GetProfileWithWindingSystemsFromDbAsync(context, destinationProfile).Result;
                stDict = GetSetupTapsDictionary(context);
                vgDict = GetVectorGroupDictionary(context);
            }

            // A lazy query over the data set; the optional date filter below is layered on top of
            // it.
            var rows = transformerStructure.TrafoCheck.Cast<TrafoProfilStructure.TrafoCheckRow>().Where((TrafoProfilStructure.TrafoCheckRow tc)
            => tc.ProfilId == profileId);

            // filter by selected TrafoCheck Dates if given
            if (measurementImportSelection?.Length > 0)
            {
                // Exact DateTime equality: a selected date with a different time of day matches
                // nothing.
                rows = rows.Where(t => measurementImportSelection.Any(x => x == t.Date));
            }

            // import TrafoChecks
            foreach (TrafoProfilStructure.TrafoCheckRow trafoCheckRow in rows)
            {
                // A separate short-lived context: its count sees only stored checks, not those
                // added to the outer context earlier in this loop. A check with the same Date on
                // the target profile is skipped together with all of its results.
                using (ToolboxDatabaseEntities curContext = new ToolboxDatabaseEntities())
                {   // Datenbank abfrage zur prüfung ob Record bereits in der DB ist, return skips nicht!
                    // With a destination the check is compared against that profile, otherwise
                    // against the profile being imported.
                    int idToCheck = (destinationProfile != null) ? destinationProfile.Id : localProfile.Id;
                    if (curContext.TrafoChecks.Count(tc => tc.Date == trafoCheckRow.Date && tc.ProfileId == idToCheck) > 0)
                    {
                        skippedTrafoCheckCount++;
                        continue; // skip existing all "carryon"-statements within this loop
                    }
                }

                TrafoCheck trafoCheck = ImportTrafoCheck(trafoCheckRow);

                if (destinationProfile != null)
                {
                    trafoCheck.Profile = destinationProfile;
                    // Marks the appended check with the time of import and the source profile's
                    // name and Guid, after any remarks it already had.
                    trafoCheck.Remarks += $"{Environment.NewLine}{DateTime.Now} IMPORTED FROM PROFILE \"{localProfile.Name}\", GUID \"{localProfile.Guid}\"";
                }
                else
                {
                    trafoCheck.Profile = localProfile;
                }

                // Added before its results, which reference it through their headers.
                context.TrafoChecks.Add(trafoCheck);
                importedTrafoCheckCount++;

                //import TxResults
                ImportTunrRatioResults(context, stDict, vgDict, trafoCheckRow, trafoCheck);

                //import WxResults
                ImportWindingResistanceResults(context, stDict, trafoCheckRow, trafoCheck);

                //import CAPOResult
                ImportCAPOResults(context, trafoCheckRow, trafoCheck);

                //ImportCTResults
                ImportCTResults(context, stDict, trafoCheckRow, trafoCheck);

                //event
                if (saveToDatabase)
                {
                    // Announces each new check to the UI, under the destination profile when
                    // appending.
                    ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
                    {
                        Profile p = (destinationProfile != null) ? destinationProfile : localProfile;
                        GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(
                            new NavigationMessage(p, trafoCheck, NavigationTarget.TrafoCheck, NavigationAction.New));
                    });
                }
            }
        }

        /// <summary>
        /// Adds the CT headers and results of one check. Each result is linked to a tap, through
        /// the id map when appending, else by ImportId among the taps tracked by the context. A
        /// result that fails to build or whose tap cannot be found is logged and counted as an
        /// error while the others go on; its header stays added.
        /// </summary>
        private void ImportCTResults(ToolboxDatabaseEntities context, Dictionary<int, SetupTap> tapCollection, TrafoProfilStructure.TrafoCheckRow trafoCheckRow, TrafoCheck trafoCheck)
        {
            foreach (KeyValuePair<TrafoProfilStructure.CTHeaderRow, TrafoProfilStructure.CTResultsRow[]> item in GetCTHeaderResultDictionary(trafoCheckRow))
            {
                CTHeader header = ImportCtHeader(item.Key); // make header
                header.TrafoCheck = trafoCheck;
                context.CTHeaders.Add(header);

                for (int i = 0; i < item.Value.Length; i++)
                {
                    try
                    {
                        var result = ImportCtResult(item.Value[i]);
                        result.CTHeader = header;
                        if (destinationProfile != null)
                        {
                            // A missing key throws KeyNotFoundException, which the catch below
                            // counts as an error.
                            result.SetupTap = tapCollection[item.Value[i].Field<int>("SetupTapId")];
                        }
                        else
                        {
                            // Single throws when no tracked tap, or more than one, has that
                            // ImportId; Local also holds the taps added earlier in this same
                            // context.
                            result.SetupTap = context.SetupTaps.Local.Single(s => s.ImportId == item.Value[i].Field<int>("SetupTapId"));
                        }
                        context.CTResults.Add(result);
                        importedCTMeasurementCount++;
                    }
                    catch (Exception ex)
                    {
                        log.Error("Failed to import CT measurement: " + ex.Message, ex);
                        importCTMeasurementErrorCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Works like the CT import but without tap links; CAPO results only need their header. A
        /// failing result is logged and counted, and the loop goes on.
        /// </summary>
        private void ImportCAPOResults(ToolboxDatabaseEntities context, TrafoProfilStructure.TrafoCheckRow trafoCheckRow, TrafoCheck trafoCheck)
        {
            foreach (KeyValuePair<TrafoProfilStructure.CAPOHeaderRow, TrafoProfilStructure.CAPOResultRow[]> item in GetCapoHeaderResultDictionary(trafoCheckRow))
            {
                CAPOHeader header = ImportCapoHeader(item.Key); // make header
                header.TrafoCheck = trafoCheck;
                context.CAPOHeaders.Add(header);

                for (int i = 0; i < item.Value.Length; i++)
                {
                    try
                    {
                        var result = ImportCapoResult(item.Value[i]);
                        result.CAPOHeader = header;
                        context.CAPOResults.Add(result);
                        importedCapoMeasurementCount++;
                    }
                    catch (Exception ex)
                    {
                        log.Error("Failed to import CAPO measurement: " + ex.Message, ex);
                        importCapoeMeasurementErrorCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the source's SetupTapId values to the destination profile's taps when appending,
        /// pairing taps by position within each winding system.
        /// </summary>
        private Dictionary<int, SetupTap> GetSetupTapsDictionary(ToolboxDatabaseEntities context)
        {
            var stDict = new Dictionary<int, SetupTap>();

            IList<SetupTap> foreignList = new List<SetupTap>();
            // Example: local WS 1 has taps with ImportIds 10 and 11 and WS 2 has 20; destination
            // WS 1 has taps with Ids 5, 6 and 7 and WS 2 has 8. Then foreignList becomes 5, 6
            // (only two taken for WS 1) and 8.
            foreach (WindingSystem w in destinationProfile.WindingSystems.OrderBy(x => x.WS))
            {
                int count = localProfile.WindingSystems.Where(x => x.WS == w.WS).Sum(x => x.SetupTaps.Count);
                foreach (SetupTap s in w.SetupTaps.OrderBy(x => x.Id).Take(count))
                    foreignList.Add(s);
            }

            // For the example above localList is 10, 11, 20, so the map becomes 10 to 5, 11 to 6
            // and 20 to 8, and destination tap 7 is left out.
            var localList = new List<SetupTap>();
            foreach (WindingSystem w in localProfile.WindingSystems.OrderBy(x => x.WS))
            {
                foreach (SetupTap s in w.SetupTaps.OrderBy(x => x.Id))
                    localList.Add(s);
            }

            for (int i = 0; i < foreignList.Count; i++)
            {
                // Pairs taps by position: the i-th tap of the destination profile (ordered by WS,
                // then Id) is mapped from the import id of the i-th local tap. Of each destination
                // winding only as many taps are listed as the local winding with the same WS has,
                // so a destination with more taps or windings keeps the pairs within each winding;
                // a repeated ImportId throws on Add.
                stDict.Add((int)localList[i].ImportId, foreignList[i]);
            }


            return stDict;
        }

        /// <summary>
        /// Maps the local profile's vector group ImportIds to destination groups with the same
        /// Caption; TR results use it to point at the destination's groups.
        /// </summary>
        private Dictionary<int, VectorGroup> GetVectorGroupDictionary(ToolboxDatabaseEntities context)
        {
            var vgDict = new Dictionary<int, VectorGroup>();
            foreach (VectorGroup vg in destinationProfile.VectorGroups)
            {
                // A destination vector group without one of the same caption in the local profile
                // (e.g. of a winding the local profile lacks) gets no entry; more than one throws.
                VectorGroup localVg = localProfile.VectorGroups.SingleOrDefault(x => x.Caption == vg.Caption);
                // A matching local group without an ImportId is left out as well.
                if (localVg?.ImportId.HasValue == true)
                    vgDict.Add(localVg.ImportId.Value, vg);
            }

            return vgDict;
        }

        /// <summary>
        /// Adds the WR headers and results of one check; tap links and error handling work as in
        /// ImportCTResults, so a failed result is counted while its header stays.
        /// </summary>
        private void ImportWindingResistanceResults(ToolboxDatabaseEntities context, Dictionary<int, SetupTap> stDict, TrafoProfilStructure.TrafoCheckRow trafoCheckRow, TrafoCheck trafoCheck)
        {
            foreach (KeyValuePair<TrafoProfilStructure.WRHeaderRow, TrafoProfilStructure.WRResultsRow[]> item in GetWrHeaderWrResultDictionary(trafoCheckRow))
            {
                WRHeader header = ImportWrHeader(item.Key); // make header
                header.TrafoCheck = trafoCheck;
                context.WRHeaders.Add(header);

                for (int i = 0; i < item.Value.Length; i++)
                {
                    try
                    {
                        WRResult result = ImportWrResults(item.Value[i]);
                        //wr result related sh is a foreign Key to Destination Profile
                        if (destinationProfile != null)
                        {
                            result.SetupTap = stDict[item.Value[i].Field<int>("SetupTapId")];
                        }
                        else
                        {
                            result.SetupTap = context.SetupTaps.Local.Single(s => s.ImportId == item.Value[i].Field<int>("SetupTapId"));
                        }
                        result.WRHeader = header;
                        context.WRResults.Add(result);
                        importedWrMeasurementCount++;
                    }
                    catch (Exception ex)
                    {
                        log.Error("Failed to import WR measurement: " + ex.Message, ex);
                        importWrMeasurementErrorCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Adds the TR headers and results of one check. Each result needs two taps and a vector
        /// group: when appending, all three come from the id maps, else from the context's tracked
        /// entities by ImportId. Any missing one throws, and the result is counted as an error.
        /// </summary>
        private void ImportTunrRatioResults(ToolboxDatabaseEntities context, Dictionary<int, SetupTap> stDict, Dictionary<int, VectorGroup> vgDict, TrafoProfilStructure.TrafoCheckRow trafoCheckRow, TrafoCheck trafoCheck)
        {
            foreach (KeyValuePair<TrafoProfilStructure.TRHeaderRow, TrafoProfilStructure.TRResultsRow[]> item in GetTrHeaderTrResultDictionary(trafoCheckRow))
            {
                TRHeader header = ImportTRHeader(item.Key); // make header
                header.TrafoCheck = trafoCheck;
                context.TRHeaders.Add(header);

                for (int i = 0; i < item.Value.Length; i++)
                {
                    try
                    {
                        TRResult result = ImportTRResult(item.Value[i]);
                        //Profile related tr result caption is a foreign Key to Destination Profile
                        if (destinationProfile != null)
                        {
                            // SetupTapId1 fills SetupTap and SetupTapId2 fills SetupTap_1.
                            result.SetupTap = stDict[item.Value[i].Field<int>("SetupTapId1")];
                            result.SetupTap_1 = stDict[item.Value[i].Field<int>("SetupTapId2")];
                            result.VectorGroup = vgDict[item.Value[i].Field<int>("VectorGroupId")];
                        }
                        else
                        {
                            result.SetupTap = context.SetupTaps.Local.Single(s => s.ImportId == item.Value[i].Field<int>("SetupTapId1"));
                            result.SetupTap_1 = context.SetupTaps.Local.Single(s => s.ImportId == item.Value[i].Field<int>("SetupTapId2"));
                            result.VectorGroup = context.VectorGroups.Local.Single(v => v.ImportId == item.Value[i].Field<int>("VectorGroupId"));
                        }
                        result.TRHeader = header;
                        context.TRResults.Add(result);
                        importedTrMeasurementCount++;
                    }
                    catch (Exception ex)
                    {
                        log.Error("Failed to import TR measurement: " + ex.Message, ex);
                        importTrMeasurementErrorCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Copies one CAPO header with a fresh Guid; the caller sets its check.
        /// </summary>
        private CAPOHeader ImportCapoHeader(TrafoProfilStructure.CAPOHeaderRow row)
        {
            CAPOHeader header = new CAPOHeader() {
                Cn = row.Cn,
                Date = row.Date,
                DeviceName = row.DeviceName,
                DeviceSerial = row.DeviceSerial,
                Guid = Guid.NewGuid(),
                Mode = row.Mode,
                OilCorrectionTable = row.OilCorrTable,
                Remarks = row.Remarks,
                Setting = row.Settings,
                LastChangeTime = DateTime.Now,
            };

            log.Info($"{nameof(CAPOHeader)} (guid {header.Guid}) imported.");

            MoveProgressBar();

            return header;
        }

        /// <summary>
        /// Copies one CT header; its Date comes from CTHeaderId, the DateTime key that CT result
        /// rows refer to.
        /// </summary>
        private CTHeader ImportCtHeader(TrafoProfilStructure.CTHeaderRow row){
            CTHeader header = new CTHeader() {
                DeviceName = row.DeviceName,
                DeviceSerial = row.DeviceSerial,
                Date = row.CTHeaderId,
                Guid = Guid.NewGuid(),
                Imax = row.Imax,
                LastChangeTime = DateTime.Now,
                MeasurementMode = row.MeasMode,
                Umax = row.Umax,
                AlwaysGoToLimit = row.AlwaysGotoLimit
            };

            log.Info($"{nameof(CTHeader)} (guid {header.Guid}) imported.");

            MoveProgressBar();

            return header;
        }

        /// <summary>
        /// Copies one CAPO result with a fresh Guid; its Date is taken from the row's CAPOResultId.
        /// </summary>
        private CAPOResult ImportCapoResult(TrafoProfilStructure.CAPOResultRow row)
        {

            CAPOResult capoResult = new CAPOResult
            {
                Date = row.CAPOResultId,
                Caption = row.Caption,
                Config = row.Config,
                Cx = row.Cx,
                FCx = row.fCx,
                Freq = row.Freq,
                FreqRange = row.FreqRange,
                FTand = row.ftand,
                In = row.In,
                It = row.It,
                Ix = row.Ix,
                OilCorrFactor = row.fOilCorrFactor,
                OilTempCorr = row.bOilTempCorr,
                Tand = row.tand,
                Temp = row.Temp,
                TempUser = row.bTempUser,
                Terminals = row.Terminals,
                TimeRel = row.TimeRel,
                Utest = row.Utest,
                UtestRange = row.UtestRange,
                Guid = Guid.NewGuid(),
                LastChangeTime = DateTime.Now
            };

            log.Info($"{nameof(CAPOResult)} (guid {capoResult.Guid}) imported.");

            MoveProgressBar();

            return capoResult;
        }

        /// <summary>
        /// Copies one CT result; the first three units and values are always read, the fourth pair
        /// is optional in the source.
        /// </summary>
        private CTResult ImportCtResult(TrafoProfilStructure.CTResultsRow row){
            CTResult ctResult = new CTResult{
                Guid = Guid.NewGuid(),
                LastChangeTime = DateTime.Now,
                ResultType = row.ResultType,
                Unit1 = row.Unit1,
                Unit2 = row.Unit2,
                Unit3 = row.Unit3,
                Value1 = row.Value1,
                Value2 = row.Value2,
                Value3 = row.Value3,
            };
            // Reading a null column of a typed row throws StrongTypingException; then both fall
            // back to an empty unit and NaN, even if only Value4 was missing.
            try{
                ctResult.Unit4 = row.Unit4; // not all rows have these values
                ctResult.Value4 = row.Value4;
            }
            catch(System.Data.StrongTypingException){
                ctResult.Unit4 = string.Empty;
                ctResult.Value4 = Double.NaN;
            }

            log.Info($"{nameof(CTResult)} (guid {ctResult.Guid}) imported.");

            MoveProgressBar();

            return ctResult;

        }



        /// <summary>
        /// Copies one TR header with a fresh Guid; the caller sets its check.
        /// </summary>
        private TRHeader ImportTRHeader(TrafoProfilStructure.TRHeaderRow row)
        {
            TRHeader header = new TRHeader() {
                Date = row.Date,
                DeviceName = row.DeviceName,
                DeviceSerial = row.DeviceSerial,
                Testvoltage = row.Testvoltage,
                Remarks = row.Remarks,
                Guid = Guid.NewGuid(),
                LastChangeTime = DateTime.Now,
            };

            log.Info($"{nameof(TRHeader)} (guid {header.Guid}) imported.");

            MoveProgressBar();

            return header;
        }

        /// <summary>
        /// Copies one TR result; Phase is stored as text, and taps and vector group are set by the
        /// caller.
        /// </summary>
        private TRResult ImportTRResult(TrafoProfilStructure.TRResultsRow row)
        {
            TRResult trResult = new TRResult {
                Phase = row.Phase.ToString(),
                UTestNom = row.UTestNom,
                CurrentValue = row.CurrentValue,
                AngleValue = row.AngleValue,
                RatioMeasValue = row.RatioMeasValue,
                RelaisConfig = row.RelaisConfig,
                RatioMeas = row.RatioMeas,
                Current = row.Current,
                Angle = row.Angle,
                UTestAct = row.UTestAct,
                Guid = Guid.NewGuid(),
                LastChangeTime = DateTime.Now
            };

            log.Info($"{nameof(TRResult)} (guid {trResult.Guid}) imported.");

            MoveProgressBar();

            return trResult;
        }

        /// <summary>
        /// Copies a vector group; the source VectorGroupId becomes ImportId, the key used by
        /// GetVectorGroupDictionary and by the TR result lookups. Its windings are attached by the
        /// caller.
        /// </summary>
        private VectorGroup ImportVectorGroups(TrafoProfilStructure.VectorGroupsRow row)
        {
            VectorGroup vectorGroup = new VectorGroup
            {
                VectorGroupDescription = row.VectorGroup,
                TapPos = row.TapPos,
                TRUTest = row.TRUtest,
                FakVRTR = row.FakVRTR,
                Caption = row.Caption,
                Guid = Guid.NewGuid(),
                LastChangeTime = DateTime.Now,
                ImportId = row.VectorGroupId
            };

            log.Info($"{nameof(VectorGroup)} (guid {vectorGroup.Guid}) imported.");

            MoveProgressBar();

            return vectorGroup;
        }

        /// <summary>
        /// Builds the winding systems with their taps and phases, then the vector groups with their
        /// relay configs, all for localProfile. Each winding system row in the data set is read,
        /// and the windings are linked first because the vector groups look up their two windings
        /// in localProfile.WindingSystems.
        /// </summary>
        private void ImportVectorsAndWindings(ToolboxDatabaseEntities context)
        {
            //import WindingSystems and setuptaps
            foreach (TrafoProfilStructure.WindingSystemRow rowWS in transformerStructure.WindingSystem)
            {
                WindingSystem wc = ImportWindingSystem(rowWS);
                wc.Profile = localProfile;
                context.WindingSystems.Add(wc);

                //import SetupTaps

                foreach (TrafoProfilStructure.SetupTapsRow rowSt in rowWS.GetSetupTapsRows().AsEnumerable().
                    OrderBy(s => s.Field<int>("SetupTapsId")))
                {
                    SetupTap st = ImportSetupTaps(rowSt);
                    st.WindingSystem = wc;

                    context.SetupTaps.Add(st);

                }

                //import WSPhases
                foreach (TrafoProfilStructure.WSPhaseRow rowPh in rowWS.GetWSPhaseRows().AsEnumerable())
                {
                    WSPhase ph = ImportWSPhase(rowPh);
                    ph.WindingSystem = wc;
                    context.WSPhases.Add(ph);
                }
            }

            //import VectorGroups
            foreach (DataRow row in transformerStructure.VectorGroups.AsEnumerable().OrderBy(s => s.Field<int>("VectorGroupId")))
            {
                var rowVG = (TrafoProfilStructure.VectorGroupsRow)row;
                {
                    VectorGroup vg = ImportVectorGroups(rowVG);

                    // Each vector group refers to two winding rows; each is matched by its WS
                    // number, and Single throws if localProfile has no winding or several windings
                    // with that number.
                    var ws0 = rowVG.WindingSystemRowByWindingSystem_VectorGroups.WS;
                    vg.WindingSystem = localProfile.WindingSystems.Single(w => w.WS == ws0);

                    var ws1 = rowVG.WindingSystemRowByWindingSystem_VectorGroups1.WS;
                    vg.WindingSystem_1 = localProfile.WindingSystems.Single(w => w.WS == ws1);

                    vg.Profile = localProfile;
                    context.VectorGroups.Add(vg);

                    //import VGRelaisConfig
                    foreach (DataRow vgRow in transformerStructure.VGRelaisConfs.AsEnumerable().
                        Where(vsrc => vsrc.Field<int>("VectorGroupID") == rowVG.VectorGroupId))
                    {
                        TrafoProfilStructure.VGRelaisConfsRow vGRelaisConfsRow = (TrafoProfilStructure.VGRelaisConfsRow)vgRow;
                        VGRelaisConfig vgrs = ImportVGRealisConfig(vGRelaisConfsRow);
                        vgrs.VectorGroup = vg;
                        context.VGRelaisConfigs.Add(vgrs);
                    }
                }
            }
        }

        /// <summary>
        /// Copies one relay config; its ImportId is the owning vector group's id, not an id of its
        /// own.
        /// </summary>
        private VGRelaisConfig ImportVGRealisConfig(TrafoProfilStructure.VGRelaisConfsRow row)
        {
            VGRelaisConfig vgc = new VGRelaisConfig
            {
                Phase = row.Phase.ToString(),
                RelaisConfig = row.RelaisConfig,
                Guid = Guid.NewGuid(),
                LastChangeTime = DateTime.Now,
                ImportId = row.VectorGroupId
            };

            log.Info($"{nameof(VGRelaisConfig)} (guid {vgc.Guid} imported");

            MoveProgressBar();

            return vgc;
        }

        /// <summary>
        /// Copies a winding system; terminal names pass through DataExchangeHelper in Import mode,
        /// a null TRef becomes 25, and the source WindingSystemId is kept as ImportId.
        /// </summary>
        private WindingSystem ImportWindingSystem(TrafoProfilStructure.WindingSystemRow row)
        {
            WindingSystem win = new WindingSystem
            {
                WSystem = row.Schaltgruppe,
                WS = row.WS,
                TCMaterial = row.Material,
                WRRange = row.WRRange,
                WRConfigs = row.WRConfigs,
                TermNames = DataExchangeHelper.RebuildTerminalNamesString(row.TerminalNames,
                    TerminalNameRebuildMode.Import),
                TRef = row.IsTRefNull() ? 25 : row.TRef,
                Guid = Guid.NewGuid(),
                ImportId = row.WindingSystemId,
                LastChangeTime = DateTime.Now
            };

            log.Info($"{nameof(WindingSystem)} (guid {win.Guid} imported");

            MoveProgressBar();

            return win;
        }

        /// <summary>
        /// Copies one WR header with a fresh Guid; the caller sets its check.
        /// </summary>
        private WRHeader ImportWrHeader(TrafoProfilStructure.WRHeaderRow row)
        {
            WRHeader header = new WRHeader {
                Date = row.Date,
                TCT1Enable = row.TCT1Enable,
                TCT2Enable = row.TCT2Enable,
                TCT3Enable = row.TCT3Enable,
                TCT4Enable = row.TCT4Enable,
                TCT5Enable = row.TCT5Enable,
                TCT6Enable = row.TCT6Enable,
                TCTExtEnable = row.TCTExtEnable,
                IRange = row.IRange,
                LCEnabled = row.LCEnabled,
                LCCCorrectTo = row.LCCorrectTo,
                LCLenght = row.LCLength,
                FixIntervalTime = row.FixIntervalTime,
                IntervalCount = row.IntervalCount,
                IntervalTime = row.IntervalTime,
                AutoStopAct = row.AutoStopAct,
                AutoStopTime = row.AutoStopTime,
                Mode = row.Mode,
                DeviceName = row.DeviceName,
                DeviceSerial = row.DeviceSerial,
                TCTEnable = row.TCTEnable,
                AutoStopRel = row.AutoStopRel,
                Remarks = row.Remarks,
                Guid = Guid.NewGuid(),
                LastChangeTime = DateTime.Now
            };

            log.Info($"{nameof(WRHeader)} (guid {header.Guid}) imported.");

            MoveProgressBar();

            return header;
        }

        /// <summary>
        /// Copies one WR result; a null or empty Phase is stored as an empty string.
        /// </summary>
        private WRResult ImportWrResults(TrafoProfilStructure.WRResultsRow row)
        {
            WRResult result = new WRResult {
                Date = row.Date,
                TimeRel = row.TimeRel,
                Connect = row.Connect,
                Temp1 = row.Temp1,
                Temp2 = row.Temp2,
                Temp3 = row.Temp3,
                Temp4 = row.Temp4,
                Temp5 = row.Temp5,
                Temp6 = row.Temp6,
                TempExt = row.TempExt,
                RPreValue = row.RPreValue,
                R = row.R,
                RPre = row.Rpre,
                I = row.I,
                IRange = row.IRange,
                Phase = string.IsNullOrEmpty(row.Phase) ? string.Empty : row.Phase,
                Guid = Guid.NewGuid(),
                LastChangeTime = DateTime.Now,
            };

            // RValue is only carried over when the pre-values differ from the final ones;
            // otherwise the R text is cleared and RValue keeps its default. Example: Rpre equal to
            // R and RPreValue equal to RValue gives an empty R and no RValue; a difference in
            // either pair copies both.
            if (row.Rpre != row.R || row.RPreValue != row.RValue)
                result.RValue = row.RValue;
            else
                result.R = string.Empty;

            log.Info($"{nameof(WRResult)} (guid {result.Guid}) imported.");

            MoveProgressBar();

            return result;
        }

        /// <summary>
        /// Copies one phase; its ImportId is the owning winding system's id.
        /// </summary>
        private WSPhase ImportWSPhase(TrafoProfilStructure.WSPhaseRow row)
        {
            WSPhase ph = new WSPhase
            {
                RelaisCode = row.RelaisCode,
                Caption = row.Caption,
                Guid = Guid.NewGuid(),
                LastChangeTime = DateTime.Now,
                ImportId = row.WindingSystemId
            };

            log.Info($"{nameof(WSPhase)} (guid {ph.Guid}) imported.");

            MoveProgressBar();

            return ph;
        }

        /// <summary>
        /// Opens a progress job for one source with a new id, running from 0 to currentRecordCount.
        /// </summary>
        private void InitializeProgressView()
        {
            currentJobId = Guid.NewGuid().ToString();
            ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(
                    new StatusProgressMessage(currentJobId)
                    {
                        Action = ShowProgressAction.Start,
                        IsContinuos = false,
                        Min = 0,
                        Max = currentRecordCount,
                        Text = string.Format("Data Import {0}/{1}", 0, currentRecordCount)
                    })
                );
        }

        /// <summary>
        /// Replaces localProfile with the stored profile of the given Guid, or, when none is given,
        /// of localProfile's own Guid, loading its windings with taps and its vector groups with
        /// relay configs. If no Guid is known or no profile matches, localProfile stays as it was,
        /// which may be null.
        /// </summary>
        private void LoadLocalProfile(ToolboxDatabaseEntities context, int? guid = null)
        {
            var localGuid = ((guid != null) ? (int)guid : localProfile?.Guid);

            if (localGuid != null)
            {
                Profile p = context.Profiles.Include(x => x.WindingSystems.Select(s => s.SetupTaps))
                    .Include(x => x.VectorGroups.Select(s => s.VGRelaisConfigs))
                    .SingleOrDefault(x => x.Guid == localGuid.Value);
                if (p != null)
                {
                    localProfile = p;
                }
            }
        }

        /// <summary>
        /// Moves the progress job on by one; the counter is raised inside the dispatched action, so
        /// the shown value is the count at the time that action runs.
        /// </summary>
        private void MoveProgressBar()
        {
            ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(
                    new StatusProgressMessage(currentJobId)
                    {
                        Action = ShowProgressAction.SetValue,
                        Current = ++importedRecordCount,
                        Text = string.Format("Data Import {0}/{1}", importedRecordCount, currentRecordCount)
                    })
                );
        }

        /// <summary>
        /// Builds the summary through the UI dispatcher: profile and check lines always, each
        /// measurement line only when it has imports or errors, then the elapsed time. Formats use
        /// the invariant culture; the text is logged and shown in an information dialog whose
        /// result is ignored.
        /// </summary>
        private void ShowAndLogImportReport()
        {
            var sb = new StringBuilder();
            CultureInfo cu = CultureInfo.InvariantCulture;

            ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
            {
                sb.Append(CommonMessages.DATA_IMPORT);
                sb.Append(":");
                sb.AppendLine();
                sb.AppendFormat(cu, CommonMessages.TRAFO_PROFILE_IMPORT_REPORT,
                    importedProfileCount, notImportedProfileCount);
                sb.AppendLine();
                sb.AppendFormat(cu, CommonMessages.TRAFO_CHECK_IMPORT_REPORT, importedTrafoCheckCount, skippedTrafoCheckCount);
                sb.AppendLine();

                if (importedTrMeasurementCount > 0 || importTrMeasurementErrorCount > 0)
                {
                    sb.AppendFormat(cu, CommonMessages.TR_MEASUREMENT_IMPORT_REPORT,
                        importedTrMeasurementCount, importTrMeasurementErrorCount);
                    sb.AppendLine();
                }

                if (importedWrMeasurementCount > 0 || importWrMeasurementErrorCount > 0)
                {
                    sb.AppendFormat(cu, CommonMessages.WR_MEASUREMENT_IMPORT_REPORT,
                        importedWrMeasurementCount, importWrMeasurementErrorCount);
                    sb.AppendLine();
                }

                if (importedCTMeasurementCount > 0 || importCTMeasurementErrorCount > 0)
                {
                    sb.AppendFormat(cu, CommonMessages.CT_MEASUREMENT_IMPORT_REPORT,
                        importedCTMeasurementCount, importCTMeasurementErrorCount);
                    sb.AppendLine();
                }

                if (importedCapoMeasurementCount > 0 || importCapoeMeasurementErrorCount > 0)
                {
                    sb.AppendFormat(cu, CommonMessages.CAPO_MEASUREMENT_IMPORT_REPORT,
                        importedCapoMeasurementCount, importCapoeMeasurementErrorCount);
                    sb.AppendLine();
                }

                sb.AppendLine();
                sb.AppendFormat(cu, CommonMessages.IMPORT_TIME, stopWatch.Elapsed);
                var msg = sb.ToString();
                log.Info(msg);
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(
                    new InformationDialogMessage(msg, r => { })
                    );
            }
            );
        }

        /// <summary>
        /// Ends the progress job of the current source, sent with the same job id as the start
        /// message.
        /// </summary>
        private void StopProgressView()
        {
            ExtendedDispatcher.CheckBeginInvokeOnUI(() =>
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(
                    new StatusProgressMessage(currentJobId)
                    {
                        Action = ShowProgressAction.End
                    })
                );
        }

        /// <summary>
        /// Reads the XML from the stream into a fresh data set and imports it in one DoImport run.
        /// </summary>
        private void StreamImport()
        {
            // Names of the tables XMLParser.LoadXML reads into the data set.
            string[] tables = {
                "Profiles",
                "WindingSystem",
                "VectorGroups",
                "VGRelaisConfs",
                "SetupTaps",
                "TrafoCheck",
                "TRHeader",
                "TRResults",
                "WRHeader",
                "WRResults",
                "CTHeader",
                "CTResults",
                "CAPOHeader",
                "CAPOResult",
            };

            // With a destination, the stream is first copied and parsed into localProfile without
            // measurements, so its taps and vector groups can be paired with the destination's.
            if (destinationProfile != null)
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    inputStream.CopyTo(memoryStream);
                    memoryStream.Position = 0;
                    localProfile = ProfileDataHandler.GetProfile(memoryStream, false);
                }
            }

            // Rewinds the stream so the full read below starts at the beginning; setting Position
            // needs a seekable stream.
            inputStream.Position = 0;

            transformerStructure = new TrafoProfilStructure();

            XMLParser.LoadXML(inputStream, tables, transformerStructure);

            // Only the first profile row is validated, and only when the data set holds one.
            if (transformerStructure.Profiles.Count > 0)
            {
                Transformer.ValidateVectorGroup(transformerStructure.Profiles[0]);
            }

            DoImport();
        }

        /// <summary>
        /// Kind of source, chosen by the constructor that was used.
        /// </summary>
        private enum ImportType
        {
            File,
            Stream
        }
    }
}
