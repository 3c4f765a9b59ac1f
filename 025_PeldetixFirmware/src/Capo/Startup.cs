/*
 * Chooses the start-up path from the first command-line argument. It prints the version, shows an
 * exception report, lists service codes or host commands, runs a system check, a board test, a
 * firmware update or a USB host connection. With no argument it runs the Main form. If that form
 * throws, it builds a report, encodes its line breaks as a marker and relaunches the same
 * executable with "/EXCEPTION", a file name and the report. That second process then shows the
 * report in a StringViewer. Both halves rely on the same argument layout: args[1] is the file name
 * and args[2] onward are the report words.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;
using System.Text;

using Peldetix.Library.CE;
using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.Capo.FirmwareUpdate;
using Peldetix.Firmware.Capo.Drivers.DrvHost;

namespace Peldetix.Firmware.Capo
{
    /// <summary>
    /// Static class provides an application's entry point. 
    /// </summary>
    public static class Startup
    {
        /// <summary>
        /// Arguments are upper-cased with the invariant culture before comparison, so these values
        /// must stay upper case. "/EXCEPTION", "CHECKSYSTEM", "TESTBOARD", "/FU" and
        /// "/USB:CONNECTHOST" need an exact match, while "/V", "/SERVICECODE" and "/LISTHOST" only
        /// need to be a prefix.
        /// </summary>
        private const string MainArg_Exception = "/EXCEPTION";
        private const string MainArg_CheckSystem = "CHECKSYSTEM";
        private const string MainArg_TestBoard = "TESTBOARD";
        private const string MainArg_FirmwareUpdate = "/FU";
        private const string MainArg_USBHost = "/USB:CONNECTHOST";
        /// <summary>
        /// Marker that stands for a line break while the report travels as a command line; the
        /// crash path writes it and the exception viewer turns it back into Environment.NewLine.
        /// </summary>
        private const string NLSubstitude = "#NewLine";
        private const string MainArg_ServiceCodeList = "/SERVICECODE";
        private const string MainArg_ListHostCmd = "/LISTHOST";
        private const string MainArg_VERSION = "/V";

        /// <summary> Starting a Exception Handler
        /// First args[0] is Exception, next args[1] is Logfilename and next Application should start
        /// Next args in brack and args end with #NewLine
        /// 
        /// Service Code List returns a StringList is Caller Interface and exit
        /// </summary>
        /// <param name="args">Arg0 must be Exception</param>
        static void Main(string[] args)
        {
            // A missing or empty first argument leads to the normal start below; a non-empty
            // argument that matches none of the checks leaves Main without doing anything.
            if (args.Length > 0 && !string.IsNullOrEmpty(args[0]))
            {
                // Only CR and LF are trimmed, not spaces, so an argument such as " /FU" matches
                // nothing.
                string ArgUpper = args[0].ToUpper(System.Globalization.CultureInfo.InvariantCulture).Trim(new char[]{'\r','\n'});
                // Checked first and only as a prefix, so any argument starting with "/V", for
                // example "/VERBOSE", prints the version and exits.
                if (ArgUpper.StartsWith(MainArg_VERSION))
                {
                    Assembly currentAssembly = Assembly.GetExecutingAssembly();
                    Console.WriteLine("{0} {1}", currentAssembly.GetName().CodeBase, currentAssembly.GetName().Version);
                    return;
                }
                if ( ArgUpper == MainArg_Exception )
                {
                    // The viewer needs the file name in args[1] and at least one report word in
                    // args[2].
                    if (args.Length < 3)
                    {
                        MessageBox.Show("Can not Display Exception");
                        return;
                    }
                    string Payload = string.Empty;
                    // Each argument from index 2 is joined back with one following space, so the
                    // rebuilt payload always ends with a space.
                    for (int i = 2; i < args.Length; i++)
                    {
                        Payload += args[i] + " ";
                    }
                    // For example "Stack: x#NewLineat y" becomes two lines again.
                    Payload = Payload.Replace(NLSubstitude, Environment.NewLine);
                    
                    WinCE.SetTaskBarVisibility(false);

                    // The file name from args[1] is placed under "\USB HD", and the same folder is
                    // passed as a further argument.
                    StringViewer Wnd = new StringViewer("Exception",
                        Payload, System.IO.Path.Combine(@"\USB HD", args[1]), "", @"\USB HD");

                    Application.Run(Wnd);

                    // Show TaskBar and close this application
                    WinCE.SetTaskBarVisibility(true);
                    // The taskbar is shown again before exiting because it was hidden while the
                    // viewer ran.
                    WinCE.ExitApplication();

                    return;
                }
                /// <summary>Retruns all allowed Servicecodes matches to caller interface </summary>
                if (ArgUpper.StartsWith(MainArg_ServiceCodeList))
                {
                    Console.WriteLine("ServiceCode Capo Public");
                    Console.WriteLine("=======================");

                    ServiceCode SrvCode = new ServiceCode();
                    // Public-level help text is written to standard output first, then
                    // System-level help text, so a caller reading the output receives both lists.
                    Console.Write(ServiceCode.GetHelpText(Peldetix.Library.CE.Settings.SCLevel.Public, false));
                    Console.WriteLine();

                    Console.WriteLine("ServiceCode Capo Public");
                    Console.WriteLine("=======================");
                    Console.Write(ServiceCode.GetHelpText(Peldetix.Library.CE.Settings.SCLevel.System, false));
                    Console.WriteLine();


                    return;
                }
                // Returns all host commands to caller interface
                if (ArgUpper.StartsWith(MainArg_ListHostCmd))
                {
                    Console.WriteLine("Host Commands");
                    Console.WriteLine("=============");

                    // The flag is set before HostDrv is first used in this process.
                    Peldetix.Firmware.Capo.Main.NOINIT = true;
                    // A failure while listing is reported as the single line "Exception", and "End
                    // of File" is written in both cases to mark the end of the output.
                    try
                    {
                        string s = HostDrv.ListCommands();
                        Console.Write(s);
                    }
                    catch
                    {
                        Console.WriteLine("Exception");
                    }
                    Console.WriteLine("End of File");
                    return;
                }

                if (ArgUpper == MainArg_CheckSystem)
                {
                    // args[1] must hold the local time as DateTime ticks; if it is missing or not
                    // a number, the conversion below throws after the check has already run.
                    SystemCheck.Check(true);

                    //Restore location time
                    System.DateTime dt = new DateTime( Convert.ToInt64(args[1]), DateTimeKind.Local);
                    WinCE.SetLocalTime(dt);

                    // Sleep and Reboot after System Check
                    WinCE.Suspend();
                    WinCE.Reboot();
                }
                // The result file on the board disk is deleted first, so it holds only this run.
                // Only failures are written, so a file with just the heading line means both tests
                // passed.
                if (ArgUpper == MainArg_TestBoard)
                {
                    string Disk = Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard.PathDisk;

                    string filename = Disk + @"\InstallTest.Result.txt";

                    if (System.IO.File.Exists(filename))
                    {
                        System.IO.File.Delete(filename);
                    }

                    System.IO.TextWriter fo = System.IO.File.CreateText(filename);
                    Peldetix.Firmware.BaseBoards.IBoard MyBoaed = Peldetix.Firmware.BaseBoards.ActualBoard.GetBoard;
                    fo.WriteLine(string.Format( "Test Result Board \"{0}\":", MyBoaed.GetBaseBoardInfo.Vers));

                    if (!MyBoaed.TestPorts())
                    {
                        fo.WriteLine("Test DIO failed");
                    }
                    // This CR-terminated string is sent to the printer port, and one CR-terminated
                    // line is read back and compared with it; any difference counts as a printer
                    // failure.
                    string oldprinter = "abcdefghijklmnopqrstuvwxyc\r";
                    Peldetix.Firmware.Capo.SerialPort SP = new Peldetix.Firmware.Capo.SerialPort(new Peldetix.Library.CE.SerialPort.SerialPortNativeProvider());
                    SP.BaudRate = 19200;
                    SP.Parity = System.IO.Ports.Parity.None;
                    SP.DataBits = 8;
                    SP.StopBits = System.IO.Ports.StopBits.One;
                    SP.Handshake = System.IO.Ports.Handshake.XOnXOff;
                    SP.Timeout = 10000;
                    SP.ComPort = MyBoaed.ComPortPrinter;
                    SP.Open();
                    SP.Write(oldprinter);
                    string s = SP.ReadLineCR(100);
                    if (s != oldprinter)
                    {
                        fo.WriteLine("Test Printer failed");
                    }
                    fo.Flush();
                    fo.Close();
                }
               
                // The Update.lnk shortcut created below passes "/fu", which matches this after
                // upper-casing.
                if (ArgUpper == MainArg_FirmwareUpdate)
                {
                    cFirmwareUpdate FWUpdate = new cFirmwareUpdate();
                    FWUpdate.Run();
                }
                if ( ArgUpper == MainArg_USBHost )
                {
                    UsbConnectionHandler.InitializeHostConnection();
                }
            }
            else
            {
                // Set a threadname to the main thread for logging
                Thread.CurrentThread.Name = "main()";
                // Create a shortcut on the desktop
                try
                {
                    // Both shortcuts point at this executable and are written on each normal
                    // start; any failure is ignored so start-up continues.
                    string s = System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase;
                    SafeNativeMethods.SHCreateShortcut(@"\Windows\Desktop\Firmware.lnk", string.Format("\"{0}\" ", s));
                    SafeNativeMethods.SHCreateShortcut(@"\Windows\Desktop\Update.lnk", string.Format("\"{0}\" /fu", s));
                }
                catch
                {
                }

                // The taskbar stays hidden while Main runs and is shown again on both the normal
                // exit and the crash path.
                WinCE.SetTaskBarVisibility(false);
                try
                {
                    // Just "Application.Run(new Main())" would be simpler, however we wantto catch Exceptions
                    Application.Run(new Main());
                }
                catch (Exception Ex )
                {
                    GC.Collect();
                    Assembly currentAssembly = Assembly.GetExecutingAssembly();
                    Version vers = currentAssembly.GetName().Version;

                    // Stays 0 if the configuration cannot be read. "D6" pads it to six digits, so
                    // 42 becomes "000042" and a failed read gives "000000".
                    int SNr = 0;
                    try
                    {
                         SNr = Config.GetInstance.iSerialNumber;

                    }
                    catch { }

                    string s1 = currentAssembly.GetName().CodeBase;

                    // FileNameExcept is filled with the padded serial number as {0} and the
                    // current time as {1}.
                    string ExceptionFile = string.Format(StringSaver.FileNameExcept, SNr.ToString("D6"), DateTime.Now);

                    // The report starts with the switch and the file name, so the relaunched Main
                    // reads them as args[0] and args[1]; the file name must therefore remain a
                    // single argument.
                    StringBuilder sb = new StringBuilder();
                    sb.Append(MainArg_Exception);
                    sb.Append(" ");
                    sb.Append(ExceptionFile);
                    sb.Append(" ");
                    sb.AppendLine(currentAssembly.GetName().ToString());
                    sb.AppendFormat("Date:{0} {1}", DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString());
                    sb.AppendLine();
                    sb.AppendLine();

                    sb.AppendFormat("Exception:  {0}", Ex.Message);
                    sb.AppendLine();
                    sb.AppendLine();

                    sb.AppendFormat("Stack: {0}", Ex.StackTrace);
                    sb.AppendLine();
                    sb.AppendLine();

                    // Append SDCard File in Exception to check, if something is wrong with the install...
                    DebugMonitor.GetAllFileInfo(sb);

                    // A failure while listing parameters is ignored so the report is still sent.
                    try
                    {
                        sb.AppendLine();
                        Config.GetInstance.ListParameter(sb);
                        sb.AppendLine();
                    }
                    catch
                    { 
                    }
                    // Every line break becomes the marker, so the whole report fits on one command
                    // line.
                    sb.Replace(Environment.NewLine, NLSubstitude);

                    WinCE.SetTaskBarVisibility(true);

                    // Starts a new process of this same executable with the report as its
                    // arguments; this process then exits.
                    WinCE.ExecuteApplication(s1, sb.ToString(), false, false);

                    // Close this Application
                    WinCE.ExitApplication();
                    return;
                }
                // Normal end after the Main form closes: show the taskbar again, collect garbage,
                // and exit.
                WinCE.SetTaskBarVisibility(true);
                GC.Collect();
                WinCE.ExitApplication();
            }
        }
    }



}
