namespace Peldetix.Toolbox.Database.Queries
{
    using System.Linq;
    using QueryHelpers;

    public static class CommonQuerys
    {
        /// <summary>
        /// Matches Id exactly, so it yields at most one row. The query runs only when enumerated.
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
        /// Ordering by phase, then Id, keeps the row order stable for each phase.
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
        /// Same shape as the TR header query, but Date is read through Value from a nullable
        /// column.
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
    }
}
