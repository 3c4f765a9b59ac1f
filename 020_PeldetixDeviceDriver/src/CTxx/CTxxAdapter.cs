/*
 * Holds the CTxx enums and the command text table for this device family. Each string is a whole
 * command line: DriverBase.Write appends one CR and sends it, and compares it, trimmed and
 * ignoring case, with the stop and locking commands. Entries containing {0} or {1} are
 * composite-format templates; sent unformatted, the braces would go out literally.
 */
namespace Peldetix.Device.Driver.CTxx
{
    /// <summary>
    /// A single member, none, with value 0, which is also default(CTxxMeasurementMode).
    /// </summary>
    public enum CTxxMeasurementMode
    {
        none
    }

    /// <summary>
    /// Explicit ascending values (None 0 through Good 3) let quality levels be compared
    /// numerically, for example Good &gt; Fair.
    /// </summary>
    public enum CTxxMeasurementQuality
    {
        None = 0,
        Poor = 1,
        Fair = 2,
        Good = 3
    }

    /// <summary>
    /// Value 3 has no name, so a status cast from 3 is unnamed and Enum.IsDefined returns false for
    /// it; default(CTxxMeasurementStatus) is Off.
    /// </summary>
    public enum CTxxMeasurementStatus
    {
        Off = 0,
        On = 1,
        Error = 2,
        None = 4,
    }

    public static class CTxxCommand
    {
        /// <summary>
        /// The three local variants differ only in their last letter; where DriverBase compares
        /// commands it uses whole trimmed lines, so "SL" and "SLR" are distinct there.
        /// </summary>
        public const string SET_LOCAL = "SL";
        public const string SET_LOCAL_TRAFO_SETUP = "SLR";
        public const string SET_LOCAL_WARMBOOT = "SLX";

        public const string SET_REMOTE = "RM";

        /// <summary>
        /// Same text as TRCommand.GET_VERSION_2; the space before the argument is part of the line.
        /// </summary>
        public const string GET_VERSION_2 = @"GV 2";
        public const string GET_HELP = "XHELP";

        /// <summary>
        /// Same text as TRCommand.STOP; when it is registered through SetStopCommand, writing it
        /// clears IsLocked, and Disconnect sends it while IsLocked is set.
        /// </summary>
        public const string STOP = "STOP";

        public const string GET_LICENCE = "GETLICENSE";

        public const string GET_CONFIG = "?CONF";
        public const string SET_CONFIG = "SCONF";

        /// <summary>
        /// "MU" and "MF" differ by one letter; "MF" is also the text of TRCommand.SET_MEASURE_ABC.
        /// </summary>
        public const string START_MEASUREMENTUNFORMATED = "MU";
        public const string START_MEASUREMENTFORMATED = "MF";

        public const string GET_STATUS = "?S";

        /// <summary>
        /// Both transformer queries share the keyword and differ only in the number after the
        /// space.
        /// </summary>
        public const string GET_ALL_TRANSFORMERS_INTERNAl = "DATAEXCHANGEGETTRAFOS 0";
        public const string GET_ACTUAL_TRANSFORMER = "DATAEXCHANGEGETTRAFOS 2";

        #region Load Recent Profile
        /// <summary>
        /// {0} is the only placeholder; the final "*" is literal text.
        /// </summary>
        public const string GET_PROFILE = @"DATAEXCHANGEGETDATA 0,{0},Profiles,*";
        #endregion

        #region Get TrafoCheck
        /// <summary>
        /// This pair sets the pattern for every DATAEXCHANGEGETDATA region below: the plain form
        /// takes a fourth field in {1}, the _ALL form has "*" there. Example:
        /// string.Format(GET_TRAFOCHECK_DATA, "3", "7") gives "DATAEXCHANGEGETDATA
        /// 0,3,TrafoCheck,7".
        /// </summary>
        public const string GET_TRAFOCHECK_DATA = @"DATAEXCHANGEGETDATA 0,{0},TrafoCheck,{1}";
        public const string GET_TRAFOCHECK_ALL_DATA = @"DATAEXCHANGEGETDATA 0,{0},TrafoCheck,*";
        #endregion

