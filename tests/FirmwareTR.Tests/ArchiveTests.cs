using System;
using System.IO;
using System.Linq;
using Peldetix.DataAdapter;
using Peldetix.Firmware.TR;
using Peldetix.Firmware.TR.DataAdapters;
using Peldetix.Firmware.TR.MeasurementData;
using Xunit;

namespace FirmwareTR.Tests
{
    public class ArchiveTests
    {
        internal static TrafoProfilStructure.TRResultsRow[] NewYnd(Main m, string name, int lastTap, int lastTapSecondary = 0)
        {
            return App.Ui(() =>
            {
                Assert.Equal(System.Windows.Forms.DialogResult.OK, Archive.CreateTransformator(true,
                    ProfilTypes.GetTrafoCombination(ProfilTypes.strWindingCombi.Combi_Ynd_, DataAdapter.Standards.IEC),
                    ProfilTypes.VoltageType.Voltage_40V, ProfilTypes.VectorGroups.V5, 1, lastTap, 0, lastTapSecondary,
                    null, null, null, 0, 0, false, -1));
                Archive.AddMeasurement(DataAdapterMeasurement.GetInstance);
                DataAdapterMeasurement.GetInstance.Profil.Name = name;
                App.Call(m, "SelectMeasurement");
                return DataAdapterMeasurement.GetInstance.GetResultsTR(Config.GetInstance.CurrentMeasurement);
            });
        }

        /// <summary>
        /// A new transformer (windings, vector group, taps) gets one result row per tap and phase, and the
        /// measurement form shows the first tap.
        /// </summary>
        [Fact]
        public void NewTransformer_HasResultRowsForEveryTapAndPhase()
        {
            Main m = App.Main;
            TrafoProfilStructure.TRResultsRow[] all = NewYnd(m, "T5taps", 5);
            Assert.Equal(5 * 3, all.Length);
            DataAdapterMeasurement da = DataAdapterMeasurement.GetInstance;
            Assert.Equal("Yn", da.WindingSystems[0].Schaltgruppe);
            Assert.Equal(5, da.GetTaps(da.WindingSystems[0]).Length);
            Assert.Equal(ProfilTypes.VectorGroups.V5.i, da.VectorGroups[0].Kennzahl.i);
            Assert.Equal(3, App.Ui(() => m.CurrentResults.Length));
            Assert.True(App.Ui(() => m.tapChanger.isAnyTapChanger()));
        }

        /// <summary>
        /// Save puts the transformer with its measurement as XML into the device archive; loading it back from a
        /// fresh archive adapter gives the same profile and measured values.
        /// </summary>
        [Fact]
        public void SaveToArchive_AndLoadBack()
        {
            Main m = App.Main;
            NewYnd(m, "ArchTrafo", 1);
            App.Ui(() =>
            {
                TrafoProfilStructure.TRResultsRow r = DataAdapterMeasurement.GetInstance.GetResultsTR(Config.GetInstance.CurrentMeasurement)[0];
                r.RatioMeasValue = 12.5f;
                r.RatioMeas = "12.500";
                Archive.SaveCurrentTransformer();
            });
            int guid = DataAdapterMeasurement.GetInstance.Profil.Guid;
            string dir = Directory.GetDirectories(Path.Combine(App.FlashDisk, "ARCHIVE")).Single(d => d.Contains("ArchTrafo"));
            Assert.True(File.Exists(Path.Combine(dir, "Profil.xml")));
            Assert.NotEmpty(Directory.GetFiles(dir, "TC_*.xml"));

            // read back as the archive does after a restart
            Transformer back = new Transformer(dir, true, true);
            Assert.Equal("ArchTrafo", back.Profil.Name);
            Assert.Equal(guid, back.Profil.Guid);
            Assert.Contains(back.GetResultsTR(back.GetMeasurementsTR()[0]), r => r.RatioMeasValue == 12.5f);

            // load it as the current transformer, in the steps Main takes after SelectTrafo (grid unbound first,
            // then the tree entry and the selection of the loaded measurement)
            App.Ui(() =>
            {
                object grid = App.Field(m, "sGPhases");
                grid.GetType().GetProperty("DataSource").SetValue(grid, null);
                Archive.LoadTransformer(DataAdapterDevice.GetInstance.GetTransformer(guid));
                Archive.AddMeasurement(DataAdapterMeasurement.GetInstance);
                DataAdapterMeasurement.GetInstance.CheckInProfil();
                DataAdapterMeasurement.GetInstance.CheckInMeasurements();
                DataAdapterMeasurement.GetInstance.DataSavedInArchive();
                App.Call(m, "SelectMeasurement");
            });
            Assert.Equal("ArchTrafo", DataAdapterMeasurement.GetInstance.Profil.Name);
            Assert.NotNull(Config.GetInstance.CurrentMeasurement);
        }

