using System;
using System.IO;
using System.Linq;
using Peldetix.DataAdapter;
using Peldetix.Firmware.TR.MeasurementData;
using Peldetix.Firmware.WR.Profil.DataAdapters;
using Peldetix.Firmware.WR50;
using Peldetix.Firmware.WR50.Controls;
using Xunit;
using Config = Peldetix.Firmware.WR50.Config;

namespace FirmwareWR50.Tests
{
    /// <summary>
    /// Transformer profiles: a profile in the archive (demo transformer of service code 3001: D/yn with taps 1..5)
    /// chosen as the measurement profile (SELECT guid, as the PC and the profile list do); measurements are stored
    /// with the profile and copied into its archive folder; the tap selector of a channel follows the taps of the
    /// winding the channel measures.
    /// </summary>
    public class ProfileTests
    {
        static Transformer Demo()
        {
            Transformer tr = null;
            App.Ui(() => tr = Archive.CreateDemoTransformer(1));
            return tr;
        }

        static void NoProfile()
        {
            Main m = App.Main;
            App.Ui(() =>
            {
                Config.GetInstance.ProfilesOn.Value = false;        // Setup > Profile off
                App.Call(m, "RefreshSettings");
                App.Call(m, "SetWRMux_WSChanged", null, null);
            });
        }

        [Fact]
        public void SelectProfile_MeasureWithTap_StoredInArchive()
        {
            Main m = App.Main;
            Meas.WaitIdle();
            Transformer demo = Demo();
            int guid = demo.Profil.Guid;
            try
            {
                // the profile list the PC reads
                Assert.Contains("Demo 2", string.Join("", Pc.Send("DATAEXCHANGE GETTRAFOS,0")));
                Assert.Equal("*3 Out of range", Pc.Send("SELECT 123456789").Last());
                Assert.Equal("*1 Ok", Pc.Send("SELECT " + guid).Last());
                Assert.True(Config.GetInstance.ProfilesOn.Value);
                Assert.Equal("Demo 2", DataAdapterMeasurement.GetInstance.Profil.Name);
                // channel setup for a two-winding transformer: channel 1 on winding 1, channel 2 on winding 2, channel 3 unused
                App.Ui(() => Config.GetInstance.WRMeasConfig1.Value = new int[] { 1, 2, 0 });

                // channel 1 measures winding 1: its tap selector offers the five taps; a tap on its right end goes one up
                ctrTapSelect sel = null;
                TrafoProfilStructure.SetupTapsRow tap = null;
                App.Ui(() =>
                {
                    App.Call(m, "SetWRMux_WSChanged", null, null);
                    sel = (ctrTapSelect)App.Field(m, "ctrTapSelect1");
                    Assert.Equal(5, sel.ActualTapChanger.Taps.Length);
                    sel.ActualTapChanger.Set(0);
                    App.Call(sel, "OnMouseDown", new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, sel.Width - 2, 2, 0));
                    tap = sel.ActualTapChanger.Get;
                });
                Assert.Equal(1, sel.ActualTapChanger.Val);

                ResultsTests.MeasureAndStore();

                DataAdapterMeasurement da = DataAdapterMeasurement.GetInstance;
                string archive = da.ArchiveFolder;
                string file = Directory.GetFiles(archive, "TC_*_*M.xml").OrderBy(f => File.GetLastWriteTimeUtc(f)).Last();
                string[][] rows = Meas.ResultRows(file);
                Assert.Equal(2, rows.Length);      // channels 1 and 2
                int tapCol = Meas.Column(file, "SetupTapId"), chCol = Meas.Column(file, "Ch");
                Assert.Equal(tap.SetupTapsId.ToString(), rows.First(r => r[chCol] == "1")[tapCol]);
            }
            finally
            {
                App.Ui(() => Config.GetInstance.WRMeasConfig1.Value = new int[] { 1, 2, 3 });
                NoProfile();
            }
            Assert.False(Config.GetInstance.ProfilesOn.Value);
        }

        /// <summary>"New" in the transformer dialog (AddTransformer) makes the actual profile a copy: new Guid, name marked "*", no measurements.</summary>
        [Fact]
        public void AddTransformerNew_ClonesWithNewGuidAndNoMeasurements()
        {
            App.Main.ToString();
            DataAdapterMeasurement da = DataAdapterMeasurement.GetInstance;
            int before = da.Profil.Guid;
            string name = da.Profil.Name;
            App.Ui(() =>
            {
                AddTransformer dlg = AddTransformer.GetInstance;
                App.Call(dlg, "btnNew_Click", dlg, EventArgs.Empty);
                AddTransformer.GetInstance = null;
            });
            Assert.NotEqual(before, da.Profil.Guid);
            Assert.Equal(name + "*", da.Profil.Name);
            Assert.DoesNotContain(da._structure.WRHeader.Rows.Cast<System.Data.DataRow>(), r => r.RowState != System.Data.DataRowState.Deleted);
        }
    }
}
