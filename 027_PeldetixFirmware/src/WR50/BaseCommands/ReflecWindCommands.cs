/*
 * Static tables of serial command definitions for two units, LDU and FCI, each stored as a
 * BaseCommand value. A BaseCommand holds a caption, the command text, whether it takes a parameter
 * (its text then carries a {0} slot), the expected response code, optional extra response codes, a
 * simulation response and a timeout in milliseconds. Equality, hashing and ToString all go through
 * the caption alone, so two definitions with the same command text but different captions are
 * different commands.
 */
using System;

namespace Peldetix.Firmware.WR50.BaseCommands
{
    /// <summary>
    /// Every LDU command text starts with "L"; the entries that give no timeout get the 50 ms
    /// default.
    /// </summary>
    public class LDU
    {
        #region ctor
        public LDU()
        {
        }
        #endregion

        /// <summary>
        /// Query commands expect a terminated response and carry a simulation response; the plain
        /// action commands below expect ResponseCode.Ok and have an empty simulation response.
        /// </summary>
        public static BaseCommand GetStatus = new BaseCommand(
            "LDU.GetStatus", "Ls", false, ResponseCode.Terminator, "0");
        public static BaseCommand GetResult = new BaseCommand(
            "LDU.GetResult", "Lr", false, ResponseCode.Terminator,
            "7.3,22.34,44,2");
        public static BaseCommand GetVersionShort = new BaseCommand(
            "LDU.GetVersionShort", "Lv", false,
            ResponseCode.Terminator, "1.03");
        public static BaseCommand GetVersionLong = new BaseCommand(
            "LDU.GetVersionLong", "Lv1", false,
            ResponseCode.Terminator, "LDUx,1.07,09.07.05");
        public static BaseCommand Reset = new BaseCommand(
            "LDU.Reset", "L#", false, ResponseCode.Ok);

        public static BaseCommand DischargeOff = new BaseCommand(
            "LDU.DischargeOff", "L0", false, ResponseCode.Ok);
        public static BaseCommand DischargePmin = new BaseCommand(
            "LDU.DischargePmin", "L1", false, ResponseCode.Ok);
        public static BaseCommand DischargePmax = new BaseCommand(
            "LDU.DischargePmax", "L2", false, ResponseCode.Ok);
        public static BaseCommand DischargeAutoA = new BaseCommand(
            "LDU.DischargeAutoA", "LA", false, ResponseCode.Ok);
        public static BaseCommand DischargeAutoB = new BaseCommand(
            "LDU.DischargeAutoB", "LB", false, ResponseCode.Ok);
        /// <summary>
        /// Shares the "LA" prefix with DischargeAutoA; UseParameter true and the {0} slot set the
        /// parameterised form apart.
        /// </summary>
        public static BaseCommand DischargeAutoAMode = new BaseCommand(
            "LDU.DischargeAutoAMode", "LA{0}", true, ResponseCode.Ok);
        public static BaseCommand DischargeAutoBMode = new BaseCommand(
            "LDU.DischargeAutoBMode", "LB{0}", true, ResponseCode.Ok);
        public static BaseCommand DischargeTestMode = new BaseCommand(
            "LDU.DischargeTestMode", "LC{0}", true, ResponseCode.Ok);
        public static BaseCommand Kompensation = new BaseCommand(
            "LDU.Kompensation", "LK{0}", true, ResponseCode.Ok);
        public static BaseCommand SetRelais = new BaseCommand(
            "LDU.SetRelais", "LT{0}", true, ResponseCode.Ok);
        public static BaseCommand Beep = new BaseCommand(
            "LDU.Beep", "LL{0}", true, ResponseCode.Ok);
    }

