using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Peldetix.Firmware.WR50;
using Peldetix.Firmware.WR50.DevControl;
using Peldetix.Stubs.FlashBoardDevice;
using Xunit;

namespace FirmwareWR50.Tests
{
    /// <summary>
    /// The WR50 firmware as the program starts it on a desktop: the board folders ("FlashDisk", "SD Card", "USB HD",
    /// "Config") beside the libraries (WRNullBoard), Config/WR50.cfg with Simulation=True and WrType=2 (what service
    /// code 3050 stores: no measuring board answers here, so DeviceControl runs its own simulation of a WR50-12), and
    /// the main form on its own UI thread. The PC link and the printer/mux line are pseudo-terminals linked into the
    /// current folder as the ports of the board (COM1, COM3, as the README links them) before the form starts.
    /// </summary>
    static class App
    {
        public const int HostCom = 1;
        public const int PrinterCom = 3;

        static Main main;
        static Exception startError;
        public static Pty HostLine;
        public static Pty PrinterLine;
        /// <summary>The devices on the printer/mux line (printer or WR-MUX A, or nothing).</summary>
        public static WrMuxChainStandIn Chain;

        /// <summary>The line's provider in the firmware (probes the chain, spools print data).</summary>
        public static Peldetix.Library.CE.SerialPort.WR.SerialPortWRMUXProvider ChainProvider
        {
            get { return (Peldetix.Library.CE.SerialPort.WR.SerialPortWRMUXProvider)Peldetix.Firmware.WR.Drivers.Prt.Printer.GetInstance._portPrinter._provider; }
        }

        /// <summary>Puts a device on the printer/mux line and waits until the firmware has found it.</summary>
        public static void Attach(WrMuxChainStandIn.Device d)
        {
            Main.ToString();
            lock (Chain.Printed) Chain.Printed.Clear();
            Chain.Present = d;
            var want = d == WrMuxChainStandIn.Device.Printer ? Peldetix.Library.CE.SerialPort.WR.SerialPortWRMUXProvider.eWRMUXMode.Gebe
                     : d == WrMuxChainStandIn.Device.MuxA ? Peldetix.Library.CE.SerialPort.WR.SerialPortWRMUXProvider.eWRMUXMode.WRMUX
                     : Peldetix.Library.CE.SerialPort.WR.SerialPortWRMUXProvider.eWRMUXMode.none;
            if (!WaitFor(() => ChainProvider.WRMuxChainMode == want, 40000))
                throw new TimeoutException("chain not found: " + ChainProvider.WRMuxChainMode);
        }

        /// <summary>Folder of the board paths (PathFirmware: where the libraries were loaded from).</summary>
        public static string Root
        {
            get
            {
                string cb = typeof(Peldetix.Library.CE.BaseBoards.BaseBoard).Assembly.GetName().CodeBase;
                return Path.GetDirectoryName(new Uri(cb).LocalPath);
            }
        }

        public static string FlashDisk { get { return Path.Combine(Root, "FlashDisk"); } }
        public static string SDCard { get { return Path.Combine(Root, "SD Card"); } }
        public static string UsbKey { get { return Path.Combine(Root, "USB HD"); } }
        public static string ConfigDir { get { return Path.Combine(Root, "Config"); } }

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

        /// <summary>Fresh board folders and the simulation configuration (also used by tests that run without the main form).</summary>
        public static void PrepareFolders()
        {
            // The device's registry (rent time) is its own, fresh like its folders: Mono keeps it in a folder beside them.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "Registry"));
            foreach (string d in new[] { "FlashDisk", "SD Card", "USB HD", "Registry", "Config" })
            {
                string p = Path.Combine(Root, d);
                if (Directory.Exists(p)) Directory.Delete(p, true);
                Directory.CreateDirectory(p);
            }
            File.WriteAllText(Path.Combine(ConfigDir, "WR50.cfg"), "[WR50]\r\nSimulation=True\r\nWrType=2\r\nUChannels=3\r\n");
        }

