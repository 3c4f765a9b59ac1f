using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Peldetix.DataAdapter;
using Peldetix.Firmware.WR50;
using Peldetix.Library.CE.SIP.WR;
using Xunit;

namespace FirmwareWR50.Tests
{
    /// <summary>Jobs on the firmware's screens as the user taps them: the stored results' details, the units keypad.</summary>
    public class UserPathTests
    {
        /// <summary>
        /// Runs start on the UI thread; meanwhile step gets each shown dialog every 200 ms, as a user taps them.
        /// After 60 s the dialogs still open are closed, so a path that stops fails instead of hanging.
        /// </summary>
        static void Drive(Action start, Action<Form> step)
        {
            App.Ui(() =>
            {
                int begun = Environment.TickCount;
                Timer t = new Timer { Interval = 200 };
                t.Tick += delegate
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x != App.Main && x.Visible).ToArray())
                    {
                        if (Environment.TickCount - begun > 60000) f.Close();
                        else step(f);
                    }
                };
                t.Start();
                try { start(); }
                finally { t.Stop(); t.Dispose(); }
            });
        }

        /// <summary>Show results > Details: the Rmeas column shows each reading's measured resistance.</summary>
        [Fact]
        public void Details_ShowsTheMeasuredResistance()
        {
            App.Main.ToString();
            ResultsTests.MeasureAndStore();
            List<string> shown = new List<string>();
            string expected = null;
            int step = 0;
            Drive(() => ((Button)App.Field(App.Main, "btnShowResults")).PerformClick(), f =>
            {
                if (f is ResultOpenDetails3 && step == 0)
                {
                    step = 1;
                    f.BeginInvoke((Action)(() => ((Button)App.Field(f, "btnShowDetails")).PerformClick()));
                }
                else if (f is ResultOpenDetails3 && step == 1)
                {
                    var grid = (Resco.Controls.SmartGrid.SmartGrid)App.Field(f, "smgDetails");
                    var rows = grid.DataSource as List<TrafoProfilStructure.WRResultsRow>;
                    if (rows == null || rows.Count == 0) return;
                    step = 2;
                    // what the grid draws in the Rmeas column (the firmware's own CustomizeCell has run before)
                    var rmeas = (Resco.Controls.SmartGrid.Column)App.Field(f, "cR1meas");
                    grid.CustomizeCell += (s, e) => { if (!e.Cell.Header && e.Cell.Column == rmeas) shown.Add(e.Cell.Text); };
                    grid.Refresh();
                    expected = rows[0].Rpre;
                    f.BeginInvoke((Action)(() =>
                    {
                        ((Button)App.Field(f, "btnShowHeader")).PerformClick();
                        ((Button)App.Field(f, "btnClose")).PerformClick();
                    }));
                }
            });
            Assert.Equal(2, step);
            Assert.False(string.IsNullOrEmpty(expected));
            Assert.NotEmpty(shown);
            Assert.Equal(expected, shown[0]);
        }

        /// <summary>
        /// Setup, "Show Rx as Temp": a tap on channel 1's cold resistance opens the units keypad; "12.5 m" typed
        /// there and its close key give 12.5 mΩ, which OK keeps in the settings.
        /// </summary>
        [Fact]
        public void SetupColdResistance_TakesAValueFromTheUnitsKeypad()
        {
            Main m = App.Main;
            Config cfg = Config.GetInstance;
            float before = cfg.HRTRCold1.Value;
            bool corr = cfg.TempCorrEnabled.Value, show = cfg.TempShowTempEnabled.Value;
            int step = 0;
            try
            {
                Drive(() => ((Button)App.Field(m, "btnSetup")).PerformClick(), f =>
                {
                    if (f is Setup && step == 0)
                    {
                        step = 1;
                        f.BeginInvoke((Action)(() =>
                        {
                            // temperature mode "Show Rx as Temp" (the third), then channel 1's cold resistance
                            ((ComboBox)App.Field(f, "cbxTempMode")).SelectedIndex = 2;
                            App.Call(App.Field(f, "textBox2Num1"), "OnClick", EventArgs.Empty);
                        }));
                    }
                    else if (f is SIPNumericUnits && step == 1)
                    {
                        step = 2;
                        SIPNumericUnits keypad = (SIPNumericUnits)f;
                        f.BeginInvoke((Action)(() =>
                        {
                            keypad.TextBox.Text = "12.5 m";
                            // the close key in the keypad's top row
                            Control keys = (Control)App.Field(keypad, "picKeyboard");
                            App.Call(keys, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 80, 17, 0));
                            App.Call(keys, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 80, 17, 0));
                        }));
                    }
                    else if (f is Setup && step == 2 && !Application.OpenForms.OfType<SIPNumericUnits>().Any(x => x.Visible))
                    {
                        step = 3;
                        f.BeginInvoke((Action)(() => ((Button)App.Field(f, "btnOK")).PerformClick()));
                    }
                });
                Assert.Equal(3, step);
                Assert.Equal(0.0125f, cfg.HRTRCold1.Value, 6);
            }
            finally
            {
                cfg.HRTRCold1.Value = before;
                cfg.TempCorrEnabled.Value = corr;
                cfg.TempShowTempEnabled.Value = show;
            }
        }
    }
}
