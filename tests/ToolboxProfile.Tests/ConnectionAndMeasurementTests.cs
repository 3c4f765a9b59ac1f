/*
 * Runs the profile module's device configuration and measurement code against a simulated WR
 * instrument that is plugged in over USB with vendor 5840 and product 1448. The helpers must run
 * in order: plug the simulator, build a ConfigurationParameter from the listed device, create and
 * register a MeasurementController, then connect the driver. Only then can an AtosMeasurement run,
 * and the driver must disconnect before the simulator is disposed at the end of its using block.
 * The remaining tests need no device: they check licence warnings, how driver messages are routed,
 * vector-group forwarding over ATOS and tap input limits.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DeviceDriver.Tests.Sim;
using GalaSoft.MvvmLight.Messaging;
using LibUsbDotNet;
using LibUsbDotNet.Main;
using Peldetix.Device.Driver;
using Peldetix.Device.Driver.Atos;
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Device.Driver.WRxx;
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.ViewModel.Extended;
using Xunit;

namespace ToolboxProfile.Tests
{
    /// <summary>
    /// Device configuration and measurement: the configuration offered for a plugged-in device,
    /// the driver's licence gate and an ATOS WR measurement run on a simulated WR instrument.
    /// </summary>
    public class ConnectionAndMeasurementTests
    {
        /// <summary>
        /// The simulator reports this product string. The tests also expect it as the configuration
        /// key and display name, and Open and GetModuleByProductString use it to find the USB
        /// device and the driver module.
        /// </summary>
        private const string PRODUCT = "WR100,12233";

        /// <summary>
        /// The Lazy wrapper composes the Devices folder only once per test run, and only when a
        /// test first connects a driver. The default Lazy mode also keeps concurrent first uses
        /// from composing twice.
        /// </summary>
        private static readonly Lazy<DriverManager> Drivers = new Lazy<DriverManager>(() =>
        {
            DriverManager.Instance.Compose(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Devices"));
            return DriverManager.Instance;
        });

        /// <summary>
        /// Goes through every LibUsb registration and returns the first device whose product string
        /// matches and that opens. It returns null if no device matches or none can be opened.
        /// </summary>
        private static IUsbDevice Open(string productString)
        {
            foreach (UsbRegistry registry in UsbDevice.AllDevices)
            {
                if (registry.Device.Info.ProductString == productString && registry.Open(out UsbDevice device))
                {
                    return (IUsbDevice)device;
                }
            }

            return null;
        }

        /// <summary>
        /// A WR measurement controller of a profile tab, as MainApplicationViewModel creates it
        /// for a chosen configuration.
        /// </summary>
        private static MeasurementController Controller(string id, IConfigurationParameter parameter)
        {
            // Initialize runs before the controller instance is created under the id. That same id
            // then looks the instance up again so the new measurement controller can be registered
            // with it.
            Helper.Initialize();
            Helper.CreateControllerInstance(new Profile { Name = "T1" }, id, NavigationAction.Open);
            var controller = new MeasurementController(id, parameter);
            Helper.GetControllerInstance(id).RegisterMeasurementController(controller);
            return controller;
        }

        /// <summary>
        /// The driver as the WR control connects it: the device module chosen by product string,
        /// USB mode, the USB device of the configuration.
        /// </summary>
        private static IWRxxAdapter Connect(IConfigurationParameter parameter)
        {
            // The parameter's key is the product string, so it picks the WR module. The cast
            // throws if that module's control driver is not a WR adapter.
            var driver = (IWRxxAdapter)Drivers.Value.GetModuleByProductString(parameter.Key).Value.DeviceControlDriver;
            // The communication mode and the USB device must both be set before Connect.
            driver.SetUsbCommunicationMode();
            driver.UsbDevice = Open(parameter.Key);
            driver.Connect();
            return driver;
        }

        [Fact]
        public void A_plugged_in_WR_is_offered_as_a_winding_resistance_configuration()
        {
            using (var sim = new WrInstrument())
            {
                // The simulator is listed by its serial number, and the profile module maps it to
                // the winding-resistance mode.
                sim.PlugUsb(5840, 1448, PRODUCT, "12233");
                IUsbDevice device = Helper.GetDeviceWithSerial("12233");
                Assert.NotNull(device);
                Assert.Equal(ConfigurationMode.WindingResistance, Helper.GetConfigurationModeForDevice(device));

                // Built from a device, the parameter takes its key and display name from the
                // product string, and its vendor and product ids from the USB device. An unknown
                // serial finds no device.
                var parameter = new ConfigurationParameter(ConfigurationMode.WindingResistance, CommunicationTypes.Usb, "cfg", device);
                Assert.Equal(PRODUCT, parameter.Key);
                Assert.Equal(PRODUCT, parameter.DisplayName);
                Assert.Equal(5840, parameter.VendorId);
                Assert.Equal(1448, parameter.ProductId);
                Assert.Null(Helper.GetDeviceWithSerial("99999"));
            }
        }

        [Fact]
        public void Configuration_keys_name_ATOS_setups_and_sequences()
        {
            // An ATOS parameter has no device, only a setup name. Its display name gets an "[ATOS]
            // " prefix, and it carries its own messenger.
            var atos = new ConfigurationParameter(ConfigurationMode.ATOS, CommunicationTypes.AtosConnection, "cfg", string.Empty, "Setup 1");
            Assert.Equal("[ATOS] Setup 1", atos.DisplayName);
            Assert.NotNull(atos.AtosMessengerInstance);

            var sequence = new ConfigurationParameter(ConfigurationMode.Sequence, CommunicationTypes.None, "cfg");
            Assert.Equal("Sequence", sequence.DisplayName);

            var none = new ConfigurationParameter(ConfigurationMode.NoConnection, CommunicationTypes.None, "cfg");
            // NoConnection becomes Mode None with a fixed key that tells the user no device is
            // connected.
            Assert.Equal("NO CONNECTED DEVICES!", none.Key);
            Assert.Equal(ConfigurationMode.None, none.Mode);

            using (var sim = new WrInstrument())
            {
                sim.PlugUsb(5840, 1448, PRODUCT, "12233");
                // A USB device cannot be combined with Sequence mode; the constructor throws
                // ArgumentException.
                Assert.Throws<ArgumentException>(() => new ConfigurationParameter(ConfigurationMode.Sequence, CommunicationTypes.Usb, "cfg", Helper.GetDeviceWithSerial("12233")));
            }
        }

        [Fact]
        public void ATOS_WR_measurement_through_the_driver_stores_one_set_in_single_mode()
        {
            using (var sim = new WrInstrument())
            {
                sim.PlugUsb(5840, 1448, PRODUCT, "12233");
                var parameter = new ConfigurationParameter(ConfigurationMode.WindingResistance, CommunicationTypes.Usb, "atos1", Helper.GetDeviceWithSerial("12233"));
                MeasurementController controller = Controller("atos1", parameter);
                IWRxxAdapter driver = Connect(parameter);
                // The licence the simulator sends back on connect must pass the same gate the
                // program applies.
                Assert.True(LicenceChecker.Check(controller, driver.License));

                var config = new WRxxConfiguration();
                config.SetMeasurementMode('S');
                var handler = new AtosMeasurement { Drivers = new[] { driver }, Configuration = config };
                handler.AdapterActiveChannels.Add(Tuple.Create(driver, true, false, false));
                // The events may fire on other threads. Blocking collections hand them to the test
                // thread, and a timed TryTake fails the test instead of letting it hang.
                var readings = new BlockingCollection<ReceivedDataEventArgs>();
                var pools = new BlockingCollection<EventArgs>();
                var over = new BlockingCollection<EventArgs>();
                handler.DataReceived += (s, e) => readings.Add(e);
                handler.PoolResult += (s, e) => pools.Add(e);
                handler.OnMeasurementOver += (s, e) => over.Add(e);

                handler.StartMeasurementAsync(false, true).Wait();
                Assert.True(pools.TryTake(out _, 5000));
                Assert.True(over.TryTake(out _, 5000));
                // Single mode gives exactly one result set, with R1 at 0.0012345. It raises two
                // DataReceived events from this driver and ends by sending CSTOPRES. No further
                // pool result arrives within 300 ms.
                Assert.Equal(0.0012345f, handler.LastMeasurements.Single().R1_Unformatted);
                Assert.Equal(2, readings.Count);
                Assert.Same(driver, readings.First().Driver);
                Assert.Equal("CSTOPRES", sim.Commands.Last());
                Assert.False(pools.TryTake(out _, 300));
                // Disconnecting here, before the using block disposes the simulator, keeps the
                // driver from talking to a device that is gone.
                driver.Disconnect();
            }
        }

        [Fact]
        public void ATOS_interval_mode_pools_every_interval_until_the_count()
        {
            using (var sim = new WrInstrument())
            {
                sim.PlugUsb(5840, 1448, PRODUCT, "12233");
                var parameter = new ConfigurationParameter(ConfigurationMode.WindingResistance, CommunicationTypes.Usb, "atos2", Helper.GetDeviceWithSerial("12233"));
                Controller("atos2", parameter);
                IWRxxAdapter driver = Connect(parameter);

                var config = new WRxxConfiguration();
                // Interval mode is set with count 2 and time 1. The test then expects exactly two
                // pool results before the measurement is over.
                config.SetMeasurementMode('I');
                config.SetIntervalCountAndTime(2, 1);
                var handler = new AtosMeasurement { Drivers = new[] { driver }, Configuration = config };
                handler.AdapterActiveChannels.Add(Tuple.Create(driver, true, true, false));
                int pools = 0;
                var over = new BlockingCollection<EventArgs>();
                // PoolResult may fire on other threads, so the counter uses an interlocked
                // increment. It is read only after the end event has arrived.
                handler.PoolResult += (s, e) => Interlocked.Increment(ref pools);
                handler.OnMeasurementOver += (s, e) => over.Add(e);

                handler.StartMeasurementAsync(true, true).Wait();
                Assert.True(over.TryTake(out _, 5000));
                Assert.Equal(2, pools);

                // Stopping a run that has already ended must not raise OnMeasurementOver a second
                // time.
                handler.StopMeasurementAsync().Wait();
                Assert.False(over.TryTake(out _, 200));
                driver.Disconnect();
            }
        }

        [Fact]
        public void Licence_warnings_reach_console_and_popup()
        {
            // No USB device is given here: the licence check only needs the controller and its
            // messenger.
            var parameter = new ConfigurationParameter(ConfigurationMode.WindingResistance, CommunicationTypes.Usb, "lic");
            MeasurementController controller = Controller("lic", parameter);
            var console = new List<string>();
            var popups = new List<PopupMessage>();
            controller.ControllerMessenger.Register<ConsoleMessage>(this, m => console.Add(m.Message));
            controller.ControllerMessenger.Register<PopupMessage>(this, popups.Add);

            // Each licence entry is index, name and either FULL or days left. With 5 days left on
            // Remote Toolbox, the check still passes but writes a console warning and raises a
            // Warning popup. With 10 days left on Firmware, it writes only the console line.
            Assert.True(LicenceChecker.Check(controller, LicenseInfo.Create("0:Firmware:FULL,1:Remote Toolbox:5")));
            Assert.Equal(new[] { "WARNING: remote license 5 days left" }, console);
            Assert.Equal(MessageType.Warning, popups.Single().MessageType);

            console.Clear();
            popups.Clear();
            Assert.True(LicenceChecker.Check(controller, LicenseInfo.Create("0:Firmware:10,1:Remote Toolbox:FULL")));
            Assert.Equal(new[] { "WARNING: firmware license 10 days left" }, console);
            Assert.Empty(popups);
        }

        [Fact]
        public void Driver_messages_go_to_console_and_popup_by_type()
        {
            // A separate Messenger collects what DriverMessageHandler sends, away from any
            // controller.
            var messenger = new Messenger();
            var console = new List<string>();
            var popups = new List<PopupMessage>();
            messenger.Register<ConsoleMessage>(this, m => console.Add(m.Message));
            messenger.Register<PopupMessage>(this, popups.Add);

            Helper.DriverMessageHandler(messenger, new DeviceMessageEventArgs("Overtemp", DeviceMessageType.Error));
            Helper.DriverMessageHandler(messenger, new DeviceMessageEventArgs("Check cable", DeviceMessageType.Warning));
            Helper.DriverMessageHandler(messenger, new DeviceMessageEventArgs("Close switch", DeviceMessageType.Action));
            Helper.DriverMessageHandler(messenger, new DeviceMessageEventArgs("Saved", DeviceMessageType.Store));
            Helper.DriverMessageHandler(messenger, new DeviceMessageEventArgs("Info", DeviceMessageType.Information));

            // Error and Warning give a "STATUS: " console line and a popup of the same type.
            // Action gives "ACTION: " and Store gives "WARNING: ", both without a popup.
            // Information gives nothing at all.
            Assert.Equal(new[] { "STATUS: Overtemp", "STATUS: Check cable", "ACTION: Close switch", "WARNING: Saved" }, console);
            Assert.Equal(new[] { MessageType.Error, MessageType.Warning }, popups.Select(p => p.MessageType).ToArray());
        }

        [Fact]
        public void An_ATOS_master_forwards_a_vector_group_without_multiplexer_index_as_index_0()
        {
            var parameter = new ConfigurationParameter(ConfigurationMode.ATOS, CommunicationTypes.AtosConnection, "vgatos", string.Empty, "Setup 1");
            var model = new VectorGroupSelectionViewModel(Controller("vgatos", parameter));
            var sent = new List<string>();
            parameter.AtosMessengerInstance.Register<NotificationMessage<string>>(this, m => sent.Add(m.Content));

            // Choosing vector group 1 on an ATOS master sends "0" on the ATOS messenger, because
            // the entry has no multiplexer index.
            model.VectorGroupSelection = new KeyValuePair<int, string>(1, "1:2 Yy0");

            Assert.Equal(new[] { "0" }, sent);
            model.Cleanup();
        }

        [Fact]
        public void Tap_inputs_are_checked_against_their_limits()
        {
            // " 1" counts as 1 inside the range 1 to 33. "34" is above the range, and "1.0" is
            // rejected even though it is a whole number.
            Assert.True(Helper.CheckRange(1, 33, " 1"));
            Assert.False(Helper.CheckRange(1, 33, "34"));
            Assert.False(Helper.CheckRange(1, 33, "1.0"));
            // The pair 1 and 99 passes, while 1 and 100 gets the limit message, and a first tap
            // above the last gets the order message. The tap checks return null when there is no
            // error.
            Assert.Null(Helper.CheckFirstAndLastTapSummary("1", "99"));
            Assert.Equal("First and Last tap summary cannot exceed 100", Helper.CheckFirstAndLastTapSummary("1", "100"));
            Assert.Equal("First ≤ Last", Helper.CheckFirstAndLastTapSummary("5", "3"));
            // The six-value check fails when the last value changes from 5 to 6. Text that is not
            // a number, such as "x", throws FormatException instead of returning a message.
            Assert.Equal("∑ all taps ≤ 500", Helper.CheckSummary("1", "10", "1", "10", "1", "6"));
            Assert.Null(Helper.CheckSummary("1", "10", "1", "10", "1", "5"));
            Assert.Throws<FormatException>(() => Helper.CheckSummary("1", "x", "1", "1", "1", "1"));
            // The test expects "TR-1a2" to compare equal to 12, and "TR", which holds no digits,
            // not to equal 0.
            Assert.True(Helper.CompareStringAndInt("TR-1a2", 12));
            Assert.False(Helper.CompareStringAndInt("TR", 0));
        }
    }
}
