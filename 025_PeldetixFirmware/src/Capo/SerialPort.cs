using System;
using System.IO.Ports;

using Peldetix.Library.CE.SerialPort;
using Peldetix.Firmware.Capo.BaseCommands;


namespace Peldetix.Firmware.Capo
{
    /// <summary>
    /// Serielle Schnittstelle mit Befehlsausführung (BaseCommand, Antwortcode); Startup TESTBOARD
    /// prüft damit den Druckeranschluss (Kopie der TR-Klasse).
    /// </summary>
    public class SerialPort : Peldetix.Library.CE.SerialPort.SerialPort
	{
        public enum ExecutionCode
		{
			Ok,
			MissingParameter,
			WriteError,
			WrongTerminator
		}

        private const char CMD_SEND_TERMINATOR = (char)0x0D;

        private ResponseCode _ResponseCode;
        private int _ExecutionTimeout = 1500;

        private String _strResponse = String.Empty;
        private String _strLogSent = String.Empty;
        private String _strLogReceived = String.Empty;

		public SerialPort(Peldetix.Library.CE.SerialPort.ISerialPortProvider Provider) : 
			base(Provider)
		{
		}

        public int ExecutionTimeout
        {
            get{ return _ExecutionTimeout;}
            set{ _ExecutionTimeout = value;}
        }

        public String Response
        {
            get{return _strResponse;}
        }

        public ResponseCode ResponseCode
        {
            get{return _ResponseCode;}
        }

        public String LogSent
        {
            get{return _strLogSent;}
        }

        public String LogReceived
        {
            get{return _strLogReceived;}
        }

        public ExecutionCode Execute(BaseCommand Cmd, int AdressOffset, params object[] Parameter)
        {
            //	missing Parameter
            if (Cmd.UseParameter && Parameter.Length==0)
            {
                return ExecutionCode.MissingParameter;
            }

            if (AdressOffset > 0)
            {
                // Changes Cmd.Command itself, so executing the same command object again adds the
                // offset a second time.
                Cmd.Command =
                    ((char)(Cmd.Command[0] + AdressOffset)).ToString() + Cmd.Command.Substring(1);
            }

            String strCmd;
           

            // Commands whose first character is in 0xA0..0xFF are sent without the carriage-return
            // terminator.
            if (Cmd.Command[0] >= 0xa0 && Cmd.Command[0] <= 0xff)
            {
                // The command text is a format string, so literal braces in it must be doubled.
                strCmd = String.Format(Cmd.Command, Parameter);
            }
            else
            {
                strCmd = String.Format(Cmd.Command, Parameter) + CMD_SEND_TERMINATOR;
            }

            _strLogSent = strCmd;

            // Drops leftover input so that an earlier reply cannot be read as this one.
            if (InBufferCount > 0)
            {
                ClearInBuffer();
            }
            int i;

            // A partial write is reported as an error, and nothing is read.
            if ((i = Write(strCmd)) != strCmd.Length)
            {
                return ExecutionCode.WriteError;
            }

            if (Cmd.ResponseCode == ResponseCode.None)
            {
                _strLogReceived = String.Empty;
                return ExecutionCode.Ok;
            }

            // The wait grows with the sent length: 20 characters gives 20/2 + 2 = 12 ms.
            System.Threading.Thread.Sleep((i >> 1) + 2);

            String strResult;
            // Reads the reply framed between 0x01 and 0x0F, waiting up to ExecutionTimeout ms.
            strResult = ReadLineTR((char)0x01, (char)0x0f, ExecutionTimeout);
            _strLogReceived = strResult;

            if (strResult != null && strResult.Length > 0)
            {
                // The last received character is the response code, and the rest is the payload.
                _strResponse = strResult.Substring(0, strResult.Length - 1);
                _ResponseCode = (ResponseCode)strResult[strResult.Length - 1];
            }
            else
            {
                _strResponse = String.Empty;
                _ResponseCode = ResponseCode.None;
            }

            // An empty reply gives ResponseCode.None, so it fails here unless the command expects
            // None.
            if (ResponseCode != Cmd.ResponseCode)
            {
                return ExecutionCode.WrongTerminator;
            }

            return ExecutionCode.Ok;
        }
    }
}
