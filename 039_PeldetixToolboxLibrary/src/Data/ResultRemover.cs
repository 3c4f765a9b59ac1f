/*
 * Deletes header and result rows by id, opening a new database context for each call. Each method
 * filters its table by the given ids, marks the matches for removal, and saves through
 * LongTimeoutSaver. When the save changes at least one row, it broadcasts a removal message with
 * the parent id over the default MVVM Light messenger. Concurrency conflicts are logged as
 * warnings rather than thrown.
 */
using log4net;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Threading.Tasks;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Queries;

namespace Peldetix.Toolbox.Library.Data
{
    public static class ResultRemover
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ResultRemover));
        public static async Task RemoveTrHeaderAsync(int parentTrafoCheckId, IEnumerable<int> ids)
        {
            // An empty id list returns before a context is opened, so no query runs and no message
            // is sent.
            if (ids.Count() < 1) return;

            using (var context = new ToolboxDatabaseEntities())
            {
                // This matches the headers whose Id appears in ids, and RemoveRange marks each
                // match as deleted.
                var headers = context.TRHeaders.Where(x => ids.Any(id => id == x.Id));

                context.TRHeaders.RemoveRange(headers);

                try
                {
                    // The message goes out only when rows were actually deleted; for example, ids
                    // {4, 9} with neither row present makes the save return 0, so nothing is sent.
                    if (await LongTimeoutSaver.SaveAsync(context) > 0)
                    {
                        GalaSoft.MvvmLight.Messaging.Messenger.Default
                            .Send(new MVVM.CommonMessages.TrHeadersRemoveMessage(
                                parentTrafoCheckId, ids, Helpers.MeasurementActionType.RemoveComplete));
                    }
                }
                catch (DbUpdateConcurrencyException e)
                {
                    // A concurrency conflict is only logged, so no message is sent and the
                    // caller's task completes normally.
                    log.Warn(e.Message, e);
                }
            }
        }

        public static async Task RemoveWrHeadersAsync(int parentTrafoCheckId, IEnumerable<int> ids)
        {
            if (ids.Count() < 1) return;

            using (var context = new ToolboxDatabaseEntities())
            {
                var headers = context.WRHeaders.Where(x => ids.Any(id => id == x.Id));

                context.WRHeaders.RemoveRange(headers);

                try
                {
                    if (await LongTimeoutSaver.SaveAsync(context) > 0)
                    {
                        GalaSoft.MvvmLight.Messaging.Messenger.Default
                            .Send(
                                new MVVM.CommonMessages.WrHeadersRemoveMessage(parentTrafoCheckId, ids,
                                    Helpers.MeasurementActionType.RemoveComplete));
                    }
                }
                catch (DbUpdateConcurrencyException e)
                {
                    log.Warn(e.Message, e);
                }
            }
        }

        public static async Task RemoveWrResultAsync(int parentTrafoCheckId, IEnumerable<int> ids)
        {
            // This method has no empty-list check; empty ids match nothing, the save returns 0,
            // and no message is sent.
            using (var context = new ToolboxDatabaseEntities())
            {
                var results = context.WRResults.Where(x => ids.Any(id => id == x.Id));

                context.WRResults.RemoveRange(results);

                try
                {
                    if (await LongTimeoutSaver.SaveAsync(context) > 0)
                    {
                        GalaSoft.MvvmLight.Messaging.Messenger.Default
                            .Send(new MVVM.CommonMessages.WrResultsRemoveMessage(
                                parentTrafoCheckId, ids, Helpers.MeasurementActionType.RemoveComplete));
                    }
                }
                catch (DbUpdateConcurrencyException e)
                {
                    log.Warn(e.Message, e);
                }
            }
        }
    }
}
