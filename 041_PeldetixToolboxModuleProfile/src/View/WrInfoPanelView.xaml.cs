using System.Windows.Controls;

namespace Peldetix.Toolbox.Module.Profile.View
{
    /// <summary>
    /// The WR measurement settings: mode, temperature correction and tap changer timing
    /// (DataContext: the WR or ATOS control view model).
    /// </summary>
    public partial class WrInfoPanelView : UserControl
    {
        public WrInfoPanelView()
        {
            InitializeComponent();
        }
    }
}
