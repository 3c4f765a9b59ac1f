/*
 * Drives a request-reply protocol over a serial port. A command string, optionally preceded by a
 * module prefix byte, is written, and the reply is read byte by byte until a status byte below 16
 * ends it. GALDAVIK_Module builds each prefix byte by OR-ing a module address with prefix bits,
 * and GALDAVIK_Responds turns the status byte into a shared object through GALDAVIK_Array. ExecCmd
 * and ExecCmdPara call SendCmd and then RecData, so a call returns only once the reply or the
 * timeout has arrived. Logging is static and shared by all drivers: TestLogModule, run before each
 * send, decides whether commands and replies go into the text buffer, while bytes go into a second
 * buffer whenever a binary log file is set, and both reach disk only through LogBufferFlush.
 */
using System;
using System.Text;
using System.IO.Ports;
using System.IO;
using System.Threading;


namespace Peldetix.Library.SerialDriver
{
    /// <summary>
    /// Status codes 1 to 16, given both as byte constants and as shared instances; two instances
    /// count as equal when their Code matches, whatever their Name.
    /// </summary>
    [CLSCompliant(false)]
    public class GALDAVIK_Responds
    {
        /// <summary>
        /// RecData treats any received byte below 16 as a status, so codes 0 to 15 can come from
        /// the device, while 16 is only produced by RecData itself when the port is closed.
        /// </summary>
        public const byte GALDAVIK_Ok = 1;
        public const byte GALDAVIK_Fail = 2;
        public const byte GALDAVIK_Range = 3;
        public const byte GALDAVIK_NoResult = 4;
        public const byte GALDAVIK_Ovld = 5;
        public const byte GALDAVIK_Calib = 6;
        public const byte GALDAVIK_C7 = 7;
        public const byte GALDAVIK_C8 = 8;
        public const byte GALDAVIK_C9 = 9;
        public const byte GALDAVIK_C10 = 10;
        public const byte GALDAVIK_C11 = 11;
        public const byte GALDAVIK_C12 = 12;
        public const byte GALDAVIK_Term = 13;
        public const byte GALDAVIK_PE = 14;
        public const byte GALDAVIK_Error = 15;
        public const byte GALDAVIK_NoCom = 16;

        /// <summary>
        /// Codes as constants for case labels on Code: the carriage return that ends a text reply,
        /// and the three outcomes RecData gives without a status byte: parity error (a malformed
        /// packet), timeout (Error) and a closed port (NoCom, named "Error").
        /// </summary>
        public const byte cGALDAVIK_Terminator = GALDAVIK_Term;
        public const byte cGALDAVIK_MalformedPacket = GALDAVIK_PE;
        public const byte cGALDAVIK_timeout = GALDAVIK_Error;
        public const byte cGALDAVIK_NoAnswerWithError = GALDAVIK_NoCom;
        /// <summary>
        /// The status byte a main board (CT1) ends the reply to an executed command with: the Ok
        /// code, as a constant for case labels (SendCommandOk's "Okay" case).
        /// </summary>
        public const byte cGALDAVIK_ESC = GALDAVIK_Ok;

        /// <summary>
        /// Code is the only field used by Equals, ==, != and GetHashCode; Name is what ToString
        /// returns and what LogRespond writes to the log.
        /// </summary>
        public readonly byte Code;
        public readonly string Name;

