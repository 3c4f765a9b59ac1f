/*
 * Holds, as compile-time constants only, the command strings the driver sends to the instrument,
 * the response texts it compares against, canned replies for simulation mode and a few numeric
 * limits.
 */
using Peldetix.Toolbox.Device.TRSpyMark2.Driver;
using Peldetix.Toolbox.Library;
using Peldetix.Toolbox.Library.AddIn;
using System.Windows.Forms;

namespace Peldetix.Toolbox.Device.TRSpyMark2.Driver
{
    internal static class Commands
    {
        /// <summary>
        /// The three local-mode commands share the "SL" prefix and differ only by a trailing
        /// letter, so any matching by prefix would not tell them apart.
        /// </summary>
        public const string CMD_SET_LOCAL = "SL"; 
        public const string CMD_SET_LOCAL_TRAFO_SETUP = "SLR";
        public const string CMD_SET_LOCAL_WARMBOOT = "SLX";

        public const string CMD_SET_REMOTE = "RM";
        public const string CMD_GET_SERIAL_NUMBER = "GS";
        public const string CMD_GET_LONG_VERSION = "GV";
        /// <summary>
        /// The short-version query is the long-version command followed by a space and the argument
        /// 1.
        /// </summary>
        public const string CMD_GET_SHORT_VERSION = "GV 1";

        /// <summary>
        /// Every database query starts with "?D" and differs only in its last letter.
        /// </summary>
        public const string CMD_GET_DATABASE_INDEX = "?DI";
        public const string CMD_GET_DATABASE_GENERAL_INFO = "?DG";
        public const string CMD_GET_DATABASE_TRAFO_TYPE = "?DT";
        public const string CMD_GET_DATABASE_TRAFO_RELAIS = "?DB";
        public const string CMD_GET_DATABASE_REF_INFO = "?DR";
        public const string CMD_GET_DATABASE_ADD_INFO = "?DA";
        public const string CMD_GET_DATABASE_TRAFO_DATA = "?DM";
        public const string CMD_GET_DATABASE_TRAFO_NOM_DATA = "?DN";

        public const string CMD_REMOVE_DATABASE_RECORD = "CM";
        /// <summary>
        /// CMD_REFRESH_DATABASE begins with the full text of CMD_REMOVE_DATABASE_RECORD, so the two
        /// can only be told apart by comparing whole strings.
        /// </summary>
        public const string CMD_REFRESH_DATABASE = "CMP";
 
        /// <summary>
        /// The embedded and trailing spaces are part of each value, and the two terminator commands
        /// differ only in the digit, so keep the padding when editing.
        /// </summary>
        public const string CMD_SET_TERMINATOR_CR = "SO   0   ";
        public const string CMD_SET_TERMINATOR_LF = "SO   1   ";

        public const string CMD_DATA_EXCHANGE_GET_TRAFOS = "DATAEXCHANGEGETTRAFOS";
        public const string CMD_DATA_EXCHANGE_GET_DATA = "DATAEXCHANGEGETDATA";


        // internal responses
        public const string RSP_MSG_OK = "*0 ok";
        public const string RSP_NO_WARMBOOT_VECTOR = "Warmboot vector not found";

        // responses used for simulation
        public const string SIM_RSP_LOCAL = "*0 ok";
        /// <summary>
        /// SIM_RSP_LOCAL and this reply both equal RSP_MSG_OK, so code that checks against that
        /// constant accepts them in simulation.
        /// </summary>
        public const string SIM_RSP_REMOTE = "*0 ok";
        public const string SIM_RSP_GET_SERIAL_NUMBER = "214-101";
        public const string SIM_RSP_GET_LONG_VERSION = "TRSpy by Peldetix  2.09 08.01.2002";
        public const string SIM_RSP_GET_SHORT_VERSION = "SPY 2.09";

        /// <summary>
        /// These two are integers, not response strings: the simulated database size and its record
        /// count.
        /// </summary>
        public const int SIM_RSP_GET_DATABASE_SIZE = 50;
        public const int SIM_RSP_GET_DATABASE_RECORD_COUNT = 5;
        public const string SIM_RSP_GET_DATABASE_GENERAL_INFO_STANDARD_1 = "IEC Standard";
        public const string SIM_RSP_GET_DATABASE_GENERAL_INFO_STANDARD_2 = "ANSI Standard";
        public const string SIM_RSP_GET_DATABASE_GENERAL_INFO_STANDARD_3 = "Australian Standard";

        /// <summary>
        /// Being a float, 2.08f is not exactly 2.08, so comparisons against it follow float
        /// precision.
        /// </summary>
        public const float MIN_FIRMWARE_VERSION = 2.08f;
        public const int DEFAULT_READ_TIMEOUT = 5000;
        public const int SN_CHECK_INTERVAL = 20;
    }
}
