/*
 * Exercises the relations and keys of the merged typed DataSet through a Transformer built on a
 * temporary folder. The facts cover cascading deletes from the profile, refused deletes and orphan
 * rows, the turn-ratio pass rule, per-tap deletion of CT results, and saving after a saved check
 * was deleted. Every fact builds its own transformer with NewDyn5 in a fresh TempFolder, so no
 * rows carry over between facts.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Peldetix.DataAdapter;
using Xunit;
using DA = Peldetix.DataAdapter.DataAdapter;

namespace DataAdapter.Tests
{
    /// <summary>Regeln der zusammengefügten TrafoProfilStructure (Beziehungen und Schlüssel aus InitClass).</summary>
    public class DataSetRuleTests
    {
        /// <summary>
        /// Builds a D-yn5 transformer with one check and hands that check back through tc. Both
        /// winding systems are added before AddVectorGroup links them. The facts then read
        /// SetupTaps[0] and [1], which exist after these calls.
        /// </summary>
        private static Transformer NewDyn5(string folder, out TrafoProfilStructure.TrafoCheckRow tc)
        {
            var adapter = new TestAdapter(folder);
            Transformer t = adapter.AddTransformer("T", DA.Standards.IEC);
            var prim = t.AddWindingSystem("D", DA.WS.Primary, 0, 0);
            var sec = t.AddWindingSystem("yn", DA.WS.Secondary, 0, 0);
            t.AddVectorGroup(prim, sec, ProfilTypes.VectorGroups.V5, "10V");
            tc = t.AddTrafoCheck("A", "B");
            return t;
        }

        [Fact]
        public void DeletingTheProfileRemovesWindingsTapsChecksAndResults()
        {
            using (var tmp = new TempFolder())
            {
                TrafoProfilStructure.TrafoCheckRow tc;
                var t = NewDyn5(tmp.Path, out tc);
                var wr = t.AddMeasurementWR(tc, "1", "WR50");
                t.AddResultWR(wr, DateTime.Now, t.SetupTaps[0], "0", "U-V", 20, 20, 20, 20, 1, 1f, null, 1f, 1f, 1f, "A");

                // Deleting the profile row cascades through the relations, so every dependent
                // table below must end up empty.
                t.Profil.Delete();

                var s = t._structure;
                Assert.Equal(0, s.WindingSystem.Select().Length);
                Assert.Equal(0, s.SetupTaps.Select().Length);
                Assert.Equal(0, s.TrafoCheck.Select().Length);
                Assert.Equal(0, s.WRHeader.Select().Length);
                Assert.Equal(0, s.WRResults.Select().Length);
            }
        }

        [Fact]
        public void RowsThatWouldLoseTheirParentAreRefused()
        {
            using (var tmp = new TempFolder())
            {
                TrafoProfilStructure.TrafoCheckRow tc;
                var t = NewDyn5(tmp.Path, out tc);
                t.AddMeasurementTR(tc, "1", "TR", "10V", "");
                // Schaltgruppe mit Übersetzungsergebnissen: kein Löschen (DeleteRule None)
                Assert.Throws<InvalidConstraintException>(() => t.VectorGroups[0].Delete());
                // Ergebnis zu einem unbekannten Messkopf
                var orphan = t._structure.WRResults.NewWRResultsRow();
                // This HeaderId matches no WRHeader row, so adding the row breaks the foreign key
                // and throws instead of storing an orphan.
                orphan.HeaderId = new DateTime(2001, 1, 1);
                Assert.Throws<InvalidConstraintException>(() => t._structure.WRResults.AddWRResultsRow(orphan));
            }
        }

        [Fact]
        public void TurnRatioResultPassesWithinTheProfileLimitAndThePlaceholderFails()
        {
            using (var tmp = new TempFolder())
            {
                TrafoProfilStructure.TrafoCheckRow tc;
                var t = NewDyn5(tmp.Path, out tc);
                t.Profil.MaxRatioDev = 0.5f;
                // The nominal voltages 10000 and 400 give a ratio of 25, from which the expected
                // per-phase ratio of 43.30 is derived.
                t.SetupTaps[0].Unom = 10000f;
                t.SetupTaps[1].Unom = 400f;
                var header = t.AddMeasurementTR(tc, "1", "TR", "10V", "");
                var results = t.GetResultsTR(header);
                Assert.Equal(3, results.Length);                 // ein Ergebnis je Schenkel
                Assert.Equal("ABC", new string(results.Select(r => r.Phase).ToArray()));

                float ratio = 0, dev = 0; bool passed = true;
                // The call fills ratio, dev and passed; passed starts true, so the False below
                // shows that the call set it.
                t.GetResultCalcTR(results[0], ref ratio, ref dev, ref passed);
                Assert.False(passed);                              // noch nicht gemessen
                Assert.Equal(43.30f, ratio, 2);                    // 25 / (1/√3)

                // 43.4 lies 0.1 above the expected 43.30 and passes, while 44 lies 0.7 above and
                // fails, both judged against MaxRatioDev 0.5.
                t.UpdateResultTurnRatio(results[0], 150f, 0.01f, 43.4f);
                t.GetResultCalcTR(results[0], ref ratio, ref dev, ref passed);
                Assert.True(passed);
                t.UpdateResultTurnRatio(results[0], 150f, 0.01f, 44f);
                t.GetResultCalcTR(results[0], ref ratio, ref dev, ref passed);
                Assert.False(passed);
            }
        }

        [Fact]
        public void CtResultsOfThisSessionAreDeletedPerTap()
        {
            using (var tmp = new TempFolder())
            {
                TrafoProfilStructure.TrafoCheckRow tc;
                var t = NewDyn5(tmp.Path, out tc);
                var ct = t.AddCTHeader(tc, "1", "CT1", "Exci", "10", "1", false);
                var tap = t.SetupTaps[0];
                // Exci is added twice, so deleting by type must remove both rows.
                foreach (var type in new[] { "Exci", "TR", "Imp", "Exci" })
                    t._structure.CTResults.AddCTResultsRow(ct, tap, type, 1, "V", 2, "A", 0, "", 0, "");

                // wie die CT1-Nachmessung: nur die Ergebnisse der neuen Messart weg
                t.DeleteCTResults(tap, new[] { "Exci" });
                Assert.Equal(new[] { "TR", "Imp" }, t.GetCTResults(ct).Select(r => r.ResultType).ToArray());
                // DeleteCTResultsExcept keeps only the listed types; DeleteCTResults without a
                // type list then clears the tap.
                t.DeleteCTResultsExcept(tap, new[] { "Imp" });
                Assert.Equal("Imp", t.GetCTResults(ct).Single().ResultType);
                t.DeleteCTResults(tap);
                Assert.Empty(t.GetCTResults(ct));
            }
        }

        [Fact]
        public void SavingAfterDeletingASavedCheckWritesTheRest()
        {
            using (var tmp = new TempFolder())
            {
                TrafoProfilStructure.TrafoCheckRow tc;
                var t = NewDyn5(tmp.Path, out tc);
                var ct = t.AddCTHeader(tc, "1", "CT1", "Exci", "10", "1", false);
                t._structure.CTResults.AddCTResultsRow(ct, t.SetupTaps[0], "Exci", 1, "V", 2, "A", 0, "", 0, "");
                var tc2 = t.AddTrafoCheck("C", "D");
                // Moves the second check's DateTime Id one minute past the first so that the two
                // Ids differ.
                tc2.TrafoCheckId = tc2.Date = tc.TrafoCheckId.AddMinutes(1);
                // This first save writes both checks, so the deletions below remove a check that
                // already has a file.
                t.SaveAll();
                t.CheckInMeasurements();

                t.DeleteMeasurement(ct);
                Assert.Empty(t.GetMeasurements(tc));
                // With its only measurement gone, the check itself is deleted, and the next
                // SaveAll must still write tc2's file.
                t.DeleteTrafoCheck(tc);
                t.SaveAll();
                Assert.True(File.Exists(t.GetTrafoCheckFileSRC(tc2)));
            }
        }
    }
}
