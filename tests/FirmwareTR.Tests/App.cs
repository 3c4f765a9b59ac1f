using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Peldetix.Firmware.TR;
using Peldetix.Stubs.FlashBoardDevice;
using Xunit;

namespace FirmwareTR.Tests
{
    /// <summary>
    /// The TR firmware as the program starts it on a desktop: the board folders ("SD Card", "FlashDisk", "USB HD")
    /// beside the libraries, Firmware.cfg with Simulation=True (no measuring board here, so the firmware takes its own
    /// DeviceControl_Sim), and the main form running on its own UI thread. The PC host link and the thermal printer
    /// are pseudo-terminals linked into the current folder as the ports of the board (COM1, COM3, as the README
    /// links them) before the form starts.
    /// </summary>
    static class App
    {
        public const int HostCom = 1;
        public const int PrinterCom = 3;

        static Main main;
        static Exception startError;
        static Exception uiError;
        public static Pty HostLine;
        public static Pty PrinterLine;

        /// <summary>Folder of the board paths (where Peldetix.Library.CE.dll was loaded from, see BaseBoard.PathAppExe).</summary>
        public static string Root
        {
            get
            {
                string cb = typeof(Peldetix.Library.CE.BaseBoards.BaseBoard).Assembly.GetName().CodeBase;
                return Path.GetDirectoryName(new Uri(cb).LocalPath);
            }
        }

        public static string SDCard { get { return Path.Combine(Root, "SD Card"); } }
        public static string UsbKey { get { return Path.Combine(Root, "USB HD"); } }
        public static string FlashDisk { get { return Path.Combine(Root, "FlashDisk"); } }

        public static Main Main
        {
            get
            {
                lock (typeof(App))
                {
                    if (main == null && startError == null)
                        Start();
                }
                if (startError != null)
                    throw new InvalidOperationException("firmware did not start", startError);
                return main;
            }
        }

        static void Start()
        {
            // The device's registry (rent time) is its own, fresh like its folders: Mono keeps it in a folder beside them.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "Registry"));
            foreach (string d in new[] { "SD Card", "FlashDisk", "USB HD", "Registry" })
            {
                string p = Path.Combine(Root, d);
                if (Directory.Exists(p)) Directory.Delete(p, true);
            }
            Directory.CreateDirectory(Path.Combine(SDCard, "Config"));
            Directory.CreateDirectory(FlashDisk);
            Directory.CreateDirectory(UsbKey);
            File.WriteAllText(Path.Combine(SDCard, @"Config/Firmware.cfg"), "[WR50]\r\nSimulation=True\r\n");

            // The host link and the printer open the ports Config.OnLoad takes from the board (TRNullBoard).
            HostLine = new Pty("COM" + HostCom);
            PrinterLine = new Pty("COM" + PrinterCom);
            HostLine.Listen();
            PrinterLine.Listen();

            // An exception in a UI event (paint, timer, invoked call) would end Application.Run on Mono and dispose
            // the main form; it is kept here and reported with the next test instead.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += (s, e) => { lock (typeof(App)) { if (uiError == null) uiError = e.Exception; } };
            ManualResetEvent loaded = new ManualResetEvent(false);
            Thread ui = new Thread(() =>
            {
                try
                {
                    // Main shows itself in its constructor, so OnLoad (device control, host driver, data
                    // adapter) has run when it returns.
                    main = new Main();
                    loaded.Set();
                    Application.Run(main);
                }
                catch (Exception e)
                {
                    startError = e;
                    loaded.Set();
                }
            });
            ui.Name = "main()";
            ui.IsBackground = true;
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            if (!loaded.WaitOne(60000))
                startError = new TimeoutException("main form not loaded");
            // OnLoad finishes (device control, host driver, data adapter) before the deferred settings.
            Ui(() => 0);
            Ui(() => 0);
        }

        /// <summary>Runs f on the UI thread of the main form.</summary>
        public static T Ui<T>(Func<T> f)
        {
            CheckAlive();
            return (T)main.Invoke(f);
        }

        public static void Ui(Action a)
        {
            CheckAlive();
            main.Invoke(a);
        }

        /// <summary>An exception that ended the UI thread (Application.Run) is reported with the failing test.</summary>
        static void CheckAlive()
        {
            Main m = Main;
            Exception ui;
            lock (typeof(App)) { ui = uiError; uiError = null; }
            if (ui != null)
                throw new InvalidOperationException("exception on the UI thread", ui);
            if (m.IsDisposed || !m.IsHandleCreated)
                throw new InvalidOperationException("main form gone (disposed " + m.IsDisposed + ")", startError);
        }

        public static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public static void SetField(object o, string name, object value)
        {
            o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
        }

        public static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        /// <summary>Waits (the UI thread keeps pumping) until cond holds or ms have passed.</summary>
        public static bool WaitFor(Func<bool> cond, int ms)
        {
            int t = Environment.TickCount;
            while (Environment.TickCount - t < ms)
            {
                if (cond()) return true;
                Thread.Sleep(50);
            }
            return cond();
        }
    }
}
