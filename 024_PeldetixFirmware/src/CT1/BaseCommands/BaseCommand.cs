/*
 * Describes one command as a value: caption, command text, whether it takes a parameter, the
 * expected response code with optional further codes, a simulation reply and a timeout. Every
 * shorter constructor chains into the seven-argument one, which fills in an empty simulation
 * reply, the default timeout of 50 and null additional codes as needed. Equality, inequality and
 * hashing look only at Caption, so two commands with the same caption but different command text
 * compare equal. Being a struct, each assignment copies it, so setting a property on a copy leaves
 * the original unchanged.
 */
namespace Peldetix.Firmware.CT1.BaseCommands
{
    public struct BaseCommand
    {
        /// <summary>
        /// Timeout given by every constructor that takes no timeout argument; this code states no
        /// unit for it.
        /// </summary>
        private const int cnDEFAULT_TIMEOUT = 50;

        private string _strCaption;
        private string _strCommand;
        private bool _bUseParameter;
        private ResponseCode _ResponseCode;
        private string _strSimulationResponse;
        private int _nTimeout;
        /// <summary>
        /// Stays null unless a constructor receiving additionalResponseCodes is used, so readers of
        /// AdditionalResponseCodes must allow for null.
        /// </summary>
        private ResponseCode[] _AdditionalResponseCodes;

        public BaseCommand(string caption, string command, bool useParameter, ResponseCode responseCode)
            : this(caption, command, useParameter, responseCode, string.Empty, cnDEFAULT_TIMEOUT, null)
        { }
        public BaseCommand(string caption, string command, bool useParameter, ResponseCode responseCode, ResponseCode[] additionalResponseCodes)
            : this(caption, command, useParameter, responseCode, string.Empty, cnDEFAULT_TIMEOUT, additionalResponseCodes)
        { }
        public BaseCommand(string caption, string command, bool useParameter, ResponseCode responseCode, string simulationResponse)
            : this(caption, command, useParameter, responseCode, simulationResponse, cnDEFAULT_TIMEOUT, null)
        { }
        public BaseCommand(string caption, string command, bool useParameter, ResponseCode responseCode, string simulationResponse, ResponseCode[] additionalResponseCodes)
            : this(caption, command, useParameter, responseCode, simulationResponse, cnDEFAULT_TIMEOUT, additionalResponseCodes)
        { }
        public BaseCommand(string caption, string command, bool useParameter, ResponseCode responseCode, string simulationResponse, int timeout)
            : this(caption, command, useParameter, responseCode, simulationResponse, timeout, null)
        { }
        /// <summary>
        /// Full constructor that every other overload reaches; it stores the arguments as given,
        /// without checks and without copying the array.
        /// </summary>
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

        #region overrides
        /// <summary>
        /// Compares by Caption alone, the same key GetHashCode and the == and != operators use, so
        /// hash-based collections treat commands with equal captions as one key.
        /// </summary>
        public override bool Equals(object obj)
        {
            BaseCommand cmd2 = (BaseCommand)obj;
            return this.Caption == cmd2.Caption;
        }
        public override int GetHashCode()
        {
            return this.Caption.GetHashCode();
        }

        /// <summary>
        /// Same Caption-only rule as Equals; string == compares the text content, not the
        /// references.
        /// </summary>
        public static bool operator ==(BaseCommand cmd1, BaseCommand cmd2)
        {
            return cmd1.Caption == cmd2.Caption;
        }
        public static bool operator !=(BaseCommand cmd1, BaseCommand cmd2)
        {
            return cmd1.Caption != cmd2.Caption;
        }
        #endregion overrides

        public string Caption
        {
            get { return _strCaption; }
            set { _strCaption = value; }
        }
        public string Command
        {
            get { return _strCommand; }
            set { _strCommand = value; }
        }
        public bool UseParameter
        {
            get { return _bUseParameter; }
            set { _bUseParameter = value; }
        }
        public ResponseCode ResponseCode
        {
            get { return _ResponseCode; }
            set { _ResponseCode = value; }
        }
        public ResponseCode[] AdditionalResponseCodes
        {
            get { return _AdditionalResponseCodes; }
            set { _AdditionalResponseCodes = value; }
        }
        public string SimulationResponse
        {
            get { return _strSimulationResponse; }
            set { _strSimulationResponse = value; }
        }
        public int Timeout
        {
            get { return _nTimeout; }
            set { _nTimeout = value; }
        }

    }//BaseCommand{}
}//namespace Peldetix.Firmware.CT1.BaseCommands
