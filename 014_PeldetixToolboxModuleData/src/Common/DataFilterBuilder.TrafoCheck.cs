using System;
using System.Linq;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Helpers;

namespace Peldetix.Toolbox.Module.Data.Common
{
    internal static partial class DataFilterBuilder
    {
        #region Private Methods

        /// <summary>
        /// Keeps the profiles with at least one trafo check dated within the start and end date
        /// (both days included). A missing date leaves that side open; templates pass unless they
        /// are excluded from the filter, as in the column filters.
        /// </summary>
        private static void FilterTrafoCheck(ToolboxDatabaseEntities context, IRibbonFilterParameterContainer filterParams, ref IQueryable<Profile> source)
        {
            if (!filterParams.TrafoCheckStartDate.HasValue && !filterParams.TrafoCheckEndDate.HasValue)
            {
                return;
            }

            IQueryable<TrafoCheck> checks = context.TrafoChecks;

            if (filterParams.TrafoCheckStartDate.HasValue)
            {
                var start = filterParams.TrafoCheckStartDate.Value.Date;
                checks = checks.Where(tc => tc.Date >= start);
            }

            if (filterParams.TrafoCheckEndDate.HasValue)
            {
                var end = filterParams.TrafoCheckEndDate.Value.Date.AddDays(1);
                checks = checks.Where(tc => tc.Date < end);
            }

            if (!filterParams.ExcludeTemplatesFromFilter)
            {
                source = source.Where(p => (p.IsTemplate.HasValue && p.IsTemplate.Value) || checks.Any(tc => tc.ProfileId == p.Id));
            }
            else
            {
                source = source.Where(p => checks.Any(tc => tc.ProfileId == p.Id));
            }
        }

        #endregion Private Methods
    }
}
