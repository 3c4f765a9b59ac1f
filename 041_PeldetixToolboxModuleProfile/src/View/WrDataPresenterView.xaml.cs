using System.Windows.Controls;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.ViewModel;

namespace Peldetix.Toolbox.Module.Profile.View
{
    /// <summary>
    /// The WR results chart of a device tab (the graphics module's WR data view).
    /// </summary>
    public partial class WrDataPresenterView : UserControl
    {
        public WrDataPresenterView(IMeasurementController controller)
        {
            InitializeComponent();
            DataContext = new WrDataPresenterViewModel(controller);
        }
    }
}
