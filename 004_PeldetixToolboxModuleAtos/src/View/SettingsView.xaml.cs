using System.Windows.Controls;

namespace Peldetix.Toolbox.Module.Atos.View
{
    /// <summary>
    /// Settings page of the ATOS module: choice of the active ATOS device group and its members.
    /// </summary>
    public partial class SettingsView : UserControl
    {
        public SettingsView()
        {
            InitializeComponent();
        }
    }
}
