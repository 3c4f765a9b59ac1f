namespace Peldetix.Firmware.Capo.BaseCommands
{
    /// <summary>
    /// Base-command with response
    /// </summary>
    public struct BaseCommand
    {
        /// <summary>
        /// Timeout is counted in 100 ms steps, so 50 means 5 seconds.
        /// </summary>
        private const int DEFAULT_TIMEOUT = 50; // means 5 sec 

        private string _strCaption;
        private string _strCommand;
        private bool _bUseParameter;
        private ResponseCode _ResponseCode;
        private string _strSimulationResponse;
        private int _nTimeout;
        private ResponseCode[] _AdditionalResponseCodes;

        /// <summary>
        /// These overloads default to no simulation response, the 5 second timeout and no
        /// additional response codes.
        /// </summary>
        public BaseCommand(string caption, string command, bool useParameter, ResponseCode responseCode)
            : this(caption, command, useParameter, responseCode, string.Empty, DEFAULT_TIMEOUT, null)
        {
        }

        public BaseCommand(string caption, string command, bool useParameter, ResponseCode responseCode, ResponseCode[] additionalResponseCodes)
            : this(caption, command, useParameter, responseCode, string.Empty, DEFAULT_TIMEOUT, additionalResponseCodes)
        {
        }

        public BaseCommand(string caption, string command, bool useParameter, ResponseCode responseCode, string simulationResponse)
            : this(caption, command, useParameter, responseCode, simulationResponse, DEFAULT_TIMEOUT, null)
        {
        }

        public BaseCommand(string caption, string command, bool useParameter, ResponseCode responseCode, string simulationResponse, ResponseCode[] additionalResponseCodes)
            : this(caption, command, useParameter, responseCode, simulationResponse, DEFAULT_TIMEOUT, additionalResponseCodes)
        {
        }

        public BaseCommand(string caption, string command, bool useParameter, ResponseCode responseCode, string simulationResponse, int timeout)
            : this(caption, command, useParameter, responseCode, simulationResponse, timeout, null)
        {
        }

        public BaseCommand(string caption, string command, bool useParameter, ResponseCode responseCode, string simulationResponse, int timeout, ResponseCode[] additionalResponseCodes)
        {
            _strCaption = caption;
            _strCommand = command;
            _bUseParameter = useParameter;
            _ResponseCode = responseCode;
            _strSimulationResponse = simulationResponse;
            _nTimeout = timeout;
            _AdditionalResponseCodes = additionalResponseCodes;
        }

        /// <summary>
        /// Commands are equal when their captions match; the other fields are ignored. Casting obj
        /// throws for null or for any other type.
        /// </summary>
        public override bool Equals(object obj)
        {
            BaseCommand cmd = (BaseCommand)obj;
            return (Caption == cmd.Caption);
        }

        /// <summary>
        /// Hashes only the caption, matching Equals; a null caption throws here.
        /// </summary>
        public override int GetHashCode()
        {
            return Caption.GetHashCode();
        }

        /// <summary>
        /// Compares captions only, consistent with Equals.
        /// </summary>
        public static bool operator ==(BaseCommand cmd1, BaseCommand cmd2)
        {
            return (cmd1.Caption == cmd2.Caption);
        }

        public static bool operator !=(BaseCommand cmd1, BaseCommand cmd2)
        {
            return (cmd1.Caption != cmd2.Caption);
        }

        // ----- Properties ---------------------------------------------

        /// <summary>
        /// Caption of the command
        /// </summary>
        public string Caption
        {
            get { return _strCaption; }
            set { _strCaption = value; }
        }

        /// <summary>
        /// Command string
        /// </summary>
        public string Command
        {
            get { return _strCommand; }
            set { _strCommand = value; }
        }

        /// <summary>
        /// Is the command using the parameter? Then the command will be built in the following way: Command=Command ^ Param
        /// </summary>
        public bool UseParameter
        {
            get { return _bUseParameter; }
            set { _bUseParameter = value; }
        }

        /// <summary>
        /// Response code which will be sent by the device if everything is OK
        /// </summary>
        public ResponseCode ResponseCode
        {
            get { return _ResponseCode; }
            set { _ResponseCode = value; }
        }

        /// <summary>
        /// This response codes are only allowed in context with the command
        /// </summary>
        public ResponseCode[] AdditionalResponseCodes
        {
            get { return _AdditionalResponseCodes; }
            set { _AdditionalResponseCodes = value; }
        }

        /// <summary>
        /// Simulation response which will be used if the device tool is started with the -SimulateDevice
        /// command line switch.
        /// </summary>
        public string SimulationResponse
        {
            get { return _strSimulationResponse; }
            set { _strSimulationResponse = value; }
        }

        /// <summary>
        /// Timeout in 100ms 
        /// </summary>
        public int Timeout
        {
            get { return _nTimeout; }
            set { _nTimeout = value; }
        }
    }
}
