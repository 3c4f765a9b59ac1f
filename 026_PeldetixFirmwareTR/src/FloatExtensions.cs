using System;

namespace Peldetix.Firmware.TR
{
    /// <summary>
    /// Rundung eines Messwerts für die Host-Antworten, z.B. 12.3456f.Scale(2) = 12.35.
    /// </summary>
    internal static class FloatExtensions
    {
        internal static float Scale(this float value, int decimals)
        {
            return (float)Math.Round(value, decimals);
        }
    }
}
