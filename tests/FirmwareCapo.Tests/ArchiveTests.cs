using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Peldetix.DataAdapter;
using Peldetix.Firmware;
using Peldetix.Firmware.Capo;
using Peldetix.Firmware.Capo.DataAdapters;
using Peldetix.Firmware.Capo.MeasurementData;
using Peldetix.Firmware.DataAdapters;
using Peldetix.Firmware.Drivers.Prt;
using Peldetix.Firmware.ArchiveManager;
using Peldetix.Library.CE.Forms;
using Resco.Controls.SmartGrid;
using Xunit;

namespace FirmwareCapo.Tests
{
    public class ArchiveTests
    {
        static void HaveResult(Main m)
        {
            Assert.True(App.WaitFor(() => !m.DC.ActState.isWorking(), 60000));
            if (DataAdapterMeasurement.GetInstance.GetCAPOResults().Length == 0)
                MeasurementTests.Measure(m);
        }

        /// <summary>
        /// Save (current test object with its Capo measurement) goes into the device archive (ARCHIVE folder of the
        /// board), the archive lists it, and Load makes it the current test object again with a new trafo check.
        /// </summary>
        [Fact]
        public void SaveToDeviceArchive_AndLoadBack()
        {
            Main m = App.Main;
            App.NewTestObject();
            HaveResult(m);
            DataAdapterMeasurement da = DataAdapterMeasurement.GetInstance;
            int guid = App.Ui(() =>
            {
                da.Profil.Name = "Bushing 7";
                Archive.SaveCurrentTransformer();
                return da.Profil.Guid;
            });
            TransformerFast t = DataAdapterDeviceFast.GetInstance.GetTransformer(guid);
            Assert.NotNull(t);
            Assert.Equal("Bushing 7", t.ProfilRow.Name);
            Assert.True(Archive.isDataSavedInArchive(DataAdapterDeviceFast.GetInstance));
            Assert.NotEmpty(Directory.GetFiles(t.TransformerFolder2, "TC_*"));

            int checks = App.Ui(() =>
            {
                Archive.LoadTransformer(t.LoadTransformer(false));
                return da.TrafoChecks.Length;
            });
            Assert.Equal(guid, da.Profil.Guid);
            Assert.Equal("Bushing 7", da.Profil.Name);
            Assert.Equal(1, checks);
            Assert.Empty(da.GetCAPOResults());
        }

        /// <summary>
        /// New -> New Transformer with an unsaved measurement: Yes (save) and then Cancel at the name prompt keeps the
        /// test object and its data, as nothing was saved.
        /// </summary>
        [Fact]
        public void New_SaveCancelledAtName_KeepsTheTestObject()
        {
            Main m = App.Main;
            App.NewTestObject();
            HaveResult(m);
            DataAdapterMeasurement da = DataAdapterMeasurement.GetInstance;
            int guid = da.Profil.Guid;
            using (new Redirect())
            {
                IAsyncResult r = App.Begin(() => App.Click(App.Find(m, "btnNew")));
                PopUpButtons pop = App.Dialog<PopUpButtons>();
                App.Ui(() => App.Click(pop.Controls.OfType<Button>().First(b => b.Text == Peldetix.Firmware.Res.MainRes.MainNew_NewTransformer)));
                var save = App.Dialog<Peldetix.Firmware.TR.MeasurementData.AddTransformerSave2>();
                App.Ui(() => App.Click(App.Find(save, "btnYes")));
                var name = App.Dialog<Peldetix.Library.CE.Controls.SIPTR.TextInput>();
                App.Ui(() => { name.DialogResult = DialogResult.Cancel; });
                App.End(r);
            }
            Assert.Equal(guid, da.Profil.Guid);
            Assert.NotEmpty(da.GetCAPOResults());
            Assert.True(Archive.isUnsafedData());
            App.NewTestObject();
        }

