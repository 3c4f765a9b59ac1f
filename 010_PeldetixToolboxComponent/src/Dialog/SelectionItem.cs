/*
 * Pairs a Profile with an IsSelected flag that starts false; both properties remain settable.
 */
namespace Peldetix.Toolbox.Component.Dialog
{
    using Peldetix.Toolbox.Database.Entities;

    public class SelectionItem
    {
        public SelectionItem(Profile profile)
        {
            this.ProfileObject = profile;
            this.IsSelected = false;
        }

        public Profile ProfileObject { get; set; }

        public bool IsSelected { get; set; }
    }
}
