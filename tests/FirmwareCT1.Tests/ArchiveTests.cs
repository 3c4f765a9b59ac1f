using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Peldetix.DataAdapter;
using Peldetix.Firmware;
using Peldetix.Firmware.CT1;
using Peldetix.Firmware.CT1.Drivers.DrvHost;
using Peldetix.Firmware.CT1.Measurement;
using Peldetix.Firmware.CT1.Res;
using Peldetix.Firmware.DataAdapters;
using Peldetix.Firmware.ArchiveManager;
using Peldetix.Library.CE.Forms;
using Xunit;

namespace FirmwareCT1.Tests
{
    /// <summary>Nameplate, saving to the device archive and the archive manager's export to the USB key.</summary>
    public class ArchiveTests
    {
        /// <summary>Info > Product information: the name typed on the keyboard is kept in the profile (Profil.xml).</summary>
        [Fact]
        public void NameplateNameIsStoredInProfile()
        {
            Main m = App.Main;
            var da = Config.GetInstance.CurrentTransformer;
            IAsyncResult r = App.Begin(() => App.Call(m, "btnInfo_Click", null, EventArgs.Empty));
            TransformerView view = App.Dialog<TransformerView>();
            object addInfo = App.Ui(() => App.Field(view, "_cAddInfo"));
            IAsyncResult k = App.Begin(() => App.Call(App.Field(addInfo, "txtName"), "OnClick", EventArgs.Empty));
            App.EnterText("CT 4711");
            App.End(k);
            App.Click(view, MainRes.MB_btnOK);
            App.End(r);

            Assert.Equal("CT 4711", App.Ui(() => da.Profil.Name));
            Assert.Contains("CT 4711", File.ReadAllText(Path.Combine(App.FlashDisk, "MEASUREMENT", "Profil.xml")));
            Assert.Equal("CT 4711", App.Ui(() => ((Label)App.Field(m, "lblName")).Text));
        }

        /// <summary>
        /// Save in the result view: name and serial number are asked for, the transformer with its measurement goes
        /// into the device archive and the PC is told there is new data (??NEWDATA).
        /// </summary>
        [Fact]
        public void SaveStoresMeasurementInDeviceArchive()
        {
            MeasurementSteps.EnsureResults();
            Main m = App.Main;
            var da = Config.GetInstance.CurrentTransformer;
            App.Ui(() => { da.Profil.Name = ""; da.Profil.AddInfoTrafoSN = ""; });

            IAsyncResult r = App.Begin(() => App.Call(m, "btnResult_Click", null, EventArgs.Empty));
            frmMeasurementLive live = App.Dialog<frmMeasurementLive>();
            IAsyncResult s = App.Begin(() => App.Call(live, "btnStore_Click", null, EventArgs.Empty));
            App.EnterText("Feeder 7");
            App.EnterText("SN-0815");
            App.End(s);
            App.Click(live, MainResCT.MB_btnBack);
            App.End(r);

            TransformerFast t = App.Ui(() => DataAdapterDeviceFast.GetInstance.GetTransformer(da.Profil.Guid));
            Assert.NotNull(t);
            Assert.Equal("SN-0815", t.ProfilRow.AddInfoTrafoSN);
            Transformer archived = App.Ui(() => t.LoadTransformer(false));
            App.Ui(() => archived.LoadTrafoChecks(true));
            Assert.Equal(App.Ui(() => da.GetCTResults().Length), App.Ui(() => archived.GetCTResults().Length));
            Assert.StartsWith("??NEWDATA,1," + App.Ui(() => da.Profil.Guid), HostDrv.CreateInstance().Execute("??NEWDATA"));
        }

        /// <summary>
        /// Archive > Select all > Export: the archived transformers go to the USB key (PELDETIX\DATA) and each
        /// measurement as CSV with its knee points (Peldetix\Export).
        /// </summary>
        [Fact]
        public void ArchiveExportWritesKeyAndCsv()
        {
            Main m = App.Main;
            if (App.Ui(() => DataAdapterDeviceFast.GetInstance.Transformers.Length) == 0)
                SaveStoresMeasurementInDeviceArchive();
            IAsyncResult r = App.Begin(() => App.Call(m, "btnArchive_Click", null, EventArgs.Empty));
            Form sel = App.Dialog<SelectTrafoBase>();
            // with the key attached the key's list comes first: the user picks the device's tab
            App.Ui(() =>
            {
                var tabs = (Resco.Controls.CommonControls.TabControl)App.Field(sel, "tpcTrafos");
                tabs.SelectedTab = (Resco.Controls.CommonControls.TabPage)App.Field(sel, "tpgIntern");
                App.Call(sel, "btnSelectAll_Click", null, EventArgs.Empty);
            });
            IAsyncResult x = App.Begin(() => App.Call(sel, "btnExport_Click", null, EventArgs.Empty));
            App.Answer(App.DialogWith(MainRes.Result_SuccessfullyExportedTitle), DialogResult.OK);
            App.End(x);
            App.Ui(() => App.Call(sel, "btnCancel_Click", null, EventArgs.Empty));
            App.End(r);

            string[] profiles = Directory.GetFiles(Path.Combine(App.UsbKey, "PELDETIX", "DATA"), "Profil.xml", SearchOption.AllDirectories);
            Assert.NotEmpty(profiles);
            string[] csv = Directory.GetFiles(Path.Combine(App.UsbKey, "Peldetix", "Export"), "*.csv");
            Assert.NotEmpty(csv);
            string text = File.ReadAllText(csv[0]);
            Assert.Contains("IEEE45", text);
            Assert.Contains("X1-X2", text);
        }
    }
}
