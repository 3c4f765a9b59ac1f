/*
 * Drives a small serial flash protocol. Single characters and '@' commands move the target between
 * main, write and erase modes, and binary frames carry 128-byte flash blocks or erase requests
 * protected by a byte checksum. LocalState mirrors the mode the target last reported, and
 * GetStatusMain is called to confirm main mode before entering write or erase mode. All traffic
 * goes through SendString, raw ser.Write and RecData, which polls BytesToRead and then discards
 * leftover input. A reply byte of 0 is read as a timeout, because RecData leaves missing bytes
 * zero. The IMotHex data buffer holds the image whose flagged blocks WriteDataBuffer sends.
 */
using System;
using System.IO.Ports;


namespace Peldetix.Device.Driver.Flash
{
    public class TinyLoader : ILoader
    {
        public IMotHex data { get; set; }
        public SerialPort ser;
        public FLState LocalState;
        public TargetController H8Board;
        public ErrorCodes ErrorCode;

        /// <summary>
        /// Progress goes out through the static Loader.OnProgress with this loader as sender;
        /// DownloadA20Prog sends -1 when it finishes.
        /// </summary>
        public void OnEventProgress(int progress)
        {
            Loader.OnProgress(this, new ProgressEventArgs(progress));
        }

        /// <summary>
        /// Byte offsets of the 16-byte info block that LoadInfo decodes.
        /// </summary>
        public enum InfoIndex { 
            IdxOffset=0,		  
            IdxNoProg=2,		  
            IdxVers=3,		      
            IdxQuartzFreq=4,	      
            IdxBaudrate=6,		  
            IdxcName=8,		      
            IdxRes=12		      
        }
        

        public TinyLoader(SerialPort _ser, TargetController _ctr)
        {
            ser = _ser;
            // The default buffer covers the controller's whole flash, starting at offset 0.
            data = new MotHex(_ctr.FlashSize, 0,128);
            H8Board = _ctr;
        
        }

        public TinyLoader(SerialPort _ser, TargetController _ctr, UInt32 _Size, UInt32 _Offset)
        {
            ser = _ser;
            data = new MotHex(_Size,_Offset,128);
            H8Board = _ctr;
        }

        public strLoaderInfo Info { get; set; }

        public bool GetInfo()
        {
            if (GetStatusMain() == true)
            {
                SendString("@I");

                byte[] Resp;
                // RecData returns true on timeout, so this branch is the no-answer case; all 16
                // bytes must arrive within about 100 polls.
                if (RecData(out Resp, 16, 100))
                {
                    //Err No Answer
                    ser.Close();
                    return false;
                }
                LoadInfo (Resp);
                ser.Close();
                return true;
            }
            ser.Close();
            return false;
        }

        public bool GetInfo(TinyBootloader ldr)
        {
            // Takes the same 16-byte block from bytes 48–63 of the bootloader image instead of
            // asking the target.
            byte[] Resp = new byte[16];
            for (int i = 0; i < Resp.Length; ++i)
            {
                Resp[i] = ldr.data.Arr[48 + i];
            }
            LoadInfo(Resp);
            return true;
        }

        public void LoadInfo(byte[] Resp)
        {
            strLoaderInfo r;
            r = new strLoaderInfo();
            // Fields are big-endian. For example, bytes 0x3E 0x80 at 4–5 give 16000 kHz → 16 000
            // 000 Hz, and 0x12 at 3 gives version 1.2.
            r.Offset		= (Resp[0]<<8)+Resp[1];
            r.NoProg	        = Resp[2];
            r.Vers		= new Version(Resp[3]>>4,Resp[3]&0x0F);
            r.QuartzFreq	= ((Resp[4]<<8)+Resp[5])*1000;
            r.Baudrate	    = ((Resp[6]<<8)+Resp[7])*10;
            r.cName = "";
            // Each of the four bytes becomes one character of the name, and zero bytes are kept as
            // they are.
            r.cName += Convert.ToChar(Resp[8]);
            r.cName += Convert.ToChar(Resp[9]);
            r.cName += Convert.ToChar(Resp[10]);
            r.cName += Convert.ToChar(Resp[11]);
            r.b1 = Resp[12];
            r.b2 = Resp[13];
            r.b3 = Resp[14];
            r.b4 = Resp[15];
            Info = r;
        }

