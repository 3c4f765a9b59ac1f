/*
 * Saves transformer profiles into a temporary folder and reads them back through fresh adapters,
 * using both the full DataAdapter and the DataAdapterFast subclasses. Each test works in its own
 * TempFolder. The adapter that wrote the data is never reused for reading, so the checks see only
 * what came from the files. The last test checks template detection through the TransformerBase
 * type.
 */
using System;
using System.IO;
using System.Linq;
using Peldetix.DataAdapter;
using Xunit;

namespace DataAdapter.Tests
{
    /// <summary>Die Firmware leitet ihren Datenadapter von DataAdapter ab; der Test tut dasselbe.</summary>
    internal class TestAdapter : Peldetix.DataAdapter.DataAdapter
    {
        /// <summary>
        /// The same folder is passed for both folder arguments. Master and GetProcessorId get fixed
        /// answers.
        /// </summary>
        public TestAdapter(string folder) : base(folder, folder, true, true, true) { }
        public override bool Master { get { return true; } }
        public override string GetProcessorId() { return "Tester"; }
    }

    internal class TestAdapterFast : DataAdapterFast
    {
        public TestAdapterFast(string folder) : base(folder, folder) { }
        public override string GetProcessorId() { return "Tester"; }
        public override bool Master { get { return true; } }
    }

    public sealed class TempFolder : IDisposable
    {
        /// <summary>
        /// Unique per instance. The folder is created in the constructor and deleted with all its
        /// contents in Dispose, where errors are swallowed so cleanup never fails a test.
        /// </summary>
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "da_" + Guid.NewGuid().ToString("N"));
        public TempFolder() { Directory.CreateDirectory(Path); }
        public void Dispose() { try { Directory.Delete(Path, true); } catch { } }
    }

    public class ProfileFolderTests
    {
        [Fact]
        public void NewTransformerWithWindingsTapsAndResultIsSavedAndReadBack()
        {
            using (var tmp = new TempFolder())
            {
                var adapter = new TestAdapter(tmp.Path);
                // wie der Profil-Assistent: Trafo anlegen, Wicklungen mit Stufen, Schaltgruppe
                Transformer t = adapter.AddTransformer("T1", Peldetix.DataAdapter.DataAdapter.Standards.IEC);
                // The primary winding's taps run from -1 to 1 and the secondary's from 0 to 0.
                var prim = t.AddWindingSystem("D", Peldetix.DataAdapter.DataAdapter.WS.Primary, -1, 1);
                var sec = t.AddWindingSystem("yn", Peldetix.DataAdapter.DataAdapter.WS.Secondary, 0, 0);
                t.AddVectorGroup(prim, sec, ProfilTypes.VectorGroups.V5, "10V");
                var tc = t.AddTrafoCheck("Max", "Muster");
                var wr = t.AddMeasurementWR(tc, "123", "WR50");
                // Index 0 of the primary taps is the tap that the reread result reports with
                // designation "-1" further down.
                var tap = t.GetTaps(t.GetWindingSystem(Peldetix.DataAdapter.DataAdapter.WS.Primary))[0];
                t.AddResultWR(wr, DateTime.Now, tap, "0", "U-V", 20f, 21f, 22f, 23f, 1, 0.5f, null, 0.5f, 10f, 10f, "A");
                adapter.Save();

                // A new adapter over the same folder, so everything checked below comes from the
                // saved files.
                var reread = new TestAdapter(tmp.Path);
                var profile = reread.GetProfiles().Single();
                Assert.Equal("T1", profile.Name);
                Transformer t2 = reread.GetTransformer(profile.Guid);
                Assert.Equal(2, t2.WindingSystems.Length);
                // Three primary taps (-1, 0, 1) plus one secondary tap (0) give four.
                Assert.Equal(4, t2.SetupTaps.Length);
                // Colons and hyphens are removed, so the caption compares as "Dyn5" whatever
                // separators it carries.
                Assert.Equal("Dyn5", t2.VectorGroups.Single().CaptionShortAlone.Replace(":", "").Replace("-", ""));
                var meas = t2.GetMeasurementsWR().Single();
                Assert.Equal("WR50", meas.DeviceName);
                var res = t2.GetResultsWR(meas).Single();
                Assert.Equal(0.5f, res.RValue);
                Assert.Equal("-1", res.SetupTapsRow.Bezeichnung);

                // The fast adapter lists the same saved profile by name.
                var fast = new TestAdapterFast(tmp.Path);
                Assert.Equal("T1", fast.GetProfiles().Single().Name);
            }
        }

        [Fact]
        public void TransformerCreatedWithItsVectorGroupIsSavedUnderItsNameAndListedFromACompactFile()
        {
            using (var tmp = new TempFolder())
            {
                var adapter = new TestAdapter(tmp.Path);
                // This overload takes the winding groups, vector group and tap range, and creates
                // the whole transformer in one call.
                Transformer t = adapter.AddTransformer("T2", Peldetix.DataAdapter.DataAdapter.Standards.ANSI, "SN", "Ort",
                    "D", "yn", ProfilTypes.VectorGroups.V5, -1, 1);
                Assert.Equal(1, t._structure.Profiles.Count);
                adapter.Save();

                var profile = new TestAdapter(tmp.Path).GetProfiles().Single();
                Assert.Equal("T2", profile.Name);
                Assert.Equal(Peldetix.DataAdapter.DataAdapter.Standards.ANSI, profile.Standard);
                // The Guid and the standard must survive the save.
                Assert.Equal(t.Profil.Guid, profile.Guid);

                // Profildatei ohne Leerraum zwischen den Elementen (z. B. von anderen Werkzeugen geschrieben)
                string file = t.ProfileFilePath;
                // The regex removes whitespace between a closing and the next opening bracket,
                // turning "<a>\n  <b>" into "<a><b>", so the fast reader has to parse a compact
                // file.
                File.WriteAllText(file, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(file), @">\s+<", "><"));
                var fast = new TestAdapterFast(tmp.Path).GetProfiles().Single();
                Assert.Equal("T2", fast.Name);
                Assert.Equal(t.Profil.Guid, fast.Guid);
                // Creator is checked as well, besides the fields the full adapter compared.
                Assert.Equal(t.Profil.Creator, fast.Creator);
                Assert.Equal(Peldetix.DataAdapter.DataAdapter.Standards.ANSI, fast.Standard);
            }
        }

        [Fact]
        public void TemplateIsRecognisedAlsoThroughTheBaseType()
        {
            using (var tmp = new TempFolder())
            {
                // A TransformerFast over the profile table of a new, empty structure, where only
                // its profile row's AddInfoTrafoSN is set.
                var fast = new TransformerFast(new TrafoProfilStructure().Profiles);
                fast.ProfilRow.AddInfoTrafoSN = TransformerBase.STR_TEMPLATE + "1";
                Transformer t = new TestAdapter(tmp.Path).AddTransformer("T3", Peldetix.DataAdapter.DataAdapter.Standards.IEC);
                // Both values are STR_TEMPLATE followed by different suffixes, so detection is
                // shown to accept the prefix with anything after it.
                t.Profil.AddInfoTrafoSN = TransformerBase.STR_TEMPLATE + "2";
                // als Basistyp gehalten, wie ihn die Vorlagenprüfung sehen kann
                Assert.True(((TransformerBase)fast).isTemplate());
                Assert.True(((TransformerBase)t).isTemplate());
            }
        }
    }
}
