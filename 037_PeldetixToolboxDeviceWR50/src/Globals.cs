/*
 * Supplies the group name "WR50" shared by the data export and firmware update add-ins.
 */
namespace Peldetix.Toolbox.Device.WR50
{
    static class Globals
    {
        static public string GroupName
        {
            get
            {
                return "WR50";
            }
        }
    }
}
