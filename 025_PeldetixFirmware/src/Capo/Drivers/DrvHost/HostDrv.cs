/*
 * Implements a text command interface for a host computer on two serial links, a PC COM port and a
 * USB port, plus a USB connection handler. CreateInstance builds one shared instance under a lock,
 * opens the ports and subscribes to each port provider's NewData event. Every incoming line goes
 * to Execute, which trims it and matches its first word against the static CMDS table through
 * FindCommand. Execute then closes any registered auto-close forms, runs the command and turns the
 * outcome into a response code or the command's own output. Replies return to the sending serial
 * port, and LastCmdHost remembers that port so later asynchronous output such as measurement
 * results from SendResult goes there too.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Globalization;
using System.Text;
using Peldetix.Library.CTD.Devices;
using Peldetix.Library.CTD.DeviceControl;
using Peldetix.Library.CTD;
using Peldetix.Library.CE.SerialPort;
using Peldetix.Library.CE.Drivers;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Misc;
using Peldetix.Device.Driver.CAPO.Format;
using Peldetix.Firmware.Capo.Drivers.DrvHost.CMD;
using Microsoft.WindowsCE.Forms;

namespace Peldetix.Firmware.Capo.Drivers.DrvHost
{
    public class HostDrv : IDisposable
    {
        /// <summary>
        /// Synchronous replies start with "*" and unsolicited messages with "@*". Codes ending in a
        /// comma have a payload appended after them, and RSP_EOF carries its own CRLF.
        /// </summary>
        public const string RSP_OK = "*0 ok";
        public const string RSP_ERROR_UNKN = "*1 unkn";
        public const string RSP_ERROR_ERROR = "*2 Error";
        public const string RSP_ERROR_EMERGENCY = "*3 Emerg";
        public const string RSP_ERROR_RANGE = "*4 Range";
        public const string RSP_ERROR_MISSINGPARAMETER = "*5 Missing Parameter";
        public const string RSP_ERROR_INTERNAL = "*7 Internal";
        public const string RSP_ASYNC_EXC_Int = "@*10 Exc,";
        public const string RSP_ASYNC_ERR_Int = "@*11 Err,";
        public const string RSP_ASYNC_WRN_Int = "@*12 Wrn,";
        public const string RSP_ASYNC_MSG = "@*13 Msg";
        public const string RSP_ASYNC_MSG_START = "@*20 Start";
        public const string RSP_ASYNC_MSG_END = "@*21 End";
        public const string RSP_ASYNC_SETLOCAL = "@*19 Set to Local";
        public const string RSP_ASYNC_NEW_SETTINGS = "@*15 Settings,";
        public const string RSP_ASYNC_TRIGGERSWITCH = "@*30 Safety,";
        public const string RSP_ASYNC_HVGROUND = "@*31 HVGnd,";
        public const string RSP_ERROR_AUTHORIZATION = "*99 No Authorization";
        public const string RSP_EOF = "*eof*\r\n";
        public const string RSP_ASYNC_RESULT_UNFORMATED = "@*R0";
        public const string RSP_ASYNC_RESULT_FORMATED = "@*R1";



        /// <summary>
        /// Its HandleMessage event passes the received text by ref, and the handler overwrites it
        /// with the response.
        /// </summary>
        UsbConnectionHandler _usbConnectionHandler;

        /// <summary>
        /// Unknown is returned only when no command object was supplied. A command that throws
        /// still counts as Ok.
        /// </summary>
        public enum CommandReturn { Ok, Unknown};

        public static NewResultFlags NewResults;

        /// <summary>
        /// Forms registered here are closed before every recognized command runs.
        /// </summary>
        ArrayList FormCollection = new ArrayList();
        /// <summary>
        /// Resolved from Main's singleton once, when the instance is constructed.
        /// </summary>
        IDeviceControl _dc = Main.GetInstance().DC;

        /// <summary>
        /// Built lazily on the first result and reused afterwards. Its order fixes the column order
        /// of the result line.
        /// </summary>
        FormatBase<GotResultEventArgs>[] ResultTable = null;

        /// <summary>
        /// The static port handlers dereference this field. They are subscribed only after it is
        /// assigned in CreateInstance.
        /// </summary>
        static HostDrv _sThis=null;
        private static object mutex = new object();


        public static MeasureParameterH MeasParameter = new MeasureParameterH();

        public static Host Host1 { get; private set; }
        public static Host Host2 { get; private set; }
        /// <summary>
        /// Target of HostWriteLine. It is set to Host1 when the instance is created, whatever the
        /// port state.
        /// </summary>
        public static Host LastCmdHost { get; set; }

        private HostDrv()
        {
            NewResults = new NewResultFlags();


            // A negative configured port number leaves Host1 null, which disables the PC link.
            if (Config.GetInstance.ComPortPC >= 0)
            {
                Host1 = new Host(Config.GetInstance.ComPortPC, Config.GetInstance.ComPortPCBaudrate, Encoding.UTF8);
            }
            // The USB port is opened only when ActiveSync is not using it, and it always runs at
            // 38400 baud.
            if (!UsbFn.isActiveSyncActive())
            {
                Host2 = new Host(Config.GetInstance.ComPortUSB, 38400, Encoding.UTF8);
            }
            _usbConnectionHandler = new UsbConnectionHandler();
            _usbConnectionHandler.HandleMessage += new UsbConnectionHandler.HandleMessageDelegate (UsbConnectionHandler_HandleMessage);
        }

        //Factory
        public static HostDrv CreateInstance()
        {
            // The lock keeps concurrent first calls from building two instances and subscribing
            // the port handlers twice.
            lock (mutex)
            {
                if (_sThis == null)
                {
                    _sThis = new HostDrv();
                    if (HostDrv.Host1!=null && HostDrv.Host1.IsPortOpen())
                    {
                        // The provider raises NewData with the received command string passed as
                        // the sender.
                        SerialPortMessageProvider spmp1 = HostDrv.Host1.PortHost._provider as SerialPortMessageProvider;
                        spmp1.NewData += new EventHandler(SerialPort1_NewData);
                        HostDrv.LastCmdHost = HostDrv.Host1;
                    }
                    if (HostDrv.Host2 !=null  && HostDrv.Host2.IsPortOpen())
                    {
                        // A write on the USB port gives up after 2000 ms.
                        HostDrv.Host2.PortHost.SerPort.WriteTimeout = 2000;
                        SerialPortMessageProvider spmp2 = HostDrv.Host2.PortHost._provider as SerialPortMessageProvider;
                        spmp2.NewData += new EventHandler(SerialPort2_NewData);
                    }
                    // Overrides any earlier choice, so after creation output goes to Host1. If
                    // Host1 is null, HostWriteLine drops output until a command arrives on the USB
                    // port.
                    HostDrv.LastCmdHost = HostDrv.Host1;
                }
            }
            
            return _sThis;
        }


        /// <summary>
        /// Disposes the USB handler only on the explicit Dispose path, but clears both static host
        /// references in either case.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _usbConnectionHandler.Dispose();
            }
            Host1 = null;
            Host2 = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// An exception from Execute becomes "*7 Internal &lt;message&gt;" in strResult. An empty
        /// strResult tells Execute to reply with the plain ok code.
        /// </summary>
        private CommandReturn RaiseCommandReceived(HostCMD Command, HostCMD.SubCommand SubCommand, HostCMD.HOption Opt, string prm, out string strResult)
        {
            strResult = string.Empty;
            if (Command != null)
            {
                try
                {
                    Command.Execute(SubCommand, Opt, prm, ref strResult);
                }
                catch (Exception exc)
                {
                    strResult = RSP_ERROR_INTERNAL + " " + exc.Message;
                }
                return CommandReturn.Ok;
            }
            return CommandReturn.Unknown;
        }

        /// <summary>
        /// Execute returns an empty string for blank input, so nothing is written back then.
        /// LastCmdHost is updated after the reply so that asynchronous output follows this port.
        /// </summary>
        static void SerialPort1_NewData(object sender, EventArgs e)
        {
            string strCmd = sender as string;
            string strResult = _sThis.Execute(strCmd);
            if (strResult.Length > 0)
            {
                HostDrv.Host1.WriteLine(strResult);
            }
            HostDrv.LastCmdHost = HostDrv.Host1;
        }

        /// <summary>
        /// Same as the port 1 handler, but it replies on Host2 and makes it the target for
        /// asynchronous output.
        /// </summary>
        static void SerialPort2_NewData(object sender, EventArgs e)
        {
            string strCmd = sender as string;
            
            string strResult = _sThis.Execute(strCmd);
            if (strResult.Length > 0)
            { 
                HostDrv.Host2.WriteLine(strResult);
            }
            HostDrv.LastCmdHost = HostDrv.Host2;
        }
        
        public void NewSettings(CapoCommand cmd)
        {
            MeasParameter.UpdateParameter(cmd);
        }

        /// <summary>
        /// Clearing CMDStart stops SendResult and HostWriteLineCMDStart from sending anything
        /// further.
        /// </summary>
        public void MeasurementEnded(bool UserStop)
        {
            HostCMD.CMDStart = false;
        }

        /// <summary>
        /// Every field, including the last, is followed by a comma, so result lines end with a
        /// trailing comma.
        /// </summary>
        void Ap(StringBuilder sb, string s)
        {
            sb.Append(s);
            sb.Append(",");
        }

        void Ap(StringBuilder sb, string s, string u)
        {
            sb.Append(s);
            sb.Append(u);
            sb.Append(",");
        }

        /// <summary>
        /// Values mode writes "@*R0" and then each of the ten values as G6 in invariant culture, so
        /// 1234567.8 becomes "1.23457E+06". FmtUnit mode writes "@*R1" and each formatted value
        /// joined to its unit. Any other result type writes no prefix and no values, only the test
        /// setup and the flags.
        /// </summary>
        string SendResultString(GotResultEventArgs res)
        {
            IDevice CapoDevice = Main.GetInstance().DC.Device.CapoDevice;
            if (ResultTable == null)
            {
                ResultTable = new FormatBase<GotResultEventArgs>[]
                {
                    CapoDevice.FormatTime
                    ,CapoDevice.FormatCx
                    ,CapoDevice.FormatTand
                    ,CapoDevice.FormatVolt
                    ,CapoDevice.FormatFreq_
                    ,CapoDevice.FormatTemp
                    ,CapoDevice.FormatIx
                    ,CapoDevice.FormatRatioRe
                    ,CapoDevice.FormatRatioIm
                    ,CapoDevice.FormatMQual
                };
            }
            StringBuilder sb = new StringBuilder();
            HostCMD.eResultType ResultType = HostCMD.CMDResultType;
            switch (ResultType)
            {
                case HostCMD.eResultType.Values:
                    Ap(sb, RSP_ASYNC_RESULT_UNFORMATED);
                    foreach (var Fmt in ResultTable)
                    {
                        Ap(sb, Fmt.Value(res).ToString("G6", CultureInfo.InvariantCulture));
                    }
                    break;
                case HostCMD.eResultType.FmtUnit:
                    Ap(sb, RSP_ASYNC_RESULT_FORMATED);
                    foreach (var Fmt in ResultTable)
                    {
                        Ap(sb, Fmt.Format(res), Fmt.Unit(res));
                    }
                    break;
            }
            Ap(sb, res.MeasParameter.TestSetup.ToString());
            Ap(sb, res.MeasFlgs.ToString1());
            if (HostCMD.CMDFullResults)
            {
                Ap(sb, "mehr");
            }
            return sb.ToString();
        }

        /// <summary>
        /// With CMDStartShowResults set, every result is sent. Otherwise only the result flagged
        /// bLast is sent. Nothing is sent unless a measurement was started by command.
        /// </summary>
        public void SendResult(GotResultEventArgs e)
        {
            if (HostCMD.CMDStart)
            {
                if (HostCMD.CMDStartShowResults)
                {
                    HostWriteLine(SendResultString(e));
                }
                else
                {
                    if (e.MeasFlgs.bLast)
                    {
                        HostWriteLine(SendResultString(e));
                    }
                }
            }
        }

        public static void HostWriteLineCMDStart(string s)
        {
            if (HostCMD.CMDStart)
            {
                HostDrv.HostWriteLine(s);
            }
        }

        /// <summary>
        /// Writes to whichever port last sent a command and does nothing when none is set.
        /// </summary>
        public static void HostWriteLine(string s)
        {
            if (LastCmdHost != null)
            {
                LastCmdHost.WriteLine(s);
            }
        }

        void frm_Closed(object sender, EventArgs e)
        {
            FormCollection.Remove(((Form)sender));
        }

        public void RemAutoCloseForm(Form frm)
        {
            FormCollection.Remove(frm);
        }
        /// <summary>
        /// With Once set, the form removes itself from the list when it closes. Otherwise it stays
        /// listed until RemAutoCloseForm is called.
        /// </summary>
        public void AddAutoCloseForm(Form frm, bool Once)
        {
            FormCollection.Add(frm);
            if (Once)
            {
                frm.Closed += new EventHandler(frm_Closed);
            }
        }
        public delegate void delFormClose();

        /// <summary>
        /// USB messages go through the same Execute path, with the reply returned through the ref
        /// argument. LastCmdHost is not changed here.
        /// </summary>
        void UsbConnectionHandler_HandleMessage(ref string message)
        {
            message = _sThis.Execute(message);
        }

        /// <summary>
        /// Returns an empty string for null or whitespace-only input, which makes the serial
        /// handlers send nothing. Unmatched commands get "*1 unkn".
        /// </summary>
        public string Execute(string strCmd)
        {
            string strRet;
            string prm = string.Empty;

            if (strCmd != null)
            {
                strCmd = strCmd.Trim();

                if (strCmd.Length > 0)
                {
                    prm = string.Empty;
                    HostCMD.SubCommand subCommand = null;
                    HostCMD.HOption    opt = null;
                    HostCMD cmd = FindCommand(strCmd, ref subCommand, ref opt, ref prm);

                        if (cmd != null)
                        {
                            string lastPars;
                            if (FormCollection.Count > 0)
                            {
                                // The list is iterated over a copy because closing a form raises
                                // Closed, which removes it from FormCollection. Invoke runs Close
                                // on the form's UI thread and waits, since Execute runs on the
                                // port event thread.
                                foreach (Form frm in FormCollection.ToArray())
                                {
                                    frm.Invoke(new delFormClose(frm.Close));
                                }
                            }
                            switch (RaiseCommandReceived(cmd, subCommand, opt, prm, out lastPars))
                            {
                                default:
                                case CommandReturn.Unknown:
                                    strRet = RSP_ERROR_UNKN;
                                    break;
                                case CommandReturn.Ok:
                                    if (lastPars.Length > 0)
                                    {
                                        strRet = lastPars;
                                    }
                                    else
                                    {
                                        strRet = RSP_OK;
                                    }
                                    break;
                            }
                            }                   
                        else
                        {
                            strRet = RSP_ERROR_UNKN;
                        }
                    return strRet;
                }
            }
            return string.Empty;
        }

        public static HostCMD FindCommand(string strCmd, ref HostCMD.SubCommand SubCommand, ref HostCMD.HOption Option, ref string prm)
        {
            SubCommand = null;
            Option = null;
            prm = string.Empty;
            // The first space, comma, colon or hyphen separates the keyword from its parameters.
            // For "SETTIME 12:00", the keyword is "SETTIME" and the parameter is "12:00".
            int posSpace = strCmd.IndexOfAny(new char[] { ' ', ',', ':', '-' });
            if (posSpace == -1)
            {
                // With no separator, or a separator at index 0 such as "-X", the whole uppercased
                // string is the keyword and the parameter stays empty.
                posSpace = 0;
            }
            string buf = strCmd.ToUpper(CultureInfo.InvariantCulture);
            if (posSpace > 0)
            {
                buf = strCmd.Substring(0, posSpace).ToUpper();
                prm = strCmd.Substring(posSpace + 1).Trim();
            }
            // Search thru Command List:
            foreach (HostCMD cmd in CMDS)
            {
                foreach (HostCMD.SubCommand subCommand in cmd.Commands)
                {
                    foreach (HostCMD.HOption option in subCommand.Options)
                    {
                        // A keyword is a subcommand name followed by an option suffix. The first
                        // match in CMDS order wins.
                        if (buf == subCommand.Command + option.strOption)
                        {
                            SubCommand = subCommand;
                            Option = option;
                            return cmd;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Entry order sets matching precedence in FindCommand and row order in ListCommands.
        /// </summary>
        static HostCMD[] CMDS = new HostCMD[]
        {
            new HostCMD_SetRemote()
            , new HostCMD_SetLocal()
            , new HostCMD_GetVersion()
            , new HostCMD_SetConfig()
            , new HostCMD_GetConfig()
            , new HostCMD_Measure()
            , new HostCMD_GStatus()
            , new HostCMD_SetTime()
            , new HostCMD_GetTime()
            , new HostCMD_GetLicense()
            , new HostCMD_STOP()
            , new HostCmd_ArchveDataExportCSV()
                , new HostCMD_RelaisTest()
                , new HostCMD_ParameterTest()
                , new HostCMD_ArchivDataExChange()
                , new HostCMD_NewDataFlag()
                , new HostCMD_Help()
                , new HostCMD_ShowLogFile()
                , new HostCMD_SendKey()
                , new HostCMD_NonVolParameter()
                , new HostCMD_Config()
                , new HostCMD_XferFile()
                , new HostCMD_Unzip()
                , new HostCMD_Reboot()
                , new HostCMD_ScreenShot()
        };

        public static string ListCommands()
        {
            StringBuilder sb = new StringBuilder();
            ListCommands(sb);
            return sb.ToString();
        }
        /// <summary>
        /// Clears sb first, then writes one tab-separated row per subcommand and option pair. Each
        /// row has the keyword padded to 16 characters, "yes" when the option takes parameters, the
        /// description, and "rem" for commands that force remote mode.
        /// </summary>
        public static void ListCommands(StringBuilder sb)
        {
            sb.Length = 0;
            sb.AppendFormat("Command        \tPara\tDesc\tRemote");
            sb.AppendLine();
            foreach (HostCMD cmd in CMDS)
            {
                foreach (HostCMD.SubCommand subCommand in cmd.Commands)
                {
                    foreach (HostCMD.HOption option in subCommand.Options)
                    {
                        sb.AppendFormat("{0}\t{1}\t{2}\t{3}", (subCommand.Command + option.strOption).PadRight(16)
                            , option.Parameters ? "yes" : ""
                            , subCommand.Description
                            , cmd.ForceRemote ? "rem" : " ");
                        sb.AppendLine();
                    }
                }
            }
        }
    }
}
