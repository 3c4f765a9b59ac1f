using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Peldetix.DataAdapter;
using Peldetix.Firmware.TR;
using Peldetix.Firmware.TR.DataAdapters;
using Peldetix.Firmware.TR.MeasurementData;
using Peldetix.Firmware.TR.MeasurementData.Chart;
using Peldetix.Library.CE.Forms;
using Xunit;

namespace FirmwareTR.Tests
{
    /// <summary>Jobs on the firmware's screens as the user taps them: loading from the archive, saving a chart to the USB key.</summary>
    public class UserPathTests
    {
        /// <summary>A control of a form, declared there or in a base form.</summary>
        static T Ctl<T>(object form, string name)
        {
            for (Type t = form.GetType(); t != null; t = t.BaseType)
            {
                System.Reflection.FieldInfo fi = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
                if (fi != null) return (T)fi.GetValue(form);
            }
            throw new MissingFieldException(name);
        }

        /// <summary>Taps the button with that text on a message box (false: it has none).</summary>
        static bool Tap(Form box, string text)
        {
            Button b = box.Controls.OfType<Button>().FirstOrDefault(x => x.Visible && x.Text == text);
            if (b != null) b.PerformClick();
            return b != null;
        }

        /// <summary>
        /// Archive: a transformer tapped in the device's list is loaded with Load while the main screen still
        /// shows the results of the transformer it replaces; the firmware goes on with the loaded one.
        /// </summary>
        [Fact]
        public void ArchiveLoad_LoadsTheTappedTransformer()
        {
            Main m = App.Main;
            ArchiveTests.NewYnd(m, "LoadTrafo", 1);
            App.Ui(() => Archive.SaveCurrentTransformer());
            ArchiveTests.NewYnd(m, "OtherTrafo", 1);
            int step = 0;
            ModesTests.WithDialogs(() => ((Button)App.Field(m, "btnInOut")).PerformClick(), f =>
            {
                if (f is SelectTrafoTR && step == 0)
                {
                    step = 1;
                    f.BeginInvoke((Action)(() =>
                    {
                        // the device's tab (left), the transformer's row, Load
                        App.Call(App.Field(f, "tpcTrafos"), "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 40, 20, 0));
                        var grid = (Resco.Controls.SmartGrid.SmartGrid)App.Field(f, "sgInternTrafos");
                        int i = Array.FindIndex((DataRow[])grid.DataSource, r => ((TrafoProfilStructure.ProfilesRow)r).Name == "LoadTrafo");
                        grid.TopmostRowIndex = i;
                        int y = grid.ColumnHeaderHeight + (i - grid.TopmostRowIndex) * grid.RowHeight + grid.RowHeight / 2;
                        App.Call(grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 20, y, 0));
                        ((Button)App.Field(f, "btnLoad")).PerformClick();
                    }));
                }
            });
            Assert.Equal(1, step);
            Assert.Equal("LoadTrafo", App.Ui(() => DataAdapterMeasurement.GetInstance.Profil.Name));
            Assert.Equal(3, App.Ui(() => m.CurrentResults.Length));
        }

        /// <summary>
        /// Info > Diagram > Save with the USB key ("USB HD") attached: the ratio and deviation charts are saved
        /// as PNG files in PELDETIX\DIAGRAMS\&lt;transformer&gt; on the key.
        /// </summary>
        [Fact]
        public void ChartSave_WritesThePicturesToTheUsbKey()
        {
            Main m = App.Main;
            ArchiveTests.NewYnd(m, "ChartTrafo", 1);
            string diagrams = Path.Combine(App.UsbKey, "PELDETIX", "DIAGRAMS");
            string said = null;
            int step = 0;
            ModesTests.WithDialogs(() => ((Button)App.Field(m, "btnTransformer")).PerformClick(), f =>
            {
                if (f is MessageBox2 && step == 2)
                {
                    step = 3;
                    said = ((TextBox)App.Field(f, "textBox1")).Text;
                    f.BeginInvoke((Action)(() => { if (!Tap(f, "Cancel")) Tap(f, "OK"); }));
                }
                else if (f is ShowChart && step == 1)
                {
                    step = 2;
                    f.BeginInvoke((Action)(() => ((Button)App.Field(f, "btnSave")).PerformClick()));
                }
                else if (f is ShowChart && step == 3)
                {
                    step = 4;
                    f.BeginInvoke((Action)(() => ((Button)App.Field(f, "btnClose")).PerformClick()));
                }
                else if (f is BaseTransformerView && step == 0)
                {
                    step = 1;
                    f.BeginInvoke((Action)(() => Ctl<Button>(f, "btnDiagram").PerformClick()));
                }
                else if (f is BaseTransformerView && step == 4)
                {
                    step = 5;
                    f.BeginInvoke((Action)(() => Ctl<Button>(f, "btnOK").PerformClick()));
                }
            });
            Assert.Equal(5, step);
            string[] saved = Directory.Exists(diagrams) ? Directory.GetFiles(Path.Combine(diagrams, "ChartTrafo"), "*.png") : new string[0];
            Assert.True(saved.Any(s => s.EndsWith("_ChartRatio.png")) && saved.Any(s => s.EndsWith("_ChartDeviation.png")), said);
        }
    }
}
