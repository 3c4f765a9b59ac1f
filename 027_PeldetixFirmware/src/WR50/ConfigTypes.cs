namespace Peldetix.Firmware.WR50
{
    /// <summary>
    /// Vorgaben für die AutoStop-Auswahl (AStSelValue = Zeitindex * 16 + Schwellenindex, siehe
    /// Setup.SetAutoStop).
    /// </summary>
    public enum AutoStopIndexes
    {
        // 30 s (Zeitindex 3), 0.10 % (Schwellenindex 1)
        AS30Sec = 3 * 16 + 1,
    }

    /// <summary>
    /// Einheiten der Längenkorrektur (RLC_Unit: Index in RLenCorr) und der Bezugseinheit.
    /// </summary>
    public static class Mesadapter
    {
        public const int Unit_N = 0;
        public const int Unit_mOhm = 1;
        public const int Unit_Ohm = 2;

        public const int RefUnit_NORM = 0;
        public const int RefUnit_mOhm = 1;
        public const int RefUnit_Ohm = 2;
    }
}

namespace Peldetix.Firmware.WR50
{
    /// <summary>
    /// HRT-Ansicht (Config._HRTExtendedEdit): nur anzeigen oder in der Gesamtansicht editierbar.
    /// </summary>
    public enum eHRTTestOptions
    {
        DisplayDetailed = 0,
        ExtendedEditable = 1,
    }
}