        /// <summary>
        /// Opens the port if needed and sends 'S' at most twice; a target in main mode answers 'm'.
        /// </summary>
        public bool GetStatusMain()
        {
            OpenCom();
            ser.DiscardInBuffer();
            SendString("S");
            byte[] Resp;
            // The second try happens only after the first timed out; if the retry also times out,
            // the state becomes unknown.
            if (RecData(out Resp, 1, 10) ==true)
            {
                SendString("S");
                if (RecData(out Resp, 1, 10) ==true)
                {
                    LocalState = FLState.FL_unknown; 
                    return false;
                }
            }
            // Any received byte other than 'm' leaves the state unknown.
            if (Resp[0] == (byte)'m')
            {
                LocalState = FLState.FL_main; 
                return true;
            }
            LocalState = FLState.FL_unknown; 
            return false;
        }

        public enum FLState { 
            FL_main=0,
            FL_write=1,
            FL_Erase=2,
            FL_unknown=3
        }

        /// <summary>
        /// Status byte values the target may return instead of echoing the command character.
        /// </summary>
        public enum ErrorCodes
        {
            Err_FWE_ERR=0xD1,
            Err_FLER_ERR=0xD2,
            Err_BLK_ERR=0xE1,
            Err_ERS_ERR=0xE2,
            Err_WAD_ERR=0xF1,
            Err_WAE_ERR=0xF2,
            Err_CheckSum=0xF8,
            Err_ERASE_BLOCK_NO_ERROR=0xF9,
            Err_ERASE_ERROR=0xFA,
            Err_WRITE_ADDRESS_ERROR = 0xFB,
            Err_WRITE_ERROR=0xFC,
            Err_COM_TIMEOUT=0xFF,
        }

        /// <summary>
        /// CondBuf flags which of the NumOfBlocks 128-byte blocks are sent; BlocksToSend counts the
        /// flags for progress reporting.
        /// </summary>
        public bool WriteBlocks(int AdrFlash, Byte[] Data, int AdrInBuffer, int NumOfBlocks, Boolean[] CondBuf)
        {
            int i;
            int BlocksToSend = 0;
            for (i=0;i<CondBuf.Length;i++)
            {
                if (CondBuf[i])
                    ++BlocksToSend;
            }
 
            // The start address is aligned down to a 128-byte boundary, e.g. 0x1234 → 0x1200.
            AdrFlash &= 0xFF80;

            // Write mode is entered only if the target is not already in it, and "@W" must be
            // answered with 'w'. Otherwise no block is sent and false is returned.
            if (LocalState != FLState.FL_write)
            {
                GetStatusMain();
                SendString("@W");
                byte[] Resp;
                if (!RecData(out Resp, 1, 10))
                {
                    if (Resp[0] == (byte)'w') 
                    {
                        LocalState = FLState.FL_write; 
                    }
                }
            }
            if (LocalState== FLState.FL_write)
            {
                for (i=0;i<NumOfBlocks;i++)
                {
                    if (((CondBuf ==null)||(CondBuf[i])))
                    {
                        if (SendWriteCmd(AdrFlash + i * 128, Data, AdrInBuffer + i * 128))
                        {
                            if (NumOfBlocks > 0)
                            {
                                // Progress uses the block index i over the number of flagged
                                // blocks, capped at 100, so skipped blocks still advance it.
                                if (BlocksToSend != 0)
                                    OnEventProgress(Math.Min(100, (100 * i) / BlocksToSend));
                            }
                        }
                        else
                        {
                            // A refused block throws with the decoded status; SendWriteCmd has
                            // already moved LocalState out of write mode.
                            throw new Exception("Error Flash " + ErrorCode.ToString());
                        }
                    }
                }
            }
            return LocalState == FLState.FL_write;
        }

        public bool WriteDataBuffer()
        {
           // Sends every block flagged in data.Blocks, mapping buffer offset 0 to flash address 0.
           return WriteBlocks(0, data.Arr, 0, data.Blocks.Length, data.Blocks);
        }

