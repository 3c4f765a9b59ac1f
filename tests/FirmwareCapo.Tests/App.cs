using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Peldetix.Firmware;
using Peldetix.Firmware.Capo;
using Peldetix.Stubs.FlashBoardDevice;
using Xunit;

namespace FirmwareCapo.Tests
{
    /// <summary>
    /// The Capo firmware as the program starts it on a desktop: the board folders ("FlashDisk", "SD Card", "USB HD")
    /// beside the libraries (CTDNullBoard), capo.cfg with Simulation=True (no measuring board answers, so the firmware
    /// takes its own DeviceControl_Sim), and the main form running on its own UI thread. The PC host link (COM7) and
    /// the thermal printer (COM8) are pseudo-terminals linked into the current folder before the form loads.
    /// </summary>
    static class App
    {
        public const int HostCom = 7;
        public const int PrinterCom = 8;

        static Main main;
        static Exception startError;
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

        public static string FlashDisk { get { return Path.Combine(Root, "FlashDisk"); } }
        public static string UsbKey { get { return Path.Combine(Root, "USB HD"); } }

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
            foreach (string d in new[] { "SD Card", "FlashDisk", "USB HD" })
            {
                string p = Path.Combine(Root, d);
                if (Directory.Exists(p)) Directory.Delete(p, true);
            }
            Directory.CreateDirectory(Path.Combine(FlashDisk, "Config"));
            Directory.CreateDirectory(UsbKey);
            File.WriteAllText(Path.Combine(FlashDisk, @"Config/capo.cfg"), "[CAPO]\r\nSimulation=True\r\n");

            // The board (CTDNullBoard) has no ports; the host link and the printer get theirs from the config,
            // as Config.OnLoad hands them on from the board.
            Config cfg = Config.GetInstance;
            HostLine = new Pty("COM" + HostCom);
            PrinterLine = new Pty("COM" + PrinterCom);
            HostLine.Listen();
            PrinterLine.Listen();
            cfg.ComPortPC = HostCom;
            cfg.ComPortPrinter = PrinterCom;

            ManualResetEvent loaded = new ManualResetEvent(false);
            Thread ui = new Thread(() =>
            {
                try
                {
                    main = new Main();
                    // OnLoad (device control, host driver, changers) has run when the form is shown.
                    main.Shown += (s, e) => loaded.Set();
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
            // Main.OnLoad shows the form first (Shown may come while it still runs): its end is the battery timer.
            if (startError == null && !WaitFor(() => Field(main, "_tmrBattery") != null, 60000))
                startError = new TimeoutException("main form OnLoad did not end");
            // The deferred part of OnLoad (settings, SIPs) runs before the tests.
            Ui(() => 0);
            Ui(() => 0);
        }

        /// <summary>Runs f on the UI thread of the main form.</summary>
        public static T Ui<T>(Func<T> f)
        {
            return (T)main.Invoke(f);
        }

        public static void Ui(Action a)
        {
            main.Invoke(a);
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
