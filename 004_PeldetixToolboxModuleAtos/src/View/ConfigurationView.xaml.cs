using Peldetix.Toolbox.Extensibility;
using Peldetix.Toolbox.Module.Atos.ViewModel;

namespace Peldetix.Toolbox.Module.Atos.View
{
    /// <summary>
    /// Editor of the ATOS configurations: the stored devices on the left, the selected ATOS device
    /// group with its members on the right; devices are moved between both by drag and drop.
    /// </summary>
    public partial class ConfigurationView : DialogControlBase
    {
        public ConfigurationView(int? selectionId)
        {
            InitializeComponent();
            DataContext = new ConfigurationViewModel(selectionId);
        }
    }
}
