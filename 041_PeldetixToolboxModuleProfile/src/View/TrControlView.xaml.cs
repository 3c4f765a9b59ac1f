using System.Windows.Controls;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.ViewModel;

namespace Peldetix.Toolbox.Module.Profile.View
{
    /// <summary>
    /// The TR control of a device tab: phase measurements, taps, test voltage and vector group.
    /// </summary>
    public partial class TrControlView : UserControl
    {
        public TrControlView(IMeasurementController controller)
        {
            InitializeComponent();
            DataContext = new TrControlViewModel(controller);
        }
    }
}
