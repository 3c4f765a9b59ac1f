using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Peldetix.DataAdapter;
using Peldetix.Firmware;
using Peldetix.Firmware.CT1;
using Peldetix.Firmware.CT1.Res;
using Peldetix.Firmware.TR.MeasurementData;
using Peldetix.Library.CE.Forms;
using Peldetix.Controls.Controls.CT1;
using Xunit;

namespace FirmwareCT1.Tests
{
    /// <summary>The jobs of the main screen's buttons: New, Result, Info.</summary>
    public class MainScreenTests
    {
        /// <summary>
        /// New > New Transformer: asked to save the unsaved results (No), the current transformer becomes a fresh CT
        /// profile (H1-H2 and the ten X taps) without results. Cancel in that question keeps the transformer.
        /// </summary>
        [Fact]
        public void NewTransformerReplacesCurrentOne()
        {
            MeasurementSteps.EnsureResults();
            Main m = App.Main;
            var da = Config.GetInstance.CurrentTransformer;
            int oldGuid = App.Ui(() => da.Profil.Guid);

            IAsyncResult c = App.Begin(() => App.Call(m, "btnNew_Click", null, EventArgs.Empty));
            App.Click(App.Dialog<PopUpButtons>(), MainRes.MainNew_NewTransformer);
            App.Answer(App.Dialog<AddTransformerSave2>(), DialogResult.Cancel);
            App.End(c);
            Assert.Equal(oldGuid, App.Ui(() => da.Profil.Guid));
            Assert.NotEmpty(App.Ui(() => da.GetCTResults()));

            IAsyncResult r = App.Begin(() => App.Call(m, "btnNew_Click", null, EventArgs.Empty));
            App.Click(App.Dialog<PopUpButtons>(), MainRes.MainNew_NewTransformer);
            App.Click(App.Dialog<AddTransformerSave2>(), MainRes.MB_btnNo);
            App.End(r);

            Assert.NotEqual(oldGuid, App.Ui(() => da.Profil.Guid));
            Assert.Equal("CT", App.Ui(() => da.Profil.Caption2));
            Assert.Empty(App.Ui(() => da.GetCTResults()));
            string[] taps = App.Ui(() => da.GetTaps(da.WindingSystems[1]).Select(t => t.Bezeichnung).ToArray());
            Assert.Equal(10, taps.Length);
            Assert.Contains("X4-X5", taps);
            Assert.Equal("H1-H2", App.Ui(() => da.GetTaps(da.WindingSystems[0])[0].Bezeichnung));
        }

        /// <summary>Result: the stored measurement of the winding is shown again with its knee points.</summary>
        [Fact]
        public void ResultShowsStoredKneePoints()
        {
            MeasurementSteps.EnsureResults();
            Main m = App.Main;
            IAsyncResult r = App.Begin(() => App.Call(m, "btnResult_Click", null, EventArgs.Empty));
            frmMeasurementLive live = App.Dialog<frmMeasurementLive>();
            string[] shown = App.Ui(() => new[] { "uCRes1", "uCRes2", "uCRes3", "uCRes4" }
                .Select(n => (uCDisplayResults)App.Field(live, n)).Where(c => c.Visible).Select(c => c.Title + "=" + c.Value).ToArray());
            App.Click(live, MainResCT.MB_btnBack);
            App.End(r);
            string kp45 = shown.Single(s => s.StartsWith("IEEE 45"));
            Assert.Matches(@"=(9\d|10\d)\.\d V ", kp45);
        }
    }
}
