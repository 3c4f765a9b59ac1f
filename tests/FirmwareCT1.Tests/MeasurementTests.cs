using System;
using System.Linq;
using System.Windows.Forms;
using Peldetix.DataAdapter;
using Peldetix.Firmware;
using Peldetix.Firmware.CT1;
using Xunit;
using Peldetix.Library.CT1.MeasurementData;

namespace FirmwareCT1.Tests
{
    public class MeasurementTests
    {
        /// <summary>
        /// Start (auto, excitation and ratio) on the selected winding: the live view runs the board's excitation ramp,
        /// finds the knee points and stores them with the current measurement.
        /// </summary>
        [Fact]
        public void AutoMeasurementStoresKneePoints()
        {
            Main m = App.Main;
            var trafo = Config.GetInstance.CurrentTransformer;
            IAsyncResult r = App.Begin(() => App.Call(m, "uctrMeasurementStarter1_ActionGo", null, EventArgs.Empty));
            frmMeasurementLive live = App.Dialog<frmMeasurementLive>();
            Assert.True(App.WaitFor(() => App.Ui(() => trafo.GetCTResults().Any(x => x.ResultType == MeasurementState.ResultIEEE45.ToString())), 60000), "no results stored");
            App.Click(live, Peldetix.Firmware.CT1.Res.MainResCT.MB_btnBack);
            App.End(r);

            var rows = App.Ui(() => trafo.GetCTResults());
            Assert.All(rows, x => Assert.Equal("X1-X2", x.SetupTapsRow.Bezeichnung));
            // the board's excitation curve has its IEEE 45° knee at 100 V
            var kp45 = rows.Single(x => x.ResultType == MeasurementState.ResultIEEE45.ToString());
            Assert.InRange(kp45.Value1, 90, 110);
            double asa = rows.Single(x => x.ResultType == MeasurementState.ResultASA1050.ToString()).Value1;
            double ieee30 = rows.Single(x => x.ResultType == MeasurementState.ResultIEEE30.ToString()).Value1;
            Assert.True(asa > ieee30 && ieee30 > kp45.Value1);
            Assert.Equal(25, rows.Count(x => x.ResultType == MeasurementState.Excitation.ToString()));
            // stored in the measurement folder, not yet in the archive
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(App.FlashDisk, "MEASUREMENT", "Measurement.xml")));
            Assert.True(App.Ui(() => Peldetix.Firmware.CT1.MeasurementData.Archive.isUnsafedData()));
        }
    
        /// <summary>
        /// "TR" chosen on the main screen and Start held: the board measures the ratio of X1-X2 (20 turns on the
        /// one-turn primary) at the volts the firmware works out from its 1 V probe; the run ends by itself and the
        /// ratio is stored.
        /// </summary>
        [Fact]
        public void TurnsRatioMeasurementStoresTheRatio()
        {
            Main m = App.Main;
            var trafo = Config.GetInstance.CurrentTransformer;
            var starter = (uctrMeasurementStarter)App.Field(m, "uctrMeasurementStarter1");
            var modes = (ComboBox)App.Field(starter, "cbxExTr");
            App.Ui(() => modes.SelectedIndex = 2);
            try
            {
                Assert.Equal("TR", App.Ui(() => modes.Text));
                App.Ui(() => ((Peldetix.Controls.VistaButton)App.Field(starter, "btnGo")).OnMouseDown());
                frmMeasurementLive live = App.Dialog<frmMeasurementLive>();
                Assert.True(App.WaitFor(() => App.Ui(() => trafo.GetCTResults().Any(x => x.ResultType == "ResultTR")), 60000), "no ratio stored");
                App.Click(live, Peldetix.Firmware.CT1.Res.MainResCT.MB_btnBack);
                Assert.True(App.WaitFor(() => !App.Ui(() => live.Visible), 10000));
            }
            finally
            {
                App.Ui(() => modes.SelectedIndex = 0);
            }
            var tr = App.Ui(() => trafo.GetCTResults().Single(x => x.ResultType == "ResultTR"));
            Assert.Equal("X1-X2", tr.SetupTapsRow.Bezeichnung);
            Assert.Equal(20, tr.Value1 / tr.Value2, 2);
        }

        /// <summary>
        /// A finish with an empty knee-point list during a run still ends it: the results are stored and the view
        /// shows them (the live view turns to view-only).
        /// </summary>
        [Fact]
        public void FinishWithoutKneePointsEndsTheRun()
        {
            Main m = App.Main;
            IAsyncResult r = App.Begin(() => App.Call(m, "uctrMeasurementStarter1_ActionGo", null, EventArgs.Empty));
            frmMeasurementLive live = App.Dialog<frmMeasurementLive>();
            var graph = (Peldetix.Controls.CT1.ExcGraph)App.Field(live, "_ExcGraph");
            Assert.True(App.WaitFor(() => App.Ui(() => graph.ActiveSerie != null && graph.ActiveSerie.Count > 0), 60000), "no samples");
            var finish = new Peldetix.Library.CT1.DeviceControl.GotResultEventArgs
            {
                MeasureState = MeasurementState.Ok,
                ResultValues = new MeasurementResultValues(MeasurementState.Ok),
                ResultKP = new System.Collections.Generic.List<Peldetix.Library.CT1.Calculate.CalcKnP>()
            };
            var remote = Peldetix.Library.CT1.Serial.LiveMeasurementControlMode.Remote;
            bool ended = App.Ui(() =>
            {
                bool running = !Equals(App.Field(live, "_mode"), remote);
                live.ProcessData(finish);
                return running && Equals(App.Field(live, "_mode"), remote);
            });
            Assert.True(App.WaitFor(() => App.Board.Board.Commands.Last(c => c != "gif" && c != "gACK") == "gMSTP", 60000));
            App.Click(live, Peldetix.Firmware.CT1.Res.MainResCT.MB_btnBack);
            App.End(r);
            Assert.True(ended, "run not ended");
        }

        /// <summary>
        /// The measurement cannot be written at the end of the run (a folder stands where Measurement.xml goes): the
        /// error is shown to the user, not passed over as a success.
        /// </summary>
        [Fact]
        public void FailedStoreIsReported()
        {
            Main m = App.Main;
            var trafo = Config.GetInstance.CurrentTransformer;
            string file = System.IO.Path.Combine(App.FlashDisk, "MEASUREMENT", "Measurement.xml");
            System.IO.File.Delete(file);
            System.IO.Directory.CreateDirectory(file);
            try
            {
                IAsyncResult r = App.Begin(() => App.Call(m, "uctrMeasurementStarter1_ActionGo", null, EventArgs.Empty));
                frmMeasurementLive live = App.Dialog<frmMeasurementLive>();
                App.Answer(App.DialogWith(Peldetix.Firmware.CT1.Res.MainResCT.MB_Title_Error, 60000), DialogResult.OK);
                App.Click(live, Peldetix.Firmware.CT1.Res.MainResCT.MB_btnBack);
                App.End(r);
            }
            finally
            {
                System.IO.Directory.Delete(file);
                App.Ui(() => trafo.SaveAll());
            }
        }

        /// <summary>
        /// Result > Data: a point of the excitation curve tapped, Delete confirmed, then Save: the point is no longer
        /// stored with the measurement.
        /// </summary>
        [Fact]
        public void DeletedPointIsGoneAfterSave()
        {
            MeasurementSteps.EnsureResults();
            Main m = App.Main;
            var da = Config.GetInstance.CurrentTransformer;
            App.Ui(() => { da.Profil.Name = "Feeder 7"; da.Profil.AddInfoTrafoSN = "SN-0815"; });
            string exci = MeasurementState.Excitation.ToString();
            int before = App.Ui(() => da.GetCTResults().Count(x => x.ResultType == exci));

            IAsyncResult r = App.Begin(() => App.Call(m, "btnResult_Click", null, EventArgs.Empty));
            frmMeasurementLive live = App.Dialog<frmMeasurementLive>();
            var grid = ((Peldetix.Control.Controls.CT1.View.uCRawData)App.Field(live, "uCRawDataExci")).Grid;
            App.Ui(() =>
            {
                ((Button)App.Field(live, "btnDataExci")).PerformClick();
                App.Call(grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 20, grid.ColumnHeaderHeight + 5, 0));
            });
            IAsyncResult d = App.Begin(() => ((Button)App.Field(live, "btnDelete")).PerformClick());
            App.Answer(App.Dialog<Peldetix.Library.CE.Forms.MessageBox2>(), DialogResult.Yes);
            App.End(d);
            App.End(App.Begin(() => ((Button)App.Field(live, "btnSave")).PerformClick()));
            App.Click(live, Peldetix.Firmware.CT1.Res.MainResCT.MB_btnBack);
            App.End(r);

            Assert.Equal(before - 1, App.Ui(() => da.GetCTResults().Count(x => x.ResultType == exci)));
        }

        /// <summary>
        /// "Exci &amp; TR" on X1-X2 and X1-X3, where the ratio points of X1-X3 all come marked as not to be stored (as
        /// from a manual run): the end of the run still stores the last ratio point of X1-X3, not only of X1-X2.
        /// </summary>
        [Fact]
        public void ExciTRStoresRatioOfEveryWinding()
        {
            Main m = App.Main;
            var trafo = Config.GetInstance.CurrentTransformer;
            var x13 = (Peldetix.Controls.CT1.Tapconfig)App.Field(App.Field(m, "uctrTapconfig1"), "tcX13");
            var modes = (ComboBox)App.Field(App.Field(m, "uctrMeasurementStarter1"), "cbxExTr");
            App.Ui(() => { modes.SelectedIndex = 0; x13.Checked = true; });
            try
            {
                IAsyncResult r = App.Begin(() => App.Call(m, "uctrMeasurementStarter1_ActionGo", null, EventArgs.Empty));
                frmMeasurementLive live = App.Dialog<frmMeasurementLive>();
                var graph = (Peldetix.Controls.CT1.ExcGraph)App.Field(live, "_ExcGraph");
                Assert.True(App.WaitFor(() => App.Ui(() => graph.ActiveSerie != null && graph.ActiveSerie._Winding.ToString() == "X1-X3"), 60000), "X1-X3 not started");
                bool noRatioYet = App.Ui(() =>
                {
                    bool none = !graph.ActiveSerie.ValuesAvailable(MeasurementState.Turnsratio);
                    var tr = new MeasurementResultValuesAsTurnsratio(100, 2, 50, MeasurementState.Turnsratio, graph.ActiveSerie._Winding, 0.12) { SkipStore = true };
                    live.ProcessData(new Peldetix.Library.CT1.DeviceControl.GotResultEventArgs { MeasureState = MeasurementState.Turnsratio, ResultValues = tr });
                    live.ProcessData(new Peldetix.Library.CT1.DeviceControl.GotResultEventArgs
                    {
                        MeasureState = MeasurementState.Ok,
                        ResultValues = new MeasurementResultValues(MeasurementState.Ok),
                        ResultKP = new System.Collections.Generic.List<Peldetix.Library.CT1.Calculate.CalcKnP>()
                    });
                    return none;
                });
                Assert.True(App.WaitFor(() => App.Board.Board.Commands.Last(c => c != "gif" && c != "gACK") == "gMSTP", 60000));
                App.Click(live, Peldetix.Firmware.CT1.Res.MainResCT.MB_btnBack);
                App.End(r);
                Assert.True(noRatioYet, "X1-X3 had ratio points before");
                Assert.Contains(App.Ui(() => trafo.GetCTResults()), x => x.SetupTapsRow.Bezeichnung == "X1-X3" && x.ResultType == MeasurementState.Turnsratio.ToString());
            }
            finally
            {
                App.Ui(() =>
                {
                    x13.Checked = false;
                    foreach (var t in trafo.GetTaps(trafo.WindingSystems[1]).Where(t => t.Bezeichnung == "X1-X3"))
                        trafo.DeleteCTResults(t);
                    trafo._structure.CTResults.AcceptChanges();
                    trafo.SaveAll();
                });
            }
        }

        /// <summary>
        /// The board stops the ramp with a limit error (Uh limit): the error is shown to the user and the run ends.
        /// </summary>
        [Fact]
        public void BoardErrorIsReported()
        {
            Main m = App.Main;
            var trafo = Config.GetInstance.CurrentTransformer;
            App.Board.Board.ErrorAfterRamp = "UhLim";
            try
            {
                IAsyncResult r = App.Begin(() => App.Call(m, "uctrMeasurementStarter1_ActionGo", null, EventArgs.Empty));
                frmMeasurementLive live = App.Dialog<frmMeasurementLive>();
                Form box = App.DialogWith(Peldetix.Firmware.CT1.Res.MainResCT.Msg_Error_UhLim, 60000);
                App.Answer(box, DialogResult.OK);
                App.Click(live, Peldetix.Firmware.CT1.Res.MainResCT.MB_btnBack);
                App.End(r);
                Assert.Equal("gMSTP", App.Board.Board.Commands.Last(c => c != "gif" && c != "gACK"));
            }
            finally
            {
                App.Board.Board.ErrorAfterRamp = null;
            }
        }
    }
}
