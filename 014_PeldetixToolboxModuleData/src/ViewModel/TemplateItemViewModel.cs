/*
 * Tree node for one template profile, passing the profile and a fixed description to the shared
 * profile item base with its last flag false.
 */
using Peldetix.Toolbox.Database.Entities;

namespace Peldetix.Toolbox.Module.Data.ViewModel
{
    /// <summary>
    /// Template item view model
    /// </summary>
    public class TemplateItemViewModel : ProfileItemBase
    {
        public TemplateItemViewModel(TreeViewItemViewModel root, TreeViewItemViewModel parent, Profile profile) :
            base(root, parent, profile, "Profile template.", false)
        {
        }
    }
}