    public class FCI
    {
        #region ctor
        public FCI()
        {
        }
        #endregion
        public static BaseCommand GetStatus = new BaseCommand(
            "FCI.GetStatus", "Fs", false,
            ResponseCode.Terminator, "0");
        public static BaseCommand GetStatusX = new BaseCommand(
            "FCI.GetStatusX", "Fsx", false,
            ResponseCode.Terminator, "0");
        /// <summary>
        /// The explicit 20 ms timeout is shorter than the 50 ms default that the LDU commands use.
        /// </summary>
        public static BaseCommand GetVersionShort = new BaseCommand(
            "FCI.GetVersionShort", "Fv", false,
            ResponseCode.Terminator, "1.03",20);
        public static BaseCommand GetVersionLong = new BaseCommand(
            "FCI.GetVersionLong", "Fv1", false,
            ResponseCode.Terminator, "FCI,1.03",20);
        /// <summary>
        /// The caption is "UU.Reset", so ToString and equality use that text rather than an "FCI."
        /// prefix.
        /// </summary>
        public static BaseCommand Reset = new BaseCommand(
            "UU.Reset", "F#", false, ResponseCode.Ok);
        /// <summary>
        /// The caption "FCI.GetWindow" differs from the field name, and the caption is what
        /// comparisons use.
        /// </summary>
        public static BaseCommand GetWindowValues = new BaseCommand(
            "FCI.GetWindow", "Fw", false,
            ResponseCode.Terminator, "10,50,100",20);

        public static BaseCommand SetWindowLevel = new BaseCommand(
            "FCI.SetLevel", "FL{0}", true, ResponseCode.Ok);
        public static BaseCommand SetWindowTime = new BaseCommand(
            "FCI.SetTime", "FT{0}", true, ResponseCode.Ok);
        public static BaseCommand SetWindowClock = new BaseCommand(
            "FCI.SetClock", "FC{0}", true, ResponseCode.Ok);
        /// <summary>
        /// Unlike the other FCI setters, SetInput and SetRange expect a Terminator response instead
        /// of Ok.
        /// </summary>
        public static BaseCommand SetInput = new BaseCommand(
            "FCI.SetInput", "FI{0}", true, ResponseCode.Terminator);
        public static BaseCommand SetRange = new BaseCommand(
            "FCI.SetRange", "FR{0}", true, ResponseCode.Terminator);

        public static BaseCommand Start = new BaseCommand(
            "FCI.Start", "FS", false, ResponseCode.Ok);
        public static BaseCommand Stop = new BaseCommand(
            "FCI.Stop", "FX", false, ResponseCode.Ok);
        /// <summary>
        /// GetResult has the longest timeout here, 300 ms. GetResultH (150 ms) and GetResultQ (75
        /// ms) share the command text "Fr{0}" but have different captions, so they compare as
        /// different commands.
        /// </summary>
        public static BaseCommand GetResult = new BaseCommand(
            "FCI.GetResult", "Fr", false, ResponseCode.Terminator,
            "-127,128,0,0,0,0",300);
        public static BaseCommand GetResultH = new BaseCommand(
            "FCI.GetResultH", "Fr{0}", true, ResponseCode.Terminator,
            "-127,0,0,0,0,0",150);
        public static BaseCommand GetResultQ = new BaseCommand(
            "FCI.GetResultQ", "Fr{0}", true, ResponseCode.Terminator,
            "-127,-64,0,0,0,0...Simul",75);
    }

    #region BaseCommand for String transfer
    /// <summary>
    /// A value type, so every read of one of the static fields above yields a copy.
    /// </summary>
    public struct BaseCommand
    {
        #region consts
        /// <summary>
        /// Used by every constructor that takes no Timeout argument.
        /// </summary>
        const int DEFAULT_TIMEOUT = 50; //in ms
        #endregion

        #region members
        string _strCaption;
        string _strCommand;
        bool _bUseParameter;
        ResponseCode _ResponseCode;
        string _strSimulationResponse;
        int _nTimeout;
        /// <summary>
        /// Stays null unless a constructor that takes it is used, so readers of
        /// AdditionalResponseCodes must allow for null.
        /// </summary>
        ResponseCode[] _AdditionalResponseCodes;
        #endregion

