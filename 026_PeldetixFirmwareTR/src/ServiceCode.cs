/*
 * Maps numeric service codes typed on a keypad to maintenance handlers: diagnostic viewers,
 * configuration toggles, logging to the USB key, a registry dump, analog configuration import and
 * export, and a font install. The first constructor fills the static AllSC table, and every later
 * instance reuses it. ShowDialog reads a code and passes it with the table to
 * ServiceCodeBase.Scan, then runs the matching item. Each handler returns a DialogResult: Abort
 * from the debug monitor or from code 8899 goes back to the caller, most others return OK, and an
 * unmatched code gives No. The static _sServiceModeUnlocked flag, set by the login handler, lets
 * an empty code reopen the debug monitor.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Data;
using System.Reflection;
using Microsoft.Win32;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.TR.DataAdapters;
using Peldetix.Firmware.TR.Drivers.DrvHost;
using Peldetix.Firmware.TR.Drivers.DrvHost.CMD;
using Microsoft.Win32;
using System.Diagnostics;
using Peldetix.Firmware.TR.RelaisSetter;
using Peldetix.Firmware.TR.Res;
using Peldetix.Firmware.Drivers.Prt;
using static Peldetix.DataAdapter.ProfilTypes;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Settings;
using Peldetix.Library.CE.Controls;
using Peldetix.Library.CE.Controls.SIPTR;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Misc;
using Peldetix.Library.TR;
using Log = Peldetix.Library.CE.Log;
using Registry = Microsoft.Win32.Registry;

namespace Peldetix.Firmware.TR
{
  public class ServiceCode
  {
    /// <summary>
    /// Shared code table, null until the first ServiceCode is constructed. Each entry holds a code
    /// string, a label, a level, a handler and, for some entries, extra arguments.
    /// </summary>
    private static ServiceCodeItem[] AllSC=null;
    /// <summary>
    /// Copied from Main.GetInstance().DC when the instance is constructed.
    /// </summary>
    private IDeviceControl _dc;

    /// <summary>
    /// Static, so it lasts for the whole process. Ex_DebugLogin sets it, and no shown code clears
    /// it, so after one login an empty code entry in ShowDialog reopens the debug monitor.
    /// </summary>
    private static bool _sServiceModeUnlocked = false;

    /// <summary>
    /// The flag is set before the monitor opens, so it stays set however the monitor closes. Only
    /// an Abort result is passed on; any other result becomes OK.
    /// </summary>
    private DialogResult Ex_DebugLogin()
      {
      _sServiceModeUnlocked=true;
      DebugMonitor dm = new DebugMonitor(_dc);
      dm.ShowDialog();
      if (dm.DialogResult == System.Windows.Forms.DialogResult.Abort)
        return System.Windows.Forms.DialogResult.Abort;
      return DialogResult.OK;
      }

    private DialogResult Ex_LoggingOnOff(params object[] objs)
      {
      // The table lists true after code 8800 and false after code 8801, which choose between
      // starting and stopping.
      bool on = (bool)objs[0];
      if (on)
        {
        string path2UsbStick = ActualBoard.GetBoard.PathUSBKey;
        // Plain string concatenation, so PathUSBKey has to end with a path separator or the folder
        // name runs into the stick path.
        string subpath = path2UsbStick + @"PELDETIX\LOGS\";
        // Log name holds the instrument serial number and minute timestamp, e.g.
        // LOG_1234_2401310915.txt under PELDETIX\LOGS\ on the USB key.
        string log = string.Format(@"{0}LOG_{1}_{2:yyMMddHHmm}.txt", subpath, _dc.Device.Equip.iSN,
                                   DateTime.Now);
        // The file path, its folder and the stick root are handed to StartLogging separately.
        Main.GetInstance().DC.StartLogging(log, subpath, path2UsbStick);
        // Puts a line break after "LOGS\" so the folder and the file name show on separate lines
        // in the box.
        MessageBox2.Show(MainRes.Status_OK, string.Format("Log set to {0}", log.Replace("LOGS\\", "LOGS\\\n")), MessageBoxButtons.OK);
        }
      else
        {
        Main.GetInstance().DC.StopLogging();
        MessageBox2.Show(MainRes.Status_OK, "Log turned Off", MessageBoxButtons.OK);
        }
      return DialogResult.OK;
      }


    private DialogResult Ex_FreeCell()
      {
      // Starts the executable under \windows and blocks this thread until the process exits, so
      // the service dialog stays busy meanwhile.
      Process p = new Process();
      p.StartInfo.FileName = "\\windows\\freecell.exe";
      p.Start();
      p.WaitForExit();
      return DialogResult.OK;
      }


    private DialogResult Ex_ShowHelp()
      { // H99
      using (StringViewer sv = new StringViewer("Service Code Help", GetHelpText(SCLevel.Minimal), // use this for user SC, Item.Level for permitted HelpTxt
                                                "Help.log", "", ActualBoard.GetBoard.PathUSBKey,
                                                UniversalPrinter.GetInstance.PrintDiagnostics))
        sv.ShowDialog();
      return DialogResult.OK;
      }


    private DialogResult Ex_GCCollect()
      { //H8830
      // Reads total memory without forcing a collection, collects, then reads it again. The
      // message shows before/after byte counts, e.g. "Grösse GC: 812000/640000". The two zm
      // captures bracket the collection.
      Zeitmessung zm = new Zeitmessung();
      var pg=GC.GetTotalMemory(false);
      zm.Capture(1);
      GC.Collect();
      zm.Capture(2);
      MessageBox1.Show( string.Format("Grösse GC: {0}/{1}",pg,GC.GetTotalMemory(false)));
      return DialogResult.OK;
      }


    private DialogResult Ex_TouchCalibrate()
      { // H0000
      // A failed calibration only shows a warning. After a successful one the device is suspended.
      if (!WinCE.CalibrateTouchscreen())
        MessageBox1.Show(MainRes.Debug_CalibrateTouchscreenFailedText, MainRes.Debug_CalibrateTouchscreenFailedTitle, MessageBoxButtons.OK,
                         MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
      else
        WinCE.Suspend();
      return DialogResult.OK;
      }

    private DialogResult Ex_ShowSYSInfo()
      {// H0001
      using (StringViewer sv = new StringViewer("System Info", DebugMonitor.GetSysInfo,
                                                StringSaver.FileNameSysInfo, Config.GetInstance.SerialNumber,
                                                ActualBoard.GetBoard.PathUSBKey, UniversalPrinter.GetInstance.PrintDiagnostics))
        sv.ShowDialog();
      return DialogResult.OK;
      }

    private DialogResult Ex_ShowLogFile()
      { // H0002
      using (StringViewer sv = new StringViewer("System Log File", Log.GetLogFile, StringSaver.FileNameLogFile,
                                                Config.GetInstance.SerialNumber, ActualBoard.GetBoard.PathUSBKey,
                                                UniversalPrinter.GetInstance.PrintDiagnostics))
        sv.ShowDialog();
      return DialogResult.OK;
      }
    private DialogResult Ex_ShowHostCmd()
      {//H8820
      using (StringViewer sv = new StringViewer("Host Cmd List", HostDrv.ListCommands(),
                                                "HostCmd.log", Config.GetInstance.SerialNumber, ActualBoard.GetBoard.PathUSBKey,
                                                UniversalPrinter.GetInstance.PrintDiagnostics))
        sv.ShowDialog();
      return DialogResult.OK;
      }

    private DialogResult Ex_DebugDio()
      {//H1000
      Peldetix.Firmware.TR.Settings.DebugDIO t = new  Peldetix.Firmware.TR.Settings.DebugDIO();
      t.ShowDialog();
      return DialogResult.OK;
      }

    private DialogResult Ex_SerialTest()
      { //H1234
      // Both host ports get the same fixed test text, one after the other, before the info box is
      // shown.
      HostDrv.Host1.WriteLine( string.Format("Testmessage 1234567890", 
                              HostDrv.Host1.PortHost.ComPort));
      HostDrv.Host2.WriteLine(string.Format("Testmessage 1234567890",
                              HostDrv.Host2.PortHost.ComPort));
      MessageBox1.Show("Testmessage sent to serial Interface", 
                       "Info", MessageBoxButtons.OK,
                       MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
      return DialogResult.OK;
      }

    private DialogResult Ex_ExitFirmware()
      {//H8899
      // Ex_DebugLogin and this handler are the only ones here that can return Abort, and
      // ShowDialog hands that result straight to its caller.
      return DialogResult.Abort;
      }


    private DialogResult Ex_RelaisSetter()
    {
      // Passes false to Measure; Ex_RelaisSetter2 (code 231723) opens the same form with true. The
      // reference is dropped and GC.Collect runs right after the dialog closes, which frees the
      // form's memory at once.
      Measure m = new Measure(false, _dc);
      m.ShowDialog();
      m = null;
      GC.Collect();
      return DialogResult.OK;
    }

    private DialogResult Ex_RelaisSetter2()
    {
      Measure m = new Measure(true, _dc);
      m.ShowDialog();
      m = null;
      GC.Collect();
      return DialogResult.OK;
    }


    /// <summary>
    /// Static, and reads DC from Main at call time instead of _dc. If DC is not a DeviceControlDev,
    /// it returns OK without opening a dialog.
    /// </summary>
    public static DialogResult Ex_ComByPass1()
      {//H8814
      DeviceControlDev dcd = Main.GetInstance().DC as DeviceControlDev;
      if (dcd == null)
        return DialogResult.OK;
      Peldetix.Firmware.TR.Settings.DebugComBypass t = new Peldetix.Firmware.TR.Settings.DebugComBypass();
      t.ShowDialog(dcd, HostDrv.Host1);
      return DialogResult.OK;
      }

    private DialogResult Ex_ComByPass2()
      {//H8815
      // Same as Ex_ComByPass1 but uses _dc and the second host port.
      DeviceControlDev dcd = _dc as DeviceControlDev;
      if (dcd == null)
        return DialogResult.OK;
      Peldetix.Firmware.TR.Settings.DebugComBypass t = new Peldetix.Firmware.TR.Settings.DebugComBypass();
      t.ShowDialog(dcd, HostDrv.Host2);
      return DialogResult.OK;
      }

    private DialogResult Ex_ComStatus()
      {//H8877
      string text = String.Empty;
      // Builds one line per port, e.g. "COM1 Open" and then "COM2 " when the second port is
      // closed.
      text += string.Format("COM{0} {1}{2}",
                           HostDrv.Host1.PortHost.ComPort,
                           HostDrv.Host1.IsPortOpen()?"Open":"",
                           Environment.NewLine) ;
      text+=string.Format("COM{0} {1}",
                          HostDrv.Host2.PortHost.ComPort,
                          HostDrv.Host2.IsPortOpen()?"Open":"");
      MessageBox1.Show(text, "Host Status");
      return DialogResult.OK;
      }


    private DialogResult Ex_ActiveSyncOff()
      {
        // The Config flag and the DebugMonitor setting are both changed before the reboot
        // question, so answering No still leaves both changes in place.
        Config.GetInstance.ActiveSync = false;
        DebugMonitor.EnableActiveSync(false);
      if (MessageBox1.Show("Peldetix USB driver activated\r\nReboot System ?",
                           "Information",
      MessageBoxButtons.YesNo, MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1) == DialogResult.Yes)
      {
        RebootForm.Reboot();
      }
      return DialogResult.OK;
      }

    private DialogResult Ex_ActiveSyncOn()
    { // H2000
      // Mirror of Ex_ActiveSyncOff with true. The changes stay even if the reboot is declined.
      Config.GetInstance.ActiveSync = true;
      DebugMonitor.EnableActiveSync(true);
      if (MessageBox1.Show("ActiveSync activated\r\nReboot System ?",
                           "Information",
      MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
      {
        RebootForm.Reboot();
      }
      return DialogResult.OK;
    }

    private DialogResult Ex_Wires()
      {//H3002
      var c = Config.GetInstance;
      // The input is limited to 0..250 and starts with the current value at one decimal.
      // Convert.ToSingle follows the current culture, so "12.5" gives 12.5f under a dot-decimal
      // culture. Any conversion failure is swallowed and the old value stays.
      string s = NumericInput.Input("Compensation Rwires[mOhm]", c.Rwirecomp_mohm.Value.ToString("F1"), 0, 250);
      try
        {
        c.Rwirecomp_mohm.Value = Convert.ToSingle(s);
        }
      catch { }
      return DialogResult.OK;
      }


    private DialogResult Ex_ShowEnable1V()
      {//H3003
      var c = Config.GetInstance;
      DialogResult dr = MessageBox1.Show("Enable 1V Testvoltage (temporary)?",
                           "Information",
                           MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
      // Yes adds the 1V level and No removes it. Any other result, such as a dismissed box, leaves
      // the lists untouched.
      if ((dr == DialogResult.Yes) || (dr == DialogResult.No))
        {
        // The four lists come from VoltageType and are changed directly, not copied here. Nothing
        // in this method writes the change to Config.
        List<List<VoltageType>> list = new List<List<VoltageType>>();
        list.Add( VoltageType.Voltages_10_250A); // lesendes item is modified
        list.Add( VoltageType.Voltages_1_250);
        list.Add( VoltageType.Voltages_10_100A);
        list.Add( VoltageType.Voltages_1_100);
        foreach (var l in list)
          {
          if (dr == DialogResult.Yes)
            {
            // The Contains check keeps a repeated Yes from inserting a second 1V entry. Insert at
            // index 0 puts 1V first in each list.
            if (!l.Contains(VoltageType.Voltage_1V))
              l.Insert(0, VoltageType.Voltage_1V);
            }
          else
            {
            if (l.Contains(VoltageType.Voltage_1V))
              l.Remove(VoltageType.Voltage_1V);
            }

          }
        }

      return DialogResult.OK;
      }

    private DialogResult Ex_CODE_Spez1()
    {
      return DialogResult.OK;
    }

    private DialogResult Ex_Exception1()
    {
      // Throws on purpose and catches nothing, so the exception reaches whatever handler wraps the
      // call to t.Execute().
      throw new UserException("Test Exception");
    }

    private DialogResult Ex_Exception2()
    {
      try
        {
        // Same exception, but caught here and shown through ExceptionHandler, so this code returns
        // OK.
        throw new UserException("Test Exception");
        }
      catch (Exception ex)
       {
       ExceptionHandler.ShowException(ex.Message, ex.StackTrace);
       }
      return DialogResult.OK;
    }


    private DialogResult Ex_TRexSign()
      {
  Config c = Config.GetInstance;
      // The default button follows the current setting: Yes is preselected when the sign is
      // already negative. Yes stores true, No stores false, and any other result leaves the value
      // as it is.
      DialogResult dr = MessageBox1.Show("Change Sign of Angle",
                           "Trex Angle Sign ",
      MessageBoxButtons.YesNo, MessageBoxIcon.Question, 
      c.TrexSignNeg.Value? MessageBoxDefaultButton.Button1: MessageBoxDefaultButton.Button2);
      switch (dr)
        {
        case DialogResult.Yes:
          c.TrexSignNeg.Value = true;
          break;
        case DialogResult.No:
          c.TrexSignNeg.Value = false;
          break;
        }

      return DialogResult.OK;
      }

    /// <summary>
    /// param[0] is the separator to store and param[1] is the confirmation text. The table supplies
    /// ";", "," or a tab for codes 2010-2012. Cancel leaves CSVSep unchanged.
    /// </summary>
    private static DialogResult Ex_CSVSep(params object[] param)
      {
       string sep= (string)param[0];     
      if (MessageBox.Show((string)param[1], MainRes.Status_PleaseConfirm, MessageBoxButtons.OKCancel,
                      MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.OK)
        Config.GetInstance.CSVSep.Value=sep;
       return DialogResult.OK;
      }

    private DialogResult Ex_SnapScreen() 
      {// H1001
      var c = Config.GetInstance;
      // SnapScreen 0 means off and 1 means USB here. Yes is preselected when the value is
      // currently 0.
      DialogResult dr = MessageBox1.Show("Tap Switch saves Snaps to USB",
                           "Snap Screen",
      MessageBoxButtons.YesNo, MessageBoxIcon.Question, 
      c.SnapScreen.Value==0? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2);
      switch (dr)
        {
        case DialogResult.Yes:
          c.SnapScreen.Value = 1;
          break;
        case DialogResult.No:
          c.SnapScreen.Value = 0;
          break;
        }
      return System.Windows.Forms.DialogResult.OK;
      }

    private DialogResult Ex_SnapScreenPrt() 
      {// H1002
      var c = Config.GetInstance;
      // Yes stores 2 instead of 1. No resets to 0 even if code 1001 had set 1.
      DialogResult dr = MessageBox1.Show("Tap Switch saves Snaps to USB/Prt",
                           "Snap Screen",
      MessageBoxButtons.YesNo, MessageBoxIcon.Question, 
      c.SnapScreen.Value==0? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2);

      switch (dr)
        {
        case DialogResult.Yes:
          c.SnapScreen.Value = 2;
          break;
        case DialogResult.No:
          c.SnapScreen.Value = 0;
          break;
        }
      return System.Windows.Forms.DialogResult.OK;
      }

    private DialogResult Ex_WriteXML()
    {
      //schreibe die XML
      DataAdapterMeasurement da = DataAdapterMeasurement.GetInstance;

      // Writes to the fixed \USB HD\ path rather than PathUSBKey. The schema goes in one file, and
      // the data goes in another that also embeds the schema. No exception is caught here.
      da._structure.WriteXmlSchema(@"\USB HD\schema.xml");
      da._structure.WriteXml(@"\USB HD\daten.xml", System.Data.XmlWriteMode.WriteSchema);
      return DialogResult.OK;
    }


    private DialogResult Ex_RelaisTest(params object[] objs)
      {
// The table lists true after code 0011 and false after code 0010. The dialog is created in
// interactive mode with null and -1 as its last two arguments.
bool showall=(bool)objs[0];
using (Settings.DebugRelaisTest dr = new Settings.DebugRelaisTest(Settings.DebugRelaisTest.eTestAutoStart.Interactive,
                                                                  showall, null, -1))
dr.ShowDialog();
      return DialogResult.OK;
      }
    private DialogResult Ex_ShowParameter()
      {
      StringBuilder sb=new StringBuilder();
      // ListParameter appends the parameter listing into sb, and the text then opens in the
      // viewer.
      Config.GetInstance.ListParameter(sb);
      using (StringViewer sv = new StringViewer("System Parameter", sb.ToString(), 
                                                StringSaver.FileParameterInfo, Config.GetInstance.SerialNumber, ActualBoard.GetBoard.PathUSBKey, UniversalPrinter.GetInstance.PrintDiagnostics))
        sv.ShowDialog();

      return DialogResult.OK;
      }

    private DialogResult Ex_ExternRelais()
    {
      var c = Config.GetInstance;
      // Yes means tap changer and stores false. No means warning lamp and stores true. The default
      // button matches the current setting.
      DialogResult dr = MessageBox1.Show("Yes = TapChanger\r\n No = WarningLamp",
                           "Extern relay contact use",
      MessageBoxButtons.YesNo, MessageBoxIcon.Question, 
      c.TCOutRelaisAsWarning.Value? MessageBoxDefaultButton.Button2: MessageBoxDefaultButton.Button1);
      switch (dr)
        {
        case DialogResult.Yes:
        c.TCOutRelaisAsWarning.Value = false;
          break;
        case DialogResult.No:
        c.TCOutRelaisAsWarning.Value = true;
          break;
        }
      // Copied after every answer, including a dismissed box, so the runtime flag always equals
      // the Config value when this returns.
      Main.GetInstance().DC.UseTCRelaisAsWarning = Config.GetInstance.TCOutRelaisAsWarning.Value;
      return DialogResult.OK;
      }

    private DialogResult Ex_ShowOptions(params object[] objs)
        {
      // The table lists false for "Show Options" (0012, Minimal) and true for "Set Options" (1212,
      // User).
      bool trOption = (bool) objs[0];
      using (Settings.DebugOption dp = new Settings.DebugOption(trOption))
          dp.ShowDialog();
        return DialogResult.OK;
        }

    private DialogResult Ex_SysLogDelete()
      {
      var c = Config.GetInstance;
      // No is the default button. Any exception from the deletion is swallowed, so the user gets
      // no feedback either way.
      DialogResult dr = MessageBox1.Show("Delete Syslog File ?",
                           "SysLog File",
      MessageBoxButtons.YesNo, MessageBoxIcon.Question,
      MessageBoxDefaultButton.Button2);
      switch (dr)
        {
        case DialogResult.Yes:
          try
          {
            Log.DeleteLogFile(true);
          }
          catch
          {
          }
          break;
        case DialogResult.No:
          break;
        }

      return DialogResult.OK;
      }

    /// <summary>
    /// Writes one CSV line per value as root;subkey path;name;value;kind and then recurses into
    /// every subkey. SubKey starts empty for the root, and child paths are relative to it, e.g.
    /// "Software\Foo".
    /// </summary>
    private void ScanRegistry(StreamWriter sw, RegistryKey k, string SubKey)
      {

      // Each call opens SubKey relative to the root k, so SubKey always holds the full path from
      // that root, not just the last segment.
      RegistryKey rkLoc = k.OpenSubKey(SubKey);
      foreach (string val in rkLoc.GetValueNames())
        {
        string v = "";
        RegistryValueKind t= rkLoc.GetValueKind(val);
        switch (t)
          {
          case RegistryValueKind.Binary:
            // Binary values become space-separated hex pairs, e.g. bytes 10 and 255 give "0A FF ".
            foreach (byte h in (byte[])rkLoc.GetValue(val, new byte[]{}))
              v += string.Format("{0:X02} ", h);
            break;
          case RegistryValueKind.MultiString:
            // Each string of a multi-string value is quoted and followed by a space, e.g. "\"a\"
            // \"b\" ".
            foreach (string h in (string[])rkLoc.GetValue(val, new string[]{""}))
              v += string.Format("\"{0}\" ", h);
            break;
          case RegistryValueKind.String:
            v += string.Format("\"{0}\"", rkLoc.GetValue(val));
            break;
          default:
            v += string.Format("{0}", rkLoc.GetValue(val));
            break;
          }
        // The first column is the root's name, such as HKEY_LOCAL_MACHINE. The last column is the
        // value kind's enum name.
        sw.WriteLine(string.Format("{0};{1};{2};{3};{4}", k.Name, SubKey, val, v, t.ToString()));
        }
      foreach (string rkLoc2 in rkLoc.GetSubKeyNames())
        {
        // Builds the child path. With SubKey "" and child "Software" it passes "Software". With
        // SubKey "Software" and child "Foo" it passes "Software\Foo".
        ScanRegistry(sw, k, (SubKey.Length == 0) ? rkLoc2 : SubKey+"\\"+rkLoc2);
        }         
      }
    private DialogResult Ex_RegDump()
      {
      try
        {
        // The file name holds the serial number and a yyMMdd HHmm timestamp, separated by spaces,
        // and ends in .csv.
        string file = string.Format("Reg {0} {1}.csv", Config.GetInstance.iSerialNumber, DateTime.Now.ToString("yyMMdd HHmm"));
        using (StreamWriter sw = new StreamWriter(Path.Combine(ActualBoard.GetBoard.PathUSBKey, file)))
          {
          // Three roots are dumped in order into one file. Any exception, including one from
          // registry access, ends the dump and shows the USB error.
          ScanRegistry(sw, Registry.CurrentUser, "");
          ScanRegistry(sw, Registry.LocalMachine, "");
          ScanRegistry(sw, Registry.Users, "");
          }
        }
      catch
        {
        MessageBox.Show("Could not write to USB key");
        }

      return DialogResult.OK;
      }

    private DialogResult Ex_ImportExportConfig(params object[] objs)
      { //H880015/16
      // Sets the fields written on export and their order in the file. Import does not check
      // against this list and accepts any field name present on Xfer.
      string [] list =new string [] {
"VersHWAnalog",
	                             "ParaACOffsetRe250V",
															 "ParaACOffsetIm250V",
	                             "ParaACOffsetRe100V",
															 "ParaACOffsetIm100V",
	                             "ParaACOffsetRe40V",
															 "ParaACOffsetIm40V",
	                             "ParaACOffsetRe10V",
															 "ParaACOffsetIm10V",
	                             "ParaACOffsetRe1V",
															 "ParaACOffsetIm1V",
	                             "ParaGainKorrAbs1",
															 "ParaGainKorrPha1",
	                             "ParaGainKorrAbs8",
															 "ParaGainKorrPha8",
	                             "ParaGainKorrAbs64",
															 "ParaGainKorrPha64",
	                             "ParaGainKorrAbs512",
															 "ParaGainKorrPha512",
	                             "UHKorr",
															 "ItestKorr",
	                             "CalibDate"};
      bool AnalogImport = (bool)objs[0];
      string Mode = AnalogImport ? "Import" : "Export";
      // The entered text becomes part of the file name, e.g. RIN 123456 gives CfgMk3_123456.cfg in
      // the USB key root.
      string rin = NumericInput.Input(Mode+": Enter RIN", "xxxxxx");
      string file = Path.Combine(ActualBoard.GetBoard.PathUSBKey, string.Format("CfgMk3_{0}.cfg", rin));
      // Export reads this object's fields. Import writes into its fields and then calls Set.
      Peldetix.Firmware.TR.Drivers.DrvHost.CMD.HostCMD_NonVolParameter.Xfer t = new  Peldetix.Firmware.TR.Drivers.DrvHost.CMD.HostCMD_NonVolParameter.Xfer(Main.GetInstance().DC.Device);
      try
        {
        if (AnalogImport)
          {
          using (StreamReader sr = new StreamReader(file))
            {
            Log.WriteLogFile("Import Configuration Analog");
            Log.WriteLogFile("File: "+file);
            Log.WriteLogFile("Date: " + DateTime.Now.ToShortDateString());

            while (!sr.EndOfStream)
              {
              string line = sr.ReadLine();
              Log.WriteLogFile("  " +line);
              if (!string.IsNullOrEmpty(line) && !line.StartsWith("/*") && !line.StartsWith("#"))
                {
                try
                  {
                  // Splits at '=': s[0] is the field name and s[1] the value, e.g. "UHKorr=1.002"
                  // sets a float field. An unknown name (GetField gives null) or a line without
                  // '=' throws, shows the per-line error, and the loop continues with the next
                  // line.
                  string[] s = line.Split(new char[] {'='});
                  FieldInfo fi=t.GetType().GetField(s[0]);
                  Type ty=fi.GetValue(t).GetType();
                  // Only float, string, int and bool fields are converted. A field of any other
                  // type is left unchanged with no message.
                  if(ty==typeof(float))
                    fi.SetValue(t, Convert.ToSingle(s[1]));
                  else if(ty==typeof(string))
                    fi.SetValue(t, s[1]);
                  else if(ty==typeof(int))
                    fi.SetValue(t, Convert.ToInt32(s[1]));
                  else if(ty==typeof(bool))
                    fi.SetValue(t, Convert.ToBoolean(s[1]));
                  }
                catch
                  {
                  MessageBox2.Show("Error", "Could not import line "+line, MessageBoxButtons.OK);
                  }
                }
              }
            // Set runs once after all lines are read. If ProceedAndWait returns true, the thrown
            // exception lands in the outer catch, so "Successful" is logged only when it returns
            // false.
            t.Set();
            if(DeviceControlDev.ProceedAndWait(ref DeviceControlDev.GetInstance().boolWriteSysInfo))
              throw new Exception("E"); 
            }
          Log.WriteLogFile("Successful");
          }
        else
          {//EXPORT
          StringBuilder sb=new StringBuilder();
          // Header lines start with '#', so importing an exported file skips them.
          sb.AppendFormat("# Export from SN:{0}", t.DeviceSN); sb.AppendLine();
          sb.AppendFormat("# Export Date:{0}", DateTime.Now.ToShortDateString()); sb.AppendLine();
          sb.AppendLine();

          foreach (string s in list)
            {
            FieldInfo fi=t.GetType().GetField(s);
            sb.Append(fi.Name); sb.Append("=");
            // Values are written with ToString, which follows the current culture for floats, just
            // as Convert.ToSingle does on import.
            sb.Append(fi.GetValue(t).ToString()); sb.AppendLine();
            }
          using (StreamWriter sw = new StreamWriter(file))
            {
            sw.Write(sb.ToString());
            }
          }
        // Reached for both modes. The outer catch covers everything above, including a missing
        // import file or an unwritable USB key.
        MessageBox2.Show("Successful", string.Format("{0} File: \r\n{1}", Mode, file), MessageBoxButtons.OK);
        }
      catch
        {
        MessageBox2.Show("Error", string.Format("Could not {0} Configuration\r\nFile: {1}", Mode, file), MessageBoxButtons.OK);
        }

      return DialogResult.OK;
      }

    /// <summary>
    /// Reads the static table, which is still null until a ServiceCode has been constructed.
    /// </summary>
    public static string GetHelpText(SCLevel FullInfo)
      {
      return ServiceCodeBase.GetInfo(AllSC, FullInfo);
      }

    /// <summary>
    /// The table is built only when AllSC is null. Its instance handlers stay bound to the instance
    /// that built it, so _dc inside them is that instance's value.
    /// </summary>
    public ServiceCode()
      {
      _dc = Main.GetInstance().DC;
      if (AllSC == null)
        {
        AllSC = new ServiceCodeItem[]
        {
        new ServiceCodeItem("131199", "Login", SCLevel.User, Ex_DebugLogin),
        new ServiceCodeItem("131188", "Delete Syslog", SCLevel.User, Ex_SysLogDelete),
        new ServiceCodeItem("99", "Help", SCLevel.Minimal, Ex_ShowHelp),
        new ServiceCodeItem("0000", "Touch Calibrate", SCLevel.Minimal, Ex_TouchCalibrate),
        new ServiceCodeItem("0001", "Show SysInfo", SCLevel.Minimal, Ex_ShowSYSInfo),
        new ServiceCodeItem("0002", "Show Log File", SCLevel.Minimal, Ex_ShowLogFile),
        new ServiceCodeItem("0003", "Show Message Queue", SCLevel.Minimal, ExShowMessageQueue),
        new ServiceCodeItem("0004", "Show Parameter", SCLevel.Minimal, Ex_ShowParameter),
        new ServiceCodeItem("0010", "Relais Test", SCLevel.Minimal, Ex_RelaisTest, false),
        new ServiceCodeItem("0011", "Relais Test Showall", SCLevel.Minimal, Ex_RelaisTest, true),
        new ServiceCodeItem("0012", "Show Options", SCLevel.Minimal, Ex_ShowOptions, false),
        new ServiceCodeItem("0086", "Chinese Language", SCLevel.User, ExInstallChinese),
        new ServiceCodeItem("1000", "Debug DIO", SCLevel.Minimal, Ex_DebugDio),
        new ServiceCodeItem("1001", "Snap Screen to USB", SCLevel.Minimal, Ex_SnapScreen),
        new ServiceCodeItem("1002", "Snap Screen to Prt", SCLevel.Minimal, Ex_SnapScreenPrt), 
        new ServiceCodeItem("1111", "FreeCell.exe", SCLevel.Minimal, Ex_FreeCell),
        new ServiceCodeItem("1212", "Set Options", SCLevel.User, Ex_ShowOptions, true),
        new ServiceCodeItem("1234", "Serial Test",SCLevel.Minimal, Ex_SerialTest),
        new ServiceCodeItem("2000", "ActiveSync",SCLevel.Minimal, Ex_ActiveSyncOn),
        new ServiceCodeItem("2001", "Peldetix USB Driver",SCLevel.Minimal, Ex_ActiveSyncOff),
        new ServiceCodeItem("2010", "CSV Separator ';'",SCLevel.Minimal, Ex_CSVSep, ";", "CSV Separator ';'"),
        new ServiceCodeItem("2011", "CSV Separator ','",SCLevel.Minimal, Ex_CSVSep, ",", "CSV Separator ','"),
        new ServiceCodeItem("2012", "CSV Separator '\\t'",SCLevel.Minimal, Ex_CSVSep, "\t", "CSV Separator '\\t'"),
        new ServiceCodeItem("3000", "Trex Sign",SCLevel.Minimal, Ex_TRexSign),
        new ServiceCodeItem("3001", "Tap Changer Relais",SCLevel.Minimal, Ex_ExternRelais),
        new ServiceCodeItem("3002", "Compensation Rwire",SCLevel.Minimal, Ex_Wires),
        new ServiceCodeItem("3003", "Enable 1V for TR", SCLevel.Minimal, Ex_ShowEnable1V),
        new ServiceCodeItem("4711", "Exception 1",SCLevel.Minimal, Ex_Exception1),
        new ServiceCodeItem("4712", "Exception 2",SCLevel.Minimal, Ex_Exception2),
        new ServiceCodeItem("8800", "Log File On", SCLevel.Minimal, Ex_LoggingOnOff, true),
        new ServiceCodeItem("8801", "Log File Off", SCLevel.Minimal, Ex_LoggingOnOff, false),
        new ServiceCodeItem("8814", "Host<->Device", SCLevel.Minimal, Ex_ComByPass1),
        new ServiceCodeItem("8815", "USB<->Device", SCLevel.Minimal, Ex_ComByPass2),
        new ServiceCodeItem("8820", "Show Host Commands", SCLevel.Minimal, Ex_ShowHostCmd),
        new ServiceCodeItem("8822", "Registry Dump", SCLevel.User, Ex_RegDump),
        new ServiceCodeItem("8830", "GC Collect", SCLevel.User, Ex_GCCollect),
        new ServiceCodeItem("8877", "Com Status", SCLevel.Minimal, Ex_ComStatus),
        new ServiceCodeItem("8899", "Exit Firmware", SCLevel.Minimal, Ex_ExitFirmware),
        new ServiceCodeItem("9876", "Mode F", SCLevel.Minimal, Ex_RelaisSetter),
        new ServiceCodeItem("8888", "Write XML Test", SCLevel.User, Ex_WriteXML),
        new ServiceCodeItem("9999", "Code Spec1", SCLevel.User, Ex_CODE_Spez1),
        new ServiceCodeItem("231723", "Calib", SCLevel.User, Ex_RelaisSetter2),
        new ServiceCodeItem("880015", "Export Analog Config", SCLevel.User, Ex_ImportExportConfig, false ),
        new ServiceCodeItem("880016", "Import Analog Config", SCLevel.User, Ex_ImportExportConfig, true ),
       };
        }
      }

    public DialogResult ShowDialog()
      {
      return ShowDialog(false);
      }

    public DialogResult ShowDialog(bool ForceNumericInput)
      {
      // The code is read from the keypad. An empty entry reopens the debug monitor only after a
      // previous login; otherwise Scan looks it up in AllSC. No match returns DialogResult.No.
      string s = NumericKeyboard7.GetCode(MainRes.Setup_ServiceModeLoginTitle);
      if (s.Length == 0 && _sServiceModeUnlocked)
        return Ex_DebugLogin();
      ServiceCodeItem t = ServiceCodeBase.Scan(s, AllSC);
      if (t != null)
        return t.Execute();
      return DialogResult.No;
      }

    private DialogResult ExShowMessageQueue()
      {
      // Shows the shared instance rather than a new form each time.
      Settings.DebugMessages2 m = Settings.DebugMessages2.GetInstance;
      m.ShowDialog();
      return DialogResult.OK;
      }

    private DialogResult ExInstallChinese()
      {
      try
        {
        // Installation is skipped when the Arial font link value already contains "simsun". A
        // missing key or value leads to installation.
        RegistryKey reg = Registry.LocalMachine.OpenSubKey(@"\SOFTWARE\Microsoft\FontLink\SystemLink");
        if (reg == null || reg.GetValue("Arial") == null || !((string)reg.GetValue("Arial")).Contains("simsun"))
          {
          string file = "SimplifiedChinese.CAB";
          string file2 = Path.Combine(ActualBoard.GetBoard.PathUSBKey, file);
          // Repeats until the CAB file is on the USB key. Cancel leaves the method with OK and
          // installs nothing.
          while (!File.Exists(file2))
            {
            DialogResult dr = MessageBox2.Show("Chinese Font missing", string.Format("File '{0}' not found on the USB Key", file),
                                               MessageBoxButtons.RetryCancel);
            if (dr == DialogResult.Cancel) 
              return DialogResult.OK;
            }

          Process p = new Process();
          p.StartInfo.FileName = @"\windows\wceload.exe";
          // Runs the installer silently on the CAB file, with the path quoted so spaces in it are
          // allowed.
          p.StartInfo.Arguments = @"/noaskdest /delete 0 /noui /noUninstall """ + file2 + @""" ";
          using (StatusForm f = new StatusForm())
            {
            string s = "Installing Font, please wait \r\n";
            f.UpdateShow(s);
            f.Show();
            p.Start();
            // About 60 one-second waits, adding a dot to the status text each second. On timeout
            // it returns without a reboot and without stopping the process.
            int t = 60; // sec timeout
            while (!p.HasExited)
              {
#pragma warning disable 612,618
              System.Threading.Thread.Sleep(1000);
#pragma warning restore 612,618
              s += ".";
              f.UpdateShow(s);
              if (--t == 0)
                {
                MessageBox2.Show("Timeout");
                return DialogResult.OK;
                }
              }
            }
          MessageBox2.Show("Reboot", "Chinese Font installed. \r\nAfter reboot, please Select Language",
                           MessageBoxButtons.OK);
          // Suspends and then reboots with 3000 as the argument. Any exception in the method is
          // swallowed, and the method returns OK.
          WinCE.Suspend();
          RebootForm.Reboot(3000);
          }
        }
      catch { }
      return DialogResult.OK;
      }

  }
}
