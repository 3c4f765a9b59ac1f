/*
 * Writes a flash image to the target over a serial bootloader protocol, one block at a time.
 * StartBootLoader can send a start string using separate port settings through SendPSOCCommand,
 * and it records a tick deadline that LoadFlashLoader waits out. LoadFlashLoader then synchronises
 * at the starting rate and checks the CPU reply. It selects the device, clock mode and bit rate,
 * enters the program/erase state and sends each used block. Every request helper writes through
 * SendCmd, which sleeps a fixed delay, then reads the reply byte by byte from the shared port and
 * clears the input buffer. The ShowData sink stored by LoadFlashLoader and the Verbose level
 * decide what is logged, so LoadFlashLoader must run before helpers that log without a null check.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;

namespace Peldetix.Device.Driver.Flash
{
    /// <summary>
    /// One instance keeps the log sink, the verbosity, the starting baud rate, the start deadline
    /// and the progress line for a programming session, alongside the port and controller passed to
    /// the base.
    /// </summary>
    public class RXBootloader_RX210 : RXLoader_RX210, IBootloader
    {


        /// <summary>
        /// High turns on detailed request and response dumps. Low or High turns on the status lines
        /// guarded by "!= Production". Only Production prints the block map in ProgrammProgress.
        /// </summary>
        public enum eVerbose
        {
            Production,
            Low,
            High,
        }




        #region Properties
        /// <summary>
        /// Set on every LoadFlashLoader call. Helpers such as uAreaInfoInq, newBitRateSel and
        /// _256ByteProg call it without a null check, so they need LoadFlashLoader to have run
        /// first.
        /// </summary>
        protected ShowData sd;
        /// <summary>
        /// Static, so one value is shared by all instances. When it is true, the bit rate step asks
        /// for the transfer baud rate instead of 19200. A failed synchronisation clears it, so
        /// later sessions on any instance stay at 19200.
        /// </summary>
        public static bool FastTransfer = true;
        /// <summary>
        /// Baud rate used to open the port for the first handshake, before newBitRateSel changes
        /// it.
        /// </summary>
        private int baudrate = 19200;       
        /// <summary>
        /// Tick count at which the target counts as started after the start command. Zero means no
        /// deadline. It is compared by subtraction, so the check still holds when
        /// Environment.TickCount wraps.
        /// </summary>
        private int RxStartedTicks;
        public eVerbose Verbose;
        /// <summary>
        /// Collects one line of the block map in ProgrammProgress and is replaced once the line is
        /// emitted.
        /// </summary>
        private StringBuilder sbProgress = new StringBuilder();
        #endregion


        //==============================================================================================
        public RXBootloader_RX210(SerialPort _ser, TargetController _ctr)
            : base(_ser, _ctr, 2048u, 63360u)
        {
            // Production keeps logging to the firmware line, the CPU line, the erase result and
            // the block map, plus any error messages.
            this.Verbose = eVerbose.Production;
        }


        #region public Method
        /// <summary>
        /// Load and run FlashLoader Application 
        /// </summary>
        /// <param name="showData"></param>
        /// <param name="myData"></param>
        //==============================================================================================
        public void LoadFlashLoader(ShowData showData, IMotHex myData)
        {
            // Kept for the helper methods that log during this session.
            this.sd = showData;

            this.ser.DiscardInBuffer();
            this.ser.ReadTimeout = 0;

            this.CloseCom();


            // Version example: Vers 105 gives "1.05", because the minor part is padded to two
            // digits.
            this.sd.Add("FW: " + myData.RXVersion.Name + "," + myData.RXVersion.RAN + "," + (myData.RXVersion.Vers / 100).ToString() + "." + (myData.RXVersion.Vers % 100).ToString("D02"));

            // The handshake always starts at the stored rate, whatever rate a previous session
            // left on the port.
            ser.BaudRate = baudrate;
            ser.Parity = (System.IO.Ports.Parity)0;                         // Parity none
            this.OpenCom();

            //-- wait until RX has started (we issda startupboot with modified timing of port-settings)
            while (this.RxStartedTicks != 0 && this.RxStartedTicks - Environment.TickCount > 0)
                System.Threading.Thread.Sleep(1);



            this.ser.DiscardInBuffer();
            int TryCount = 5;
            // Ten-byte synchronisation frame that is repeated until the target answers.
            byte[] Cmd3F = { 0x3F, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0xFD, };

            this.ser.DiscardInBuffer();
            // Bounds the ReadByte that waits for the reply to 55h, so a silent target raises a
            // timeout there.
            this.ser.ReadTimeout = 100;
            int txResponse = 0xFF;
            do
            {
                // TryCount is decremented before the check, so the frame goes out five times (at
                // counts 4 down to 0). The sixth pass throws. Each send sleeps 10 ms before
                // BytesToRead is checked.
                TryCount--;
                if (TryCount < 0)
                {
                    // Falls back to 19200 and slow transfer for later attempts before reporting
                    // the failure.
                    this.baudrate = 19200;
                    FastTransfer = false;
                    throw new System.Exception("Err 1 Could not Start BootLoader");
                }
                else
                this.SendCmd(Cmd3F, 10);
            } while (this.ser.BytesToRead == 0);
            // Drains every byte that arrived and keeps only the last one. That byte must be 00h
            // for the handshake to count.
            while (this.ser.BytesToRead > 0)
                txResponse = this.ser.ReadByte();
            if (txResponse != 0x00)
                throw new System.Exception("Err 2 Could not Start BootLoader");


            
            // The single-byte reply identifies the CPU. C1h is recognised as RX660 and rejected,
            // E6h is accepted as RX210, and any other value aborts.
            this.SendCmd(0x55, 20);
            try
            {
                // A timeout here, caused by the 100 ms read limit, becomes the "Err 3a" message
                // instead of surfacing as a TimeoutException.
                txResponse = this.ser.ReadByte();
            }
            catch
            {
                throw new System.Exception("Err 3a Rx: No answer to cmd 55h ");
            }
            if (txResponse == 0xc1)
            {
                sd.Add("CPU Detected: RX660");
                throw new System.Exception("Err 3 Wrong CPU RX660");

            }
            if (txResponse != 0xe6)
                throw new System.Exception("Err 3 host did not receive E6h ");
            else
                sd.Add("CPU Detected: RX210");

            //get device code, needed for supportetDevInq
            byte[] devCodes = this.supportetDevInq();

            //device code selection
            if (!this.deviceSel(devCodes))
                throw new System.Exception("Err 4 Device selection failed");

            //-- Supported clock modes request 
            // Response may be between 8 and 40 MHz
            byte clkMode = this.clkModeInq();

            //-- clock mode selection 
            if (!this.clkModeSel_cmd(clkMode))
                throw new System.Exception("Err 5 Clock mode selection failed");

            //-- new bitrate selection 
            if (!newBitRateSel(FastTransfer ? H8Board.SP_Transfer.Baudrate : 19200))
                throw new System.Exception("Err 6 New bit rate not confirmed");


            //-- Progr./Erasure State Transition command 
            this.progErasureStateTransition_Cmd();
            // Status is queried before and after the area selection, purely for logging. A bad
            // status does not stop programming.
            this.bootProgStatusInq();
            this.userDataAreaProgSel();
            this.bootProgStatusInq();

      
            // One buffer is reused for every block. Its length is BlockSize, and _256ByteProg
            // accepts at most 256 bytes.
            byte[] buf = new byte[myData.BlockSize];
            int UsedBlocks = 0;
            //-- Programming with 256byte pages
            for (uint cnt = 0; cnt < myData.Blocks.Length; cnt++)
            {
                // Blocks flags which blocks hold data. Unused blocks still go through
                // ProgrammProgress so the map shows gaps, but they are not sent.
                bool used = myData.Blocks[cnt];
                // Example: with BlockSize 256, block 3 starts at array index 768 and is written to
                // 768 + DataOffset in the target.
                uint adr = cnt * myData.BlockSize;
                uint wrAdr = adr + myData.DataOffset;        // = offset 
                ProgrammProgress((uint)cnt, wrAdr, myData.Blocks[cnt], myData.BlocksPerLine);

                if (used)
                {
                    for (uint i = 0; i < myData.BlockSize; i++)
                        buf[i] = (byte)myData.Arr[adr + i];
                    this._256ByteProg(wrAdr, buf);
                    UsedBlocks++;
                    // Integer percentage of used blocks sent so far. For example, 3 of 40 gives 7.
                    this.OnEventProgress(100 * UsedBlocks / myData.UsedBlocks);
                }
            }
        }


        #region Supported Devicecode Methods
        //========================================================================
        protected byte[] supportetDevInq()
        {
            // Stale bytes are cleared first so the first byte read is the reply to 20h.
            this.ser.DiscardInBuffer();
            this.SendCmd(0x20, 30);

            byte[] CpuDevCode = new byte[4];
            // The 30 ms limit applies to each ReadByte and to the reads in ReadBuf, so a short
            // reply ends in a TimeoutException.
            this.ser.ReadTimeout = 30;
            byte response = (byte)this.ser.ReadByte();
            // Reply layout: 30h, two bytes that are skipped, a count with that many device-list
            // bytes, a second count with its bytes, and a trailing checksum that is read but not
            // checked.
            if (response == 0x30)
            {
                byte tmp1 = (byte)this.ser.ReadByte();
                byte tmp2 = (byte)this.ser.ReadByte();

                byte DeviceListCount = (byte)this.ser.ReadByte();
                byte[] DevCodeList = this.ReadBuf(DeviceListCount);
                byte SuppTypeCount = (byte)this.ser.ReadByte();
                byte[] SuppDevCodes = this.ReadBuf(SuppTypeCount);

                //checksum
                this.ser.ReadByte();
                // The first four bytes of the device list are used as the device code, so the list
                // must hold at least four bytes.
                CpuDevCode[0] = DevCodeList[0];
                CpuDevCode[1] = DevCodeList[1];
                CpuDevCode[2] = DevCodeList[2];
                CpuDevCode[3] = DevCodeList[3];
                if (this.Verbose == eVerbose.High)
                {
                    string DevCode1 = Encoding.ASCII.GetString(DevCodeList, 0, DevCodeList.Length);
                    string DevCode2 = Encoding.ASCII.GetString(SuppDevCodes, 0, SuppDevCodes.Length);

                    sd.Add("supportetDevInq");
                    sd.Add("DC1:" + DevCode1);
                    sd.Add("DC2:" + DevCode2);
                    sd.Add("Device Code is: " + CpuDevCode[0] + CpuDevCode[1] + CpuDevCode[2] + CpuDevCode[3]);
                }
                // When the reply is not 30h, the array stays as allocated and is still returned;
                // deviceSel will send it unchanged.
                ser.DiscardInBuffer();
            }
            else
            {
                this.sd.Add("supportetDevInq");
                this.ShowInputBuffer(response, null);
            }
            return CpuDevCode;
        }

        //====================================================
        protected bool deviceSel(byte[] devCode)
        {
            this.ser.DiscardInBuffer();
            // Frame layout: 10h, a count of 4, the four code bytes, and a checksum filled into the
            // last byte.
            byte[] cmd = new byte[7];
            cmd[0] = 0x10;                      // cmd
            cmd[1] = 0x04;                      // cnt
            cmd[2] = devCode[0];                // d0
            cmd[3] = devCode[1];                // d1
            cmd[4] = devCode[2];                // d2
            cmd[5] = devCode[3];                // d3
            this.CalcCheckSum(cmd);     // checksum

            if (Verbose == eVerbose.High)
            {
                sd.Add("deviceSel");
                sd.Add(WriteBuffer("Cmd:", cmd));
            }
            this.SendCmd(cmd, 30);

            // 06h is an acknowledgement. 90h is followed by an error code, which is logged. Any
            // other byte is dumped along with the sent frame. Every path except the
            // acknowledgement returns false.
            int response = this.ser.ReadByte();
            if (response == 0x06)
                return true;
            else if (response == 0x90)
            {
                int err = this.ser.ReadByte();
                switch (err)
                {
                    case 0x11:
                        sd.Add("Send Device Code: Checksum error");
                        break;
                    case 0x21:
                        sd.Add("Send Device Code: Device code error");
                        break;
                    default:
                        sd.Add(string.Format("Send Device Code: Unknown error 0x{0:X2}", err));
                        break;
                }
            }
            else
            {
                sd.Add("deviceSel");
                this.ShowInputBuffer(response, cmd);
            }
            this.ser.DiscardInBuffer();
            return false;
        }
        #endregion

        #region ClockmodeMethods

        // CMd: 21h
        //=================================================================
        public byte clkModeInq()
        {
            // Stays 0 when the reply is not 31h, and that value is then sent by clkModeSel_cmd.
            byte clkMode = 0x00;
            this.SendCmd(0x21, 20);
            byte response = (byte)this.ser.ReadByte();
            if (response == 0x31)
            {
                // Skips the byte after 31h and takes the next one as the mode.
                this.ser.ReadByte();
                clkMode = (byte)this.ser.ReadByte();
                this.ser.DiscardInBuffer();
                // Checks sd for null because this public method can run outside LoadFlashLoader.
                if (sd != null && this.Verbose == eVerbose.High)
                {
                    sd.Add(string.Format("Supported Clock Mode: {0}",clkMode));
                }
            }

            return clkMode;
        }

        // cmd:0x11    
        //==============================================================    
        protected bool clkModeSel_cmd(byte clkMode)
        {
            bool success = false;
            // prepare command
            byte[] cmd = new byte[4];
            // Frame layout: 11h, a count of 1, the mode, and a checksum.
            cmd[0] = 0x11;          // cmd
            cmd[1] = 0x01;          // quantity
            cmd[2] = clkMode;       // new clock mode
            this.CalcCheckSum(cmd); // checksum

            this.SendCmd(cmd, 20);
            byte response = (byte)this.ser.ReadByte();

            switch (response)
            {
                case 0x06:
                    success = true;
                    break;
                // 91h is followed by an error code, which is consumed but not reported. The method
                // returns false.
                case 0x91:
                    this.ser.ReadByte();
                    break;
            }
            // Clears anything left over so the next command starts with an empty buffer.
            this.ser.DiscardInBuffer();
            return success;
        }
		#endregion

        #region BitrateMethods

        // cmd:22h
        //==============================================================
        public byte[] multiplRatioInq()
        {
            // After 32h, bytes are collected until exactly one byte is left in the input buffer.
            // That byte is then discarded.
            List<byte> ret = new List<byte>();
            this.SendCmd(0x22, 20);
            byte result = (byte)this.ser.ReadByte();
            if (result == 0x32)
            {
                do
                {
                    byte temp = (byte)this.ser.ReadByte();
                    ret.Add(temp);
                } while (ser.BytesToRead != 1);
            }
            this.ser.DiscardInBuffer();
            if (sd != null)
            {
                sd.Add("Multiplication Ratio Inquiry:");
                int index = 0;
                foreach (byte b in ret)
                {
                    sd.Add(string.Format("Byte[{0}]: {1}", index++, b));
                }
            }

            return ret.ToArray();
        }

        // cmd:23h
        //=======================================================
        public byte[] operatingFreqInq()
        {
            // Stays all zero when the reply is not 33h. The log then shows zero frequencies.
            byte[] ret = new byte[8];
            this.SendCmd(0x23, 30);
            byte response = (byte)this.ser.ReadByte();
            if (response == 0x33)
            {
                // low frequency area
                ret[0] = (byte)this.ser.ReadByte();
                ret[1] = (byte)this.ser.ReadByte();
                ret[2] = (byte)this.ser.ReadByte();
                ret[3] = (byte)this.ser.ReadByte();
                // high frequency area
                ret[4] = (byte)this.ser.ReadByte();
                ret[5] = (byte)this.ser.ReadByte();
                ret[6] = (byte)this.ser.ReadByte();
                ret[7] = (byte)this.ser.ReadByte();
            }
            this.ser.DiscardInBuffer();

            if (sd != null)
            {
                sd.Add(string.Format("Operating Freq. Inquiry:"));
                // Each pair of bytes is read as a big-endian 16-bit value. For example, 01h and
                // 2Ch are logged as 300.
                sd.Add(string.Format("a) Min freq: {0}", (ret[0] * 256) + ret[1]));
                sd.Add(string.Format("   Max freq: {0}", (ret[2] * 256) + ret[3]));
                sd.Add(string.Format(""));
                sd.Add(string.Format("b) Min freq: {0}", (ret[4] * 256) + ret[5]));
                sd.Add(string.Format("   Max freq: {0}", (ret[6] * 256) + ret[7]));
            }
            return ret;
        }
        #endregion


        #region UserRAreaBootMethods

        //=====================================================
        //-- Command 24h
        private byte[] uBootAreaInfoInq()
        {
            // The buffer is cleared and 10 ms pass before the request, so leftover bytes cannot be
            // taken as the reply.
            this.ser.DiscardInBuffer();
            System.Threading.Thread.Sleep(10);

            byte[] ret = new byte[9];
            this.SendCmd(0x24, 30);
            byte response = (byte)this.ser.ReadByte();
            if (response == 0x34)
            {
                ret[0] = (byte)this.ser.ReadByte();
                ret[0] = (byte)this.ser.ReadByte();
                ret[1] = (byte)this.ser.ReadByte();
                ret[2] = (byte)this.ser.ReadByte();
                ret[3] = (byte)this.ser.ReadByte();
                ret[4] = (byte)this.ser.ReadByte();
                ret[5] = (byte)this.ser.ReadByte();
                ret[6] = (byte)this.ser.ReadByte();
                ret[7] = (byte)this.ser.ReadByte();
                ret[8] = (byte)this.ser.ReadByte();
                if (sd != null)
                {
                    // DecToHex prints lowercase hex without padding. For example, 0Ah appears as
                    // "a", so each address shows as four unpadded groups.
                    sd.Add(string.Format("User Boot Area count: {0}", DecToHex(ret[0])));
                    sd.Add(string.Format("User Boot Start Adr:  {0} {1} {2} {3}", DecToHex(ret[1]), DecToHex(ret[2]), DecToHex(ret[3]), DecToHex(ret[4])));
                    sd.Add(string.Format("User Boot End Adr:    {0} {1} {2} {3}", DecToHex(ret[5]), DecToHex(ret[6]), DecToHex(ret[7]), DecToHex(ret[8])));
                }
            }
            else
                if (sd != null)
                {
                    sd.Add("Error: Could not read User Boot Area Information");
                }


            this.ser.DiscardInBuffer();
            return ret;
        }

        //====================================================
        //-- Command 25h
        private byte[] uAreaInfoInq()
        {
            this.ser.DiscardInBuffer();
            System.Threading.Thread.Sleep(20);

            byte[] ret = new byte[9];
            this.SendCmd(0x25, 20);
            byte response = (byte)this.ser.ReadByte();
            if (response == 0x35)
            {
                // Skips the byte after 35h, then reads a count and two four-byte addresses into
                // ret.
                this.ser.ReadByte();
                ret[0] = (byte)this.ser.ReadByte();
                ret[1] = (byte)this.ser.ReadByte();
                ret[2] = (byte)this.ser.ReadByte();
                ret[3] = (byte)this.ser.ReadByte();
                ret[4] = (byte)this.ser.ReadByte();
                ret[5] = (byte)this.ser.ReadByte();
                ret[6] = (byte)this.ser.ReadByte();
                ret[7] = (byte)this.ser.ReadByte();
                ret[8] = (byte)this.ser.ReadByte();
                if (Verbose == eVerbose.High)
                {
                    sd.Add(string.Format("User Area Count:     {0}", DecToHex(ret[0])));
                    sd.Add(string.Format("User Area Start Adr: {0} {1} {2} {3}", DecToHex(ret[1]), DecToHex(ret[2]), DecToHex(ret[3]), DecToHex(ret[4])));
                    sd.Add(string.Format("User Area End Adr:   {0} {1} {2} {3}", DecToHex(ret[5]), DecToHex(ret[6]), DecToHex(ret[7]), DecToHex(ret[8])));
                }
            }
            else
            {
                // Uses sd without a null check. It relies on LoadFlashLoader having set it.
                sd.Add("Error: Could not read User Area Information");
            }

            this.ser.DiscardInBuffer();
            return ret;
        }

        //=====================================================
        //-- Command 26h
        private int ereasBlockInfoInq()
        {
            this.ser.DiscardInBuffer();
            System.Threading.Thread.Sleep(20);

            // ret holds the three header bytes after 36h, and ret[2] is taken as the block count.
            // The method returns 0 when the reply is not 36h.
            byte[] ret = new byte[3];
            List<byte> blkStartEnd = new List<byte>();
            this.SendCmd(0x26, 20);
            byte response = (byte)this.ser.ReadByte();
            if (response == 0x36)
            {
                ret[0] = (byte)this.ser.ReadByte();
                ret[1] = (byte)this.ser.ReadByte();
                ret[2] = (byte)this.ser.ReadByte();
                if (this.sd != null)
                {
                    this.sd.Add(string.Format("Number of erasure blocks in the user area: {0}", ret[2]));
                }
                // Reads until the input buffer is empty, so the address list ends wherever arrival
                // pauses.
                do
                {
                    blkStartEnd.Add((byte)this.ser.ReadByte());
                } while (this.ser.BytesToRead != 0);
                string adrs = "";
                int index = 1;
                int index2 = 1;
                foreach (byte b in blkStartEnd)
                {
                    adrs += DecToHex(b) + " ";
                    // Every fourth byte completes one address. The labels alternate, starting with
                    // "start" and then "  end", which is padded to line up. For example, eight
                    // bytes give one start line and one end line.
                    if (index % 4 == 0)
                    {
                        string a;
                        if (index2 % 2 == 0)
                            a = "  end";
                        else
                            a = "start";
                        if (sd != null)
                        {
                            sd.Add(string.Format(a + "address: " + adrs));
                        }
                        adrs = "";
                        index2++;
                    }
                    index++;
                }
            }
            else
            {
                if (sd != null)
                {
                    sd.Add("Error: Could not read Erasure Block Adresses");
                }
            }
            this.ser.DiscardInBuffer();

            return ret[2];

        }

        //==================================================
        //-- Command 27h
        private char[] progSizeInq()
        {
            // Both characters stay '\0' when the reply is not 37h. isCmdError then consumes the
            // error byte if the reply was 80h.
            char[] ret = new char[2];

            this.SendCmd(0x27, 20);
            byte response = (byte)this.ser.ReadByte();
            if (response == 0x37)
            {
                // Skips the byte after 37h and keeps the next two.
                this.ser.ReadByte();
                ret[0] = (char)this.ser.ReadByte();
                ret[1] = (char)this.ser.ReadByte();
                this.ser.DiscardInBuffer();
                if (this.Verbose == eVerbose.High)
                {
                    string hex1 = DecToHex(ret[0]);
                    string hex2 = DecToHex(ret[1]);

                    sd.Add("Programming Size Inquiry:");
                    sd.Add(string.Format("Programming Size: {0}", HexToDec(hex1 + hex2)));
                }
            }
            else
            {
                this.isCmdError(response);
            }
            return ret;
        }
        #endregion

        #region NewBitrateMethods

        /// <summary>
        /// Send prepared 3F cmd with the new bitrate
        /// </summary>
        /// <returns></returns>
        //================================================
        public bool newBitRateSel(int newBitrate)
        {
            // Waits 20 ms after clearing the buffer before sending the request.
            this.ser.DiscardInBuffer();
            System.Threading.Thread.Sleep(20);

            bool success = false;
            // prepare command
            byte[] cmd = new byte[10];
            string strResponse;
            // The rate is sent in units of 100 baud, big-endian. For example, 115200 becomes 1152
            // = 0480h, so cmd[2] = 04h and cmd[3] = 80h. Rates that are not a multiple of 100 lose
            // the remainder.
            uint UiBitrate = ((uint)newBitrate / 100);

            cmd[0] = 0x3F;                              // cmd
            cmd[1] = 0x07;                              // quantity
            cmd[2] = ((byte)(UiBitrate >> 8));          // Bitrate high
            cmd[3] = ((byte)(UiBitrate & 0xFF));        // Bitrate low 
            // Bytes 4 to 8 are fixed values. Only the rate bytes depend on the argument.
            cmd[4] = 0x0C;                              // Input freq
            cmd[5] = 0x80;
            cmd[6] = 0x02;                              // multiplication
            cmd[7] = 0x01;
            cmd[8] = 0x01;                              // operating freq
            this.CalcCheckSum(cmd);                     // checksum

            this.SendCmd(cmd, 20);

            if (Verbose == eVerbose.High)
            {
                sd.Add("newBitRateSel");
                sd.Add(WriteBuffer("Cmd: ", cmd));
            }


            byte response = (byte)this.ser.ReadByte();
            switch (response)
            {
                case 0x06:
                    // After the acknowledgement, the host switches its own port first. It then
                    // sends 06h at the new rate and expects 06h back, which confirms both sides
                    // agree.
                    this.ser.BaudRate = newBitrate;                 // set ser to new bitrate
                    System.Threading.Thread.Sleep(20);

                    SendCmd(0x06, 20);                              // send ACK          
                    response = (byte)this.ser.ReadByte();           // wait for ACK
                    if (response == 0x06)
                    {
                        success = true;
                        // Rebuilds the rate from the sent bytes for the log. For example, 04h and
                        // 80h give 1152 × 100 = 115200.
                        int newbitRate = (cmd[2] * 256 + cmd[3]) * 100;
                        strResponse = "New bit rate set to " + newbitRate.ToString();
                    }
                    else
                        strResponse = "New Bit Rate Selection: An error occured while setting new bitrate";
                    break;
                // 80h is followed by the command byte, which is put into the message. 0BFh is
                // followed by an error code, which is always logged, and High logs it a second
                // time below.
                case 0x80:
                    response = (byte)this.ser.ReadByte();
                    strResponse = string.Format("Invalid Command {0:X02}", response);
                    break;
                case 0xbf:
                    byte errRes = (byte)this.ser.ReadByte();
                    switch (errRes)
                    {
                        case 0x11:
                            strResponse = "Checksum error (0x11)";
                            break;
                        case 0x24:
                            strResponse = "Bit rate selection error (0x24)";
                            break;
                        case 0x25:
                            strResponse = "Input frequency error (0x25)";
                            break;
                        case 0x26:
                            strResponse = "Multiple ratio error (0x26)";
                            break;
                        case 0x27:
                            strResponse = "Operating frequency error (0x27)";
                            break;
                        default:
                            strResponse = "Undefined error";
                            break;
                    }
                    sd.Add(strResponse);
                    break;
                default:
                    strResponse = "New Bit Rate Selection: Could not set new bitrate";
                    break;
            }
            if (this.Verbose == eVerbose.High)
            {
                sd.Add(strResponse);
            }

            return success;

        }
        #endregion


        #region ProgerasureStateMethods          
        //-- Command 40h
        //====================================================================
        protected void progErasureStateTransition_Cmd()
        {
            // command non-idcode
            this.SendCmd(0x40, 0);
            // SendCmd sleeps for 0 ms here, so the wait relies on WaitSerial. It polls for up to
            // 1500 ms for the first reply byte.
            this.WaitSerial(1500);
            string strResponse;
            // Both 0x26 and 0x16 are only logged and the caller carries on; any other reply
            // throws. No result is returned.
            int response = (byte)this.ser.ReadByte();
            switch (response)
            {
                case 0x26:
                    strResponse = "Flash erased";
                    break;
                case 0x16:
                    strResponse = "Prog/Erasure State Transition: ID code protection enabled";
                    break;
                case 0xc0:
                    // C0h is followed by a count byte, which is put into the exception text.
                    byte count = (byte)this.ser.ReadByte();
                    strResponse = response + "|" + count + " faild to complete erasure due to error";
                    throw new System.Exception(strResponse);
                case 0x80:
                    response = (byte)this.ser.ReadByte();
                    strResponse = string.Format("Invalid Command {0:X02}", response);
                    throw new System.Exception(strResponse);
                default:
                    strResponse = string.Format("Program/Erasure State Transition failed: 0x{0:X02}", response);
                    throw new System.Exception(strResponse);
            }
            this.ser.DiscardInBuffer();
            // Reached only for 26h or 16h. The buffer is cleared before the result is logged.
            sd.Add(strResponse);
        }

        //---Command - 4Fh
        //========================================================================
        protected void bootProgStatusInq()
        {
            string resMode = "not available";
            string resErr = "not available";

            SendCmd(0x4f, 20);

            // Four bytes are read whatever the first one is: the reply, a skipped byte, the
            // command status and the error status. A short reply therefore ends in a read timeout.
            int response = (byte)ser.ReadByte();
            ser.ReadByte();
            byte cmdStatus = (byte)ser.ReadByte();
            byte errorStatus = (byte)ser.ReadByte();

            // Both strings stay "not available" unless the reply is 5Fh. An error status of 00h
            // gives an empty error string.
            if (response == 0x5f)
            {
                switch (cmdStatus)
                {
                    case 0x11:
                        resMode = "0x11: Waiting for device selection";
                        break;
                    case 0x12:
                        resMode = "0x12: Waiting for clock mode selection";
                        break;
                    case 0x13:
                        resMode = "0x13: Waiting for bit rate selection";
                        break;
                    case 0x1f:
                        resMode = "0x1F: Waiting for transition to prog/erasure wait";
                        break;
                    case 0x31:
                        resMode = "0x31: Erasing the user area/user boot area";
                        break;
                    case 0x3F:
                        resMode = "0x3F: Waiting for a programming/erasure command";
                        break;
                    case 0x4F:
                        resMode = "0x4F: Waiting for reception of programming data";
                        break;
                    case 0x5F:
                        resMode = "0x5F: Waiting for erasure block specification";
                        break;
                    default:
                        resMode = "Undefined status";
                        break;
                }
                switch (errorStatus)
                {
                    case 0x00:
                        resErr = "";
                        break;
                    case 0x11:
                        resErr = "Error 0x11: Checksum error";
                        break;
                    case 0x21:
                        resErr = "Error 0x21: Incorrect device code error";
                        break;
                    case 0x22:
                        resErr = "Error 0x22: Incorrect clock mode error";
                        break;
                    case 0x24:
                        resErr = "Error 0x24: Bit rate selection error";
                        break;
                    case 0x25:
                        resErr = "Error 0x25: Input frequency error";
                        break;
                    case 0x26:
                        resErr = "Error 0x26: Multiplication ratio error";
                        break;
                    case 0x27:
                        resErr = "Error 0x27: Operating frequency error";
                        break;
                    case 0x29:
                        resErr = "Error 0x29: Block number error";
                        break;
                    case 0x2A:
                        resErr = "Error 0x2A: Address error";
                        break;
                    case 0x2B:
                        resErr = "Error 0x2B: Data size error";
                        break;
                    case 0x51:
                        resErr = "Error 0x51: Erasure error";
                        break;
                    case 0x52:
                        resErr = "Error 0x52: Incomplete erasure error";
                        break;
                    case 0x53:
                        resErr = "Error 0x53: Programming error";
                        break;
                    case 0x54:
                        resErr = "Error 0x54: Selection error";
                        break;
                    case 0x80:
                        resErr = "Error 0x80: Command error";
                        break;
                    case 0xFF:
                        resErr = "Error 0xFF: Bit rate adjustment confirmation error";
                        break;
                    default:
                        resErr = "Undefined error occured";
                        break;
                }
            }
            ser.DiscardInBuffer();
            if (this.Verbose != eVerbose.Production)
                sd.Add(string.Format("Status {0}   {1}", resMode, resErr));
        }


        // Command 60h
        //====================================================================
        public bool ID_CodeCheck(string idcode)
        {
            // Frame layout: 60h, a count of 16, a leading zero, up to 15 ID characters in bytes 3
            // to 17, and the checksum in byte 18.
            byte[] ba = new byte[19];
            bool ret = false;
            ba[0] = 0x60; //Command ID
            ba[1] = 16; //16 bytes after this one
            ba[2] = 0; //for 128 bit ID codes, this is filled with 0x00
            int i = 0;
            // Characters beyond the fifteenth are dropped, and a shorter code leaves zero bytes.
            // The (byte) cast keeps only the low 8 bits of each char.
            foreach (char c in idcode)
            {
                if (i >= 15) break;
                ba[3 + i] = (byte)c;
                i++;
            }

            CalcCheckSum(ba);

            SendCmd(ba, 40);
            int result = (byte)ser.ReadByte();
            switch (result)
            {
                case 0x06: //Ack
                    ret = true;
                    break;
                // E0h is followed by a counter byte, which is read and dropped. The result stays
                // false.
                case 0xe0: //code protection error
                    ser.ReadByte();
                    //returns error counter
                    break;
                default:
                    // isCmdError reads and formats one more byte only when the reply was 80h; for
                    // any other reply it returns an empty string.
                    this.sd.Add(string.Format("Command Error in ID_CodeCheck(): {0}", this.isCmdError(result)));
                    break;
            }
            ser.DiscardInBuffer();
            return ret;
        } //end of ID_CodeCheck()


        //-- Command 42h
        //===============================
        private bool userBootAreaProgSel()
        {
            // The reply is only logged, and the return value is false on every path.
            this.SendCmd(0x42, 20);
            int response = (byte)ser.ReadByte();
            string temp;
            switch (response)
            {
                case 0x06:
                    temp = ("User Boot Area Prog Selection: ready and waiting for data");
                    break;
                default:
                    temp = ("Undefined User Boot Area Selection error: " + response);
                    break;
            }
            if (this.Verbose != eVerbose.Production)
                this.sd.Add(temp);
            return false;
        }

        //-- Command 43h
        //=================================
        protected void userDataAreaProgSel()
        {
            // Any reply other than 06h is only logged when Verbose is not Production. Programming
            // then continues regardless.
            this.SendCmd(0x43, 20);
            int response = (byte)this.ser.ReadByte();
            string res;
            switch (response)
            {
                case 0x6:
                    res = "User/Data Area Prog Selection: ready and waiting for data";
                    break;
                default:
                    res = "Undefined User/Data Area Prog Selection error: " + response;
                    break;
            }
            if (this.Verbose != eVerbose.Production)
                this.sd.Add(res);
        }

        //-- Command 50h
        //==================================================
        protected void _256ByteProg(uint startadr, byte[] datain)
        {
            // Frame layout: 50h, the four address bytes, 256 data bytes and a checksum, 262 bytes
            // in total. datain must hold at most 256 bytes, and unfilled data bytes stay zero.
            byte[] cmdStr = new byte[262];
            byte response = 0;
            cmdStr[0] = 0x50;
            // The address is sent big-endian. For example, 00012300h goes out as 00 01 23 00.
            cmdStr[1] = (byte)((startadr >> 24) & 0xFF);
            cmdStr[2] = (byte)((startadr >> 16) & 0xFF);
            cmdStr[3] = (byte)((startadr >> 8) & 0xFF);
            cmdStr[4] = (byte)((startadr >> 0) & 0xFF);
            for (int i = 0; i < datain.Length; i++)
                cmdStr[5 + i] = datain[i];
            CalcCheckSum(cmdStr);

            ser.Write(cmdStr, 0, cmdStr.Length);

            // Polls up to 150 ms for the reply to start arriving. The ReadByte after it still
            // obeys the port ReadTimeout.
            this.WaitSerial(150);
            try
            {
                response = (byte)this.ser.ReadByte();
            }
            catch (TimeoutException e)
            {
                sd.Add("Programming Error: TimeOut ");
                throw (e);
            }

            switch (response)
            {
                case 0x06:   // ACK
                    break;

                // D0h is followed by an error code. Known codes are logged, and every case then
                // throws, which stops the block loop in LoadFlashLoader.
                case 0xD0:   // NAK -> errorcode              
                    this.WaitSerial(2);
                    response = (byte)this.ser.ReadByte();
                    switch (response)
                    {
                        case 0x11:  // Checksum error
                            sd.Add("Programming Error: Checksum error");
                            break;

                        case 0x2A:  // Address error (specified address is not in the target area)
                            sd.Add("Programming Error: Address error (specified address is not in the target area)");
                            break;

                        case 0x53:  // Programming cannot be done due to a programming error
                            sd.Add("Programming Error: Programming cannot be done due to a programming error");
                            break;
                    }
                    throw (new Exception("Programming Error"));

                default:
                    sd.Add("Command error while programming: 0x" + this.isCmdError(response));
                    throw (new Exception("Programming Error"));
            }
            this.ser.DiscardInBuffer();
        }

        //-- Command 48h
        //========================================
        private bool erasureSel()
        {
            // The reply is only logged, and the return value is false on every path.
            this.SendCmd(0x48, 20);
            int response = (byte)ser.ReadByte();
            string res;
            switch (response)
            {
                case 0x06:
                    res = "Erasure Selection: ready and waiting for data";
                    break;
                default:
                    res = "Erasure Selection error: " + response;
                    break;
            }
            if (this.Verbose != eVerbose.Production)
                this.sd.Add(res);

            return false;
        }

        //-- Command 58h
        //========================================================
        private bool blockErasure(byte blockNumber)
        {
            // Frame layout: 58h, a count of 1, the block number, and a checksum.
            byte[] tmp = new byte[4];
            string resp = "";
            tmp[0] = 0x58;
            tmp[1] = 1; //Number of bytes
            tmp[2] = blockNumber;
            CalcCheckSum(tmp);
            SendCmd(tmp, 20);
            int response = (byte)ser.ReadByte();
            switch (response)
            {
                case 0x06:
                    resp = ("Erasure Selection: ready and waiting for data");
                    break;
                // D8h is followed by an error code. Codes without a case leave the log text empty.
                // The method returns false on every path.
                case 0xd8:
                    int errorResponse = (byte)ser.ReadByte();
                    switch (errorResponse)
                    {
                        case 0x11:
                            resp = ("Block Erasure: Checksum error");
                            break;
                        case 0x29:
                            resp = ("Block Erasure: An incorrect number is specified");
                            break;
                        case 0x51:
                            resp = ("Block Erasure: Erasure cannot be done due to an erasure error");
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    resp = ("Undefined Erasure Selection error occured: " + response);
                    break;
            }
            if (this.Verbose != eVerbose.Production)
                this.sd.Add(resp);
            return false;
        }

        #endregion

        #region WaiserialDataMethodsMethod
        //==================================
        private int WaitSerial(int timeout)
        {
            // Sleeps in 1 ms steps until a byte is available. It returns the elapsed milliseconds,
            // or the timeout value itself if nothing arrived. Subtracting tick counts keeps the
            // elapsed time correct across a TickCount wrap.
            int start = Environment.TickCount;

            while (this.ser.BytesToRead == 0)
            {
                System.Threading.Thread.Sleep(1);
                if ((Environment.TickCount - start) >= timeout) return timeout;
            }
            return (Environment.TickCount - start);
        }

        //==================================
        private string isCmdError(int error)
        {
            // For 80h, the following byte is read and returned as unpadded lowercase hex; for
            // example, 05h becomes "5". Any other value returns an empty string without reading.
            string res = "";
            if (error == 0x80)
                res = DecToHex(this.ser.ReadByte());
            return res;
        }
        #endregion


        #region CommonMethods

        //=====================
        public void SetParameter()
        {

        }
        //====================================================
        public System.IO.StreamReader GetBootLoader()
        {
            return null;
        }
        //=========================================================
        public void LoadBootLoaderFromResources(ShowData sd_)
        {
        }
        //===================================
        public void StartBootLoader()
        {
            // Sends the start command only when BootloaderStart is 0. The deadline is set 220 ms
            // after sending, and a deadline set by an earlier call is still waited out.
            if (H8Board.BootloaderStart == 0)
            {
                SendPSOCCommand(H8Board.Cmd_StartBoot);
                this.RxStartedTicks = Environment.TickCount + 220;

            }
            while (this.RxStartedTicks != 0 && this.RxStartedTicks - Environment.TickCount > 0)
            {
                System.Threading.Thread.Sleep(10);
            }
        }

        //===================================
        public void SendPSOCCommand(string cmd)
        {
            // A null or empty command returns at once, so the port keeps its current settings.
            if (string.IsNullOrEmpty(cmd))
                return;

            TargetController.SerParameter oldParameter;
            oldParameter.Parity = this.ser.Parity;
            oldParameter.Baudrate = this.ser.BaudRate;

            this.ser.Parity = H8Board.SP_PSOC.Parity;
            this.ser.BaudRate = H8Board.SP_PSOC.Baudrate;
            System.Threading.Thread.Sleep(20);
            try
            {
                // Estimated transmit time is 10 bits per character plus 10 ms. For example, 5
                // characters at 9600 baud give 50 × 1000 / 9600 = 5, so 15 ms.
                int sendTime = cmd.Length * 10 * 1000 / this.ser.BaudRate + 10;
                this.SendString(cmd);
                System.Threading.Thread.Sleep(sendTime);
            }
            catch (Exception)
            {
                // On a send failure, the port is closed and the earlier parity and rate are
                // restored before rethrowing.
                this.CloseCom();
                this.ser.Parity = oldParameter.Parity;
                this.ser.BaudRate = oldParameter.Baudrate;
                throw;
            }
            // On success, the port is switched to the device settings rather than back to the
            // earlier ones, then reopened.
            this.ser.BaudRate = H8Board.SP_Device.Baudrate;
            this.ser.Parity = H8Board.SP_Device.Parity;
            System.Threading.Thread.Sleep(20);
            this.OpenCom();
        }
        #endregion

        #endregion


        #region private Methods




        #region private Unsortet Methods


        /// <summary>
        /// Writes one command byte, then sleeps Timeout ms so the reply has time to arrive before
        /// the caller reads. A value of 0 means no sleep.
        /// </summary>
        private void SendCmd(byte cmd, int Timeout)
        {
            byte[] cmdStr = { cmd };
            this.ser.Write(cmdStr, 0, 1);
            System.Threading.Thread.Sleep(Timeout);
        }

        //==========================================
        private void SendCmd(byte[] cmd, int Timeout)
        {
            // Writes the whole array, including the checksum byte that CalcCheckSum must already
            // have filled in.
            this.ser.Write(cmd, 0, cmd.Length);
            System.Threading.Thread.Sleep(Timeout);
        }

        // Calcs Checksum in field left empty at the end
        // Checksum right one after last databyte:  databyte5 + checksum
        //==========================================
        private void CalcCheckSum(byte[] buf)
        {
            // The sum covers every byte except the last. The low 8 bits of 100h minus the sum make
            // all bytes add to 0 modulo 256. Example: 11h, 01h, 02h sum to 14h, giving ECh, and
            // 14h + ECh = 100h. A sum of 150h gives B0h, because the cast to byte keeps only the
            // low byte.
            int sum = 0;
            int i;              // One after last Databye

            for (i = 0; i < buf.Length - 1; i++)
                sum += buf[i];      // Summation ersetzen

            // berechne 2er Komplement 
            byte cs = (byte)(0x100 - sum);
            buf[buf.Length - 1] = cs;
        }

        //========================================================
        private string WriteBuffer(string Start, byte[] buf)
        {
            // Example: prefix "Cmd:" with bytes 10h and 04h gives "Cmd:10 04 ".
            StringBuilder Txt = new StringBuilder();
            Txt.Append(Start);
            foreach (byte b in buf)
                Txt.AppendFormat("{0:X02} ", b);
            return Txt.ToString();
        }

        //==========================================================
        private void ShowInputBuffer(int response, byte[] cmd)
        {
            try
            {
                // The reply byte the caller already read is placed first, followed by whatever is
                // buffered. Read can return fewer bytes than requested, leaving trailing zeros.
                byte[] inbuf = new byte[ser.BytesToRead + 1];
                inbuf[0] = (byte)response;          // das node try ber ser.ReadByte
                ser.Read(inbuf, 1, inbuf.Length - 1);
                if (cmd != null)
                    this.sd.Add(WriteBuffer("Cmd: ", cmd));
                this.sd.Add(WriteBuffer("Resp:", inbuf));
            }
            catch (Exception ex)
            {
                // Any read failure only logs its message, so the caller continues.
                this.sd.Add(ex.Message);
            }
        }

        //========================================
        private byte[] ReadBuf(int BytesToRead)
        {
            // Loops because each Read may return fewer bytes than asked. The port ReadTimeout ends
            // the loop with a TimeoutException if data stops. A count of 0 returns an empty array.
            byte[] result = new byte[BytesToRead];
            int bytesRead = 0;

            do
            {
                bytesRead += this.ser.Read(result, bytesRead, BytesToRead - bytesRead);
            } while (bytesRead < BytesToRead);

            return result;
        }

        /// <summary>
        /// Prints a block map only when Verbose is Production. Each line starts with the
        /// eight-digit hex address of its first block, followed by P for a used block and . for an
        /// unused one. Example: with 4 blocks per line, flags false, true, false, false at 0x1000
        /// give "0x00001000:.P..". A line is emitted only if it has a P, and hex digits never
        /// contain P.
        /// </summary>
        protected void ProgrammProgress(uint blk, uint Adr, bool used, uint BlocksPerLine)
        {
            if (Verbose != eVerbose.Production)
                return;
            if (blk == 0)
                sd.Add("Programming ....");

            uint l = blk % BlocksPerLine;
            if (l == BlocksPerLine - 1)
            {
                this.sbProgress.Append(used ? "P" : ".");                                     // der letzte 
                if (this.sbProgress.ToString().Contains("P"))
                {
                    sd.Add(this.sbProgress.ToString());
                }
                this.sbProgress = new StringBuilder();
            }
            else
            {
                if (l == 0)
                {
                    this.sbProgress.Append("0x");
                    this.sbProgress.Append(Adr.ToString("X8"));
                    this.sbProgress.Append(":");
                }
                this.sbProgress.Append(used ? "P" : ".");
            }
        }

        #endregion


        #region private Converting Methods
        /// <summary>
        /// Converts ascii encoded text into hexadecimal values.
        /// </summary>
        /// <param name="i_asciiText">String that needs to be converted.</param>
        /// <returns></returns>
        //========================================================================================
        private string convertAsciiTextToHex(string i_asciiText)
        {
            StringBuilder asciiStringBuilder = new StringBuilder();
            for (int i = 0; i < i_asciiText.Length; i++)
            {
                // Each character is turned into lowercase hex, and a single digit is padded with
                // 0. The final ToUpper also raises the x. For example, "A\n" gives "0X410X0A".
                // Codes above FFh get no prefix.
                string hexString = Convert.ToInt32(i_asciiText[i]).ToString("x");
                if (hexString.Length == 1)
                {
                    asciiStringBuilder.Append("0x0");
                }
                else if (hexString.Length == 2)
                {
                    asciiStringBuilder.Append("0x");
                }

                asciiStringBuilder.Append(hexString);
            }

            return asciiStringBuilder.ToString().ToUpper();
        }

        /// <summary>
        /// Converts a bytearray into a humanreadable hex-values.
        /// </summary>
        /// <param name="array"></param>
        /// <returns></returns>
        //=========================================================
        private string convertByteArrayToHex(byte[] array)
        {
            // BitConverter gives pairs joined by dashes, and each pair is rebuilt with a 0x prefix
            // and a trailing space. For example, 01h and ABh give "0x01 0xAB ". An empty array
            // gives "".
            string hex = BitConverter.ToString(array);
            StringBuilder hexString = new StringBuilder();
            string temp = "";
            foreach (char c in hex)
            {
                if (c == '-')
                {
                    temp = temp.Insert(0, "0x");
                    hexString.Append(temp + " ");
                    temp = "";
                }
                else
                    temp += c;
            }
            if (temp.Length > 0)
                hexString.Append("0x" + temp + " ");
            return hexString.ToString();
        }


        //=======================================
        public static int HexToDec(string hexValue)
        { return int.Parse(hexValue, System.Globalization.NumberStyles.HexNumber); }
        //============================================
        public static string DecToHex(int decValue)
        { return string.Format("{0:x}", decValue); }

        //================================================================
        public byte[] HexAdrToByteArray(string str)
        {
            // Two hex digits make each byte. For example, "1A2B" gives 1Ah and 2Bh. An odd length
            // throws an ArgumentException, and non-hex digits make HexToDec throw.
            if (str.Length % 2 != 0)
            {
                throw new ArgumentException(String.Format(System.Globalization.CultureInfo.InvariantCulture, "HexToByteArray(): The hexvalue cannot have an odd number of digits: {0}", str));
            }

            List<byte> b = new List<byte>();
            for (int i = 0; i < str.Length; i += 2)
            {
                b.Add((byte)HexToDec(str.Substring(i, 2)));
            }
            return b.ToArray();
        }

        #endregion


        #endregion

    } // end Class

}
