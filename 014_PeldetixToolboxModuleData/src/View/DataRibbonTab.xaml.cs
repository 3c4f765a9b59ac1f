using Peldetix.Toolbox.Extensibility;
using Peldetix.Toolbox.Module.Data.ViewModel;

namespace Peldetix.Toolbox.Module.Data.View
{
    /// <summary>
    /// Ribbon tab "Data": profile and template commands of the module controller, import and
    /// export, the results hidden in the tree and the filter of the profile list.
    /// </summary>
    public partial class DataRibbonTab : RibbonTabBase
    {
        public DataRibbonTab(string containingPluginName, string id) : base(containingPluginName, id)
        {
            InitializeComponent();

            var model = new DataTabViewModel();
            DataContext = model;
            // The ribbon settings are saved when the tab is unloaded.
            Unloaded += (s, e) => model.RibbonUnloading.Execute(null);
        }
    }
}
