/*
 * Serves as the entry point of the WR50 firmware executable and picks a mode from the first
 * command-line argument. "checksystem" runs the board system check, sets the clock, suspends and
 * reboots. "testboard" writes digital-port and printer echo results to a file on the board disk.
 * "/exception" shows a crash report passed on the command line, "/fu" runs a firmware update and
 * "/usb:connecthost" opens a host USB connection. With no argument it recreates the desktop
 * shortcuts and runs the Main form, and an exception escaping that form restarts this executable
 * in "/exception" mode with a report listing every exe and dll beside it.
 */
namespace Peldetix.Firmware.WR50
{
    using System;
    using System.IO;
    using System.IO.Ports;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    using Peldetix.Firmware.BaseBoards;
    using Peldetix.Library.CE;
    using Peldetix.Library.CE.Forms;
    using Peldetix.Library.CE.Settings;
    using Peldetix.Library.CE.SIP.WR;

    /// <summary>
    /// Main class
    /// </summary>
    public class Startup
    {
        #region Constants
        /// <summary>
        /// Main argumhent for display exception
        /// </summary>
        private const string MainArg_Exception = "/exception";
        /// <summary>
        /// Marker that stands in for "\r\n" so the multi-line crash report can travel as
        /// command-line text, and the "/exception" branch turns it back into NL before display.
        /// </summary>
        private const string NLSubstitude = "#NewLine";
        private const string NL = "\r\n";
        #endregion

