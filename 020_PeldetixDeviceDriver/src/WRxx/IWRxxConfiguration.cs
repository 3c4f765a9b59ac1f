/*
 * Declares the WR series' configuration contract, its device-type and auto-stop enums, and the
 * WRxx command text table. The configuration exposes many nullable values next to Set methods that
 * each take a group of related values. WR command lines follow their own layout: data exchange is
 * written "DATAEXCHANGE", a space, then a comma-separated list, where the TR and CTxx tables join
 * the words and put a space before the arguments. Query commands carry a "?" prefix, and entries
 * with {0} or {1} are composite-format templates.
 */
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.InformationHandling;
using System.Linq;
using System.Threading;

namespace Peldetix.Device.Driver.WRxx
{
    /// <summary>
    /// Only QualityAssistentMode has a setter; every other property is get-only.
    /// </summary>
    public interface IWRxxConfiguration
    {
        WRxxAutoStopR AutoStopR { get; }
        WRxxAutoStopTime AutoStopTime { get; }
        float? CurrentRange { get; }
        bool EnableLenghtCorrection { get; }
        int? IntervalCount { get; }
        int? IntervalTime { get; }
        WRxxLenghtCorrectionUnit? LenghtCorrection { get; }
        float? LenghtFactor { get; }
        float? LenghtInMeter { get; }
        WRxxMaterial Material { get; }
        char MeasurementMode { get; }
        WRxxQualityAssistantMode QualityAssistentMode { get; set; }
        float? ReferenceTemperature { get; }

        /// <summary>
        /// Takes a WRxxQualityAssistantMode, the same type as the settable QualityAssistentMode
        /// property.
        /// </summary>
        void SetAutoStop(WRxxAutoStopTime autoStopTime, WRxxAutoStopR autoStopR, WRxxQualityAssistantMode qualityAssistentMode);

        void SetCurrentRange(float value);

        void SetIntervalCountAndTime(int count, int time);

        void SetLenghtCorrection(bool enable, WRxxLenghtCorrectionUnit lenghtCorrection, float lenght);

        void SetMeasurementMode(char mode);

        /// <summary>
        /// userMaterialIndex and temperatureExternal are nullable, like the UserMaterialIndex and
        /// TemperatureExternal properties; the three probe flags are plain bools.
        /// </summary>
        void SetTemperatureCorrection(WRxxMaterial material, float? userMaterialIndex, float referenceTemperature, bool temperatureProbe1, bool temperatureProbe2, bool temperatureProbe3, float? temperatureExternal);

        float? TemperatureExternal { get; }
        bool TemperatureProbe1 { get; }
        bool TemperatureProbe2 { get; }
        bool TemperatureProbe3 { get; }
        string Unit { get; }
        float? UserMaterialIndex { get; }
    }

    /// <summary>
    /// WR14 0, WR50_12 1, WR100 2, WR50_2 3 come from order, while WRunknown is pinned at 4;
    /// inserting a member before WR50_2 would push it to 4, the same value as WRunknown.
    /// </summary>
    public enum WRDeviceType
    {
        WR14 = 0,
        WR50_12,
        WR100,
        WR50_2,
        WRunknown = 4,

        // Types the Toolbox profile module asks for; the device module never reports them.
        A5W = 5,
        WR215 = 6,
    }

    /// <summary>
    /// Implicit values 0 to 3 in declaration order.
    /// </summary>
    public enum WRxxAutoStopR
    {
        Percent_0_20,
        Percent_0_10,
        Percent_0_05,
        Percent_0_02,
    }

    /// <summary>
    /// t_5s = 0 through t_60s = 4: casting to int gives the position, not the number in the name.
    /// </summary>
    public enum WRxxAutoStopTime
    {
        t_5s,
        t_10s,
        t_15s,
        t_30s,
        t_60s,
    }

    /// <summary>
    /// WR custom commands
    /// </summary>
    public static class WRxxCommand
    {
        /// <summary>
        /// The WR local and remote commands carry a numeric argument, unlike "SL" and "RM" in the
        /// TR and CTxx tables.
        /// </summary>
        public const string SET_LOCAL = "SETLOCAL 0";

        public const string SET_REMOTE = "SETREMOTE 1";
        public const string SET_REBOOT_100 = "REBOOT 100";

        public const string GET_LONG_VERSION = "?SIVER";

        /// <summary>
        /// All three start with "CSTART"; whole-line comparison keeps them apart in the locking
        /// list.
        /// </summary>
        public const string SET_MEASURE_NORMAL = "CSTARTRES";
        public const string SET_MEASURE_CURRENT = "CSTART";
        public const string SET_MEASURE_NO_SAVE = "CSTARTNOS";

        public const string SET_STORE_RESULTS = @"CSTORE";

        /// <summary>
        /// {0} is followed by a literal ",r".
        /// </summary>
        public const string SET_DEMAG = @"CDEMAG {0},r";

