using System.Windows.Forms;
using Peldetix.Library.CE.LicenseManager;
using Xunit;

namespace LibraryCE.Tests
{
    /// <summary>
    /// Mietzeit einer Firmware: zwei Optionen, Daten im Speicher statt in der Registry des Geräts.
    /// </summary>
    internal sealed class TestRentTime : RentTimeBase
    {
        public int Saves;
        public string Stored;

        protected override string SerialNumber { get { return "12345"; } }
        public override string GetOptionString(int nOption) { return nOption == 0 ? "Firmware" : "Heat_Run_Test"; }
        public override bool IsOptionAvailable(int nOption) { return nOption <= 1; }
        protected override void Save() { Saves++; Stored = _RentTimeData.ActRentDay + "/" + _RentTimeData.LastRentDays[0]; }
        protected override void Load() { }

        public void Extend(ushort opt, short days) { ExtendRenttime(opt, days); }
        /// <summary>Das Gerät war zuletzt vor days Tagen eingeschaltet.</summary>
        public void SwitchedOnDaysAgo(int days) { _RentTimeData.LastSwitchOn = (ushort)(ToDay - days); }
    }

    public class LicenseTests
    {
        /// <summary>
        /// Die Mietzeit bleibt in Kraft: eine neue Mietzeit hat keine gültige Option, beliebige
        /// Schlüssel werden abgewiesen (es wird kein Schlüssel erzeugt), eine verlängerte Option
        /// läuft mit den Einschalttagen ab. Der LicenseManager zeigt den Stand.
        /// </summary>
        [Fact]
        public void RentTime_RefusesKeys_AndExpires()
        {
            var rt = new TestRentTime();
            Assert.True(rt.Saves > 0);
            Assert.False(rt.IsValidLicense(0));
            Assert.Equal(0, rt.GetRemainingRentTime(0));

            short code, days; ushort opt; long kver;
            foreach (string key in new[] { "1234567890", "0000000000", "9999999999", "4711" })
            {
                CheckLicenseResult r = rt.CheckLicense(key, out code, out days, out opt, out kver);
                Assert.NotEqual(CheckLicenseResult.Ok, r);
                Assert.NotEqual(CheckLicenseResult.FullLicense, r);
                Assert.NotEqual(CheckLicenseResult.LicenseExtended, r);
            }
            Assert.False(rt.IsValidLicense(0));

            // Wie nach einem gültigen Monatsschlüssel: 31 Tage.
            rt.Extend(0, 31);
            Assert.True(rt.IsValidLicense(0));
            Assert.Equal(31, rt.GetRemainingRentTime(0));

            rt.SwitchedOnDaysAgo(10);
            rt.UpdateRentTime();
            Assert.Equal(21, rt.GetRemainingRentTime(0));

            rt.SwitchedOnDaysAgo(25);
            rt.UpdateRentTime();
            Assert.False(rt.IsValidLicense(0));
            Assert.Equal(0, rt.GetRemainingRentTime(0));

            using (var lm = new LicenseManager(null, rt, new AddLicense()))
            {
                lm.RefreshList();
                Assert.Equal(2, lm.Items.Count);
                Assert.Equal("Firmware", lm.Items[0].Text);
                Assert.Equal("Expired", lm.Items[0].SubItems[1].Text);
                Assert.Equal("Heat Run Test", lm.Items[1].Text);
            }
        }
    }
}