        private bool SendWriteCmd(int Adr, Byte[] Dat, int OffsetInBuffer)
        {
            // The 134-byte frame holds 'w', two zero bytes, the address high and low, 128 data
            // bytes and a checksum that makes the frame's byte sum 0 modulo 256. A sum ending in
            // 0x37 gives 0xC9; a sum ending in 0x00 gives 0x100, which the byte cast turns into 0.
            Byte[] Cmd = new Byte[134];
            int sum = 0;
            Cmd[0] = (byte)'w';
            Cmd[1] = 0;
            Cmd[2] = 0;		            //00 dummy 
            Cmd[3]=(byte)((Adr>>8)&0xFF);
            Cmd[4]=(byte)(Adr &0xFF);
            for (int i = 0; i < 128; ++i)
            {
                Cmd[i + 5] = Dat[i + OffsetInBuffer];
            }
            for (int i = 0; i < 133; ++i)
            {
                sum += Cmd[i];
            }
            Cmd[133] = (byte)(0x100 - (sum & 0xFF));

            ser.Write(Cmd, 0, Cmd.Length);
            int c=ser.BytesToRead;
            byte[] Resp;
            // Waits up to about 1000 polls for one status byte; the byte itself is decoded below,
            // not the return value.
            RecData(out Resp, 1, 1000);

            switch ((ErrorCodes)Resp[0])
            {
                // A value of 0 means nothing arrived, since RecData leaves unread bytes zero.
                case (ErrorCodes)0:
                    ErrorCode = ErrorCodes.Err_COM_TIMEOUT;
                    LocalState = FLState.FL_unknown; 
                    return false;
                // An echoed 'w' means the block was accepted and the target stays in write mode.
                case (ErrorCodes)'w':
                    ErrorCode = (ErrorCodes)0;
                    LocalState = FLState.FL_write; 
                    return true;

                // Any other byte, listed or not, is stored as ErrorCode and the target is assumed
                // to be back in main mode.
                default:
                    ErrorCode = (ErrorCodes)Resp[0];
                    LocalState = FLState.FL_main; 
                    return false;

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
                    LocalState = FLState.FL_main; 
                    return false;
            }
        }

        public short[] ReadBlock(int Adr, int NumOfBlocks)
        {
            Byte[] Resp= new Byte[32];
            // A block count outside 1–512 falls back to 1.
            if ((NumOfBlocks < 1) || (NumOfBlocks > 512))
                NumOfBlocks = 1;

            short[] Dat = new short[128 * NumOfBlocks];
            // Every word starts as -1, so a target not in main mode yields an all -1 result
            // without an exception.
            for (int i = 0; i < Dat.Length; ++i)
                Dat[i] = -1;

            if (GetStatusMain() == true)
            {
                byte[] Cmd = new byte[4];
                for (int i = 0; i < NumOfBlocks; ++i)
                {
                    int _adr = Adr + i * 128;
                    // '@D' plus a big-endian address requests one 128-byte block; each block must
                    // arrive within about 100 polls or the read throws.
                    Cmd[0] = (byte)'@';
                    Cmd[1] = (byte)'D';
                    Cmd[2] = (byte)((_adr >> 8) & 0xFF);
                    Cmd[3] = (byte)(_adr & 0xFF);
                    ser.Write(Cmd, 0, Cmd.Length);
                    if (!RecData(out Resp, 128, 100))
                    {
                        for (int n = 0; n < 128; ++n)
                        {
                            // Bytes widen to 0–255, which keeps -1 free as the not-read marker.
                            Dat[n + i * 128] = Resp[n];
                        }
                    }
                    else
                    {
                        // Err Read
                        throw new Exception("Read Error");
                    }
                }
            }
            return Dat;
        }

