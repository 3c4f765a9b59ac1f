/*
 * Pairs a Phase with its RelaisConfig value, one object per VGRelaisConfigs row.
 */
namespace Peldetix.Toolbox.Database.QueryHelpers
{
    public class VgRelaisQueryHelper
    {
        public string Phase { get; set; }

        public string RelaisConfig { get; set; }
    }
}
