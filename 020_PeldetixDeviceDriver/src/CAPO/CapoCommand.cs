/*
 * Holds the device's text commands as string constants: some are complete commands, others are
 * format templates. The templates carry {0} and sometimes {1} placeholders that must be filled
 * with string.Format before use; for example, string.Format(GET_TRAFOCHECK_DATA, 3, 5) yields
 * "DATAEXCHANGEGETDATA 0,3,TrafoCheck,5". Because these are const, their values are copied into
 * every compiled caller, so changing one means recompiling those callers.
 */
namespace Peldetix.Device.Driver.CAPO
{
    public static class CapoCommand
    {
        public const string SET_LOCAL = "SL";
        public const string SET_LOCAL_TRAFO_SETUP = "SLR";
        public const string SET_LOCAL_WARMBOOT = "SLX";
        public const string SET_REMOTE = "RM";

        public const string GET_VERSION_2 = "GV 2";

        public const string GET_HELP = "XHELP";
        public const string STOP = "STOP";
        public const string GET_LICENCE = "GETLICENSE";
        public const string GET_CONFIG = "?CONF";
        public const string SET_CONFIG = "SCONF";
        public const string START_MEASUREMENTUNFORMATED = "MU";
        public const string START_MEASUREMENTFORMATED = "MF";
        public const string START_MEASURE_TEMP = "MT";
        public const string GET_STATUS = "?S";
        public const string GET_ALL_TRANSFORMERS_INTERNAl = "DATAEXCHANGEGETTRAFOS 0";
        public const string GET_ACTUAL_TRANSFORMER = "DATAEXCHANGEGETTRAFOS 2";
        /// <summary>
        /// Takes only {0}, and its final field is fixed to "*".
        /// </summary>
        public const string GET_PROFILE = "DATAEXCHANGEGETDATA 0,{0},Profiles,*";
        /// <summary>
        /// Each TrafoCheck to WSPhase pair below differs only in the last field: the single form
        /// has {1} and the _ALL form has a literal "*". A second argument passed to an _ALL
        /// template is ignored by string.Format.
        /// </summary>
        public const string GET_TRAFOCHECK_DATA = "DATAEXCHANGEGETDATA 0,{0},TrafoCheck,{1}";
        public const string GET_TRAFOCHECK_ALL_DATA = "DATAEXCHANGEGETDATA 0,{0},TrafoCheck,*";
        public const string GET_HEADER_DATA = "DATAEXCHANGEGETDATA 0,{0},CapoHeader,{1}";
        public const string GET_HEADER_ALL_DATA = "DATAEXCHANGEGETDATA 0,{0},CapoHeader,*";
        public const string GET_MEASUREMENT_DATA = "DATAEXCHANGEGETDATA 0,{0},CapoResult,{1}";
        public const string GET_MEASUREMENT_ALL_DATA = "DATAEXCHANGEGETDATA 0,{0},CapoResult,*";
        public const string GET_WINDING_SYSTEM_DATA = "DATAEXCHANGEGETDATA 0,{0},WindingSystem,{1}";
        public const string GET_WINDING_SYSTEM_ALL_DATA = "DATAEXCHANGEGETDATA 0,{0},WindingSystem,*";
        public const string GET_SETUP_TAPS_DATA = "DATAEXCHANGEGETDATA 0,{0},SetupTaps,{1}";
        public const string GET_SETUP_TAPS_ALL_DATA = "DATAEXCHANGEGETDATA 0,{0},SetupTaps,*";
        public const string GET_VECTOR_GROUPS_DATA = "DATAEXCHANGEGETDATA 0,{0},VectorGroups,{1}";
        public const string GET_VECTOR_GROUPS_ALL_DATA = "DATAEXCHANGEGETDATA 0,{0},VectorGroups,*";
        public const string GET_VGRELAIS_CONFS_DATA = "DATAEXCHANGEGETDATA 0,{0},VGRelaisConfs,{1}";
        public const string GET_VGRELAIS_CONFS_ALL_DATA = "DATAEXCHANGEGETDATA 0,{0},VGRelaisConfs,*";
        public const string GET_WSPHASE_DATA = "DATAEXCHANGEGETDATA 0,{0},WSPhase,{1}";
        public const string GET_WSPHASE_ALL_DATA = "DATAEXCHANGEGETDATA 0,{0},WSPhase,*";
        /// <summary>
        /// The XML templates put a comma directly after the keyword, where the DATAEXCHANGEGETDATA
        /// templates use a space, so a template cannot be moved between the two families by
        /// swapping the keyword alone. The _ACTUAL forms take no arguments, and the _ALL forms drop
        /// the last field instead of using "*".
        /// </summary>
        public const string GET_XMLPROFILE = "DATAEXCHANGEGETXML,0,{0},Profiles";
        public const string GET_XMLPROFILE_ACTUAL = "DATAEXCHANGEGETXML,2,0,Profiles";
        public const string GET_XMLTRAFOCHECK = "DATAEXCHANGEGETXML,0,{0},TrafoCheck,{1}";
        public const string GET_XMLTRAFOCHECK_ACTUAL = "DATAEXCHANGEGETXML,2,0,TrafoCheck";
        public const string GET_XMLTRAFOCHECK_ALL = "DATAEXCHANGEGETXML,0,{0},TrafoCheck";
        public const string GET_XMLCAPOHEADER = "DATAEXCHANGEGETXML,0,{0},CapoHeader,{1}";
        public const string GET_XMLCAPOHEADER_ACTUAL = "DATAEXCHANGEGETXML,2,0,CapoHeader";
        public const string GET_XMLCAPOHEADER_ALL = "DATAEXCHANGEGETXML,0,{0},CapoHeader";
        
        public const string GET_LOADPROFIL = "DATAEXCHANGELOADPROFIL,0";

        public const string CHECK_NEW_DATA = "??NEWDATA";
        public const string CLEAR_NEW_DATA_FLAG = "??NEWDATACLR";

        /// <summary>
        /// Takes only {0}, like the Profiles templates.
        /// </summary>
        public const string GET_FILE_NAMES_FOR_PROFILE = "DATAEXCHANGEGETDIR,0,{0}";

        /// <summary>
        /// Has the same shape as GET_PROFILE with the DELETE keyword; passing too few arguments to
        /// any template makes string.Format throw a FormatException.
        /// </summary>
        public const string DELETE_TRANSFORMER_DATA = "DATAEXCHANGEDELETE 0,{0},Profiles,*";
        public const string DELETE_TRAFOCHECK_DATA = "DATAEXCHANGEDELETE 0,{0},TrafoCheck,{1}";
    }
}
