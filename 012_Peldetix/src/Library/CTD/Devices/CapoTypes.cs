using Peldetix.Library.CE.Misc;
using Peldetix.Library.SerialDriver;

namespace Peldetix.Library.CTD.Devices
{
    /// <summary>
    /// A selectable test voltage with its display format, limit and setting command.
    /// </summary>
    public interface ICapoTestVoltage : ICaption
    {
        string FormatMask { get; }
        string ToString();
        string ToString(string Fmt);
        int U_MAX { get; }
        int Utest_V { get; }

        GALDAVIK_Responds ExecCommand();
    }   // Interface ICapoTestVoltage

    // Frequency compensation modells of the Device Control for generic devices             
    /// <summary>
    /// Frequency compensation modells of the Device Control for generic devices
    /// X__a__bf__cff
    /// </summary>
    public enum eFCompModel
    {
        //i[-50/f + j*(-0.5 + 4.5/f -1.5f + 0.394f^2)]
        X__a__bf__cff,
        // i[-50/f + j*(-0.5 + 4.5/f -1.5f)]
        X__a__bf_____,
        // i[1/f *(F_kUI+(25+G_kIU)) + j[(Fup + H_Ntan) - i(F_kUI+25)]]
        N__fa__b__cf_,
        // i[1/f *(F_kUI+(25+G_kIU)) + j[(Fup + H_Ntan)]]
        N______b__cf_,
        // i[1/f *(F_kUI+(25+G_kIU)) + j[(Fup + H_Ntan) - i(F_kUI+25)]]
        N__fa__b_____,
        // 1/f * (A_E'_fne)
        S__fa________,

        // Namen der Firmware (DebugAdjustIFR) fuer dieselben Modelle
        Polynom3 = N__fa__b__cf_,
        Linear = X__a__bf__cff,
        Delt_f = S__fa________,
    }
}
