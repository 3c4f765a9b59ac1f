using System;

namespace Peldetix.Library.CE.BaseBoards
{
    /// <summary>
    /// Baseboard mit Colibri T20. Das T20-Modul wird wie das iMX6 über TdxLib angesteuert
    /// (gleiche SODIMM-Pins, Eingänge 83 und 84); diese Klasse ist die T20-Sicht der Firmwares
    /// auf ColibriiMX6.
    /// </summary>
    public abstract class ColibriT20 : ColibriiMX6
    {
        /// <summary>
        /// True, wenn das laufende Modul ein T20 ist.
        /// </summary>
        public static bool isCpuT20
        {
            get
            {
                ColibriFamily f = Colibri.GetKernelInfo.Family;
                return f == ColibriFamily.T20 || f == ColibriFamily.TdxLib_T20;
            }
        }

        public override bool IsActualBoard
        {
            get { return isCpuT20; }
        }
    }
}
