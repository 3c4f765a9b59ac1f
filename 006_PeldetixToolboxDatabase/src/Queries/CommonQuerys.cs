/*
 * Builds LINQ-to-Entities queries on a ToolboxDatabaseEntities context and projects the rows into
 * flat helper objects from QueryHelpers. The header and relay-config methods return IQueryable, so
 * nothing is sent to the database until the caller enumerates. The two result overloads apply
 * different filters to TRResults, share one private projection and call ToList, so their rows are
 * loaded before they return. Reading navigation properties inside the projection, such as
 * SetupTap_1 or VectorGroup.Profile, makes Entity Framework add the matching joins to the same SQL
 * statement.
 */
namespace Peldetix.Toolbox.Database.Queries
{
    using System.Collections.Generic;
    using System.Linq;
    using Entities;
    using QueryHelpers;

    public static class CommonQuerys
    {
        /// <summary>
        /// Filters on Id, so the result holds the matching header rows or is empty if none match.
        /// Remarks becomes Description and Testvoltage becomes TestVoltage. Voltage is never
        /// assigned and stays null.
        /// </summary>
        public static IQueryable<TrHeaderQueryHelper> GetTrHeaderDataQuery(ToolboxDatabaseEntities context, int id)
        {
            return context.TRHeaders.Where(h => h.Id == id).OrderBy(h => h.Id).Select(h => new TrHeaderQueryHelper
            {
                Date = h.Date,
                Description = h.Remarks,
                TestVoltage = h.Testvoltage,
                SNDevice = h.DeviceSerial,
                DeviceName = h.DeviceName
            });
        }

        /// <summary>
        /// Sorts by Phase and then by Id, so several rows with the same phase always come back in
        /// the same order.
        /// </summary>
        public static IQueryable<VgRelaisQueryHelper> GetVgRelaisConfigQuery(ToolboxDatabaseEntities context, int vectorGroupId)
        {
            return context.VGRelaisConfigs.Where(vgc => vgc.VectorGroupId == vectorGroupId).OrderBy(vgc => vgc.Phase).ThenBy(vgc => vgc.Id).Select(vgc => new VgRelaisQueryHelper
            {
                Phase = vgc.Phase,
                RelaisConfig = vgc.RelaisConfig
            });
        }

        /// <summary>
        /// Works like the turn-ratio header query, but WrHeaderQueryHelper has no TestVoltage. Date
        /// is read through .Value to fill the non-nullable DateTime, and Voltage is left null.
        /// </summary>
        public static IQueryable<WrHeaderQueryHelper> GetWrHeaderDataQuery(ToolboxDatabaseEntities context, int id)
        {
            return context.WRHeaders.Where(h => h.Id == id).OrderBy(h => h.Id).Select(h => new WrHeaderQueryHelper
            {
                Date = h.Date.Value,
                Description = h.Remarks,
                SNDevice = h.DeviceSerial,
                DeviceName = h.DeviceName
            });
        }
            /// <summary>
        /// Result rows of one vector group over all turn-ratio headers of a check, with the rated
        /// values of both taps, the profile's allowed deviation and the secondary winding number.
        /// </summary>
        public static IEnumerable<TrResultHelperObject> GetCalculatedResultsQuery(ToolboxDatabaseEntities context, TrafoCheck trafoCheck, int vectorGroupId)
        {
            // Only trafoCheck.Id is used. The filter reaches the check through the TRHeader
            // navigation, so results from every header of that check are included.
            return SelectCalculatedResults(context.TRResults.Where(r => r.TRHeader.TrafoCheckId == trafoCheck.Id && r.VectorGroupId == vectorGroupId)).ToList();
        }

        /// <summary>
        /// Result rows of one turn-ratio header.
        /// </summary>
        public static IEnumerable<TrResultHelperObject> GetCalculatedResultsQuery(ToolboxDatabaseEntities context, TRHeader header)
        {
            return SelectCalculatedResults(context.TRResults.Where(r => r.TRHeaderId == header.Id)).ToList();
        }

        /// <summary>
        /// Sorts by result Id and fills one TrResultHelperObject per row. Fields with the suffix 1
        /// come from SetupTap_1 and the others from SetupTap. WS comes from the vector group's
        /// WindingSystem_1.
        /// </summary>
        private static IQueryable<TrResultHelperObject> SelectCalculatedResults(IQueryable<TRResult> results)
        {
            return results.OrderBy(r => r.Id).Select(r => new TrResultHelperObject
            {
                TrHeaderId = r.TRHeaderId,
                TRResultId = r.Id,
                Phase = r.Phase,
                UTestNom = r.UTestNom,
                CurrentValue = r.CurrentValue,
                AngleValue = r.AngleValue,
                Unom = r.SetupTap.Unom,
                Description = r.SetupTap.Description,
                Unom1 = r.SetupTap_1.Unom,
                Description1 = r.SetupTap_1.Description,
                FakVrtr = r.VectorGroup.FakVRTR,
                RatioMeasValue = r.RatioMeasValue,
                RatioMeasurement = r.RatioMeas,
                Current = r.Current,
                Angle = r.Angle,
                UTestAct = r.UTestAct,
                MaxRatioDev = r.VectorGroup.Profile.MaxRatioDev,
                VectorGroupId = r.VectorGroupId,
                WS = r.VectorGroup.WindingSystem_1.WS
            });
        }
    }
}
