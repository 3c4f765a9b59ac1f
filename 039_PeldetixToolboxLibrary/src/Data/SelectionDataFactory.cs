/*
 * Builds the lookup dictionaries that selection controls bind to, reading winding systems, setup
 * taps and vector groups from the toolbox database. GetTapSelectionSources takes winding-system
 * pairs, such as those WindingSystemSelectionSource returns, and attaches each system's tap
 * captions. WsSelectionCollection loads both winding-system references of each vector group before
 * GetWsExpressionString formats them into a caption.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Peldetix.Toolbox.Database.Entities;
using System.Collections.Concurrent;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Peldetix.Toolbox.Database;
using System.Globalization;
using System.Data.Entity;

namespace Peldetix.Toolbox.Library.Data
{
    public static class SelectionDataFactory
    {
        /// <summary>
        /// Creates a Tap Selection Dictionary for Table view setup data grids
        /// </summary>
        /// <returns>Dictionary to be assigned to ItemsSource source property</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static Dictionary<KeyValuePair<WindingSystem, string>, ObservableDictionary<int, string>> GetTapSelectionSources(IDictionary<WindingSystem, string> collection)
        {
            var captionSourceComplexCollection = new ConcurrentDictionary<KeyValuePair<WindingSystem, string>, ObservableDictionary<int, string>>();
            var exceptions = new ConcurrentQueue<Exception>();
            // Winding systems are processed in parallel, and each iteration opens its own context
            // because one Entity Framework context must not be shared across threads.
            Parallel.ForEach(collection, (item) =>
            {
                try
                {
                    using (var context = new Peldetix.Toolbox.Database.ToolboxDatabaseEntities())
                    {
                        ObservableDictionary<int, string> tapcollection = new ObservableDictionary<int, string>();
                        var stvm = from st in context.SetupTaps
                                   where st.WindingSystemId == item.Key.Id
                                   select new { id = st.Id, caption = st.Description, unom = st.Unom };
                        stvm.ToList().ForEach(obj => 
                        {
                            // A tap described "T1" with Unom 110 gets the caption "T1 (110)". The
                            // invariant culture keeps the number format independent of the user's
                            // locale.
                            string concatStr = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", obj.caption , obj.unom);
                            tapcollection.Add(obj.id, concatStr);
                        });
                        captionSourceComplexCollection.TryAdd(item, tapcollection);
                    }
                }
                catch (Exception e)
                {
                    // Failures are queued rather than rethrown, so the other iterations still
                    // finish. If any occurred, the collected result is discarded and one
                    // AggregateException is thrown.
                    exceptions.Enqueue(e);
                }
            });
            if (exceptions.Count > 0) throw new AggregateException(exceptions);
            return captionSourceComplexCollection.ToDictionary(a => a.Key, b => b.Value);

        }

        public static string GetWsExpressionString(VectorGroup item)
        {
            var ws_from = item.WindingSystem.WS.ToString();
            var ws_to = item.WindingSystem_1.WS.ToString();
            var wss_from = item.WindingSystem.WSystem;
            var wss_to = item.WindingSystem_1.WSystem;
            var clock_from = item.VectorGroupDescription;
            // A vector group joining WS 1 and 2, with WSystem values Y and d and description 11,
            // yields "1:2 Y:d-11". Both winding-system references must already be loaded.
            return string.Format(CultureInfo.InvariantCulture, "{0}:{1} {2}:{3}-{4}", ws_from, ws_to, wss_from, wss_to, clock_from);

        }

        /// <summary>
        /// Creates a WSelection Dictionary for Profile Setup selection
        /// </summary>
        /// <returns>Dictionary to be assigned to ItemsSource source property</returns>
        public static IDictionary<WindingSystem, string> WindingSystemSelectionSource(int profileId)
        {
            using (var context = new Peldetix.Toolbox.Database.ToolboxDatabaseEntities())
            {
                // VectorGroups is eagerly included and the query is enumerated inside the using
                // block, so the returned entities still carry their vector groups after the
                // context is disposed.
                var vm = from ws in context.WindingSystems.Include(x => x.VectorGroups)
                         where ws.ProfileId == profileId
                         select ws;
                Dictionary<WindingSystem, string> wsDic = new Dictionary<WindingSystem, string>();
                // A blank WindingSystem mapped to "OFF" is always the first entry, giving the
                // selection a choice for no winding system.
                wsDic.Add(new WindingSystem(), "OFF");
                foreach (var item in vm)
                {                    
                    wsDic.Add(item, string.Format(CultureInfo.InvariantCulture, "{0} {1}", item.WS, item.WSystem));
                }
                return wsDic;
            }
        }

        public static IDictionary<int, string> WsSelectionCollection(Peldetix.Toolbox.Database.ToolboxDatabaseEntities context, Profile profile)
        {
            Dictionary<int, string> vm = new Dictionary<int, string>();
            foreach (var item in profile.VectorGroups)
            {
                // Both references are loaded explicitly through the given context before
                // GetWsExpressionString dereferences them. Entries are keyed by vector group Id.
                context.Entry(item).Reference(vg => vg.WindingSystem).Load();
                context.Entry(item).Reference(vg => vg.WindingSystem_1).Load();
                string vmItem = GetWsExpressionString(item);
                vm.Add(item.Id, vmItem);
            }
            return vm;
        }
    }
}
