using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Peldetix.Firmware.TR;
using Peldetix.Firmware.TR.FirmwareUpdate;
using Peldetix.Library.TR;
using Peldetix.Library.TR.Devices;
using Peldetix.Library.TR.DeviceControl;
using Xunit;

namespace FirmwareTR.Tests
{
    /// <summary>Setup with its service codes, the board firmware check and the firmware update mode (/FU).</summary>
    public class ModesTests
    {
        /// <summary>
        /// Runs a on the UI thread; meanwhile answer gets each open modal dialog (a timer, as a user would tap).
        /// Clicks that open further dialogs are posted (BeginInvoke), so the timer goes on answering.
        /// </summary>
        internal static void WithDialogs(Action a, Action<Form> answer)
        {
            App.Ui(() =>
            {
                Timer t = new Timer { Interval = 300 };
                t.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                        if (f.Visible && f.Modal) answer(f);
                };
                t.Start();
                try { a(); }
                finally { t.Stop(); t.Dispose(); }
            });
        }

        internal static void Post(Form f, string handler)
        {
            f.BeginInvoke((Action)(() => App.Call(f, handler, f, EventArgs.Empty)));
        }

        /// <summary>
        /// Setup (Main.btnSetup): a changed setting is kept with OK and saved to Firmware.cfg; the service mode
        /// button takes a code on the keypad, service code 2012 sets the CSV separator, an unknown code does nothing.
        /// </summary>
        [Fact]
        public void Setup_SavesSettings_AndServiceCodeSetsCsvSeparator()
        {
            Main m = App.Main;
            Config cfg = Config.GetInstance;
            bool autoPrint = cfg.AutoPrintResults.Value;
            string sep = cfg.CSVSep.Value;
            int step = 0;
            try
            {
                WithDialogs(() => App.Call(m, "btnSetup_Click", m, EventArgs.Empty), f =>
                {
                    if (f is Setup && step == 0)
                    {
                        step = 1;
                        ((CheckBox)App.Field(f, "chkAutoPrintResults")).Checked = !autoPrint;
                        Post(f, "btnServiceMode_Click");
                    }
                    else if (f is Peldetix.Library.CE.NumericKeyboard7 && step == 1)
                    {
                        step = 2;
                        f.BeginInvoke((Action)(() =>
                        {
                            foreach (string k in new[] { "2", "0", "1", "2", "#" })
                                f.Controls.OfType<Button>().First(b => b.Text == k).PerformClick();
                        }));
                    }
                    else if (f.GetType().Name == "MessageBoxForm" && step == 2)
                    {
                        step = 3;
                        // the message box keeps its own result: tap its OK button
                        f.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                    }
                    else if (f is Setup && step == 3)
                    {
                        step = 4;
                        Post(f, "btnOK_Click");
                    }
                });
                Assert.Equal(4, step);
                Assert.Equal("\t", cfg.CSVSep.Value);
                Assert.Equal(!autoPrint, cfg.AutoPrintResults.Value);
                string saved = File.ReadAllText(Path.Combine(App.SDCard, "Config", "Firmware.cfg"));
                Assert.Contains("AutoPrintResults=" + !autoPrint, saved, StringComparison.OrdinalIgnoreCase);

                // a code no entry has
                step = 0;
                DialogResult r = DialogResult.None;
                WithDialogs(() => r = new ServiceCode().ShowDialog(), f =>
                {
                    if (f is Peldetix.Library.CE.NumericKeyboard7 && step++ == 0)
                        f.BeginInvoke((Action)(() =>
                        {
                            foreach (string k in new[] { "5", "5", "5", "#" })
                                f.Controls.OfType<Button>().First(b => b.Text == k).PerformClick();
                        }));
                });
                Assert.Equal(DialogResult.No, r);
            }
            finally
            {
                App.Ui(() => { cfg.CSVSep.Value = sep; cfg.AutoPrintResults.Value = autoPrint; cfg.Save(); });
            }
        }

