/*
 * Writes TrafoProfilStructure rows with XMLParser.WriteXML for the tables in Tables, then loads
 * them with LoadXML into a new structure and checks values, relations and escaping. A second test
 * checks that a row of a table without a primary key makes WriteXML throw.
 */
using System;
using System.IO;
using Peldetix.DataAdapter;
using Xunit;

namespace DataAdapter.Tests
{
    public class XmlParserTests
    {
        /// <summary>
        /// The same table list is passed to both writing and loading.
        /// </summary>
        private static readonly string[] Tables = { "Profiles", "WindingSystem", "SetupTaps", "VectorGroups", "VGRelaisConfs" };

        [Fact]
        public void ProfileStructureWrittenAndLoadedBackGivesTheSameRows()
        {
            using (var tmp = new TempFolder())
            {
                var ds = new TrafoProfilStructure();
                var p = ds.Profiles.NewProfilesRow();
                // The characters <, > and & check that the name is escaped when written and
                // restored when loaded.
                p.Name = "T <1> & Co";
                p.Guid = 4711;
                p.MaxRatioDev = 0.5f;
                ds.Profiles.AddProfilesRow(p);
                var w1 = ds.WindingSystem.AddWindingSystemRow(p, "D", 1, 234.5f, "", 25f, "", "");
                var w2 = ds.WindingSystem.AddWindingSystemRow(p, "yn", 2, 234.5f, "", 25f, "", "");
                // An Inom of NaN checks that a not-a-number float survives the round trip.
                ds.SetupTaps.AddSetupTapsRow(w1, "-1", 110f, float.NaN, 0f);
                ds.SetupTaps.AddSetupTapsRow(w2, "0", 10f, 1f, 0f);
                var vg = ds.VectorGroups.AddVectorGroupsRow(w1, w2, "5", 1, "10V", 0.57735f, p, "Dyn5, IEC");
                ds.VGRelaisConfs.AddVGRelaisConfsRow(vg, 'A', "1U-1V:2N-2U");
                string file = Path.Combine(tmp.Path, "Profil.xml");

                // Only the profile row p is passed, yet the windings, taps, groups and relay
                // settings come back as well.
                XMLParser.WriteXML(file, Tables, p);
                var back = new TrafoProfilStructure();
                XMLParser.LoadXML(file, Tables, back);

                Assert.Equal("T <1> & Co", back.Profiles[0].Name);
                Assert.Equal(4711, back.Profiles[0].Guid);
                Assert.Equal(0.5f, back.Profiles[0].MaxRatioDev);
                Assert.Equal(new[] { "D", "yn" }, new[] { back.WindingSystem[0].Schaltgruppe, back.WindingSystem[1].Schaltgruppe });
                Assert.Equal(2, back.WindingSystem[0].GetSetupTapsRows().Length + back.WindingSystem[1].GetSetupTapsRows().Length);
                Assert.True(float.IsNaN(back.SetupTaps[0].Inom));
                var vgBack = back.VectorGroups[0];
                Assert.Equal("yn", vgBack.WSSecondary.Schaltgruppe);
                // Same instance: loading links the vector group to the loaded profile row, not to
                // a copy.
                Assert.Same(back.Profiles[0], vgBack.ProfilesRow);
                // Komma im Wert wird beim Schreiben zum Semikolon (Zeilentrenner)
                Assert.Equal("Dyn5; IEC", vgBack.Caption);
                Assert.Equal('A', vgBack.GetVGRelaisConfsRows()[0].Phase);
                Assert.Equal("1U-1V:2N-2U", vgBack.GetVGRelaisConfsRows()[0].RelaisConfig);
            }
        }

        [Fact]
        public void WritingARowOfATableWithoutPrimaryKeyReportsTheFailure()
        {
            using (var tmp = new TempFolder())
            {
                var table = new System.Data.DataTable("Notiz");
                table.Columns.Add("Text", typeof(string));
                var row = table.Rows.Add("a");
                // die Datei bliebe unvollständig; der Aufrufer muss das erfahren
                Assert.Throws<IndexOutOfRangeException>(() => XMLParser.WriteXML(Path.Combine(tmp.Path, "Notiz.xml"), new[] { "Notiz" }, row));
            }
        }
    }
}
