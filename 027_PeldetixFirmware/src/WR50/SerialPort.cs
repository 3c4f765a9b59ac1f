/*
 * Sends one ASCII command over the module bus and collects its reply. Execute shifts the first
 * character by the address offset, formats the parameters in and appends CR unless that character
 * lies in 0xA0..0xFF. It then clears stale input and writes, and either returns at once when no
 * reply is expected or waits, reads up to the status byte and splits it off. Response,
 * ResponseCode, LogSent and LogReceived hold the outcome of the latest call.
 */
using System;

using Peldetix.Firmware.WR50.BaseCommands;

namespace Peldetix.Firmware.WR50
{
    /// <summary>
    /// Port zum Modulbus der WR-Karten (UU, IU, PCU, LDU, FCI, WR14): ASCII-Kommando mit CR,
    /// Antwort bis zum Statusbyte unter 16 (Fassung nach der TR-Firmware).
    /// </summary>
    public class SerialPort : Peldetix.Library.CE.SerialPort.WR.SerialPort
    {
        /// <summary>
        /// Outcome of Execute; only Ok means the command was written and, where a reply was
        /// expected, its status byte matched Cmd.ResponseCode.
        /// </summary>
        public enum ExecutionCode
        {
            Ok,
            MissingParameter,
            WriteError,
            WrongTerminator
        }

        private const char CMD_SEND_TERMINATOR = (char)0x0D;

        private ResponseCode _ResponseCode;

        private String _strResponse = String.Empty;
        private String _strLogSent = String.Empty;
        private String _strLogReceived = String.Empty;

        public SerialPort(Peldetix.Library.CE.SerialPort.ISerialPortProvider Provider) :
            base(Provider)
        {
        }

        public String Response
        {
            get { return _strResponse; }
        }

        public ResponseCode ResponseCode
        {
            get { return _ResponseCode; }
        }

        public String LogSent
        {
            get { return _strLogSent; }
        }

        public String LogReceived
        {
            get { return _strLogReceived; }
        }

        /// <summary>
        /// Sendet das Kommando (erstes Zeichen um AdressOffset verschoben: Kanal A/B/C der UU)
        /// und liest die Antwort (Wartezeit: Timeout des Kommandos); Zeichen 0xA0..0xFF sind Broadcasts ohne CR.
        /// </summary>
        public ExecutionCode Execute(BaseCommand Cmd, int AdressOffset, params object[] Parameter)
        {
            //	missing Parameter
            if (Cmd.UseParameter && Parameter.Length == 0)
            {
                return ExecutionCode.MissingParameter;
            }

            // The shifted command is written back into Cmd, so the change stays on that command
            // object; e.g. "A..." with offset 2 becomes "C...".
            if (AdressOffset > 0)
            {
                Cmd.Command =
                    ((char)(Cmd.Command[0] + AdressOffset)).ToString() + Cmd.Command.Substring(1);
            }

            String strCmd;
            // Tested after the shift, so an offset can move a command into or out of the range
            // sent without CR.
            if (Cmd.Command[0] >= 0xa0 && Cmd.Command[0] <= 0xff)
            {
                strCmd = String.Format(System.Globalization.CultureInfo.InvariantCulture, Cmd.Command, Parameter);
            }
            else
            {
                strCmd = String.Format(System.Globalization.CultureInfo.InvariantCulture, Cmd.Command, Parameter) + CMD_SEND_TERMINATOR;
            }

            _strLogSent = strCmd;

            // Bytes left from an earlier exchange would otherwise be read as this reply.
            if (InBufferCount > 0)
            {
                ClearInBuffer();
            }
            int i;
            if ((i = Write(strCmd)) != strCmd.Length)
            {
                return ExecutionCode.WriteError;
            }

            // With no reply expected, Response and ResponseCode keep their previous values; only
            // LogReceived is emptied.
            if (Cmd.ResponseCode == ResponseCode.None)
            {
                _strLogReceived = String.Empty;
                return ExecutionCode.Ok;
            }

            // Waits half a millisecond per written character plus 2 ms before reading, e.g. 11
            // characters give 5 + 2 = 7 ms.
            System.Threading.Thread.Sleep((i >> 1) + 2);

            String strResult = ReadLineTR((char)0x01, (char)0x0f, Cmd.Timeout);
            _strLogReceived = strResult;

            // The last character is the status byte and the rest is the payload. An empty or null
            // read sets ResponseCode.None, which can't match here because commands expecting None
            // returned earlier, so it ends as WrongTerminator.
            if (strResult != null && strResult.Length > 0)
            {
                _strResponse = strResult.Substring(0, strResult.Length - 1);
                _ResponseCode = (ResponseCode)strResult[strResult.Length - 1];
            }
            else
            {
                _strResponse = String.Empty;
                _ResponseCode = ResponseCode.None;
            }

            if (ResponseCode != Cmd.ResponseCode)
            {
                return ExecutionCode.WrongTerminator;
            }

            return ExecutionCode.Ok;
        }
    }
}
