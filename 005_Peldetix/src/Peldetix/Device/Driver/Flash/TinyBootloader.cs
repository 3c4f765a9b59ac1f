/*
 * Builds a bootloader image from an embedded resource and streams it to a target board over a
 * serial port. It then hands the port back to TinyLoader's command protocol. The image is read
 * into the inherited data buffer, where SetParameter patches in the board's baud rate and quartz
 * frequency and LoadFlashLoader sends it byte by byte with echo checks. StartBootLoader may first
 * send a start command using separate PSOC port settings. The serial port settings are shared
 * state: these methods change baud rate and parity and close and reopen the port, so callers see
 * ser changed afterwards.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Threading;

namespace Peldetix.Device.Driver.Flash
{
    public class TinyBootloader : TinyLoader, IBootloader
    {
        public void reset(ShowData sd)
        {
        }

        /// <summary>
        /// The bootloader image buffer is 0x800 bytes at offset 0xF780, unlike the base
        /// constructor's whole-flash buffer starting at 0.
        /// </summary>
        public TinyBootloader(SerialPort _ser, TargetController _ctr) : base(_ser, _ctr, 0x800, 0xF780) 
        { 
        }

        public void SetParameter()
        {
            int i = H8Board.SP_Transfer.Baudrate;
            // Baud rate is stored divided by 10 as a big-endian 16-bit value in bytes 54–55, e.g.
            // 19200 → 1920 = 0x0780 → 0x07, 0x80; bytes 48–63 form the info block
            // GetInfo(TinyBootloader) decodes, so this lands in its baud-rate field.
            data.Arr[54] = (byte)((i / 10) >> 8);
            data.Arr[55] = (byte)((i / 10) & 0xFF);
            // Quartz frequency is stored in kHz in bytes 52–53, e.g. 16 000 000 → 16000 = 0x3E80;
            // 16 bits limit it to 65 535 kHz.
            data.Arr[52] = (byte)((H8Board.QuartzFrequency/1000) >> 8);
            data.Arr[53] = (byte)((H8Board.QuartzFrequency/1000) & 0xFF);
        }

        public StreamReader GetBootLoader()
        {
            // Returns null when the named resource is not embedded in the assembly.
            Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("TinyFlashLoaderDev.A20.tlf1_bl.a20");
            if (s != null)
                return  new StreamReader(s);

            return null;
        }
 
        public void LoadBootLoaderFromResources(ShowData sd)
        {
            data.LoadFlashData(GetBootLoader());
            if (sd != null)
            {
                data.ShowUsedBlocks(sd.Add, H8Board.GetFlashArea.Start, H8Board.GetFlashArea.Size);

                // Byte 0x33 (48 + 3) is the info block's version byte, with the major number in
                // the high nibble and the minor in the low nibble, e.g. 0x12 is shown as 1.02.
                int vb = data.Arr[0x33];
                sd.Add(String.Format("TLF1_BL.A20 loaded. Version {0}.{1:D02}", vb / 16, vb % 16));
            }
        }

        public void StartBootLoader()
        {
            // Only boards that start their bootloader via an RxD command get any command; for all
            // others this method does nothing.
            if (H8Board.BootloaderStart == TargetController.eBootLoaderStart.RxDCommand)
            {
                if (!string.IsNullOrEmpty(H8Board.Cmd_StartBoot0))
                {
                    ser.Write(H8Board.Cmd_StartBoot0);
                    // Waits about one millisecond per character plus 100 ms, then drops whatever
                    // came back so it is not taken for a later reply.
                    Thread.Sleep(H8Board.Cmd_StartBoot0.Length + 100);
                    ser.DiscardInBuffer();
                }
                SendPSOCCommand(H8Board.Cmd_StartBoot);
            }
        }

        public void SendPSOCCommand(string cmd)
        {
            if (string.IsNullOrEmpty(cmd))
                return;

            // The current parity and baud rate are saved only so they can be restored if sending
            // fails.
            TargetController.SerParameter sparm_tmp;
            sparm_tmp.Parity = ser.Parity;
            sparm_tmp.Baudrate = ser.BaudRate;

            ser.Parity = H8Board.SP_PSOC.Parity;
            ser.BaudRate = H8Board.SP_PSOC.Baudrate;

            Thread.Sleep(20);
            try
            {
                // Estimated transmit time in ms at about 10 bits per character plus a 10 ms
                // margin, e.g. 5 characters at 9600 baud → 50000/9600 = 5, + 10 = 15 ms.
                int b = cmd.Length * 10000 / ser.BaudRate + 10;
                SendString(cmd);
                Thread.Sleep(b);
            }
            catch (Exception exc)
            {
                // On failure the port is closed, the saved settings are restored and the exception
                // is rethrown.
                CloseCom();
                ser.Parity = sparm_tmp.Parity;
                ser.BaudRate = sparm_tmp.Baudrate;
                throw;
            }
            // On success the port gets the board's device settings, not the saved ones, and is
            // reopened.
            ser.BaudRate = H8Board.SP_Device.Baudrate;
            ser.Parity = H8Board.SP_Device.Parity;

            Thread.Sleep(20);
            OpenCom();
        }

        /// <summary>
        /// Both overloads ignore their arguments.
        /// </summary>
        public void LoadFlashLoader(ShowData sd, IMotHex mHex)
        {
            LoadFlashLoader();
        }

        public void LoadFlashLoader(ShowData sd)
        {
            LoadFlashLoader();
        }

        public void LoadFlashLoader()
        {
            CloseCom();

            // Speed follows the quartz: above 16 MHz gives 19200, above 8 MHz gives 9600, anything
            // else gives 4800. Exactly 16 MHz gives 9600.
            if (H8Board.QuartzFrequency > 16000000 )    
                ser.BaudRate = 19200;
            else if  ((H8Board.QuartzFrequency > 8000000))
                ser.BaudRate = 9600;
            else 
                ser.BaudRate = 4800;
        
            ser.Parity = Parity.None;
            OpenCom();

            int i;
            byte[] Buffer = new byte[2];
            int timeout = ser.ReadTimeout;
            int TimeOuts = 100;
            Buffer[0] = 0x00;
            ser.DiscardInBuffer();
            // This 70 ms read timeout bounds every ReadByte below, so a silent target raises a
            // TimeoutException.
            ser.ReadTimeout = 70;
            // Sends 0x00 about every 4 ms, at most 100 times, until any byte arrives; that first
            // reply must be 0.
            do
            {
                ser.Write(Buffer, 0, 1);
                Thread.Sleep(4);
                --TimeOuts;
                if (TimeOuts <= 0)
                    throw new Exception("Err 1 Could not Start BootLoader");
            } while (ser.BytesToRead == 0);
            i = ser.ReadByte();
            if (i != 0)
                throw new Exception("Err 2 Could not Start BootLoader");

            // The 0x55 byte must be answered with 0xAA within about 1000 polls of 10 ms.
            Buffer[0] = 0x55;
            ser.Write(Buffer, 0, 1);
            TimeOuts = 1000;
            do
            {
                Thread.Sleep(10);
                --TimeOuts;
                if (TimeOuts <= 0)
                    throw new Exception("Err 3 Could not Erease Flash BootLoader");
            } while (ser.BytesToRead == 0);
            i = ser.ReadByte();
            if (i != 0xAA)
                throw new Exception("Err 4 Boot Erase Error");

            int Size=0x770;           //die erste Adresse wird separat geschickt
            // The length 0x770 is sent big-endian (0x07, 0x70) and both bytes must be echoed back
            // unchanged.
            Buffer[0] = (byte)( Size >> 8  );
            Buffer[1] = (byte)( Size & 0xFF) ;
            ser.Write(Buffer, 0, 2);
            if (ser.ReadByte() != Buffer[0])
            {
                throw new Exception("Err 6 Echo Back Size wrong");
            }
            if (ser.ReadByte() != Buffer [1])
            {
                throw new Exception("Err 6 Echo Back Size wrong");
            }

            // The transfer runs one byte ahead: byte 0 is written first, and each later write is
            // followed by reading the echo of the previous byte, hence the comparison with
            // Arr[n-1].
            ser.Write(data.Arr, 0, 1);
            for (int n = 1; n < Size; n++)
            {
                ser.Write(data.Arr, n, 1);
                try
                {
                    i = ser.ReadByte();
                }
                catch(Exception exc)
                {
                    throw new Exception(String.Format( "Err 7 Send Bootloader  {0:X4}", n),  exc);
                }
                if (i!= data.Arr[ n-1 ])
                {
                    throw new Exception("Err 8 EchoBack Prog");
                }
                // Reports progress every 128 bytes. 1904 equals 0x770, so this is a percentage of
                // Size, e.g. n = 1024 → 53.
                if (( n & 0x7F) == 0)
                    OnEventProgress(100 * n / 1904);
            }
            // The echo of the last byte and then a final 0xAA complete the transfer.
            i = ser.ReadByte();
            if (i != data.Arr[Size - 1])
                throw new Exception("Err 8 Echoback Prog");
            i = ser.ReadByte();
            if (i != 0xAA)
                throw new Exception("Err 9 0xAA Reception");
            ser.ReadTimeout = timeout;
        }
    }
}
