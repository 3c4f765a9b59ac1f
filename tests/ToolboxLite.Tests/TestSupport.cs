using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using LibUsbDotNet;
using Microsoft.Win32;
using Peldetix.Device.Driver;
using Peldetix.Toolbox.Library.MVVM;
using Peldetix.Toolbox.Library.USB;
using Peldetix.Toolbox.Lite.Device;
using Xunit;

namespace ToolboxLite.Tests
{
    /// <summary>
    /// What T-Base Lite's AppController sets up at start, for a test run: %AppData% (here a temp
    /// folder through XDG_CONFIG_HOME) with Peldetix\TBL, the DataDirectory entry, the storage
    /// folder in HKCU\Software\Peldetix\T-BaseLite, the UI dispatcher (a thread running a
    /// Dispatcher loop; Mono's Dispatcher.BeginInvoke is not implemented, so work queued to it from
    /// other threads ends in Failures) and the device modules composed from the Devices folder.
    /// </summary>
    internal static class Lite
    {
        public const string REG_KEY = @"Software\Peldetix\T-BaseLite";

        private static readonly object sync = new object();
        private static bool started;
        private static string savedStorageFolder;

        public static string Root { get; private set; }

        public static string AppData => Path.Combine(Root, "config");

        public static string Documents => Path.Combine(Root, "Documents");

        public static string TblFolder => Path.Combine(AppData, "Peldetix", "TBL");

        public static void Start()
        {
            lock (sync)
            {
                if (started)
                {
                    return;
                }

                Root = Path.Combine(Path.GetTempPath(), "lite-tests-" + Guid.NewGuid().ToString("N"));
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", AppData);
                Directory.CreateDirectory(TblFolder);
                Directory.CreateDirectory(Documents);
                AppDomain.CurrentDomain.SetData("DataDirectory", Path.Combine(AppData, "Peldetix"));
                using (var key = Registry.CurrentUser.CreateSubKey(REG_KEY))
                {
                    savedStorageFolder = (string)key.GetValue("StorageFolder");
                }

                SetRegistry("StorageFolder", Documents);

                var ready = new ManualResetEventSlim();
                var ui = new Thread(() =>
                {
                    ExtendedDispatcher.Initialize();
                    ready.Set();
                    System.Windows.Threading.Dispatcher.Run();
                })
                { IsBackground = true, Name = "UI" };
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                ready.Wait();

                DriverManager.Instance.Compose(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Devices"));
                started = true;
            }
        }

        /// <summary>
        /// Puts the user's storage folder back and removes the run's folders.
        /// </summary>
        public static void Stop()
        {
            lock (sync)
            {
                if (started)
                {
                    SetRegistry("StorageFolder", savedStorageFolder);
                    try
                    {
                        Directory.Delete(Root, true);
                    }
                    catch (IOException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// The plugged-in instrument as the program gets it: from 039's UsbDeviceHandler list.
        /// </summary>
        public static IUsbDevice UsbDevice(string productString)
        {
            IUsbDevice device = null;
            Assert.True(Wait.Until(() => (device = UsbDeviceHandler.Instance.GetDevices()
                .FirstOrDefault(d => d.Info.ProductString == productString)) != null), "device not listed");
            return device;
        }

        /// <summary>
        /// Connects as the device list's connect button does (IsConnected = true) and waits for the
        /// driver. On Mono the connect stops after the driver connect: the licence and firmware
        /// checks send dialog messages whose types (MessageBoxResult, MessageBoxButton) live in
        /// PresentationFramework, which Mono lacks. That failure ends the async connect in the
        /// program context and is kept in Failures.
        /// </summary>
        public static void Connect(DeviceController controller)
        {
            InProgramContext(() => controller.IsConnected = true);
            Assert.True(Wait.Until(() => !controller.IsBusy && controller.Driver?.IsConnected == true), controller.Status);
        }

        /// <summary>
        /// Closes the controller (its driver disconnects: "SL"), unplugs the instrument and waits
        /// until the USB handler's list no longer holds it.
        /// </summary>
        public static void Unplug(DeviceDriver.Tests.Sim.Instrument sim, DeviceController controller)
        {
            var driver = controller?.Driver;
            if (driver?.IsConnected == true)
            {
                InProgramContext(controller.Close);
                Wait.Until(() => !driver.IsConnected);
            }

            controller?.Close();
            sim.Dispose();
            Wait.Until(() => UsbDeviceHandler.Instance.GetPluggedDeviceCount() == 0);
        }

        /// <summary>
        /// Starts the new-data scan that a completed connect starts (ActivateDeviceChangeScanAsync),
        /// since on Mono the connect stops before it (see Connect).
        /// </summary>
        public static void StartNewDataScan(DeviceController controller)
        {
            var start = typeof(DeviceController).GetMethod("ActivateDeviceChangeScanAsync", BindingFlags.Instance | BindingFlags.NonPublic);
            InProgramContext(() => start.Invoke(controller, null));
        }

        /// <summary>
        /// Exceptions that ended async void work (connect, scan, import) in the program context.
        /// </summary>
        public static ConcurrentQueue<Exception> Failures { get; } = new ConcurrentQueue<Exception>();

        /// <summary>
        /// Runs the action with a synchronization context that runs posted work on the pool and keeps
        /// the exceptions async void methods end with (the program's dispatcher shows them).
        /// </summary>
        public static void InProgramContext(Action action)
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new ProgramContext());
            try
            {
                action();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        private sealed class ProgramContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    SetSynchronizationContext(this);
                    try
                    {
                        d(state);
                    }
                    catch (Exception ex)
                    {
                        Failures.Enqueue(ex);
                    }
                });
            }
        }

        public static void SetRegistry(string name, string value)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(REG_KEY))
            {
                if (value == null)
                {
                    key.DeleteValue(name, false);
                }
                else
                {
                    key.SetValue(name, value);
                }
            }
        }
    }

    /// <summary>
    /// The tests share one program environment (Lite), set up once and put back at the end.
    /// </summary>
    [CollectionDefinition("Lite")]
    public class LiteCollection : ICollectionFixture<LiteEnvironment>
    {
    }

    public sealed class LiteEnvironment : IDisposable
    {
        public void Dispose()
        {
            Lite.Stop();
        }
    }

    internal static class Wait
    {
        /// <summary>
        /// Copy of a collection another thread may be changing (the device list).
        /// </summary>
        public static T[] Snapshot<T>(ICollection<T> items)
        {
            while (true)
            {
                try
                {
                    return items.ToArray();
                }
                catch (InvalidOperationException)
                {
                }
                catch (ArgumentException)
                {
                }
            }
        }

        public static bool Until(Func<bool> condition, int timeout = 10000)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeout);
            while (!condition())
            {
                if (DateTime.UtcNow > end)
                {
                    return false;
                }

                Thread.Sleep(20);
            }

            return true;
        }
    }

    internal sealed class TempFolder : IDisposable
    {
        public TempFolder()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "lite-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string Path { get; }

        public void Dispose()
        {
            try
            {
                Directory.Delete(Path, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
