using Peldetix.Firmware.TR.Settings;

namespace Peldetix.Firmware.CT1.Settings
{
    /// <summary>
    /// Service-Code 1002 "LL Relais Test": der Relais-Selbsttest des Hauptboards mit allen
    /// Messwerten jedes Prüfschritts (auch der bestandenen).
    /// </summary>
    public class DebugRelais : DebugRelaisTest
    {
        public DebugRelais()
            : base(eTestAutoStart.Interactive, true)
        {
        }
    }
}
