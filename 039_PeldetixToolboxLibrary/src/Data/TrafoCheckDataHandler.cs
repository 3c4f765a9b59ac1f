/*
 * Deletes TrafoCheck records and their measurement headers and results through Entity Framework,
 * and moves a check from one profile to another, announcing each change with NavigationMessages on
 * the MVVM Light default messenger. A move reads the whole check graph in a short-lived context.
 * It then opens its own connection and transaction, deletes the stored check through
 * RemoveTrafoCheckAsync, reloads both profiles and remaps tap and vector group references. Finally
 * it adds the in-memory graph back under the destination profile and commits. Every removal method
 * builds either a standalone context or one bound to a caller's transaction that does not own its
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Database.Queries;
using Peldetix.Toolbox.Library.MessageHandling;
using Peldetix.Toolbox.Library.MVVM;
using System.Diagnostics.CodeAnalysis;
using Peldetix.Toolbox.Database;
using System.Data.Common;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Library.Helpers;
using GalaSoft.MvvmLight.Messaging;

namespace Peldetix.Toolbox.Library.Data
{
    /// <summary>
    /// Handles requests to the TrafoCheck data
    /// </summary>
    public static class TrafoCheckDataHandler
    {
        /// <summary>
        /// One logger shared by all the static methods of the class.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(TrafoCheckDataHandler));

        
        /// <summary>
        /// Returns true only when SaveChangesAsync reports at least one written entry. Any
        /// exception in the transactional part is caught, rolled back and shown in a message box,
        /// so the method returns false instead of throwing; a failed connection open also yields
        /// false.
        /// </summary>
        public static async Task<bool> MoveMeasurementAsync(Profile destination, TrafoCheck check)
        {
            
            log.Info($"Moving measurement {check.Date} [{check.Guid}] from profile id {check.Id} to profile id {destination.Id}...");
            bool success = false;
            TrafoCheck trafoCheckToMove;
           
            // This context is disposed before the transaction starts, so anything not pulled in by
            // Include here would be missing from the graph that is later re-added; Task.Run moves
            // the synchronous Single query off the calling thread.
            using (var context = new ToolboxDatabaseEntities())
            {
                // Include all fields navigated to
                trafoCheckToMove = await Task.Run(() => context.TrafoChecks
                    .Include(x => x.TRHeaders.Select(r => r.TRResults))
                    .Include(x => x.WRHeaders.Select(r => r.WRResults))
                    .Include(x => x.CTHeaders.Select(r => r.CTResults))
                    .Include(x => x.CAPOHeaders.Select(r => r.CapoResults))
                    .Single(x => x.Id == check.Id));
            }
            // Every context created inside this block is bound to the transaction begun on this
            // connection, so the delete and the re-insert either both commit or both roll back.
            using (DbConnection conn = ToolboxDatabaseEntities.GetSqlConnection())
            {
                log.Info("Opening transaction sql connection...");
                await conn.OpenAsync();
                // When the connection does not reach the Open state, no transaction is attempted
                // and success stays false.
                if (conn.State == System.Data.ConnectionState.Open)
                {
                    log.Info("Transaction sql connection opened OK, creating trasaction scope...");
                    using (DbTransaction transaction = conn.BeginTransaction())
                    {
                        log.Info($"Created transaction scope with connection string: \"{transaction.Connection.ConnectionString}\"...");

                        try
                        {
                            // The stored check is deleted first, inside the same transaction; the
                            // method receives the entity, so its Id is used and the -1 placeholder
                            // is ignored.
                            await RemoveTrafoCheckAsync(trafoCheckToMove, transaction);
                            // Passing false keeps the context from closing the connection on
                            // dispose, because the transaction still needs it after this context
                            // ends.
                            using (var context = new ToolboxDatabaseEntities(transaction, false))
                            {
                                // An externally begun transaction must be handed to the context
                                // explicitly, or EF would run its commands outside it.
                                context.Database.UseTransaction(transaction);

                                // Both profiles are loaded in this context so that the references
                                // assigned below point to tracked entities rather than to new
                                // copies; the source id comes from the caller's check object.
                                Profile sourceProfile = await LoadProfileForMoveAction(check.ProfileId, context);
                                Profile destinationProfile = await LoadProfileForMoveAction(destination.Id, context);
                                
                                // Reassigning the navigation property is what moves the check to
                                // the other profile.
                                trafoCheckToMove.Profile = destinationProfile;
                                // Appends a local time stamp plus the source profile name and
                                // Guid; with null Remarks, C# string concatenation leaves just the
                                // appended text.
                                trafoCheckToMove.Remarks += $"{Environment.NewLine}{DateTime.Now} MOVED FROM PROFILE \"{sourceProfile.Name}\", GUID \"{sourceProfile.Guid}\"";

                                // Must run before Add so every result already points at
                                // destination taps and vector groups when the graph is attached.
                                HandleNewAssociations(trafoCheckToMove, sourceProfile, destinationProfile);

                                // Add marks every untracked entity reachable from the check as
                                // Added, so the check, headers and results are inserted as new
                                // rows, while the tracked profiles, taps and vector groups keep
                                // their current state.
                                context.TrafoChecks.Add(trafoCheckToMove);
                                int saveResult = await context.SaveChangesAsync();
                                success = saveResult > 0;
                                log.Info("Commiting transaction...");
                                // The transaction is committed whatever the save count; only the
                                // messages below depend on success.
                                transaction.Commit();

                                if (success)
                                {
                                    log.Info("Transaction commited successfully.");
                                    // The source profile is told the check was removed and the
                                    // destination that it is new, both messages carrying the
                                    // caller's original check object.
                                    Messenger.Default.Send(new NavigationMessage(
                                        sourceProfile, check,
                                        NavigationTarget.TrafoCheck, NavigationAction.Removed));
                                    Messenger.Default.Send(new NavigationMessage(
                                        destinationProfile, check,
                                        NavigationTarget.TrafoCheck, NavigationAction.New));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Rolling back also undoes the earlier delete, so the check stays
                            // stored under its source profile.
                            log.Error($"Error occured during measurement moving. Rolling back transaction...", ex);
                            // Something went wrong, rollback
                            transaction.Rollback();
                            MessageBoxFactory.ShowError("Measurement could not be moved." + Environment.NewLine + "Error message: " + ex.Message + "." + Environment.NewLine + "See log files for details");
                        }
                    }
                }
                else
                {
                    log.Error($"Failed to open sql connection, transaction could not be executed, connection string: {conn.ConnectionString}");
                    MessageBoxFactory.ShowError("Failed to open sql connection. See log files for details");
                }
                
            }

            return success;
        }

        /// <summary>
        /// The entity overload passes -1 as the id; the private overload only reads the id when the
        /// entity is null.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public static async Task RemoveTrafoCheckAsync(TrafoCheck trafoCheck, DbTransaction transactionScope = null)
        {
            await RemoveTrafoCheckAsync(trafoCheck, -1, transactionScope);
        }

        /// <summary>
        /// Passing a null entity makes the private overload look the check up by this id alone.
        /// </summary>
        public static async Task RemoveTrafoCheckAsync(int id, DbTransaction transactionScope = null)
        {
            await RemoveTrafoCheckAsync(null, id, transactionScope);
        }

        /// <summary>
        /// The four Remove…MeasurementsAsync methods share one shape: load the check with its
        /// profile, load all headers of one kind with their results, delete results and headers,
        /// save, then send a Removed message for that measurement type. SingleAsync throws when no
        /// check has the given Id; a check with no headers of this kind still gets a save and a
        /// message.
        /// </summary>
        public static async Task RemoveTrMeasurementsAsync(TrafoCheck tc, DbTransaction transactionScope = null)
        {
            log.Info($"Removing TR measurements from check {tc.Id} [{tc.Guid}], using transaction {transactionScope != null}");
            // Without a transaction the context manages its own connection; with one it borrows
            // the caller's connection and must not close it.
            using (ToolboxDatabaseEntities context = transactionScope == null ? 
                new ToolboxDatabaseEntities() : new ToolboxDatabaseEntities(transactionScope, false))
            {
                if (transactionScope != null)
                {
                    context.Database.UseTransaction(transactionScope);
                }
                // The profile is included only so the message and the log line below can name it.
                TrafoCheck check = await context.TrafoChecks
                .Include(x => x.Profile)
                .SingleAsync(t => t.Id == tc.Id);
                List<TRHeader> trHeaders = await context.TRHeaders
                    .Include(x => x.TRResults)
                    .Where(h => h.TrafoCheckId == tc.Id)
                    .ToListAsync();
                foreach (TRHeader tr in trHeaders)
                {
                    log.Info($"Removing {tr.TRResults.Count} results from TR measurement {tr.Id} [{tr.Guid}], check id {tr.TrafoCheckId}");
                    // Results are removed explicitly before their headers instead of relying on
                    // any cascade in the database.
                    context.TRResults.RemoveRange(tr.TRResults);
                }
                context.TRHeaders.RemoveRange(trHeaders);
                // Saving goes through LongTimeoutSaver rather than calling SaveChangesAsync
                // directly.
                await LongTimeoutSaver.SaveAsync(context);
                log.Info($"Measurement id {check.Id}: TR measurements deleted. Profile id/name: {check.Profile.Id}/{check.Profile.Name}");
                // When a transaction is passed in, this message goes out before the caller has
                // committed.
                Messenger.Default.Send(new NavigationMessage(
                    check.Profile, check, 
                    NavigationTarget.TurnRatio, NavigationAction.Removed));
            }
        }

        /// <summary>
        /// Same sequence as RemoveTrMeasurementsAsync, applied to WR headers and results.
        /// </summary>
        public static async Task RemoveWrMeasurementsAsync(TrafoCheck tc, DbTransaction transactionScope = null)
        {
            log.Info($"Removing WR measurements from check {tc.Id} [{tc.Guid}], using transaction {transactionScope != null}");
            using (ToolboxDatabaseEntities context = transactionScope == null ? 
                new ToolboxDatabaseEntities() : new ToolboxDatabaseEntities(transactionScope, false))
            {
                if (transactionScope != null)
                {
                    context.Database.UseTransaction(transactionScope);
                }
                TrafoCheck check = await context.TrafoChecks
                .Include(x => x.Profile)
                .SingleAsync(t => t.Id == tc.Id);
                List<WRHeader> wrHeaders = await context.WRHeaders
                    .Include(r => r.WRResults)
                    .Where(h => h.TrafoCheckId == tc.Id)
                    .ToListAsync();
                foreach (WRHeader wr in wrHeaders)
                {
                    log.Info($"Removing {wr.WRResults.Count} results from WR measurement {wr.Id} [{wr.Guid}], check id {wr.TrafoCheckId}");
                    context.WRResults.RemoveRange(wr.WRResults);
                }
                context.WRHeaders.RemoveRange(wrHeaders);
                await LongTimeoutSaver.SaveAsync(context);
                log.Info($"Measurement id {check.Id}: WR measurements deleted. Profile id/name: {check.Profile.Id}/{check.Profile.Name}");
                Messenger.Default.Send(new NavigationMessage(
                    check.Profile, check, 
                    NavigationTarget.WindingResistance, NavigationAction.Removed));
            }
        }

        /// <summary>
        /// Same sequence as RemoveTrMeasurementsAsync, applied to CAPO headers and results.
        /// </summary>
        public static async Task RemoveCapoMeasurementsAsync(TrafoCheck tc, DbTransaction transactionScope = null)
        {
            log.Info($"Removing CAPO measurements from check {tc.Id} [{tc.Guid}], using transaction {transactionScope != null}");
            using (ToolboxDatabaseEntities context = transactionScope == null ?
                new ToolboxDatabaseEntities() : new ToolboxDatabaseEntities(transactionScope, false))
            {
                if (transactionScope != null)
                {
                    context.Database.UseTransaction(transactionScope);
                }
                TrafoCheck check = await context.TrafoChecks
                .Include(x => x.Profile)
                .SingleAsync(t => t.Id == tc.Id);
                List<CAPOHeader> capoHeaders = await context.CAPOHeaders
                    .Include(r => r.CapoResults)
                    .Where(h => h.TrafoCheckId == tc.Id)
                    .ToListAsync();
                foreach (CAPOHeader capo in capoHeaders)
                {
                    log.Info($"Removing {capo.CapoResults.Count} results from CAPO measurement {capo.Id} [{capo.Guid}], check id {capo.TrafoCheckId}");
                    context.CAPOResults.RemoveRange(capo.CapoResults);
                }
                context.CAPOHeaders.RemoveRange(capoHeaders);
                await LongTimeoutSaver.SaveAsync(context);
                log.Info($"Measurement id {check.Id}: CAPO measurements deleted. Profile id/name: {check.Profile.Id}/{check.Profile.Name}");
                Messenger.Default.Send(new NavigationMessage(
                    check.Profile, check,
                    NavigationTarget.CAPO, NavigationAction.Removed));
            }
        }

        /// <summary>
        /// Same sequence as RemoveTrMeasurementsAsync, applied to CT headers and results.
        /// </summary>
        public static async Task RemoveCtMeasurementsAsync(TrafoCheck tc, DbTransaction transactionScope = null)
        {
            log.Info($"Removing CT measurements from check {tc.Id} [{tc.Guid}], using transaction {transactionScope != null}");
            using (ToolboxDatabaseEntities context = transactionScope == null ?
                new ToolboxDatabaseEntities() : new ToolboxDatabaseEntities(transactionScope, false))
            {
                if (transactionScope != null)
                {
                    context.Database.UseTransaction(transactionScope);
                }
                var check = await context.TrafoChecks
                .Include(x => x.Profile)
                .SingleAsync(t => t.Id == tc.Id);
                List<CTHeader> ctHeaders = await context.CTHeaders
                    .Include(r => r.CTResults)
                    .Where(h => h.TrafoCheckId == tc.Id)
                    .ToListAsync();
                foreach (CTHeader ct in ctHeaders)
                {
                    log.Info($"Removing {ct.CTResults.Count} results from CT measurement {ct.Id} [{ct.Guid}], check id {ct.TrafoCheckId}");
                    context.CTResults.RemoveRange(ct.CTResults);
                }
                context.CTHeaders.RemoveRange(ctHeaders);
                await LongTimeoutSaver.SaveAsync(context);
                log.Info($"Measurement id {check.Id}: CT measurements deleted. Profile id/name: {check.Profile.Id}/{check.Profile.Name}");
                Messenger.Default.Send(new NavigationMessage(
                    check.Profile, check,
                    NavigationTarget.CT, NavigationAction.Removed));
            }
        }

        /// <summary>
        /// Remaps every tap and vector group reference of the moved results from the source
        /// profile's entities to the matching ones of the destination profile. A record with CAPO
        /// headers only has nothing to remap and is left as it is, so it fits any profile.
        /// </summary>
        private static void HandleNewAssociations(TrafoCheck trafoCheckToMove, Profile sourceProfile, Profile destinationProfile)
        {
            // The early exit needs at least one CAPO header; a check with no headers of any kind
            // still goes through the mapping below.
            if (trafoCheckToMove.CAPOHeaders.Count > 0 && trafoCheckToMove.TRHeaders.Count == 0
                && trafoCheckToMove.WRHeaders.Count == 0 && trafoCheckToMove.CTHeaders.Count == 0)
            {
                return;
            }
            log.Info($"Setting new association for measurement id {trafoCheckToMove.Id}, source profile id {sourceProfile.Id}, destination profile id {destinationProfile.Id}...");
            Dictionary<int, SetupTap> tapAssociations = new Dictionary<int, SetupTap>();
            Dictionary<int, VectorGroup> vgAssociations;
            // Taps are paired by position after ordering by Id: source taps 10, 11, 12 and
            // destination taps 40, 41, 42 map 10→40, 11→41, 12→42. Each source winding system
            // needs exactly one destination system with the same WS value, or Single throws. The
            // destination also needs at least as many taps, or indexing throws; extra destination
            // taps stay unused.
            foreach (WindingSystem ws in sourceProfile.WindingSystems)
            {
                WindingSystem destinationWs = destinationProfile.WindingSystems.Single(x => x.WS == ws.WS);
                SetupTap[] sourceSetupTaps = ws.SetupTaps.OrderBy(x => x.Id).ToArray();
                SetupTap[] destSetupTaps = destinationWs.SetupTaps.OrderBy(x => x.Id).ToArray();
                for (int i = 0; i < sourceSetupTaps.Length; i++)
                {
                    tapAssociations.Add(sourceSetupTaps[i].Id, destSetupTaps[i]);
                }
            }

            vgAssociations = new Dictionary<int, VectorGroup>();
            foreach (VectorGroup sourceVg in sourceProfile.VectorGroups)
            {
                // A vector group is matched by the WS values of both its winding systems; zero or
                // several matches make Single throw.
                VectorGroup destVg = destinationProfile.VectorGroups
                    .Where(v => v.WindingSystem.WS == sourceVg.WindingSystem.WS)
                    .Single(v => v.WindingSystem_1.WS == sourceVg.WindingSystem_1.WS);
                vgAssociations.Add(sourceVg.Id, destVg);
            }

            foreach (WRHeader wr in trafoCheckToMove.WRHeaders)
            {
                foreach (WRResult r in wr.WRResults)
                {
                    // A tap id absent from the source profile throws KeyNotFoundException, which
                    // aborts the move and triggers the rollback in MoveMeasurementAsync.
                    r.SetupTap = tapAssociations[r.SetupTapId];
                }
            }

            foreach (TRHeader tr in trafoCheckToMove.TRHeaders)
            {
                foreach (TRResult r in tr.TRResults)
                {
                    // TR results refer to two taps and a vector group, and all three are remapped.
                    r.SetupTap = tapAssociations[r.SetupTapId];
                    r.SetupTap_1 = tapAssociations[r.SetupTapId1];
                    r.VectorGroup = vgAssociations[r.VectorGroupId];
                }
            }

            foreach (CTHeader ct in trafoCheckToMove.CTHeaders)
            {
                foreach (CTResult r in ct.CTResults)
                {
                    // CT results carry a single tap reference, remapped the same way as WR
                    // results.
                    r.SetupTap = tapAssociations[r.SetupTapId];
                }
            }
        }

        /// <summary>
        /// Includes exactly what HandleNewAssociations reads: winding systems with their setup
        /// taps, plus the vector groups.
        /// </summary>
        private static async Task<Profile> LoadProfileForMoveAction(int profileId, ToolboxDatabaseEntities context)
        {
            return await context.Profiles
                .Include(x => x.WindingSystems.Select(s => s.SetupTaps))
                .Include(x => x.VectorGroups)
                .SingleAsync(x => x.Id == profileId);
        }

        /// <summary>
        /// Shared core of both public RemoveTrafoCheckAsync overloads; takes either an entity or an
        /// id and binds to the caller's transaction when one is given.
        /// </summary>
        private static async Task RemoveTrafoCheckAsync(TrafoCheck trafoCheck, int trafoCheckId, DbTransaction transactionScope = null)
        {
            // The log prints the Guid only when an entity was passed; with an id alone that part
            // stays empty.
            log.Info($"Removing measurement {(trafoCheck == null ? trafoCheckId : trafoCheck.Id)} [{trafoCheck?.Guid}], using transaction {transactionScope != null}");

            using (ToolboxDatabaseEntities context = transactionScope == null ?
                new ToolboxDatabaseEntities() : new ToolboxDatabaseEntities(transactionScope, false))
            {
                if (transactionScope != null)
                {
                    context.Database.UseTransaction(transactionScope);
                }

                // A supplied entity wins over the id argument.
                var id = trafoCheck == null ? trafoCheckId : trafoCheck.Id;
                var check = await context.TrafoChecks
                    .Include(x => x.Profile)
                    .SingleAsync(x => x.Id == id);
                Profile profile = check.Profile;


                // Listeners receive Remove before the delete is saved and Removed after it, so
                // they can react on both sides of the change.
                var msg = new NavigationMessage(
                    profile, check,
                    NavigationTarget.TrafoCheck, NavigationAction.Remove);

                Messenger.Default.Send(msg);
                // Only the TrafoCheck entity is marked deleted here; this method removes no
                // headers or results itself.
                context.TrafoChecks.Remove(check);

                await LongTimeoutSaver.SaveAsync(context);
                var msg2 = new NavigationMessage(
                   profile, check,
                   NavigationTarget.TrafoCheck, NavigationAction.Removed);
                Messenger.Default.Send(msg2);

                // The date is formatted with the invariant culture so the log text is the same on
                // every machine locale.
                log.Info(string.Format(CultureInfo.InvariantCulture, "Measurement {0} deleted.", check.Date));
            }
        }

    }
}