        static void Start()
        {
            PrepareFolders();

            // The PC link and the printer open the ports Config.OnLoad takes from the board (WRNullBoard).
            HostLine = new Pty("COM" + HostCom);
            PrinterLine = new Pty("COM" + PrinterCom);
            HostLine.Listen();
            PrinterLine.Listen();
            Chain = new WrMuxChainStandIn(PrinterLine);

            ManualResetEvent loaded = new ManualResetEvent(false);
            Thread ui = new Thread(() =>
            {
                try
                {
                    main = new Main();
                    main.Shown += delegate { loaded.Set(); };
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
            if (!loaded.WaitOne(90000))
                startError = new TimeoutException("main form not shown");
            if (startError == null)
            {
                Ui(() => 0);
                Ui(() => 0);
            }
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

        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        public static object Field(object o, string name)
        {
            Type t = o as Type ?? o.GetType();
            for (; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All);
                if (f != null) return f.GetValue(o is Type ? null : o);
            }
            throw new MissingFieldException(name);
        }

        public static void SetField(object o, string name, object value)
        {
            Type t = o as Type ?? o.GetType();
            for (; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All);
                if (f != null) { f.SetValue(o is Type ? null : o, value); return; }
            }
            throw new MissingFieldException(name);
        }

        public static object Call(object o, string name, params object[] args)
        {
            Type t = o as Type ?? o.GetType();
            for (; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(All))
                    if (m.Name == name && m.GetParameters().Length == args.Length)
                    {
                        try { return m.Invoke(o is Type ? null : o, args); }
                        catch (TargetInvocationException e) { throw e.InnerException; }
                    }
            }
            throw new MissingMethodException(name);
        }

        /// <summary>A tap on a button of the main form: its Click handler on the UI thread (refused when disabled).</summary>
        public static void Click(string button)
        {
            Ui(() =>
            {
                Button b = (Button)Field(main, button);
                if (!b.Enabled) throw new InvalidOperationException(button + " is disabled");
                Call(main, button + "_Click", b, EventArgs.Empty);
            });
        }

        /// <summary>
        /// Runs a (on the UI thread) while the dialogs it opens are answered like a user does: the buttons named in
        /// taps are pressed one after the other as soon as a form other than the main form shows them. Returns the
        /// texts those dialogs showed (title and labels).
        /// </summary>
        public static System.Collections.Generic.List<string> Answering(Action a, params string[] taps)
        {
            var seen = new System.Collections.Generic.List<string>();
            int next = 0;
            int lastProgress = Environment.TickCount;
            bool busy = false;
            Ui(() =>
            {
                System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
                t.Interval = 150;
                t.Tick += delegate
                {
                    if (busy) return;
                    Form top = null;
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        if (f == main || !f.Visible) continue;
                        top = f;
                        string title = "[" + f.Text + "]";
                        if (!seen.Contains(title)) seen.Add(title);
                        foreach (Control c in Peldetix.Library.CE.Forms.ExtendedForm.GetAllChildControls(f))
                            if ((c is Label || c is TextBox) && !string.IsNullOrEmpty(c.Text) && !seen.Contains(c.Text)) seen.Add(c.Text);
                        if (next >= taps.Length) continue;
                        foreach (Control c in Peldetix.Library.CE.Forms.ExtendedForm.GetAllChildControls(f))
                        {
                            Button b = c as Button;
                            if (b != null && b.Visible && b.Enabled && b.Text.Replace("&", "").Trim().Equals(taps[next], StringComparison.OrdinalIgnoreCase))
                            {
                                next++;
                                lastProgress = Environment.TickCount;
                                // the tap runs from the message loop, not inside this tick
                                busy = true;
                                f.BeginInvoke(new Action(() => { busy = false; b.PerformClick(); }));
                                return;
                            }
                        }
                    }
                    // nothing left to press for 20 s: close the open dialog so the test fails instead of hanging
                    if (top != null && Environment.TickCount - lastProgress > 20000)
                    {
                        seen.Add("STUCK:" + top.Text + (next < taps.Length ? " waiting for " + taps[next] : "") + " buttons: " +
                                 string.Join(",", Peldetix.Library.CE.Forms.ExtendedForm.GetAllChildControls(top).OfType<Button>()
                                                  .Select(x => x.Text + (x.Visible ? "" : "(hidden)") + (x.Enabled ? "" : "(off)")).ToArray()));
                        lastProgress = Environment.TickCount;
                        top.Close();
                    }
                };
                t.Start();
                try { a(); }
                finally { t.Stop(); t.Dispose(); }
            });
            return seen;
        }

