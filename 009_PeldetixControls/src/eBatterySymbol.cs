/*
 * Lists the battery symbol kinds, with None as the default zero value.
 */
using System.Windows.Forms;

namespace Peldetix.Controls
{
    public enum eBatterySymbol
    {
        None,
        Charging,
        Battery,
        PS,
        Aux
    }
}
