/*
 * Checks the rental licence against an invalid code. The code digits are still parsed with the
 * hyphens dropped (1111-2222-3333 gives 111122223333), but no command or day count comes back.
 * After the clock and rent time are updated, each listed option reports zero remaining time and no
 * valid or full licence.
 */
using Peldetix.DataAdapter.License;
using Xunit;

namespace DataAdapter.Tests
{
    public class LicenseTests
    {
        [Fact]
        public void RentalLicenceRefusesAnUnknownCodeAndStaysExpired()
        {
            var rt = RentTime.GetInstance();
            RentTimeCommand cmd; short days; RentTimeOption opt; long code;

            var res = rt.CheckLicense("12345", "1111-2222-3333", out cmd, out days, out opt, out code);

            Assert.Equal(CheckLicenseResult.InvalidSignature, res);
            Assert.Equal(111122223333L, code);
            Assert.Equal(RentTimeCommand.None, cmd);
            Assert.Equal(-1, days);
            rt.UpdateRealTimeClock();
            rt.UpdateRentTime();
            foreach (RentTimeOption o in new[] { RentTimeOption.Firmware, RentTimeOption.Heat_Run_Test, RentTimeOption.Remote })
            {
                Assert.Equal(0, rt.GetRemainingRentTime(o));
                Assert.False(rt.IsValidLicense(o));
                Assert.False(rt.IsFullLicense(o));
            }
        }
    }
}
