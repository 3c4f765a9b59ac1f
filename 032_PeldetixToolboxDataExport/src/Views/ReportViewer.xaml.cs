using System;
using System.Windows;
using CrystalDecisions.CrystalReports.Engine;

namespace Peldetix.Toolbox.DataExport.Views
{
    /// <summary>
    /// Shows a filled report document in the Crystal Reports viewer; the document is released
    /// when the window closes.
    /// </summary>
    public partial class ReportViewer : Window
    {
        private readonly ReportDocument document;

        public ReportViewer(ReportDocument document)
        {
            InitializeComponent();
            this.document = document;
            crystalViewer.ViewerCore.ReportSource = document;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            crystalViewer.ViewerCore.ReportSource = null;
            document.Dispose();
        }
    }
}
