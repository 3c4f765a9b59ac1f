/*
 * Moves transformer profiles between the Entity Framework database and the device/archive data
 * format, and copies them within the database. Imports pass a folder or stream to DataImporter.
 * Exports load the profile graph untracked by Id and fill a TrafoProfilStructure through
 * FillProfileStructure and, for folder exports, FillMeasurements; these two share maps from
 * database Ids to the new rows. Copies load the graph untracked, let PrepareCopy reset keys and
 * rewire references, and add it back as new entities. Copy and delete send NavigationMessage
 * through the MVVM Light messenger after their own context is disposed.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Peldetix.DataAdapter;
using Peldetix.DataAdapter.Misc;
using Peldetix.Device.Driver.Common;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Database.Queries;
using Peldetix.Toolbox.Library.Helpers;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;

namespace Peldetix.Toolbox.Library.Data
{
    /// <summary>
    /// Profile jobs of the modules: import profiles and measurements from the device/archive data
    /// format (through DataImporter), read a profile without saving it, copy a profile, make a
    /// profile from a template or a template from a profile, delete a profile, describe it and find
    /// the profiles a measurement can be moved to.
    /// </summary>
    public static class ProfileDataHandler
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ProfileDataHandler));

        #region Import

        /// <summary>
        /// Reads the profile of a data folder without saving it.
        /// </summary>
        public static Profile GetProfile(string path, bool importMeasurements)
        {
            // Only builds the entity graph; the database is not touched.
            return new DataImporter(path).GetProfile(importMeasurements);
        }

        /// <summary>
        /// Reads the profile of a data stream (archive) without saving it.
        /// </summary>
        public static Profile GetProfile(Stream stream, bool importMeasurements)
        {
            return new DataImporter(stream).GetProfile(importMeasurements);
        }

        public static void Import(string path)
        {
            new DataImporter(path).Import();
        }

        public static void Import(Stream stream)
        {
            new DataImporter(stream).Import();
        }

        /// <summary>
        /// Imports the measurements of the given dates into an existing profile.
        /// </summary>
        public static void Import(string path, Profile destination, DateTime[] measurementImportSelection)
        {
            new DataImporter(path).Import(destination, measurementImportSelection);
        }

        public static void Import(Stream stream, Profile destination, DateTime[] measurementImportSelection)
        {
            new DataImporter(stream).Import(destination, measurementImportSelection);
        }

        /// <summary>
        /// Loads the profile with its winding systems (with taps) and vector groups (with both
        /// winding systems) into the given context.
        /// </summary>
        public static Task<Profile> GetProfileWithWindingSystemsFromDbAsync(ToolboxDatabaseEntities context, Profile profile)
        {
            // Runs on the caller's context, so the loaded entities are tracked there; SingleAsync
            // throws when no stored profile has this Id.
            return context.Profiles
                .Include(p => p.WindingSystems.Select(w => w.SetupTaps))
                .Include(p => p.VectorGroups.Select(v => v.WindingSystem))
                .Include(p => p.VectorGroups.Select(v => v.WindingSystem_1))
                .SingleAsync(p => p.Id == profile.Id);
        }

        #endregion

        #region Copy

        /// <summary>
        /// Copies a profile (with its measurements when withTrafoCheck) under a new name and serial
        /// number.
        /// </summary>
        public static void CopyProfile(Profile source, string name, string serial, bool withTrafoCheck, bool openAfterSave)
        {
            // A null isTemplate keeps the source's template flag, so copying a template gives a
            // template. Because refersToSource is false, ProfileId keeps whatever value was loaded
            // from the source.
            SaveCopy(source, name, serial, null, withTrafoCheck, openAfterSave, false);
        }

        /// <summary>
        /// Makes a profile from a template or a profile; the new profile refers to its source.
        /// </summary>
        public static void ExtractProfile(Profile source, string name, string serial, bool withTrafoCheck, bool openAfterSave)
        {
            // Passing false makes the result a profile even when the source is a template.
            SaveCopy(source, name, serial, false, withTrafoCheck, openAfterSave, true);
        }

        /// <summary>
        /// Makes a template from a profile; the template refers to its source.
        /// </summary>
        public static void ExtractTemplate(Profile source, string name, bool withTrafoCheck, bool openAfterSave)
        {
            // The source's serial number is passed as the serial, so the template keeps it.
            SaveCopy(source, name, source.AddInfoTrafoSN, true, withTrafoCheck, openAfterSave, true);
        }

        #endregion

        #region Delete

        /// <summary>
        /// Deletes the profile with everything that belongs to it and tells the modules
        /// (NavigationTarget.Profile, NavigationAction.Remove).
        /// </summary>
        public static async Task DeleteProfileAsync(Profile profile)
        {
            log.Info($"Deleting profile {profile.Name}, id {profile.Id}...");
            using (var context = new ToolboxDatabaseEntities())
            {
                // A profile that is already gone ends the call quietly, and no removal message is
                // sent.
                var stored = await context.Profiles.SingleOrDefaultAsync(p => p.Id == profile.Id);
                if (stored == null)
                {
                    return;
                }

                context.Profiles.Remove(stored);
                await LongTimeoutSaver.SaveAsync(context);
            }

            // The message is sent only after the save and the context disposal, and it carries the
            // caller's instance rather than the loaded one.
            Messenger.Default.Send(new NavigationMessage(profile, null, NavigationTarget.Profile, NavigationAction.Remove));
        }

        #endregion

        #region Describe and find

        /// <summary>
        /// Lines describing the profile: name, transformer data and windings with their taps.
        /// A profile not stored yet is described from the entity itself.
        /// </summary>
        public static async Task<string> GetDescriptorAsync(Profile profile)
        {
            Profile described = profile;
            // An Id of 0 means the entity has not been stored yet, so it is described as it is. A
            // stored Id that no longer exists also falls back to the given entity.
            if (profile.Id != 0)
            {
                using (var context = new ToolboxDatabaseEntities())
                {
                    described = await context.Profiles
                        .Include(p => p.WindingSystems.Select(w => w.SetupTaps))
                        .SingleOrDefaultAsync(p => p.Id == profile.Id) ?? profile;
                }
            }

            var text = new StringBuilder();
            text.AppendLine(described.Name);
            AppendIfSet(text, "Manufacturer", described.AddInfoTrafoManufacturer);
            AppendIfSet(text, "Type", described.AddInfoTrafoType);
            AppendIfSet(text, "Serial number", described.AddInfoTrafoSN);
            AppendIfSet(text, "Location", described.AddInfoTrafoLocation);
            AppendIfSet(text, "Rating", described.AddInfoTrafoRating);
            // A missing winding collection gives no winding lines. For example, WS 1 named "HV"
            // with 17 taps prints "Winding 1: HV, 17 taps".
            foreach (var ws in (described.WindingSystems ?? new List<WindingSystem>()).OrderBy(w => w.WS))
            {
                text.AppendLine(string.Format(CultureInfo.CurrentCulture, "Winding {0}: {1}, {2} taps", ws.WS, ws.WSystem, ws.SetupTaps?.Count ?? 0));
            }

            text.AppendLine(string.Format(CultureInfo.CurrentCulture, "Last change: {0}", described.LastChangeTime));
            // TrimEnd drops the line break the last AppendLine added.
            return text.ToString().TrimEnd();
        }

        /// <summary>
        /// The stored profiles (no templates, not the source itself) a measurement of the source can
        /// be moved to. CAPO measurements keep their own references, so for them every profile fits;
        /// otherwise a profile needs a winding system with the same number for each winding of the
        /// source, with at least as many taps, and a vector group for each of the source's
        /// winding-number pairs.
        /// </summary>
        public static async Task<IEnumerable<Profile>> FindCompatibleProfilesAsync(Profile source, bool hasCapoHeader)
        {
            using (var context = new ToolboxDatabaseEntities())
            {
                // The source is excluded by Guid, so an unsaved source with Id 0 is still left
                // out. A null template flag counts as not a template.
                var candidates = await context.Profiles
                    .Include(p => p.WindingSystems.Select(w => w.SetupTaps))
                    .Include(p => p.VectorGroups.Select(v => v.WindingSystem))
                    .Include(p => p.VectorGroups.Select(v => v.WindingSystem_1))
                    .Where(p => p.Guid != source.Guid && p.IsTemplate != true)
                    .ToListAsync();

                if (hasCapoHeader)
                {
                    return candidates;
                }

                // The source's windings and groups come from the given entity, not from this
                // context, so they must already be loaded; missing collections count as empty, and
                // then every candidate fits.
                var sourceWindings = (source.WindingSystems ?? new List<WindingSystem>()).ToList();
                // Groups without both winding systems are left out of the check.
                var sourceGroups = (source.VectorGroups ?? new List<VectorGroup>())
                    .Where(v => v.WindingSystem != null && v.WindingSystem_1 != null)
                    .Select(v => new { v.WindingSystem.WS, WS1 = v.WindingSystem_1.WS })
                    .ToList();

                // Example: the source has WS 1 with 17 taps, WS 2 with 1 tap and one group from 1
                // to 2. A candidate with WS 1 of 21 taps, WS 2 of 1 tap and exactly one group from
                // 1 to 2 fits. One with WS 1 of 9 taps does not, and neither does one with two
                // such groups. Taps are compared by count only.
                return candidates.Where(p =>
                    sourceWindings.All(sw => p.WindingSystems.Any(w => w.WS == sw.WS && w.SetupTaps.Count >= (sw.SetupTaps?.Count ?? 0))) &&
                    sourceGroups.All(g => p.VectorGroups.Count(v => v.WindingSystem.WS == g.WS && v.WindingSystem_1.WS == g.WS1) == 1))
                    .ToList();
            }
        }

        #endregion

        #region Export to device

        /// <summary>
        /// The commands that load the profile into a device (IDriverBase.ImportData): the profile
        /// with its windings, taps, phases and vector groups is written as the device's profil.xml
        /// and sent with the file transfer commands XFR0/XFR1/XFR9; the driver then loads it with
        /// DATAEXCHANGE LOADPROFIL. The profile is read from the database by its Id.
        /// </summary>
        public static string[] GetDriverCompatibleExportStringArray(Profile profile, DriverExportType exportType)
        {
            log.Info($"Building device export of profile {profile.Name}, id {profile.Id}, export type {exportType}...");
            Profile stored;
            using (var context = new ToolboxDatabaseEntities())
            {
                // The graph is read untracked and without measurements; Single throws if the
                // profile is not stored.
                stored = context.Profiles.AsNoTracking()
                    .Include(p => p.WindingSystems.Select(w => w.SetupTaps))
                    .Include(p => p.WindingSystems.Select(w => w.WSPhases))
                    .Include(p => p.VectorGroups.Select(v => v.VGRelaisConfigs))
                    .Single(p => p.Id == profile.Id);
            }

            // Each call writes into its own new temporary folder, which the finally block deletes
            // even when writing or conversion throws.
            var folder = Path.Combine(Path.GetTempPath(), "tb" + Guid.NewGuid());
            try
            {
                var transformer = new Transformer(folder, stored.Owner ?? string.Empty, true);
                FillProfileStructure(transformer.Profil, stored);
                transformer.SaveProfil();
                // The converter's null entries are dropped, so the array holds only commands.
                return FileXFer.ConvertFileToXFR(transformer.ProfileFilePath, @"\profil.xml").Where(c => c != null).ToArray();
            }
            finally
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, recursive: true);
                }
            }
        }

        /// <summary>
        /// The profile rows of the device format, the mirror of DataImporter's profile import.
        /// </summary>
        private static void FillProfileStructure(TrafoProfilStructure.ProfilesRow row, Profile profile,
            IDictionary<int, TrafoProfilStructure.SetupTapsRow> taps = null, IDictionary<int, TrafoProfilStructure.VectorGroupsRow> vectorGroups = null)
        {
            // New rows are added to the DataSet that owns the given profile row, so all rows end
            // up in the same structure.
            var structure = (TrafoProfilStructure)row.Table.DataSet;
            row.Name = profile.Name;
            // Text fields that are null in the database are written as empty strings.
            row.AddInfoTrafoType = profile.AddInfoTrafoType ?? string.Empty;
            row.AddInfoTrafoSN = profile.AddInfoTrafoSN ?? string.Empty;
            row.AddInfoTrafoLocation = profile.AddInfoTrafoLocation ?? string.Empty;
            row.AddInfoTrafoRemarks = profile.AddInfoTrafoRemarks ?? string.Empty;
            row.AddInfoTrafoRating = profile.AddInfoTrafoRating ?? string.Empty;
            row.AddInfoTrafoManufacturer = profile.AddInfoTrafoManufacturer ?? string.Empty;
            row.WRTCRef = profile.WRTCRef;
            row.MaxResistanceDev = profile.MaxResistanceDev;
            row.MaxRatioDev = profile.MaxRatioDev;
            row.Std = profile.Std;
            row.GPSLocation = profile.GPSLocation ?? string.Empty;
            row.Guid = profile.Guid;
            row.Creator = profile.Creator ?? string.Empty;
            row.Owner = profile.Owner ?? string.Empty;

            // Maps each winding system's database Id to its new row, so vector groups, which refer
            // to windings by Id, can be linked below.
            var windings = new Dictionary<int, TrafoProfilStructure.WindingSystemRow>();
            foreach (var ws in profile.WindingSystems.OrderBy(w => w.WS))
            {
                // A missing material coefficient is written as 0, and a missing reference
                // temperature as 25.
                var wsRow = structure.WindingSystem.AddWindingSystemRow(row, ws.WSystem, ws.WS, ws.TCMaterial ?? 0f, ws.WRRange,
                    ws.TRef ?? 25f, DataExchangeHelper.RebuildTerminalNamesString(ws.TermNames, TerminalNameRebuildMode.Export), ws.WRConfigs);
                windings[ws.Id] = wsRow;
                foreach (var tap in ws.SetupTaps.OrderBy(t => t.Id))
                {
                    var tapRow = structure.SetupTaps.AddSetupTapsRow(wsRow, tap.Description, tap.Unom ?? 0f, tap.Inom ?? 0f, tap.Rnom ?? 0f);
                    // The tap map is filled only when the caller passes one; Export needs it to
                    // link measurement rows to taps.
                    if (taps != null)
                    {
                        taps[tap.Id] = tapRow;
                    }
                }

                foreach (var phase in ws.WSPhases.OrderBy(p => p.Id))
                {
                    structure.WSPhase.AddWSPhaseRow(wsRow, phase.RelaisCode, phase.Caption, null);
                }
            }

            foreach (var vg in profile.VectorGroups.OrderBy(v => v.Id))
            {
                // A vector group whose winding Id is not among this profile's windings throws
                // KeyNotFoundException here.
                var vgRow = structure.VectorGroups.AddVectorGroupsRow(windings[vg.WindingSystemId], windings[vg.WindingSystemId1],
                    vg.VectorGroupDescription, vg.TapPos, vg.TRUTest, vg.FakVRTR, row, vg.Caption);
                if (vectorGroups != null)
                {
                    vectorGroups[vg.Id] = vgRow;
                }
                foreach (var relais in vg.VGRelaisConfigs.OrderBy(r => r.Id))
                {
                    // Only the first character of the phase is written, and a blank when the phase
                    // is empty.
                    structure.VGRelaisConfs.AddVGRelaisConfsRow(vgRow, string.IsNullOrEmpty(relais.Phase) ? ' ' : relais.Phase[0], relais.RelaisConfig);
                }
            }
        }

        #endregion

        #region Export to folder

        /// <summary>
        /// Writes the profile in the device/archive data format into a new folder under path (the
        /// layout DataImporter reads back): profil.xml and, with includeMeasurements, the trafo
        /// checks with their TR and WR measurements. The profile is read from the database by its Id.
        /// </summary>
        public static void Export(string path, Profile profile, bool includeMeasurements = true)
        {
            log.Info($"Exporting profile {profile.Name}, id {profile.Id} to {path}, measurements {includeMeasurements}...");
            Profile stored;
            using (var context = new ToolboxDatabaseEntities())
            {
                IQueryable<Profile> query = context.Profiles.AsNoTracking()
                    .Include(p => p.WindingSystems.Select(w => w.SetupTaps))
                    .Include(p => p.WindingSystems.Select(w => w.WSPhases))
                    .Include(p => p.VectorGroups.Select(v => v.VGRelaisConfigs));
                // Measurement tables are joined into the query only when they will be written.
                if (includeMeasurements)
                {
                    query = query
                        .Include(p => p.TrafoChecks.Select(c => c.TRHeaders.Select(h => h.TRResults)))
                        .Include(p => p.TrafoChecks.Select(c => c.WRHeaders.Select(h => h.WRResults)));
                }

                stored = query.Single(p => p.Id == profile.Id);
            }

            var transformer = new Transformer(path, stored.Owner ?? string.Empty, true);
            // These maps start empty and are filled by FillProfileStructure; FillMeasurements
            // depends on them, so the order of the two calls matters.
            var taps = new Dictionary<int, TrafoProfilStructure.SetupTapsRow>();
            var vectorGroups = new Dictionary<int, TrafoProfilStructure.VectorGroupsRow>();
            FillProfileStructure(transformer.Profil, stored, taps, vectorGroups);
            if (includeMeasurements)
            {
                FillMeasurements(transformer.Profil, stored, taps, vectorGroups);
            }

            transformer.SaveAll();
            log.Info($"Profile {profile.Name} exported to {transformer.ProfileFilePath}");
        }

        /// <summary>
        /// The trafo check, TR and WR rows of the data format, the mirror of DataImporter's
        /// measurement import. Rows are linked by their date keys.
        /// </summary>
        private static void FillMeasurements(TrafoProfilStructure.ProfilesRow row, Profile profile,
            IDictionary<int, TrafoProfilStructure.SetupTapsRow> taps, IDictionary<int, TrafoProfilStructure.VectorGroupsRow> vectorGroups)
        {
            var structure = (TrafoProfilStructure)row.Table.DataSet;
            // Checks and headers are written in date order; each date is passed both as the row's
            // key and as its value.
            foreach (var check in profile.TrafoChecks.OrderBy(c => c.Date))
            {
                var checkRow = structure.TrafoCheck.AddTrafoCheckRow(check.Date, row, check.Date, check.AddInfoRelativeHumidity,
                    check.AddInfoTemperature, check.OperatorFirstName, check.OperatorSurname, check.Remarks);

                foreach (var header in check.TRHeaders.OrderBy(h => h.Date))
                {
                    var headerRow = structure.TRHeader.AddTRHeaderRow(header.Date, checkRow, header.Date, header.DeviceName,
                        header.DeviceSerial, header.Testvoltage, header.Remarks);
                    foreach (var result in header.TRResults.OrderBy(r => r.Id))
                    {
                        // Vector groups and both taps are looked up by their database Ids in the
                        // maps filled from the profile, and missing measured values are written as
                        // NaN.
                        structure.TRResults.AddTRResultsRow(headerRow, vectorGroups[result.VectorGroupId], taps[result.SetupTapId], taps[result.SetupTapId1],
                            string.IsNullOrEmpty(result.Phase) ? ' ' : result.Phase[0], result.UTestNom, result.CurrentValue ?? float.NaN,
                            result.AngleValue ?? float.NaN, result.RatioMeasValue ?? float.NaN, result.RelaisConfig, result.RatioMeas,
                            result.Current, result.Angle, result.UTestAct ?? float.NaN);
                    }
                }

                // WR headers without a date are skipped, since the date is their key, and their
                // results are not written.
                foreach (var header in check.WRHeaders.Where(h => h.Date.HasValue).OrderBy(h => h.Date))
                {
                    var headerRow = structure.WRHeader.AddWRHeaderRow(header.Date.Value, checkRow, header.Date.Value, header.TCT1Enable,
                        header.TCT2Enable, header.TCT3Enable, header.TCT4Enable, header.TCT5Enable, header.TCT6Enable, header.TCTExtEnable,
                        header.IRange, header.LCEnabled, header.LCCCorrectTo, header.LCLenght, header.FixIntervalTime, header.IntervalCount,
                        header.IntervalTime, header.AutoStopAct, header.AutoStopTime, header.DeviceName, header.DeviceSerial, header.TCTEnable,
                        header.AutoStopRel, header.Mode, header.Remarks);
                    foreach (var result in header.WRResults.OrderBy(r => r.Id))
                    {
                        // The R value falls back to the pre-value, and the R text falls back to
                        // RPre when empty. For example, a null RValue with an RPreValue of 0.52
                        // writes 0.52; when both are null, NaN is written.
                        structure.WRResults.AddWRResultsRow(headerRow, result.Date, taps[result.SetupTapId], result.TimeRel, result.Connect,
                            result.Temp1 ?? float.NaN, result.Temp2 ?? float.NaN, result.Temp3 ?? float.NaN, result.Temp4 ?? float.NaN,
                            result.Temp5 ?? float.NaN, result.Temp6 ?? float.NaN, result.TempExt ?? float.NaN, result.RPreValue ?? float.NaN,
                            result.RValue ?? result.RPreValue ?? float.NaN, string.IsNullOrEmpty(result.R) ? result.RPre : result.R,
                            result.I ?? float.NaN, result.IRange ?? float.NaN, result.UUChannel, result.Phase, result.RPre);
                    }
                }
            }
        }

        #endregion

        private static void AppendIfSet(StringBuilder text, string label, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                text.AppendLine(label + ": " + value);
            }
        }

        /// <summary>
        /// Loads the source graph detached, points every reference at the copied entities, gives
        /// the copies new keys and stores them in one save.
        /// </summary>
        private static void SaveCopy(Profile source, string name, string serial, bool? isTemplate, bool withTrafoCheck, bool openAfterSave, bool refersToSource)
        {
            log.Info($"Copying profile {source.Name}, id {source.Id} to \"{name}\", measurements {withTrafoCheck}...");
            Profile copy;
            using (var context = new ToolboxDatabaseEntities())
            {
                // The graph is loaded untracked, so the Add below marks every entity in it as new,
                // leaving the source rows unchanged.
                IQueryable<Profile> query = context.Profiles.AsNoTracking()
                    .Include(p => p.WindingSystems.Select(w => w.SetupTaps))
                    .Include(p => p.WindingSystems.Select(w => w.WSPhases))
                    .Include(p => p.VectorGroups.Select(v => v.VGRelaisConfigs));
                if (withTrafoCheck)
                {
                    // A copy with measurements also takes heat-run settings, CT and CAPO data,
                    // which the folder export does not write.
                    query = query
                        .Include(p => p.TrafoChecks.Select(t => t.TRHeaders.Select(h => h.TRResults)))
                        .Include(p => p.TrafoChecks.Select(t => t.WRHeaders.Select(h => h.WRResults)))
                        .Include(p => p.TrafoChecks.Select(t => t.WRHeaders.Select(h => h.HeatRunTestSettings)))
                        .Include(p => p.TrafoChecks.Select(t => t.CTHeaders.Select(h => h.CTResults)))
                        .Include(p => p.TrafoChecks.Select(t => t.CAPOHeaders.Select(h => h.CapoResults)));
                }

                copy = query.Single(p => p.Id == source.Id);
                // The keys must be reset and the references rewired before the graph is added, or
                // the save would reuse the source's Ids.
                PrepareCopy(copy, withTrafoCheck);

                copy.Name = name;
                copy.AddInfoTrafoSN = serial;
                if (isTemplate.HasValue)
                {
                    copy.IsTemplate = isTemplate;
                }

                if (refersToSource)
                {
                    copy.ProfileId = source.Id;
                }

                context.Profiles.Add(copy);
                // One save stores the whole graph and gives every copied entity its new Id.
                LongTimeoutSaver.Save(context);
            }

            // Created is sent first and Open second, both after the context is disposed, with the
            // copy carrying its new Ids.
            Messenger.Default.Send(new NavigationMessage(copy, null, NavigationTarget.Profile, NavigationAction.Created));
            if (openAfterSave)
            {
                Messenger.Default.Send(new NavigationMessage(copy, null, NavigationTarget.Profile, NavigationAction.Open));
            }
        }

        private static void PrepareCopy(Profile copy, bool withTrafoCheck)
        {
            var now = DateTime.Now;
            // These maps are built before any Id is reset, keyed by the old Ids. Vector groups and
            // results still hold the old foreign-key values, so the maps find the copied objects
            // to point them at, and the save then fills in the new keys.
            var windings = copy.WindingSystems.ToDictionary(w => w.Id);
            var taps = copy.WindingSystems.SelectMany(w => w.SetupTaps).ToDictionary(t => t.Id);
            var groups = copy.VectorGroups.ToDictionary(v => v.Id);

            // Id 0 marks the profile as new. Sync data and the list of profiles referring to this
            // one are cleared, so the copy starts with no dependants.
            copy.Id = 0;
            copy.Guid = GuidHandler.NewGuid();
            copy.LastChangeTime = now;
            copy.PSyncData = null;
            copy.Profiles = new List<Profile>();

            foreach (var ws in copy.WindingSystems)
            {
                ws.Id = 0;
                ws.Guid = Guid.NewGuid();
                ws.LastChangeTime = now;
                ws.Profile = copy;
                foreach (var tap in ws.SetupTaps)
                {
                    tap.Id = 0;
                    tap.Guid = Guid.NewGuid();
                    tap.LastChangeTime = now;
                    tap.WindingSystem = ws;
                }

                foreach (var phase in ws.WSPhases)
                {
                    phase.Id = 0;
                    phase.Guid = Guid.NewGuid();
                    phase.LastChangeTime = now;
                    phase.WindingSystem = ws;
                }
            }

            foreach (var vg in copy.VectorGroups)
            {
                // Windings are looked up by the old Ids still stored on the vector group, which
                // works because windings keep their Guids but only lose Ids here, not their place
                // in the map.
                vg.WindingSystem = windings[vg.WindingSystemId];
                vg.WindingSystem_1 = windings[vg.WindingSystemId1];
                vg.Id = 0;
                vg.Guid = Guid.NewGuid();
                vg.LastChangeTime = now;
                vg.Profile = copy;
                foreach (var relais in vg.VGRelaisConfigs)
                {
                    relais.Id = 0;
                    relais.Guid = Guid.NewGuid();
                    relais.LastChangeTime = now;
                    relais.VectorGroup = vg;
                }
            }

            // Without measurements, the checks (not loaded at all) are replaced by an empty list,
            // so the copy gets none.
            if (!withTrafoCheck)
            {
                copy.TrafoChecks = new List<TrafoCheck>();
                return;
            }

            foreach (var check in copy.TrafoChecks)
            {
                check.Id = 0;
                check.Guid = Guid.NewGuid();
                check.LastChangeTime = now;
                check.Profile = copy;
                foreach (var header in check.TRHeaders)
                {
                    header.Id = 0;
                    header.Guid = Guid.NewGuid();
                    header.TrafoCheck = check;
                    foreach (var result in header.TRResults)
                    {
                        // Results are pointed at the copied taps and groups through the old Ids; a
                        // result referring to a tap outside this profile throws
                        // KeyNotFoundException.
                        result.SetupTap = taps[result.SetupTapId];
                        result.SetupTap_1 = taps[result.SetupTapId1];
                        result.VectorGroup = groups[result.VectorGroupId];
                        result.Id = 0;
                        result.Guid = Guid.NewGuid();
                        result.TRHeader = header;
                    }
                }

                foreach (var header in check.WRHeaders)
                {
                    header.Id = 0;
                    header.Guid = Guid.NewGuid();
                    header.TrafoCheck = check;
                    foreach (var result in header.WRResults)
                    {
                        result.SetupTap = taps[result.SetupTapId];
                        result.Id = 0;
                        result.Guid = Guid.NewGuid();
                        result.WRHeader = header;
                    }

                    // Heat-run settings get a new Id and are attached to the copied header.
                    foreach (var settings in header.HeatRunTestSettings)
                    {
                        settings.Id = 0;
                        settings.WRHeader = header;
                    }
                }

                foreach (var header in check.CTHeaders)
                {
                    header.Id = 0;
                    header.Guid = Guid.NewGuid();
                    header.TrafoCheck = check;
                    foreach (var result in header.CTResults)
                    {
                        result.SetupTap = taps[result.SetupTapId];
                        result.Id = 0;
                        result.Guid = Guid.NewGuid();
                        result.CTHeader = header;
                    }
                }

                foreach (var header in check.CAPOHeaders)
                {
                    header.Id = 0;
                    header.Guid = Guid.NewGuid();
                    header.TrafoCheck = check;
                    foreach (var result in header.CapoResults)
                    {
                        // CAPO results refer to no tap, so only their keys and header link are
                        // reset.
                        result.Id = 0;
                        result.Guid = Guid.NewGuid();
                        result.CAPOHeader = header;
                    }
                }
            }
        }
    }
}
