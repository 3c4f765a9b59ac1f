/*
 * Drives a serial boot-mode flashing session with a microcontroller target. StartBootLoader may
 * send a start command to a helper at other serial settings and records a deadline;
 * LoadFlashLoader waits for that deadline, adjusts the bit rate by sending zero bytes, handshakes
 * with 0x55/0xE6, then runs a fixed chain of commands before writing each used block with a
 * 256-byte programming frame. Every multi-byte frame ends with a checksum that makes all its bytes
 * sum to zero modulo 256. Replies are mostly read with blocking ReadByte calls after short sleeps,
 * so each read can fail with the port's read timeout.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;

namespace TinyFlashLoaderDev
{

    /// <summary>
    /// Combines the serial transport and progress bar of RXLoader with the IBootloader entry
    /// points. All protocol state lives on the shared port, so the methods must run one at a time
    /// in the order LoadFlashLoader uses.
    /// </summary>
    public class RXBootloader : RXLoader, IBootloader
    {

        /// <summary>
        /// The bit rate used for the zero-byte adjustment in LoadFlashLoader. After five failed
        /// adjustment bursts it is lowered to 19200, so a later attempt on this instance starts at
        /// the slower rate.
        /// </summary>
        int baudrate = 38400;
        /// <summary>
        /// Static, so it is shared by every instance. When true, newBitRateSel requests
        /// H8Board.SP_Transfer.Baudrate, otherwise 19200. A failed adjustment clears it together
        /// with baudrate.
        /// </summary>
        public static bool FastTransfer = true;

        /// <summary>
        /// Passes the port and controller to RXLoader together with two fixed values that this
        /// class does not read itself.
        /// </summary>
        public RXBootloader(SerialPort _ser, TargetController _ctr)
            : base(_ser, _ctr, 2048u, 63360u)  { }

        public void SetParameter() 
        { }

        public StreamReader GetBootLoader()
        {
            // Callers receive null from this method and must handle it.
            return null;
        }

        public void LoadBootLoaderFromResources(ShowData sd)
        { }

        /// <summary>
        /// Acts only when the board is set to start through PSOC. In every other case
        /// RxStartedTicks keeps its value, which starts at 0, and LoadFlashLoader then does not
        /// wait.
        /// </summary>
        public void StartBootLoader()
        {
            if (H8Board.BootloaderStart == H8Board.enumBootLoaderStart.PSOC)
            {
                SendPSOCCommand(H8Board.Cmd_StartBoot);
                // Marks a point 220 ms ahead. LoadFlashLoader compares it by subtraction, so the
                // check still works if TickCount wraps.
                RxStartedTicks =  Environment.TickCount + 220;
            }
        }

        /// <summary>
        /// Empty or null commands return before the port is touched. On success the port ends up at
        /// the SP_Device settings and is reopened, not at the saved ones. The saved parity and baud
        /// rate are restored only when sending fails, after the port is closed, and the exception
        /// is then rethrown.
        /// </summary>
        public void SendPSOCCommand(string cmd)
        {
            if (cmd == null || cmd.Length == 0)
                return;

            /* Remember current serial parameters */
            TargetController.SerParameter oldParameter;
            oldParameter.Parity = ser.Parity;
            oldParameter.Baudrate = ser.BaudRate;

            /* Switch to PSOC communication parameters */
            ser.Parity = H8Board.SP_PSOC.Parity;
            ser.BaudRate = H8Board.SP_PSOC.Baudrate;
            // Pauses 20 ms after the settings change before anything is sent.
            Thread.Sleep(20);

            try
            {
                // Estimates the transmit time at 10 bits per character plus 10 ms. For example, a
                // 5-character command at 9600 baud gives 50000/9600 = 5 ms (integer division), so
                // the wait is 15 ms.
                int sendTime = cmd.Length * 10 * 1000 / ser.BaudRate + 10;
                SendString(cmd);
                Thread.Sleep(sendTime);
            }
            catch (Exception)
            {
                CloseCom();
                ser.Parity = oldParameter.Parity;
                ser.BaudRate = oldParameter.Baudrate;
                throw;
            }

            /* Switch to device communication parameters */
            ser.BaudRate = H8Board.SP_Device.Baudrate;
            ser.Parity = H8Board.SP_Device.Parity;
            Thread.Sleep(20);
            // Reopens the port through the base class, now using the device settings.
            OpenCom();
        }


        /// <summary>
        /// Progress sink that LoadFlashLoader stores here. The inquiry and programming helpers
        /// write to it, and most of them check it for null first.
        /// </summary>
        ShowData sd;

        /// <summary>
        /// Tick deadline set by StartBootLoader. Zero means LoadFlashLoader does not wait.
        /// </summary>
        int RxStartedTicks;
        /// <summary>
        /// Runs the whole flashing sequence and reports each failed stage by throwing an Exception
        /// whose text starts with "Err" and a stage number, or from the helpers' own messages. When
        /// it returns normally, the port is left at the transfer bit rate.
        /// </summary>
        public void LoadFlashLoader(ShowData sd, MotHex myData)
        {
            this.sd = sd;

            // The starting range is replaced by myData.UsedBlocks once programming begins.
            if (pb != null)
            {
                pb.Maximum = 1904;
                pb.Minimum = 0;
            }

            /* Discard Rx Buffer */
            ser.DiscardInBuffer();

            /* Close Serial Port */
            CloseCom();

            // Splits the version into major and two-digit minor parts. For example, Vers 1205
            // prints as "12.05".
            sd.Add(String.Format("FW: {0},{1},{2}.{3:D02}", myData.RXVersion.Name, myData.RXVersion.RAN, myData.RXVersion.Vers/100, myData.RXVersion.Vers%100));

            /* Set Serial Communication Bit Rate for boot mode */
            ser.BaudRate = baudrate;

            /* Set Serial Communication Data Format for boot mode */
            ser.Parity = Parity.None;

            /* Open Com */
            OpenCom();

            // k ends up holding the last byte drained after adjustment. Only 0x00 counts as
            // success.
            int k = 0xff;
            int TimeOut = (int)ser.ReadTimeout;
            
            // Busy-waits without sleeping until the deadline from StartBootLoader has passed. A
            // zero deadline skips the wait.
            do { } while (RxStartedTicks != 0 && RxStartedTicks - Environment.TickCount > 0);

            /* Bit Rate Adjustment Operation */
            //1) Serial initialization
            ser.DiscardInBuffer();
            // Allows five bursts of ten zero bytes, each followed by 5 ms. The loop ends as soon
            // as any byte is waiting. The sixth pass takes the counter below zero, sets the
            // fallback rate and flag, and throws.
            int BitRateTryOut = 5;
            byte[] Sendbuff = { 0x00, 0x00, 0x00, 0x00, 0x00 };

            ser.DiscardInBuffer();
            // This 100 ms timeout stays in effect for every later ReadByte in the session,
            // including those inside the helper methods.
            ser.ReadTimeout = 100;

            do
            {
                BitRateTryOut--;
                if (BitRateTryOut < 0)
                {
                    baudrate = 19200;
                    FastTransfer = false;
                    throw new Exception("Err 1 Could not Start BootLoader");
                }
                
                /* Send 0X00 continuously */
                ser.Write(Sendbuff, 0, 5);
                ser.Write(Sendbuff, 0, 5);

                Thread.Sleep(5);
            } while (ser.BytesToRead == 0);

            // Drains every byte that arrived and keeps only the last one.
            while (ser.BytesToRead  > 0)
                k = ser.ReadByte();

            if (k != 0)
            {
                throw new Exception("Err 2 Could not Start BootLoader");
            }
            
            // Reuses the first byte of the zero buffer to send a single 0x55.
            Sendbuff[0] = 0x55;

            k = 0;

            /* Transmit 0x55 */
            ser.Write(Sendbuff, 0, 1);

            /* Receive 0xE6 */
            try
            {
                // ReadByte throws once the 100 ms timeout passes with no data. That exception is
                // replaced by the "Err 3a" message.
                k = ser.ReadByte();
            }
            catch 
            {
                throw new Exception("Err 3a Rx: No answer to cmd 55h ");
            }


            if ((uint)k != 0xE6)
            {
                throw new Exception("Err 3 host did not receive E6h ");
            }

            // Waits 50 ms after the handshake before the first inquiry.
            Thread.Sleep(50);


            // Each selection step sends back what the inquiry before it returned: the device code
            // goes into deviceSel and the clock mode into clkModeSel_cmd.
            char[] devCode = supportetDevInq() ;
            if (!deviceSel(devCode))
                throw new Exception("Err 4 Device selection failed");
            byte clkMode = clkModeInq();
            if (!clkModeSel_cmd( clkMode ))
                throw new Exception("Err 5 Clock mode selection failed");

            // On success the port is already running at the requested rate, so all later commands
            // use it.
            if (!newBitRateSel(FastTransfer ? H8Board.SP_Transfer.Baudrate : 19200))
                throw new Exception("Err 6 New bit rate not confirmed");

            // The transition command throws on error replies. The status inquiry after it reads
            // its reply and discards it.
            progErasureStateTransition_Cmd();
            bootProgStatusInq();

                userDataAreaProgSel();

                bootProgStatusInq();

                // _256ByteProg copies the block into a fixed 256-byte payload. BlockSize must
                // therefore not exceed 256, and a smaller block leaves the rest of the payload
                // zero.
                byte[] data = new byte[myData.BlockSize];


                if (pb != null)
                {
                    pb.Minimum = 0;
                    pb.Maximum = myData.UsedBlocks;
                }

                int genc = 0;

                // Blocks flags which blocks hold data. For flagged block i the source offset in
                // Arr is i*BlockSize, and DataOffset is added for the target address. For example,
                // with BlockSize 256 and i = 3, Arr is read from 768 and address 768+DataOffset is
                // sent.
                for (uint i = 0; i < myData.Blocks.Length; i++)
                {
                    if (myData.Blocks[i])
                    {
                        uint startAdr = i * (uint)myData.BlockSize;
                        
                        /* Splitt-little array to data-paket array */
                        for (uint n = 0; n < (uint)myData.BlockSize; n++)
                        {
                            data[n] = myData.Arr[startAdr + n];
                        }

                        /* Transmit data paket */
                        _256ByteProg(startAdr + myData.DataOffset, data);

                        genc++;

                        if (pb != null)
                            pb.Value = genc;

                        // Adds a status line after every 20th written block: 20, 40, 60 and so on.
                        if ((0 == (genc % 20)) && (this.sd != null))
                        {
                            this.sd.Add(String.Format("Writing Block {0}/{1} to Flash", genc, myData.UsedBlocks));
                        }
                    }

                }
        }




        /** Supported Device Inquiry :2.3 A-A **/
        private char[] supportetDevInq()
        {
            // Sends 0x20. If the reply starts with 0x30, the method skips the two size bytes and
            // the count byte and takes the next four bytes as the device code, then discards the
            // rest. Any other first byte leaves four '\0' characters.
            byte[] cmd = { 0x20 };
            char[] devCode = new char[4];

            /* Transmit Cmd */
            ser.Write(cmd, 0, 1);
            Thread.Sleep(10);

            byte ack = (byte)ser.ReadByte();

            if (ack == 0x30)
            {
                ser.ReadByte();// Size_H
                ser.ReadByte();// Size_L
                ser.ReadByte();// Count

                /* Read Supported Device codes */
                devCode[0] = (char)ser.ReadByte();
                devCode[1] = (char)ser.ReadByte();
                devCode[2] = (char)ser.ReadByte();
                devCode[3] = (char)ser.ReadByte();
                ser.ReadExisting();//Flush-Rx-Buffer
            }

            return devCode;

        }


        /** Select Device :2.3 B-A **/
        private bool deviceSel(char[] devCode)
        {
            // Drains pending input, reading at most 100 times with 5 ms pauses, until BytesToRead
            // is zero. This is done so that only the reply to this command is compared.
            int retryCount = 0;
            bool answerOk = false;

            /* Clear RxBuffer */
            do
            {
                if (retryCount < 100)
                {
                    ser.ReadExisting();
                    Thread.Sleep(5);
                    retryCount++;
                }
            } while (ser.BytesToRead != 0);

            /* Build Message Block */
            byte[] myMsgBuf = new byte[7];
            byte checksum = 0, checksumhelp = 0;
            myMsgBuf[0] = 0x10; //Command Code
            myMsgBuf[1] = 0x04; //Data Size
            myMsgBuf[2] = (byte)devCode[0];
            myMsgBuf[3] = (byte)devCode[1];
            myMsgBuf[4] = (byte)devCode[2];
            myMsgBuf[5] = (byte)devCode[3];
            // The checksum is the two's complement of the byte sum. For example, if the bytes add
            // up to 0x44, the checksum is 0x100-0x44 = 0xBC. If they add up to 0x00, the cast
            // turns 0x100 into 0x00.
            for (int i = 0; i < myMsgBuf.Length - 1; i++)
            {
                checksumhelp += myMsgBuf[i];
            }
            checksum = (byte)(0x0100 - checksumhelp);
            myMsgBuf[6] = checksum;

            /* Send Message Block*/
            ser.Write(myMsgBuf, 0, 7);
            Thread.Sleep(10);

            /* Check Answer */
            List<char> bytesRead = new List<char>(ser.ReadExisting().ToCharArray());
            String answer = new string(bytesRead.ToArray());
            // Turns each character into "0x" plus two hex digits and uppercases the whole string.
            // For example, a single 0x06 becomes "0X06".
            answer = convertAsciiTextToHex(answer.ToString());



            switch (answer)
            {
                case "0X900X11": //wrong response
                    break;
                case "0X900X21"://unused response
                    break;
                case "0X06": //OK
                    answerOk = true;
                    break;
                default:
                    String tmp = "Undefined device selection error: " + new string(bytesRead.ToArray());
                    break;
            }


            return answerOk;
        }





        /** Clock-Mode Inquiry :2.3 C-A **/
        public byte clkModeInq()
        {
            // Sends 0x21 and waits until the output buffer is empty before reading. On a 0x31
            // reply it skips the size byte and returns the first mode byte, then discards the
            // rest. Any other reply returns 0.
            byte[] cmd = { 0x21 };
            byte ideviceClockRatio = 0;

            /* Transmit Cmd */
            ser.Write(cmd, 0, 1);
            Thread.Sleep(50);

            //wait until OUT-Bytes are sent before reading serial IN-Buffer
            while (ser.BytesToWrite > 0)
                Thread.Sleep(20);

            byte ack = (byte)ser.ReadByte();

            if (ack == 0x31)
            {
                ser.ReadByte();// Size
                ideviceClockRatio = (byte)ser.ReadByte();
                ser.ReadExisting();//Flush-Rx-Buffer
            }

            return ideviceClockRatio;
        }


        /** Clock-Mode Selection :2.3 D-A **/
        private bool clkModeSel_cmd(byte clkMode)
        {
            // Sends 0x11, 0x01, the mode and a checksum, and returns true only on a 0x06 reply. A
            // 0x91 reply is followed by one error byte, which is read. The input is flushed in
            // every case.
            bool answerOk = false;
            byte answer = 0;

            /* Build Message Block */
            byte[] myMsgBuf = new byte[4];
            byte checksum = 0, checksumhelp = 0;
            myMsgBuf[0] = 0x11; //Command Code
            myMsgBuf[1] = 0x01; //Data Size
            myMsgBuf[2] = clkMode;
            for (int i = 0; i < myMsgBuf.Length - 1; i++)
            {
                checksumhelp += myMsgBuf[i];
            }
            checksum = (byte)(0x0100 - checksumhelp);
            myMsgBuf[3] = checksum;

            /* Send Message Block*/
            ser.Write(myMsgBuf, 0, 4);
            Thread.Sleep(10);

            /* Check Answer */
            answer = (byte)ser.ReadByte();
            switch (answer)
            {

                case 0x06:
                    {
                        String tmp = "Supported Clock Mode is set: " + clkMode;
                        answerOk = true;
                        break;
                    }

                case 0x91:
                    byte secondByte = (byte)ser.ReadByte();
                    switch (secondByte)
                    {
                        case 0x11:
                            //firstCorByteRx=0x91
                            //secondChekByteRx=0x11 -> Data Size Error
                            break;
                    }
                    break;

            }
            ser.ReadExisting();//Flush-Rx-Buffer

            return answerOk;


        }


        /** Multiplication Ratio Inquiry :2.3 E-A **/
        public byte[] multiplRatioInq()
        {
            // On a 0x32 reply, reads bytes until exactly one is left unread, which is then
            // flushed. With no sd attached, nothing is logged and the bytes are only returned.
            List<byte> multiRatios = new List<byte>(); ;
            byte[] cmd = { 0x22 };

            /* Transmit Cmd */
            ser.Write(cmd, 0, cmd.Length);
            Thread.Sleep(10);

            byte ack = (byte)ser.ReadByte();

            if (ack == 0x32)
            {
                do
                {
                    byte b = (byte)ser.ReadByte();
                    multiRatios.Add(b);
                } while (ser.BytesToRead != 1);

            }


            ser.ReadExisting();//Flush-Rx-Buffer

            if (sd != null)
            {
                sd.Add(String.Format("Multiplication Ratio Inquiry:"));
                int i = 0;
                foreach (byte b in multiRatios)
                {
                    sd.Add(String.Format("Byte[{0}]: {1}", i++, b));
                }
            }
            return multiRatios.ToArray();

        }

        /** Operating Range Frequency Inquiry :2.3 F-A **/
        public byte[] operatingFreqInq()
        {
            // Sends 0x23. On a 0x33 reply, reads eight bytes that are shown as four big-endian
            // 16-bit values; for example, 0x01 then 0xF4 shows as 500. On any other reply the
            // array stays all zero.
            byte[] cmd = { 0x23 };
            byte[] data = new byte[8];

            /* Transmit Cmd */
            ser.Write(cmd, 0, cmd.Length);
            Thread.Sleep(10);

            byte ack = (byte)ser.ReadByte();

            if (ack == 0x33)
            {
                data[0] = (byte)ser.ReadByte(); // Min_FH
                data[1] = (byte)ser.ReadByte(); // Min_FL
                data[2] = (byte)ser.ReadByte(); // Max_FH
                data[3] = (byte)ser.ReadByte(); // Max_FL
                data[4] = (byte)ser.ReadByte(); // Min_FH
                data[5] = (byte)ser.ReadByte(); // Min_FL
                data[6] = (byte)ser.ReadByte(); // Max_FH
                data[7] = (byte)ser.ReadByte(); // Max_FL
            }

            ser.ReadExisting();//Flush-Rx-Buffer

            if (sd != null)
            {
                sd.Add(String.Format("Operating Freq. Inquiry:"));
                sd.Add(String.Format("a) Min freq: {0}", data[0] * 256 + data[1]));
                sd.Add(String.Format("   Max freq: {0}", data[2] * 256 + data[3]));
                sd.Add("");
                sd.Add(String.Format("b) Min freq: {0}", data[4] * 256 + data[5]));
                sd.Add(String.Format("   Max freq: {0}", data[6] * 256 + data[7]));
            }

            return data;
        }


        /**  User Boot Area Information Inquiry  :2.4 G-A **/
        byte[] uBootAreaInfoInq()
        {
            // Flushes the input and waits 10 ms first, so the first byte read after sending 0x24
            // is the reply code. Returns nine bytes, which stay zero when the reply code is not
            // 0x34.
            ser.ReadExisting();
            Thread.Sleep(10);

            byte[] cmd = { 0x24 };
            byte[] uBootCntAStAd = new byte[9];

            /* Transmit Cmd */
            ser.Write(cmd, 0, 1);
            Thread.Sleep(10);

            byte ack = (byte)ser.ReadByte();

            if (ack == 0x34)
            {
                uBootCntAStAd[0] = (byte)ser.ReadByte(); // Size_H
                uBootCntAStAd[0] = (byte)ser.ReadByte(); // Size_L
                uBootCntAStAd[1] = (byte)ser.ReadByte(); // User Boot Count
                uBootCntAStAd[2] = (byte)ser.ReadByte(); // User Boot Start Adr
                uBootCntAStAd[3] = (byte)ser.ReadByte(); // User Boot Start Adr
                uBootCntAStAd[4] = (byte)ser.ReadByte(); // User Boot Start Adr
                uBootCntAStAd[5] = (byte)ser.ReadByte(); // User Boot Start Adr
                uBootCntAStAd[6] = (byte)ser.ReadByte(); // User Boot End Adr
                uBootCntAStAd[7] = (byte)ser.ReadByte(); // User Boot End Adr
                uBootCntAStAd[8] = (byte)ser.ReadByte(); // User Boot End Adr

                if (sd != null)
                {
                    sd.Add(String.Format("User Boot Area count: {0}", DecToHex(uBootCntAStAd[0])));
                    sd.Add(String.Format("User Boot Start Adr:  {0} {1} {2} {3}", DecToHex(uBootCntAStAd[1]), DecToHex(uBootCntAStAd[2]), DecToHex(uBootCntAStAd[3]), DecToHex(uBootCntAStAd[4])));
                    sd.Add(String.Format("User Boot End Adr:    {0} {1} {2} {3}", DecToHex(uBootCntAStAd[5]), DecToHex(uBootCntAStAd[6]), DecToHex(uBootCntAStAd[7]), DecToHex(uBootCntAStAd[8])));
                }
            }
            else if (sd != null)
            {
                sd.Add(String.Format("Error: Could not read User Boot Area Information"));
            }

            ser.ReadExisting();
            return uBootCntAStAd;
        }


        /**  User Area Information Inquiry  :2.4 H-A **/
        byte[] uAreaInfoInq()
        {
            // Same exchange with command 0x25 and reply code 0x35. Here a single size byte is
            // skipped before the nine data bytes.
            ser.ReadExisting();
            Thread.Sleep(10);

            byte[] cmd = { 0x25 };
            byte[] uBootCntAStAd = new byte[9];

            /* Transmit Cmd */
            ser.Write(cmd, 0, 1);
            Thread.Sleep(10);

            byte ack = (byte)ser.ReadByte();

            if (ack == 0x35)
            {
                ser.ReadByte(); // Size_L
                uBootCntAStAd[0] = (byte)ser.ReadByte(); // User Boot Count
                uBootCntAStAd[1] = (byte)ser.ReadByte(); // User Boot Start Adr
                uBootCntAStAd[2] = (byte)ser.ReadByte(); // User Boot Start Adr
                uBootCntAStAd[3] = (byte)ser.ReadByte(); // User Boot Start Adr
                uBootCntAStAd[4] = (byte)ser.ReadByte(); // User Boot Start Adr
                uBootCntAStAd[5] = (byte)ser.ReadByte(); // User Boot End Adr
                uBootCntAStAd[6] = (byte)ser.ReadByte(); // User Boot End Adr
                uBootCntAStAd[7] = (byte)ser.ReadByte(); // User Boot End Adr
                uBootCntAStAd[8] = (byte)ser.ReadByte(); // User Boot End Adr
            }

            ser.ReadExisting();
            return uBootCntAStAd;
        }



        /**  Erasure Block Information Inquiry  :2.4 I-A **/
        int ereasBlockInfoInq()
        {
            // Sends 0x26. On a 0x36 reply, reads the size and count, then collects bytes until the
            // input buffer is momentarily empty. It returns the count byte, or 0 when the reply
            // code differs.
            ser.ReadExisting();
            Thread.Sleep(10);

            byte[] cmd = { 0x26 };
            byte[] eraseBlockNumber = new byte[3];
            List<byte> eraseBlockAdreses = new List<byte>();

            /* Transmit Cmd */
            ser.Write(cmd, 0, 1);
            Thread.Sleep(10);

            byte ack = (byte)ser.ReadByte();

            if (ack == 0x36)
            {
                eraseBlockNumber[0] = (byte)ser.ReadByte(); // Size_H
                eraseBlockNumber[1] = (byte)ser.ReadByte(); // Size_L
                eraseBlockNumber[2] = (byte)ser.ReadByte(); // Count

                if (sd != null)
                {
                    sd.Add(String.Format("Number of erasure blocks in the user area: {0}", eraseBlockNumber[2]));
                }

                do
                {
                    eraseBlockAdreses.Add((byte)ser.ReadByte());
                } while (ser.BytesToRead != 0);

                // Prints the collected bytes in groups of four, with labels alternating "start"
                // and "  end". For example, eight bytes give a start line and then an end line. A
                // trailing group of fewer than four bytes is not printed.
                int a_count = 1;
                int se_cnt = 1;
                String tmp = "";
                String sEaeAdr = "start";
                foreach (byte b in eraseBlockAdreses)
                {
                    tmp += DecToHex(b) + " ";


                    if ((a_count % 4) == 0)
                    {
                        if ((se_cnt % 2) == 0)
                            sEaeAdr = "  end";
                        else
                            sEaeAdr = "start";
                        if (sd != null)
                        {
                            sd.Add(String.Format(sEaeAdr + "address: " + tmp));
                        }
                        tmp = "";
                        se_cnt++;
                    }
                    a_count++;
                }
            }
            else if (sd != null)
            {
                sd.Add(String.Format("Error: Could not read Erasure Block Adresses"));
            }

            ser.ReadExisting();
            return eraseBlockNumber[2];
        }



        /**  Programming Size Inquiry  :2.4 J-A **/
        char[] progSizeInq()
        {
            // Sends 0x27. On a 0x37 reply, skips the size byte and returns the two following
            // bytes. Otherwise isCmdError consumes one extra byte if the reply was 0x80.
            byte[] cmd = { 0x27 };
            char[] progSize = new char[2];

            /* Transmit Cmd */
            ser.Write(cmd, 0, 1);
            Thread.Sleep(10);

            byte ack = (byte)ser.ReadByte();

            if (ack == 0x37)
            {
                ser.ReadByte(); // Size
                progSize[0] = (char)ser.ReadByte();
                progSize[1] = (char)ser.ReadByte();
                ser.ReadExisting();//Flush-Serial-Port
            }
            else
                isCmdError(ack);


            return progSize;
        }



        /**  New Bit Rate Selection  :2.4 P-A **/
        public bool newBitRateSel(int newBitrate)
        {
            // The rate is sent divided by 100, high byte first. For example, 115200 gives 1152 =
            // 0x0480, sent as 0x04, 0x80, and 19200 gives 0x00, 0xC0. Rates that are not multiples
            // of 100 lose their remainder.
            ser.ReadExisting();
            Thread.Sleep(10);
            bool answerOk = false;
            byte[] myMsgBuf = new byte[10];
            byte answer = 0;
            uint divider = (uint)newBitrate / 100;

            /* Build Message Block */
            myMsgBuf[0] = 0x3F; //Command Code
            myMsgBuf[1] = 0x07; //Data Size
            myMsgBuf[2] = (byte)(divider >> 8); //Bit Rate
            myMsgBuf[3] = (byte)(divider & 0xFF);
            myMsgBuf[4] = 0x0C; //Input Frequency
            myMsgBuf[5] = 0x80;
            myMsgBuf[6] = 0x02; //Clock Mode
            myMsgBuf[7] = 0x01; //Multiplication Ratio
            myMsgBuf[8] = 0x01; //Operating Frequency

            byte checksum = 0, checksumhelp = 0;
            for (int i = 0; i < myMsgBuf.Length - 1; i++)
            {
                checksumhelp += myMsgBuf[i];
            }
            checksum = (byte)(0x0100 - checksumhelp);
            myMsgBuf[9] = checksum;

            /* Send Message Block*/
            ser.Write(myMsgBuf, 0, myMsgBuf.Length);
            Thread.Sleep(10);

            /* Check Answer */
            answer = (byte)ser.ReadByte(); //rx first received byte

            switch (answer)
            {
                case 0x06:
                    //Answer AfterSend from RX ... now change BaudRate
                    byte[] serAckMsg = { 0x06 };
                    // Switches the local port before sending the confirming 0x06, so that byte and
                    // the target's 0x06 reply both travel at the new rate. Only that second 0x06
                    // makes the method return true.
                    ser.BaudRate = newBitrate;
                    Thread.Sleep(10);
                    ser.Write(serAckMsg, 0, serAckMsg.Length);
                    Thread.Sleep(10);
                    answer = 0; //reset answer variable
                    answer = (byte)ser.ReadByte();
                    if (answer == 0x06)
                    {
                        answerOk = true;
                        // Rebuilds the rate from the divider bytes. For example, 0x04*0x100+0x80 =
                        // 1152, and 1152*100 = 115200.
                        int tmp = (myMsgBuf[2] * 0x100 + myMsgBuf[3]) * 100;
                        String sBaudrate = "New bit rate set to " + tmp.ToString();
                    }

                    break;

                case 0x80:
                    answer = (byte)ser.ReadByte();
                    String s = String.Format("Invalid Command {0:X02}", answer);
                    break;
                case 0xBF:
                    byte secondRxByte = (byte)ser.ReadByte();
                    switch (secondRxByte)
                    {
                        case 0x11:
                            //firstCorByteRx=0xBF
                            //secondChekByteRx=0x11 -> Data Size Error
                            
                                break;
                        case 0x24:
                            //firstCorByteRx=0xBF
                            //secondChekByteRx=0x24 -> Erasure Block is specified in the write disable status

                                break;
                        case 0x25:
                            //firstCorByteRx=0xBF
                            //secondChekByteRx=0x25 -> Erasure Block Number Error

                                break;
                        case 0x26:
                            //firstCorByteRx=0xBF
                            //secondChekByteRx=0x26 -> All blocks are specified in the write disable status

                                break;
                        case 0x27:
                            //firstCorByteRx=0xBF
                            //secondChekByteRx=0x27 -> Erasure block error

                            break;
                    }
                    break;

            }

            return answerOk;
        }


        /** Program/Erasure State Transition command  :2.4 Q-A **/
        byte progErasureStateTransition_Cmd()
        {
            // Waits up to 1.5 s for the reply. WaitSerial returns on timeout without throwing, so
            // the ReadByte that follows can still time out. Only 0x16 or 0x26 return normally.
            // 0xC0 and 0x80 read one more byte before throwing, and any other value throws
            // straight away.
            byte[] cmd = { 0x40 };

            /* Transmit Cmd */
            ser.Write(cmd, 0, 1);

            WaitSerial(1500);
            
            byte ack = (byte)ser.ReadByte();

            switch (ack)
            {
                case 0xC0:
                    {
                        byte errornr = (byte)ser.ReadByte();
                        string str = ack.ToString() +"|"+errornr.ToString()+" faild to complete erasure due to error";
                        throw new Exception(str);
                    }
                case 0x80:
                    ack = (byte)ser.ReadByte();
                    String s = String.Format("Invalid Command {0:X02}", ack);
                    throw new Exception(s);
                case 0x16:
                    break;
                case 0x26:
                    break;
                default:
                    {
                        string tmp = convertAsciiTextToHex(ack.ToString());
                        string str = String.Format("Program/Erasure State Transition faild: 0x{0:X02}", ack);
                        throw new Exception(str);
                    }

            }

            ser.ReadExisting();
            return ack;
        }


        /** Boot Program Status Inquiry :2.4 O-A **/
        void bootProgStatusInq()
        {
            // Sends 0x4F and reads the reply code, size, status and result bytes. All of them are
            // discarded.
            byte[] cmd = { 0x4F };

            /* Transmit Cmd */
            ser.Write(cmd, 0, 1);
            Thread.Sleep(10);

            byte ack = (byte)ser.ReadByte();

            ser.ReadByte(); //Size(always 2)
            byte progErasStatus = (byte)ser.ReadByte(); //0x11=Program|0x26=Erasure|0x31=State transitioning
            byte progErasResult = (byte)ser.ReadByte(); //progErasResult on of:{0x00,0x11,0x21,0x22,0x23,0x24,0x25,0x26,0x27,0x28,0x29,0x2A,0x2B,0x51,0x52,0x53,0x54,0x80}

            ser.ReadExisting();//Flush-Rx-Buffer
        }


        /** ID-Code Check :2.4 S-A **/
        public bool ID_CodeCheck(String idcode)
        {
            // Builds a 19-byte frame: command 0x60, size 0x10, a zero byte, up to 15 characters of
            // idcode, then the checksum. Shorter ids leave zeros, and longer ones are cut at 15
            // characters.
            byte[] myMsgBuf = new byte[19];
            bool answerOk = false;
            byte checksum = 0;

            int checksumhelp = 0;


            /* Build Message Block */
            myMsgBuf[0] = 0x60; //Command Code
            myMsgBuf[1] = 0x10; //Data Size
            myMsgBuf[2] = 0x00; //Not aware!!


            String str = idcode;
            int i = 0;
            foreach (char c in str)
            {
                if (i >= 15)
                    break;
                myMsgBuf[3 + i] = (byte)c;
                i++;
            }

            for (i = 0; i < myMsgBuf.Length - 1; i++)
                checksumhelp += myMsgBuf[i];

            // The sum is an int here, and the cast keeps the low byte. For example, a sum of 0x2A5
            // gives (byte)(0x100-0x2A5) = 0x5B, and 0xA5+0x5B = 0x100.
            checksum = (byte)(0x0100 - checksumhelp);

            myMsgBuf[18] = checksum;

            /* Send Message Block*/
            ser.Write(myMsgBuf, 0, myMsgBuf.Length);
            Thread.Sleep(10);
            byte answer = (byte)ser.ReadByte();

            switch (answer)
            {
                case 0x06:
                    //OK
                    answerOk = true;
                    break;
                case 0xE0:
                    ser.ReadByte();
                    break;
                default:
                    // isCmdError reads one more byte when the answer is 0x80. This branch uses sd
                    // without a null check, so sd must already be set.
                    sd.Add(String.Format("Command Error in ID_CodeCheck(): {0}", isCmdError(answer)));
                    break;
            }

            ser.ReadExisting();//Flush-Rx-Buffer

            return answerOk;
        }


        /** User Boot Area Programming Selection :2.4 T-A **/
        bool userBootAreaProgSel()
        {
            // Sends the single byte 0x43's sibling command 0x42 and consumes one reply byte.
            byte[] myMsgBuf = new byte[1];
            bool answerOk = false;
            byte answer = 0;

            /* Build Message Block */
            myMsgBuf[0] = 0x42; //Command Code

            /* Send Message Block*/
            ser.Write(myMsgBuf, 0, 1);
            Thread.Sleep(10);

            /* Check Answer */
            answer = (byte)ser.ReadByte();
            switch (answer)
            {
                case 0x06:

                    break;
                default:
                    {
                        string tmp2 = "Undefined User Boot Area Selection error: " + answer;
                    }
                    break;
            }

            return answerOk;
        }


        /** User/Data Area Programming Selection :2.4 U-A **/
        bool userDataAreaProgSel()
        {
            // Sends the single byte 0x43 and consumes one reply byte.
            byte[] myMsgBuf = new byte[1];
            bool answerOk = false;
            byte answer = 0;

            /* Build Message Block */
            myMsgBuf[0] = 0x43; //Command Code


            /* Send Message Block*/
            ser.Write(myMsgBuf, 0, 1);
            Thread.Sleep(10);

            /* Check Answer */
            answer = (byte)ser.ReadByte();
            switch (answer)
            {
                case 0x06:

                    break;
                default:
                    string tmp2 = "Undefined User/Data Area Prog Selection error: " + answer;
                    break;
            }

            return answerOk;
        }




        /** 256-Byte Programming :2.4 V-A **/
        bool _256ByteProg(uint startadr, byte[] data)
        {
            byte dummy;
            int i;
            // The frame is laid out as follows: byte 0 is the command, bytes 1-4 are the address,
            // bytes 5-260 hold 256 data bytes, and byte 261 is the checksum.
            byte[] sendData = new byte[262];    //256Paket + 6Input
            byte checksum = 0;
            byte checksumhelp_cs = 0;
            bool answerOk = false;
            string str = "";

            byte answer = 0;



            /* Set MessageID */
            sendData[0] = 0x50;		/* 5(H)+0(L); Program/Transfer */

            /* Set Adress MSB->LSB */
            sendData[1] = (byte)((startadr >> 24) & 0xFF);
            // The address is sent most significant byte first. For example, 0x12345678 is sent as
            // 12 34 56 78.
            sendData[2] = (byte)((startadr >> 16) & 0xFF);
            sendData[3] = (byte)((startadr >> 8)  & 0xFF);
            sendData[4] = (byte)((startadr >> 0)  & 0xFF);

            /* Set Data to transmit serial */
            for (i = 0; i < data.Length; i++)
                sendData[5 + i] = data[i];


            // Calc Checksum
            for (i = 0; i < (sendData.Length - 1); i++)
                checksumhelp_cs += (byte)sendData[i];
            checksum = (byte)(0x0100 - checksumhelp_cs);
            sendData[261] = checksum;



            /*Send command*/
            int t1 = Environment.TickCount;
            ser.Write(sendData, 0, sendData.Length);
            // Waits up to 150 ms for the first reply byte. After that, ReadByte uses the port
            // timeout.
            WaitSerial(150);

            answer = (byte)ser.ReadByte();
            int t2 = Environment.TickCount;




            // An error code not listed below leaves str empty. Every reply other than 0x06 ends in
            // an exception that includes the address in hex; for example, 768 appears as "300".
            if (answer == 0xD0)		//1st rx-status-byte
            {											//2nd rx-status-byte
                WaitSerial(2);
                dummy = (byte)ser.ReadByte();

                switch (dummy)
                {
                    case 0x11:
                        //New_ChkSum Is Not Same As A_ChkSum
                        str = "Programming Error: Checksum error";
                        break;
                    case 0x2A:
                        //Programming-Address Is Out Of Range
                        str = "Programming Error: Address error (specified address is not in the target area)";
                        break;
                    case 0x53:
                        //Programming cannot be done
                        str = "Programming Error: Programming cannot be done due to a programming error";
                        break;
                }
                if (sd != null)
                    sd.Add(String.Format("{0}", str));
            }
            else if (answer != 0x06)
            {
                str = "Command error while programming: 0x" + isCmdError(answer);
            }
            else
                answerOk = true;
            // Flushes any remaining reply bytes before either throwing or returning.
            ser.ReadExisting();
            if (!answerOk)
                throw new Exception("Programming failed at 0x" + DecToHex((int)startadr) + ": " + str);



            return answerOk;
        }


        /** Erasure Selection :2.5 A-A **/
        bool erasureSel()
        {

            // Sends the single byte 0x48 and consumes one reply byte.
            byte[] myMsgBuf = new byte[1];
            bool answerOk = false;
            byte answer = 0;

            /* Build Message Block */
            myMsgBuf[0] = 0x48; //Command Code

            /* Send Message Block*/
            ser.Write(myMsgBuf, 0, 1);
            Thread.Sleep(10);

            /* Check Answer */
            answer = (byte)ser.ReadByte(); ;
            switch (answer)
            {
                case 0x06: //OK
                    break;
                default:
                    string tmp = "Erasure Selection error: " + answer;
                    break;
            }

            return answerOk;
        }

        /** Block Erasure :2.5 B-A **/
        bool blockErasure(byte blockNumber)
        {
            // Builds a four-byte frame with the block number. For example, block 3 gives a sum of
            // 0x58+0x01+0x03 = 0x5C, so the checksum is 0xA4. A 0xD8 reply is followed by one
            // error byte, which is read.
            byte[] myMsgBuf = new byte[4];
            byte dummy;
            byte checksum = 0;
            byte checksumhelp_cs = 0;
            bool answerOk = false;
            byte answer = 0;



            /* Build Message Block */
            myMsgBuf[0] = 0x58; //Command Code
            myMsgBuf[1] = 0x01; //Data Size
            myMsgBuf[2] = blockNumber; ; //Erasure Block Number


            /*Calc Checksum*/
            for (int i = 0; i < myMsgBuf.Length - 1; i++)
            {
                checksumhelp_cs += (byte)myMsgBuf[i];
            }
            checksum = (byte)(0x0100 - checksumhelp_cs);
            myMsgBuf[3] = checksum;

            /* Send Message Block*/
            ser.Write(myMsgBuf, 0, 4);
            Thread.Sleep(10);

            /*Check for Answer*/
            answer = (byte)ser.ReadByte();

            if (answer == 0xD8)
            {
                dummy = (byte)ser.ReadByte();
            }
            else if (answer != 0x06)
            {
                string tmp = "Undefined Erasure Selection error occured: " + answer;
            }
            return answerOk;
        }



        /// <summary>
        /// Polls every 1 ms and returns the elapsed milliseconds, or the timeout value if nothing
        /// arrived. It never throws, so callers still read with the port timeout.
        /// </summary>
        private int WaitSerial(int timeout)
        {
            int t1 = Environment.TickCount;
            while (ser.BytesToRead == 0)
            {
                Thread.Sleep(1);
                if ((Environment.TickCount - t1) >= timeout)
                    return timeout;
            }
            return Environment.TickCount - t1;
        }




        /// <summary>
        /// Reads and returns the following byte in hex only when the code is 0x80. For any other
        /// code it reads nothing and returns an empty string.
        /// </summary>
        private string isCmdError(int error)
        {
            String s = "";
            if (error == 0x80)
            {
                s = DecToHex(ser.ReadByte());
            }
            return s;
        }




        /*---*/
        private string convertAsciiTextToHex(string i_asciiText)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < i_asciiText.Length; i++)
            {
                string hexch = Convert.ToInt32(i_asciiText[i]).ToString("x");
                if (hexch.Length == 1)
                    sb.Append("0x0");
                else if (hexch.Length == 2)
                    sb.Append("0x");
                sb.Append(hexch);

            }
            String s = sb.ToString();
            s = s.ToUpper();
            return s;
        }
        /*---*/
        private string convertByteArrayToHex(byte[] array) //not_used
        {
            // BitConverter gives a string such as "0A-FF". Adding a trailing '-' makes the last
            // group get emitted too, giving "0x0A 0xFF ".
            String instr = BitConverter.ToString(array);
            StringBuilder sb = new StringBuilder();
            String h = "";
            foreach (char c in (instr + '-'))
            {
                if (c == '-')
                {
                    h = h.Insert(0, "0x");
                    sb.Append(h + " ");
                    h = "";
                }
                else
                    h += c;
            }
            return sb.ToString();
        }



        /** Hex to Dec and reverse **/
        public static int HexToDec(string hexValue)
        {
            // The HexNumber style rejects a "0x" prefix and throws FormatException on any non-hex
            // character.
            return Int32.Parse(hexValue, System.Globalization.NumberStyles.HexNumber);
        }
        public static string DecToHex(int decValue)
        {
            // Produces lowercase hex without padding: 10 becomes "a", 768 becomes "300", and -1
            // becomes "ffffffff".
            return string.Format("{0:x}", decValue);
        }

        /// <summary>
        /// Reads two characters per byte. For example, "0A1B" gives {0x0A, 0x1B}, an empty string
        /// gives an empty array, and an odd length throws ArgumentException.
        /// </summary>
        public byte[] HexAdrToByteArray(string str)
        {
            if (str.Length % 2 != 0)
            {
                throw new System.ArgumentException(
                    string.Format(CultureInfo.InvariantCulture, "HexToByteArray(): The hexvalue cannot have an odd number of digits: {0}", str));
            }
            List<byte> myByteArray = new List<byte>();
            for (int stringIndex = 0; stringIndex < str.Length; stringIndex += 2)
            {
                myByteArray.Add((byte)HexToDec(str.Substring(stringIndex, 2)));
            }
            return myByteArray.ToArray();
        }


    }
}