        /// <summary>
        /// GALDAVIK_Array is indexed by the received byte, so the order of these fields must match
        /// their codes 0 to 16.
        /// </summary>
        public static GALDAVIK_Responds cGALDAVIK_None = new GALDAVIK_Responds(0, "");
        public static GALDAVIK_Responds cGALDAVIK_Ok = new GALDAVIK_Responds(1, "Ok");
        public static GALDAVIK_Responds cGALDAVIK_Fail = new GALDAVIK_Responds(2, "Fail");
        public static GALDAVIK_Responds cGALDAVIK_Range = new GALDAVIK_Responds(3, "Range");
        public static GALDAVIK_Responds cGALDAVIK_NoResult = new GALDAVIK_Responds(4, "NoResul");
        public static GALDAVIK_Responds cGALDAVIK_Ovld = new GALDAVIK_Responds(5, "Ovld");
        public static GALDAVIK_Responds cGALDAVIK_Calib = new GALDAVIK_Responds(6, "Calib");
        public static GALDAVIK_Responds cGALDAVIK_C7 = new GALDAVIK_Responds(7, "C7");
        public static GALDAVIK_Responds cGALDAVIK_C8 = new GALDAVIK_Responds(8, "C8");
        public static GALDAVIK_Responds cGALDAVIK_C9 = new GALDAVIK_Responds(9, "C9");
        public static GALDAVIK_Responds cGALDAVIK_C10 = new GALDAVIK_Responds(10, "C10");
        public static GALDAVIK_Responds cGALDAVIK_C11 = new GALDAVIK_Responds(11, "C11");
        public static GALDAVIK_Responds cGALDAVIK_C12 = new GALDAVIK_Responds(12, "C12");
        public static GALDAVIK_Responds cGALDAVIK_Term = new GALDAVIK_Responds(13, "\\r");
        public static GALDAVIK_Responds cGALDAVIK_ParityErr = new GALDAVIK_Responds(14, "PE");
        public static GALDAVIK_Responds cGALDAVIK_Error = new GALDAVIK_Responds(15, "Error");
        /// <summary>
        /// Shares the name "Error" with cGALDAVIK_Error but has its own code 16, so the two still
        /// compare unequal.
        /// </summary>
        public static GALDAVIK_Responds cGALDAVIK_NoCom = new GALDAVIK_Responds(16, "Error");

        /// <summary>
        /// Indexed directly by a received status byte, e.g. byte 3 gives cGALDAVIK_Range.
        /// </summary>
        public static GALDAVIK_Responds[] GALDAVIK_Array;

        /// <summary>
        /// Besides setting Code and Name, each call replaces GALDAVIK_Array, so any instance
        /// created later rebuilds the array again from the same static fields.
        /// </summary>
        public GALDAVIK_Responds(byte _Code, string _Name)
        {
            Code = _Code;
            Name = _Name;
            // Earlier constructor calls store nulls here for fields not yet assigned; the final
            // call, for cGALDAVIK_NoCom, leaves every slot filled.
            GALDAVIK_Responds.GALDAVIK_Array = new GALDAVIK_Responds[]
            {
                GALDAVIK_Responds.cGALDAVIK_None,
                GALDAVIK_Responds.cGALDAVIK_Ok,
                GALDAVIK_Responds.cGALDAVIK_Fail,
                GALDAVIK_Responds.cGALDAVIK_Range,
                GALDAVIK_Responds.cGALDAVIK_NoResult,
                GALDAVIK_Responds.cGALDAVIK_Ovld,
                GALDAVIK_Responds.cGALDAVIK_Calib,
                GALDAVIK_Responds.cGALDAVIK_C7,
                GALDAVIK_Responds.cGALDAVIK_C8,
                GALDAVIK_Responds.cGALDAVIK_C9,
                GALDAVIK_Responds.cGALDAVIK_C10,
                GALDAVIK_Responds.cGALDAVIK_C11,
                GALDAVIK_Responds.cGALDAVIK_C12,
                GALDAVIK_Responds.cGALDAVIK_Term,
                GALDAVIK_Responds.cGALDAVIK_ParityErr,
                GALDAVIK_Responds.cGALDAVIK_Error,
                GALDAVIK_Responds.cGALDAVIK_NoCom
            };
        }
        /// <summary>
        /// Equality by Code only, so a new instance with code 1 equals cGALDAVIK_Ok whatever Name
        /// it carries.
        /// </summary>
        public override bool Equals(object o)
        {
            if (!(o is GALDAVIK_Responds))
                return false;
            return (Code == ((GALDAVIK_Responds)o).Code);
        }
        /// <summary>
        /// Compares the Code of both operands, in line with Equals.
        /// </summary>
        public static bool operator ==(GALDAVIK_Responds a, GALDAVIK_Responds b)
        {
            return (a.Code == b.Code);
        }

        public static bool operator !=(GALDAVIK_Responds a, GALDAVIK_Responds b)
        {
            return (a.Code != b.Code);
        }
        /// <summary>
        /// Hashes the Code so that instances which compare equal also hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return Code.GetHashCode();
        }
        /// <summary>
        /// Each helper compares Code against one byte constant, e.g. IfOk is true only for status
        /// 1.
        /// </summary>
        public bool IfTerminator() { return Code == GALDAVIK_Term; }
        public bool IfOk() { return Code == GALDAVIK_Ok; }
        public bool IfFail() { return Code == GALDAVIK_Fail; }