        public const string GET_MULTIPLEXER_INPUTS = "?MUX";

        /// <summary>
        /// The query separates its two arguments with a space, the setter with a comma: with "A"
        /// and "1" they give "?SETMUX A 1" and "SETMUX A,1".
        /// </summary>
        public const string GET_MULTIPLEXER = "?SETMUX {0} {1}";
        public const string SET_MULTIPLEXER = "SETMUX {0},{1}";

        public const string SET_CAPTION = @"SETCAPTION {0},{1}";

        /// <summary>
        /// Bare keywords with no placeholder, unlike SET_ACTUAL_CURRENT_RANGE and SET_CAPTION.
        /// </summary>
        public const string SET_TEMPERATURE_CORRECTION = @"SETTC";
        public const string GET_TEMPERATURE_CORRECTION = @"?SETTC";

        /// <summary>
        /// DriverBase holds a single stop command, so only one of "CSTOP" and "CSTOPRES" can clear
        /// IsLocked.
        /// </summary>
        public const string STOP = "CSTOP";
        public const string STOP_RES = "CSTOPRES";

        public const string GET_DEMAG_RESULTS = "?DEMAG";

        /// <summary>
        /// SET_TIMER takes {0}; START_TIMER and STOP_TIMER are fixed lines written "Timer" rather
        /// than "TIMER".
        /// </summary>
        public const string SET_TIMER = @"TIMER {0}";
        public const string GET_TIMER = @"?TIMER";

        public const string GET_RESULTS = @"?GRES0";
        public const string GET_RESULTS_ALL = @"?GRESALL";
        public const string GET_QUALITY = @"?GQUALITY";

        public const string SET_ACTUAL_CURRENT_RANGE = "SETIR {0}";
        public const string GET_ACTUAL_CURRENT_RANGE = "?SETIR";

        public const string SET_MEASUREMENT_MODE = "SETMODE";
        public const string GET_MEASUREMENT_MODE = "?SETMODE";

        public const string SET_LENGHT_CORRECTION = "SETLENCORR";
        public const string GET_LENGHT_CORRECTION = "?SETLENCORR";

        public const string GET_HELP = "XHELP";

        /// <summary>
        /// SET_WATCH_DOG is the bare keyword; SWITCH_WATCHDOG_OFF is that keyword with " 0", and
        /// the keep-alive line is a separate command.
        /// </summary>
        public const string SET_WATCH_DOG = "SETWD";
        public const string GET_CHANNEL_COUNT = "?CHANNELS";

        public const string GET_LICENCE = "GETLICENSE";

        /// <summary>
        /// The argument list is "{0}, True" or "{0}, False", with a space after the comma.
        /// </summary>
        public const string SET_CHANNEL_ON = "SETCH {0}, True";
        public const string SET_CHANNEL_OFF = "SETCH {0}, False";

        public const string START_TIMER = @"Timer True";
        public const string STOP_TIMER = @"Timer False";

        public const string KEEP_ALIVE_PARAMETER = "RESETWD";
        public const string SWITCH_WATCHDOG_OFF = @"SETWD 0";

        /// <summary>
        /// "DATAEXCHANGE GETTRAFOS,0" here against "DATAEXCHANGEGETTRAFOS 0" in TRCommand; the
        /// tables are not interchangeable.
        /// </summary>
        public const string GET_ALL_TRANSFORMERS_INTERNAl = "DATAEXCHANGE GETTRAFOS,0";

        #region Load Recent Profile
        /// <summary>
        /// {0} only; the "*" is literal.
        /// </summary>
        public const string GET_PROFILE = @"DATAEXCHANGE GETDATA,0,{0},Profiles,*";
        #endregion

        #region Get TrafoCheck
        /// <summary>
        /// Plain forms take {1} and _ALL forms put "*" there; the layout repeats for the regions
        /// below.
        /// </summary>
        public const string GET_TRAFOCHECK_DATA = @"DATAEXCHANGE GETDATA,0,{0},TrafoCheck,{1}";
        public const string GET_TRAFOCHECK_ALL_DATA = @"DATAEXCHANGE GETDATA,0,{0},TrafoCheck,*";
        #endregion

        #region Get WRxx Header
        public const string GET_HEADER_DATA = @"DATAEXCHANGE GETDATA,0,{0},WRHeader,{1}";
        public const string GET_HEADER_ALL_DATA = @"DATAEXCHANGE GETDATA,0,{0},WRHeader,*";
        #endregion

        #region Get WRxx Measurement Results
        public const string GET_MEASUREMENT_DATA = @"DATAEXCHANGE GETDATA,0,{0},WRResults,{1}";
        public const string GET_MEASUREMENT_ALL_DATA = @"DATAEXCHANGE GETDATA,0,{0},WRResults,*";
        #endregion

