using System.Windows.Controls;
using Peldetix.Toolbox.Module.Profile.ViewModel;

namespace Peldetix.Toolbox.Module.Profile.View
{
    /// <summary>
    /// The content of a device tab: connection, device control, data view, busy state and popup.
    /// </summary>
    public partial class MeasurementView : UserControl
    {
        public MeasurementView(IControlTabItemViewModel model)
        {
            InitializeComponent();
            DataContext = model;
        }
    }
}
