using System.Windows.Controls;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.ViewModel;

namespace Peldetix.Toolbox.Module.Profile.View
{
    /// <summary>
    /// The WR control of a device tab: a single WR device, or in ATOS mode all WR members of the
    /// ATOS setup (with the demag channel chosen in a dialog).
    /// </summary>
    public partial class WrControlView : UserControl
    {
        public WrControlView(IMeasurementController controller)
        {
            InitializeComponent();
            if (controller.Configuration.Mode == ConfigurationMode.ATOS)
            {
                DataContext = new AtosControlViewModel(controller);
                btnDemag.CommandParameter = new object[] { true };
            }
            else
            {
                DataContext = new WrControlViewModel(controller);
            }
        }
    }
}
