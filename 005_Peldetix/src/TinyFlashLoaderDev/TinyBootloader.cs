/*
 * Prepares a 0x0800-byte bootloader image placed at 0xF780 and uploads it to the target over the
 * shared serial port. The image is read from an embedded resource, and SetParameter patches the
 * transfer baud rate and quartz frequency into its 16-byte info record at buffer offset 48.
 * StartBootLoader can send commands at the PSOC line settings to put the board into boot mode.
 * LoadFlashLoader then opens the port at a crystal-dependent rate and pushes the first 1904 bytes
 * through an echo handshake. Each step changes parity and baud rate on the one SerialPort, so the
 * calls depend on each other's port settings.
 */
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.IO.Ports;
using System.Threading;

namespace TinyFlashLoaderDev
{
    public class TinyBootloader : TinyLoader, IBootloader
    {
        public void reset(ShowData sd)
        {
        }

        /// <summary>
        /// The base loader gets a 0x0800-byte buffer at offset 0xF780, but LoadFlashLoader sends
        /// only its first 1904 bytes.
        /// </summary>
        public TinyBootloader(SerialPort _ser,TargetController _ctr) : base(_ser,_ctr,0x0800,0xF780)
        {
        }

        public void SetParameter()
        {
            // Baud rate divided by 10 goes big-endian into Arr[54..55], and the frequency in kHz
            // goes into Arr[52..53], matching the layout LoadInfo decodes from offset 48. For
            // example, 9600 baud gives 960 = 0x03C0, and 16 MHz gives 16000 = 0x3E80. Values above
            // 655350 baud or 65.535 MHz lose their upper bits.
            int Baudrate = H8Board.SP_Transfer.Baudrate;
            data.Arr[54] = (byte)((Baudrate / 10 >> 8) & 0xFF);
            data.Arr[55] = (byte)((Baudrate / 10 >> 0) & 0xFF);
            data.Arr[52] = (byte)((H8Board.QuartzFrequency / 1000 >> 8) & 0xFF);
            data.Arr[53] = (byte)((H8Board.QuartzFrequency / 1000 >> 0) & 0xFF);
        }

        public StreamReader GetBootLoader()
        {
            Assembly a = Assembly.GetExecutingAssembly();
            // If no resource has this exact name, GetManifestResourceStream returns null and the
            // StreamReader constructor throws ArgumentNullException.
            return new StreamReader(a.GetManifestResourceStream("TinyFlashLoaderDev.A20.tlf1_bl.a20"));
        }

        public void LoadBootLoaderFromResources(ShowData sd)
        {
            data.LoadFlashData(GetBootLoader(), data.DataOffset);

            if (sd != null)
            {
                sd.ShowUsedBlocks(data);

                // Arr[51] is byte 3 of the info record at offset 48, holding the major version in
                // the high nibble and the minor in the low nibble; for example, 0x12 prints as
                // "1.02".
                int blVers = data.Arr[51];
                sd.Add(string.Format("TLF1_BL.A20 loaded. Version {0}.{1:D02}", blVers / 0x10, blVers % 16));
            }
        }



        public void StartBootLoader()
        {
            // Nothing is sent unless the board starts its boot ROM through reset; in other start
            // modes this method does nothing.
            if (H8Board.BootloaderStart == TargetController.StartMode.toBootROMByResetH)
            { 
                if (!string.IsNullOrEmpty(H8Board.Cmd_StartBoot0))
                {
                    ser.Write(H8Board.Cmd_StartBoot0);
                    // Waits 1 ms per character plus 100 ms, then discards whatever the board sent
                    // back so it cannot be mistaken for a later reply.
                    Thread.Sleep(H8Board.Cmd_StartBoot0.Length + 100);
                    ser.ReadExisting();
                }                

                SendPSOCCommand(H8Board.Cmd_StartBoot);
            }
        }

        /// <summary>
        /// Sends a command at the PSOC parity and baud, then switches to the device settings and
        /// opens the port. The saved settings are restored only when sending throws; on success the
        /// port ends on SP_Device settings. A null or empty command changes nothing.
        /// </summary>
        public void SendPSOCCommand(string cmd)
        {
            TargetController.SerParameter sp;
            if (cmd == null || cmd.Length == 0) return;

            sp.Parity = ser.Parity;
            sp.Baudrate = ser.BaudRate;

            ser.Parity = H8Board.SP_PSOC.Parity;
            ser.BaudRate = H8Board.SP_PSOC.Baudrate;
            Thread.Sleep(20);

            try
            {

                // Allows about 10 bit times per character in milliseconds plus a 10 ms margin. For
                // example, 4 characters at 9600 baud give 40000/9600 = 4 after integer division,
                // so the wait is 14 ms.
                uint iDelay = (uint)(10000 * cmd.Length / ser.BaudRate) + 10;

                SendString(cmd);
                Thread.Sleep((int)iDelay);

            }
            catch (System.Exception ex)
            {
                CloseCom();

                ser.Parity = sp.Parity;
                ser.BaudRate = sp.Baudrate;
                throw ex;
            }
            ser.BaudRate = H8Board.SP_Device.Baudrate;
            ser.Parity = H8Board.SP_Device.Parity;
            Thread.Sleep(20);

            // OpenCom opens the port only when it is closed; a port that is still open keeps
            // running with the settings changed in place.
            OpenCom();
        }


