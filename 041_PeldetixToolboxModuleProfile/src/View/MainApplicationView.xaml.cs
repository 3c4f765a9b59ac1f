using System.Windows.Controls;
using Peldetix.Toolbox.Module.Profile.ViewModel;

namespace Peldetix.Toolbox.Module.Profile.View
{
    /// <summary>
    /// The application view of one open profile (module controller id).
    /// </summary>
    public partial class MainApplicationView : UserControl
    {
        public MainApplicationView(string id)
        {
            InitializeComponent();
            DataContext = new MainApplicationViewModel(id);
        }
    }
}
