/*
 * Shared helpers for the tests. DialogCloser answers modal windows from a WinForms timer that
 * ticks inside the dialog's own message loop. FormHelp finds controls and pumps messages while
 * waiting. TempDir gives each user a fresh folder. TestBoard and TestConfig adapt the library's
 * board and configuration base classes to folders and values the tests control. A DialogCloser
 * must be created before the blocking call and disposed after it, and its timer only fires while
 * messages are being pumped.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Peldetix.Library.CE.BaseBoards;
using Peldetix.Library.CE.Settings;

namespace LibraryCE.Tests
{
    /// <summary>
    /// Schliesst ein modales Fenster, sobald es offen ist: ein WinForms-Timer (läuft in der
    /// Nachrichtenschleife von ShowDialog) sucht das erste offene Formular, das match erfüllt, und
    /// führt action darauf aus.
    /// </summary>
    public sealed class DialogCloser : IDisposable
    {
        /// <summary>
        /// A WinForms timer rather than a threading timer, so Tick runs on the UI thread and the
        /// action may touch the form directly.
        /// </summary>
        private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
        public Form Seen { get; private set; }

        public DialogCloser(Func<Form, bool> match, Action<Form> action, int delayMs = 300)
        {
            int start = Environment.TickCount;
            _timer.Interval = 50;
            _timer.Tick += delegate
            {
                // Ticks during the first delayMs are ignored so the dialog can finish opening;
                // with the defaults (50 ms interval, 300 ms delay) the search starts after about
                // six ticks.
                if (Environment.TickCount - start < delayMs) return;
                foreach (Form f in Application.OpenForms)
                {
                    // Only visible forms count, and the first match in Application.OpenForms wins.
                    if (f.Visible && match(f))
                    {
                        // Stopping before the action means it runs at most once, even if the
                        // action itself pumps messages.
                        _timer.Stop();
                        Seen = f;
                        action(f);
                        return;
                    }
                }
            };
            _timer.Start();
        }

        public static DialogCloser For<T>(Action<T> action, int delayMs = 300) where T : Form
        {
            // Matches the first visible form of type T or a subclass of it.
            return new DialogCloser(f => f is T, f => action((T)f), delayMs);
        }

        public void Dispose()
        {
            // Also stops the timer when no form ever matched, so it cannot act on a later test's
            // windows.
            _timer.Stop();
            _timer.Dispose();
        }
    }

    public static class FormHelp
    {
        /// <summary>
        /// Depth-first: each child is tested, then its subtree, before the next sibling. The root
        /// itself is never tested, a null name accepts any control of type T, and null is returned
        /// when nothing matches.
        /// </summary>
        public static T Find<T>(Control root, string name = null) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                if (c is T && (name == null || c.Name == name)) return (T)c;
                T inner = Find<T>(c, name);
                if (inner != null) return inner;
            }
            return null;
        }

        /// <summary>Lässt Nachrichten laufen, bis cond gilt oder timeoutMs vergangen ist.</summary>
        public static bool WaitFor(Func<bool> cond, int timeoutMs)
        {
            int end = Environment.TickCount + timeoutMs;
            while (!cond())
            {
                // Comparing the difference with zero keeps the deadline correct when TickCount
                // wraps past int.MaxValue.
                if (Environment.TickCount - end > 0) return false;
                // DoEvents lets timers and painting run while the UI thread waits.
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }
    }

    /// <summary>Ein Ordner unter /tmp, der am Ende gelöscht wird.</summary>
    public sealed class TempDir : IDisposable
    {
        public string Path { get; private set; }

        public TempDir()
        {
            // A GUID in "N" format gives every instance its own folder, so tests cannot see each
            // other's files.
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "libce_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        /// <summary>
        /// Builds the path of a name inside the folder without creating anything.
        /// </summary>
        public string this[string name] { get { return System.IO.Path.Combine(Path, name); } }

        public void Dispose()
        {
            // Deletion errors are swallowed so Dispose never fails a test.
            try { Directory.Delete(Path, true); } catch { }
        }
    }

    /// <summary>
    /// Das Board dieses Rechners, wie eine Firmware es bei fehlender Erkennung wählt: das
    /// NullBoard der Bibliothek mit Laufwerksordnern unter root.
    /// </summary>
    public sealed class TestBoard : NullBoard, IBaseBoard
    {
        private readonly string _root;
        public int Reboots;

        public TestBoard(string root) { _root = root; }

        /// <summary>
        /// The firmware path is the test root with a trailing slash.
        /// </summary>
        public override string PathFirmware { get { return _root + "/"; } }
        /// <summary>
        /// The configuration folder is "Config" below the disk path inherited from NullBoard.
        /// </summary>
        public string PathConfig { get { return System.IO.Path.Combine(PathDisk, "Config"); } }
        /// <summary>
        /// Only counts the calls, so a test can check that a reboot was requested without
        /// restarting anything.
        /// </summary>
        public override void Reboot(bool cold) { Reboots++; }
        protected override void CreateFirmwareShortcut() { }
        protected override string WallPaperPath { get { return string.Empty; } }
        protected override string WallPaperResourceName { get { return string.Empty; } }
        protected override string[] WallPaperRemove { get { return new string[0]; } }
    }

    /// <summary>
    /// Konfiguration einer Firmware in klein: eigene Einträge neben denen der Bibliothek, Datei
    /// und Abschnitt frei wählbar.
    /// </summary>
    public sealed class TestConfig : Config
    {
        private readonly string _file;
        /// <summary>
        /// Count defaults to 3 within the range 0 to 10.
        /// </summary>
        public readonly CfgInt32 Count = new CfgInt32("Count", 3, 0, 10);
        public readonly CfgString Name = new CfgString("Name", "WR50", "WR50");
        public readonly CfgFloat Factor = new CfgFloat("Factor", 1.5f);
        public readonly CfgBool Simulation = new CfgBool("Simulation", false);
        public string LogFileName;
        public int Loaded, Saved;

        public TestConfig(string file)
        {
            _file = file;
            // Registers the test entries in ArrConfig next to the library's own.
            ArrConfig.Add(new Cfg[] { Count, Name, Factor, Simulation });
            // Stores this instance in the base field _config, so base-class code reading it sees
            // the test configuration.
            _config = this;
        }

        protected override string CONFIG_FILE { get { return _file; } }
        protected override string CONFIG_GROUP { get { return "TEST"; } }
        public override string GetLogFileName { get { return LogFileName; } }
        public override string SerialNumber { get { return "12345"; } }
        public override int iSerialNumber { get { return 12345; } }
        public override Version GetApplicationVersion { get { return new Version(3, 1, 0, 0); } }
        public override bool IsEvalBoard { get { return false; } }
        public override LanguageDefinition[] GetAvailableLanguages() { return new LanguageDefinition[0]; }
        /// <summary>
        /// Load and save only count their calls; nothing is written to disk.
        /// </summary>
        protected override void LoadConfiguration() { Loaded++; }
        protected override void SafeConfiguration() { Saved++; }
        public override void ResetValuesApp() { }
        protected override void MakesVersionUpdates() { }
    }
}