        /// <summary>
        /// Setup > Language (Main's Setup button, then the Language button): the language list opens, the language
        /// chosen with OK is stored in Firmware.cfg; the question to restart now is answered No.
        /// </summary>
        [Fact]
        public void Setup_Language_ChoiceIsStored()
        {
            Main m = App.Main;
            Config cfg = Config.GetInstance;
            string lang = cfg.Language;
            int step = 0, t0 = Environment.TickCount;
            Exception error = null;
            // local mode (host tests leave it remote, where the restart question goes to the PC and counts as Yes)
            Assert.Equal("*0 ok", Peldetix.Firmware.TR.Drivers.DrvHost.HostDrv.CreateInstance().Execute("SL"));
            try
            {
                WithDialogs(() => ((Button)App.Field(m, "btnSetup")).PerformClick(), f =>
                {
                    if (f is Setup && step == 0)
                    {
                        step = 1;
                        Control b = (Control)App.Field(f, "btnLanguage");
                        f.BeginInvoke((Action)(() =>
                        {
                            try { App.Call(b, "OnClick", EventArgs.Empty); }
                            catch (TargetInvocationException e) { error = e.InnerException; }
                        }));
                    }
                    else if (f is Setup && step < 3 && Environment.TickCount - t0 > 20000)
                        f.Close();      // no language list or no question came
                    else if (f is Peldetix.Library.CE.Settings.LanguageSetup && step == 1)
                    {
                        step = 2;
                        ListBox list = (ListBox)App.Field(f, "lstLanguage");
                        list.SelectedIndex = list.Items.IndexOf("Deutsch");
                        f.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                    }
                    else if (f.GetType().Name == "MessageBoxForm" && step == 2)
                    {
                        step = 3;
                        f.Controls.OfType<Button>().First(b => b.Text == "No").PerformClick();
                    }
                    else if (f is Setup && step == 3)
                    {
                        step = 4;
                        Button ok = (Button)App.Field(f, "btnOK");
                        f.BeginInvoke((Action)(() => ok.PerformClick()));
                    }
                });
                Assert.Null(error);
                Assert.Equal(4, step);
                Assert.Equal("de", cfg.Language);
                Assert.Contains("Language=de", File.ReadAllText(Path.Combine(App.SDCard, "Config", "Firmware.cfg")));
            }
            finally
            {
                App.Ui(() => { cfg.Language = lang; cfg.Save(); });
            }
        }

        /// <summary>
        /// The measuring-board check at start (H8Updater): the newest update file that differs from the board's
        /// version is picked, the one equal to it is removed; with only the board's own version nothing is flashed.
        /// </summary>
        [Fact]
        public void H8Updater_PicksNewerBoardFirmware_SkipsTheRunningOne()
        {
            App.Main.ToString();
            string dir = Path.Combine(App.SDCard, "UPDATE");
            Directory.CreateDirectory(dir);
            foreach (string f in Directory.GetFiles(dir, "*.a20*")) File.Delete(f);
            string same = Path.Combine(dir, "80045-1.00.a20"), newer = Path.Combine(dir, "80045-1.20.a20");
            File.WriteAllText(same, "S0");
            File.WriteAllText(newer, "S0");

            string picked = new H8Updater("COM99", new TRMark3()).GetNewestA20(1.00f);
            Assert.EndsWith("80045-1.20.a20", picked);
            Assert.False(File.Exists(same));

            // the board runs 1.20 already: the file goes, no loader is started (no port opened)
            H8Updater.Update("COM99", new TRMark3(), TRTypes.eTypes.TRMk3, 1.20f);
            Assert.Empty(Directory.GetFiles(dir, "*.a20*"));
        }

        /// <summary>
        /// Command line "/fu": the update zip on the USB key is offered, and the chosen one is unpacked into the
        /// update folder for the loader.
        /// </summary>
        [Fact]
        public void CommandLineFU_UnpacksTheUpdateFromTheUsbKey()
        {
            App.Main.ToString();
            string zip = Path.Combine(App.UsbKey, "Peldetix.Firmware.TR.Update.4.0.0.0.zip");
            using (ZipOutputStream z = new ZipOutputStream(File.Create(zip)))
            {
                z.PutNextEntry(new ZipEntry("Peldetix.Firmware.TR.exe"));
                byte[] b = System.Text.Encoding.ASCII.GetBytes("new firmware");
                z.Write(b, 0, b.Length);
            }
            MethodInfo entry = typeof(Main).Assembly.GetType("Peldetix.Firmware.TR.Startup").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            try
            {
                WithDialogs(() => entry.Invoke(null, new object[] { new[] { "/fu" } }), f =>
                {
                    if (f is Peldetix.Library.CE.FirmwareUpdate.FirmwareUpdateSelector)
                    {
                        ((ListBox)App.Field(f, "lstVersion")).SelectedIndex = 0;
                        f.DialogResult = DialogResult.OK;
                    }
                });
                Assert.Equal("new firmware", File.ReadAllText(Path.Combine(App.SDCard, "UPDATE", "Peldetix.Firmware.TR.exe")));
            }
            finally
            {
                File.Delete(zip);
            }
        }

        static void Keys(Form f, string code)
        {
            f.BeginInvoke((Action)(() =>
            {
                foreach (char k in code)
                    f.Controls.OfType<Button>().First(b => b.Text == k.ToString()).PerformClick();
            }));
        }

