using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using Peldetix.DataAdapter;

namespace Peldetix.Toolbox.RemoteApp.Remote.Drivers.Base
{
    /// <summary>
    /// The standard Winding Resistance Report of a measurement: the transformer in the report header, the
    /// measurement date in the page header and the print date. The parameters HeaderId, ProfilId
    /// and TrafoCheckId select the measurement in the data set given as DataSource.
    /// </summary>
    public class IWindingResistanceReport : XtraReport
    {
        public readonly Parameter HeaderId = new Parameter { Name = "HeaderId", Type = typeof(int), Visible = false };
        public readonly Parameter ProfilId = new Parameter { Name = "ProfilId", Type = typeof(int), Visible = false };
        public readonly Parameter TrafoCheckId = new Parameter { Name = "TrafoCheckId", Type = typeof(System.DateTime), Visible = false };
        public readonly XRLabel PageHeaderMeasDate = new XRLabel { Name = "PageHeaderMeasDate" };
        public readonly XRLabel ReportDate = new XRLabel { Name = "ReportDate" };

        public IWindingResistanceReport(Transformer Transformer)
        {
            ReportHeaderBand header = new ReportHeaderBand { Name = "ReportHeader" };
            header.Controls.Add(new XRLabel { Name = "Title", Text = "Winding Resistance Report" });
            header.Controls.Add(new XRLabel { Name = "Transformer", Text = Transformer.Profil.Name });
            header.Controls.Add(new XRLabel { Name = "SerialNumber", Text = Transformer.Profil.AddInfoTrafoSN });
            PageHeaderBand pageHeader = new PageHeaderBand { Name = "PageHeader" };
            pageHeader.Controls.Add(PageHeaderMeasDate);
            pageHeader.Controls.Add(ReportDate);
            Bands.AddRange(new Band[] { header, pageHeader, new DetailBand { Name = "Detail" } });
            Parameters.AddRange(new Parameter[] { HeaderId, ProfilId, TrafoCheckId });
        }
    }
}
