using System.Windows.Controls;
using Peldetix.Toolbox.Module.Profile.ViewModel;

namespace Peldetix.Toolbox.Module.Profile.View
{
    /// <summary>
    /// The part of the ATOS control shown on every tab of an ATOS setup. Built with the setup's
    /// control view model, or with null when a slave tab sets the DataContext of the setup's view.
    /// </summary>
    public partial class AtosSharedControlView : UserControl
    {
        public AtosSharedControlView(AtosControlViewModel atosControlModel)
        {
            InitializeComponent();
            if (atosControlModel != null)
            {
                DataContext = new AtosSharedControlViewModel(atosControlModel);
            }
        }
    }
}
