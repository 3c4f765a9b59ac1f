/*
 * Declares the TR family's enums and its command text table. TRStatusCode names the numbers that
 * status lines carry, which DriverBase extracts from lines such as "*4 Range". TRTapSetup and
 * TRStatusCode both add alias names that share values with their first members. Command strings
 * are whole lines: DriverBase.Write appends a CR, and entries with {0} or {1} are composite-format
 * templates that go out literally unless formatted.
 */
using Peldetix.Device.Driver.Common;
using Peldetix.Device.Driver.InformationHandling;
using Peldetix.Device.Driver.Scheduling;
using Peldetix.Device.Driver.Usb;
using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using LibUsbDotNet;
using LibUsbDotNet.Info;
using LibUsbDotNet.Main;
using System.Dynamic;

namespace Peldetix.Device.Driver.TR
{
    /// <summary>
    /// Implicit values run from SinglePhaseA = 0 to ContinuousAll = 8 in declaration order, so
    /// inserting a member renumbers every one after it.
    /// </summary>
    public enum TRMeasurementMode
    {
        SinglePhaseA,
        SinglePhaseB,
        SinglePhaseC,
        SinglePhaseAll,
        ContinuousPhaseA,
        ContinuousPhaseB,
        ContinuousPhaseC,
        All,
        ContinuousAll,
    }

    /// <summary>
    /// Unchanged 0, Reset 1, Set 2, Set1sec 3; First, Primary and Neutral all equal 1, so ToString
    /// on 1 may return any of those four names.
    /// </summary>
    public enum TRTapSetup
    {
        Unchanged,
        Reset,
        Set,
        Set1sec,

        // Names the device modules use: TC0 (tap output 0), TC1 (-1), TC2 (+1).
        First = Reset,
        Primary = Reset,
        Neutral = Reset,
        Second = Set,
        Secondary = Set,
        Third = Set1sec,
        Tertiary = Set1sec,
    }

    /// <summary>
    /// Values leave gaps (5, 10–18, 20–79, 81–98); a code from a status line cast to this enum may
    /// be unnamed, and Enum.IsDefined then returns false.
    /// </summary>
    public enum TRStatusCode
    {
        OK = 0,
        Unknown = 1,
        DeviceError = 2,
        EmergencyButtonPressed = 3,
        Range = 4,
        Wait = 6,
        Tapchanger = 7,
        Error = 8,
        Message = 9,
        DeviceLocal = 19,
        FirmwareUpdateStatus = 80,
        AuthorizationError = 99,

        // Names the device modules use for the same codes ("*0 ok", "*1 unkn", "*3 Emerg",
        // "*4 Range", "*6 Wait", "*7 TapInput", "*8 Err|Warn", "*9 Msg", "*19 Set to Local").
        Success = OK,
        /// <summary>
        /// Each alias repeats a value above, so a switch cannot list an alias and its original as
        /// separate cases, and Enum.ToString may print either name.
        /// </summary>
        Undefined = Unknown,
        Emergency = EmergencyButtonPressed,
        WrongMethodParameter = Range,
        Information = Wait,
        Attention = Tapchanger,
        MessageMCU = Error,
        MessageUpdate = Message,
        SPIBusError = DeviceLocal,
    }

    public static class TRCommand
    {
        /// <summary>
        /// Same three local variants as in CTxxCommand; they are distinct under whole-line
        /// comparison.
        /// </summary>
        public const string SET_LOCAL = "SL";
        public const string SET_LOCAL_TRAFO_SETUP = "SLR";
        public const string SET_LOCAL_WARMBOOT = "SLX";

        public const string SET_REMOTE = "RM";

        /// <summary>
        /// SET_TRAFO is the bare keyword; SET_TRAFO_YnYn is a complete line on the same keyword
        /// with fixed arguments.
        /// </summary>
        public const string SET_TRAFO = "STT";
        public const string SET_STANDARD = "SETSTD";

        public const string SET_TRAFO_YnYn = @"STT Yn,Yn,?,A";

        public const string GET_SERIAL_NUMBER = "GS";
        /// <summary>
        /// The long form is "GV" alone; the other two add an argument after a space.
        /// </summary>
        public const string GET_LONG_VERSION = "GV";
        public const string GET_SHORT_VERSION = @"GV 1";
        public const string GET_VERSION_2 = @"GV 2";

