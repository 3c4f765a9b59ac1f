using System;

namespace Peldetix.Library.CT1.MeasurementData
{
    /// <summary>
    /// Type of States of Device Control for internal use
    /// </summary>
    public enum MeasurementState
    {
        /// <summary>
        /// Controll is in Standby
        /// </summary>
        Standby,
        /// <summary>
        /// Controll is in degauss state
        /// </summary>
        Degauss,
        /// <summary>
        /// Controll is in Excitation State
        /// </summary>
        Excitation,
        /// <summary>
        /// Controll is in TurnsRatio State
        /// </summary>
        Turnsratio,
        /// <summary>
        /// Measurment OK
        /// </summary>
        Ok, //Final Result,
        /// <summary>
        /// The Result entries are computed values stored in the same serie as raw readings;
        /// GetKneepoint and GetTurnsratioOptimal rely on them.
        /// </summary>
        Calibration,
        LimUx,
        LimIx,
        Error,
        ResultASA1050,
        ResultIEEE30,
        ResultIEEE45,
        /// <summary>
        /// Holds the selected best turns-ratio reading, chosen from Turnsratio entries.
        /// </summary>
        ResultTR,
        ResultTRerr,

        ACT,

        Impedance,

        // Zustände, die nur die Firmware (Anzeige, Archiv, Host) verwendet
        KP,
        UkneeII,
        UkneeRecalc,
        TRU0,
        TRI0,
        TI_ACDC,
        TI_ACDC_Fast,
        AVT_Test,
        OFF,
        CT1_MAG_MEASU_DONE,
    }
}
