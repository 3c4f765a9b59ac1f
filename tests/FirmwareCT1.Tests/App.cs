using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Peldetix.Firmware;
using Peldetix.Firmware.CT1;
using Peldetix.Stubs.FlashBoardDevice;
using Xunit;

namespace FirmwareCT1.Tests
{
    /// <summary>
    /// The CT1 firmware as the program starts it on a desktop (CT1NullBoard): the board folders ("FlashDisk", "SD Card",
    /// "USB HD") beside the libraries, FlashDisk\Config\ctt1.cfg, and the main form on its own UI thread. The main
    /// board (COM2), the PC host link (COM1) and the thermal printer (COM3) are pseudo-terminals linked into the
    /// current folder before the form starts, as the board's ports say.
    /// </summary>
    static class App
    {
        static Main main;
        static Exception startError;
        public static BoardLine Board;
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
            File.WriteAllText(Path.Combine(FlashDisk, "Config", "ctt1.cfg"), "[CT-T1]\r\nSimulation=False\r\n");

            Board = new BoardLine("COM2");
            HostLine = new Pty("COM1");
            PrinterLine = new Pty("COM3");
            HostLine.Listen();
            PrinterLine.Listen();

            ManualResetEvent loaded = new ManualResetEvent(false);
            Thread ui = new Thread(() =>
            {
                try
                {
                    // Main shows itself in its constructor, so OnLoad (device control, host driver, data adapter)
                    // has run when GetInstance returns.
                    main = Main.GetInstance();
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
            if (!loaded.WaitOne(90000))
                startError = new TimeoutException("main form not loaded");
            if (startError == null)
            {
                // the deferred start-up work (InitAuslagerung) has run after these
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

        /// <summary>Starts a (modal) step on the UI thread without waiting for it.</summary>
        public static IAsyncResult Begin(Action a)
        {
            return main.BeginInvoke(a);
        }

        public static void End(IAsyncResult r, int ms = 30000)
        {
            Assert.True(r.AsyncWaitHandle.WaitOne(ms), "UI step did not finish");
            main.EndInvoke(r);
        }

        /// <summary>Waits for an open form of type T (a dialog the step has shown) and returns it.</summary>
        public static T Dialog<T>(int ms = 20000) where T : Form
        {
            T f = null;
            Assert.True(WaitFor(() => (f = Ui(() => Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible))) != null, ms),
                "no " + typeof(T).Name + " shown; open: " + OpenForms());
            return f;
        }

        /// <summary>Waits for an open dialog whose text or controls contain the given text.</summary>
        public static Form DialogWith(string text, int ms = 20000)
        {
            Form f = null;
            Assert.True(WaitFor(() => (f = Ui(() => Application.OpenForms.Cast<Form>()
                .FirstOrDefault(x => x.Visible && x != main && (x.Text.Contains(text) || Texts(x).Any(t => t.Contains(text)))))) != null, ms),
                "no dialog with '" + text + "'; open: " + OpenForms());
            return f;
        }

        /// <summary>Answers the on-screen keyboard (TextInput) the step has opened: types text, then OK.</summary>
        public static void EnterText(string text)
        {
            var f = Dialog<Peldetix.Library.CE.Controls.SIPTR.TextInput>();
            Ui(() =>
            {
                ((TextBox)Field(f, "textBox1")).Text = text;
                f.DialogResult = DialogResult.OK;
            });
            WaitFor(() => !Ui(() => f.Visible), 5000);
        }

        /// <summary>The open forms with their texts (for failure messages).</summary>
        public static string OpenForms()
        {
            return Ui(() => string.Join(" | ", Application.OpenForms.Cast<Form>().Where(f => f.Visible)
                .Select(f => f.GetType().Name + " '" + f.Text + "' " + string.Join(",", Texts(f)))));
        }

        static System.Collections.Generic.IEnumerable<string> Texts(Control c)
        {
            foreach (Control d in c.Controls)
            {
                if ((d is Label || d is TextBox) && !string.IsNullOrEmpty(d.Text)) yield return d.Text.Trim();
                foreach (string t in Texts(d)) yield return t;
            }
        }

        /// <summary>Answers a message box or dialog as its button with that result would.</summary>
        public static void Answer(Form f, DialogResult result)
        {
            Ui(() => { f.DialogResult = result; });
        }

        /// <summary>The control below root whose text is the given text.</summary>
        public static Control Find(Control root, string text)
        {
            foreach (Control c in root.Controls)
            {
                if (c.Text == text) return c;
                Control d = Find(c, text);
                if (d != null) return d;
            }
            return null;
        }

        /// <summary>Clicks the control with the given text on form f (on the UI thread).</summary>
        public static void Click(Form f, string text)
        {
            Ui(() =>
            {
                Control c = Find(f, text);
                Assert.True(c != null, "no '" + text + "' on " + f.GetType().Name);
                Button b = c as Button;
                if (b != null) b.PerformClick();
                else Call(c, "OnClick", EventArgs.Empty);
            });
        }

        public static object Field(object o, string name)
        {
            Type t = o as Type ?? o.GetType();
            for (; t != null; t = t.BaseType)
            {
                FieldInfo fi = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                if (fi != null) return fi.GetValue(o is Type ? null : o);
            }
            throw new MissingFieldException(name);
        }

        public static object Call(object o, string name, params object[] args)
        {
            Type t = o as Type ?? o.GetType();
            for (; t != null; t = t.BaseType)
            {
                MethodInfo mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                if (mi != null) return mi.Invoke(o is Type ? null : o, args);
            }
            throw new MissingMethodException(name);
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
}
