/*
 * Drives a flash programming program on the target through a serial protocol and keeps a local
 * image in data. Most operations start with GetStatusMain, which opens the port, sends "S" and
 * expects 'm'. They then send a two-character "@x" command: "@I" for info, "@W" for write, "@E"
 * for erase or "@D" for read. Write and erase send framed commands whose checksum makes the byte
 * sum zero modulo 256, and decode the single reply byte through ErrorCodes into LocalState and
 * ErrorCode. SendString and RecData are the shared low-level helpers, and RecData returns true on
 * timeout.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace TinyFlashLoaderDev
{
    public class TinyLoader : ILoader
    {
        /// <summary>
        /// Byte offsets of the fields in the 16-byte info record that LoadInfo decodes.
        /// </summary>
        public enum InfoIndex
        {
            IdxOffset       = 0,
            IdxNoProg       = 2,
            IdxVers         = 3,
            IdxQuartzFreq   = 4,
            IdxBaudrate     = 6,    
            IdxcName        = 8,
            IdxRes          = 12,
        };

        public enum FLState
        {
            FL_main     = 0,
            FL_write    = 1,
            FL_Erase    = 2,
            FL_unknown  = 3
        }

        /// <summary>
        /// Single reply bytes sent by the target after a write or erase frame. 0x00 is not in this
        /// list; it is handled as a timeout because RecData leaves missing bytes at zero.
        /// </summary>
        public enum ErrorCodes
        {
            Err_FWE_ERR = 0xD1,
            Err_FLER_ERR = 0xD2,

            Err_BLK_ERR = 0xE1,
            Err_ERS_ERR = 0xE2,

            Err_WAD_ERR = 0xF1,
            Err_WAE_ERR = 0xF2,

            Err_CheckSum = 0xF8,
            Err_ERASE_BLOCK_NO_ERROR = 0xF9,
            Err_ERASE_ERROR = 0xFA,
            Err_WRITE_ADDRESS_ERROR = 0xFB,
            Err_WRITE_ERROR = 0xFC,

            Err_COM_TIMEOUT = 0xFF

        }

        #region Vars
        public SerialPort ser;

        public strLoaderInfo        Info { get; set; }
        public FLState              LocalState;
        public TargetController     H8Board;

public MotHex data { get; set; }

        public ProgressBar pb { get; set; }

        public ErrorCodes ErrorCode;
        

        #endregion


        public TinyLoader(SerialPort _ser, TargetController _ctr) 
        {
            ser = _ser;
            // The buffer covers the whole flash size from offset 0, with 128 matching the block
            // length used by the write and read commands.
            data = new MotHex(_ctr.FlashSize, 0, 128);
            H8Board = _ctr;
        }

        public TinyLoader(SerialPort _ser, TargetController _ctr,uint _Size,uint _Offset)
        {
            ser = _ser;
            data = new MotHex(_Size, _Offset, 128);
            H8Board = _ctr;
        }
        



        /// <summary>
        /// Returns true only if the target answers 'm' to the status query and then delivers all 16
        /// info bytes within about 100 polls; the port is closed on every path.
        /// </summary>
        public bool GetInfo()
        {
            if (GetStatusMain())
            {
                SendString("@I");

                byte[] Resp;

                if (!RecData(out Resp, 16, 100))
                {
                    LoadInfo(Resp);
                    ser.Close();
                    return true;
                }
                else
                {                    
                    ser.Close();
                    return false;
                }
            }
            else
            {
                ser.Close();
                return false;
            }
        }

        /// <summary>
        /// Takes the info record from the bootloader image rather than from the target, copying
        /// bytes 48 to 63 of its buffer.
        /// </summary>
        public bool GetInfo(TinyBootloader ldr)
        {
            byte[] Resp = new byte[16];

            for (int i = 0; i < Resp.Length; i++)
                Resp[i] = ldr.data.Arr[48 + i];

            LoadInfo(Resp);
            return true;
        }

        public void LoadInfo(byte[] Resp)
        {

            // Built in a local and assigned at the end, so the Info property is replaced whole.
            strLoaderInfo Info = new strLoaderInfo();


            // Two-byte fields are big-endian. For example, Resp[4..5] = 0x3E,0x80 gives 16000 ×
            // 1000 = 16 MHz, Resp[6..7] = 0x03,0xC0 gives 960 × 10 = 9600 baud, and Resp[3] = 0x12
            // gives version 1.2.
            Info.Offset = (Resp[0] << 8) + Resp[1];
            Info.NoProg = Resp[2] ;
            Info.Vers = new System.Version(Resp[3] >> 4, Resp[3] & 0x0F);
            Info.QuartzFreq = ((Resp[4] << 8) + Resp[5]) * 1000;

            Info.Baudrate = ((Resp[6] << 8) + Resp[7]) * 10;

            Info.cName = string.Empty;
            Info.cName += System.Convert.ToChar(Resp[8]);
            Info.cName += System.Convert.ToChar(Resp[9]);
            Info.cName += System.Convert.ToChar(Resp[10]);
            Info.cName += System.Convert.ToChar(Resp[11]);
            
            Info.b1 = Resp[12];
            Info.b2 = Resp[13];
            Info.b3 = Resp[14];
            Info.b4 = Resp[15];

            this.Info = Info;
        }


        /// <summary>
        /// Opens the port, flushes input and sends "S"; if no byte arrives within about 10 polls,
        /// it asks once more and gives up after a second timeout.
        /// </summary>
        public bool GetStatusMain()
        {
            OpenCom();

            ser.ReadExisting();
            SendString("S");

            byte[] Resp;
            if (RecData(out Resp, 1, 10) == true)
            {
                SendString("S");
                if (RecData(out Resp, 1, 10) == true)
                {
                    this.LocalState = FLState.FL_unknown;
                    return false;
                }
            }
            
            // Resp comes from whichever query answered; only 'm' counts as the main state, and any
            // other byte marks the state unknown.
            if (Resp[0] == 'm')
            {
                this.LocalState = FLState.FL_main;
                return true;
            }
            else
            {
                this.LocalState = FLState.FL_unknown;
                return false;
            }

        }








        /// <summary>
        /// Writes every block of data.Arr whose flag in data.Blocks is set, starting at flash
        /// address 0.
        /// </summary>
        public bool WriteDataBuffer()
        {
            return this.WriteBlocks(0, data.Arr, 0, data.Blocks.Length, data.Blocks);
        }


        public bool WriteBlocks(int AdrFlash,byte[] Data,int AdrInBuffer,int NumOfBlocks,bool[] CondBuf)
        {
            // This count is used only to scale the progress bar.
            int NumOfPossibleBlock = 0;
            
            foreach (bool v in CondBuf)
                if (v) NumOfPossibleBlock++;


            if (pb != null)
            {
                pb.Maximum = 100;
                pb.Minimum = 0;
            }
            // Aligns the start address down to a 128-byte boundary and clears bits above 16; for
            // example, 0x1234 becomes 0x1200.
            AdrFlash &= 0xFF80;

            // Write mode is entered by a status check followed by "@W", which must be answered
            // with 'w'. When an earlier call left the state at FL_write, this step is skipped.
            if (this.LocalState != FLState.FL_write)
            {
                this.GetStatusMain();
                this.SendString("@W");
                byte[] Resp;
                if ( RecData(out Resp, 1, 10) == false)
                {
                    if (Resp[0] == 'w')
                        this.LocalState = FLState.FL_write;
                }
            }

            // If write mode could not be entered, no blocks are sent and false is returned.
            if (this.LocalState == FLState.FL_write)
            {
                for (int i = 0; i < NumOfBlocks; i++)
                {
                    if ((CondBuf == null) || CondBuf[i])
                    {
                        // Block i goes to flash address AdrFlash + i*128 from buffer offset
                        // AdrInBuffer + i*128. Progress uses the block index rather than the
                        // number of blocks sent, so it can pass 100 and is clamped: block 8 of 10
                        // with 5 flagged gives 160, shown as 100. NumOfPossibleBlock is at least 1
                        // here because a flag was true.
                        if (this.SendWriteCmd(AdrFlash + i * 128, Data, AdrInBuffer + i * 128) == true)
                        {
                            // All OK
                            if ( (pb != null) && (NumOfBlocks != 0))
                                pb.Value = Math.Min(100, Math.Max(0, ((100 * i) / NumOfPossibleBlock) ));
                        }
                        else
                        {
                            // One failed block aborts the whole write with the code set by
                            // SendWriteCmd, which has already moved LocalState out of FL_write.
                            throw new System.Exception(string.Format("Error Flash {0}", ErrorCode.ToString()));
                        }
                    }
                }
            }
            return this.LocalState == FLState.FL_write;
        }




        /// <summary>
        /// Builds a 134-byte frame: 'w', two zero bytes, the address high and low, 128 data bytes
        /// at offsets 5 to 132, and a checksum at offset 133.
        /// </summary>
        bool SendWriteCmd(int Adr, byte[] Dat, int OffsetInBuffer)
        {
            byte[] Send = new byte[2 + 4 + 128];
            byte[] Resp;

            int chk = 0;
            Send[0] = (byte)'w';
            Send[1] = (byte)(0x00);
            Send[2] = (byte)(0x00);
            Send[3] = (byte)((Adr >> 8) & 0xFF);
            Send[4] = (byte)((Adr >> 0) & 0xFF);

            for (int i = 0; i < 128; i++)
                Send[5 + i] = Dat[i + OffsetInBuffer];

            for (int i = 0; i < 133; i++)
                chk += Send[i];

            // The checksum is the two's complement of the low byte of the sum of bytes 0 to 132,
            // so all 134 bytes add to 0 modulo 256. For example, a sum of 0x1234 gives 0x34 and a
            // checksum of 0xCC; a low byte of 0 gives (byte)0x100, which is 0.
            Send[133] = (byte)(0x100 - (chk & 0xFF));
            ser.Write(Send, 0, Send.Length);

            int n = ser.BytesToRead;

            // The timeout result is not checked; on timeout Resp[0] stays 0 and falls into the
            // 0x00 case.
            RecData(out Resp, 1, 1000);
            
            switch ((ErrorCodes)Resp[0])
            {

                case ErrorCodes.Err_FWE_ERR:
                case ErrorCodes.Err_FLER_ERR:
                case ErrorCodes.Err_BLK_ERR:
                case ErrorCodes.Err_ERS_ERR:
                case ErrorCodes.Err_WAD_ERR:
                case ErrorCodes.Err_WAE_ERR:
                case ErrorCodes.Err_CheckSum:
                case ErrorCodes.Err_ERASE_BLOCK_NO_ERROR:
                case ErrorCodes.Err_ERASE_ERROR:
                case ErrorCodes.Err_WRITE_ADDRESS_ERROR:
                case ErrorCodes.Err_WRITE_ERROR:
                    ErrorCode = (ErrorCodes)Resp[0];
                    this.LocalState = FLState.FL_main;
                    return false;




                // After a write timeout the state becomes unknown, so the next WriteBlocks call
                // repeats the status check and "@W".
                case (ErrorCodes)0x00: //TimeOut
                    ErrorCode = ErrorCodes.Err_COM_TIMEOUT;
                    this.LocalState = FLState.FL_unknown;
                    return false;


                // A 'w' reply means success and keeps write mode, so the following blocks need no
                // re-entry.
                case (ErrorCodes)'w':
                    ErrorCode = 0;
                    this.LocalState = FLState.FL_write;
                    return true;

                default:
                    ErrorCode = (ErrorCodes)Resp[0];
                    this.LocalState = FLState.FL_main;
                    return false;

            }            
        }




        /// <summary>
        /// Returns 128 shorts per block, with -1 wherever nothing was read; if the status query
        /// fails, the whole array is -1. A NumOfBlocks outside 1 to 512 is treated as 1.
        /// </summary>
        public short[] ReadBlock(int Adr,int NumOfBlocks)
        {
            byte[] Resp = new byte[32];

            if ((NumOfBlocks < 1) || (NumOfBlocks > 512 )) NumOfBlocks = 1;

            short[] Data = new short[128 * NumOfBlocks];
            for (int i = 0; i < Data.Length; i++) Data[i] = -1;


            if (this.GetStatusMain())
            {   
                for (int i = 0; i < NumOfBlocks; i++)
                {
                    byte[] Send = new byte[2 + 2];
                    int CurAdr = Adr + (i * 128);

                    // The "@D" command carries a big-endian address. Each block must deliver all
                    // 128 bytes within about 100 polls, or the whole read throws.
                    Send[0] = (byte)('@');
                    Send[1] = (byte)('D');
                    Send[2] = (byte)((CurAdr >> 8) & 0xFF);
                    Send[3] = (byte)((CurAdr >> 0) & 0xFF);
                    ser.Write(Send, 0, Send.Length);

                    if (RecData(out Resp, 128, 100) == false)
                    {
                        for (int k = 0; k < 128; k++)
                            Data[k + (i * 128)] = Resp[k];
                    }
                    else
                    {
                        throw new System.Exception("Read Error");
                    }

                }
            }


            return Data;
        }




        public void EraseBlocksAll(byte[] Blks)
        {
            if (this.GetStatusMain())
            {
                this.SendString("@E");
                byte[] Resp;

                if (RecData(out Resp, 1, 10) == false)
                {
                    if (Resp[0] == 'e')
                    {
                        LocalState = FLState.FL_Erase;
                        foreach (byte blk in Blks)
                        {
                            if (!SendEraseCmd(blk))
                            {
                                throw new System.Exception(string.Format("Error Flash {0}", ErrorCode.ToString()));
                            }
                        }
                        this.GetStatusMain();
                        return;
                    }
                }
            }
            throw new System.Exception("Erase Error");
        }
  

        bool SendEraseCmd(byte block)
        {
            byte[] Send = new byte[4];
            byte[] Resp;

            Send[0] = (byte)'e';
            Send[1] = (byte)(0x00);
            Send[2] = (byte)(block);
            // The checksum covers three bytes; for block 3, 0x65 + 0x00 + 0x03 = 0x68, so the
            // checksum is 0x98.
            Send[3] = (byte)(0x100 - ((Send[0] + Send[1] + Send[2]) & 0xFF));

            ser.Write(Send, 0, Send.Length);
            RecData(out Resp, 1, 1000);

            switch ((ErrorCodes)Resp[0])
            {

                case ErrorCodes.Err_FWE_ERR:
                case ErrorCodes.Err_FLER_ERR:
                case ErrorCodes.Err_BLK_ERR:
                case ErrorCodes.Err_ERS_ERR:
                case ErrorCodes.Err_WAD_ERR:
                case ErrorCodes.Err_WAE_ERR:
                case ErrorCodes.Err_CheckSum:
                case ErrorCodes.Err_ERASE_BLOCK_NO_ERROR:
                case ErrorCodes.Err_ERASE_ERROR:
                case ErrorCodes.Err_WRITE_ADDRESS_ERROR:
                case ErrorCodes.Err_WRITE_ERROR:
                    ErrorCode = (ErrorCodes)Resp[0];
                    this.LocalState = FLState.FL_main;
                    return false;




                // Unlike the write path, an erase timeout sets FL_main rather than FL_unknown.
                case (ErrorCodes)0x00: //TimeOut
                    ErrorCode = ErrorCodes.Err_COM_TIMEOUT;
                    this.LocalState = FLState.FL_main;
                    return false;


                case (ErrorCodes)'e':
                    ErrorCode = 0;
                    this.LocalState = FLState.FL_Erase;
                    return true;

                default:
                    ErrorCode = (ErrorCodes)Resp[0];
                    this.LocalState = FLState.FL_main;
                    return false;

            }

        }


        /// <summary>
        /// After opening, DTR and RTS are set and the method waits 100 ms; a port that is already
        /// open is left untouched.
        /// </summary>
        public void OpenCom()
        {
            if (!ser.IsOpen)
            {
                    ser.Open();
                    ser.DtrEnable = true;
                    ser.RtsEnable = true;
                Thread.Sleep(100);
            }
        }
        public void CloseCom()
        {
            if (ser.IsOpen)
                ser.Close();
        }


        /// <summary>
        /// Sends one byte per character, keeping only the low 8 bits, and pauses while more than
        /// half the write buffer is queued. Afterwards it waits until the output buffer is empty,
        /// so even an empty string takes at least 5 ms.
        /// </summary>
        public void SendString(string str)
        {
            byte[] Send = new byte[str.Length];

            for (int i = 0; i < Send.Length; i++)
            {
                while (ser.BytesToWrite > ser.WriteBufferSize / 2)
                    Thread.Sleep(5);
                Send[0] = (byte)((str[i]) & 0xFF);
                ser.Write(Send, 0, 1);
            }

            do
            {
                Thread.Sleep(5);
            } while (ser.BytesToWrite>0);

        }

        /// <summary>
        /// Polls with a 1 ms sleep for up to timeOut rounds until Count bytes are queued, then
        /// reads at most Count bytes and discards the rest of the input. It returns true on
        /// timeout, and any missing bytes stay 0. Real waits are at least timeOut ms. If the bytes
        /// arrive in the same round the count runs out, they are read but true is still returned.
        /// </summary>
        public bool RecData(out byte[] Data, int Count, int timeOut)
        {
            bool BreakCond = false;
            int Avail;

            Data = new byte[Count];

            do
            {
                Thread.Sleep(1);
                timeOut--;
                Avail = ser.BytesToRead;
                if (timeOut <= 0) BreakCond = true;
            } while ((Avail < Count) && (!BreakCond));

            for (int i = 0; i < Math.Min(Avail, Count); i++)
                Data[i] = (byte)(ser.ReadByte());
            ser.ReadExisting();
            return BreakCond;

        }
        public void reset()
        {
        }


        /// <summary>
        /// Opens the port, shows the bar, writes the whole buffer and hides the bar; it throws
        /// "Write Error" when write mode cannot be entered.
        /// </summary>
        public void DownloadA20Prog()
        {

            this.OpenCom();

            if (pb != null)
                pb.Visible = true;

            if (!this.WriteDataBuffer())
                throw new System.Exception("Write Error");

            if (pb != null)
                pb.Visible = false;
        }


    }
}
