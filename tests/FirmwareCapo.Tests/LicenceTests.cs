/*
 * Checks that the licence gate refuses. An invented code passed to RentTime.CheckLicense must not
 * be accepted and must leave the host licence info unchanged. With Main's Licensed set to false,
 * Start must show the no-licence message, relabel its button and not begin measuring.
 * RefreshSettings then restores the real licence state, which the last assertion checks.
 */
using System;
using System.Reflection;
using Peldetix.Firmware.Capo;
using Peldetix.Firmware.Capo.LicenseManager;
using Peldetix.Library.CE.LicenseManager;
using Xunit;

namespace FirmwareCapo.Tests
{
    public class LicenceTests
    {
        /// <summary>A made-up licence code is not taken: no rent time, no full licence.</summary>
        [Fact]
        public void WrongLicenceCode_IsRefused()
        {
            // Touching App.Main makes sure the app is up before RentTime is used.
            App.Main.ToString();
            short code, days;
            ushort option;
            long kver;
            // This snapshot lets the test prove that a refused code changed nothing.
            string before = RentTime.GetInstance.HostGetLicenseInfo();
            CheckLicenseResult r = RentTime.GetInstance.CheckLicense("123456789", out code, out days, out option, out kver);
            Assert.NotEqual(CheckLicenseResult.Ok, r);
            Assert.NotEqual(CheckLicenseResult.FullLicense, r);
            Assert.NotEqual(CheckLicenseResult.LicenseExtended, r);
            Assert.Equal(before, RentTime.GetInstance.HostGetLicenseInfo());
        }

        /// <summary>
        /// Without a valid firmware licence Start measures nothing: it says so and the button reads "Check License".
        /// </summary>
        [Fact]
        public void WithoutLicence_StartIsRefused()
        {
            Main m = App.Main;
            Assert.True(App.WaitFor(() => !m.DC.ActState.isWorking(), 60000));
            PropertyInfo licensed = typeof(Main).GetProperty("Licensed");
            var start = (Peldetix.Controls.VistaButton)App.Field(m, "btnStart");
            using (Redirect r = new Redirect())
            {
                try
                {
                    App.Ui(() =>
                    {
                        // The start button is refreshed after Licensed is cleared, so its text and
                        // the click handler both see the unlicensed state.
                        licensed.SetValue(m, false);
                        App.Call(m, "RefreshStartButton");
                        App.Call(m, "btnStart_Click", m, EventArgs.Empty);
                    });
                    Assert.Equal("Check License", App.Ui(() => start.TextDefault));
                    Assert.Contains(Peldetix.Firmware.Res.MainRes.Main_NoValidLicense, r.All);
                    // The 500 ms pause gives a wrongly begun measurement time to show up as
                    // working.
                    System.Threading.Thread.Sleep(500);
                    Assert.False(m.DC.ActState.isWorking());
                }
                finally
                {
                    App.Ui(() => m.RefreshSettings());
                }
            }
            Assert.True(m.Licensed);
        }
    }
}
