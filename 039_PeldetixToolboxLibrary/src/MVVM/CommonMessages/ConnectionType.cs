/*
 * Names a device link as none, USB or serial, with None as the zero value.
 */
namespace Peldetix.Toolbox.Library.MVVM.CommonMessages
{
    public enum ConnectionType
    {
        None,
        USB,
        Serial
    }
 
}
