using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Peldetix.Firmware;
using Peldetix.Firmware.ArchiveManager;
using Peldetix.Firmware.CT1;
using Peldetix.Firmware.CT1.Res;
using Peldetix.Firmware.CT1.Settings;
using Peldetix.Firmware.DataAdapters;
using Xunit;

namespace FirmwareCT1.Tests
{
    /// <summary>Jobs on the firmware's screens as the user taps them: Setup's command bar, the archive's export, the serial in the results.</summary>
    public class UserPathTests
    {
        /// <summary>The control a tap at the middle of c hits in the window of form f (null: the point lies outside the window).</summary>
        static Control Hit(Form f, Control c)
        {
            Point p = f.PointToClient(c.PointToScreen(new Point(c.Width / 2, c.Height / 2)));
            if (!f.ClientRectangle.Contains(p)) return null;
            Control hit = f;
            for (Control next; (next = hit.GetChildAtPoint(p, GetChildAtPointSkip.Invisible)) != null; hit = next)
                p = next.PointToClient(hit.PointToScreen(p));
            return hit;
        }

        /// <summary>Setup: the command bar below the tabs lies in the window, and a tap on OK closes Setup.</summary>
        [Fact]
        public void SetupOkIsInTheWindowAndCloses()
        {
            Main m = App.Main;
            IAsyncResult r = App.Begin(() => ((Button)App.Field(m, "btnSetup")).PerformClick());
            Form setup = App.Dialog<Setup>();
            Button ok = (Button)App.Field(setup, "btnOK");
            Assert.Same(ok, App.Ui(() => Hit(setup, ok)));
            App.Ui(() => ok.PerformClick());
            App.End(r);
            Assert.False(App.Ui(() => setup.Visible));
        }

        /// <summary>
        /// Archive with the USB key attached: on the device's tab, Select all offers Export, which copies the
        /// transformers to the key (PELDETIX\DATA).
        /// </summary>
        [Fact]
        public void ArchiveExportIsOfferedOnTheDeviceTab()
        {
            Main m = App.Main;
            if (App.Ui(() => DataAdapterDeviceFast.GetInstance.Transformers.Length) == 0)
                new ArchiveTests().SaveStoresMeasurementInDeviceArchive();
            string data = Path.Combine(App.UsbKey, "PELDETIX", "DATA");
            if (Directory.Exists(data)) Directory.Delete(data, true);

            IAsyncResult r = App.Begin(() => ((Button)App.Field(m, "btnArchive")).PerformClick());
            Form sel = App.Dialog<SelectTrafoBase>();
            App.Ui(() =>
            {
                // the device's tab is the left one of the two
                App.Call(App.Field(sel, "tpcTrafos"), "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 40, 20, 0));
                ((Button)App.Field(sel, "btnSelectAll")).PerformClick();
            });
            Button export = (Button)App.Field(sel, "btnExport");
            Assert.True(App.Ui(() => export.Visible && export.Enabled), "Export not offered");
            IAsyncResult x = App.Begin(() => export.PerformClick());
            App.Answer(App.DialogWith(MainRes.Result_SuccessfullyExportedTitle), DialogResult.OK);
            App.End(x);
            App.Answer(sel, DialogResult.Cancel);
            App.End(r);

            Assert.NotEmpty(Directory.GetFiles(data, "Profil.xml", SearchOption.AllDirectories));
        }

        /// <summary>
        /// A measurement's header (FlashDisk\MEASUREMENT\Measurement.xml, which the result view, printout and CSV
        /// read) names the device by its serial as the board gives it, with one dash.
        /// </summary>
        [Fact]
        public void MeasurementHeaderHasTheSerialWithOneDash()
        {
            MeasurementSteps.EnsureResults();
            string measurement = File.ReadAllText(Path.Combine(App.FlashDisk, "MEASUREMENT", "Measurement.xml"));
            Assert.Contains(",342-099,CT-T1,", measurement);
        }
    }
}
