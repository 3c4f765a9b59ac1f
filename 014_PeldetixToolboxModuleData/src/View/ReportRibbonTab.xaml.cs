using Peldetix.Toolbox.Extensibility;
using Peldetix.Toolbox.Module.Data.ViewModel;

namespace Peldetix.Toolbox.Module.Data.View
{
    /// <summary>
    /// Ribbon tab "Report": open, print and export the report of the selected measurement and
    /// choose what it includes.
    /// </summary>
    public partial class ReportRibbonTab : RibbonTabBase
    {
        public ReportRibbonTab(string containingPluginName, string id) : base(containingPluginName, id)
        {
            InitializeComponent();
            DataContext = new ReportRibbonTabModel();
        }
    }
}
