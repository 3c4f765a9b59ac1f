// Stand-in for SAPBusinessObjects.WPF.Viewer (SAP Crystal Reports WPF viewer): the viewer control,
// its ViewerCore (report source, ReportLoaded) and the side panel kinds. Its template
// (Themes/Generic.xaml) holds the named parts the callers look up: mainToolbar, btnOpen,
// btnToggleSidePanel, tabViews, grid and sidePanelContainer.
using System;
using System.Windows;
using System.Windows.Controls;
using CrystalDecisions.CrystalReports.Engine;
using SAPBusinessObjects.WPF.Viewer.Constants;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace SAPBusinessObjects.WPF.Viewer
{
    public delegate void ReportLoadedEventHandler(object source, ReportLoadedEventArgs e);

    public class ReportLoadedEventArgs : EventArgs
    {
        public ReportLoadedEventArgs(object reportSource)
        {
            ReportSource = reportSource;
        }

        public object ReportSource { get; }
    }

    public class ViewerCore
    {
        private object reportSource;

        public event ReportLoadedEventHandler ReportLoaded;

        public object ReportSource
        {
            get { return reportSource; }
            set
            {
                reportSource = value;
                ReportSourceChanged?.Invoke(this, EventArgs.Empty);
                if (value != null)
                {
                    ReportLoaded?.Invoke(this, new ReportLoadedEventArgs(value));
                }
            }
        }

        internal event EventHandler ReportSourceChanged;
    }

    /// <summary>
    /// This stub draws no report pages, unlike the Crystal Reports WPF viewer, which renders the
    /// report source; here only the file name of a loaded ReportDocument reaches ReportName.
    /// </summary>
    public class CrystalReportsViewer : Control, IDisposable
    {
        public static readonly DependencyProperty ToggleSidePanelProperty = DependencyProperty.Register(
            "ToggleSidePanel", typeof(SidePanelKind), typeof(CrystalReportsViewer), new PropertyMetadata(SidePanelKind.GroupTree));

        public static readonly DependencyProperty ReportNameProperty = DependencyProperty.Register(
            "ReportName", typeof(string), typeof(CrystalReportsViewer), new PropertyMetadata(string.Empty));

        static CrystalReportsViewer()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CrystalReportsViewer), new FrameworkPropertyMetadata(typeof(CrystalReportsViewer)));
        }

        public CrystalReportsViewer()
        {
            ViewerCore = new ViewerCore();
            ViewerCore.ReportSourceChanged += (s, e) =>
                ReportName = (ViewerCore.ReportSource as ReportDocument)?.FileName ?? string.Empty;
        }

        public ViewerCore ViewerCore { get; }

        public SidePanelKind ToggleSidePanel
        {
            get { return (SidePanelKind)GetValue(ToggleSidePanelProperty); }
            set { SetValue(ToggleSidePanelProperty, value); }
        }

        /// <summary>File name of the shown report (the stand-in shows no pages).</summary>
        public string ReportName
        {
            get { return (string)GetValue(ReportNameProperty); }
            private set { SetValue(ReportNameProperty, value); }
        }

        public void Dispose()
        {
            ViewerCore.ReportSource = null;
        }
    }
}

namespace SAPBusinessObjects.WPF.Viewer.Constants
{
    public enum SidePanelKind
    {
        None,
        GroupTree
    }
}
