/*
 * Runs a singleton host driver that takes text commands from up to two serial ports and a USB
 * message window, dispatches them against a static table of HostCMD objects, and returns
 * response-code strings. CreateInstance builds the instance, opens the configured ports and hooks
 * their NewData events to static handlers. Each handler passes the received line to Execute,
 * writes the reply back to the same port and records that port as LastCmdHost. Unsolicited output,
 * such as measurement results, goes through HostWriteLine to whichever host last sent a command.
 * Configuration change events keep the static MeasParameter in step with the ACT/AVT value sets
 * and the current and voltage limits.
 */
namespace Peldetix.Firmware.CT1.Drivers.DrvHost
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using Microsoft.WindowsCE.Forms;
    using Library.CT1;
    using Library.CT1.Devices;
    using Library.CT1.DeviceControl;
    using Library.CT1.MeasurementData;
    using Device.Driver.CTxx.Format;
    using Peldetix.Firmware.CT1.Drivers.DrvHost.CMD;
    using Library.CE;
    using Library.CE.Drivers;
    using Library.CE.SerialPort;
    using Library.CE.Misc;
    using static Settings.ConfigHelper;


    /// <summary>
    /// Only one instance exists, created through CreateInstance, and most of its working state is
    /// static so the static port handlers can reach it.
    /// </summary>
    public class HostDrv : IDisposable
    {
        #region interface for device driver host class
        /// <summary>
        /// Synchronous replies start with '*' and a number; messages pushed to the host without a
        /// request start with "@*".
        /// </summary>
        public const string RSP_OK                      = "*0 ok";							// executed storage successful
        public const string RSP_ERROR_UNKN              = "*1 unkn";						// unknown command
        public const string RSP_ERROR_ERROR             = "*2 Error";						// rc <> 0
        public const string RSP_ERROR_EMERGENCY         = "*3 Emerg";						// Device has been turned on with open safety loop (SPS)
        public const string RSP_ERROR_RANGE             = "*4 Range";						// parameter value out of range
        public const string RSP_ERROR_MISSINGPARAMETER  = "*5 Missing Parameter";	// Command requires parameter, but no Parameter is given
        public const string RSP_ERROR_INTERNAL          = "*7 Internal";					// Internal Fault
        public const string RSP_ASYNC_EXC_Int           = "@*10 Exc,";						// asynchronous exception 
        public const string RSP_ASYNC_ERR_Int           = "@*11 Err,";						// asynchronous error 
        public const string RSP_ASYNC_WRN_Int           = "@*12 Wrn,";						// asynchronous warning
        public const string RSP_ASYNC_MSG               = "@*13 Msg";                       // asynchronous allgemeine Meldung
        public const string RSP_ASYNC_MSG_START         = "@*20 Start";						// asynchrone Meldung Start. rc = 0 OK
        public const string RSP_ASYNC_MSG_END           = "@*21 End";						// asynchrone Meldung Ende der Messung. rc = 0 OK
        public const string RSP_ASYNC_SETLOCAL          = "@*19 Set to Local";				// Remotebetrieb zu ende
        public const string RSP_ASYNC_NEW_SETTINGS      = "@*15 Settings,";					// New settings available Parameter available for instatnce CONFIG? SAVE
        public const string RSP_ERROR_AUTHORIZATION     = "*99 No Authorization";			// No Authorization

        /// <summary>
        /// Unlike the other replies, this one carries its own CR LF terminator.
        /// </summary>
        public const string RSP_EOF = "*eof*\r\n";      // end of file

        /// <summary>
        /// Prefix of the plain result line, used by both SendResultString overloads; R1 below marks
        /// the variant where each value carries its unit.
        /// </summary>
        public const string RSP_ASYNC_RESULT_UNFORMATED = "@*R0";                                   // Messung ist fertig result=primaerwert,wert2
        public const string RSP_ASYNC_RESULT_FORMATED   = "@*R1";
        

        #endregion

        /// <summary>
        /// Set once under mutex in CreateInstance; the static serial and USB handlers dereference
        /// it, so they depend on CreateInstance having finished.
        /// </summary>
        private static HostDrv _sThis = null;
        
        /// <summary>
        /// Guards only the creation of the singleton.
        /// </summary>
        private static object mutex = new object();

        /// <summary>
        /// A message window whose HandleMessage delegate passes the text by ref, so the reply
        /// replaces the incoming message; Dispose(true) disposes it.
        /// </summary>
        private UsbConnectionHandler _usbConnectionHandler;

        //---------------------------------------------------------------   
        public static MeasureParameterH MeasParameter = new MeasureParameterH();

        // hier werden alle Commands aufregistriert (Befehle und Abfragen)
        private static HostCMD[] CMDS = new HostCMD[]{
           new HostCMD_SetRemote(),
           new HostCMD_SetLocal(),
           new HostCMD_GetVersion(),
           new HostCMD_SetConfig(),
           new HostCMD_GetConfig(),
           new HostCMD_Measure(),
           new HostCMD_GStatus(),
           new HostCMD_SetTime(),
           new HostCMD_GetTime(),
           new HostCMD_GetLicense(),
           new HostCMD_STOP(),
           new HostCmd_ArchveDataExportCSV(),
           new HostCMD_ArchivDataExChange(),
           new HostCMD_NewDataFlag(),
           new HostCMD_Help(),
           new HostCMD_ShowLogFile(),
           new HostCMD_SendKey(),
           new HostCMD_NonVolParameter(),
           new HostCMD_Config(),
           new HostCMD_XferFile(),
           new HostCMD_Unzip(),
           new HostCMD_Reboot(),
           new HostCMD_ScreenShot()
          
        };

        public static NewResultFlags NewResults;
        public delegate void delFormClose();
        private Config cfg;
        /// <summary>
        /// Host1 stays null when ComPortPC is negative, and Host2 stays null when ActiveSync is
        /// active at start-up; Dispose sets both back to null.
        /// </summary>
        public static Host Host1 { get; private set; }
        public static Host Host2 { get; private set; }
        /// <summary>
        /// Target of HostWriteLine, reassigned by each serial handler after it has replied; USB
        /// commands leave it unchanged.
        /// </summary>
        public static Host LastCmdHost { get; set; }

        /// <summary>
        /// Forms listed here are closed before any recognized command runs, whichever port it came
        /// from.
        /// </summary>
        private ArrayList FormCollection = new ArrayList();
        private IDeviceControl _dc = Main.GetInstance().DC;
        /// <summary>
        /// Built on the first formatted result from the device current at that time, then reused
        /// for all later calls.
        /// </summary>
        private FormatBase<GotResultEventArgs>[] ResultTable;

        /// <summary>
        /// Constructor
        /// </summary>
        private HostDrv()
        {
            NewResults = new NewResultFlags();

            // A negative port number disables the PC serial host.
            if (Config.GetInstance.ComPortPC >= 0)
            {
                Host1 = new Host(Config.GetInstance.ComPortPC, Config.GetInstance.ComPortPCBaudrate, Encoding.UTF8);
            }

            if (UsbFn.isActiveSyncActive() == false)    // if Active Sync is connected the Com Port has disapear for some time (till rndis is activated)
            {
                // The USB serial host always runs at 38400 baud, whatever the PC port's configured
                // rate.
                Host2 = new Host(Config.GetInstance.ComPortUSB, 38400, Encoding.UTF8);
            }

            _usbConnectionHandler = new UsbConnectionHandler();
            _usbConnectionHandler.HandleMessage += new UsbConnectionHandler.HandleMessageDelegate(UsbConnectionHandler_HandleMessage);

            this.cfg = Config.GetInstance;

            // ACT and AVT value sets exclude each other: changing one clears the other, so
            // MeasParameter holds only the set changed most recently.
            this.cfg.ACTValues.OnChange += c =>
            {
                MeasParameter.ACTVals = new CT1Cmd_ACTVals(this.cfg.ACTValues.Value);
                MeasParameter.AVTVals = null;
            };
            this.cfg.AVTValues.OnChange += c =>
            {
                MeasParameter.AVTVals = new CT1Cmd_AVTVals(this.cfg.AVTValues.Value);
                MeasParameter.ACTVals = null;
            };
            // The current and voltage limits are copied as they change, so host commands read the
            // live configured maxima.
            this.cfg.Ix_A_max.OnChange += c =>
            {
                MeasParameter.ILimit.Value = this.cfg.Ix_A_max.Value;
            };
            this.cfg.Ux_V_max.OnChange += c =>
            {
                MeasParameter.ULimit.Value = this.cfg.Ux_V_max.Value;
            };
        }

        /// <summary>
        /// Creates the singleton on the first call and returns the same instance on every later
        /// call; ports are wired only during that first call.
        /// </summary>
        public static HostDrv CreateInstance()
        {
            lock (mutex)
            {
                if (_sThis == null)
                {
                    _sThis = new HostDrv();

                    // A Host whose port failed to open stays non-null but gets no NewData handler,
                    // so it never receives commands.
                    if (Host1 != null)
                    {
                        if (Host1.IsPortOpen())
                        {
                            // The port's message provider raises NewData once per received line,
                            // with the line passed as the sender.
                            SerialPortMessageProvider provider1 = Host1.PortHost._provider as SerialPortMessageProvider;
                            provider1.NewData += new EventHandler(SerialPort1_NewData);
                            LastCmdHost = Host1;
                        }
                    }

                    if (Host2 != null)
                    {
                        if (Host2.IsPortOpen())
                        {
                            Host2.PortHost.SerPort.WriteTimeout = 2000;    // Add additional Timeout for Write - WindowsMobile did not like this
                            SerialPortMessageProvider provider2 = Host2.PortHost._provider as SerialPortMessageProvider;
                            provider2.NewData += new EventHandler(SerialPort2_NewData);
                        }
                    }

                    // Overrides any earlier assignment, so output defaults to Host1; when the PC
                    // port is disabled this is null and HostWriteLine drops output until a command
                    // arrives on Host2.
                    LastCmdHost = Host1;
                }
            }
            return _sThis;
        }




        /// <summary>
        /// executes command. Call this from a event driven way (.e.g. as a callback from a new data event on the port)
        /// </summary>
        /// <param name="Command">Config entry for command</param>
        /// <param name="SubCommand">Sub Command entry</param>
        /// <param name="Opt">pointer to comand option (e.g. HCMDOPT_CNFM)</param>
        /// <param name="prm"></param>
        /// <param name="strResult">command result (out)</param>
        /// <returns></returns>
        private CommandReturn RaiseCommandReceived(HostCMD Command, HostCMD.SubCommand SubCommand, HostCMD.HOption Opt, string prm, out string strResult)
        {
            // Returns an empty result unless the command writes into strResult.
            strResult = string.Empty;

            if (Command != null)
            {
                try
                {
                    // The command writes its reply text into strResult by ref; leaving it empty
                    // makes Execute answer "*0 ok".
                    Command.Execute(SubCommand, Opt, prm, ref strResult);
                }
                catch (Exception e)
                {
                    // An exception still counts as Ok, so the host gets "*7 Internal" plus the
                    // exception message instead of "*1 unkn".
                    strResult = RSP_ERROR_INTERNAL + " " + e.Message;
                }
                return CommandReturn.Ok;
            }
            return CommandReturn.Unknown;
        }


        #region Dispose 

        /// <summary>
        /// Dispose function
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // The message window is disposed only on the explicit path; the static host references
            // are cleared in both cases.
            if (disposing)
            {
                ((MessageWindow)_usbConnectionHandler).Dispose();
            }

            Host1 = null;
            Host2 = null;
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }



        /// <summary>
        /// Outcome of RaiseCommandReceived, which Execute maps to a reply string.
        /// </summary>
        public enum CommandReturn
        {
            Ok,
            Unknown
        }
        #endregion

        #region Event Handling

        /// <summary>
        /// Called from Serial Port if data is available
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void SerialPort1_NewData(object sender, EventArgs e)
        {
            // The provider passes the received text as the sender rather than the port object.
            string cmd = sender as string;

            string _result = _sThis.Execute(cmd);

            // Blank input makes Execute return an empty string, so nothing is written back.
            if (_result.Length > 0)
            {
                Host1.WriteLine(_result);
            }
            // Set only after the reply, so any HostWriteLine output made while the command runs
            // goes to the host of the previous command.
            LastCmdHost = Host1;
        }

        /// <summary>
        /// Called from Serial Port if data is available
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void SerialPort2_NewData(object sender, EventArgs e)
        {
            string cmd = sender as string;

            string _result = _sThis.Execute(cmd);

            if (_result.Length > 0)
            {
                Host2.WriteLine(_result);
            }

            // Same order as for Host1: reply first, then this port becomes the target of later
            // unsolicited output.
            LastCmdHost = Host2;
        }

        /// <summary>
        /// With Once set, the form drops itself from the list when it closes; otherwise it stays
        /// listed and is closed again before each later command.
        /// </summary>
        public void AddAutoCloseForm(Form frm, bool Once)
        {
            this.FormCollection.Add(frm);

            if (Once)
                frm.Closed += new EventHandler(frm_Closed);
        }

        void frm_Closed(object sender, EventArgs e)
        {
            // Also runs while Execute loops over a copy of the list, so the removal does not
            // disturb that loop.
            this.FormCollection.Remove((Form)sender);
        }

        public void RemAutoCloseForm(Form frm)
        {
            this.FormCollection.Remove(frm);
        }

        #endregion



        /// <summary>
        /// Called from UDP if data is available
        /// </summary>
        /// <param name="message"></param>
        private void UsbConnectionHandler_HandleMessage(ref string message)
        {
            // The reply goes back through the ref parameter; LastCmdHost is not updated, so
            // unsolicited output keeps going to the last serial host.
            message = _sThis.Execute(message);
        }

        #region Interface from Software to Host Driver

        /// <summary>
        /// Called when new settings from the device are available
        /// </summary>
        /// <param name="cmd"></param>
        public void NewSettings(CT1Command cmd)
        {
            MeasParameter.UpdateParameter(cmd);
        }

        /// <summary>
        /// Called when measurement is ended from software
        /// </summary>
        /// <param name="UserStop">Indicates that the stop comes from the user</param>
        public void MeasurementEnded(bool UserStop)
        {
            // Clearing this flag makes HostWriteLineCMDStart drop its output from now on.
            HostCMD.CMDStart = false;
        }

        /// <summary>
        /// Called from software when a result is available (triggered by new data event)
        /// </summary>
        /// <param name="e"></param>
        public void SendResult(GotResultEventArgs e)
        {
            HostWriteLine(SendResultString(e));
        }

        /// <summary>
        /// Each field is followed by a comma, so a line built with Ap ends in a trailing comma.
        /// </summary>
        void Ap( StringBuilder sb, string s )
        {
            sb.Append(s);
            sb.Append(",");
        }

        /// <summary>
        /// Joins value and unit with no separator, e.g. "1.234" and "V" give "1.234V,".
        /// </summary>
        void Ap(StringBuilder sb, string s, string u)
        {
            sb.Append(s);
            sb.Append(u);
            sb.Append(",");
        }
        
        /// <summary>
        /// Writes an "@*R0," line directly, without returning it: measure type, winding joined with
        /// ':', fixed "NaN" and "0", then three value columns chosen by the result mode.
        /// </summary>
        public void SendResultString(Peldetix.Library.CT1.MeasurementData.MeasurementResultValues res)
        {
            StringBuilder sb = new StringBuilder();

            Ap(sb, RSP_ASYNC_RESULT_UNFORMATED);
            sb.Append( MeasParameter.MeasureType.Value.ToString() );
            sb.Append(",");
            sb.Append( res._Winding.ToStringDelimiter(':') );
            sb.Append(",");
            sb.Append("NaN");
            sb.Append(",");
            sb.Append("0");
            sb.Append(",");


            // Ux always fills the first value column; Value2 goes to the second column for the TI
            // modes and to the third for ACT and AVT_Test; any other mode gets NaN in both. For
            // example, TI_ACDC with Ux 12.3456 and Value2 0.12345 ends in "12.346,0.1235,NaN" (Ux
            // to three decimals, Value2 to four, current culture).
            switch(res.MeasurementResultMode) {
            
                case MeasurementState.TI_ACDC:
                case MeasurementState.TI_ACDC_Fast:
                    sb.Append(res.MeasurementResultUx.ValueMeasurement.ToString("F3"));
                    sb.Append(",");
                    sb.Append(res.MeasurementResultValue2.ValueMeasurement.ToString("F4"));
                    sb.Append(",");
                    sb.Append("NaN");
                    break;

                case MeasurementState.ACT:
                    sb.Append(res.MeasurementResultUx.ValueMeasurement.ToString("F3"));
                    sb.Append(",");
                    sb.Append("NaN");
                    sb.Append(",");
                    sb.Append(res.MeasurementResultValue2.ValueMeasurement.ToString("F4"));
                    break;

                    
                case MeasurementState.AVT_Test:
                    sb.Append(res.MeasurementResultUx.ValueMeasurement.ToString("F3"));
                    sb.Append(",");
                    sb.Append("NaN");
                    sb.Append(",");
                    sb.Append(res.MeasurementResultValue2.ValueMeasurement.ToString("F4"));
                    break;
                    
                default:
                    sb.Append(res.MeasurementResultUx.ValueMeasurement.ToString("F3"));
                    sb.Append(",");
                    sb.Append("NaN");
                    sb.Append(",");  
                    sb.Append("NaN");
                    break;
            }


            HostWriteLine(sb.ToString());
        }
        
        /// <summary>
        /// Called from software when a result is available (triggered by new data event)
        /// </summary>
        /// <param name="res"></param>
        public string SendResultString(GotResultEventArgs res)
        {
            IDevice curdev = Main.GetInstance().DC.Device.CTDevice;

            // A switched-off measurement yields null rather than a line, and SendResult passes
            // that on to HostWriteLine.
            if ( res.MeasureState == MeasurementState.OFF  )
                return null;


            if (ResultTable == null)
            {
                this.ResultTable = new FormatBase<GotResultEventArgs>[] { 
                    curdev.FormatUx, 
                    curdev.FormatIx, 
                    curdev.FormatUh,
                    curdev.FormatAngle
                };
            }


            StringBuilder sb = new StringBuilder();

            // An unknown result type falls through to the plain form: "@*R0," followed by the
            // device's preformatted HostMsg. FmtUnit writes "@*R1," and then value+unit fields in
            // the fixed order Ux, Ix, Uh, Angle.
            switch(HostCMD.CMDResultType)
            {
                default:
                case HostCMD.eResultType.Values:
                    Ap(sb, RSP_ASYNC_RESULT_UNFORMATED);
                    sb.Append(res.HostMsg);
                    break;
                case HostCMD.eResultType.FmtUnit:
                    Ap(sb, RSP_ASYNC_RESULT_FORMATED);
                    foreach (var v in this.ResultTable)
                    {
                        Ap(sb, v.Format(res), v.Unit(res));
                    }
                    break;
            }

            // Adds a trailing "mehr," field when full results are requested, in either form.
            if ( HostCMD.CMDFullResults == true)
            {
                Ap( sb, "mehr" );
            }
            return sb.ToString();
        }

        /// <summary>
        /// Is called when user has input ?, esc
        /// </summary>
        /// <param name="s"></param>
        public static void HostWriteLineCMDStart(string s)
        {
            // Writes only while a measurement started by a host command is running;
            // MeasurementEnded clears the flag.
            if (HostCMD.CMDStart)
            {
                HostWriteLine(s);
            }
        }
        #endregion

        public static void HostWriteLine(string s)
        {
            // Output is dropped silently when no host has been selected yet.
            if (LastCmdHost != null)
            {
                LastCmdHost.WriteLine(s);
            }
        }

        public string Execute(string strCmd)
        {
            // Null or blank input returns an empty string, which the serial handlers treat as
            // "send nothing".
            if ((strCmd != null) && (strCmd.Trim().Length > 0))
            {
                strCmd = strCmd.Trim();

                if (strCmd.Length > 0)
                {
                    HostCMD.SubCommand SubCommand = null;
                    HostCMD.HOption Opt = null;
                    string prm = string.Empty;
                    // Splits the line into command, subcommand, option and parameter text, and
                    // resolves it against the CMDS table.
                    HostCMD _cmd = HostDrv.FindCommand(strCmd, ref SubCommand, ref Opt, ref prm);

                    if (_cmd != null)
                    {
                        string result;

                        // Iterates over a copy because a form registered with Once removes itself
                        // from the list in frm_Closed. Invoke runs Close on the form's own thread,
                        // since commands arrive from port events.
                        if (this.FormCollection.Count > 0)
                        {
                            foreach (Form f in this.FormCollection.ToArray())
                            {
                                f.Invoke(new delFormClose(f.Close));
                            }
                        }

                        switch (RaiseCommandReceived(_cmd, SubCommand, Opt, prm, out result))
                        {
                            case CommandReturn.Unknown:
                                return RSP_ERROR_UNKN;
                            case CommandReturn.Ok:
                                // An empty command result is answered with "*0 ok"; any other text
                                // is sent as it stands.
                                if (result.Length > 0)
                                {
                                    return result;
                                }
                                return RSP_OK;

                        }
                        return RSP_ERROR_UNKN;
                    }
                    else
                    {
                        // Text that matches no registered name gets "*1 unkn", and registered
                        // forms stay open.
                        return RSP_ERROR_UNKN;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Splits strCmd into name and parameter, then returns the first table entry whose
        /// subcommand name plus option suffix equals the upper-cased name, setting SubCommand and
        /// Option from the match.
        /// </summary>
        public static HostCMD FindCommand(string strCmd, ref HostCMD.SubCommand SubCommand, ref HostCMD.HOption Option, ref string prm)
        {
            SubCommand = null;
            Option = null;
            prm = string.Empty;

            // The first space, comma, colon or hyphen ends the name, so a name cannot contain any
            // of these.
            int n = strCmd.IndexOfAny(new char[] { ' ', ',', ':', '-' });

            // With no separator, or with one at position 0, the whole line (upper-cased) is the
            // name and prm stays empty.
            if (n == -1)
            {
                n = 0;
            }

            string command = strCmd.ToUpper( CultureInfo.InvariantCulture);             // case independent

            if ( n > 0 )
            {
                // E.g. "XYZ? 1,2" gives name "XYZ?" and prm "1,2"; only the first separator
                // splits, so later commas stay in the parameter.
                command = strCmd.Substring( 0, n ).ToUpper( );
                prm = strCmd.Substring( n + 1 ).Trim( );
            }

            // check if command is in available commands
            foreach (HostCMD host in CMDS)
            {
                foreach (HostCMD.SubCommand sub in host.Commands)
                {
                    foreach (HostCMD.HOption option in sub.Options)
                    {
                        // Exact string match; because the loops return on the first hit, the order
                        // of CMDS decides between duplicate names.
                        if (command == (sub.Command + option.strOption))
                        {
                            SubCommand = sub;
                            Option = option;
                            return host;
                        }
                    }
                }
            }
            // No match makes Execute reply "*1 unkn".
            return null;
        }
        
        /// <summary>
        /// list cvommands
        /// </summary>
        /// <returns></returns>
        public static string ListCommands()
        {
            StringBuilder sb= new StringBuilder();

            ListCommands(sb);

            return sb.ToString();
        }

        public static void ListCommands(StringBuilder sb)
        {
            // Clears the caller's builder first, so any previous content is lost.
            sb.Length = 0;
            sb.AppendFormat("Command        \tPara\tDesc\tRemote");
            sb.AppendLine();

            foreach( HostCMD host in CMDS )
            {
                foreach( HostCMD.SubCommand c in host.Commands)
                {
                    foreach( HostCMD.HOption opt in c.Options)
                    {

                        // One row per subcommand/option pair: the name padded to 16 characters,
                        // "yes" when the option takes parameters, the description, and "rem" when
                        // the command forces remote mode.
                        sb.AppendFormat("{0}\t{1}\t{2}\t{3}", (c.Command + opt.strOption).PadRight(16), opt.Parameters ? "yes" : "", c.Description, host.ForceRemote  ? "rem" : " ");
                        sb.AppendLine();
                    }
                }
            }
        }

    }
}
