/*
 * Drives serial communication with a target controller for flash loading: it opens and closes the
 * port, sends strings byte by byte and polls for a fixed count of reply bytes with a timeout. Each
 * instance owns an IMotHex image built from the controller's flash size or an explicit size and
 * offset, and forwards progress to the static Loader.OnProgress. OpenCom must precede SendString
 * and RecData, which use the port directly.
 */
using System;
using System.IO.Ports;
using System.Threading;

namespace Peldetix.Device.Driver.Flash
{
    public class RXLoader_RX210 : ILoader
    {
        public void OnEventProgress(int Progress)
        {
            Loader.OnProgress(this, new ProgressEventArgs(Progress));
        }
        public IMotHex data { get; set; }
        /// <summary>
        /// Port und uC der diesem Port zugeordent ist.
        /// </summary>
        public SerialPort ser;
        public TargetController H8Board;
        /// <summary>
        /// Modifiziertes Constructor
        /// </summary>
        /// <param name="_ser">Port der kommuniziert werden soll</param>
        /// <param name="_ctr">uC zu diesem Port</param>
        public RXLoader_RX210(SerialPort _ser, TargetController _ctr)
        {
            ser = _ser;
            // 0 minus the flash size wraps in unsigned arithmetic, e.g. 0x40000 gives 0xFFFC0000,
            // so the image range ends at the top of the 32-bit address space.
            data = new MotHex(_ctr.FlashSize, (0 - (UInt32)_ctr.FlashSize), 256);
            H8Board = _ctr;
        }

        public RXLoader_RX210(SerialPort _ser, TargetController _ctr, UInt32 _Size, UInt32 _Offset)
        {
            ser = _ser;
            data = new MotHex(_Size, _Offset, 256);
            H8Board = _ctr;
        }

        public void DownloadA20Prog()
        {
        }
        public strLoaderInfo Info { get; set; }

        public bool GetInfo()
        {
            return false;
        }

        public bool GetInfo(TinyBootloader ldr)
        {
            Byte[] ba = new Byte[16];
            for (int i = 0; i < ba.Length; i++)
            {
                // Reads 16 bytes from index 0x30 of the other loader's image; Arr must hold at
                // least 0x40 bytes or this throws. Returns true in every other case.
                ba[i] = ldr.data.Arr[0x30 + i];
            }
            return true;
        }

        public void LoadInfo(Byte[] Resp)
        {
            // Resp is not read; Info becomes an all-zero record with an empty name and version
            // 0.0.0.0.
            strLoaderInfo info = new strLoaderInfo();
            info.Offset = 0;
            info.NoProg = 0;
            info.Vers = new System.Version(0, 0, 0, 0);
            info.QuartzFreq = 0;
            info.Baudrate = 0;
            info.cName = string.Empty;
            info.b1 = 0;
            info.b2 = 0;
            info.b3 = 0;
            info.b4 = 0;
            Info = info;
        }

        /// <summary>
        /// öffnen der Kommunikation
        /// </summary>
        public void OpenCom()
        {
            // An already open port is left as is, without raising DTR and RTS or the 100 ms wait.
            if (!ser.IsOpen)
            {
                ser.Open();
                ser.DtrEnable = true;
                ser.RtsEnable = true;
                Thread.Sleep(100);
            }
        }
        /// <summary>
        /// Schliessen der Kommuniktion
        /// </summary>
        public void CloseCom()
        {
            if (ser.IsOpen)
            {
                ser.Close();
            }
        }

        /// <summary>
        /// String-Byteweise senden
        /// </summary>
        /// <param name="str">String wird als byte-Strom gesendet</param>
        public void SendString(String str)
        {
            Byte[] ba = new Byte[str.Length];
            for (int i = 0; i < ba.Length; i++)
            {
                // Only the low 8 bits of each character are sent, one byte per Write call, reusing
                // the first array slot.
                ba[0] = (Byte)(str[i] & 0xFF);
                ser.Write(ba, 0, 1);
            }
            // Waits one millisecond per character after sending.
            System.Threading.Thread.Sleep(str.Length);
        }

        /// <summary>
        /// Empfange Daten + Blockweise transfer. (Wg. Check)
        /// </summary>
        /// <param name="Data"></param>
        /// <param name="Count"></param>
        /// <param name="timeOut"></param>
        public bool RecData(out Byte[] Data, int Count, int timeOut)
        {
            Boolean Error = false;
            Data = new Byte[Count];
            int avail;
            do
            {
                // Each pass sleeps about 1 ms and decrements timeOut, so timeOut counts polls, not
                // exact milliseconds.
                System.Threading.Thread.Sleep(1);
                timeOut--;
                avail = ser.BytesToRead;
                if (timeOut <= 0)
                {
                    /* Transfer Ende*/
                    Error = true;
                }
            } while ((avail < Count) && !Error);
            // After a timeout fewer than Count bytes may be read and the rest of Data stays zero;
            // the method returns true on timeout and false when Count bytes arrived.
            for (int i = 0; i < Math.Min(avail, Count); i++)
            {
                Data[i] = (Byte)ser.ReadByte();
            }
            // Bytes beyond Count still in the input buffer are dropped here.
            ser.DiscardInBuffer();
            return Error;
        }
    }
}
