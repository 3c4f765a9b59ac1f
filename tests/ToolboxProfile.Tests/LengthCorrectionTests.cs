using Peldetix.Device.Driver.WRxx;
using Peldetix.Toolbox.Module.Profile.ViewModel.Extended;
using Xunit;

namespace ToolboxProfile.Tests
{
    /// <summary>
    /// WR length correction: the setting made on the control panel reaches the device
    /// configuration.
    /// </summary>
    public class LengthCorrectionTests
    {
        [Fact]
        public void An_activated_length_correction_is_written_to_the_device_configuration()
        {
            var model = new WrLenghtCorrectionViewModel { Activated = true, LenghtTestObject = 25 };
            var config = new WRxxConfiguration();
            model.WriteConfigurationValues(ref config);
            Assert.True(config.EnableLenghtCorrection);
            Assert.Equal(25f, config.LenghtInMeter);
        }
    }
}
