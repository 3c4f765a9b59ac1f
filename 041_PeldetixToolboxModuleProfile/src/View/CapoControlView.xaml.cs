using System.Windows.Controls;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.ViewModel;

namespace Peldetix.Toolbox.Module.Profile.View
{
    /// <summary>
    /// The CAPO control of a device tab: single, continuous, interval and sweep measurements.
    /// </summary>
    public partial class CapoControlView : UserControl
    {
        public CapoControlView(IMeasurementController controller)
        {
            InitializeComponent();
            DataContext = new CapoControlViewModel(controller);
        }
    }
}
