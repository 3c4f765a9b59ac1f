using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Peldetix.Firmware;
using Peldetix.Firmware.Capo;
using Peldetix.Firmware.Capo.DataAdapters;
using Peldetix.Firmware.Capo.MeasurementData;
using Peldetix.Stubs.FlashBoardDevice;
using Xunit;

namespace FirmwareCapo.Tests
{
    /// <summary>
    /// The Capo firmware as the program starts it on a desktop: the board folders ("FlashDisk", "SD Card", "USB HD")
    /// beside the libraries (CTDNullBoard), capo.cfg with Simulation=True (no measuring board answers, so the firmware
    /// takes its own DeviceControl_Sim), and the main form running on its own UI thread. The PC host link and the
    /// thermal printer are pseudo-terminals linked as the board's COMn (COM1, COM3) into the current folder, where
    /// the firmware's serial ports (System.IO.Ports under Mono) open them, before the form loads.
    /// </summary>
    static class App
    {
        public const int HostCom = 1;
        public const int PrinterCom = 3;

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
            // The device's registry (rent time) is its own, fresh like its folders: Mono keeps it in a folder beside them.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "Registry"));
            foreach (string d in new[] { "SD Card", "FlashDisk", "USB HD", "Registry" })
            {
                string p = Path.Combine(Root, d);
                if (Directory.Exists(p)) Directory.Delete(p, true);
            }
            Directory.CreateDirectory(Path.Combine(FlashDisk, "Config"));
            Directory.CreateDirectory(UsbKey);
            File.WriteAllText(Path.Combine(FlashDisk, @"Config/capo.cfg"), "[CAPO]\r\nSimulation=True\r\n");

            HostLine = new Pty("COM" + HostCom);
            PrinterLine = new Pty("COM" + PrinterCom);
            HostLine.Listen();
            PrinterLine.Listen();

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

        /// <summary>
        /// A new current test object with its measurement and nothing unsaved, as New -> New Transformer makes it
        /// (so a test that stores to the archive does not meet a test object another test has archived).
        /// </summary>
        public static void NewTestObject()
        {
            Ui(() =>
            {
                DataAdapterMeasurement da = DataAdapterMeasurement.GetInstance;
                Archive.CreateDefaultTransformer();
                Archive.AddMeasurement(da);
                da.CheckInProfil();
                da.DataSavedInArchive();
            });
        }

        /// <summary>Starts a (modal) step on the UI thread without waiting for it.</summary>
        public static IAsyncResult Begin(Action a)
        {
            return main.BeginInvoke(a);
        }

        public static void End(IAsyncResult r, int ms = 30000)
        {
            Assert.True(r.AsyncWaitHandle.WaitOne(ms), "UI step did not finish; open: " + OpenForms());
            main.EndInvoke(r);
        }

        /// <summary>Waits for a shown form of type T (a dialog the step has opened) and returns it.</summary>
        public static T Dialog<T>(int ms = 20000) where T : Form
        {
            T f = null;
            Assert.True(WaitFor(() => (f = Ui(() => Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible))) != null, ms),
                "no " + typeof(T).Name + " shown; open: " + OpenForms());
            return f;
        }

        public static string OpenForms()
        {
            return Ui(() => string.Join(" | ", Application.OpenForms.Cast<Form>().Where(f => f.Visible).Select(f => f.GetType().Name + " '" + f.Text + "'")));
        }

        /// <summary>Clicks the control as a tap does: PerformClick of a button, else the control's OnClick.</summary>
        public static void Click(Control c)
        {
            Button b = c as Button;
            if (b != null) b.PerformClick();
            else typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty });
        }

        /// <summary>The control named name below root.</summary>
        public static Control Find(Control root, string name)
        {
            return root.Controls.Find(name, true).First();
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
