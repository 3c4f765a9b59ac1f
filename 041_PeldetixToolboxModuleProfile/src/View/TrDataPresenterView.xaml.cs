using System.Windows.Controls;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.ViewModel;

namespace Peldetix.Toolbox.Module.Profile.View
{
    /// <summary>
    /// The TR results of a device tab with the relay configurations of the selected vector group.
    /// </summary>
    public partial class TrDataPresenterView : UserControl
    {
        public TrDataPresenterView(IMeasurementController controller)
        {
            InitializeComponent();
            DataContext = new TrDataViewModel(controller);
        }
    }
}
