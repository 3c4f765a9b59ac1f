/*
 * Static command layer for the WR50 module bus over one SerialPort handed in by InitComm, which
 * must run before SendCmd or RecData because both read comPort. SendCmd writes a frame of one
 * address byte followed by the command text. RecData then reads bytes until one below 16 arrives;
 * that byte ends the reply and becomes the returned response code, and the bytes before it form
 * the reply text. Both feed two in-memory logs that reach disk only when flushed: a binary log of
 * the raw bytes sent and received, which LogBinary flushes about every two seconds, and a text log
 * of commands and responses, which LogBufferFlush writes.
 */
namespace WR50.config
{
    using global::Peldetix.Library.SerialDriver;
    using global::System.IO.Ports;
    using global::System.IO;
    using global::System.Runtime.InteropServices;
    using global::System.Threading;
    using global::Microsoft.VisualBasic;
    using global::Microsoft.VisualBasic.CompilerServices;
    using global::System;
    using global::System.Collections;
    using global::System.ComponentModel;
    using global::System.Diagnostics;
    using global::System.Drawing;
    using global::System.Windows.Forms;
    [StandardModule]
    public sealed partial class WR50
    {
        /// <summary>
        /// Bus addresses. ScanBus polls 64 to 77, the range from ModUUa to ModPCU; the unlock
        /// command goes to ModGlbA.
        /// </summary>
        public enum Modules
        {  // Wr50 Module addr
            ModUUa = 64,  // | Adr | Name  | Type
            ModUUb = 65,  // -64 | UUa   | 0
            ModUUc = 66,  // -64 | UUb   | 1
            ModUUd = 67,   // -64 | UUc   | 2
            ModFCI = 70,   // -64 | UUd   | 3
            ModPU = 74,   // -64 | FCI   | 6
            ModIU = 75,   // -64 | PU    | 10
            ModLDU = 76,   // -64 | IU    | 11
            ModPCU = 77,   // -64 | LDU   | 12
            ModGlbA = 78,   // -64 | PCU   | 13
            ModGlbB = 79   // -64 | GlbA  | 14
                           // -64 | GlbB  | 15
        }

        /// <summary>
        /// RecData returns any terminator byte below 16 cast to this enum, so undefined values such
        /// as 0 or 7 can also come back. ParityErr, Error and NoCom are also produced by RecData
        /// itself when it sees a parity mark, times out or finds the port closed.
        /// </summary>
        public enum GALDAVIK_Responds
        {
            GALDAVIK_Ok = 1,
            GALDAVIK_Fail = 2,
            GALDAVIK_Range = 3,
            GALDAVIK_NoResult = 4,
            GALDAVIK_Ovld = 5,
            GALDAVIK_Calib = 6,
            GALDAVIK_Terminator = 13,
            GALDAVIK_ParityErr = 14,
            GALDAVIK_Error = 15,
            GALDAVIK_NoCom = 16
        }

        public const short GALDAVIK_A_CmdS0 = 160;
        public const short GALDAVIK_A_CmdS1 = 192;
        public const short GALDAVIK_A_CmdS2 = 224;
        public const short GALDAVIK_AC_Result_I = 171;
        public const short GALDAVIK_C_IU_NewDataRdy = 203;  // Module IU
        public const short GALDAVIK_C_UUa_NewDataRdy = 192;  // Module UUA
        public const short GALDAVIK_A_Sync_A = 174;
        public const short GALDAVIK_A_HoldResult = 238;
        /// <summary>
        /// Byte the port delivers in place of a character received with a parity error (set as
        /// ParityReplace in InitComm); RecData turns it into "?".
        /// </summary>
        private const short ParityChar = 254;
        public struct ModVersion
        {
            public bool bModulePresent;
            public string strType;
            public string strVersion;
            public string strDate;
            public double dblVersion;
        }

        /// <summary>
        /// Nonzero enables the binary log, LogCmd and LogText; LogRespond is gated separately by
        /// bLoggingRespond.
        /// </summary>
        public static byte ModLogging = 0;
        // serial port object
        private static SerialPort comPort;


        // Datenlog buffer

