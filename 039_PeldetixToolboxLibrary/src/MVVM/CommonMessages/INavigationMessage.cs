/*
 * Describes a navigation message: its target kind, action, selected object, master profile and
 * extra parameters.
 */
using Peldetix.Toolbox.Database.Entities;
using Peldetix.Toolbox.Library.Helpers;

namespace Peldetix.Toolbox.Library.MVVM.CommonMessages
{
    internal interface INavigationMessage
    {
        object[] AdditionalParameter { get; }
        object SelectionObject { get; }
        Profile MasterProfile { get; }
        NavigationTarget Type { get; }

        NavigationAction Action { get; }
     }
}
