using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Peldetix.Firmware;
using Peldetix.Firmware.CT1;
using Peldetix.Firmware.CT1.Settings;
using Peldetix.Library.CE;
using Xunit;

namespace FirmwareCT1.Tests
{
    /// <summary>Options (setup), the service codes and the licence code entry.</summary>
    public class SetupTests
    {
        /// <summary>
        /// Options > display page: the result type shown in the first line is chosen; OK keeps it in the settings
        /// (ctt1.cfg), which the live view, print and export read.
        /// </summary>
        [Fact]
        public void DisplayedResultTypeIsSaved()
        {
            Main m = App.Main;
            IAsyncResult r = App.Begin(() => App.Call(m, "btnSetup_Click", null, EventArgs.Empty));
            Form setup = App.Dialog<Setup>();
            App.Ui(() =>
            {
                var page = (uctlSetupDisplay)App.Field(setup, "uctlSetupDisplay1");
                var lines = (ComboBox[])App.Field(page, "cbxLines");
                lines[0].SelectedIndex = (int)Config.eMeasurementType.TurnsRatio;
                lines[3].SelectedIndex = (int)Config.eMeasurementType.ASA1050;
                App.Call(setup, "btnOK_Click", null, EventArgs.Empty);
            });
            App.End(r);

            Config cfg = Config.GetInstance;
            Assert.Equal(Config.eMeasurementType.TurnsRatio, cfg.GetMeasurementType(0));
            Assert.Contains("MeasurementResultTypesDisplay=4;2;3;1", File.ReadAllText(Path.Combine(App.FlashDisk, "Config", "ctt1.cfg")));
            cfg.SetMeasurementType(0, Config.eMeasurementType.ASA1050);
            cfg.SetMeasurementType(3, Config.eMeasurementType.TurnsRatio);
        }

        /// <summary>
        /// Options > operators: an operator deleted in the list is gone from Operators.xml when setup closes, so it
        /// stays deleted after a restart.
        /// </summary>
        [Fact]
        public void DeletedOperatorIsRemovedFromFile()
        {
            Main m = App.Main;
            string file = Path.Combine(App.FlashDisk, "Config", "Operators.xml");
            App.Ui(() => { Setup.Operators.Operator.AddOperatorRow("Olga", "Tester"); Setup.SaveOperators(); });
            Assert.Contains("Tester", File.ReadAllText(file));

            IAsyncResult r = App.Begin(() => App.Call(m, "btnSetup_Click", null, EventArgs.Empty));
            Form setup = App.Dialog<Setup>();
            App.Ui(() =>
            {
                var grid = (Resco.Controls.SmartGrid.SmartGrid)App.Field(setup, "sgOperators");
                grid.ActiveRowIndex = Setup.Operators.Operator.Rows.Count - 1;
                App.Call(setup, "btnOpeatorDelete_Click", null, EventArgs.Empty);
                App.Call(setup, "btnOK_Click", null, EventArgs.Empty);
            });
            App.End(r);
            Assert.DoesNotContain("Tester", File.ReadAllText(file));
        }

        /// <summary>Service code 0101 ("TR as default") asks and makes the ratio test the first measurement.</summary>
        [Fact]
        public void ServiceCodeTrAsDefault()
        {
            App.Main.ToString();
            Config cfg = Config.GetInstance;
            DialogResult result = DialogResult.None;
            IAsyncResult r = App.Begin(() => result = new ServiceCode().ShowDialog(true));
            Form keys = App.Dialog<NumericKeyboard7>();
            foreach (string k in new[] { "0", "1", "0", "1", "#" }) App.Click(keys, k);
            App.Answer(App.DialogWith("First Measurement"), DialogResult.Yes);
            App.End(r);
            Assert.Equal(DialogResult.OK, result);
            Assert.True(cfg.StartWithTR.Value);
            cfg.StartWithTR.Value = false;

            // an unknown code runs nothing
            r = App.Begin(() => result = new ServiceCode().ShowDialog(true));
            keys = App.Dialog<NumericKeyboard7>();
            foreach (string k in new[] { "4", "2", "#" }) App.Click(keys, k);
            App.End(r);
            Assert.Equal(DialogResult.No, result);
        }

        /// <summary>
        /// Options > Licence > Add: a code that is no licence key is refused; the rent time the device started
        /// with is unchanged.
        /// </summary>
        [Fact]
        public void WrongLicenceCodeIsRefused()
        {
            Main m = App.Main;
            string before = Peldetix.Firmware.CT1.LicenseManager.RentTime.GetInstance.HostGetLicenseInfo();
            Form setup = null;
            IAsyncResult r = App.Begin(() => App.Call(m, "btnSetup_Click", null, EventArgs.Empty));
            setup = App.Dialog<Setup>();
            IAsyncResult l = App.Begin(() => App.Call(setup, "btnLicenseCode_Click", null, EventArgs.Empty));
            var mgr = App.Dialog<Peldetix.Library.CE.LicenseManager.LicenseManager>();
            IAsyncResult a = App.Begin(() => App.Call(mgr, "btnAdd_Click", null, EventArgs.Empty));
            var add = App.Dialog<Peldetix.Firmware.CT1.LicenseManager.AddLicense>();
            string status = App.Ui(() =>
            {
                foreach (char c in "1234567890") App.Call(add, "ProcessKey", c - '0');
                App.Call(add, "btnCheck_Click", null, EventArgs.Empty);
                return ((Label)App.Field(add, "lblStatus")).Text;
            });
            App.Answer(add, DialogResult.Cancel);
            App.End(a);
            App.Answer(mgr, DialogResult.Cancel);
            App.End(l);
            App.Answer(setup, DialogResult.Cancel);
            App.End(r);

            Assert.Equal(Peldetix.Library.CE.Res.LibCERes.AddLic_InvalidKey, status);
            Assert.Equal(before, Peldetix.Firmware.CT1.LicenseManager.RentTime.GetInstance.HostGetLicenseInfo());
            Assert.True(App.Ui(() => m.Licensed));
        }
    }
}
