using System.Windows.Controls;
using Peldetix.Toolbox.Module.Profile.Common;
using Peldetix.Toolbox.Module.Profile.ViewModel;

namespace Peldetix.Toolbox.Module.Profile.View
{
    /// <summary>
    /// Connection of a device tab: interface, port or USB device, device control application,
    /// the connect switch and the console.
    /// </summary>
    public partial class ConnectionView : UserControl
    {
        public ConnectionView(IMeasurementController controller)
        {
            InitializeComponent();
            DataContext = new ConnectionViewModel(controller);
        }
    }
}