        /// <summary>A tap at x, y of the control (the grid and the tab bar act on the release).</summary>
        static void Tap(Control c, int x, int y)
        {
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        /// <summary>
        /// New -> Load from Archive: the archive list opens; a tap on the device tab and on an archived test object,
        /// then Load, make it the current test object again.
        /// </summary>
        [Fact]
        public void New_LoadFromArchive_TakesTheTappedTestObject()
        {
            Main m = App.Main;
            App.NewTestObject();
            HaveResult(m);
            DataAdapterMeasurement da = DataAdapterMeasurement.GetInstance;
            int guid = App.Ui(() =>
            {
                da.Profil.Name = "Archived 1";
                Archive.SaveCurrentTransformer();
                return da.Profil.Guid;
            });
            App.NewTestObject();

            IAsyncResult r = App.Begin(() => App.Click(App.Find(m, "btnNew")));
            PopUpButtons pop = App.Dialog<PopUpButtons>();
            App.Ui(() => App.Click(pop.Controls.OfType<Button>().First(b => b.Text == Peldetix.Firmware.Res.MainRes.MainNew_LoadFromArchive)));
            SelectTrafoBase sel = App.Dialog<SelectTrafoBase>();
            App.Ui(() =>
            {
                // the device tab (with a USB key the list opens on the key's tab), then the row
                Tap(App.Find(sel, "tpcTrafos"), 10, 10);
                SmartGrid grid = (SmartGrid)App.Find(sel, "sgInternTrafos");
                int row = Enumerable.Range(0, grid.Rows.Count).First(i => ((TrafoProfilStructure.ProfilesRow)grid.Rows[i].Data).Guid == guid);
                grid.TopmostRowIndex = row;
                Tap(grid, 5, grid.ColumnHeaderHeight + grid.RowHeight / 2);
                App.Click(App.Find(sel, "btnSelLoad"));
            });
            App.End(r);
            Assert.Equal(guid, da.Profil.Guid);
            Assert.Equal("Archived 1", da.Profil.Name);
        }

        /// <summary>Export copies the archived test object onto the USB key (PELDETIX\DATA) and lists it there.</summary>
        [Fact]
        public void ExportToUsbKey()
        {
            Main m = App.Main;
            App.NewTestObject();
            HaveResult(m);
            DataAdapterMeasurement da = DataAdapterMeasurement.GetInstance;
            using (Redirect r = new Redirect())
            {
                TransformerFast t = App.Ui(() =>
                {
                    da.Profil.Name = "Export 1";
                    Archive.SaveCurrentTransformer();
                    TransformerFast f = DataAdapterDeviceFast.GetInstance.GetTransformer(da.Profil.Guid);
                    Archive.ImportExport(true, new TransformerFast[] { f });
                    return f;
                });
                Assert.Contains(Peldetix.Firmware.Res.MainRes.Result_SuccessfullyExportedTitle, r.All);
                Assert.NotNull(DataAdapterKeyFast.GetInstance.GetTransformer(t.ProfilRow.Guid));
                string onKey = Path.Combine(App.UsbKey, "PELDETIX/DATA");
                Assert.NotEmpty(Directory.GetFiles(onKey, "Profil.xml", SearchOption.AllDirectories));
            }
        }

        /// <summary>
        /// CSV export (results screen, print menu "CSV"): the selected measurement as CSV onto the USB key
        /// (Peldetix\Export), one line per result.
        /// </summary>
        [Fact]
        public void CsvExportToUsbKey()
        {
            Main m = App.Main;
            HaveResult(m);
            var header = Config.GetInstance.CurrentMeasurement;
            using (Redirect r = new Redirect())
            {
                App.Ui(() =>
                {
                    var sb = new Peldetix.Firmware.Capo.Drivers.Export.ExportCSVCAPO(Config.GetInstance.CSVSep.Value)
                        .CSVExportMeasurement(DataAdapterMeasurement.GetInstance, new[] { header });
                    Archive.SaveCurrentTransformerAsCSV(Archive.ExportPathCSV, "CAPO_test.csv", sb);
                });
                Assert.Contains(Peldetix.Firmware.Res.MainRes.Result_CSVSuccessfullyExported, r.All);
            }
            string csv = File.ReadAllText(Path.Combine(App.UsbKey, "Peldetix/Export/CAPO_test.csv"));
            foreach (var res in header.GetCAPOResultRows())
                Assert.Contains((1e12 * res.fCx).ToString("F2"), csv);
        }

        /// <summary>
        /// CSV export of a measurement whose remarks are empty in the data (DBNull): the export stops, and the
        /// save shows its write error, not "successfully exported" over a cut-off file.
        /// </summary>
        [Fact]
        public void CsvExportThatFails_IsNotShownAsSuccess()
        {
            Main m = App.Main;
            HaveResult(m);
            var header = Config.GetInstance.CurrentMeasurement;
            string remarks = header.Remarks;
            using (Redirect r = new Redirect())
            {
                App.Ui(() =>
                {
                    header.SetRemarksNull();
                    var sb = new Peldetix.Firmware.Capo.Drivers.Export.ExportCSVCAPO(Config.GetInstance.CSVSep.Value)
                        .CSVExportMeasurement(DataAdapterMeasurement.GetInstance, new[] { header });
                    header.Remarks = remarks;
                    Archive.SaveCurrentTransformerAsCSV(Archive.ExportPathCSV, "CAPO_cut.csv", sb);
                });
                Assert.DoesNotContain(Peldetix.Firmware.Res.MainRes.Result_CSVSuccessfullyExported, r.All);
                Assert.Contains(Peldetix.Firmware.Res.MainRes.USBKey_WriteError, r.All);
            }
        }

        /// <summary>
        /// Results view "Show" of a test object with two checks: the measurement list opens on the chosen
        /// (second) check's Capo measurement, not on the first one.
        /// </summary>
        [Fact]
        public void ShowMeasurement_PreselectsTheChosenChecksMeasurement()
        {
            Main m = App.Main;
            App.NewTestObject();
            DataAdapterMeasurement da = DataAdapterMeasurement.GetInstance;
            System.Threading.Thread.Sleep(20); // the check id is the time of day
            bool selected = App.Ui(() =>
            {
                // a second check with its measurement, as a test object measured twice holds them
                TrafoProfilStructure.TrafoCheckRow second = da.AddTrafoCheck("A", "B");
                da.AddCapoHeader(second, "1", "Capo", "", "");
                using (var sm = new Peldetix.Firmware.TR.MeasurementData.ShowMeasurement2(da, second))
                {
                    object combo = App.Field(sm, "cBMeasurements");
                    var h = combo.GetType().GetProperty("SelectedItem").GetValue(combo, null) as TrafoProfilStructure.CAPOHeaderRow;
                    return h != null && h.TrafoCheckId == second.TrafoCheckId;
                }
            });
            App.NewTestObject();
            Assert.True(selected);
        }

        /// <summary>Print (no USB printer): the measurement goes to the serial thermal printer (COM3).</summary>
        [Fact]
        public void PrintToSerialThermalPrinter()
        {
            Main m = App.Main;
            HaveResult(m);
            var header = Config.GetInstance.CurrentMeasurement;
            App.PrinterLine.Clear();
            App.Ui(() => UniversalPrinter.GetInstance.PrintMeasurement(DataAdapterMeasurement.GetInstance, new[] { header }, false));
            string cx = header.GetCAPOResultRows().Last().Cx;
            Assert.True(App.WaitFor(() => App.PrinterLine.Received.Contains(cx), 10000), App.PrinterLine.Received);
        }
    }
}