        /// <summary>Waits until cond holds or ms have passed.</summary>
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

    /// <summary>Helpers around one measurement of the main form (its buttons, its result snapshot, its files).</summary>
    static class Meas
    {
        public static DeviceControl DC { get { return DeviceControl.GetInstance(); } }

        public static DeviceControl.eDeviceStatus Status { get { return DC.Status; } }

        public static DeviceControl.MeasurementData Result
        {
            get { return App.Ui(() => (DeviceControl.MeasurementData)App.Field(App.Main, "_Result")); }
        }

        public static void WaitIdle()
        {
            App.WaitFor(() => Status == DeviceControl.eDeviceStatus.Off, 30000);
            App.WaitFor(() => App.Ui(() => ((System.Windows.Forms.Button)App.Field(App.Main, "btnStart")).Enabled), 10000);
        }

        /// <summary>Start as the button does; waits for the current to be on and a valid value on channel 1.</summary>
        public static void Start()
        {
            WaitIdle();
            App.Click("btnStart");
            if (!App.WaitFor(() => Status == DeviceControl.eDeviceStatus.On && Result.Ch[0].bValid && Result.Ch[0].dWidKorrLCTC > 0
                                   && Result.Ch[0].dWidKorrLCTC < 1e6, 40000))
                throw new TimeoutException("no measurement value, status " + Status);
            // Store is offered once the main form has shown a result
            if (!App.WaitFor(() => App.Ui(() => ((System.Windows.Forms.Button)App.Field(App.Main, "btnStore")).Enabled), 20000))
                throw new TimeoutException("Store not offered");
        }

        /// <summary>Stop as the button does (if a measurement runs) and wait until the current is off.</summary>
        public static void Stop()
        {
            if (Status != DeviceControl.eDeviceStatus.Off)
            {
                App.WaitFor(() => App.Ui(() => ((System.Windows.Forms.Button)App.Field(App.Main, "btnStop")).Enabled), 20000);
                App.Click("btnStop");
            }
            WaitIdle();
        }

        public static string ProfileLessFolder { get { return Peldetix.Firmware.WR.Profil.DataAdapters.DataAdapterProfileLess.Directory; } }

        /// <summary>Measurement files (one per started measurement) of the measurement without profile, newest last.</summary>
        public static string[] MeasurementFiles()
        {
            if (!Directory.Exists(ProfileLessFolder)) return new string[0];
            return Directory.GetFiles(ProfileLessFolder, "TC_*_*M.xml").OrderBy(f => File.GetLastWriteTimeUtc(f)).ThenBy(f => f).ToArray();
        }

        /// <summary>The result rows (DATARROW lines of WRResults) of a measurement file.</summary>
        public static string[][] ResultRows(string file)
        {
            string text = File.ReadAllText(file);
            int a = text.IndexOf("<WRResults>");
            int b = text.IndexOf("</WRResults>");
            if (a < 0 || b < a) return new string[0][];
            return Regex.Matches(text.Substring(a, b - a), "<DATARROW>(.*?)</DATARROW>").Cast<Match>()
                        .Select(m => m.Groups[1].Value.Split(',')).ToArray();
        }

        /// <summary>Column index of a WRResults column (from the DATAROWHEADER of the file).</summary>
        public static int Column(string file, string name)
        {
            string text = File.ReadAllText(file);
            int a = text.IndexOf("<WRResults>");
            Match m = Regex.Match(text.Substring(a), "<DATAROWHEADER>(.*?)</DATAROWHEADER>");
            return Array.IndexOf(m.Groups[1].Value.Split(','), name);
        }
    }
}