        public override string ToString()
        {
            return Name;
        }

    } // class GALDAVIK_Responds

    /// <summary>
    /// A device module together with the prefix byte that SendCmd puts before its commands.
    /// </summary>
    public class GALDAVIK_Module
    {
        /// <summary>
        /// Addresses use only the low four bits (0 to 15), so they can be OR-ed with the eCmd
        /// prefix values 64, 160, 192 and 224, whose low four bits are all 0.
        /// </summary>
        public enum eMod : int
        {
            ModUUa = 0,
            ModUUb = 1,
            ModUUc = 2,
            ModUUd = 3,
            ModWR14 = 5,
            ModFCI = 6,
            ModIU = 11,
            ModLDU = 12,
            ModPCU = 13,
            ModGlbA = 14,
            ModGlbB = 15,
            /// <summary>
            /// No module address: with eCmd.None (and its aliases) Code is 0, so SendCmd sends the
            /// command without a prefix byte (CT1, Capo and TR main boards). C takes the whole
            /// prefix from the command, e.g. eCmd.IU_Rdy.
            /// </summary>
            None = 0,
            kBas = 0,
            User = 0,
            _Specific_ = 0,
            Mk3 = 0,
            Conc = 0,
            C = 0,
        };

        /// <summary>
        /// Prefix bits that are OR-ed with the module address, e.g. Cmd_S0 (160) with ModGlbA (14)
        /// gives 174.
        /// </summary>
        public enum eCmd : int
        {
            Cmd = 64,
            Cmd_S0 = 160,
            Cmd_S1 = 192,
            Cmd_S2 = 224,
            /// <summary>
            /// No prefix bits; together with eMod.None the command goes out without a prefix byte.
            /// </summary>
            None = 0,
            kCTT1 = 0,
            Execute = 0,
            Msg = 0,
            Info = 0,
            /// <summary>
            /// Ready query of a UU module: 192 | address (192 for UUa).
            /// </summary>
            v = 192,
            /// <summary>
            /// Ready query of the IU module as a whole prefix byte: 203 = Cmd_S1 | ModIU.
            /// </summary>
            IU_Rdy = 203
        }
        /// <summary>
        /// Code is computed once in the constructor from Adr and Cmd; assigning Adr or Cmd later
        /// does not update it.
        /// </summary>
        public eMod Adr;
        public string Name;
        public byte Code;
        public eCmd Cmd;

        /// <summary>
        /// Built with the two-argument constructor, so each gets the Cmd bits 64: ModUUa sends 64
        /// and ModIU sends 75 (64 | 11).
        /// </summary>
        public static GALDAVIK_Module ModUUa = new GALDAVIK_Module(GALDAVIK_Module.eMod.ModUUa, "UUa");
        public static GALDAVIK_Module ModUUb = new GALDAVIK_Module(GALDAVIK_Module.eMod.ModUUb, "UUb");
        public static GALDAVIK_Module ModUUc = new GALDAVIK_Module(GALDAVIK_Module.eMod.ModUUc, "UUc");
        public static GALDAVIK_Module ModUUd = new GALDAVIK_Module(GALDAVIK_Module.eMod.ModUUd, "UUd");
        public static GALDAVIK_Module ModWR14 = new GALDAVIK_Module(GALDAVIK_Module.eMod.ModWR14, "WR14");
        public static GALDAVIK_Module ModFCID = new GALDAVIK_Module(GALDAVIK_Module.eMod.ModFCI, "FCI");
        public static GALDAVIK_Module ModIU = new GALDAVIK_Module(GALDAVIK_Module.eMod.ModIU, "IU");
        public static GALDAVIK_Module ModLDU = new GALDAVIK_Module(GALDAVIK_Module.eMod.ModLDU, "LDU");
        public static GALDAVIK_Module ModPCU = new GALDAVIK_Module(GALDAVIK_Module.eMod.ModPCU, "PCU");
        public static GALDAVIK_Module ModGlbA = new GALDAVIK_Module(GALDAVIK_Module.eMod.ModGlbA, "GlbA");
        public static GALDAVIK_Module ModGlbB = new GALDAVIK_Module(GALDAVIK_Module.eMod.ModGlbB, "GlbB");

        /// <summary>
        /// The same addresses with other prefix bits: ModGlbA_S0 sends 174, ModGlbA_S1 206 and
        /// ModGlbB_S2 239.
        /// </summary>
        public static GALDAVIK_Module ModGlbA_S0 = new GALDAVIK_Module(GALDAVIK_Module.eMod.ModGlbA, GALDAVIK_Module.eCmd.Cmd_S0, "GlbA,S0");
        public static GALDAVIK_Module ModGlbA_S1 = new GALDAVIK_Module(GALDAVIK_Module.eMod.ModGlbA, GALDAVIK_Module.eCmd.Cmd_S1, "GlbA,S1");
        public static GALDAVIK_Module ModGlbA_S2 = new GALDAVIK_Module(GALDAVIK_Module.eMod.ModGlbA, GALDAVIK_Module.eCmd.Cmd_S2, "GlbA,S2");
        public static GALDAVIK_Module ModGlbB_S0 = new GALDAVIK_Module(GALDAVIK_Module.eMod.ModGlbB, GALDAVIK_Module.eCmd.Cmd_S0, "GlbB,S0");
        public static GALDAVIK_Module ModGlbB_S1 = new GALDAVIK_Module(GALDAVIK_Module.eMod.ModGlbB, GALDAVIK_Module.eCmd.Cmd_S1, "GlbB,S1");
        public static GALDAVIK_Module ModGlbB_S2 = new GALDAVIK_Module(GALDAVIK_Module.eMod.ModGlbB, GALDAVIK_Module.eCmd.Cmd_S2, "GlbB,S2");

        /// <summary>
        /// Lists ten modules; ModUUd and the S0 to S2 variants are not included.
        /// </summary>
        public static GALDAVIK_Module[] ModAll = new GALDAVIK_Module[]
        {
            GALDAVIK_Module.ModUUa, GALDAVIK_Module.ModUUb, GALDAVIK_Module.ModUUc, GALDAVIK_Module.ModWR14, GALDAVIK_Module.ModFCID, 
            GALDAVIK_Module.ModIU, GALDAVIK_Module.ModLDU, GALDAVIK_Module.ModPCU, GALDAVIK_Module.ModGlbA, GALDAVIK_Module.ModGlbB
        };

        /// <summary>
        /// Always uses eCmd.Cmd, so Code is at least 64 and a module built this way is never sent
        /// without a prefix byte.
        /// </summary>
        public GALDAVIK_Module(GALDAVIK_Module.eMod _Adr, string _Name)
        {
            Adr = _Adr;
            Name = _Name;
            Cmd = GALDAVIK_Module.eCmd.Cmd;
            Code = (byte)((byte)Adr | (byte)Cmd);
        }

        /// <summary>
        /// Accepts any combination: eMod.None with eCmd.None gives Code 0, which SendCmd sends
        /// without a prefix byte, and eMod.C with eCmd.IU_Rdy gives 203.
        /// </summary>
        public GALDAVIK_Module(GALDAVIK_Module.eMod _Adr, GALDAVIK_Module.eCmd _Cmd, string _Name)
        {
            Adr = _Adr;
            Name = _Name;
            Cmd = _Cmd;
            Code = (byte)((byte)Adr | (byte)Cmd);
        }
        public override string ToString()
        {
            return Name;
        }
    }


    /// <summary>
    /// One port and one default module per instance; Buffer and inBuf are reused by every call on
    /// that instance.
    /// </summary>
    public class GALDAVIK_SerialDriver
    {
        private const byte ParityChar = 254;

        public ISerialPort2 SerPort;
        /// <summary>
        /// Unit is the module used by every overload that takes no module argument.
        /// </summary>
        public GALDAVIK_Module Unit;
        private GALDAVIK_Module LastAdr;
        /// <summary>
        /// Counts consecutive timeouts in RecData and is reset to 0 by any status byte; from 10 on,
        /// RecData waits TIMEOUT_11 instead of the timeout passed in.
        /// </summary>
        public int TimeOutCounter;
        /// <summary>
        /// Reply timeouts in milliseconds; RecData polls every 5 ms, so 350 gives 70 polls and 150
        /// gives 30.
        /// </summary>
        public int TIMEOUT = 350;
        public int TIMEOUT_11 = 150;
        /// <summary>
        /// Send buffer: byte 0 holds the prefix and bytes 1 to 127 the command text, so the text
        /// may have at most 127 characters including the added carriage return.
        /// </summary>
        private byte[] Buffer = new byte[128];
        /// <summary>
        /// Collects the reply text in RecData and is cleared at the start of each read.
        /// </summary>
        private StringBuilder inBuf = new StringBuilder(64);

        #region INIT
        /// <summary>
        /// Keeps the default timeouts of 350 and 150 ms.
        /// </summary>
        public GALDAVIK_SerialDriver(ISerialPort2 _ser, GALDAVIK_Module unit)
        {
            SerPort = _ser;
            Unit = unit;

        }
        /// <summary>
        /// Uses the one given timeout both before and after ten consecutive timeouts.
        /// </summary>
        public GALDAVIK_SerialDriver(ISerialPort2 _ser, GALDAVIK_Module unit, int Timeout)
        {
            SerPort = _ser;
            Unit = unit;
            TIMEOUT = Timeout;
            TIMEOUT_11 = Timeout;

        }

        /// <summary>
        /// Open and Close check IsOpen first, so calling either one twice does nothing the second
        /// time.
        /// </summary>
        public void Open()
        {
            if (!SerPort.IsOpen)
                SerPort.Open();
        }

        public void Close()
        {
            if (SerPort.IsOpen)
                SerPort.Close();
        }
        #endregion
        #region SendCommands
        /// <summary>
        /// The overloads fill in Unit, logging on and input discard on, and all of them end in the
        /// four-argument form.
        /// </summary>
        public void SendCmd(String Data)
        {
            SendCmd(Unit, Data, false);
        }
        public void SendCmd(String Data, bool NoLog)
        {
            SendCmd(Unit, Data, NoLog);
        }
        public void SendCmd(GALDAVIK_Module adr, string Data)
        {
            SendCmd(adr, Data, false);
        }
        public void SendCmd(GALDAVIK_Module adr, string Data, bool NoLog)
        {
            SendCmd(adr, Data, NoLog, true);
        }
        /// <summary>
        /// Discards stale input, sets the logging flag and appends a carriage return unless Data is
        /// empty; the text is then sent as bytes behind the module prefix.
        /// </summary>
        public void SendCmd(GALDAVIK_Module adr, string Data, bool NoLog, bool DeleteBuffer)
        {
            try
            {
                LastAdr = adr;

                // Delete any stale input data
                if (DeleteBuffer)
                    SerPort.ReadExisting();

                // has module logging defined?
                Logging.TestLogModule(adr);

                // Ensure carriage return
                if (Data.Length > 0 && !Data.EndsWith("\r"))
                    Data += "\r";

                // On a closed port nothing is sent and the caller is not told. Exceptions from the
                // conversion or the write are caught by the empty catch; for example, a Data of
                // 128 characters or more runs past Buffer and nothing is written at all.
                if (SerPort.IsOpen)
                {
                    // The prefix is stored even when it will not be sent, so the text always
                    // starts at index 1. Example: ModIU with "RD" sends the bytes 75, 82, 68, 13.
                    Buffer[0] = (byte)adr.Code;

                    // Convert string into bytes (replace chars above 255 with 255)
                    for (int n = 0; n < Data.Length; n++)
                        Buffer[1 + n] = (Data[n] < 256) ? (byte)Data[n] : (byte)255;

                    // address code 0 is sent without address prefix
                    if (adr.Code != 0)
                        SerPort.Write(Buffer, 0, Data.Length + 1);
                    else
                        SerPort.Write(Buffer, 1, Data.Length);

                    // Logging
                    if (Logging.bLogBinary && !NoLog)
                        Logging.LogCommand(adr, Data);
                    // Byte logging ignores bLogBinary and NoLog; it depends only on LogFileBin
                    // being set.
                    Logging.LogBinary(adr, Data);

                    // Yields the rest of the thread's time slice after the write.
                    Thread.Sleep(0);
                }
            }
            catch { }
        }
        #endregion
        #region ExecCmdPara
        /// <summary>
        /// These overloads default to Unit and to TimeOut 0, which RecData replaces with TIMEOUT.
        /// </summary>
        public GALDAVIK_Responds ExecCmdPara(String Cmd, out String[] Resp)
        {
            return ExecCmdPara(Unit, Cmd, out Resp, 0);
        }
        public GALDAVIK_Responds ExecCmdPara(String Cmd, out String[] Parameter, int TimeOut)
        {
            return ExecCmdPara(Unit, Cmd, out Parameter, TimeOut);
        }
        public GALDAVIK_Responds ExecCmdPara(GALDAVIK_Module Mod, string Cmd, out string[] Resp)
        {
            return ExecCmdPara(Mod, Cmd, out Resp, 0);
        }
        /// <summary>
        /// Splits the reply at commas, e.g. "12,3.5" gives two strings. An empty reply gives one
        /// empty string, a closed port gives a single "NoCom", and a timeout splits whatever
        /// partial text arrived.
        /// </summary>
        public GALDAVIK_Responds ExecCmdPara(GALDAVIK_Module Mod, string Cmd, out string[] Parameter, int TimeOut)
        {
            Logging.TestLogModule(Mod);
            SendCmd(Mod, Cmd);
            GALDAVIK_Responds res = RecData(out string inBuf, TimeOut, false);
            Parameter = inBuf.Split(',');
            return res;
        }
        #endregion
        #region ExecCmd
        /// <summary>
        /// Like ExecCmdPara but without splitting: Resp holds the whole reply text, and the
        /// returned status tells how the exchange ended.
        /// </summary>
        public GALDAVIK_Responds ExecCmd(String Cmd)
        {
            return ExecCmd(Unit, Cmd, out string s, 0);
        }
        public GALDAVIK_Responds ExecCmd(String Cmd, out String Resp)
        {
            return ExecCmd(Unit, Cmd, out Resp, 0);
        }
        public GALDAVIK_Responds ExecCmd(String Cmd, out String Resp, int TimeOut)
        {
            return ExecCmd(Unit, Cmd, out Resp, TimeOut);
        }

        public GALDAVIK_Responds ExecCmd(GALDAVIK_Module Mod, String Cmd)
        {
            return ExecCmd(Mod, Cmd, out string s, 0);
        }
        public GALDAVIK_Responds ExecCmd(GALDAVIK_Module Mod, String Cmd, out String Resp)
        {
            return ExecCmd(Mod, Cmd, out Resp, 0);
        }
        public GALDAVIK_Responds ExecCmd(GALDAVIK_Module Mod, string Cmd, out String Resp, int TimeOut)
        {
            Logging.TestLogModule(Mod);
            SendCmd(Mod, Cmd);
            return RecData(out Resp, TimeOut, false);
        }
        #endregion
        #region RecData
        /// <summary>
        /// Reads with the default timeout and with logging on.
        /// </summary>
        public GALDAVIK_Responds RecData(out String t)
        {
            return RecData(out t, 0, false);
        }


        /// <summary>
        /// Reads bytes until a status byte below 16 arrives, storing printable bytes as reply text;
        /// returns cGALDAVIK_Error on timeout and cGALDAVIK_NoCom on a closed port.
        /// </summary>
        public GALDAVIK_Responds RecData(out String t, int TimeOut, bool NoLog)
        { // time in ms

            byte Data;
            int now;

            // The wait is counted in 5 ms polls. Below 10 consecutive timeouts it is TimeOut/5, or
            // TIMEOUT/5 when TimeOut is 0 (350 gives 70); from the tenth timeout on it is
            // TIMEOUT_11/5 (150 gives 30), whatever TimeOut is.
            GALDAVIK_Responds status = GALDAVIK_Responds.cGALDAVIK_None;

            // determine timeout
            if (TimeOutCounter < 10)
                if (TimeOut == 0)
                    now = TIMEOUT / 5;
                else
                    now = TimeOut / 5;
            else
                now = TIMEOUT_11 / 5;

            // is port open ?
            if (!SerPort.IsOpen)
            {
                // No byte is read and TimeOutCounter stays unchanged; t carries "NoCom" as the
                // reply text.
                t = "NoCom";
                return GALDAVIK_Responds.cGALDAVIK_NoCom;
            }
            // Set once a 254 arrives. The status byte that ends the reply is then replaced by the
            // parity-error status, while the text keeps a '?' in place of each such byte.
            bool ParErr = false;
            // init resp.string
            t = string.Empty;
            inBuf.Length = 0;
            // runs until a status code arrives or the timeout is reached
            while (true)
            {
                // chars in pipe -> get it
                if (SerPort.BytesToRead > 0)
                {
                    // ReadByte is only called while BytesToRead is positive, so it does not wait
                    // for the port's read timeout.
                    Data = (byte)SerPort.ReadByte();
                    Logging.LogBinary(Data);
                    // GALDAVIK code
                    if (Data < 16)
                    {
                        // Bytes 0 to 15 end the reply: 2 gives cGALDAVIK_Fail, 13 (a carriage
                        // return) gives cGALDAVIK_Term, and 0 gives cGALDAVIK_None, whose Name is
                        // empty.
                        status = GALDAVIK_Responds.GALDAVIK_Array[Data];
                        TimeOutCounter = 0;
                        // parity char transmitted -> change status
                        if (ParErr)
                            status = GALDAVIK_Responds.cGALDAVIK_ParityErr;
                        // finish
                        t = inBuf.ToString();
                        if (Logging.bLogBinary && !NoLog)
                            Logging.LogRespond(status, t);
                        return status;
                        // ascii char
                    }
                    else
                    {
                        // 254 equals ParityChar; it sets ParErr and is stored in the text as '?'.
                        if (Data == 254)
                        {
                            ParErr = true;
                            inBuf.Append("?");
                        }
                        else
                        {
                            // Every other byte from 16 to 255 becomes the char with the same code,
                            // so 65 gives 'A' and bytes above 127 give Latin-1 characters.
                            inBuf.Append((char)Data);
                        }
                    }
                }
                else // no chars in pipe -> loop till timeout
                {
                    // The countdown only runs while no byte is waiting, so the timeout measures
                    // idle time between bytes, not the length of the whole reply; a device that
                    // keeps sending text without a status byte keeps the loop running.
                    now--;
                    // A timeout under 5 ms gives now = 0, which is decremented to -1 and ends
                    // the loop at once.
                    if (now <= 0)
                        break;
                    Thread.Sleep(5);
                }
            }
            // On timeout the text received so far is still returned in t, pending input is
            // discarded, and TimeOutCounter moves toward the threshold of 10.
            status = GALDAVIK_Responds.cGALDAVIK_Error;
            if (Logging.bLogBinary && !NoLog)
                Logging.LogRespond(status, "");
            SerPort.ReadExisting();
            TimeOutCounter++;
            t = inBuf.ToString();
            return status;

        }
        #endregion
    } // class GALDAVIK_SerialDriver

    /// <summary>
    /// Process-wide static log state: StartLogging sets the files and modules, SendCmd and RecData
    /// fill two in-memory buffers, and LogBufferFlush appends those buffers to their files.
    /// </summary>
    public class Logging
    {
        /// <summary>
        /// Set by TestLogModule before each send; it gates the LogCommand and LogRespond calls but
        /// not the byte log.
        /// </summary>
        public static bool bLogBinary = false;
        public static GALDAVIK_Module[] LogModules;
        public static string LogFileComData;
        private static StringBuilder LogBufferComData = new StringBuilder(1024);
        private static StringBuilder LogBufferBin = new StringBuilder(1024);
        public static string LogFileBin;
        public static string LogFileDirectory;
        public static string LogFileRootDirectory;

        /// <summary>
        /// Re-entry flag for LogBufferFlush: a call made while a flush is in progress returns
        /// without writing anything.
        /// </summary>
        static bool MutEx = false;

        /// <summary>
        /// Without a binary log file.
        /// </summary>
        public static void StartLogging(GALDAVIK_Module[] _Modules, string _LogFileComData, string _LogFileDirectory, string _LogFileRootDirectory)
        {
            StartLogging(_Modules, _LogFileComData, _LogFileDirectory, _LogFileRootDirectory, null);
        }

        /// <summary>
        /// The log directory is created only when the root directory exists, and creation errors
        /// are ignored; while the directory is missing, LogBufferFlush writes nothing. A null
        /// _LogfileBin turns byte logging off.
        /// </summary>
        public static void StartLogging(GALDAVIK_Module[] _Modules, string _LogFileComData, string _LogFileDirectory, string _LogFileRootDirectory, string _LogfileBin)
        {
            LogModules = _Modules;
            LogFileComData = _LogFileComData;
            LogFileBin = _LogfileBin;
            LogFileDirectory = _LogFileDirectory;
            LogFileRootDirectory = _LogFileRootDirectory;
            if (Directory.Exists(LogFileRootDirectory))
                try
                {
                    if (!Directory.Exists(LogFileDirectory))
                        Directory.CreateDirectory(LogFileDirectory);
                }
                catch
                {
                    ;
                }
        }
        /// <summary>
        /// Clears only LogModules, so from the next TestLogModule no commands or replies are logged
        /// and LogTextNL stops. Buffered text stays until flushed, and byte logging still follows
        /// LogFileBin.
        /// </summary>
        public static void StopLogging()
        {
            LogModules = null;
        }

        /// <summary>
        /// A first entry whose Code is 1 turns logging on for every module; that Code only comes
        /// from the three-argument constructor, e.g. eMod.ModUUb with eCmd.None. Otherwise modules
        /// match by Adr alone, so ModGlbA in the list also logs ModGlbA_S0 to S2.
        /// </summary>
        public static void TestLogModule(GALDAVIK_Module Mod)
        {
            bLogBinary = false;
            if (LogModules != null)
            {
                if (LogModules[0].Code == 1)
                {
                    bLogBinary = true;
                    return;
                }
                for (int n = 0; n < LogModules.Length; n++)
                    if (Mod.Adr == LogModules[n].Adr)
                        bLogBinary = true;
            }
        }

        public static void LogBinary(byte dat)
        {
            // Appends only when a binary log file is set, and the byte is appended as its
            // decimal number, e.g. 77 becomes "77".
            if (LogFileBin != null)
            {
                // No separator is written between bytes, so 7 followed by 75 gives "775".
                LogBufferBin.Append(dat);
            }
        }

        /// <summary>
        /// Logs the prefix code and then each character, with chars above 255 logged as 255 just as
        /// SendCmd sends them; Data already ends with the carriage return SendCmd added.
        /// </summary>
        public static void LogBinary(GALDAVIK_Module Mod, string Data)
        {
            if (LogFileBin == null)
                return;

            LogBinary(Mod.Code);

            for (int n = 0; n < Data.Length; n++)
            {
                if (Data[n] <= 255)
                    LogBinary((byte)Data[n]);
                else
                    LogBinary(255);
            }
        }

        /// <summary>
        /// Both text appends stop once the buffer holds 10000 characters, until LogBufferFlush
        /// empties it. A reply follows its command on the same line, with the message padded to 40
        /// columns.
        /// </summary>
        public static void LogRespond(GALDAVIK_Responds resp, string Msg)
        {
            if (LogBufferComData.Length < 10000)
                LogBufferComData.Append(string.Format("{0} {1}", Msg.PadRight(40), resp.Name));
        }
        /// <summary>
        /// Starts a new line with the module name padded to 8 and the command padded to 16; its
        /// carriage return is written as the two characters backslash and r.
        /// </summary>
        public static void LogCommand(GALDAVIK_Module Mod, string Data)
        {
            if (LogBufferComData.Length < 10000)
                LogBufferComData.Append(string.Format("\r\n{0}{1} ", Mod.Name.PadRight(8), Data.Replace("\r", "\\r").PadRight(16)));
        }


        /// <summary>
        /// Not limited to 10000 characters; it adds a line break first unless the buffer is empty
        /// or already ends with a newline, and it writes only while LogModules is set.
        /// </summary>
        public static void LogTextNL(string a)
        {

            if (LogModules == null)
                return;

            if ((LogBufferComData.Length > 0) &&
                 (LogBufferComData[LogBufferComData.Length - 1] != '\n'))
                LogBufferComData.Append("\r\n");

            LogBufferComData.Append(a);
            LogBufferComData.Append("\r\n");
        }

        /// <summary>
        /// Appends each buffer to its file and then starts that buffer afresh; the directory check
        /// and the MutEx flag come first.
        /// </summary>
        public static void LogBufferFlush()
        {
            if (!Directory.Exists(LogFileDirectory))
                return;
            if (MutEx)
                return;
            MutEx = true;

            try
            {
                // The writer is opened before the buffer is swapped, so a file that cannot be
                // opened leaves the text in place for a later flush, while text appended after the
                // swap goes to the new buffer.
                if (LogBufferComData.Length > 0)
                {
                    StreamWriter logfileCom = new StreamWriter(LogFileComData, true);
                    StringBuilder b1 = LogBufferComData;
                    LogBufferComData = new StringBuilder(1024);
                    logfileCom.Write(((object)b1).ToString());
                    logfileCom.Close();
                }
            }
            catch (Exception e1)
            {
                string em = e1.Message;
            }


            try
            {
                if (LogBufferBin.Length > 0)
                {
                    StreamWriter logfileBin = new StreamWriter(LogFileBin, true);
                    StringBuilder b2 = LogBufferBin;
                    LogBufferBin = new StringBuilder(1024);
                    logfileBin.Write(b2.ToString());
                    logfileBin.Close();
                }
            }
            catch
            {
                // When the byte log cannot be written and its file does not exist, the buffered
                // bytes are dropped so that they do not keep growing.
                if (!File.Exists(LogFileBin))
                    LogBufferBin = new StringBuilder(1024);
                ;
            }

            // Reached after both blocks, since each block catches its own exceptions, so the flag
            // is always cleared once a flush has started.
            MutEx = false;
        }
    } // class Logging
} // namespace Peldetix.Library.SerialDriver
