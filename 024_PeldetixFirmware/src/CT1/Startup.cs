/*
 * Entry point of the firmware, which dispatches on the first command-line argument. /EXCEPTION
 * shows a crash report and exits. CHECKSYSTEM runs the system check, sets the clock, suspends and
 * reboots. TESTBOARD writes a port and printer test result file. /FU runs the firmware update, and
 * /USB:CONNECTHOST sets up the USB host connection. Without arguments, the main form runs. If it
 * throws, the process restarts itself with /EXCEPTION and the crash report as arguments, which
 * leads into the first branch.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Runtime.InteropServices;

using System.Threading;
using System.IO;

using System.Globalization;
using System.Windows.Forms;

using Peldetix.Library.CE;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Library.CE.Forms;

namespace Peldetix.Firmware.CT1
{

    public static class Startup
    {
        /// <summary>
        /// These constants are compared with the upper-cased first argument, so they must be
        /// written in upper case.
        /// </summary>
        private const string MainArg_Exception = "/EXCEPTION";

        private const string MainArg_CheckSystem = "CHECKSYSTEM";

        private const string MainArg_TestBoard = "TESTBOARD";

        private const string MainArg_FirmwareUpdate = "/FU";

        private const string MainArg_USBHost = "/USB:CONNECTHOST";

        [DllImport("coredll.dll")]
        private extern static bool SHCreateShortcut(string shortcut, string target);


        /// <summary>
        /// Placeholder for line breaks in the crash report, because the report travels as
        /// command-line text.
        /// </summary>
        private const string NLSubstitude = "#NewLine";
        /// <summary>
        /// Each argument value is distinct, so at most one branch matches. Any argument, known or
        /// not, skips the main form.
        /// </summary>
        static void Main(string[] args)
        {

            if (args.Length > 0 && !string.IsNullOrEmpty(args[0]))
            {
                // Upper-casing with the invariant culture lets the "/fu" of Update.lnk match
                // MainArg_FirmwareUpdate.
                string sArg1 = args[0].ToUpper(CultureInfo.InvariantCulture);

                if (sArg1 == MainArg_Exception)
                {
                    if (args.Length < 3)
                        MessageBox.Show("Can not Display Exception");

                    string sMsg = string.Empty;

                    // args[1] is the report file name. The report itself arrives split at its
                    // spaces and is rejoined from index 2 with single spaces.
                    for (int i = 2; i < args.Length; i++)
                        sMsg += args[i] + " ";

                    // This restores the line breaks that the crash path replaced with
                    // NLSubstitude.
                    sMsg = sMsg.Replace(NLSubstitude, Environment.NewLine);

                    WinCE.SetTaskBarVisibility(false);
                    // The file name from args[1] is placed under the board's USB key path, the
                    // same folder that is offered as the save location.
                    StringViewer Msg = new StringViewer("Exception", sMsg, Path.Combine(ActualBoard.GetBoard.PathUSBKey, args[1]), "", ActualBoard.GetBoard.PathUSBKey);
                    Application.Run(Msg);
                    WinCE.SetTaskBarVisibility(true);
                    WinCE.ExitApplication();
                    return;
                }
                if (sArg1 == MainArg_CheckSystem)
                {
                    SystemCheck.Check(true);

                    // args[1] is read as a tick count and marked as local time before it is set as
                    // the device clock. The order matters: the clock is set before the suspend and
                    // the reboot.
                    long longdatetime = Convert.ToInt64(args[1]);
                    DateTime utcdatetime = new DateTime(longdatetime, DateTimeKind.Local);

                    WinCE.SetLocalTime(utcdatetime);
                    WinCE.Suspend();
                    WinCE.Reboot();
                }
                if (sArg1 == MainArg_TestBoard)
                {
                    string path = ActualBoard.GetBoard.PathDisk;
                    // Deleting an old file first makes the file reflect only this run. Its first
                    // line names the board version.
                    string file = path + @"\InstallTest.Result.txt";
                    if (File.Exists(file))
                        File.Delete(file);
                    TextWriter twrite = File.CreateText(file);
                    IBoard Board = ActualBoard.GetBoard; //IBoard
                    twrite.WriteLine(string.Format("Test Result Board \"{0}\":", Board.GetBaseBoardInfo.Vers));
                    if (!Board.TestPorts())
                    {
                        twrite.WriteLine(string.Format("Test DIO failed"));
                    }
                    // The printer check passes only if ReadLineCR returns exactly the string
                    // written, at 19200 baud, 8N1, with XOn/XOff.
                    string testmsg = "abcdefghijklmnopqrstuvwxyc" + '\r';
                    SerialPort port = new SerialPort(new Peldetix.Library.CE.SerialPort.SerialPortNativeProvider());												// create Serial Port
                    port.BaudRate = 19200;											// settings
                    port.Parity = System.IO.Ports.Parity.None;
                    port.DataBits = 8;
                    port.StopBits = System.IO.Ports.StopBits.One;
                    port.Handshake = System.IO.Ports.Handshake.XOnXOff;
                    port.Timeout = 10000;
                    port.ComPort = Board.ComPortPrinter;
                    port.Open();
                    port.Write(testmsg);
                    string retmsg = port.ReadLineCR(100);
                    if (retmsg != testmsg)
                    {
                        twrite.WriteLine("Test Printer failed");
                    }
                    // Failure lines are only written on failure, so a file holding just the header
                    // means both tests passed.
                    twrite.Flush();
                    twrite.Close();
                }

                if (sArg1 == MainArg_FirmwareUpdate)
                {
                    FirmwareUpdate.cFirmwareUpdate ObjmainProgram = new FirmwareUpdate.cFirmwareUpdate();
                    ObjmainProgram.Run();
                }

                if (sArg1 == MainArg_USBHost)
                {
                    UsbConnectionHandler.InitializeHostConnection();
                }
            }
            else
            {
                Thread.CurrentThread.Name = "main()";
                try
                {

                    // Creates desktop shortcuts to this executable, plain and with /fu. Any
                    // failure is ignored so that startup continues.
                    string thispath = new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath;
                    SHCreateShortcut(@"\Windows\Desktop\Firmware.lnk", string.Format(@"""{0}"" ", thispath));
                    SHCreateShortcut(@"\Windows\Desktop\Update.lnk", string.Format(@"""{0}"" /fu", thispath));
                }
                catch
                {
                }


                // The taskbar stays hidden while the main form runs. It is shown again on both the
                // normal and the crash path.
                WinCE.SetTaskBarVisibility(false);

                try
                {
                    Application.Run(Peldetix.Firmware.CT1.Main.GetInstance());
                }
                catch (Exception e1)
                {
                    GC.Collect();
                    Assembly thisExe = Assembly.GetExecutingAssembly();
                    System.Version vv = thisExe.GetName().Version;
                    // The serial number falls back to 0 if Config cannot be read. "D6" pads it, so
                    // 42 becomes "000042" in the file name.
                    int iSerial = 0;
                    try
                    {
                        iSerial = Config.GetInstance.iSerialNumber; //wenn möglich, drin sein
                    }
                    catch
                    { //ansonsten einfach Serial 0
                    }
                    string appPath = new Uri(thisExe.GetName().CodeBase).LocalPath;
                    string sFileName = string.Format(StringSaver.FileNameExcept, iSerial.ToString("D6"), DateTime.Now);

                    StringBuilder sb = new StringBuilder();
                    // The layout "/EXCEPTION fileName report" matches args[0], args[1] and
                    // args[2..] as read by the /EXCEPTION branch.
                    sb.Append(MainArg_Exception);
                    sb.Append(" ");
                    sb.Append(sFileName);
                    sb.Append(" ");

                    sb.AppendLine(thisExe.GetName().ToString());
                    sb.AppendFormat("Date:{0} {1}", System.DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString()); sb.AppendLine();
                    sb.AppendLine();
                    sb.AppendFormat("Exception:  {0}", e1.Message); sb.AppendLine();
                    sb.AppendLine();
                    sb.AppendFormat("Stack: {0}", e1.StackTrace); sb.AppendLine();
                    sb.AppendLine();

                    DebugMonitor.GetAllFileInfo(sb);
                    try
                    {
                        sb.AppendLine();
                        Config.GetInstance.ListParameter(sb);
                        sb.AppendLine();
                    }
                    catch
                    {
                    }
                    // The report must travel as one command line, so its line breaks are replaced
                    // here and restored on the next start.
                    sb.Replace(System.Environment.NewLine, NLSubstitude);

                    WinCE.SetTaskBarVisibility(true);
                    // Restarts this same executable with the report, then exits the crashed
                    // instance.
                    WinCE.ExecuteApplication(appPath, sb.ToString(), false, false); //aktuelles Programm wieder starten

                    WinCE.ExitApplication();
                    return;
                }
                WinCE.SetTaskBarVisibility(true);
                GC.Collect();
                WinCE.ExitApplication();


            }
        }
    }
}
