using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Peldetix.Firmware;
using Peldetix.Firmware.Capo;
using Peldetix.Firmware.Capo.DataAdapters;
using Peldetix.Firmware.CTD.Settings;
using Xunit;

namespace FirmwareCapo.Tests
{
    public class OilCorrectionTests
    {
        /// <summary>
        /// Oil temperature correction: a table (*.oct in the config folder) switched on in Setup becomes the device
        /// control's table and is kept in the config; a measurement at 25 °C, typed on the keypad a tap on the
        /// temperature opens, is stored with the table's factor (interpolated between 20 °C and 30 °C). Saved on with a
        /// table name no table has any more, Setup shows the first table checked, and that table is in force.
        /// </summary>
        [Fact]
        public void TableSwitchedOnInSetup_CorrectsStoredResults()
        {
            Main m = App.Main;
            Assert.True(App.WaitFor(() => !m.DC.ActState.isWorking(), 60000));
            Config cfg = Config.GetInstance;
            File.WriteAllText(Path.Combine(App.FlashDisk, "Config/Mineral.oct"), "Name: mineral oil\r\nTemp;Factor\r\n10;0.8\r\n20;1\r\n30;1.2\r\n");
            cfg.OilCorrection.DeleteTables();
            cfg.OilCorrection.ScanFiles(cfg.OilCorrection.OilTablePath);
            var results = (Peldetix.Controls.CAPO.Main.ucMainResults)App.Field(m, "ucMainResults1");
            uctlSetupOilCorrTap page = App.Ui(() => new uctlSetupOilCorrTap());
            try
            {
                // as the operator's tap does (a tap changes CheckState)
                App.Ui(() => { ((CheckBox)App.Field(page, "ckbOilCOn")).CheckState = CheckState.Checked; });
                // the oil temperature typed on the keypad that a tap on the temperature opens
                IAsyncResult k = App.Begin(() => App.Click(App.Find(results, "LR5Value")));
                var keypad = App.Dialog<Peldetix.Library.CE.Controls.SIPTR.NumericInput>();
                App.Ui(() => { ((TextBox)App.Find(keypad, "textBox1")).Text = "25"; keypad.DialogResult = DialogResult.OK; });
                App.End(k);
                Assert.Equal("Mineral", m.DC.OilCorrTab.Caption);
                Assert.True(cfg.OilCorrectionActive.Value);
                Assert.Equal("Mineral", cfg.OilCorrectionTableName.Value);

                var before = DataAdapterMeasurement.GetInstance.GetCAPOResults();
                MeasurementTests.Measure(m);
                // das neu gespeicherte Ergebnis (die Zeilen stehen nach ihrem Schlüssel, nicht nach der Zeit)
                var r = DataAdapterMeasurement.GetInstance.GetCAPOResults().Except(before).Single();
                Assert.True(r.bOilTempCorr);
                Assert.Equal(25f, r.Temp);
                Assert.Equal(1.1f, r.fOilCorrFactor, 3);
            }
            finally
            {
                App.Ui(() => { ((CheckBox)App.Field(page, "ckbOilCOn")).CheckState = CheckState.Unchecked; results.ActTemp = float.NaN; page.Dispose(); });
            }
            Assert.Null(m.DC.OilCorrTab);
            Assert.False(cfg.OilCorrectionActive.Value);

            cfg.OilCorrectionActive.Value = true;
            cfg.OilCorrectionTableName.Value = "Renamed";
            page = App.Ui(() => new uctlSetupOilCorrTap());
            try
            {
                Assert.Equal("Mineral", App.Ui(() => ((ComboBox)App.Field(page, "cbxOilCList")).SelectedItem.ToString()));
                Assert.Equal("Mineral", m.DC.OilCorrTab.Caption);
            }
            finally
            {
                App.Ui(() => { ((CheckBox)App.Field(page, "ckbOilCOn")).CheckState = CheckState.Unchecked; page.Dispose(); });
            }
        }
    }
}