        private static string LogBuffer;
        private const string LogFile = "WR50.log";
        private const string LogFileBin = "WR50.bin";
        /// <summary>
        /// Starts false; while it is false, LogRespond writes nothing.
        /// </summary>
        private static bool bLoggingRespond = false;
        private static string LogBinBuffer;
        /// <summary>
        /// Value of DateAndTime.Timer (seconds since midnight) at the last binary flush; starts at
        /// 0.
        /// </summary>
        private static double LogBinFlushTime;
        /// <summary>
        /// Adds a to the binary buffer and flushes when the current time differs from the last
        /// flush by more than 2 s. Math.Abs makes this also fire across the midnight wrap: a last
        /// flush at 86399 and now 1 gives 86398. Because the stamp starts at 0, the first logged
        /// frame flushes at once unless it comes within 2 s after midnight.
        /// </summary>
        public static void LogBinary(ref string a)
        {
            if (ModLogging != 0)
            {
                LogBinBuffer += a;
                if (Math.Abs(LogBinFlushTime - DateAndTime.Timer) > 2.0d)
                {
                    LogBinFlushTime = DateAndTime.Timer;
                    LogBinaryFlush();
                }
            }
        }

        /// <summary>
        /// Appends the binary log (the raw bytes sent and received, one char each) to LogFileBin
        /// unchanged and empties it.
        /// </summary>
        public static void LogBinaryFlush()
        {
            if (string.IsNullOrEmpty(LogBinBuffer))
                return;
            // Code page 28591 is ISO-8859-1, which maps chars 0 to 255 one-to-one to bytes, so
            // each logged char is written as the byte of the same value.
            File.AppendAllText(LogFileBin, LogBinBuffer, global::System.Text.Encoding.GetEncoding(28591));
            LogBinBuffer = "";
        }

        /// <summary>
        /// Logs a sent command as a line of the module address in hex and the readable command,
        /// e.g. "0x4D v1\n". Like LogText it logs only while ModLogging is nonzero.
        /// </summary>
        public static void LogCmd(ref byte adr, ref string Data)
        {
            if (ModLogging != 0)
            {
                int number = adr;
                byte digits = 2;
                LogBuffer = LogBuffer + WR50.GetHex(ref number, ref digits) + " " + WR50.CopyString(ref Data) + Constants.vbCrLf;
            }
        }

        /// <summary>
        /// Appends the collected log lines to LogFile and empties the buffer; the binary log is
        /// flushed with it.
        /// </summary>
        public static void LogBufferFlush()
        {
            // The binary log is flushed first, even when the text buffer is empty.
            LogBinaryFlush();
            if (string.IsNullOrEmpty(LogBuffer))
                return;
            File.AppendAllText(LogFile, LogBuffer);
            LogBuffer = "";
        }

        /// <summary>
        /// Stores p as the port that every SendCmd and RecData uses and sets 19200 baud, 8 data
        /// bits, even parity and one stop bit; it does not open the port.
        /// </summary>
        public static void InitComm(SerialPort p)
        {
            comPort = p;      // MSComm1 wird an Unit-Modul übergeben

            // Set parameters of comport
            {
                var withBlock = comPort;
                withBlock.StopBits = StopBits.One;       // stop bits.
                withBlock.BaudRate = 19200;   // Baudrate
                withBlock.Parity = Parity.Even;    // Parity
                withBlock.DataBits = 8;         // 8 Datenbits
                withBlock.ReadBufferSize = 512;     // Buffersize 512 byte
                try
                {
                    // With this set, each byte received with a parity error arrives as ParityChar,
                    // which RecData counts as a parity error.
                    withBlock.ParityReplace = (byte)ParityChar;
                }
                catch (NotImplementedException)
                {
                    // Mono has no ParityReplace; the other settings stay applied.
                }
            }
        }

        /// <summary>
        /// Before writing, any unread bytes are thrown away with a beep, so a stale reply cannot be
        /// taken as the answer to this command. The frame is logged to the binary log even when the
        /// port is closed and nothing was written, and to the text log only when f is true. Nothing
        /// here waits for the reply; callers follow with RecData.
        /// </summary>
        public static void SendCmd(ref byte adr, ref string Data, [Optional][DefaultParameterValue(true)] ref bool f)
        {
            string discarded;

            if (comPort.IsOpen && comPort.BytesToRead != 0)
            {  // EingabebuffeR (input buffer)
               //// clear buffer
                Interaction.Beep();
                discarded = Conversions.ToString(comPort.ReadByte());
                if (comPort.BytesToRead > 0) comPort.ReadExisting(); // werfe alles weg
            }

            {
                var withBlock = comPort;
                if (withBlock.IsOpen)
                {
                    // Addresses 64 to 79 are ASCII characters, so the address goes out as a single
                    // byte ahead of Data.
                    withBlock.Write(Conversions.ToString(Strings.Chr(adr)) + Data);
                }
            }

            // Datenlogger
            string frame = Conversions.ToString(Strings.Chr(adr)) + Data;
            WR50.LogBinary(ref frame);
            if (f)
                WR50.LogCmd(ref adr, ref Data);
        }