        /// <summary>
        /// A save that did not finish (power loss) leaves the trafo check file as .tmp; the next start moves it back and
        /// loads the trafo check.
        /// </summary>
        [Fact]
        public void Restart_AfterAnUnfinishedSave_RestoresTheTrafoCheck()
        {
            Main m = App.Main;
            NewYnd(m, "TmpTrafo", 1);
            string tc = Path.Combine(Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard.PathMeasurement, "TrafoCheck.xml");
            Assert.True(File.Exists(tc));
            File.Move(tc, tc + ".tmp");
            DataAdapterMeasurement back = (DataAdapterMeasurement)Activator.CreateInstance(typeof(DataAdapterMeasurement),
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new object[] { true }, null);
            Assert.True(File.Exists(tc));
            Assert.NotEmpty(back.TrafoChecks);
        }

        /// <summary>Export copies archived transformers with their measurements to the USB key (PELDETIX\DATA).</summary>
        [Fact]
        public void ExportToUsbKey()
        {
            Main m = App.Main;
            NewYnd(m, "UsbTrafo", 1);
            App.Ui(() => Archive.SaveCurrentTransformer());
            Transformer t = DataAdapterDevice.GetInstance.GetTransformer(DataAdapterMeasurement.GetInstance.Profil.Guid);
            // the key's message box ends with OK: run the export on the UI thread and answer it
            App.Ui(() =>
            {
                System.Windows.Forms.Timer ok = new System.Windows.Forms.Timer { Interval = 500 };
                ok.Tick += (s, e) =>
                {
                    foreach (System.Windows.Forms.Form f in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToArray())
                        if (f.Modal) f.DialogResult = System.Windows.Forms.DialogResult.OK;
                };
                ok.Start();
                Archive.ImportExport(true, new[] { t });
                ok.Stop();
            });
            string key = Path.Combine(App.UsbKey, "PELDETIX", "DATA");
            string dir = Directory.GetDirectories(key).Single(d => d.Contains("UsbTrafo"));
            Assert.True(File.Exists(Path.Combine(dir, "Profil.xml")));
            Assert.NotEmpty(Directory.GetFiles(dir, "TC_*.xml"));
        }

        /// <summary>
        /// The Archive button (Main.btnInOut -> SelectTrafo.TransformerHandler) lists the saved transformers of the
        /// device archive in the transformer manager.
        /// </summary>
        [Fact]
        public void ArchiveButton_ListsTheSavedTransformers()
        {
            Main m = App.Main;
            NewYnd(m, "ListTrafo", 1);
            App.Ui(() => Archive.SaveCurrentTransformer());
            string[] names = App.Ui(() =>
            {
                string[] listed = null;
                System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 1000 };
                t.Tick += (s, e) =>
                {
                    SelectTrafoTR f = System.Windows.Forms.Application.OpenForms.OfType<SelectTrafoTR>().FirstOrDefault(x => x.Visible);
                    if (f == null) return;
                    t.Stop();
                    object grid = App.Field(f, "sgInternTrafos");
                    var rows = (System.Collections.IEnumerable)grid.GetType().GetProperty("DataSource").GetValue(grid);
                    listed = rows.Cast<TrafoProfilStructure.ProfilesRow>().Select(r => r.Name).ToArray();
                    f.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                };
                t.Start();
                App.Call(m, "btnInOut_Click", m, EventArgs.Empty);
                return listed;
            });
            Assert.NotNull(names);
            Assert.Contains("ListTrafo", names);
        }

        /// <summary>
        /// The transformer button (Main.btnTransformer -> TransformerView): a nameplate value typed on the keyboard
        /// is kept with OK in the profile and in its file.
        /// </summary>
        [Fact]
        public void TransformerView_EditedNameplateIsKeptInTheProfile()
        {
            Main m = App.Main;
            NewYnd(m, "EditTrafo", 1);
            int step = 0;
            ModesTests.WithDialogs(() => App.Call(m, "btnTransformer_Click", m, EventArgs.Empty), f =>
            {
                if (f is Peldetix.Firmware.TR.Measurement.TransformerView && step == 0)
                {
                    step = 1;
                    object sn = App.Field(App.Field(f, "_cAddInfo"), "txtSN");
                    f.BeginInvoke((Action)(() => App.Call(sn, "OnClick", EventArgs.Empty)));
                }
                else if (f is Peldetix.Library.CE.Controls.SIPTR.TextInput && step == 1)
                {
                    step = 2;
                    ((System.Windows.Forms.TextBox)App.Field(f, "textBox1")).Text = "SN-4711";
                    f.DialogResult = System.Windows.Forms.DialogResult.OK;
                }
                else if (f is Peldetix.Firmware.TR.Measurement.TransformerView && step == 2)
                {
                    step = 3;
                    ModesTests.Post(f, "btnOK_Click");
                }
            });
            Assert.Equal(3, step);
            Assert.Equal("SN-4711", DataAdapterMeasurement.GetInstance.Profil.AddInfoTrafoSN);
            Assert.False(DataAdapterMeasurement.GetInstance.ChangedProfil());
            Assert.Contains("SN-4711", File.ReadAllText(Path.Combine(App.SDCard, "MEASUREMENT", "Profil.xml")));
        }
    }
}
