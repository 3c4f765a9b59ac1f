using System.Drawing;
using System.IO;
using Peldetix.Library.CE.Settings;
using Xunit;

namespace LibraryCE.Tests
{
    public class ConfigTests
    {
        /// <summary>
        /// Die Cfg*-Einträge einer Firmware werden gespeichert und wieder geladen; fehlende
        /// Einträge bekommen ihren Standardwert, andere Abschnitte der Datei bleiben erhalten.
        /// </summary>
        [Fact]
        public void CfgEntries_SaveAndLoad()
        {
            using (var dir = new TempDir())
            {
                string file = dir["Config.ini"];
                File.WriteAllLines(file, new[] { "[OTHER]", "Keep=1" });

                var cfg = new TestConfig(file);
                cfg.Load();
                Assert.Equal(3, cfg.Count.Value);
                Assert.Equal("WR50", cfg.Name.Value);
                Assert.Equal(1, cfg.Loaded);

                cfg.Count.Value = 7;
                cfg.Name.Value = "WR60";
                cfg.Factor.Value = 2.25f;
                cfg.Simulation.Value = true;
                cfg.ColorHeader.Value = Color.FromArgb(1, 2, 3);
                int saved = cfg.Saved;
                cfg.Save();
                Assert.Equal(saved + 1, cfg.Saved);

                string text = File.ReadAllText(file);
                Assert.Contains("[OTHER]", text);
                Assert.Contains("Keep=1", text);
                Assert.Contains("[TEST]", text);
                Assert.Contains("Count=7", text);

                var again = new TestConfig(file);
                again.Load();
                Assert.Equal(7, again.Count.Value);
                Assert.Equal("WR60", again.Name.Value);
                Assert.Equal(2.25f, again.Factor.Value);
                Assert.True(again.Simulation.Value);
                Assert.Equal(Color.FromArgb(1, 2, 3).ToArgb(), again.ColorHeader.Value.ToArgb());

                // Lesen über die impliziten Umwandlungen, wie die WR50-Firmware es tut.
                int count = again.Count;
                bool sim = again.Simulation;
                Assert.Equal(7, count);
                Assert.True(sim && true);
                Assert.True(again.Name == "WR60");

                // Grenzen: CheckLimitDefault setzt einen Wert ausserhalb auf den Standard zurück.
                again.Count.Value = 99;
                again.Count.CheckLimitDefault();
                Assert.Equal(3, again.Count.Value);
            }
        }

        /// <summary>
        /// Listen mit einem unlesbaren Feld: die Stelle bekommt ihren Standardwert, der Standard
        /// selbst bleibt; Felder über die Standardlänge hinaus werden 0.
        /// </summary>
        [Fact]
        public void CfgArrays_BadFieldsTakeTheDefault()
        {
            var ints = new CfgInt32Arr("I", new[] { 1, 2, 3 });
            ints.Parse("4;x;6");
            Assert.Equal(new[] { 4, 2, 6 }, ints.Value);
            Assert.Equal(new[] { 1, 2, 3 }, ints._Default);

            var floats = new CfgFloatDynArr("F", new[] { 1f, 2f });
            floats.Parse("5;6;x");
            Assert.Equal(new[] { 5f, 6f, 0f }, floats.Value);
            floats.Value = new[] { 7f, float.NaN, float.NaN };
            Assert.Equal(new[] { 7f, 2f, 0f }, floats.Value);
        }
    }
}
