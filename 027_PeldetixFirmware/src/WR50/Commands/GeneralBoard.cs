/*
 * Runs one BaseCommand for a board and keeps its outcome until the next call. Real commands go
 * through the serial port under one lock shared by every instance, and the port's Response and
 * ResponseCode are copied out before the lock is released. In simulation the command's own
 * simulation response is used instead. Execute raises Executing before the call and Executet after
 * it, then raises CommandError when the status code is not accepted. The static helpers parse
 * response fields with the invariant culture.
 */
using System;
using System.Globalization;

using Peldetix.Firmware.WR50.BaseCommands;

namespace Peldetix.Firmware.WR50.Commands
{
    /// <summary>
    /// Basis der Karten am Modulbus (UU, IU, PCU, LDU, FCI, WR14, Global): führt ein BaseCommand
    /// über den gemeinsamen Port aus oder liefert in der Simulation die Simulationsantwort des
    /// Kommandos. Der Kanal verschiebt das Adresszeichen (UU A/B/C).
    /// </summary>
    public class GeneralBoard
    {
        public delegate void ExecutingDelegate(BaseCommand cmd, params object[] Parameter);
        public delegate void ExecutetDelegate(BaseCommand cmd, object[] Parameter, string Response, ResponseCode ResponseCode, bool Simulation);
        public delegate void CommandErrorDelegate(BaseCommand cmd, string Response, ResponseCode ResponseCode, string ErrMessage);

        public event ExecutingDelegate Executing;
        public event ExecutetDelegate Executet;
        public event CommandErrorDelegate CommandError;

        /// <summary>
        /// Static, so boards sharing one bus never run commands at the same time, and one board
        /// cannot read another board's response off the port.
        /// </summary>
        private static readonly object _BusLock = new object();

        private readonly SerialPort _Port;
        private readonly bool _Simulation;
        private readonly byte _Channel;

        /// <summary>
        /// Overwritten by every Execute and set to empty when there is no port or the port throws.
        /// </summary>
        private string _Response = string.Empty;
        private ResponseCode _ResponseCode = ResponseCode.None;

        public GeneralBoard(SerialPort Port) : this(Port, false, 0) { }
        public GeneralBoard(SerialPort Port, bool Simulation) : this(Port, Simulation, 0) { }
        public GeneralBoard(SerialPort Port, bool Simulation, byte Channel)
        {
            _Port = Port;
            _Simulation = Simulation;
            _Channel = Channel;
        }

        public bool IsSimulation
        {
            get { return _Simulation; }
        }

        public string Response
        {
            get { return _Response; }
        }

        public ResponseCode ResponseCode
        {
            get { return _ResponseCode; }
        }

        public bool HasResponse
        {
            get { return !string.IsNullOrEmpty(_Response); }
        }

        /// <summary>
        /// An empty response still yields an array with one empty element, never a zero-length
        /// array.
        /// </summary>
        public string[] ResponseSplitted
        {
            get { return _Response.Split(','); }
        }

        /// <summary>
        /// true, wenn die Antwort mit dem erwarteten (oder einem zusätzlich erlaubten) Statuscode
        /// endet.
        /// </summary>
        protected bool Execute(BaseCommand Cmd, params object[] Parameter)
        {
            if (Executing != null) Executing(Cmd, Parameter);

            string errMessage = string.Empty;
            if (_Simulation)
            {
                // The code is set to the command's expected code, so the check below passes in
                // simulation.
                _Response = Cmd.SimulationResponse ?? string.Empty;
                _ResponseCode = Cmd.ResponseCode;
            }
            else if (_Port == null)
            {
                _Response = string.Empty;
                _ResponseCode = ResponseCode.None;
                errMessage = "No port";
            }
            else
            {
                try
                {
                    lock (_BusLock)
                    {
                        _Port.Execute(Cmd, _Channel, Parameter);
                        _Response = _Port.Response;
                        _ResponseCode = _Port.ResponseCode;
                    }
                }
                catch (Exception ex)
                {
                    // Port exceptions are caught here. The code becomes None, so the command fails
                    // unless None is listed in AdditionalResponseCodes.
                    _Response = string.Empty;
                    _ResponseCode = ResponseCode.None;
                    errMessage = ex.Message;
                }
            }

            // Raised for both success and failure, before the result is checked.
            if (Executet != null) Executet(Cmd, Parameter, _Response, _ResponseCode, _Simulation);

            bool ok = _ResponseCode == Cmd.ResponseCode;
            // Example: the command expects code A, lists B as an additional code, and the board
            // answers B, so the result is true.
            if (!ok && Cmd.AdditionalResponseCodes != null)
                ok = Array.IndexOf(Cmd.AdditionalResponseCodes, _ResponseCode) >= 0;

            if (!ok && CommandError != null)
            {
                // A port or no-port message is kept; otherwise the message is built, e.g.
                // "Caption: None ()" for an empty response.
                if (errMessage.Length == 0)
                    errMessage = string.Format("{0}: {1} ({2})", Cmd.Caption, _ResponseCode, _Response);
                CommandError(Cmd, _Response, _ResponseCode, errMessage);
            }
            return ok;
        }

        protected static float GetFloat(string Value)
        {
            // Surrounding blanks are ignored and a dot is the decimal sign: " 3.5 " gives 3.5,
            // while "3,5" throws FormatException.
            return Convert.ToSingle(Value.Trim(), CultureInfo.InvariantCulture);
        }

        protected static int GetInt(string Value)
        {
            return Convert.ToInt32(Value.Trim(), CultureInfo.InvariantCulture);
        }

        protected static short GetShort(string Value)
        {
            return Convert.ToInt16(Value.Trim(), CultureInfo.InvariantCulture);
        }

        protected static byte GetByte(string Value)
        {
            // Values outside 0 to 255, e.g. "300", throw OverflowException.
            return Convert.ToByte(Value.Trim(), CultureInfo.InvariantCulture);
        }

        protected static string TrimString(string Value, int MaxLength)
        {
            if (Value == null) return string.Empty;
            // Cuts the text to the limit: "ABCDEFG" with 4 gives "ABCD", and null gives an empty
            // string.
            return Value.Length > MaxLength ? Value.Substring(0, MaxLength) : Value;
        }

        /// <summary>
        /// Datum der Versionsantwort, z.B. "12.06.05" (dd.MM.yy); nicht lesbar: DateTime.MinValue.
        /// </summary>
        protected static DateTime ConvertToDate(string Value)
        {
            DateTime dt;
            // "12.06.05" gives 12 June 2005. Any other layout returns MinValue instead of
            // throwing.
            if (DateTime.TryParseExact(Value.Trim(), new string[] { "dd.MM.yy", "dd.MM.yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                return dt;
            return DateTime.MinValue;
        }
    }
}
