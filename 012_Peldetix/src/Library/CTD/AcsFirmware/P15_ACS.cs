/*
 * Runs a firmware update of a device with a bootloader through the serial driver of a
 * DeviceControlDev. The constructor puts the device into pass-through mode with "Tsilent", "Ogva"
 * and "Twacsupdate", then sends "L?V". Dispose leaves that mode by resetting the Main and OOC
 * CPUs. The command methods send bootloader commands (enter boot, erase, buffer transfer, write)
 * and look for "OK", and in some cases "*0", in the reply. FirmWareUpdate reports failure as
 * false, while the other command methods throw on an error reply.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using Peldetix.Library.SerialDriver;
using Peldetix.Library.CTD.Devices;
using System.IO.Ports;

namespace Peldetix.Library.CTD.AcsFirmware
{
    public class P15_ACS : IDisposable
    {
        private DeviceControlDev _dev;
        private string Rcv;

        /// <summary>
        /// This gives access to the raw SerialPort for discarding buffers and writing bytes outside
        /// ExecCmd.
        /// </summary>
        SerialPort m_CSSerial { get { return _dev._Drv.SerPort.SerPort; } }

        public P15_ACS(DeviceControlDev device)
        {
            _dev = device;
            OOC_Bypass();

            string Rcv;
            _dev._Drv.ExecCmd("L?V", out Rcv, 1000);
        }

        public void Dispose()
        {
            OOC_EndBypass();
        }
        ~P15_ACS()
        {
        }

        #region bypass

        /// <summary>
        /// Discards pending input before sending the three commands. After a 100 ms pause it
        /// discards input again, so that late replies are not read as answers to later commands.
        /// </summary>
        private bool OOC_Bypass()
        {
            string Rcv = "";
            bool bRes = false;
            _dev._Drv.SerPort.SerPort.DiscardInBuffer();
            _dev._Drv.RecData(out Rcv);
            if (!_dev._Drv.ExecCmd("Tsilent").IfOk()) bRes = true;
            if (!_dev._Drv.ExecCmd("Ogva", out Rcv).IfTerminator()) bRes = true;

            GALDAVIK_Responds RSP = _dev._Drv.ExecCmd("Twacsupdate", out Rcv);
            if (!RSP.IfTerminator()) bRes = true;

            Thread.Sleep(100);
            _dev._Drv.SerPort.SerPort.DiscardInBuffer();
            return false;
        }

        private void OOC_EndBypass()
        {
            _dev.PSOCReset_CPU(DeviceControlDev.eCAPOCPU.Main);
            _dev.PSOCReset_CPU(DeviceControlDev.eCAPOCPU.OOC);
            
        }

        #endregion 

        #region commands

        public void ClearSerialPort()
        {
            m_CSSerial.DiscardInBuffer();
            m_CSSerial.DiscardOutBuffer();
        }
        /// <summary>
        /// Sends "LFup", then repeats "L?I" until the reply is anything other than exactly "Err",
        /// and returns that reply.
        /// </summary>
        public string Reset()
        {
            ClearSerialPort();
            string Rcv;
            _dev._Drv.ExecCmd("LFup", out Rcv, 100);
            int TrialsCount = 0;
            Thread.Sleep(100);
            do
            {
                _dev._Drv.ExecCmd("L?I", out Rcv, 100);
                TrialsCount++;
            }
            while (Rcv == "Err");
            return Rcv;
        }
        /// <summary>
        /// Sends "LFup" with a 2 s timeout. If the reply contains the bootloader banner, it stores
        /// the banner in version and sends "boot". Returns true only if the reply to "boot"
        /// contains "OK" or "*0".
        /// </summary>
        public bool FirmWareUpdate(ref string version)
        {
            version = "";
            try
            {
                ClearSerialPort();
                _dev._Drv.ExecCmd("LFup", out Rcv, 2000);
                if (Rcv.Contains("EMCt BOOTLoader"))
                {
                    version = Rcv;
                    _dev._Drv.ExecCmd("boot", out Rcv, 100);
                    if (Rcv.Contains("OK") || Rcv.Contains("*0"))
                        return true;
                }                
                return false;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Sends one "err &lt;decimal address&gt;" per page. Example: start 0, stop 2048, pagesize
        /// 512 sends "err 0", "err 512", "err 1024" and "err 1536". It throws on the first reply
        /// that contains neither "OK" nor "*0".
        /// </summary>
        public void UserCodeErase(ushort start, ushort stop, ushort pagesize)
        {

            string Rcv;
            ushort i;
            for (i = start; i < stop; i = (ushort)(i + pagesize))
            {
                m_CSSerial.DiscardInBuffer();
                _dev._Drv.ExecCmd("err " + i.ToString(), out Rcv, 2500);
                if (!Rcv.Contains("OK") && !Rcv.Contains("*0"))
                {
                    throw new Exception("UserCodeErase(); Error -> answer: " + Rcv + " Address" + i.ToString());
                }
            }

        }

		public void FirstPageErase()
		{
            //erase first page to protect from coping corrupt programm in minutes 
		    m_CSSerial.DiscardInBuffer();
		    string Rcv;
		    _dev._Drv.ExecCmd("err 0", out Rcv, 2500);
		    if (!Rcv.Contains("OK"))
             {
			     throw new Exception("FirstPageErase(); Error -> answer: " + Rcv);
             }
		}

        /// <summary>
        /// The address is sent in decimal but shown in hex in the error text. Only "OK" is accepted
        /// here.
        /// </summary>
        public void WriteBuffer(ushort add) 
        {
            m_CSSerial.DiscardInBuffer();
            string Rcv;
            _dev._Drv.ExecCmd("wr " + add.ToString(), out Rcv, 2500);
            if (!Rcv.Contains("OK"))
            {
                throw new Exception(String.Format("WriteBuffer(); Error: '{0}' adr:{1:x4} ", Rcv, add));
            }
        }
        /// <summary>
        /// Sends a line of spaces plus a CR, at most 35 times with a 20 ms timeout each, and stops
        /// at the first reply containing "Err".
        /// </summary>
        public void ACSRecover()
        {
            for (int i = 0; i < 35; i++)
            {
                string Rcv;
                _dev._Drv.ExecCmd("        \r", out Rcv, 20);
                if (Rcv.Contains("Err"))
                    break;
            }

        }
        /// <summary>
        /// The checksum is the 16-bit sum of all bytes, wrapping modulo 65536. Example: bytes
        /// {0x01, 0x02, 0xFF} give 258, so the command is "buf 258". If the device rejects that
        /// command, ACSRecover runs before the exception is thrown.
        /// </summary>
        public void SendBuffer(byte[] buffer)
        {
            string Rcv;
            var checksum = (ushort)0;
            for (var i = 0; i < buffer.Length; i++)
            {
                checksum = (ushort)(checksum + buffer[i]);
            }
            m_CSSerial.DiscardInBuffer();
            string cmdstr = "buf " + checksum;
            _dev._Drv.ExecCmd(cmdstr, out Rcv, 100);
            if (!Rcv.Contains("OK"))
            {
                ACSRecover();
                throw new Exception("SendBuffer(); Error -> answer: " + Rcv);
            }

            m_CSSerial.DiscardInBuffer();
            // The raw bytes bypass ExecCmd. After 200 ms everything received is checked: "OK"
            // returns, "Err" throws "ChkSum", and any other reply also returns without an
            // exception.
            m_CSSerial.Write(buffer, 0, buffer.Length);
            Thread.Sleep(200);
            Rcv = m_CSSerial.ReadExisting();
            if (Rcv.Contains("OK"))
            {
                return;
            }
            else if (Rcv.Contains("Err"))
            {
                throw new Exception(String.Format("ChkSum"));
            }
        }
        #endregion
    }

}