        #region Get Winding System
        public const string GET_WINDING_SYSTEM_DATA = @"DATAEXCHANGE GETDATA,0,{0},WindingSystem,{1}";
        public const string GET_WINDING_SYSTEM_ALL_DATA = @"DATAEXCHANGE GETDATA,0,{0},WindingSystem,*";
        #endregion

        #region Get SetupTaps
        public const string GET_SETUP_TAPS_DATA = @"DATAEXCHANGE GETDATA,0,{0},SetupTaps,{1}";
        public const string GET_SETUP_TAPS_ALL_DATA = @"DATAEXCHANGE GETDATA,0,{0},SetupTaps,*";
        #endregion

        #region Get Vector Groups
        public const string GET_VECTOR_GROUPS_DATA = @"DATAEXCHANGE GETDATA,0,{0},VectorGroups,{1}";
        public const string GET_VECTOR_GROUPS_ALL_DATA = @"DATAEXCHANGE GETDATA,0,{0},VectorGroups,*";
        #endregion

        #region Get VGRelaisConfs
        public const string GET_VGRELAIS_CONFS_DATA = @"DATAEXCHANGE GETDATA,0,{0},VGRelaisConfs,{1}";
        public const string GET_VGRELAIS_CONFS_ALL_DATA = @"DATAEXCHANGE GETDATA,0,{0},VGRelaisConfs,*";
        #endregion

        #region Get Winding System Phase
        public const string GET_WSPHASE_DATA = @"DATAEXCHANGE GETDATA,0,{0},WSPhase,{1}";
        public const string GET_WSPHASE_ALL_DATA = @"DATAEXCHANGE GETDATA,0,{0},WSPhase,*";
        #endregion

        #region Load Relevant Profiles
        /// <summary>
        /// The _ACTUAL form is fixed at "2,0" and takes no argument.
        /// </summary>
        public const string GET_XMLPROFILE = @"DATAEXCHANGE GETXML,0,{0},Profiles";
        public const string GET_XMLPROFILE_ACTUAL = @"DATAEXCHANGE GETXML,2,0,Profiles";
        #endregion

        #region Load Relevant Trafochecks
        /// <summary>
        /// The _ALL form drops the last field rather than using "*".
        /// </summary>
        public const string GET_XMLTRAFOCHECK = @"DATAEXCHANGE GETXML,0,{0},TrafoCheck,{1}";
        public const string GET_XMLTRAFOCHECK_ALL = @"DATAEXCHANGE GETXML,0,{0},TrafoCheck";
        public const string GET_XMLTRAFOCHECK_ACTUAL = @"DATAEXCHANGE GETXML,2,0,TrafoCheck";
        #endregion

        #region Load Relevant WRHeader
        public const string GET_XMLWRHEADER = @"DATAEXCHANGE GETXML,0,{0},WRHeader,{1}";
        public const string GET_XMLWRHEADER_ALL = @"DATAEXCHANGE GETXML,0,{0},WRHeader";
        /// <summary>
        /// Unlike the TR and CTxx _ACTUAL forms, this one takes {0} after "2,0,WRHeader".
        /// </summary>
        public const string GET_XMLWRHEADER_ACTUAL = @"DATAEXCHANGE GETXML,2,0,WRHeader,{0}";
        #endregion

        #region Load Relevant File
        /// <summary>
        /// GET_XMLFILE takes {0}; GET_LOADPROFIL has no placeholder.
        /// </summary>
        public const string GET_XMLFILE = @"DATAEXCHANGE GETXMLFILE,0,{0}";
        public const string GET_LOADPROFIL = "DATAEXCHANGE LOADPROFIL,0";
        #endregion


        #region New Data
        /// <summary>
        /// Same text as in the TR and CTxx tables.
        /// </summary>
        public const string CHECK_NEW_DATA = "??NEWDATA";
        public const string CLEAR_NEW_DATA_FLAG = "??NEWDATACLR";
        #endregion

        #region Filenames from database index

        /// <summary>
        /// string.Format(GET_FILE_NAMES_FOR_PROFILE, "3") gives "DATAEXCHANGE GETDIR,0,3".
        /// </summary>
        public const string GET_FILE_NAMES_FOR_PROFILE = "DATAEXCHANGE GETDIR,0,{0}";

        #endregion

        #region Delete from SQLite database (Profiles or TrafoCheck)
        /// <summary>
        /// Profile deletion ends at "Profiles" with no "*" field, unlike DELETE_TRANSFORMER_DATA in
        /// the TR and CTxx tables; trafo-check deletion takes its last field from {1}.
        /// </summary>
        public const string DELETE_TRANSFORMER_DATA = "DATAEXCHANGE DELETE,0,{0},Profiles";
        public const string DELETE_TRAFOCHECK_DATA = "DATAEXCHANGE DELETE,0,{0},TrafoCheck,{1}";
        #endregion
    }
}
