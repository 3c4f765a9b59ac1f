using System;

namespace Peldetix.Library.CE.BaseBoards
{
    /// <summary>
    /// CPU-Familie des Colibri-Moduls. Unknown: kein Colibri erkannt (z. B. NetDCU8 oder ein
    /// Rechner ohne Modul).
    /// </summary>
    public enum ColibriFamily
    {
        Unknown = 0,
        PXA270,
        PXA270_2,
        PXA320,
        T20,
        iMX6,
        iMX6_2,
        TdxLib_T20,
        TdxLib_iMX6,
        /// <summary>XScale-Modul (PXA) unter Windows CE 6.</summary>
        Colibri_XScale_CE6,
        /// <summary>T20-Modul auf der TR-Basisplatine.</summary>
        PelderiaTrT20,
        /// <summary>T20-Modul auf der CTD-Basisplatine.</summary>
        PelderiaCtdT20,

        // Namen der Firmwares für dieselben Familien
        TegraBased = T20,
        Colibri_iMX6 = iMX6
    }

    /// <summary>
    /// Kennwerte des Kernels und des CPU-Moduls.
    /// </summary>
    public class KernelInfo
    {
        public string Name = string.Empty;
        public string Version = "0.0";
        public string Date = string.Empty;
        public string Time = string.Empty;
        public string CPUName = string.Empty;
        public string Freq = string.Empty;
        public string CPUBoard = string.Empty;
        public string SDImage = string.Empty;
        public uint CPUSN;
        public ColibriFamily Family = ColibriFamily.Unknown;
    }

    /// <summary>
    /// Version und Artikelnummer (RAN) des Baseboards.
    /// </summary>
    public class BaseBoardInfo
    {
        public Version Vers = new Version(0, 0);
        public string RAN = "00000-0.00";
    }
}
