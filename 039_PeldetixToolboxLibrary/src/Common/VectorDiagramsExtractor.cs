/*
 * Builds VectorDiagrams objects for a transformer profile from its vector groups and winding
 * systems. GetParameter takes those collections from the passed profile when they are filled and
 * otherwise reloads the profile through GetLoadedProfileEntity. It then sorts the vector groups
 * and wraps each one in a VectorParameterContainer. GetVectorDiagrams chooses one of three cases:
 * a fallback for a single winding, a combined diagram for ws 0, or a diagram for one winding. It
 * then replaces the label texts with the winding's terminal names. GetIndividualDiagramObjects
 * calls it once per winding system, and the Async overloads run the same work on the thread pool.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Peldetix.DataAdapter;
using Peldetix.DataAdapter.Diagramm;
using Peldetix.Toolbox.Database;
using Peldetix.Toolbox.Database.Entities;

namespace Peldetix.Toolbox.Library.Common
{
    public static class VectorDiagramsExtractor
    {
        /// <summary>
        /// Holds one vector group's description text (Vg), the WSystem texts of its two winding
        /// systems, the WS number of the second winding system, and the profile it came from.
        /// GetVectorDiagrams reaches the winding systems through Source.
        /// </summary>
        private class VectorParameterContainer
        {
            public VectorParameterContainer(string vg, string ws1, string ws2, short ws, Profile source)
            {
                Vg = vg;
                this.Ws1 = ws1;
                this.Ws2 = ws2;
                WS = ws;
                this.Source = source;
            }

            public string Vg { get; }
            public string Ws1 { get; }
            public string Ws2 { get; }
            public short WS { get; }

            public Profile Source { get; }
        }

    

        /// <summary>
        /// Passing ws 0 selects the combined diagram branch of the main overload.
        /// </summary>
        public static Task<VectorDiagrams> GetVectorDiagrams(Profile profile)
        {
            return GetVectorDiagrams(profile, 0);
        }

        /// <summary>
        /// When the profile has more than one winding system, this builds one diagram per winding
        /// system whose WS is not 0, in loaded order. Otherwise it returns the combined diagram,
        /// added only when it is not null.
        /// </summary>
        public static async Task<IEnumerable<VectorDiagrams>> GetIndividualDiagramObjects(Profile profile)
        {
            var resultCollection = new List<VectorDiagrams>();
            // Reloads the profile from the database so that WindingSystems is filled whatever the
            // caller's entity had loaded.
            var loadedProfile = await GetLoadedProfileEntity(profile);

            if (loadedProfile.WindingSystems.Count > 1)
            {
                foreach (var winding in loadedProfile.WindingSystems.Where(w => w.WS != 0))
                {
                    var result = GetVectorDiagrams(loadedProfile, winding.WS).Result;
                    resultCollection.Add(result);
                }
            }
            else
            {
                var result = await GetVectorDiagrams(profile);
                if (result!=null)
                {
                    resultCollection.Add(result);
                }
            }
            return resultCollection;
        }


        public static async Task<VectorDiagrams> GetVectorDiagrams(Profile profile, int ws)
        {
            var parms = await GetParameter(profile);
             
            WindingSystem singleWindingSystem = null;
            VectorDiagrams instance = null;

            // Finds the winding system whose WS equals ws in the profile that supplied the
            // parameters. It is used only for the terminal names near the end.
            if (parms != null && parms.Count > 0)
            {
                singleWindingSystem = parms[0].Source.WindingSystems.SingleOrDefault(x => x.WS == ws);
            }
                

            // Converts Std to the DataAdapter Standards enum, which every VectorDiagrams
            // constructor below receives.
            var state = (Peldetix.DataAdapter.DataAdapter.Standards)profile.Std;

            // With no vector groups, this falls back to the profile's first winding system, or the
            // first one stored for this ProfileId. If none exists, it returns an empty
            // VectorDiagrams and skips the naming step.
            if (parms.Count < 1)
            {
                singleWindingSystem = GetSingleWindingSystem(profile);
                if (singleWindingSystem == null)
                {
                    return new VectorDiagrams();
                }

                instance = new VectorDiagrams(singleWindingSystem.WSystem, "", "", 0, 0, state);
            }
            else if (ws == 0)
            {
                // Parses the first vector group's description with invariant culture.
                // NumberStyles.Integer allows surrounding spaces and a sign, and any other text
                // gives 0.
                if ((!int.TryParse(parms[0].Vg, NumberStyles.Integer, CultureInfo.InvariantCulture,
                         out int vg)))
                {
                    vg = 0;
                }

                // The second vector group supplies the speed number and the third winding text.
                // With a single group these stay 0 and null.
                int speed = 0;
                if (parms.Count > 1)
                {
                    int.TryParse(parms[1].Vg, NumberStyles.Integer, CultureInfo.InvariantCulture, out speed);
                }

                instance = new VectorDiagrams(
                parms[0].Ws1,
                 parms[0].Ws2,
                parms.Count > 1 ? parms[1].Ws2 : null,
                 vg,
                 speed,
                state);
            }
            else
            {
                // Maps a winding to a vector group: ws 1 and 2 use parms[0], and ws 3 uses
                // parms[1]. For example, ws 3 gives index 3 - 2 = 1, which is the group whose
                // second winding ranks next in the sort order.
                int index = 0;
                if (ws > 2)
                {
                    index = ws - 2;
                }

                if ((!int.TryParse(parms[index].Vg, NumberStyles.Integer, CultureInfo.InvariantCulture,
                         out int vg1)))
                {
                    vg1 = 0;
                }

                instance = new VectorDiagrams(
                    parms[index].Ws1,
                     parms[index].Ws2,
                    null,
                    vg1,
                    0,
                    state);



                // For any winding other than 1, this rebuilds the slot 0 labels for the requested
                // winding's Ws2 and copies slot 1's lines and Y alignment into slot 0, so the
                // diagram's first slot shows that winding.
                if (ws != 1)
                {
                    instance.VDLabels[0] = instance.GetLabels(ProfilTypes.GetWinding(parms[index].Ws2), vg1, state, (DataAdapter.DataAdapter.WS)ws);
                    instance.VDLines[0] = instance.VDLines[1];
                    instance.AlignY()[0] = instance.AlignY()[1];
                }
                 

                // Clearing slots 1 and 2 leaves only slot 0 to draw.
                instance.VDLabels[1] = null;
                instance.VDLines[1] = null;

                instance.VDLabels[2] = null;
                instance.VDLines[2] = null;
                   
            }


            // TermNames is a semicolon-separated list rotated right by one. For example, "A;B;C"
            // becomes C, A, B. Only labels with non-empty text get a name. VDLabels[0] must have
            // at least as many entries as there are names.
            if (!string.IsNullOrEmpty(singleWindingSystem?.TermNames))
            {

                var bushingNameList = singleWindingSystem.TermNames.Split(';');

                if (bushingNameList?.Length > 0)
                {
                    string last = bushingNameList[bushingNameList.Length - 1];
                    var aligned = new string[bushingNameList.Length];
                    Array.Copy(bushingNameList, 0, aligned, 1, bushingNameList.Length - 1);
                    aligned[0] = last;

                    for (int i = 0; i < bushingNameList.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(instance.VDLabels[0][i].Text))
                        {
                            instance.VDLabels[0][i].Text = aligned[i];
                        }
                    }
                }
            }
            return instance;
        }

        /// <summary>
        /// Uses the passed profile only when both VectorGroups and WindingSystems are non-empty.
        /// The result is ordered by the first winding's WS and then by the second winding's WS, and
        /// GetVectorDiagrams relies on this order for its index mapping.
        /// </summary>
        private static async Task<IList<VectorParameterContainer>> GetParameter( Profile profile)
        {
            Profile parameterProfile = null;

            if (profile.VectorGroups != null && profile.VectorGroups.Count > 0 && profile.WindingSystems != null && profile.WindingSystems.Count >0)
            {
                parameterProfile = profile;
            }
            else
            {
                var loadedProfile = await GetLoadedProfileEntity(profile);
                parameterProfile = loadedProfile;
            }

            if (parameterProfile!=null)
            {
                return parameterProfile.VectorGroups.OrderBy(vg => vg.WindingSystem.WS)
                    .ThenBy(vg => vg.WindingSystem_1.WS).Select(vg => new VectorParameterContainer(vg.VectorGroupDescription,
                        vg.WindingSystem.WSystem, vg.WindingSystem_1.WSystem, vg.WindingSystem_1.WS, parameterProfile)).ToList();
            }
          
            return null;
        }
    

        /// <summary>
        /// Opens a new context for each call and eagerly loads the vector groups with both of their
        /// winding systems, plus the WindingSystems collection, so these navigations can be read
        /// after the context is disposed. SingleAsync throws when no row, or more than one row, has
        /// this Id.
        /// </summary>
        private static async Task<Profile> GetLoadedProfileEntity(Profile profile)
        {
            using (var context = new ToolboxDatabaseEntities())
            {
                var loadedProfile = await context.Profiles.Include(p => p.VectorGroups.Select(v => v.WindingSystem))
                    .Include(p => p.VectorGroups.Select(v => v.WindingSystem_1))
                    .Include(p => p.WindingSystems)
                    .SingleAsync(p => p.Id == profile.Id);

                return loadedProfile;
            }
        }


        /// <summary>
        /// Task.Run unwraps the inner Task, so the returned task finishes only when the diagram is
        /// built.
        /// </summary>
        public static Task<VectorDiagrams> GetVectorDiagramsAsync(Profile profile)
        {
            return Task.Run(() =>
            {
                return GetVectorDiagrams(profile);
            });
        }

        public static Task<VectorDiagrams> GetVectorDiagramsAsync(Profile profile, int windingSystem)
        {
            return Task.Run(() =>
            {
                return GetVectorDiagrams(profile, windingSystem);
            });
        }

        /// <summary>
        /// Prefers the loaded collection. Otherwise it runs a synchronous query that returns null
        /// when the profile has no winding systems.
        /// </summary>
        private static WindingSystem GetSingleWindingSystem(Profile profile)
        {
            if (profile.WindingSystems != null && profile.WindingSystems.Count  >0)
            {
                return profile.WindingSystems.First();
            }

            using (var context = new ToolboxDatabaseEntities())
            {
                return context.WindingSystems.FirstOrDefault(w => w.ProfileId == profile.Id);
            }
        }
    }
}
