/*
 * Lists trafo check actions, where None, the zero value, means no action.
 */
namespace Peldetix.Toolbox.Library.Helpers
{
    public enum TrafoCheckActionType
    {
        None,
        Update,
        Remove,
        New,
        Select,
        Open,
        Edit

    }
}
