using Peldetix.Toolbox.Extensibility;
using Peldetix.Toolbox.Library.MVVM.CommonMessages;
using Peldetix.Toolbox.Module.Profile.ViewModel;

namespace Peldetix.Toolbox.Module.Profile.View
{
    /// <summary>
    /// Ribbon tab of one open profile: edit mode, export, close, the device configurations to open
    /// and the sequence. Its Id is the profile's module controller id.
    /// </summary>
    public partial class ProfileTabView : RibbonTabBase
    {
        public ProfileTabView(Database.Entities.Profile profile, NavigationAction mode, string containingPluginName, string id)
            : base(containingPluginName, id)
        {
            InitializeComponent();
            DataContext = new ProfileTabViewModel(profile, mode, id);
        }
    }
}
