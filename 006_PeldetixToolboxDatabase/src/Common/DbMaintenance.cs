/*
 * Finds rows in the Toolbox database whose parent row no longer exists and deletes them.
 * RemoveOrphanes runs every cleaner against one shared context per pass; each cleaner only marks
 * rows as removed, and the single SaveChanges at the end of the pass writes them all. Each cleaner
 * loads the parent Id list and the child foreign keys into memory and compares them there. Parent
 * lists come from the database, so rows marked for removal in a pass still count as parents until
 * saved. The pass therefore repeats until one saves nothing, letting removals cascade down the
 * hierarchy one level per pass.
 */
using System;
using System.Data.Entity;
using System.Linq;
using log4net;
using Peldetix.Toolbox.Database.Entities;

namespace Peldetix.Toolbox.Database.Common
{
    /// <summary>
    /// Holds no state apart from the logger; every cleaner receives the context from RemoveOrphanes
    /// instead of opening its own.
    /// </summary>
    static class DbMaintenance
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(DbMaintenance));

        /// <summary>
        /// Repeats full cleanup passes until a pass removes nothing. Example: if Profile 7 is gone,
        /// pass 1 removes its TrafoChecks, pass 2 the TRHeaders of those checks, pass 3 their
        /// TRResults, and pass 4 saves 0 rows and ends the loop.
        /// </summary>
        public static void RemoveOrphanes()
        {
            log.Info("Checking orphaned data...");
            // Starts at 0 but is always overwritten inside the loop before the while condition
            // reads it.
            int removed = 0;
            do
            {
                // A new context each pass means the parent Id lists in the next pass reflect the
                // rows deleted by the previous SaveChanges.
                using (var context = new ToolboxDatabaseEntities())
                {
                    // Children are cleaned before their parents within a pass, so a child whose
                    // parent is removed later in the same pass is only caught on the next pass.
                    CleanTrResultsOrphanes(context);
                    CleanTrHeaderOrphanses(context);

                    // WRHeaders are cleaned before WRResults and HRTSettings. Headers marked here
                    // are still in the database, so their results and settings are not seen as
                    // orphaned until the next pass.
                    CleanWrHeaderOphanes(context);
                    CleanWrResultOrphanes(context);

                    // Uses the same WRHeader parent list as the WRResult cleaner, but loads it
                    // separately.
                    CleanHrtSettingsOrphanes(context);

                    // Same header-then-result order as the WR group: results of headers marked in
                    // this pass wait for the next pass.
                    CleanCapoHeaderOrphanes(context);
                    CleanCapoResultOrphanes(context);

                    // Results come before headers here, the reverse of the CAPO group; either
                    // order works because the loop repeats.
                    CleanCtResultOrphanes(context);
                    CleanCtHeaderOrphanes(context);

                    // TrafoChecks are cleaned after every header cleaner that depends on them, so
                    // headers under checks removed here are only found in the following pass.
                    CleanTrafoCheckOrphanes(context);
                    CleanWsPhasesOrphanes(context);
                    CleanWindingSystemOrphanes(context);
                    CleanSetupTapsOrphanes(context);

                    // VGRelaisConfigs are checked against VectorGroups before VectorGroups
                    // themselves are checked against Profiles.
                    CleanVgRelaysOrphanes(context);
                    CleanVectorGroupOrphanes(context);

                    // Both temperature sensor cleaners work on the same TempSensorConfigSet; a
                    // config can be marked by either one, depending on which of its two links is
                    // broken.
                    CleanTempSensorConfigSetDeviceOrphanes(context);
                    CleanTempSensorConfigSetAtosMemeberOrphanes(context);

                    // The Atos member and config cleaners all check against the same AtosDeviceSet
                    // Id list.
                    CleanAtosMemberOrphans(context);
                    CleanAtosIoConfigOrphans(context);
                    CleanAtosChannelConfigOrphans(context);

                    // SaveChanges returns the number of entries written; that count drives the
                    // loop and is 0 only when no cleaner marked anything.
                    removed = context.SaveChanges();
                    log.Info($"Orphaned data check ok, removed {removed} rows");
                }
            } while (removed > 0);
            
        }
        /// <summary>
        /// Removes TRResults whose TRHeaderId matches no TRHeader Id. Example: header Ids {1,2},
        /// result header ids {1,1,3,3,4} give distinct missing ids {3,4}, so fkeys is 2 and four
        /// result rows are marked.
        /// </summary>
        private static void CleanTrResultsOrphanes(ToolboxDatabaseEntities context)
        {
            try
            {
                // Materializes every parent key in memory; the Contains check below runs against
                // this list, not in SQL.
                var pid = context.TRHeaders.Select(x => x.Id).ToList();
                // Loads every child foreign key into memory, then takes the distinct values
                // missing from pid. The count is the number of distinct missing parent ids, not
                // the number of child rows.
                int fkeys = context.TRResults.Select(x => x.TRHeaderId).ToList().Distinct().Where(x => !pid.Contains(x))
                    .ToList().Count;
                if (fkeys > 0)
                {
                    log.Info($"Found {fkeys} orphaned {nameof(TRResult)}s");
                }
                // Builds the same distinct missing-id list a second time; this list is the one the
                // removal loop uses.
                var orphanesIds = context.TRResults.Select(x => x.TRHeaderId).ToList().Distinct()
                    .Where(x => !pid.Contains(x)).ToList();
                // Each missing parent id costs one extra query to load the children that point at
                // it.
                foreach (var id in orphanesIds)
                {
                    log.Info($"Orphaned {nameof(TRResult)} with header id {id} will be removed");
                    // Entities have to be loaded and tracked before RemoveRange can mark them for
                    // deletion.
                    var orphaned = context.TRResults.Where(x => x.TRHeaderId == id).ToList();
                    // Only marks the rows as Deleted in the context; nothing is deleted until
                    // RemoveOrphanes calls SaveChanges.
                    context.TRResults.RemoveRange(orphaned);
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed so the remaining cleaners and the save still
                // run. Any removals marked before the failure stay in the context and are saved
                // with the rest.
                log.Error(e.Message, e);
            }
        }
        /// <summary>
        /// Removes TRHeaders whose TrafoCheckId matches no TrafoCheck Id. Their TRResults become
        /// orphans once this pass is saved.
        /// </summary>
        private static void CleanTrHeaderOrphanses(ToolboxDatabaseEntities context)
        {
            try
            {
                // Parent keys are read from the database, so TrafoChecks marked for removal later
                // in this pass still count as existing here.
                var pid = context.TrafoChecks.Select(x => x.Id).ToList();
                int fkeys = context.TRHeaders.Select(x => x.TrafoCheckId).ToList().Distinct().Where(x => !pid.Contains(x))
                    .ToList().Count;
                if (fkeys > 0)
                {
                    log.Info($"Found {fkeys} orphaned {nameof(TRHeader)}s");
                }
                var orphanesIds = context.TRHeaders.Select(x => x.TrafoCheckId).ToList().Distinct()
                    .Where(x => !pid.Contains(x)).ToList();
                foreach (var id in orphanesIds)
                {
                    // All headers sharing one missing TrafoCheckId are loaded and removed
                    // together.
                    var orphaned = context.TRHeaders.Where(x => x.TrafoCheckId == id).ToList();
                    log.Info($"{orphaned} orphaned {nameof(TRHeader)} with {nameof(TrafoCheck)} id {id} marked for removal");
                    context.TRHeaders.RemoveRange(orphaned);
                }
            }
            catch (Exception e)
            {
                log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Removes WRResults whose WRHeaderId matches no WRHeader Id. WRHeaders removed earlier in
        /// the same pass are still in the database, so their results are handled on the next pass.
        /// </summary>
        private static void CleanWrResultOrphanes(ToolboxDatabaseEntities context)
        {
            try
            {
                var pid = context.WRHeaders.Select(x => x.Id).ToList();
                int fkeys = context.WRResults.Select(x => x.WRHeaderId).ToList().Distinct().Where(x => !pid.Contains(x))
                    .ToList().Count;
                if (fkeys > 0)
                {
                    log.Info($"Found {fkeys} orphaned {nameof(WRResult)}s");
                }
                var orphanesIds = context.WRResults.Select(x => x.WRHeaderId).ToList().Distinct()
                    .Where(x => !pid.Contains(x)).ToList();
                foreach (var id in orphanesIds)
                {
                    var orphaned = context.WRResults.Where(x => x.WRHeaderId == id).ToList();
                    log.Info($"{orphaned} orphaned {nameof(WRResult)} with {nameof(WRHeader)} {id} marked for removal");
                    context.WRResults.RemoveRange(orphaned);
                }
            }
            catch (Exception e)
            {
                log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Removes HRTSettings rows whose WRHeaderId matches no WRHeader Id, using the same
        /// comparison as the WRResult cleaner.
        /// </summary>
        private static void CleanHrtSettingsOrphanes(ToolboxDatabaseEntities context)
        {
            try
            {
                // Loaded independently of the WRResult cleaner's list; both read the database as
                // it stood after the last save.
                var pid = context.WRHeaders.Select(x => x.Id).ToList();
                int fkeys = context.HRTSettingsSet.Select(x => x.WRHeaderId).ToList().Distinct().Where(x => !pid.Contains(x))
                    .ToList().Count;
                if (fkeys > 0)
                {
                    log.Info($"Found {fkeys} orphaned {nameof(HRTSettings)}s");
                }
                var orphanesIds = context.HRTSettingsSet.Select(x => x.WRHeaderId).ToList().Distinct()
                    .Where(x => !pid.Contains(x)).ToList();
                foreach (var id in orphanesIds)
                {
                    var orphaned = context.HRTSettingsSet.Where(x => x.WRHeaderId == id).ToList();
                    log.Info($"{orphaned} orphaned {nameof(HRTSettings)} with {nameof(WRHeader)} {id} marked for removal");
                    context.HRTSettingsSet.RemoveRange(orphaned);
                }
            }
            catch (Exception e)
            {
                log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Removes WRHeaders whose TrafoCheckId matches no TrafoCheck Id. It runs before the
        /// WRResult and HRTSettings cleaners in each pass.
        /// </summary>
        private static void CleanWrHeaderOphanes(ToolboxDatabaseEntities context)
        {
            try
            {
                // pid stays a query rather than a list here, so each Contains check in the
                // in-memory Where below is evaluated through that query against the database.
                var pid = context.TrafoChecks.Select(x => x.Id);
                int fkeys = context.WRHeaders.Select(x => x.TrafoCheckId).ToList().Distinct().Where(x => !pid.Contains(x))
                    .ToList().Count;
                if (fkeys > 0)
                {
                    log.Info($"Found {fkeys} orphaned {nameof(WRHeader)}s");
                }
                var orphanesIds = context.WRHeaders.Select(x => x.TrafoCheckId).ToList().Distinct()
                    .Where(x => !pid.Contains(x)).ToList();
                foreach (var id in orphanesIds)
                {
                    var orphaned = context.WRHeaders.Where(x => x.TrafoCheckId == id).ToList();
                    log.Info($"{orphaned} orphaned {nameof(WRHeader)} with {nameof(TrafoCheck)} {id} marked for removal");
                    context.WRHeaders.RemoveRange(orphaned);
                }
            }
            catch (Exception e)
            {
                log.Error(e.Message, e);
            }
        }
        /// <summary>
        /// Removes TrafoChecks whose ProfileId matches no Profile Id. This is the top of the check
        /// hierarchy; removals here can trigger up to two more passes for headers and then results.
        /// </summary>
        private static void CleanTrafoCheckOrphanes(ToolboxDatabaseEntities context)
        {
            try
            {
                var pid = context.Profiles.Select(x => x.Id).ToList();
                int fkeys = context.TrafoChecks.Select(x => x.ProfileId).ToList().Distinct().Where(x => !pid.Contains(x))
                    .ToList().Count;
                if (fkeys > 0)
                {
                    log.Info($"Found {fkeys} orphaned {nameof(TrafoCheck)}s");
                }
                var orphanesIds = context.TrafoChecks.Select(x => x.ProfileId).ToList().Distinct()
                    .Where(x => !pid.Contains(x)).ToList();
                foreach (var id in orphanesIds)
                {
                    var orphaned = context.TrafoChecks.Where(x => x.ProfileId == id).ToList();
                    log.Info($"{orphaned} orphaned {nameof(TrafoCheck)} with {nameof(Profile)} {id} marked for removal");
                    context.TrafoChecks.RemoveRange(orphaned);
                }
            }
            catch (Exception e)
            {
                log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Removes CAPOResults whose CAPOHeaderId matches no CAPOHeader Id.
        /// </summary>
        private static void CleanCapoResultOrphanes(ToolboxDatabaseEntities context)
        {
            try
            {
                var pid = context.CAPOHeaders.Select(x => x.Id).ToList();
                int fkeys = context.CAPOResults.Select(x => x.CAPOHeaderId).ToList().Distinct().Where(x => !pid.Contains(x))
                    .ToList().Count;
                if (fkeys > 0)
                {
                    log.Info($"Found {fkeys} orphaned {nameof(CAPOResult)}s");
                }
                var orphanesIds = context.CAPOResults.Select(x => x.CAPOHeaderId).ToList().Distinct()
                    .Where(x => !pid.Contains(x)).ToList();
                foreach (var id in orphanesIds)
                {
                    var orphaned = context.CAPOResults.Where(x => x.CAPOHeaderId == id).ToList();
                    log.Info($"{orphaned} orphaned {nameof(CAPOResult)} with {nameof(CAPOHeader)} {id} marked for removal");
                    context.CAPOResults.RemoveRange(orphaned);
                }
            }
            catch (Exception e)
            {
                log.Error(e.Message, e);
            }
        }
        /// <summary>
        /// Removes CAPOHeaders whose TrafoCheckId matches no TrafoCheck Id; their CAPOResults are
        /// picked up on a later pass.
        /// </summary>
        private static void CleanCapoHeaderOrphanes(ToolboxDatabaseEntities context)
        {
            try
            {
                var pid = context.TrafoChecks.Select(x => x.Id).ToList();
                int fkeys = context.CAPOHeaders.Select(x => x.TrafoCheckId).ToList().Distinct().Where(x => !pid.Contains(x))
                    .ToList().Count;
                if (fkeys > 0)
                {
                    log.Info($"Found {fkeys} orphaned {nameof(CAPOHeader)}s");
                }
                var orphanesIds = context.CAPOHeaders.Select(x => x.TrafoCheckId).ToList().Distinct()
                    .Where(x => !pid.Contains(x)).ToList();
                foreach (var id in orphanesIds)
                {
                    var orphaned = context.CAPOHeaders.Where(x => x.TrafoCheckId == id).ToList();
                    log.Info($"{orphaned} orphaned {nameof(CAPOHeader)} with {nameof(TrafoCheck)} {id} marked for removal");
                    context.CAPOHeaders.RemoveRange(orphaned);
                }
            }
            catch (Exception e)
            {
                log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Removes CTResults whose CTHeaderId matches no CTHeader Id. It runs before the CTHeader
        /// cleaner, so results of headers removed in this pass are only found on the next pass.
        /// </summary>
        private static void CleanCtResultOrphanes(ToolboxDatabaseEntities context)
        {
            try
            {
                var pid = context.CTHeaders.Select(x => x.Id).ToList();
                int fkeys = context.CTResults.Select(x => x.CTHeaderId).ToList().Distinct().Where(x => !pid.Contains(x))
                    .ToList().Count;
                if (fkeys > 0)
                {
                    log.Info($"Found {fkeys} orphaned {nameof(CTResult)}s");
                }
                var orphanesIds = context.CTResults.Select(x => x.CTHeaderId).ToList().Distinct()
                    .Where(x => !pid.Contains(x)).ToList();
                foreach (var id in orphanesIds)
                {
                    var orphaned = context.CTResults.Where(x => x.CTHeaderId == id).ToList();
                    log.Info($"{orphaned} orphaned {nameof(CTResult)} with {nameof(CTHeader)} {id} marked for removal");
                    context.CTResults.RemoveRange(orphaned);
                }
            }
            catch (Exception e)
            {
                log.Error(e.Message, e);
            }
        }
        /// <summary>
        /// Removes CTHeaders whose TrafoCheckId matches no TrafoCheck Id.
        /// </summary>
        private static void CleanCtHeaderOrphanes(ToolboxDatabaseEntities context)
        {
            try
            {
                var pid = context.TrafoChecks.Select(x => x.Id).ToList();
                int fkeys = context.CTHeaders.Select(x => x.TrafoCheckId).ToList().Distinct().Where(x => !pid.Contains(x))
                    .ToList().Count;
                if (fkeys > 0)
                {
                    log.Info($"Found {fkeys} orphaned {nameof(CTHeader)}s");
                }
                var orphanesIds = context.CTHeaders.Select(x => x.TrafoCheckId).ToList().Distinct()
                    .Where(x => !pid.Contains(x)).ToList();
                foreach (var id in orphanesIds)
                {
                    var orphaned = context.CTHeaders.Where(x => x.TrafoCheckId == id).ToList();
                    log.Info($"{orphaned} orphaned {nameof(CTHeader)} with {nameof(TrafoCheck)} {id} marked for removal");
                    context.CTHeaders.RemoveRange(orphaned);
                }
            }
            catch (Exception e)
            {
                log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Removes WSPhases whose WindingSystemId matches no WindingSystem Id.
        /// </summary>
        private static void CleanWsPhasesOrphanes(ToolboxDatabaseEntities context)
        {
            try
            {
                var pid = context.WindingSystems.Select(x => x.Id).ToList();
                int fkeys = context.WSPhases.Select(x => x.WindingSystemId).ToList().Distinct().Where(x => !pid.Contains(x))
                    .ToList().Count;
                if (fkeys > 0)
                {
                    log.Info($"Found {fkeys} orphaned {nameof(WSPhase)}s");
                }
                var orphanesIds = context.WSPhases.Select(x => x.WindingSystemId).ToList().Distinct()
                    .Where(x => !pid.Contains(x)).ToList();
                foreach (var id in orphanesIds)
                {
                    var orphaned = context.WSPhases.Where(x => x.WindingSystemId == id).ToList();
                    log.Info($"{orphaned} orphaned {nameof(WSPhase)} with {nameof(WindingSystem)} {id} marked for removal");
                    context.WSPhases.RemoveRange(orphaned);
                }
            }
            catch (Exception e)
            {
                log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Removes WindingSystems whose ProfileId matches no Profile Id. Their WSPhases are removed
        /// on the next pass; their SetupTaps are also still seen as valid in this pass because the
        /// parent is not yet saved as deleted.
        /// </summary>
        private static void CleanWindingSystemOrphanes(ToolboxDatabaseEntities context)
        {
            try
            {
                var pid = context.Profiles.Select(x => x.Id).ToList();
                int fkeys = context.WindingSystems.Select(x => x.ProfileId).ToList().Distinct().Where(x => !pid.Contains(x))
                    .ToList().Count;
                if (fkeys > 0)
                {
                    log.Info($"Found {fkeys} orphaned {nameof(WindingSystem)}s");
                }
                var orphanesIds = context.WindingSystems.Select(x => x.ProfileId).ToList().Distinct()
                    .Where(x => !pid.Contains(x)).ToList();
                foreach (var id in orphanesIds)
                {
                    var orphaned = context.WindingSystems.Where(x => x.ProfileId == id).ToList();
                    log.Info($"{orphaned} orphaned {nameof(WindingSystem)} with {nameof(Profile)} {id} marked for removal");
                    context.WindingSystems.RemoveRange(orphaned);
                }
            }
            catch (Exception e)
            {
                log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Removes SetupTaps whose WindingSystemId matches no WindingSystem Id.
        /// </summary>
        private static void CleanSetupTapsOrphanes(ToolboxDatabaseEntities context)
        {
            try
            {
                var pid = context.WindingSystems.Select(x => x.Id).ToList();
                int fkeys = context.SetupTaps.Select(x => x.WindingSystemId).ToList().Distinct().Where(x => !pid.Contains(x))
                    .ToList().Count;
                if (fkeys > 0)
                {
                    log.Info($"Found {fkeys} orphaned {nameof(SetupTap)}s");
                }
                var orphanesIds = context.SetupTaps.Select(x => x.WindingSystemId).ToList().Distinct()
                    .Where(x => !pid.Contains(x)).ToList();
                foreach (var id in orphanesIds)
                {
                    var orphaned = context.SetupTaps.Where(x => x.WindingSystemId == id).ToList();
                    log.Info($"{orphaned} orphaned {nameof(SetupTap)} with {nameof(WindingSystem)} {id} marked for removal");
                    context.SetupTaps.RemoveRange(orphaned);
                }
            }
            catch (Exception e)
            {
                log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Removes VGRelaisConfigs whose VectorGroupId matches no VectorGroup Id.
        /// </summary>
        private static void CleanVgRelaysOrphanes(ToolboxDatabaseEntities context)
        {
            try
            {
                var pid = context.VectorGroups.Select(x => x.Id).ToList();
                int fkeys = context.VGRelaisConfigs.Select(x => x.VectorGroupId).ToList().Distinct().Where(x => !pid.Contains(x))
                    .ToList().Count;
                if (fkeys > 0)
                {
                    log.Info($"Found {fkeys} orphaned {nameof(VGRelaisConfig)}s");
                }
                var orphanesIds = context.VGRelaisConfigs.Select(x => x.VectorGroupId).ToList().Distinct()
                    .Where(x => !pid.Contains(x)).ToList();
                foreach (var id in orphanesIds)
                {
                    var orphaned = context.VGRelaisConfigs.Where(x => x.VectorGroupId == id).ToList();
                    log.Info($"{orphaned} orphaned {nameof(VGRelaisConfig)} with {nameof(VectorGroup)} {id} marked for removal");
                    context.VGRelaisConfigs.RemoveRange(orphaned);
                }
            }
            catch (Exception e)
            {
                log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Removes VectorGroups whose ProfileId matches no Profile Id; their relay configs follow
        /// on the next pass.
        /// </summary>
        private static void CleanVectorGroupOrphanes(ToolboxDatabaseEntities context)
        {
            try
            {
                var pid = context.Profiles.Select(x => x.Id).ToList();
                int fkeys = context.VectorGroups.Select(x => x.ProfileId).ToList().Distinct().Where(x => !pid.Contains(x))
                    .ToList().Count;
                if (fkeys > 0)
                {
                    log.Info($"Found {fkeys} orphaned {nameof(VectorGroup)}s");
                }
                var orphanesIds = context.VectorGroups.Select(x => x.ProfileId).ToList().Distinct()
                    .Where(x => !pid.Contains(x)).ToList();
                foreach (var id in orphanesIds)
                {
                    var orphaned = context.VectorGroups.Where(x => x.ProfileId == id).ToList();
                    log.Info($"{orphaned} orphaned {nameof(VectorGroup)} with {nameof(Profile)} {id} marked for removal");
                    context.VectorGroups.RemoveRange(orphaned);
                }
            }
            catch (Exception e)
            {
                log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Removes TempSensorConfigs whose AtosMemberId is set but matches no AtosMember Id.
        /// </summary>
        private static void CleanTempSensorConfigSetAtosMemeberOrphanes(ToolboxDatabaseEntities context)
        {
            try
            {
                var pid = context.AtosMemberSet.Select(x => x.Id).ToList();
                // AtosMemberId is nullable here, and a null link is not treated as orphaned.
                // Example: member Ids {5}, config member ids {null,5,9} leave only 9 as missing.
                int fkeys = context.TempSensorConfigSet.Select(x => x.AtosMemberId).ToList().Distinct().Where(x => x.HasValue && !pid.Contains(x.Value))
                    .ToList().Count;
                if (fkeys > 0)
                {
                    log.Info($"Found {fkeys} orphaned {nameof(TempSensorConfig)}s");
                }
                var orphanesIds = context.TempSensorConfigSet.Select(x => x.AtosMemberId).ToList().Distinct()
                    .Where(x => x.HasValue && !pid.Contains(x.Value)).ToList();
                foreach (var id in orphanesIds)
                {
                    // id is never null at this point because the filter above kept only values
                    // that have one.
                    var orphaned = context.TempSensorConfigSet.Where(x => x.AtosMemberId == id).ToList();
                    log.Info($"{orphaned} orphaned {nameof(TempSensorConfig)} with {nameof(AtosMember)} {id} marked for removal");
                    context.TempSensorConfigSet.RemoveRange(orphaned);
                }
            }
            catch (Exception e)
            {
                log.Error(e.Message, e);
            }
        }
        /// <summary>
        /// Removes TempSensorConfigs whose DeviceId is set but matches no Device Id. Configs with
        /// no device are kept, as in the AtosMember variant.
        /// </summary>
        private static void CleanTempSensorConfigSetDeviceOrphanes(ToolboxDatabaseEntities context)
        {
            try
            {
                var pid = context.DeviceSet.Select(x => x.Id).ToList();
                // Null DeviceIds are skipped, so only configs pointing at a missing device are
                // counted and removed.
                int fkeys = context.TempSensorConfigSet.Select(x => x.DeviceId).ToList().Distinct().Where(x => x.HasValue && !pid.Contains(x.Value))
                    .ToList().Count;
                if (fkeys > 0)
                {
                    log.Info($"Found {fkeys} orphaned {nameof(TempSensorConfig)}s");
                }
                var orphanesIds = context.TempSensorConfigSet.Select(x => x.DeviceId).ToList().Distinct()
                    .Where(x => x.HasValue && !pid.Contains(x.Value)).ToList();
                foreach (var id in orphanesIds)
                {
                    var orphaned = context.TempSensorConfigSet.Where(x => x.DeviceId == id).ToList();
                    log.Info($"{orphaned} orphaned {nameof(TempSensorConfig)} with {nameof(Device)} {id} marked for removal");
                    context.TempSensorConfigSet.RemoveRange(orphaned);
                }
            }
            catch (Exception e)
            {
                log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Removes AtosMembers whose AtosDeviceId matches no AtosDevice Id. Their TempSensorConfigs
        /// are removed on the next pass.
        /// </summary>
        private static void CleanAtosMemberOrphans(ToolboxDatabaseEntities context)
        {
            // This cleaner has no try/catch, so an exception here leaves RemoveOrphanes before the
            // two later cleaners and before SaveChanges run.
            var pid = context.AtosDeviceSet.Select(x => x.Id).ToList();
            int fkeys = context.AtosMemberSet.Select(x => x.AtosDeviceId).ToList().Distinct().Where(x => !pid.Contains(x)).ToList().Count;
            if (fkeys > 0)
            {
                log.Info($"Found {fkeys} orphaned {nameof(AtosMember)}s");
            }
            var orphanesIds = context.AtosMemberSet.Select(x => x.AtosDeviceId).ToList().Distinct().Where(x => !pid.Contains(x)).ToList();
            foreach (var id in orphanesIds)
            {
                var orphaned = context.AtosMemberSet.Where(x => x.AtosDeviceId == id).ToList();
                log.Info($"{orphaned} orphaned {nameof(AtosMember)} with {nameof(AtosDevice)} {id} marked for removal");
                context.AtosMemberSet.RemoveRange(orphaned);
            }
        }

        /// <summary>
        /// Removes AtosIOConfigs whose AtosDeviceId matches no AtosDevice Id.
        /// </summary>
        private static void CleanAtosIoConfigOrphans(ToolboxDatabaseEntities context)
        {
            try
            {
                var pid = context.AtosDeviceSet.Select(x => x.Id).ToList();
                int fkeys = context.AtosIOConfigSet.Select(x => x.AtosDeviceId).ToList().Distinct().Where(x => !pid.Contains(x))
                    .ToList().Count;
                if (fkeys > 0)
                {
                    log.Info($"Found {fkeys} orphaned {nameof(AtosIOConfig)}s");
                }
                var orphanesIds = context.AtosIOConfigSet.Select(x => x.AtosDeviceId).ToList().Distinct()
                    .Where(x => !pid.Contains(x)).ToList();
                foreach (var id in orphanesIds)
                {
                    var orphaned = context.AtosIOConfigSet.Where(x => x.AtosDeviceId == id).ToList();
                    log.Info($"{orphaned} orphaned {nameof(AtosIOConfig)} with {nameof(AtosDevice)} {id} marked for removal");
                    context.AtosIOConfigSet.RemoveRange(orphaned);
                }
            }
            catch (Exception e)
            {
                log.Error(e.Message, e);
            }
        }
        /// <summary>
        /// Removes AtosChannelConfigs whose AtosDeviceId matches no AtosDevice Id. It is the last
        /// cleaner before the pass is saved.
        /// </summary>
        private static void CleanAtosChannelConfigOrphans(ToolboxDatabaseEntities context)
        {
            try
            {
                var pid = context.AtosDeviceSet.Select(x => x.Id).ToList();
                int fkeys = context.AtosChannelConfigSet.Select(x => x.AtosDeviceId).ToList().Distinct().Where(x => !pid.Contains(x))
                    .ToList().Count;
                if (fkeys > 0)
                {
                    log.Info($"Found {fkeys} orphaned {nameof(AtosChannelConfig)}s");
                }
                var orphanesIds = context.AtosChannelConfigSet.Select(x => x.AtosDeviceId).ToList().Distinct()
                    .Where(x => !pid.Contains(x)).ToList();
                foreach (var id in orphanesIds)
                {
                    var orphaned = context.AtosChannelConfigSet.Where(x => x.AtosDeviceId == id).ToList();
                    log.Info($"{orphaned} orphaned {nameof(AtosChannelConfig)} with {nameof(AtosDevice)} {id} marked for removal");
                    context.AtosChannelConfigSet.RemoveRange(orphaned);
                }
            }
            catch (Exception e)
            {
                log.Error(e.Message, e);
            }
        }
    }
}
