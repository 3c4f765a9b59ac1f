using System;
using System.IO.Ports;
using System.Threading;

namespace Peldetix.Device.Driver.Flash
{
    /// <summary>
    /// Boot-Mode-Programmierung des RX660, nach dem RX210-Ablauf: Verbindungsaufbau (00h-Folge, 55h),
    /// die CPU meldet sich mit C1h statt E6h; dann dieselben Befehle (20h/10h, 21h/11h, 3Fh, 40h, 4Fh,
    /// 43h, 50h) über die belegten 256-Byte-Blöcke des Flashbereichs.
    /// </summary>
    public class RXBootloader_RX660 : RXBootloader_RX210, IBootloader
    {
        /// <summary>
        /// Antwort der CPU auf 55h im Boot-Mode
        /// </summary>
        public enum eBootloaderStart
        {
            NoAnswer,
            RX210,
            RX660,
        }

        private const int ConnectBaudrate = 19200;

        public RXBootloader_RX660(SerialPort _ser, TargetController _ctr)
            : base(_ser, _ctr)
        {
        }

        /// <summary>
        /// Verbindungsaufbau mit dem Boot-Mode der CPU (19200 8N1) und Erkennung der CPU an der
        /// Antwort auf 55h: E6h = RX210, C1h = RX660.
        /// </summary>
        /// <param name="ser">Port, auf dem die CPU im Boot-Mode wartet</param>
        public static eBootloaderStart BootLoaderStart(SerialPort ser)
        {
            if (ser.IsOpen)
                ser.Close();
            ser.BaudRate = ConnectBaudrate;
            ser.Parity = Parity.None;
            ser.Open();

            byte[] Cmd3F = { 0x3F, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0xFD, };
            ser.DiscardInBuffer();
            ser.ReadTimeout = 100;
            int TryCount = 5;
            do
            {
                TryCount--;
                if (TryCount < 0)
                    return eBootloaderStart.NoAnswer;
                ser.Write(Cmd3F, 0, Cmd3F.Length);
                Thread.Sleep(10);
            } while (ser.BytesToRead == 0);
            int txResponse = 0xFF;
            while (ser.BytesToRead > 0)
                txResponse = ser.ReadByte();
            if (txResponse != 0x00)
                return eBootloaderStart.NoAnswer;

            ser.Write(new byte[] { 0x55 }, 0, 1);
            Thread.Sleep(20);
            try
            {
                txResponse = ser.ReadByte();
            }
            catch (TimeoutException)
            {
                return eBootloaderStart.NoAnswer;
            }
            switch (txResponse)
            {
                case 0xE6: return eBootloaderStart.RX210;
                case 0xC1: return eBootloaderStart.RX660;
                default: return eBootloaderStart.NoAnswer;
            }
        }

        /// <summary>
        /// Load and run FlashLoader Application (RX660)
        /// </summary>
        /// <param name="showData"></param>
        /// <param name="myData">Image als MotHexRX (RXLoader_RX660.data)</param>
        public new void LoadFlashLoader(ShowData showData, IMotHex myData)
        {
            this.sd = showData;
            this.ser.DiscardInBuffer();
            this.CloseCom();

            this.sd.Add("FW: " + myData.RXVersion.Name + "," + myData.RXVersion.RAN + "," + (myData.RXVersion.Vers / 100).ToString() + "." + (myData.RXVersion.Vers % 100).ToString("D02"));

            switch (BootLoaderStart(ser))
            {
                case eBootloaderStart.RX660:
                    sd.Add("CPU Detected: RX660");
                    break;
                case eBootloaderStart.RX210:
                    sd.Add("CPU Detected: RX210");
                    throw new System.Exception("Err 3 Wrong CPU RX210");
                default:
                    FastTransfer = false;
                    throw new System.Exception("Err 1 Could not Start BootLoader");
            }

            //device code selection
            if (!this.deviceSel(this.supportetDevInq()))
                throw new System.Exception("Err 4 Device selection failed");
            //-- clock mode selection
            if (!this.clkModeSel_cmd(this.clkModeInq()))
                throw new System.Exception("Err 5 Clock mode selection failed");
            //-- new bitrate selection
            if (!newBitRateSel(FastTransfer ? H8Board.SP_Transfer.Baudrate : ConnectBaudrate))
                throw new System.Exception("Err 6 New bit rate not confirmed");

            //-- Progr./Erasure State Transition command
            this.progErasureStateTransition_Cmd();
            this.bootProgStatusInq();
            this.userDataAreaProgSel();
            this.bootProgStatusInq();

            //-- Programming with 256byte pages über den ganzen Flashbereich
            MotHexRX mot = (MotHexRX)myData;
            TargetController.sFlashBlock area = H8Board.GetFlashArea;
            uint blocks = area.Size / mot.BlockSize;
            int UsedBlocks = 0;
            for (uint cnt = 0; cnt < blocks; cnt++)
            {
                uint wrAdr = area.Start + cnt * mot.BlockSize;
                bool used = mot.IfBlockUsed(wrAdr);
                ProgrammProgress(cnt, wrAdr, used, mot.BlocksPerLine);
                if (used)
                {
                    this._256ByteProg(wrAdr, mot.GetBlock(wrAdr));
                    UsedBlocks++;
                    this.OnEventProgress(100 * UsedBlocks / mot.UsedBlocks);
                }
            }
        }
    }
}