        /// <summary>
        /// Polls instead of blocking: each empty poll sleeps 2 ms and uses one of 75 retries. The
        /// retry count is not reset when a byte arrives, so the 75 empty polls, about 150 ms of
        /// waiting, are shared by the whole reply. Bytes of 16 or more build t, ParityChar adds "?"
        /// and marks the reply, and the first byte below 16 ends the loop as the result: bytes
        /// "1.95" then 1 give t "1.95" and Ok, or ParityErr if any "?" was added.
        /// </summary>
        public static WR50.GALDAVIK_Responds RecData(ref string t, [Optional][DefaultParameterValue(true)] ref bool Logging)
        {
            // Receive response from UUx-Module

            byte GALDAVIK_C;

            int retryCount;
            int loop_count = 0;
            bool parityError = false;
            WR50.GALDAVIK_Responds retval = WR50.GALDAVIK_Responds.GALDAVIK_Error;
            double deadline;
            string logData;
            WR50.GALDAVIK_Responds logResult;

            // Timeout 150ms
            deadline = DateAndTime.Timer + 0.15d;
            retryCount = 75;
            parityError = false;

            Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();

            try
            {

                t = "";

                // Port is open ?
                if (!comPort.IsOpen)
                {
                    // Returns before any logging, so a closed port leaves no trace in either log.
                    retval = WR50.GALDAVIK_Responds.GALDAVIK_NoCom;
                    t = "NoCom";
                    return retval;
                }

                // Wait for data
                do
                {
                    if (comPort.BytesToRead > 0)
                    {
                        // byte recieved
                        GALDAVIK_C = checked((byte)comPort.ReadByte());

                        // Datenlogger
                        logData = Conversions.ToString(Strings.Chr(GALDAVIK_C));
                        WR50.LogBinary(ref logData);  // bBuffer buffert für log

                        // Check terminator
                        if (GALDAVIK_C < 16)
                        {
                            // Any byte below 16 is taken as the terminator; the loop condition
                            // ends on it.
                            retval = (WR50.GALDAVIK_Responds)GALDAVIK_C;
                        }
                        else
                        {
                            // Check parity error
                            if (GALDAVIK_C == ParityChar)
                            {
                                parityError = true;
                                t += "?";
                            }
                            else
                            {
                                // normal charackter add to data
                                t += Conversions.ToString(Strings.Chr(GALDAVIK_C)); // add data charackter
                            }
                        }
                    }
                    else
                    {
                        // Timeout
                        if (retryCount == 0)
                        {
                            // nach allen Wiederholungen: error
                            retval = WR50.GALDAVIK_Responds.GALDAVIK_Error;
                            if (Logging)
                            {
                                logResult = retval;
                                logData = "";
                                WR50.LogRespond(ref logResult, ref logData);
                            }
                            if (comPort.BytesToRead > 0) comPort.ReadExisting(); // werf alles weg
                            return retval;
                        }
                        else
                        {
                            // wait
                            retryCount = checked(retryCount - 1);
                            // 255 keeps the loop condition true after an empty poll and gives the
                            // variable a value the condition can read.
                            GALDAVIK_C = 255;
                            loop_count = checked(loop_count + 1);
                            Thread.Sleep(2);     // Wait 2ms
                        }
                    }
                }
                while (GALDAVIK_C >= 16);

                // Bytes after the terminator are discarded so they do not leak into the next
                // reply. Only when some are pending: Mono's ReadExisting waits for a byte otherwise.
                if (comPort.BytesToRead > 0) comPort.ReadExisting(); // werf alles weg

                // Overwrite return with parity error
                if (parityError)
                    retval = WR50.GALDAVIK_Responds.GALDAVIK_ParityErr;

                // Datenlogger
                if (Logging)
                    WR50.LogRespond(ref retval, ref t);
            }
            catch (Exception exception)
            {
                // Any exception from the port, such as a read after the port was closed, becomes
                // Error with t set to "Fail"; it is held in the VB Err state until
                // ClearProjectError below.
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(exception);
                retval = WR50.GALDAVIK_Responds.GALDAVIK_Error;
                t = "Fail";
                if (Logging)
                {
                    logResult = retval;
                    WR50.LogRespond(ref logResult, ref t);
                }
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }

            return retval;
        }