        public void EraseBlocksAll(Byte[] Blks)
        {
            if (GetStatusMain() == true)
            {
                SendString("@E");
                Byte[] Resp;
                if (!RecData(out Resp, 1, 10))
                {
                    if (Resp[0] == (byte)'e')
                    {
                        LocalState = FLState.FL_Erase;
                        // Block numbers are sent one at a time, and the first refused block throws
                        // with its ErrorCode.
                        foreach (Byte blk in Blks)
                        {
                            if (!(SendEraseCmd(blk)))
                            {
                                throw new Exception("Error Flash " + ErrorCode.ToString());
                            }
                        }
                        // Status is queried again afterwards so LocalState reflects the mode after
                        // erasing.
                        GetStatusMain();
                        return;
                    }
                }
            }
            throw new Exception("Erase Error");
        }
        private Boolean SendEraseCmd(Byte block)
        {
            Byte[] Cmd =new byte[4];
            
            Cmd[0]=(byte)'e';
            Cmd[1]=(byte)0;
            Cmd[2]=(byte)block;
            // Uses the same checksum rule as write frames: the four bytes sum to 0 modulo 256.
            Cmd[3] = (byte)(0x100 - ((Cmd[0] + Cmd[1] + Cmd[2]) & 0xFF));
            ser.Write(Cmd, 0, Cmd.Length);
            Byte[] Resp;
            RecData(out Resp, 1, 1000);

            switch ((ErrorCodes)Resp[0])
            {
                // A timeout here sets main mode, while the write path sets unknown.
                case (ErrorCodes)0:
                    ErrorCode = ErrorCodes.Err_COM_TIMEOUT;
                    LocalState = FLState.FL_main;
                    return false;

                case (ErrorCodes)'e':
                    ErrorCode = (ErrorCodes)0;
                    LocalState = FLState.FL_Erase;
                    return true;

                default:
                    ErrorCode = (ErrorCodes)Resp[0];
                    LocalState = FLState.FL_main; 
                    return false;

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
                    LocalState = FLState.FL_main;
                    return false;
            }
        }
        public void OpenCom()
        {
            // Only a closed port is opened; DTR and RTS are then raised and 100 ms allowed before
            // use.
            if (!ser.IsOpen)
            {
                ser.Open();
                ser.DtrEnable = true;
                ser.RtsEnable=true;
                System.Threading.Thread.Sleep(100);
            }
        }
        public void CloseCom()
        {
            if (ser.IsOpen)
            {
                ser.Close();
            }
        }

        /// <summary>
        /// Sends only the low byte of each character, one byte at a time, so any higher character
        /// bits are dropped. It waits while more than half the output buffer is queued, then blocks
        /// until the output buffer is empty.
        /// </summary>
        public void SendString(string str)
        {
            Byte[] Buffer=new byte[str.Length];
            for (int i = 0; i < Buffer.Length; ++i)
            {
                while (ser.BytesToWrite > ser.WriteBufferSize/2)
                {
                    System.Threading.Thread.Sleep(5);
                }
                Buffer[0] = (byte)(str[i]&0xFF);
                ser.Write(Buffer, 0, 1);
            }
            do
            {
                System.Threading.Thread.Sleep(5);
            } while (ser.BytesToWrite > 0);
        }

        /// <summary>
        /// Returns true on timeout. timeOut counts 1 ms sleeps, so it is a poll count rather than
        /// an exact time. Only min(n, Count) bytes are read, the rest of Data stays 0, and any
        /// extra input is discarded.
        /// </summary>
        public Boolean RecData(out Byte[] Data, int Count, int timeOut)
        {
            Boolean TimeOutoccured = false;
            Data = new byte[Count];
            int n;
            do
            {
                System.Threading.Thread.Sleep(1);
                --timeOut;
                n = ser.BytesToRead;
                if (timeOut <= 0)
                    TimeOutoccured = true;
            } while ((n < Count) && (!TimeOutoccured));
            for (int i = 0; i < Math.Min(n,Count); ++i)
            {
                Data[i] = (byte)ser.ReadByte();
            }
            ser.DiscardInBuffer();
 
            return TimeOutoccured;
        }

        public void reset()
        {
        }

        /// <summary>
        /// Opens the port, reports 0, writes all flagged blocks and reports -1 when done; failing
        /// to enter write mode throws.
        /// </summary>
        public void DownloadA20Prog()
        {
          OpenCom();
          OnEventProgress(0);
          if (!WriteDataBuffer())
              throw new Exception("Write Error");
          OnEventProgress(-1);
        }
    }

}