        /// <summary>
        /// Service login 131199 opens the DebugMonitor: it shows the system info (program path, files with their
        /// versions); the simulated device chosen in its Config menu is saved to Firmware.cfg when it closes.
        /// </summary>
        [Fact]
        public void ServiceLogin_DebugMonitorShowsSystemInfo_AndSavesTheSimulatedDevice()
        {
            Main m = App.Main;
            Config cfg = Config.GetInstance;
            TRTypes.eTypes before = cfg.SimulationDevice;
            string info = null;
            int step = 0;
            try
            {
                WithDialogs(() => new ServiceCode().ShowDialog(), f =>
                {
                    if (f is Peldetix.Library.CE.NumericKeyboard7 && step == 0)
                    {
                        step = 1;
                        Keys(f, "131199#");
                    }
                    else if (f is DebugMonitor && step == 1)
                    {
                        step = 2;
                        info = ((TextBox)App.Field(f, "txtInfo")).Text;
                        f.BeginInvoke((Action)(() =>
                        {
                            App.Call(f, "mnuConfigSimDevTR3_Click", f, EventArgs.Empty);
                            f.Close();
                        }));
                    }
                });
                Assert.Equal(2, step);
                Assert.Contains("Application Path:", info);
                Assert.Contains("Peldetix.Firmware.TR.exe (", info);
                // the first start's simulated device is a TR Mark III rack: the rack mark stays with the TR3
                Assert.Equal(TRTypes.eTypes.TR3Rack, cfg.SimulationDevice);
                Assert.True(cfg.Simulation.Value);
                string saved = File.ReadAllText(Path.Combine(App.SDCard, "Config", "Firmware.cfg"));
                Assert.Contains("SimulationDevice=" + (int)TRTypes.eTypes.TR3Rack, saved);
            }
            finally
            {
                App.Ui(() => { cfg.SimulationDevice = before; cfg.Save(); });
            }
        }

        /// <summary>
        /// The relay tester (F-mode, RelaisSetter) on a TR board: the relay combination chosen in the relay setter
        /// is set on the board (XS with the H and X relay codes) when Go measures, and the ratio is shown.
        /// </summary>
        [Fact]
        public void RelaisSetter_SetsTheChosenRelaysOnTheBoard_AndShowsTheRatio()
        {
            Main m = App.Main;
            TRBoardStandIn board = new TRBoardStandIn { Ratio = 12.5f };
            DeviceControl_Dev_Init init = new DeviceControl_Dev_Init("TRBOARD_STANDIN");
            init.Drv.SerPort = board;
            DeviceControlDev dc = DeviceControlDev.GetInstance();
            dc.Initialize(init);
            dc.Initialize2();
            try
            {
                Assert.True(App.WaitFor(() => dc.cActState.Minor == Status.eMinorState.Ready && dc.boolReadSysInfo == ExecState.Finished_Ok, 20000), "board ready");
                int step = 0;
                string ratio = null, relais = null;
                bool goEnabled = false;
                WithDialogs(() => new Peldetix.Firmware.TR.RelaisSetter.Measure(false, dc).ShowDialog(), f =>
                {
                    if (f is Peldetix.Firmware.TR.RelaisSetter.cRelaisSetter && step == 0)
                    {
                        step = 1;
                        // H1 stays '1', H2 from '-' to '1', H0 stays '0'
                        Control panelH = (Control)App.Field(f, "relaisPanelH");
                        ((Button[])App.Field(panelH, "btnH"))[1].PerformClick();
                        ((Button)App.Field(f, "btnSet")).PerformClick();
                    }
                    else if (f is Peldetix.Firmware.TR.RelaisSetter.Measure && step == 1)
                    {
                        step = 2;
                        relais = ((Label)App.Field(f, "lblMeasurement")).Text;
                        goEnabled = ((Button)App.Field(f, "btnStart")).Enabled;
                        Post(f, "btnStart_Click");
                    }
                    else if (f is Peldetix.Library.CE.Forms.MessageBox2 && step < 3)
                    {
                        // a board message shown by the main form (the stand-in's calibration warning): OK
                        f.DialogResult = DialogResult.OK;
                    }
                    else if (f is Peldetix.Firmware.TR.RelaisSetter.Measure && step == 2 && board.Commands.Contains("XO1"))
                    {
                        string t = ((Label)App.Field(f, "lblTurnRatioVal")).Text;
                        if (t == "-") return;
                        step = 3;
                        ratio = t;
                        Post(f, "btnClose_Click");
                    }
                    else if (f.GetType().Name == "MessageBoxForm" && step == 3)
                    {
                        step = 4;
                        f.Controls.OfType<Button>().First(b => b.Text == "Yes").PerformClick();
                    }
                });
                Assert.Equal(4, step);
                Assert.True(goEnabled);
                Assert.StartsWith("Relais:", relais);
                Assert.Contains("XS11-0100", board.Commands);
                Assert.Contains("12.5", ratio);
            }
            finally
            {
                DeviceControlDev.ClearInstance();
            }
        }
    }
}
