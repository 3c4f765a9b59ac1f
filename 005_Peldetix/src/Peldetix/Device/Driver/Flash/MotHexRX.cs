/*
 * Holds an S-record (Motorola hex) flash image as sparse fixed-size blocks keyed by block base
 * address, so only the ranges the file touches take memory. LoadFlashData reads lines, verifies
 * each checksum, decodes the 16, 24 or 32-bit address of S1/S2/S3 records and writes data bytes
 * through GetBlock, which creates 0xFF-filled blocks on demand. After the whole file is read,
 * extractRXVersion pulls a name, RAN and version from fixed addresses near the top of the address
 * space into RXVersion. ShowUsedBlocks then reports that version and a map of occupied blocks
 * through a callback.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Peldetix.Device.Driver.Flash
{
    public class MotHexRX : IMotHex
    {
        public uint BlockSize { get; set; }
        public uint DataOffset { get; set; }
        public byte[] Arr { get; set; }
        public bool[] Blocks { get; set; }
        /// <summary>
        /// Maps a block base address to that block's bytes; an entry exists only for blocks created
        /// by GetBlock with CreateWhenNotFound, which loading does for each data byte.
        /// </summary>
        readonly Dictionary<UInt32, byte[]> dicArr;

        public int UsedBlocks
        {
            get
            {
                return dicArr.Count;
            }
        }

        /// <summary>
        /// Masks that split an address into block base and index within the block; the constructor
        /// sets them once for the chosen size. With 256-byte blocks, 0x1234 splits into 0x1200 and
        /// 0x34.
        /// </summary>
        public readonly UInt32 BlockMask, IdxMask;

        public uint BlockFromAdr(uint Adr)
        {
            return Adr & BlockMask;
        }
        public uint IdxFromAdr(uint Adr)
        {
            return Adr & IdxMask;
        }

        public byte[] GetBlock(uint Adr)
        {
            return GetBlock(Adr, false);
        }

        /// <summary>
        /// One-entry cache of the last block looked up, so consecutive bytes of a record reuse the
        /// same array without a dictionary lookup.
        /// </summary>
        uint blockAdr_cached;
        byte[] blockData_cached;

        public byte[] GetBlock(uint Adr, bool CreateWhenNotFound)
        {
            uint a = BlockFromAdr(Adr);
            // The null test covers the first call, when blockAdr_cached is still 0 and would
            // otherwise match block 0.
            if (a != blockAdr_cached || blockData_cached == null)
            {
                blockAdr_cached = a;
                if (dicArr.ContainsKey(a))
                {
                    blockData_cached = dicArr[a];
                }
                else
                {
                    if (CreateWhenNotFound)
                    {
                        blockData_cached = new byte[BlockSize];
                        for (int i = 0; i < BlockSize; i++)
                        {
                            blockData_cached[i] = 0xFF;
                        }
                        dicArr.Add(blockAdr_cached, blockData_cached);
                    }
                    else
                    {
                        // An absent block yields an empty array rather than null and is not added
                        // to the dictionary, so IfBlockUsed stays false for it.
                        blockData_cached = new byte[0];
                    }
                }
            }
            return blockData_cached;
        }
        public strRXVersion RXVersion { get; set; }

        public MotHexRX(int blockSize)
        {
            Blocks = null;
            RXVersion = new strRXVersion();
            BlocksPerLine = 16;
            switch (blockSize)
            {
                case 128:
                    BlockMask = 0xFFFFFF80;
                    BlockSize = 0x80;
                    IdxMask = 0x7F;
                    break;
                case 256:
                    BlockMask = 0xFFFFFF00;
                    BlockSize = 0x100;
                    IdxMask = 0xFF;
                    break;
                case 1024:
                    BlockMask = 0xFFFFFC00;
                    BlockSize = 0x400;
                    IdxMask = 0x3FF;
                    break;
                default:
                    // Only 128, 256 and 1024 are accepted; each index mask is the size minus one
                    // and each block mask its complement.
                    throw new ArgumentException("Blocksize [128,256,1024]");
            }
            dicArr = new Dictionary<uint, byte[]>();
        }

        public void LoadFlashData(string FileName)
        {
            if (!File.Exists(FileName))
                throw new Exception("File not found");

            StreamReader sr = new StreamReader(FileName);
            LoadFlashData(sr);
            sr.Close();
        }

        /* Adress of some Informations like Firmwarename and -version */
        const UInt32 Adr_Name = 0xFFFFFF70;
        const UInt32 Adr_RAN = 0xFFFFFF78;
        const UInt32 Adr_Vers = 0xFFFFFF7C;

        public uint BlocksPerLine { get; set; }

        /// <summary>
        /// Reads until end of stream; the checksum is checked before the record type, so a bad line
        /// of any type aborts the load with an exception, leaving blocks already written in place.
        /// </summary>
        public void LoadFlashData(StreamReader srecin)
        {
            if (srecin == null) return;

            do
            {
                string line = srecin.ReadLine();
                if (!string.IsNullOrEmpty(line))
                {
                    // Upper-casing lets the record-type switch also match lowercase types such as
                    // 's1'.
                    line = line.ToUpper();
                    if (!Check_SREC_CRC(line))
                        throw new Exception("<<<INTERNAL-ERROR>>>: CRC Error");

                    UInt32 adr;
                    switch (line.Substring(0, 2))
                    {
                        // Header and start-address records carry no image bytes and are skipped,
                        // as are any other record types.
                        case "S0":
                        case "S7":
                        case "S8":
                        case "S9":
                            break;
                        /* Typestring 'S1' : 16-Bit Address-Line*/
                        case "S1":
                            // Address bytes follow the type and count fields, most significant
                            // first; e.g. 'S1130100...' has count 0x13 and address 0x0100, with
                            // data from character 8.
                            adr = (UInt32)GetHexByte(line, 4) << 8;
                            adr += GetHexByte(line, 6);
                            ExtractData_SREC(line, 8, adr);
                            break;
                        /* Typestring 'S2' : 24-Bit Address-Line*/
                        case "S2":
                            adr = (UInt32)GetHexByte(line, 4) << 16;
                            adr += (UInt32)GetHexByte(line, 6) << 8;
                            adr += GetHexByte(line, 8);
                            ExtractData_SREC(line, 10, adr);
                            break;
                        /* Typestring 'S3' : 32-Bit Address-Line*/
                        case "S3":
                            adr = (UInt32)GetHexByte(line, 4) << 24;
                            adr += (UInt32)GetHexByte(line, 6) << 16;
                            adr += (UInt32)GetHexByte(line, 8) << 8;
                            adr += GetHexByte(line, 10);
                            ExtractData_SREC(line, 12, adr);
                            break;
                        default:
                            break;
                    }
                }
            } while (!srecin.EndOfStream);
            // Runs only after every record is stored, since the version fields may come from any
            // line of the file.
            CheckBlocks();
            extractRXVersion();
        }

        public bool IfBlockUsed(uint adr)
        {
            return dicArr.ContainsKey(BlockFromAdr(adr));
        }

        void CheckBlocks()
        {
        }

        public void extractRXVersion()
        {
            StringBuilder sb = new StringBuilder();
            /* Get the RX Version*/
            byte[] b = this.GetBlock(Adr_Name);
            // All three info addresses lie at offsets 0x70 to 0x7F, inside one block for every
            // allowed size (0xFFFFFF00 for 128 or 256, 0xFFFFFC00 for 1024, where the name sits at
            // index 0x370), so one fetch serves them. If that block was never loaded, GetBlock
            // returns an empty array and the indexing throws.
            UInt32 blckAdr = IdxFromAdr(Adr_Name);
            // The name holds at most 8 characters and ends early at a zero byte.
            for (int i = 0; i < 8; i++)
            {
                char c = (char)b[blckAdr + i];
                if (c == 0) break;
                sb.Append(c);
            }
            blckAdr = IdxFromAdr(Adr_Vers);
            // Fields are stored least significant byte first; only the low 24 bits are kept, so
            // the top byte never reaches RXVersion.
            Int64 vers = (b[blckAdr]) + (b[blckAdr + 1] << 8) + (b[blckAdr + 2] << 16) + (b[blckAdr + 3] << 24);
            blckAdr = IdxFromAdr(Adr_RAN);
            Int64 ran = (b[blckAdr]) + (b[blckAdr + 1] << 8) + (b[blckAdr + 2] << 16) + (b[blckAdr + 3] << 24);
            RXVersion.Name = sb.ToString();
            RXVersion.RAN = (int)(ran & 0x00FFFFFF);
            RXVersion.Vers = (int)(vers & 0x00FFFFFF);
        }

        bool Check_SREC_CRC(string line)
        {
            // Non-hex characters or a line too short for its fields throw inside GetHexByte; the
            // catch turns that into a failed check.
            try
            {
                int length = line.Length;
                /* 2 text chars for each Byte & +2 because the Line Start with S0,S1 S2....  */
                int expected = (GetHexByte(line, 2) + 2) * 2;
                int checksum = 0;
                if (length == expected)
                {
                    // Sums every byte from the count through the checksum; since the checksum is
                    // the ones' complement of the other bytes' low byte, a valid record sums to
                    // 0xFF modulo 256.
                    for (int i = 2; i < length; i += 2)
                    {
                        checksum += GetHexByte(line, i);
                    }
                    if ((checksum & 0xFF) == 0xFF)
                        return true;
                }
            }
            catch { }
            return false;
        }
        void ExtractData_SREC(string line, int first, uint adr)
        {
            /* Without:2 chars from Checksum */
            int last = line.Length - 2;
            // Stops two characters short of the end to leave out the checksum; each data byte goes
            // to the next address, moving into a new block when the index wraps.
            for (int i = first; i < last; i += 2)
            {
                // Fetched per byte so a record spanning a block boundary lands in both blocks; the
                // cache keeps this cheap within one block.
                byte[] ba = GetBlock(adr, true);
                ba[IdxFromAdr(adr)] = GetHexByte(line, i);
                adr++;
            }
        }
        byte GetHexDigit(char c)
        {
            if ((c >= '0') && (c <= '9'))
                return (byte)(c - '0');
            if ((c >= 'A') && (c <= 'F'))
                return (byte)(c - 'A' + 10);
            if ((c >= 'a') && (c <= 'f'))
                return (byte)(c - 'a' + 10);
            throw new Exception("Hex ?");
        }
        byte GetHexByte(string s, int begin)
        {
            // Two hex characters at begin and begin+1 form one byte, e.g. '3F' gives 3*16 + 15 =
            // 63.
            return (byte)(GetHexDigit(s[begin]) * 16 + GetHexDigit(s[begin + 1]));
        }

        public void ShowUsedBlocks(Action<string> NewData, UInt32 StartAdr, UInt32 Size)
        {
            UInt32 blockStart = BlockFromAdr(StartAdr);
            // Integer division: blocks that do not fill a whole line are not shown. E.g. Size
            // 0x40000 with 256-byte blocks and 16 per line gives 1024 blocks, 64 lines of 4096
            // bytes each.
            UInt32 blocks = Size / BlockSize;
            UInt32 lines = blocks / BlocksPerLine;
            /* Size in a Line */
            UInt32 lsize = BlocksPerLine * BlockSize;
            string str;
            // The version prints as hundreds and a two-digit remainder, so Vers 123 shows as 1.23.
            str = string.Format("Firmware: {0},{1},{2}.{3:D02}"
                , RXVersion.Name
                , RXVersion.RAN
                , RXVersion.Vers / 100
                , RXVersion.Vers % 100
                );
            if (NewData != null)
                NewData(str);

            for (uint i = 0; i < lines; i++)
            {
                UInt32 adr = blockStart + (i * lsize);
                StringBuilder sb = new StringBuilder();
                sb.Append("0x");
                sb.Append(adr.ToString("X8"));
                sb.Append(":");
                bool Is = false;
                for (uint j = 0; j < BlocksPerLine; j++)
                {
                    bool IsUsed = IfBlockUsed(adr);
                    sb.Append(IsUsed ? "X" : ".");
                    adr += BlockSize;
                    Is |= IsUsed;
                }
                // Lines with no used block are left out, so only occupied regions appear, each
                // block shown as 'X' if used and '.' if not.
                if (Is && NewData != null)
                    NewData(sb.ToString());
            }
        }
    }
}