        /// <summary>
        /// The three-phase start "MF" is the same text as CTxxCommand.START_MEASUREMENTFORMATED.
        /// </summary>
        public const string SET_MEASURE_A = "MA";
        public const string SET_MEASURE_B = "MB";
        public const string SET_MEASURE_C = "MC";
        public const string SET_MEASURE_ABC = "MF";

        /// <summary>
        /// Continuous forms append " 11" to the single forms; in DriverBase's locking list "MA" and
        /// "MA 11" are separate entries.
        /// </summary>
        public const string SET_MEASURE_A_CONT = "MA 11";
        public const string SET_MEASURE_B_CONT = "MB 11";
        public const string SET_MEASURE_C_CONT = "MC 11";
        public const string SET_MEASURE_ABC_CONT = "MF 11";

        public const string GET_TRAFO = "?TT";
        public const string GET_HELP = "XHELP";
        /// <summary>
        /// The SETSTD keyword with "?" in front.
        /// </summary>
        public const string GET_STANDARD = "?SETSTD";
        public const string STOP = "STOP";

        public const string REMOVE_DATABASE_RECORD = "CM";
        /// <summary>
        /// REFRESH_DATABASE is REMOVE_DATABASE_RECORD's text with one more letter.
        /// </summary>
        public const string REFRESH_DATABASE = "CMP";

        public const string GET_LICENCE = "GETLICENSE";


        /// <summary>
        /// Lower-case text, sent exactly as written.
        /// </summary>
        public const string GET_250_VOLT_OPTION = "xparaget Opt250V";

        public const string GET_EMERGENCY_STATUS = "getemerg";
        /// <summary>
        /// Starts with "MF", like SET_MEASURE_ABC, but has an argument after it; whole-line
        /// comparison keeps the two apart.
        /// </summary>
        public const string GET_MF_EMERGENCY_STATUS = "MF GetEmergencyStatus";

        /// <summary>
        /// Same strings as in CTxxCommand.
        /// </summary>
        public const string GET_ALL_TRANSFORMERS_INTERNAl = "DATAEXCHANGEGETTRAFOS 0";
        public const string GET_ACTUAL_TRANSFORMER = "DATAEXCHANGEGETTRAFOS 2";


        #region Load Recent Profile
        /// <summary>
        /// {0} only; the "*" is literal.
        /// </summary>
        public const string GET_PROFILE = @"DATAEXCHANGEGETDATA 0,{0},Profiles,*";
        #endregion


        #region Get TrafoCheck
        /// <summary>
        /// Plain forms take {1}, _ALL forms put "*" there; the layout repeats for every GETDATA
        /// region below.
        /// </summary>
        public const string GET_TRAFOCHECK_DATA = @"DATAEXCHANGEGETDATA 0,{0},TrafoCheck,{1}";
        public const string GET_TRAFOCHECK_ALL_DATA = @"DATAEXCHANGEGETDATA 0,{0},TrafoCheck,*";
        #endregion

        #region Get TRxx Header
        /// <summary>
        /// Only the header and results tables carry TR names (TRHeader, TRResults); the other table
        /// names match CTxxCommand.
        /// </summary>
        public const string GET_HEADER_DATA = @"DATAEXCHANGEGETDATA 0,{0},TRHeader,{1}";
        public const string GET_HEADER_ALL_DATA = @"DATAEXCHANGEGETDATA 0,{0},TRHeader,*";
        #endregion

        #region Get TRxx Results
        public const string GET_MEASUREMENT_DATA = @"DATAEXCHANGEGETDATA 0,{0},TRResults,{1}";
        public const string GET_MEASUREMENT_ALL_DATA = @"DATAEXCHANGEGETDATA 0,{0},TRResults,*";
        #endregion

        #region Get Winding System
        public const string GET_WINDING_SYSTEM_DATA = @"DATAEXCHANGEGETDATA 0,{0},WindingSystem,{1}";
        public const string GET_WINDING_SYSTEM_ALL_DATA = @"DATAEXCHANGEGETDATA 0,{0},WindingSystem,*";
        #endregion

