/*
 * Profile tests that touch shared state: the composed DriverManager, a simulated WR instrument on
 * USB and the stored Helper.SettingsObj. The range test connects a real driver to the simulator,
 * stores a current-range set under the driver's device name, and checks what WrRangeViewModel
 * shows and writes to a WRxxConfiguration. It puts the settings back and disconnects in a finally
 * block. The other tests check the first-tap error in the new-profile dialog, and the reference
 * temperature that a view model built on a MeasurementController shows for the profile registered
 * with Helper.
 */
using System;
using System.IO;
using System.Linq;
using DeviceDriver.Tests.Sim;
using LibUsbDotNet;
using LibUsbDotNet.Main;
using Peldetix.DataAdapter;
using Peldetix.Device.Driver;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.WRxx;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.ViewModel;
using Peldetix.Toolbox.Module.Profile.ViewModel.Extended;
using Xunit;

namespace ToolboxProfile.Tests
{
    /// <summary>
    /// The WR current range chosen from the user's stored set, the tap range of a new winding and
    /// the reference temperature shown on the WR tab.
    /// </summary>
    public class RangeTapAndReferenceTests
    {
        [Fact]
        public void The_stored_range_selection_is_sent_even_when_the_stored_set_is_not_ascending()
        {
            // Compose runs only when the drivers have not been composed yet in this run.
            if (!DriverManager.Instance.IsComposed)
            {
                DriverManager.Instance.Compose(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Devices"));
            }

            using (var sim = new WrInstrument())
            {
                // The driver module is then looked up by the same product string the simulator was
                // plugged with.
                sim.PlugUsb(5840, 1448, "WR100,12233", "12233");
                var driver = (IWRxxAdapter)DriverManager.Instance.GetModuleByProductString("WR100,12233").Value.DeviceControlDriver;
                driver.SetUsbCommunicationMode();
                // The driver gets the LibUsbDotNet device whose product string matches the
                // simulator; Single fails the test when none or several are listed.
                driver.UsbDevice = (IUsbDevice)UsbDevice.AllDevices.Cast<UsbRegistry>().Single(r => r.Device.Info.ProductString == "WR100,12233").Device;
                driver.Connect();
                // The stored range set is replaced below, so the original is kept for the finally
                // block.
                var saved = Helper.SettingsObj.DefaultCurrentRanges;
                try
                {
                    var ranges = new UserCurrentRangeSettings();
                    // 10 comes first, ahead of the ascending values, and is the selected value.
                    ranges.Collection[driver.DeviceName] = new[] { 10f, 0.025f, 0.1f, 0.2f, 0.5f, 1f, 2f, 5f, 7f, 13f, 15f };
                    ranges.SelectedValue[driver.DeviceName] = 10f;
                    Helper.SettingsObj.DefaultCurrentRanges = ranges;

                    var range = new WrRangeViewModel();
                    range.Initialize(driver);

                    // Caption_1 shows the smallest value, 0.025 A, even though it is second in the
                    // stored set; 10 A stays selected and is written as CurrentRange 10.
                    Assert.Equal("0.025 A", range.Caption_1);
                    Assert.Equal("10 A", range.SelectedValue);
                    var configuration = new WRxxConfiguration();
                    range.WriteConfigurationValues(ref configuration);
                    Assert.Equal(10f, configuration.CurrentRange);
                    range.Cleanup();
                }
                finally
                {
                    // The settings are restored and saved, and the driver is disconnected before
                    // the simulator is disposed.
                    Helper.SettingsObj.DefaultCurrentRanges = saved;
                    Helper.SettingsObj.Save();
                    driver.Disconnect();
                }
            }
        }

        [Fact]
        public void A_first_tap_above_the_last_tap_blocks_the_dialog()
        {
            var model = new ProfileSettingsDialogViewModel();
            model.SetWindingTypeSelection(1, model.AllWindingTypes.Single(t => t.WindingType == ProfilTypes.strWinding.Winding_Yn));
            model.SetWindingTypeSelection(2, model.AllWindingTypes.Single(t => t.WindingType == ProfilTypes.strWinding.Winding_D_));
            WindingTypeModel secondary = model.Windings[1].WindingType;
            // A last tap of 5 is accepted at first; raising FirstTap to 7 puts the error on
            // LastTap, naming 7 as the minimum.
            secondary.LastTap = "5";
            Assert.True(model.OkCommand.CanExecute(null));

            secondary.FirstTap = "7";

            Assert.Equal(new[] { "Taps must be equal or greater than 7." }, secondary.GetErrors(nameof(WindingTypeModel.LastTap)).Cast<string>());
            Assert.False(model.OkCommand.CanExecute(null));
        }

        [Fact]
        public void The_WR_tab_shows_the_reference_temperature_of_the_profile()
        {
            Helper.Initialize();
            // The controller registered here and the MeasurementController below share the id
            // "tcref", and the view model shows the profile's WRTCRef of 75 from it.
            Helper.CreateControllerInstance(new Profile { Name = "T1", WRTCRef = 75f }, "tcref", NavigationAction.Open);
            var controller = new MeasurementController("tcref", new ConfigurationParameter(ConfigurationMode.WindingResistance, CommunicationTypes.Usb, "tcref"));

            var model = new WrTempCorrectionViewModel(controller);

            Assert.Equal("Reference Temp. 75 °C", model.ReferenceTemperature);
            model.Cleanup();
        }
    }
}
