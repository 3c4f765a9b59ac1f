namespace Peldetix.Firmware.TR.BaseCommands
{
    using Peldetix.Firmware.TR.Settings;

    /// <summary>
    /// Value type: a copy taken from a collection is independent, and setting its properties does
    /// not change the stored command. Identity is the Caption alone: Equals, GetHashCode, == and !=
    /// ignore command, timeout and response codes.
    /// </summary>
    public struct BaseCommand
    {
        /// <summary>
        /// Timeout used by every constructor that takes none.
        /// </summary>
        private const int DEFAULT_TIMEOUT = 50;

        private string _strCaption, _strCommand, _strSimulationResponse;
        private bool _bUseParameter;
        private ResponseCode _ResponseCode;
        private int _nTimeout;

        /// <summary>
        /// Stays null unless passed explicitly; the overloads without it pass null.
        /// </summary>
        private ResponseCode[] _AdditionalResponseCodes;
        /// <summary>
        ///   creates a new base command using default timeout
        /// </summary>
        /// <param name="caption">description for the user</param>
        /// <param name="command"></param>
        /// <param name="useParameter"></param>
        /// <param name="responseCode"></param>
        public BaseCommand(string caption, string command, bool useParameter, ResponseCode responseCode)
            : this(caption, command, useParameter, responseCode, string.Empty, DEFAULT_TIMEOUT, null)
        {
        }

        /// <summary>
        ///   creates a new base command using default timeout
        /// </summary>
        /// <param name="caption">description for the user</param>
        /// <param name="command"></param>
        /// <param name="useParameter"></param>
        /// <param name="responseCode"></param>
        public BaseCommand(string caption, string command, bool useParameter, ResponseCode responseCode, ResponseCode[] additionalResponseCodes)
            : this(caption, command, useParameter, responseCode, string.Empty, DEFAULT_TIMEOUT, additionalResponseCodes)
        {
        }

        /// <summary>
        ///   creates a new base command using default timeout
        /// </summary>
        /// <param name="caption">description for the user</param>
        /// <param name="command"></param>
        /// <param name="useParameter"></param>
        /// <param name="responseCode"></param>
        /// <param name="simulationResponse"></param>
        public BaseCommand(string caption, string command, bool useParameter, ResponseCode responseCode, string simulationResponse)
            : this(caption, command, useParameter, responseCode, simulationResponse, DEFAULT_TIMEOUT, null)
        {
        }

        /// <summary>
        ///   creates a new base command using default timeout
        /// </summary>
        /// <param name="caption">description for the user</param>
        /// <param name="command"></param>
        /// <param name="useParameter"></param>
        /// <param name="responseCode"></param>
        /// <param name="simulationResponse"></param>
        public BaseCommand(string caption, string command, bool useParameter, ResponseCode responseCode, string simulationResponse, ResponseCode[] additionalResponseCodes)
            : this(caption, command, useParameter, responseCode, simulationResponse, DEFAULT_TIMEOUT, additionalResponseCodes)
        {
        }

        /// <summary>
        ///   creates a new base command
        /// </summary>
        /// <param name="caption">description for the user</param>
        /// <param name="command">description for the required command</param>
        /// <param name="useParameter"></param>
        /// <param name="responseCode"></param>
        /// <param name="simulationResponse"></param>
        /// <param name="timeout"></param>
        public BaseCommand(string caption, string command, bool useParameter, ResponseCode responseCode, string simulationResponse, int timeout)
            : this(caption, command, useParameter, responseCode, simulationResponse, timeout, null)
        {
        }

        /// <summary>
        ///   creates a new base command
        /// </summary>
        /// <param name="caption">description for the user</param>
        /// <param name="command">description for the required command</param>
        /// <param name="useParameter"></param>
        /// <param name="responseCode"></param>
        /// <param name="simulationResponse"></param>
        /// <param name="timeout"></param>
        public BaseCommand(string caption, string command, bool useParameter, ResponseCode responseCode, string simulationResponse, int timeout, ResponseCode[] additionalResponseCodes)
        {
            // All other constructors chain here. Omitted arguments become string.Empty for the
            // simulation response, DEFAULT_TIMEOUT for the timeout and null for the additional
            // response codes.
            _strCaption = caption;
            _strCommand = command;
            _bUseParameter = useParameter;
            _ResponseCode = responseCode;
            _strSimulationResponse = simulationResponse;
            _nTimeout = timeout;
            _AdditionalResponseCodes = additionalResponseCodes;
        }

        /// <summary>
        ///   key for the callout
        /// </summary>
        public string Caption
        {
            get
            {
                return _strCaption;
            }

            set
            {
                _strCaption = value;
            }
        }

        /// <summary>
        ///   actual command
        /// </summary>
        public string Command
        {
            get
            {
                return _strCommand;
            }

            set
            {
                _strCommand = value;
            }
        }

        /// <summary>
        ///   do or don't use parameters
        /// </summary>
        public bool UseParameter
        {
            get
            {
                return _bUseParameter;
            }

            set
            {
                _bUseParameter = value;
            }
        }

        /// <summary>
        ///   expected response code
        /// </summary>
        public ResponseCode ResponseCode
        {
            get
            {
                return _ResponseCode;
            }

            set
            {
                _ResponseCode = value;
            }
        }

        /// <summary>
        /// Gets or sets the expected additional panel response codes.
        /// </summary>
        /// <value>The expected additional panel response codes.</value>
        public ResponseCode[] AdditionalResponseCodes
        {
            get
            {
                return _AdditionalResponseCodes;
            }

            set
            {
                _AdditionalResponseCodes = value;
            }
        }

        /// <summary>
        ///   fixed response to avoid talking with the device
        /// </summary>
        public string SimulationResponse
        {
            get
            {
                return _strSimulationResponse;
            }

            set
            {
                _strSimulationResponse = value;
            }
        }

        /// <summary>
        ///   timeout length for the command
        /// </summary>
        public int Timeout
        {
            get
            {
                return _nTimeout;
            }

            set
            {
                _nTimeout = value;
            }
        }

        /// <summary>
        /// obj is expected to be a boxed BaseCommand; it is unboxed directly without a type check.
        /// Two commands with equal captions are equal even if their command strings differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            BaseCommand obj2 = (BaseCommand)obj;

            return this.Caption == obj2.Caption;
        }

        public override int GetHashCode()
        {
            // Hashes the Caption to stay consistent with Equals. A default(BaseCommand) has a null
            // Caption, and this call then throws.
            return this.Caption.GetHashCode();
        }

        /// <summary>
        /// String comparison by value and case-sensitive. Two default commands (both captions null)
        /// are equal.
        /// </summary>
        public static bool operator ==(BaseCommand cmd1, BaseCommand cmd2)
        {
            return cmd1.Caption == cmd2.Caption;
        }

        public static bool operator !=(BaseCommand cmd1, BaseCommand cmd2)
        {
            return cmd1.Caption != cmd2.Caption;
        }
    }
}
