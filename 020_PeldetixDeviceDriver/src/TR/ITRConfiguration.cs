/*
 * Settable TR setup, a string or int per property: first tap, tap count and winding system for all
 * three sides, test voltage and vector group only for secondary and tertiary, plus one Standard
 * string.
 */
using Peldetix.Device.Driver.Common;

namespace Peldetix.Device.Driver.TR
{
    public interface ITRConfiguration
    {
        string FirstTapPrimary { get; set; }
        string FirstTapSecondary { get; set; }
        string FirstTapTertiary { get; set; }
        int PrimaryTapsCount { get; set; }
        int SecondaryTapsCount { get; set; }
        string Standard { get; set; }
        int TertiaryTapsCount { get; set; }
        string TestVoltageSecondary { get; set; }
        string TestVoltageTertiary { get; set; }
        string VectorGroupSecondary { get; set; }
        string VectorGroupTertiary { get; set; }
        string WindingSystemPrimary { get; set; }
        string WindingSystemSecondary { get; set; }
        string WindingSystemTertiary { get; set; }
    }
}