        #region Get CTxx Header
        public const string GET_HEADER_DATA = @"DATAEXCHANGEGETDATA 0,{0},CTHeader,{1}";
        public const string GET_HEADER_ALL_DATA = @"DATAEXCHANGEGETDATA 0,{0},CTHeader,*";
        #endregion

        #region Get CTxx Results
        public const string GET_MEASUREMENT_DATA = @"DATAEXCHANGEGETDATA 0,{0},CTResults,{1}";
        public const string GET_MEASUREMENT_ALL_DATA = @"DATAEXCHANGEGETDATA 0,{0},CTResults,*";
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
        /// The XML queries put a comma, not a space, after the keyword; the _ACTUAL form is fixed
        /// at "2,0" and has no placeholder.
        /// </summary>
        public const string GET_XMLPROFILE = @"DATAEXCHANGEGETXML,0,{0},Profiles";
        public const string GET_XMLPROFILE_ACTUAL = @"DATAEXCHANGEGETXML,2,0,Profiles";
        #endregion

        #region Load Relevant TrafoChecks
        /// <summary>
        /// Unlike GET_XMLPROFILE, this one also takes {1}; the _ALL form drops the last field
        /// instead of using "*".
        /// </summary>
        public const string GET_XMLTRAFOCHECK = @"DATAEXCHANGEGETXML,0,{0},TrafoCheck,{1}";
        public const string GET_XMLTRAFOCHECK_ACTUAL = @"DATAEXCHANGEGETXML,2,0,TrafoCheck";
        public const string GET_XMLTRAFOCHECK_ALL = @"DATAEXCHANGEGETXML,0,{0},TrafoCheck";
        #endregion

        #region Load Relevant CTxxHeader
        /// <summary>
        /// Same three-form layout as the TrafoCheck XML queries, for the CTHeader table.
        /// </summary>
        public const string GET_XMLCTxxHEADER = @"DATAEXCHANGEGETXML,0,{0},CTHeader,{1}";
        public const string GET_XMLCTxxHEADER_ACTUAL = @"DATAEXCHANGEGETXML,2,0,CTHeader";
        public const string GET_XMLCTxxHEADER_ALL = @"DATAEXCHANGEGETXML,0,{0},CTHeader";
        #endregion

        #region Load Relevant File
        /// <summary>
        /// No placeholder, so it is sent exactly as it stands.
        /// </summary>
        public const string GET_LOADPROFIL = "DATAEXCHANGELOADPROFIL,0";
        #endregion

        #region New Data
        /// <summary>
        /// Both begin with "??", and CLEAR_NEW_DATA_FLAG starts with the whole text of
        /// CHECK_NEW_DATA, so a prefix test cannot tell them apart.
        /// </summary>
        public const string CHECK_NEW_DATA = "??NEWDATA";
        public const string CLEAR_NEW_DATA_FLAG = "??NEWDATACLR";
        #endregion

        #region Filenames from database index
        /// <summary>
        /// Comma-separated like the XML queries: string.Format(GET_FILE_NAMES_FOR_PROFILE, "3")
        /// gives "DATAEXCHANGEGETDIR,0,3".
        /// </summary>
        public const string GET_FILE_NAMES_FOR_PROFILE = "DATAEXCHANGEGETDIR,0,{0}";
        #endregion

        #region Delete from SQLite database (Profiles or TrafoCheck)
        /// <summary>
        /// Profile deletion fixes the last field at "*", while DELETE_TRAFOCHECK_DATA takes it from
        /// {1}.
        /// </summary>
        public const string DELETE_TRANSFORMER_DATA = "DATAEXCHANGEDELETE 0,{0},Profiles,*";

        public const string DELETE_TRAFOCHECK_DATA = "DATAEXCHANGEDELETE 0,{0},TrafoCheck,{1}";
        #endregion
    }
}