        #region Get SetupTaps
        public const string GET_SETUP_TAPS_DATA = @"DATAEXCHANGEGETDATA 0,{0},SetupTaps,{1}";
        public const string GET_SETUP_TAPS_ALL_DATA = @"DATAEXCHANGEGETDATA 0,{0},SetupTaps,*";
        #endregion

        #region Get Vector Groups
        public const string GET_VECTOR_GROUPS_DATA = @"DATAEXCHANGEGETDATA 0,{0},VectorGroups,{1}";
        public const string GET_VECTOR_GROUPS_ALL_DATA = @"DATAEXCHANGEGETDATA 0,{0},VectorGroups,*";
        #endregion

        #region Get VGRelaisConfs
        public const string GET_VGRELAIS_CONFS_DATA = @"DATAEXCHANGEGETDATA 0,{0},VGRelaisConfs,{1}";
        public const string GET_VGRELAIS_CONFS_ALL_DATA = @"DATAEXCHANGEGETDATA 0,{0},VGRelaisConfs,*";
        #endregion

        #region Get Winding System Phase
        public const string GET_WSPHASE_DATA = @"DATAEXCHANGEGETDATA 0,{0},WSPhase,{1}";
        public const string GET_WSPHASE_ALL_DATA = @"DATAEXCHANGEGETDATA 0,{0},WSPhase,*";
        #endregion

        #region Load Relevant Profiles
        /// <summary>
        /// The XML forms put a comma after the keyword; _ACTUAL is fixed at "2,0" and takes no
        /// argument.
        /// </summary>
        public const string GET_XMLPROFILE = @"DATAEXCHANGEGETXML,0,{0},Profiles";
        public const string GET_XMLPROFILE_ACTUAL = @"DATAEXCHANGEGETXML,2,0,Profiles";
        #endregion

        #region Load Relevant TrafoChecks
        /// <summary>
        /// Takes {1} as well; the _ALL form drops the last field rather than using "*".
        /// </summary>
        public const string GET_XMLTRAFOCHECK = @"DATAEXCHANGEGETXML,0,{0},TrafoCheck,{1}";
        public const string GET_XMLTRAFOCHECK_ACTUAL = @"DATAEXCHANGEGETXML,2,0,TrafoCheck";
        public const string GET_XMLTRAFOCHECK_ALL = @"DATAEXCHANGEGETXML,0,{0},TrafoCheck";
        #endregion

        #region Load Relevant TRHeader
        /// <summary>
        /// Same three-form layout for the TRHeader table.
        /// </summary>
        public const string GET_XMLTRHEADER = @"DATAEXCHANGEGETXML,0,{0},TRHeader,{1}";
        public const string GET_XMLTRHEADER_ACTUAL = @"DATAEXCHANGEGETXML,2,0,TRHeader";
        public const string GET_XMLTRHEADER_ALL = @"DATAEXCHANGEGETXML,0,{0},TRHeader";
        #endregion

        #region Load Relevant File
        /// <summary>
        /// No placeholder; sent as it stands.
        /// </summary>
        public const string GET_LOADPROFIL = "DATAEXCHANGELOADPROFIL,0";
        #endregion


        #region New Data
        /// <summary>
        /// CLEAR_NEW_DATA_FLAG starts with the full text of CHECK_NEW_DATA.
        /// </summary>
        public const string CHECK_NEW_DATA = "??NEWDATA";
        public const string CLEAR_NEW_DATA_FLAG = "??NEWDATACLR";
        #endregion

        #region Filenames from database index

        /// <summary>
        /// string.Format(GET_FILE_NAMES_FOR_PROFILE, "3") gives "DATAEXCHANGEGETDIR,0,3".
        /// </summary>
        public const string GET_FILE_NAMES_FOR_PROFILE = "DATAEXCHANGEGETDIR,0,{0}";

        #endregion
        #region Delete from SQLite database (Profiles or TrafoCheck)
        /// <summary>
        /// Profile deletion fixes the last field at "*"; trafo-check deletion takes it from {1}.
        /// </summary>
        public const string DELETE_TRANSFORMER_DATA = "DATAEXCHANGEDELETE 0,{0},Profiles,*";

        public const string DELETE_TRAFOCHECK_DATA = "DATAEXCHANGEDELETE 0,{0},TrafoCheck,{1}";
        #endregion
    }
}
