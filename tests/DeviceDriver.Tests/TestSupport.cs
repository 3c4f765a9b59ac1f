using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using LibUsbDotNet;
using LibUsbDotNet.Main;
using Peldetix.Device.Driver;
using Peldetix.Device.Driver.Common;
using Xunit;

namespace DeviceDriver.Tests
{
    /// <summary>
    /// The device modules as the applications load them: DriverManager composes the Devices folder
    /// next to the application (here the test assembly), once per process.
    /// </summary>
    internal static class Modules
    {
        private static readonly Lazy<DriverManager> manager = new Lazy<DriverManager>(() =>
        {
            DriverManager.Instance.Compose(DevicesFolder);
            return DriverManager.Instance;
        });

        public static string DevicesFolder
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Devices"); }
        }

        public static DriverManager Manager
        {
            get { return manager.Value; }
        }

        public static IDriverBase Driver(string key)
        {
            return Manager.GetModule(key).Value.DeviceControlDriver;
        }

        /// <summary>
        /// A driver for the plugged-in USB device, as the Toolbox/Lite picks it: module by product
        /// string, device opened from UsbDevice.AllDevices.
        /// </summary>
        public static IDriverBase UsbDriver(string productString)
        {
            IDriverBase driver = Manager.GetModuleByProductString(productString).Value.DeviceControlDriver;
            driver.SetUsbCommunicationMode();
            driver.UsbDevice = OpenUsb(productString);
            return driver;
        }

        public static IUsbDevice OpenUsb(string productString)
        {
            foreach (UsbRegistry registry in UsbDevice.AllDevices)
            {
                UsbDevice device;
                if (registry.Device.Info.ProductString == productString && registry.Open(out device))
                {
                    return (IUsbDevice)device;
                }
            }

            return null;
        }

        public static IDriverBase SerialDriver(string key, string portName)
        {
            IDriverBase driver = Driver(key);
            driver.SetSerialCommunicationMode();
            driver.SerialPortName = portName;
            return driver;
        }
    }

    internal static class Wait
    {
        public static T For<T>(BlockingCollection<T> items, Func<T, bool> match, int timeout = 5000)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeout);
            T item;
            while (items.TryTake(out item, Math.Max(0, (int)(end - DateTime.UtcNow).TotalMilliseconds)))
            {
                if (match(item))
                {
                    return item;
                }
            }

            throw new TimeoutException("expected event not raised");
        }

        /// <summary>
        /// For a command the driver sends without waiting for an answer: true once the instrument has it.
        /// </summary>
        public static bool Until(Func<bool> condition, int timeout = 5000)
        {
            return System.Threading.SpinWait.SpinUntil(condition, timeout);
        }
    }
}
