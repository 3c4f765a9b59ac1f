/*
 * Describes a message that gives a plug-in id and an action for it.
 */
namespace Peldetix.Toolbox.Library.MVVM.CommonMessages
{
    internal interface IPluginMessage
    {

        PluginAction Action { get; }

        string PluginId { get; }
    }
}
