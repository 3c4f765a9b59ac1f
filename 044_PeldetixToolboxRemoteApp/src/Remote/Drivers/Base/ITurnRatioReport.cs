using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using Peldetix.DataAdapter;

namespace Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base
{
    /// <summary>
    /// The standard Turn Ratio Report of a measurement: the transformer in the report header, the
    /// measurement date in the page header and the print date, the results of the measurement in
    /// the detail band (one line each: vector group, taps, phase, measured ratio, deviation, current,
    /// angle). The parameters HeaderId, ProfilId and TrafoCheckId select the measurement in the data
    /// set given as DataSource.
    /// </summary>
    public class ITurnRatioReport : XtraReport
    {
        public readonly Parameter HeaderId = new Parameter { Name = "HeaderId", Type = typeof(int), Visible = false };
        public readonly Parameter ProfilId = new Parameter { Name = "ProfilId", Type = typeof(int), Visible = false };
        public readonly Parameter TrafoCheckId = new Parameter { Name = "TrafoCheckId", Type = typeof(System.DateTime), Visible = false };
        public readonly XRLabel PageHeaderMeasDate = new XRLabel { Name = "PageHeaderMeasDate" };
        public readonly XRLabel ReportDate = new XRLabel { Name = "ReportDate" };

        public ITurnRatioReport(Transformer Transformer, TrafoProfilStructure.TRHeaderRow Measurement)
        {
            ReportHeaderBand header = new ReportHeaderBand { Name = "ReportHeader" };
            header.Controls.Add(new XRLabel { Name = "Title", Text = "Turn Ratio Report" });
            header.Controls.Add(new XRLabel { Name = "Transformer", Text = Transformer.Profil.Name });
            header.Controls.Add(new XRLabel { Name = "SerialNumber", Text = Transformer.Profil.AddInfoTrafoSN });
            PageHeaderBand pageHeader = new PageHeaderBand { Name = "PageHeader" };
            pageHeader.Controls.Add(PageHeaderMeasDate);
            pageHeader.Controls.Add(ReportDate);
            DetailBand detail = new DetailBand { Name = "Detail" };
            detail.Controls.Add(new XRLabel { Name = "ResultsCaption", Text = "Vector | Tap1 | Tap2 | Phase | Ratio Meas | Deviation | Current | Angle" });
            Peldetix.Library.TR.Devices.TRUnkn device = new Peldetix.Library.TR.Devices.TRUnkn();
            foreach (TrafoProfilStructure.TRResultsRow r in Transformer.GetResultsTR(Measurement))
            {
                float calcRatio = 0f, ratioDev = 0f;
                bool passed = false;
                Transformer.GetResultCalcTR(r, ref calcRatio, ref ratioDev, ref passed);
                // As in the measurement grid: without a measured or calculable ratio the deviation stays empty.
                string deviation = (r.RatioMeasValue != 0f && !float.IsNaN(calcRatio) && !float.IsInfinity(calcRatio) && calcRatio != 0f) ? device.FormatDeviation(ratioDev) : string.Empty;
                detail.Controls.Add(new XRLabel
                {
                    Name = "Result",
                    Text = string.Join(" | ", r.VectorGroupsRow.Caption, r.SetupTapsRowBySetupTaps_TRResults1.Bezeichnung, r.SetupTapsRowBySetupTaps_TRResults2.Bezeichnung,
                        r.Phase, r[Transformer._structure.TRResults.RatioMeasColumn], deviation, r[Transformer._structure.TRResults.CurrentColumn], r[Transformer._structure.TRResults.AngleColumn])
                });
            }
            Bands.AddRange(new Band[] { header, pageHeader, detail });
            Parameters.AddRange(new Parameter[] { HeaderId, ProfilId, TrafoCheckId });
        }
    }
}
