/*
 * Covers how result XML files and the profile folder are read back. LoadXML skips a missing file,
 * maps each DATAROWHEADER column list onto table columns, accepts en-US dates and fills empty
 * cells with defaults. Reloading a saved folder dates the profile by its newest result and removes
 * empty subfolders. Each fact works in its own TempFolder.
 */
using System;
using System.IO;
using System.Linq;
using Peldetix.DataAdapter;
using Xunit;
using DA = Peldetix.DataAdapter.DataAdapter;

namespace DataAdapter.Tests
{
    public class LoadRuleTests
    {
        [Fact]
        public void LoadXmlReadsEmptyAndForeignFormattedValuesAndIgnoresAMissingFile()
        {
            using (var tmp = new TempFolder())
            {
                var ds = new TrafoProfilStructure();
                // A missing path loads nothing and throws nothing, leaving WRHeader empty.
                XMLParser.LoadXML(Path.Combine(tmp.Path, "fehlt.xml"), Transformer.ResultTables, ds);
                Assert.Equal(0, ds.WRHeader.Count);

                // The check's Id is the same instant as the HeaderId in the file, and the header's
                // empty TrafoCheckId resolves to it below.
                ds.TrafoCheck.AddTrafoCheckRow(new DateTime(2024, 3, 15, 10, 0, 0), null, new DateTime(2024, 3, 15), "", "", "", "", "");
                string file = Path.Combine(tmp.Path, "TC_240315-1000_240315-100000M.xml");
                // The file mixes formats: the header row uses 12-hour en-US time, the result row a
                // zero-padded 24-hour form, and several cells are empty.
                File.WriteAllText(file,
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<TrafoProfilStructure xmlns=\"http://tempuri.org/TrafoProfilStructure.xsd\">\n" +
                        "\t<WRHeader>\n\t\t<DATAROWHEADER>HeaderId,TrafoCheckId,Date,TCT1Enable</DATAROWHEADER>\n" +
                    "\t\t<DATARROW>3/15/2024 10:00:00 AM,,3/15/2024 10:00:00 AM,True</DATARROW>\n\t</WRHeader>\n" +
                    "\t<WRResults>\n\t\t<DATAROWHEADER>HeaderId,Date,SetupTapId,TimeRel,Connect,Temp1</DATAROWHEADER>\n" +
                    "\t\t<DATARROW>03/15/2024 10:00:00,,,1,U-V,</DATARROW>\n\t</WRResults>\n</TrafoProfilStructure>\n");
                XMLParser.LoadXML(file, Transformer.ResultTables, ds);

                var h = ds.WRHeader[0];
                Assert.Equal(new DateTime(2024, 3, 15, 10, 0, 0), h.HeaderId);  // AM/PM nach en-US
                Assert.True(h.TCT1Enable);
                Assert.Equal(h.HeaderId, h.TrafoCheckId);                         // leeres Datum: zuletzt gelesene Kopf-Id
                var r = ds.WRResults[0];
                // The result's HeaderId resolves to the header just read, so the relation links
                // the two rows.
                Assert.Same(h, r.WRHeaderRow);
                Assert.Equal(0, r.SetupTapId);                                    // leere Zahl wird 0
                Assert.True(float.IsNaN(r.Temp1));                                // leerer Wert wird NaN
            }
        }

        [Fact]
        public void LoadingTheFolderDatesTheNewestResultAndDropsEmptyFolders()
        {
            using (var tmp = new TempFolder())
            {
                var adapter = new TestAdapter(tmp.Path);
                var t = adapter.AddTransformer("T_1", DA.Standards.IEC);
                var ws = t.AddWindingSystem("D", DA.WS.Primary, 0, 0);
                var tc = t.AddTrafoCheck("A", "B");
                tc.TrafoCheckId = tc.Date = new DateTime(2024, 1, 1, 9, 0, 0);
                // The two results fall on different days, and the newer one is added first, so
                // insertion order cannot decide the last-result date.
                foreach (var when in new[] { new DateTime(2024, 3, 15, 9, 0, 0), new DateTime(2024, 1, 1, 9, 30, 0) })
                {
                    var wr = t.AddMeasurementWR(tc, "1", "WR50");
                    wr.HeaderId = when;
                    t.AddResultWR(wr, when, t.SetupTaps[0], "0", "U-V", 20, 20, 20, 20, 1, 1f, null, 1f, 1f, 1f, "A");
                }
                adapter.Save();
                // An empty folder and a folder holding a file are placed beside the profile before
                // it is reread.
                Directory.CreateDirectory(Path.Combine(tmp.Path, "leer"));
                Directory.CreateDirectory(Path.Combine(tmp.Path, "fremd"));
                File.WriteAllText(Path.Combine(tmp.Path, "fremd", "x.txt"), "x");

                var reread = new TestAdapter(tmp.Path);

                var profile = reread.GetProfiles().Single();
                // DateLastResult keeps only the date part of the newest result, so its 9:00 time
                // drops out.
                Assert.Equal(new DateTime(2024, 3, 15), profile.DateLastResult);
                Assert.False(Directory.Exists(Path.Combine(tmp.Path, "leer")));
                // The folder holding a file survives; only the empty one is removed.
                Assert.True(Directory.Exists(Path.Combine(tmp.Path, "fremd")));
            }
        }
    }
}
