/*
 * Defines the codes and enumerations for configuring and reading WRxx measurements:
 * measurement-type characters, interval times, materials, result modes, quality, status,
 * demagnetization state and result, and multiplexer relays. Several enums give a second name to a
 * value already in use. Converting such a number back to a name can therefore return either alias.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace Peldetix.Device.Driver.WRxx
{
    #region CLASS


    /// <summary>
    /// Holds single-character codes instead of an enum, so callers compare char constants directly.
    /// </summary>
    public struct WRxxMeasurementType
    {
        public const char SINGLE = 'S';
        public const char CONTINOUOUS = 'C';
        public const char INTERVAL = 'I';
    }
    #endregion

    #region ENUM

    /// <summary>
    /// Each value is the interval in seconds, for example i_90s = 90. The Time-prefixed members
    /// share those values, so Time90 == i_90s.
    /// </summary>
    public enum WRxxIntervalTime: int
    {
        i_1s = 1,
        i_2s = 2,
        i_3s = 3,
        i_4s = 4,
        i_5s = 5,
        i_10s = 10,
        i_15s = 15,
        i_30s = 30,
        i_60s = 60,
        i_90s = 90,
        i_120s = 120,
        i_180s = 180,
        i_240s = 240,
        i_300s = 300,
        i_360s = 360,
        i_600s = 600,
        i_900s = 900,

        // Names the profile module uses.
        Time1 = i_1s, Time2 = i_2s, Time3 = i_3s, Time4 = i_4s, Time5 = i_5s, Time10 = i_10s, Time15 = i_15s,
        Time30 = i_30s, Time60 = i_60s, Time90 = i_90s, Time120 = i_120s, Time180 = i_180s, Time240 = i_240s,
        Time300 = i_300s, Time360 = i_360s, Time600 = i_600s, Time900 = i_900s
    }

    public enum WRxxMaterial: int
    {
        Cu = 0,
        Al = 1,
        No = 2,
        User = 3,
        None = 4
    }

    public enum WRxxMeasurementMode : int
    {
        NoLocalResultSave = 0,
        SendResult = 1,
        NoResult = 2
    }


    public enum WRxxQualityAssistantMode : int
    {
        ON = 1,
        OFF = 0
    }


    public enum WRxxLenghtCorrectionUnit
    {
        None = 0,
        Ohm_1m = 1,
        Ohm_100m = 2,
        Ohm_1km = 3,
        Ohm_1ft = 4,
        Ohm_100ft = 5,
        Ohm_1kft = 6
    }





    /// <summary>
    /// Moderate equals Fair (3). Excellent is 5, one above Good, so a range check of 0 to 4 would
    /// reject it.
    /// </summary>
    public enum WRxxMeasurementQuality: int
    {
        None = 0,
        Iton = 1,
        Poor = 2,
        Fair = 3,
        Good = 4,

        // Names the profile module uses.
        Moderate = Fair,
        // The profile module's best level; no device reports it.
        Excellent = 5
    }

    /// <summary>
    /// The aliases fold onto the first four values: Ok and V0 are both 0, and Measuring and Measure
    /// are both 2.
    /// </summary>
    public enum WRxxMeasurementStatus: int
    {
        Off = 0,
        Charge = 1,
        On = 2,
        Discharge = 3,
        None = 4,

        // Names the device module and the Toolbox use.
        Ok = Off,
        V0 = Off,
        Launch = Charge,
        Measuring = On,
        Measure = On,
        Discharging = Discharge,
    }


    public enum WRxxDemagState: int
    {
        Idle = 0,
        Analyzing = 1,
        Prepare1 = 2,
        Prepare2 = 3,
        Demag = 4
    }

    public enum WRxxDemagResult: int
    {
        NO = 0,
        OK = 1,
        LowInd = 2,
        Abort = 3,
        TestSetup = 4,
        TestSetupUUCh = 5
    }

    /// <summary>
    /// With no explicit values, Relay10 to Relay13 are 0 to 3 in declaration order, so reordering
    /// the members renumbers them.
    /// </summary>
    public enum WRxxMuxRelays : int
    {
        Relay10, 
        Relay11,
        Relay12, 
        Relay13
    }

    #endregion


}
