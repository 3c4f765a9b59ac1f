using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Peldetix.Firmware.WR50;
using Peldetix.Library.CE;
using Xunit;

namespace FirmwareWR50.Tests
{
    /// <summary>
    /// Licence (AddLicense, RentTime). No licence key exists and none is made: the tests check the refusals. The main
    /// form runs measurements here only because RentTime.IsValidLicense accepts every option while the firmware runs
    /// its own simulation (the code's rule).
    /// </summary>
    public class LicenceTests
    {
        /// <summary>A made-up ten-digit key typed on the licence keypad is refused in red; nothing is switched.</summary>
        [Fact]
        public void AddLicense_MadeUpKey_IsRefused()
        {
            App.Main.ToString();
            int channels = Config.GetInstance._UChannels.Value;
            string status = null;
            Color color = Color.Empty;
            bool checkEnabled = true;
            App.Ui(() =>
            {
                using (AddLicense f = new AddLicense())
                {
                    foreach (char c in "3141592653")
                        App.Call(f, "btn" + c + "_Click", f, EventArgs.Empty);
                    Assert.True(((Button)App.Field(f, "btnCheck")).Enabled);
                    App.Call(f, "btnCheck_Click", f, EventArgs.Empty);
                    Label l = (Label)App.Field(f, "lblStatus");
                    status = l.Text;
                    color = l.ForeColor;
                    checkEnabled = ((Button)App.Field(f, "btnCheck")).Enabled;
                }
            });
            Assert.Equal(Peldetix.Firmware.WR50.ResWR.MainRes.AddLic_InvalidKey, status);
            Assert.Equal(Color.Red, color);
            Assert.False(checkEnabled);      // the same key cannot be sent twice
            Assert.Equal(channels, Config.GetInstance._UChannels.Value);
        }

        /// <summary>
        /// A device without any key has at most the code's initial rent time (InitRentTime: 90 days of Firmware and
        /// Heat Run Test), no full licence, and nothing of the other options.
        /// </summary>
        [Fact]
        public void RentTime_NewDevice_InitialRentOnly()
        {
            App.Main.ToString();
            RentTime rt = RentTime.GetInstance();
            foreach (RentTimeOption o in new[] { RentTimeOption.Firmware, RentTimeOption.Heat_Run_Test })
            {
                Assert.False(rt.IsFullLicense(o));
                Assert.InRange(rt.GetRemainingRentTime(o), 0, 90);
            }
            Assert.False(rt.IsFullLicense(RentTimeOption.TBaseRemote));
            Assert.Equal(0, rt.GetRemainingRentTime(RentTimeOption.TBaseRemote));
            Assert.Contains("0:Firmware:", rt.HostGetLicenseInfo());
        }

        /// <summary>Without a valid firmware licence Start is not offered and CSTART from the PC is refused.</summary>
        [Fact]
        public void WithoutLicence_StartRefused()
        {
            Main m = App.Main;
            Meas.WaitIdle();
            try
            {
                App.Ui(() => App.SetField(m, "_WR50Licensed", false));
                Assert.Equal("*4 No Valid Licence found", Pc.Send("CSTART").Last());
                Assert.Equal(Peldetix.Firmware.WR50.DevControl.DeviceControl.eDeviceStatus.Off, Meas.Status);
            }
            finally
            {
                App.Ui(() => App.SetField(m, "_WR50Licensed", true));
            }
        }
    }
}