        #region ctors
        /// <summary>
        /// All shorter constructors chain into the seven-argument one: a missing simulation
        /// response becomes string.Empty, a missing timeout becomes DEFAULT_TIMEOUT, and missing
        /// additional codes become null.
        /// </summary>
        public BaseCommand(string Caption, string Command, bool UseParameter,
            ResponseCode ResponseCode) : this(Caption, Command, UseParameter, 
            ResponseCode, string.Empty, 
            BaseCommand.DEFAULT_TIMEOUT, null)
        {

        }
        public BaseCommand(string Caption, string Command, bool UseParameter,
            ResponseCode ResponseCode, ResponseCode[] AdditionalResponseCodes)
            : this(Caption, Command, UseParameter, ResponseCode, string.Empty, 
            BaseCommand.DEFAULT_TIMEOUT, AdditionalResponseCodes)
        {

        }
        public BaseCommand(string Caption, string Command, bool UseParameter,
            ResponseCode ResponseCode, string SimulationResponse)
            : this(Caption, Command, UseParameter, ResponseCode, SimulationResponse,
            BaseCommand.DEFAULT_TIMEOUT, null)
        {

        }
        public BaseCommand(string Caption, string Command, bool UseParameter,
            ResponseCode ResponseCode, string SimulationResponse,
            ResponseCode[] AdditionalResponseCodes)
            : this(Caption, Command, UseParameter, ResponseCode, SimulationResponse,
            BaseCommand.DEFAULT_TIMEOUT, AdditionalResponseCodes)
        {

        }
        public BaseCommand(string Caption, string Command, bool UseParameter,
            ResponseCode ResponseCode, string SimulationResponse, int Timeout)
            : this(Caption, Command, UseParameter, ResponseCode, SimulationResponse, Timeout, null)
        {
            
        }
        public BaseCommand(string sCaption, string Command, bool UseParameter,
            ResponseCode ResponseCode, string SimulationResponse, int Timeout, 
            ResponseCode[] AdditionalResponseCodes)
        {
            _strCaption = sCaption;
            _strCommand = Command;
            _bUseParameter = UseParameter;
            _ResponseCode = ResponseCode;
            _strSimulationResponse = SimulationResponse;
            _nTimeout = Timeout;
            _AdditionalResponseCodes = AdditionalResponseCodes;
        }


        #endregion

        #region properties
        public string Caption
        {
            get
            {
                return _strCaption;
            }
        }

        /// <summary>
        /// for internal use
        /// </summary>
        public string Command
        {
            get
            {
                return _strCommand;
            }
            // Command is the only property with a setter; because BaseCommand is a struct, setting
            // it on a copy leaves the stored static definition unchanged.
            set
            {
                _strCommand = value;
            }
        }

        public bool UseParameter
        {
            get
            {
                return _bUseParameter;
            }
        }

        public ResponseCode ResponseCode
        {
            get
            {
                return _ResponseCode;
            }
        }

        public ResponseCode[] AdditionalResponseCodes
        {
            get
            {
                return this._AdditionalResponseCodes;
            }
        }

        public string SimulationResponse
        {
            get
            {
                return _strSimulationResponse;
            }
        }

        public int Timeout
        {
            get
            {
                return _nTimeout;
            }
        }
        #endregion

        #region overrides

        public override string ToString()
        {
            return Caption;
        }

        /// <summary>
        /// Only Caption is compared, so command text, parameter flag, response codes and timeout
        /// play no part in equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is BaseCommand))
                return false;
            BaseCommand SerialCommand = (BaseCommand)obj;
            return (this.Caption == SerialCommand.Caption);
        }

        /// <summary>
        /// Consistent with Equals, since both use Caption; Caption must be non-null, which a
        /// default-valued struct does not provide.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Caption.GetHashCode();
        }
        #endregion

        #region operators

        /// <summary>
        /// The operators repeat the caption-only rule of Equals without boxing the operands.
        /// </summary>
        public static bool operator ==(BaseCommand cmd1, BaseCommand cmd2)
        {
            return (cmd1.Caption == cmd2.Caption);
        }
        public static bool operator !=(BaseCommand cmd1, BaseCommand cmd2)
        {
            return (cmd1.Caption != cmd2.Caption);
        }
        #endregion
    }
    #endregion BaseCommand
}
