/*
 * Probes a device on a serial port and fills a DeviceParameter with its type, serial number,
 * version and firmware details. The constructor sets up and opens the port, sends "ggv" (a second
 * time if the first reply lacks a terminator), then calls GetCTxxSysInfo0 until a type is present
 * or attempts run out. Both type branches create a CTT1 device, and the port is closed before the
 * constructor returns.
 */
using System;
using System.Text;
using System.Linq;
using System.IO.Ports;

using Peldetix.Library.SerialDriver;

namespace Peldetix.Library.CT1.DeviceControl
{
	public class DeviceControl_Dev_Init
	{
        public GALDAVIK_SerialDriver Drv;
        public GALDAVIK_Module CT1_Cmd = new GALDAVIK_Module(GALDAVIK_Module.eMod.User,GALDAVIK_Module.eCmd.Execute,"CT1");
		public Devices.IDevice CTDevice;
		public DeviceParameter Device = new DeviceParameter();

		public DeviceControl_Dev_Init(string ComPort)
		{ 
			SerialPort2 sp = new SerialPort2();
			Drv = new GALDAVIK_SerialDriver(sp,CT1_Cmd,200);
			sp.PortName = ComPort;
			
			PortSetting(sp);
			// A port that does not open leaves Equip at NoDevice, so the caller can fall back to
			// the simulation.
			try
			{
				sp.Open();
			}
			catch (Exception)
			{
			}

            if(sp.IsOpen)
            {
				ReSyncmessageCounter(Drv,3);
                if (!Drv.ExecCmd("ggv").IfTerminator())
                {
                    // execute 2x as first exec may be out of sync with terminator
                    Drv.ExecCmd("ggv");
                }
                // The do-while runs at least once; with 3, the pre-decrement gives 2, 1, 0, so
                // GetCTxxSysInfo0 runs at most three times.
                int attemps = 3;
                do
                {
                    GetCTxxSysInfo0(Drv, Device);
                }
                while ((--attemps > 0) && (!Device.Equip.CT1Type.isPresent));
            }
            // switch device type depending on what was found.
			if (Device.Equip.CT1Type.Code == CTTypes.eTypes.CTT1)
			{
				CTDevice = new Devices.CTT1();
			}
			else
			{ // default to CT1 if not or unknown type is found.
				CTDevice = new Devices.CTT1();
			}
			// The port is closed even after a successful probe, so later users of Drv must reopen
			// it.
			Drv.SerPort.Close();
		}
		~DeviceControl_Dev_Init() 
		{
		}

		public static void PortSetting(ISerialPort2 ser)
		{
			// 19200 baud, even parity, one stop bit, eight data bits.
			ser.Settings(19200,Parity.Even,StopBits.One,8,254);
            ser.SerPort.Encoding = Encoding.Default;
		}

		public static void ReSyncmessageCounter(GALDAVIK_SerialDriver _Drv, int Repeat)
		{
		}

		private static void Log(string cmd, string Resp)
		{
		}

		public static void GetCTxxSysInfo0(GALDAVIK_SerialDriver _Drv, DeviceParameter Device)
		{ // format of message gid,CT&,026,V0.0b8,00001,16,7<LF>
			String vals;
			GALDAVIK_Responds Fault;
			// flush any previous data
			_Drv.SerPort.ReadExisting();
			Fault = _Drv.ExecCmd("Ggid", out vals);
			// Only this second reply is kept in Fault and vals; the "Ggid" reply is overwritten.
			Fault = _Drv.ExecCmd("ggid", out vals);
			Log("Gid", vals);
			if (Fault.IfTerminator())
			{
				int cttype = 0;;
				if (vals.StartsWith("gid"))
				{
					String[] vs = vals.Split(',');
					// Field use: vs[2] becomes RAN, vs[3] the version, vs[4] the serial number,
					// vs[5] the type code and vs[6] the ConvertToInteger option.
					if (vs.Length >= 7)
					{
						if (vs[1].Contains("CTT1"))
						{
							ParameterHandling.GetValue(vs[5], ref cttype);
							Device.Equip.CT1Type = CTTypes.FindType(cttype);
							switch (Device.Equip.CT1Type.Code)
							{
							case CTTypes.eTypes.CTT1:
							case CTTypes.eTypes.CTT1Rack:
								Device.Equip.RAN = vs[2];
								// SN is cleared first; if vs[4] is not a valid Int32, the raw text
								// is stored as SN instead.
								try {Device.Equip.SN = ""; Device.Equip.iSN = Convert.ToInt32(vs[4]);Device.Equip.SN = Device.Equip.strSN;}
								catch {Device.Equip.SN = vs[4];}
								Device.Equip.Name = "CTT1";
								Version ver;
								ParameterHandling.GetValue(vs[3], out ver);
								Device.Equip.Vers = ver;
								int cvert = 0;
								ParameterHandling.GetValue(vs[6], ref cvert);
								Device.Options.ConvertToInteger = cvert;
								break;
							// NoDeviceFound and any other code both end as CTTypes.unkn.
							case CTTypes.eTypes.NoDeviceFound:
								Device.Equip.CT1Type = CTTypes.unkn;
								break;
							default:
								Device.Equip.CT1Type = CTTypes.unkn;
								break;
							}
						}
					}
				}
				// device type is parsed, now check device firmware
				if (_Drv.ExecCmd("ggv", out vals).IfTerminator())
				{
					String[] vs = vals.Split(',');
					// vs[0] is skipped; fields 1 to 4 give name, RAN, version and serial number.
					if (vs.Length >= 5)
					{
						ParameterHandling.GetValue(vs[1], ref Device.FWMain.Name);
						ParameterHandling.GetValue(vs[2], ref Device.FWMain.RAN);
						Version ver;
						ParameterHandling.GetValue(vs[3], out ver);
						Device.FWMain.Vers = ver;
						ParameterHandling.GetValue(vs[4], ref Device.FWMain.iSN);

					}
				}
			}
		}
	}
}
