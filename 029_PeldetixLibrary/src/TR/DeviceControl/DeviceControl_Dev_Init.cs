using System;
using System.Text;
using Peldetix.Library.SerialDriver;
using Peldetix.Library.TR.Devices;

namespace Peldetix.Library.TR.DeviceControl
{
    ///<summary>
    /// Class for initializing a connected TR
    /// contains Member of the TR type, and the concerning Commands
    /// Also define Commands for CPU controller of Probes
    /// Also define methods to get information about a connected TripleRay
    /// </summary>
    public class DeviceControl_Dev_Init
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this is set when Drv is created.
        /// </summary>
        public GALDAVIK_Module Mk3_Cmd = new GALDAVIK_Module(GALDAVIK_Module.eMod.Conc, GALDAVIK_Module.eCmd.Info, "Mk3");

        private const string Cmd_ResetH8 = " \rResetH8Controller\r";

        /// <summary>
        /// Re-Sync command and message counters
        /// </summary>
        /// <param name="_Drv"></param>
        /// <param name="Repeat"></param>
        public static void ReSyncmessageCounter(GALDAVIK_SerialDriver _Drv, int Repeat)
        {
            // Each "z" is followed by one read so its reply is taken off the line; a Repeat of
            // zero or less sends nothing.
            while (Repeat-- > 0)
            {
               _Drv.SendCmd("z", true);
               string Data;               
               _Drv.RecData(out Data, 100, true);
            }
        }

        private static void Log(string cmd,string Resp) {
        }

        /// <summary>
        /// Query Version information from the device.
        /// Take type info from device name string.
        /// Return result in instance of Struct.
        /// </summary>
        public static Equipment GetMk3SysInfo0(GALDAVIK_SerialDriver _Drv)
        {
            Equipment eq = new Equipment();

            //reset counters
            ReSyncmessageCounter(_Drv, 2);
            
            //needed to be sure not incoming on H8 Board after long sequence of messages
            Log("CmdZ","");
            // The pause gives late replies time to arrive, so the flush below removes them.
            System.Threading.Thread.Sleep(20); //20 (works ok) 5 ms ok testet with timer
            
            string Response;
            GALDAVIK_Responds Res;
            int remaining = _Drv.SerPort.BytesToRead;
            if (remaining > 0) Log("BytesToRead",remaining.ToString());
            // Discards bytes still waiting, such as late "z" replies, so they are not read as the
            // answer to "?vt".
            _Drv.SerPort.ReadExisting();
            
            //get type of device
            Res = _Drv.ExecCmd("?vt", out Response);
            Log("?vt",Response);
            // Only when "?vt" answers with a terminator are version and serial number queried;
            // otherwise eq is returned as first constructed.
            if (Res.IfTerminator()) { //is a HG2S
                int tn = -1;
                ParameterHandling.GetInt(Response, ref tn); //device type number
                // Only TRMk3 and TRMk3Rack are resolved through FindType; every other number
                // yields TRTypes.unkn.
                switch ((TRTypes.eTypes)tn) {
                    case TRTypes.eTypes.TRMk3:
                    case TRTypes.eTypes.TRMk3Rack:
                        eq.TRType=TRTypes.FindType(tn);//known, hopefully just temporarily
                        break;
                    case TRTypes.eTypes.unkn: 
                        eq.TRType=(eq.TRType=TRTypes.unkn);//others
                        break;
                    default:
                        eq.TRType=(eq.TRType=TRTypes.unkn);//others
                        break;
                };

                //get Version
                Res = _Drv.ExecCmd("?v1", out Response); 
                ParameterHandling.GetString(Response,0, ref eq.DeviceName); 
                ParameterHandling.GetFloat(Response,1, ref eq.VersFW);
                Log("?v1",Response);

                //serialnumber
                Res = _Drv.ExecCmd("?vn", out Response); 
                int sn= 0;
                Log("?vn",Response);
                ParameterHandling.GetInt(Response,ref sn);
                eq.iSN = sn;
            }
            return eq;
        }

        public Equipment Equip = new Equipment(); //information about connected equipment
        public DeviceControl_Dev_Init(string ComPort) {
            //settings to try to minimize reset when opening a comm port
            SerialPort2 Port = new SerialPort2();
            Drv = new GALDAVIK_SerialDriver(Port, Mk3_Cmd);
            // Name and settings are applied before Open.
            Port.PortName = ComPort;
            PortSetting(Port); //hard to find settings that not gennerate interference

            //set up port settings and open port
            // A port that does not open leaves Equip at NoDevice, so the caller can fall back to
            // the simulation.
            try
            {
                Port.Open();
            }
            catch (Exception)
            {
            }
            //if port open, get info!
            if (Port.IsOpen) {
                //clear buffer, Needed by sync counters
                ReSyncmessageCounter(Drv, 3);
                // If the first "?v1" gets no terminator, it is sent once more and that result is
                // ignored.
                if (!Drv.ExecCmd("?v1").IfTerminator()) {
                    Drv.ExecCmd("?v1"); //Mk3 fails after PcCheck() which resets H8 board
                }
                // Do-while runs GetMk3SysInfo0 at least once and at most three times (retry 3 → 2
                // → 1 → 0), stopping early once TRType.isPresent.
                int retry = 3;
                do {
                    Equip = GetMk3SysInfo0(Drv);
                } while ((--retry) > 0 && !Equip.TRType.isPresent);
            }

            // isMark3 is tested before isTR3, so a type for which both hold gets TRMark3. This
            // also runs when the port did not open, using Equip as first constructed.
            switch (Equip.TRType.isMark3) {
                case true:
                    TRDevice = new TRMark3();
                    break;
                default:
                    switch (Equip.TRType.isTR3) {
                        case true:
                            TRDevice = new TR3();
                            break;
                        default:
                            TRDevice = new TRUnkn();
                            break;
                    }
                    break;
            }
            // The port is closed whether or not detection succeeded; Drv keeps the closed port.
            Drv.SerPort.Close();
        }
        ~DeviceControl_Dev_Init() { 
        }    

        /// <summary>
        /// from ini-file to be changed in future to Table-driven
        /// </summary>
        /// <param name="ser"></param>
        public static void PortSetting(ISerialPort2 ser)
        {
            //Parity=Even, stopBits=One, bits=8, Holding=FE
            ser.Settings(19200, System.IO.Ports.Parity.Even,
            System.IO.Ports.StopBits.One, 8, 0xFE);
        }
        public GALDAVIK_SerialDriver Drv;
        /// <summary>
        /// Reset the CPU Controller of the scale!
        /// Send: " \rResetH8Controller\r"
        /// </summary>
        public void PSOCReset_CPU()
        {
            //this could, depending on the values from this command and the firmware version running
            //cause the disconnection of the serial port!
            Drv.SendCmd(Cmd_ResetH8);
        }
        public Devices.IDevice TRDevice;
    }
}
