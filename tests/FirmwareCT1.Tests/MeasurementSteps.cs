using System;
using System.Linq;
using Peldetix.Firmware;
using Peldetix.Firmware.CT1;
using Xunit;

namespace FirmwareCT1.Tests
{
    /// <summary>Steps several tests begin with, done the way the user does them on the main screen.</summary>
    static class MeasurementSteps
    {
        /// <summary>Start on the main screen (auto) and back to it once the results are stored.</summary>
        public static void Measure()
        {
            Main m = App.Main;
            var trafo = Config.GetInstance.CurrentTransformer;
            int before = App.Ui(() => trafo.GetCTResults().Length);
            IAsyncResult r = App.Begin(() => App.Call(m, "uctrMeasurementStarter1_ActionGo", null, EventArgs.Empty));
            frmMeasurementLive live = App.Dialog<frmMeasurementLive>();
            Assert.True(App.WaitFor(() => App.Ui(() => live.Visible && trafo.GetCTResults().Length > 0 && App.Board.Board.Commands.Last(c => c != "gif" && c != "gACK") == "gMSTP"), 60000), "no results stored");
            App.Click(live, Peldetix.Firmware.CT1.Res.MainResCT.MB_btnBack);
            App.End(r);
        }

        /// <summary>Result on the main screen, then back.</summary>
        public static void ShowResults()
        {
            Main m = App.Main;
            IAsyncResult r = App.Begin(() => App.Call(m, "btnResult_Click", null, EventArgs.Empty));
            App.Click(App.Dialog<frmMeasurementLive>(), Peldetix.Firmware.CT1.Res.MainResCT.MB_btnBack);
            App.End(r);
        }

        public static void EnsureResults()
        {
            App.Main.ToString();
            if (App.Ui(() => Config.GetInstance.CurrentTransformer.GetCTResults().Length) == 0)
                Measure();
        }
    }
}