        /// <summary>
        /// Both overloads with arguments ignore them and run the parameterless upload.
        /// </summary>
        public void LoadFlashLoader(ShowData sd, MotHex mHex)
        {
            LoadFlashLoader();
        }

        public void LoadFlashLoader(ShowData sd)
        {
            LoadFlashLoader();
        }

        /// <summary>
        /// Handshake order: a 0x00 sync is echoed as 0x00, then 0x55 is answered by 0xAA, then two
        /// size bytes are echoed. After that, each data byte is echoed one step behind, and the
        /// upload ends with the last echo and a final 0xAA.
        /// </summary>
        public void LoadFlashLoader()
        {
            byte[] snd = new byte[2];
            int tim;
            int adr;
            uint upper;

            if (pb != null)
            {
                pb.Maximum = 1904;
                pb.Minimum = 0;
            }

            CloseCom();

            // The line speed follows the crystal: above 16 MHz it is 19200, above 8 MHz up to 16
            // MHz it is 9600, and otherwise 4800. Exactly 16 MHz therefore uses 9600.
            if (H8Board.QuartzFrequency > 16000000)
                ser.BaudRate = 19200;
            else if (H8Board.QuartzFrequency > 8000000)
                ser.BaudRate = 9600;
            else
                ser.BaudRate = 4800;

            ser.Parity = Parity.None;
            OpenCom();

            int rec0 = 255;

            int timeout_l = ser.ReadTimeout;
            tim = 100;

            snd[0] = 0x00;
            ser.ReadExisting();

            // A 70 ms timeout applies to every echo read; the original value is put back only in
            // the last line, which any exception thrown earlier skips.
            ser.ReadTimeout = 70;

            // Sends 0x00 about every 4 ms, up to 100 times (at least 400 ms), until any byte
            // arrives; that first byte must be 0x00.
            do
            {
                ser.Write(snd, 0, 1);
                System.Threading.Thread.Sleep(4);

                tim = tim - 1;
                if (tim <= 0)
                    throw new System.Exception("Err 1 Could not Start BootLoader");
            } while ((ser.BytesToRead == 0));

            rec0 = ser.ReadByte();

            if (rec0 != 0x00)
                throw new System.Exception("Err 2 Could not Start BootLoader");

            snd[0] = 0x55;

            rec0 = 0;
            ser.Write(snd, 0, 1);

            tim = 1000;

            // Allows up to 1000 polls of at least 10 ms each, so at least 10 s, for the reply to
            // 0x55; the reply must be 0xAA.
            do
            {
                System.Threading.Thread.Sleep(10);
                tim = tim - 1;
                if (tim <= 0)
                    throw new System.Exception("Err 3 Could not Erease Flash BootLoader");
            } while ((ser.BytesToRead == 0));
            rec0 = ser.ReadByte();

            if (rec0 != 0xAA)
                throw new System.Exception("Err 4 Boot Erase Error");


            // 1904 = 0x0770 is sent as 0x07 then 0x70, and each byte must be echoed; it matches
            // the progress bar maximum.
            upper = 1904;

            snd[0] = (byte)((upper >> 8) & 0xFF);
            snd[1] = (byte)(upper & 0xFF);

            ser.Write(snd, 0, 2);

            if ((int)ser.ReadByte() != (int)snd[0] || ser.ReadByte() != (int)snd[1])
                throw new System.Exception("Err 6 Echo Back Size wrong");

            // Sending byte 0 first keeps the target one byte behind: each loop pass sends Arr[adr]
            // and then expects the echo of Arr[adr-1]. For example, at adr=1 it sends Arr[1] and
            // checks Arr[0].
            ser.Write(data.Arr, 0, 1);

            for (adr = 1; adr < (int)upper; adr++)
            {
                ser.Write(data.Arr, adr, 1);
                try
                {
                    rec0 = ser.ReadByte();
                }
                catch (System.Exception ex)
                {
                    throw new System.Exception(string.Format("Err 7 Send Bootloader  {0:X4}", adr), ex);
                }
                if ((int)rec0 != (int)data.Arr[adr - 1])
                    throw new System.Exception("Err 8 EchoBack Prog");

                // The bar moves every 128 bytes, at adr 128, 256 and so on.
                if ((pb != null) && ((adr & 0x7F) == 0))
                    pb.Value = adr;
            }

            // After the loop adr equals upper, so this compares the echo with Arr[1903], which is
            // the last byte actually sent.
            rec0 = (ser.ReadByte());
            if ((int)rec0 != (int)data.Arr[adr - 1])
                throw new System.Exception("Err 8 Echoback Prog");

            // The 0xAA after the final echo confirms the upload is complete.
            rec0 = (ser.ReadByte());
            if ((int)rec0 != 0xAA)
                throw new System.Exception("Err 9 0xAA Reception");

            ser.ReadTimeout = timeout_l;
        }
    }
}
