using System.Windows.Controls;

namespace Peldetix.Toolbox.Module.Profile.View
{
    /// <summary>
    /// One WR result panel (DataContext: IWrResultPanelViewModel).
    /// </summary>
    public partial class WrResultPanelView : UserControl
    {
        public WrResultPanelView()
        {
            InitializeComponent();
        }
    }
}