        #region Functions
        /// <summary>
        /// Creates a .lnk at the first path whose target string is the second argument, which may
        /// carry arguments after the quoted executable path, as the Update shortcut does.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern bool SHCreateShortcut(string shortcut, string target);
        #endregion
        #region Main
        /// <summary>
        /// Main
        /// </summary>
        /// <param name="args">
        /// Main parameters
        /// </param>
        private static void Main(string[] args)
        {
            System.Threading.Thread.CurrentThread.Name = "main()";
            // An empty first argument counts as no argument, so the normal UI start runs.
            if (args.Length > 0 && !string.IsNullOrEmpty(args[0]))
            {
                // Lower-casing makes every mode check case-insensitive, so "TestBoard" matches
                // "testboard"; the checks are separate ifs, not an else-if chain.
                string mainArg0 = args[0].ToLower();

                if (mainArg0 == "checksystem")
                {
                    //Set Clock
                    IBoard b = ActualBoard.GetBoard;

                    b.DoSystemCheck(true, null);

                    // args[1] must hold a DateTime tick count (100 ns units since 0001-01-01),
                    // read as local time.
                    long ticks = Convert.ToInt64(args[1]);
                    DateTime current = new DateTime(ticks, DateTimeKind.Local);
                    WinCE.SetLocalTime(current);

                    WinCE.Suspend();
                    //Preventing an Exception before rebooting.
                    b.Reboot(true);
                    WinCE.Reboot(); //Never reached
                }
                if (mainArg0 == "testboard")
                {
                    IBoard b = ActualBoard.GetBoard;
                    string pathdisk = b.PathDisk;
                    // Deleting the result file first leaves only this run's lines in it.
                    string resultFileName = pathdisk + "\\InstallTest.Result.txt";
                    /////delete old result file    
                    FileSystem.FileDelete(resultFileName);

                    TextWriter resultFile = File.CreateText(resultFileName);
                    resultFile.WriteLine(string.Format("Test Board {0}", b.GetBaseBoardInfo.RAN, b.GetBaseBoardInfo.Vers));
                        
                    // Only failures add lines, so a file holding just the header line means both
                    // tests passed.
                    if (!ActualBoard.GetBoard.TestPorts())
                    {
                        resultFile.WriteLine("Test DIO failed");
                    }
                        
                    string testString = "abcdefghijklmnopqrstuvwxyc\r";
                    bool printerOk = false;
                    // A printer port that cannot be opened or used fails the printer test like a
                    // missing echo; the result file is still completed.
                    try
                    {
                        // Settings are 19200 baud, 8 data bits, no parity, one stop bit, XOn/XOff
                        // handshake and a 10000 timeout.
                        SerialPort serialPort = new SerialPort(new Library.CE.SerialPort.WR.SerialPortStandardProvider());

                        serialPort.BaudRate = 19200;
                        serialPort.Parity = Parity.None;
                        serialPort.DataBits = 8;
                        serialPort.StopBits = StopBits.One;
                        serialPort.Handshake = Handshake.XOnXOff;
                        serialPort.Timeout = 10000;

                        const int serialPortComIndex = 3;
                    
                        Version version = ActualBoard.GetBoard.GetBaseBoardInfo.Vers;
                    
                        // Boards with major version 1 use COM index 2, and every other version
                        // uses 3.
                        if (version.Major == 1)
                        {
                            serialPort.ComPort = 2;
                        }
                        else
                        {
                            serialPort.ComPort = serialPortComIndex;
                        }
                    
                        serialPort.Open();
                        serialPort.Write(testString);
                        string resultString = serialPort.ReadLineCR(100);
                        // Passes only when what ReadLineCR returns equals testString exactly.
                        printerOk = resultString == testString;
                    }
                    catch (Exception)
                    {
                        printerOk = false;
                    }
                        
                    if (!printerOk)
                    {
                        resultFile.WriteLine("Test Printer failed");
                    }

                    // Flushing and closing before ExitApplication gets the header and failure
                    // lines onto the disk.
                    resultFile.Flush();
                    resultFile.Close();
                    // The printer port object keeps its dispatch thread until it is finalized;
                    // the test mode ends the process the way the other modes do.
                    WinCE.ExitApplication();
                    return;
                }

                if (mainArg0 == MainArg_Exception)
                {
                    // Expected layout: args[1] is the report file name and args[2] onward are the
                    // words of the report text, so fewer than three arguments leave nothing to
                    // show.
                    if (args.Length < 3)
                    {
                        MessageBox.Show("Can not Display Exception");
                        return;
                    }

                    string ex = string.Empty;

                    // Rejoins the words with single spaces, and every word gets a trailing space,
                    // so the text ends with one extra space.
                    for (int i = 2; i<args.Length; i++)
                    {
                        ex += args[i] + " ";
                    }

                    ex = ex.Replace(NLSubstitude, NL);

                    WinCE.SetTaskBarVisibility(false);

                    // The viewer gets the caption, the text, a file path on the USB key built from
                    // args[1], an empty string and the USB key folder.
                    StringViewer sv = new StringViewer("Exception", //caption
                        ex, //text 
                        Path.Combine(ActualBoard.GetBoard.PathUSBKey, args[1]), //fileName
                        string.Empty,
                        ActualBoard.GetBoard.PathUSBKey);

                    // Runs the viewer until it closes, with the taskbar hidden only for that time.
                    Application.Run(sv);
                    WinCE.SetTaskBarVisibility(true);
                    WinCE.ExitApplication();
                    return;

                }
                  // After the update runs, control falls through the last check and Main returns.
                  if (mainArg0 == "/fu")
                {
                    FirmwareUpdate fu = new FirmwareUpdate();
                    fu.Run(true);
                }
              
                if (args[0].ToLower() == "/usb:connecthost")
                {
                    UsbConnectionHandler.InitializeHostConnection();
                    return;
                }
            }
            else
            {
                // Create Desktop icons
                try
                {
                    // The executing assembly's CodeBase is the target both shortcuts point at, and
                    // any failure while making them is swallowed so startup continues.
                    string exePath = Assembly.GetExecutingAssembly().GetName().CodeBase; //SCR111
                    //Delete Old Desktop icon
                    if (FileSystem.FileExists(@"\Windows\Desktop\Firmware.lnk"))
                    {
                        // Update.lnk is deleted only when Firmware.lnk exists, but both are
                        // created again below in either case.
                        FileSystem.FileDelete(@"\Windows\Desktop\Firmware.lnk");
                        FileSystem.FileDelete(@"\Windows\Desktop\Update.lnk");
                    }
                    SHCreateShortcut(@"\Windows\Desktop\Firmware.lnk", string.Format("\"{0}\"", exePath));
                    // The " /fu" argument sends this shortcut to the firmware-update branch.
                    SHCreateShortcut(@"\Windows\Desktop\Update.lnk", string.Format("\"{0}\" /fu", exePath)); //SCR111
                }
                catch { }

                SIPControl.HideSystemSIP();
                WinCE.SetTaskBarVisibility(false);
                try
                {
                    // Main runs on this thread until it closes, and the finally block then
                    // restores the taskbar and exits.
                    Application.Run(new Main());
                }
                catch (Exception e)
                {
                    // Collecting first gives back memory before the report is built.
                    GC.Collect();
                    Assembly assembly = Assembly.GetExecutingAssembly();
                    Version version = assembly.GetName().Version;
                    string sn = string.Empty;
                    try
                    {
                        // If the serial number cannot be read, sn stays empty and the file name is
                        // formatted without it.
                        sn = DevControl.DeviceControl.SerialNumber;
                    }
                    catch
                    {
                    }
                    string exePath = assembly.GetName().CodeBase; //SCR111
                    // The file name comes from the StringSaver.FileNameExcept format filled with
                    // the serial number and the current time.
                    string fileName = string.Format(StringSaver.FileNameExcept, sn, DateTime.Now);

                    StringBuilder strInfo = new StringBuilder();
                    // Token order follows the "/exception" parser: the mode first, then fileName
                    // as args[1], then the assembly name and report text as args[2] onward.
                    strInfo.Append(MainArg_Exception);
                    strInfo.Append(" ");
                    strInfo.Append(fileName);
                    strInfo.Append(" ");
                    strInfo.Append(assembly.GetName().ToString());
                    strInfo.Append(NL);
                    strInfo.Append(string.Format("Date:{0} {1}\r\n\r\n", DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString()));
                    strInfo.Append(string.Format("Exception:  {0}\r\n\r\n", e.Message));
                    strInfo.Append(string.Format("Stack: {0}\r\n\r\n", e.StackTrace));

                    GetAllFileInfo(strInfo);
                    // Runs after GetAllFileInfo so its per-file line breaks are encoded too.
                    strInfo.Replace(NL, NLSubstitude);
                    // The crash report is shown by a new instance of this same executable, started
                    // through the "/exception" branch, and this process then exits.
                    // Where no second instance can be started (no CreateProcess), the report goes
                    // to the error output instead of being lost.
                    if (!WinCE.ExecuteApplication(exePath, strInfo.ToString(), false, false))
                        Console.Error.WriteLine(strInfo.ToString().Replace(NLSubstitude, NL));

                    // The finally block still runs after this return, restoring the taskbar and
                    // calling ExitApplication a second time.
                    WinCE.ExitApplication();
                    return;
                }
                finally
                {
                    WinCE.SetTaskBarVisibility(true);
                    WinCE.ExitApplication();
                }
            }
        }
        #endregion
        #region Help functions
        /// <summary>
        /// Collect information about all modules in directory
        /// </summary>
        /// <param name="strInfo">
        /// StringBuilder for collect information
        /// </param>
        public static void GetAllFileInfo(StringBuilder strInfo)
        {
            // Appends a "Files:" header followed by one line per executable, then per library, in
            // the application directory.
            strInfo.Append("Files:" + NL);
            string codeBase = Assembly.GetExecutingAssembly().GetName().CodeBase;
            // On the desktop CodeBase is a file: URI, on the device a plain path.
            if (codeBase.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                codeBase = new Uri(codeBase).LocalPath;
            // Uses the directory of the running assembly, so the list shows the modules shipped
            // beside it.
            string appDir = Path.GetDirectoryName(codeBase);
            string[] files = Directory.GetFiles(appDir, "*.exe");
            AddFileInfo(strInfo, files);
            files = Directory.GetFiles(appDir, "*.dll");
            AddFileInfo(strInfo, files);
        }
        /// <summary>
        /// Collect module information
        /// </summary>
        /// <param name="strInfo">
        /// StringBuilder for save information
        /// </param>
        /// <param name="strFiles">
        /// Modules
        /// </param>
        public static void AddFileInfo(StringBuilder strInfo, string[] strFiles)
        {
            foreach (string sf in strFiles)
            {
                string ver = "?";
                try
                {
                    // Native DLLs and files that cannot be loaded throw here, leaving "?" as the
                    // version, for example "Native.dll (?)".
                    ver = Assembly.LoadFrom(sf).GetName().Version.ToString();
                }
                catch
                {
                }
                strInfo.Append(string.Format("{0} ({1})" + NL, Path.GetFileName(sf), ver));
            }
        }
        #endregion
    }
}