        /// <summary>
        /// Writes one text-log line of the result name followed directly by the reply, e.g. Ok and
        /// "UU,1.95" give "OkUU,1.95"; parity errors and errors also beep. Unlike LogCmd and
        /// LogText it ignores ModLogging, and Data is written raw, without CopyString.
        /// </summary>
        public static void LogRespond(ref WR50.GALDAVIK_Responds Typ, ref string Data)
        {
            string resultName;

            if (!bLoggingRespond)
                return;

            switch (Typ)
            {
                case WR50.GALDAVIK_Responds.GALDAVIK_Ok:
                    resultName = "Ok";

                    break;
                case WR50.GALDAVIK_Responds.GALDAVIK_Fail:
                    resultName = "Fail";

                    break;
                case WR50.GALDAVIK_Responds.GALDAVIK_Range:
                    resultName = "Range";

                    break;
                case WR50.GALDAVIK_Responds.GALDAVIK_NoResult:
                    resultName = "No Result";

                    break;
                case WR50.GALDAVIK_Responds.GALDAVIK_Ovld:
                    resultName = "Overload";

                    break;
                case WR50.GALDAVIK_Responds.GALDAVIK_Calib:
                    resultName = "Calib";

                    break;
                case WR50.GALDAVIK_Responds.GALDAVIK_Terminator:
                    resultName = ">";

                    break;
                case WR50.GALDAVIK_Responds.GALDAVIK_ParityErr:
                    resultName = "PE";
                    Interaction.Beep();

                    break;
                case WR50.GALDAVIK_Responds.GALDAVIK_Error:
                    resultName = "Err";
                    Interaction.Beep();

                    break;
                case WR50.GALDAVIK_Responds.GALDAVIK_NoCom:
                    resultName = "No Comm";

                    break;
                // Values with no name, such as terminator bytes 0 or 7 to 12 returned by RecData,
                // are logged as "???".
                default:
                    resultName = "???";

                    break;
            }
            LogBuffer = LogBuffer + resultName + Data + Constants.vbCrLf;
        }

        /// <summary>
        /// Adds a as its own line without CopyString, so any control characters in it go into the
        /// log unchanged.
        /// </summary>
        public static void LogText(ref string a)
        {
            if (ModLogging != 0)
            {
                LogBuffer = LogBuffer + a + Constants.vbCrLf;
            }
        }

        /// <summary>
        /// Pads Conversion.Hex with seven zeros and keeps the last c characters: d=77 with c=2
        /// gives "0x4D", and d=5 gives "0x05". A value wider than c loses its high digits, e.g. 511
        /// with c=2 gives "0xFF".
        /// </summary>
        public static string GetHex(ref int d, ref byte c)
        {
            // convert number into hex with
            // c        = number of adress digits
            // d        = number to convert

            return "0x" + Strings.Right("0000000" + Conversion.Hex(d), c);
        }

        /// <summary>
        /// Makes Data readable for the log: CR becomes the two characters \n, any other code below
        /// 32 becomes two-digit hex such as 0x0A for LF, and every other char is kept. A char whose
        /// Asc value falls outside 0 to 255 makes the checked byte cast throw OverflowException.
        /// </summary>
        public static string CopyString(ref string Data)
        {
            byte code;
            short i;
            string result;
            result = "";
            var loopTo = (short)Strings.Len(Data);
            for (i = 1; i <= loopTo; i++)
            {
                code = checked((byte)Strings.Asc(Strings.Mid(Data, i, 1)));

                if (code == 13)  // 0x0D = CR
                {
                    result = result + "\\n";
                }
                else if (code < 32)
                {
                    int number = code;
                    byte digits = 2;
                    result = result + WR50.GetHex(ref number, ref digits);
                    code = (byte)number;
                }
                else
                {
                    result = result + Conversions.ToString(Strings.Chr(code));
                }
            }
            return result;
        }

    }
}
