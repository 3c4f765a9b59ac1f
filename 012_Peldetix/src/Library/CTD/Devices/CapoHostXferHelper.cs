/*
 * Declares an empty public class with only a parameterless constructor.
 */
namespace Peldetix.Library.CTD.Devices
{
    public class CapoHostXferHelper
    {
        public CapoHostXferHelper()
        {
        }
    }
}
