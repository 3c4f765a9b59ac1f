/*
 * Sends one BaseCommand over the serial line and checks its reply. Execute builds the text from
 * the command pattern, parameters and an optional address offset, writes it, waits briefly and
 * reads the reply within ExecutionTimeout. It then splits off the reply's last character as the
 * response code and compares it with the code the command expects, and the properties keep the
 * results of the latest call.
 */
using System;
using System.IO.Ports;
using System.Threading;

using Peldetix.Library.CT1;
using Peldetix.Library.CE.SerialPort;

using Peldetix.Firmware.CT1.BaseCommands;

namespace Peldetix.Firmware
{
    public class SerialPort : Peldetix.Library.CE.SerialPort.SerialPort
    {
        private const char CMD_SEND_TERMINATOR = '\r';

        #region Variable
        private ResponseCode _ResponseCode;
        private int _ExecutionTimeout = 1500;
        private string _strResponse = string.Empty;
        private string _strLogSent = string.Empty;
        private string _strLogReceived = string.Empty;

        public SerialPort(ISerialPortProvider Provider) : base(Provider) { }
        #region properties
        public int ExecutionTimeout { get { return _ExecutionTimeout; } 
            set { _ExecutionTimeout = value; } }
        public string Response { get { return _strResponse; } }
        public ResponseCode ResponseCode { get { return _ResponseCode; } }

        public string LogSent { get { return _strLogSent; } }
        public string LogReceived { get { return _strLogReceived; } }
        #endregion
        #endregion

        public enum ExecutionCode
        {
            Ok,
            MissingParameter,   // keine Parameter angeben
            WriteError,         // Schreib-Fehler
            WrongTerminator     // es kommt nicht das richtige Ok/Error Terminationszeichen zurück
        }

        public ExecutionCode Execute(BaseCommand Cmd, int AdressOffset, params object[] Parameter)
        {
            if (Cmd.UseParameter && Parameter.Length == 0)
                return ExecutionCode.MissingParameter;

            string strCommand = Cmd.Command;
            // Shifts only the first character's code, e.g. a command starting with A and offset 2
            // is sent starting with C; zero or negative offsets leave it unchanged.
            if (AdressOffset > 0)
                strCommand = ((char)(strCommand[0] + AdressOffset)) + strCommand.Substring(1);

            // Send Codierung
            string strCmdSend;
            // Commands whose first character lies in 0xA0 to 0xFF go out without the carriage
            // return; all others get it, e.g. pattern X{0} with 5 becomes X5 plus CR, three
            // characters.
            if (strCommand[0] >= 0xA0 && strCommand[0] <= 0xFF) // Extended ASCII
                strCmdSend = string.Format(strCommand, Parameter);
            else
                strCmdSend = string.Format(strCommand, Parameter) + CMD_SEND_TERMINATOR;

            _strLogSent = strCmdSend;

            // CMD_count is checked against the bytes Write reports, and the same count later sets
            // the pause, e.g. 17 bytes give 17 >> 1 = 8 plus 2, a 10 ms sleep.
            int CMD_count = strCmdSend.Length;

            // Stale input is dropped so that the reply read below belongs to this command.
            if (InBufferCount > 0) ClearInBuffer();

            int _BytesWritten = Write(strCmdSend);
            if (_BytesWritten != CMD_count)  // Schreiben hat nicht geklappt
                return ExecutionCode.WriteError;

            // Commands that expect no reply return here, leaving Response and ResponseCode from
            // the previous call untouched.
            if (Cmd.ResponseCode == ResponseCode.None)
            {
                _strLogReceived = string.Empty;
                return ExecutionCode.Ok;
            }

            // CPU-Rechenzeit bereit stellen (geht 1 shot, weil bulk-Datenmenge)
            // ms = (CMD_count/2)+2    // 2 Byte per ms (115kbaud) (Plus sicherheitszuschlag)
            // Budget: CMD_12 ca 8ms
            Thread.Sleep((_BytesWritten >> 1) + 2);

            //Let us read the Response within ExecutionTimeout

            string strResponse = ReadLineTR('\u0001', '\u000f', ExecutionTimeout);

            _strLogReceived = strResponse;

            // Response Splitting
            if (strResponse != null && strResponse.Length > 0)
            {
                // The last character is the code and the rest is the payload, e.g. 12.5 followed
                // by the code character gives Response 12.5. A null or empty reply gives an empty
                // Response and code None, which then fails the comparison below.
                _strResponse = strResponse.Substring(0, strResponse.Length - 1);
                _ResponseCode = (ResponseCode)strResponse[strResponse.Length - 1];
            }
            else
            {
                _strResponse = string.Empty;
                _ResponseCode = ResponseCode.None;
            }

            // Wurde das richtige Terminationszeichen zurückgegeben
            if (ResponseCode != Cmd.ResponseCode)
                return ExecutionCode.WrongTerminator;

            // yoohoo, scheint alles ok zu sein
            return ExecutionCode.Ok;
        }
    }
}
