/*
 * Probes a CAPO unit on one serial port and picks the IDevice for it. The constructor opens the
 * port with PortSetting, wakes the link with ggv, then calls GetCapoSysInfo0 up to three times
 * until a CAPO type is recognised. GetCapoSysInfo0 fills the DeviceParameter from three replies:
 * Oid for model, serial number, version and options, ggv for the main controller firmware, and
 * Ogvo for the OOC firmware. The type found selects Capo25 or CapoUnkn, and the port is closed
 * before the constructor returns.
 */
using System;
using Peldetix.Library.SerialDriver;
using Peldetix.Library.CTD.Devices;

namespace Peldetix.Library.CTD.DeviceControl
 {
 public class DeviceControl_Dev_Init
  {
  public GALDAVIK_Module CTD_Cmd = new GALDAVIK_Module(GALDAVIK_Module.eMod._Specific_, GALDAVIK_Module.eCmd.None, "CTD");

  public GALDAVIK_SerialDriver Drv;
  public DeviceParameter Device = new DeviceParameter();

  public DeviceControl_Dev_Init(string ComPort, bool LastCapoDetect12)
   {
   SerialPort2 serial = new SerialPort2();

   Drv = new GALDAVIK_SerialDriver(serial, CTD_Cmd, 100);
   serial.PortName = ComPort;
   PortSetting(serial);

   // A port that does not open leaves the unit at NoDevice (CapoUnkn), so the caller can fall
   // back to the simulation.
   try
    {
    serial.Open();
    }
   catch (Exception)
    {
    }
   if (serial.IsOpen)
    {
    // If the first ggv reply lacks a terminator the command is sent once more, and the second
    // result is not checked.
    if (Drv.ExecCmd("ggv").IfTerminator() == false) Drv.ExecCmd("ggv");

    // The loop runs at most three times: i starts at 3 and --i yields 2, 1, 0, so a third failed
    // probe ends it.
    int i = 3;
    do { GetCapoSysInfo0(Drv, Device); }
    while (--i > 0 && Device.Equip.CAPOType.isPresent == false);
    }

   if (Device.Equip.CAPOType.isCAPO2_5)
    {
    // A CAPO 2.5 takes its 500 V and 250 V options from the parsed device parameters, while a
    // CAPO12 gets true as first argument and both options false.
    CAPODevice = new Capo25(false, Device.Opt500V, Device.Opt250V);
    }
   else if (Device.Equip.CAPOType.isCAPO12)
    {
    CAPODevice = new Capo25(true, false, false);
    }
   else
    {
    CAPODevice = new CapoUnkn();
    }
   Drv.SerPort.Close();
   }

  ~DeviceControl_Dev_Init()
   {
   }

  public static void PortSetting(ISerialPort2 ser)
   {
   ser.Settings(19200, System.IO.Ports.Parity.Even, System.IO.Ports.StopBits.One, 8, 254);
   }

  public IDevice CAPODevice { get; set; }

  static void Log(string cmd, string Resp)
   {
   }

  public static void GetCapoSysInfo0(GALDAVIK_SerialDriver _Drv, DeviceParameter Device)
   {
   _Drv.SerPort.ReadExisting();  // Clear Buffer
   string Resp;
   GALDAVIK_Responds ResultInfo = _Drv.ExecCmd("Oid", out Resp);
   // Oid is sent twice, and only the second reply and result are used.
   ResultInfo = _Drv.ExecCmd("Oid", out Resp);
   Log("Oid", Resp);

   // Every further query, ggv and Ogvo included, sits inside this block, so an unterminated Oid
   // reply leaves Device unchanged.
   if (ResultInfo.IfTerminator())
    {
    int TempInt = 0;
    if (Resp.StartsWith("id"))
     {
     //"id,CAPO12,42251,V1.03,35478,20161103,3"
     string[] FW = Resp.Split(new char[] { ',' });
     // Needs at least seven comma-separated fields with a model containing CAPO; field 5 is parsed
     // to an integer and passed with the model to CAPOTypes.FindType.
     if ((FW.Length >= 7) && (FW[1].Contains("CAPO")))
      {
      ParameterHandling.GetValue(FW[5], ref TempInt);
      Device.Equip.CAPOType = CAPOTypes.FindType(FW[1], TempInt);
      switch (Device.Equip.CAPOType.Code)
       {
       case CAPOTypes.eTypes.CAPO25:
       case CAPOTypes.eTypes.CAPO12:
       case CAPOTypes.eTypes.CAPO25Rack:
       case CAPOTypes.eTypes.CAPO12Rack:
        {
        Device.Equip.RAN = FW[2];

        // SN is cleared, then set from the strSN form of iSN when field 4 parses as an integer,
        // otherwise to the raw field text.
        try { Device.Equip.SN = ""; Device.Equip.iSN = Convert.ToInt32(FW[4]); Device.Equip.SN = Device.Equip.strSN; }
        catch { Device.Equip.SN = FW[4]; }

        Device.Equip.Name = Device.Equip.CAPOType.Name;

        Version Vers;
        ParameterHandling.GetValue(FW[3], out Vers);
        Device.Equip.Vers = Vers;
        int i = 0;
        ParameterHandling.GetValue(FW[6], ref i);
        Device.Options.ConvertToInteger = i;

        if (Device.Equip.CAPOType.Code == CAPOTypes.eTypes.CAPO12)
         {
         Device.OptBatt = false;
         }
        }
        break;

       case CAPOTypes.eTypes.NoDeviceFound:
        Device.Equip.CAPOType = CAPOTypes.unkn;
        break;

       default:
        Device.Equip.CAPOType = CAPOTypes.unkn;
        break;
       }
      }
     }
    // Controller
    if (_Drv.ExecCmd("ggv", out Resp).IfTerminator())
     {
     //"FW,CAPO12_MainController,RAN42252,V0.09,35477,20161103"
     string[] Controller = Resp.Split(new char[] { ',' });

     if (Controller.Length > 4)
      {
      ParameterHandling.GetValue(Controller[1], ref Device.FWMain.Name);
      ParameterHandling.GetValue(Controller[2], ref Device.FWMain.RAN);
      Version Vers;
      ParameterHandling.GetValue(Controller[3], out Vers);
      Device.FWMain.Vers = Vers;
      ParameterHandling.GetValue(Controller[4], ref Device.FWMain.iSN);
      }
     }
    // OOC
    if (_Drv.ExecCmd("Ogvo", out Resp).IfTerminator())
     {
     //"FW,CAPO12_OpAmpP1Controller,RAN42256,V0.08,35478,20161103"
     string[] OOC = Resp.Split(new char[] { ',' });
     if (OOC.Length > 4)
      {
      ParameterHandling.GetValue(OOC[1], ref Device.FWOOC.Name);
      ParameterHandling.GetValue(OOC[2], ref Device.FWOOC.RAN);
      Version Vers;
      ParameterHandling.GetValue(OOC[3], out Vers);
      Device.FWOOC.Vers = Vers;
      ParameterHandling.GetValue(OOC[4], ref Device.FWOOC.iSN);
      }
     }
    } // if (_Drv.ExecCMD
   }
  }
 }
