/*
 * Holds an Intel HEX image as a sparse map of 256-byte pages keyed by page base address.
 * FillBufferWithHexFile fills it from a file, and GetValue reads it back one byte at a time. A
 * page is created on its first write and prefilled with 0xFF, and any address outside the stored
 * pages also reads as 0xFF. SetValue keeps MinAdr and MaxAdr as the lowest and highest written
 * addresses. The parser stores data records (type 0), stops at the end-of-file record (type 1) and
 * applies extended linear address records (type 4). Any other record type is checksummed but
 * otherwise skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace Peldetix.Library.CTD.AcsFirmware
{
    public class IntelHexFileData
    {
        /// <summary>
        /// Each key is an address with its low 8 bits cleared, and each value holds the 256 bytes
        /// of that page.
        /// </summary>
        Dictionary<UInt32, byte[]> Datas;
        
        public uint MinAdr
        {
            get;
            private set;
            
        }
        public uint MaxAdr
        {
            get;
            private set;
        }
        
        /// <summary>
        /// MinAdr and MaxAdr start at 0 here. Clear sets MinAdr to UInt32.MaxValue so that the
        /// first SetValue can lower it.
        /// </summary>
        public IntelHexFileData()
        {
            Datas = new Dictionary<uint, byte[]>();
        }

        public void Clear()
        {
            Datas.Clear();
            MinAdr = UInt32.MaxValue;
            MaxAdr = 0;
        }
        public byte[] GetBlock(UInt32 adr_0_31, bool Create)
        {
            // Example: address 0x00012345 belongs to the page keyed 0x00012300, at offset 0x45.
            var adr = adr_0_31 & 0xffffff00;
            if (Datas.ContainsKey(adr))
            {
                return Datas[adr];
            }
            else
            {
                if (Create)
                {
                    byte[] New = new byte[256];
                    for (int i = 0; i < New.Length; i++)
                        New[i] = 0xff;
                    Datas.Add(adr, New);
                    return New;

                }
                else
                    return null;
            }
        }

        public void SetValue(UInt32 adr_0_31, byte Data)
        {
            MinAdr =(uint) Math.Min( adr_0_31, MinAdr);
            MaxAdr =(uint) Math.Max(adr_0_31, MaxAdr);
            // The low byte of the address is the offset inside the page, and the page is created
            // on demand.
            GetBlock(adr_0_31, true)[adr_0_31 & 0x0000ff] = Data;
        }

        public byte GetValue(UInt32 Adr_0_31)
        {
            if (isDataExist(Adr_0_31))
                return GetBlock(Adr_0_31, false)[Adr_0_31 & 0x0000ff];
            else
                return 0xFF;
        }


        public bool isDataExist(UInt32 Adr_0_31)
        {
            return !(GetBlock(Adr_0_31, false) == null);
        }

        /// <summary>
        /// Returns an empty string on success and an error text otherwise. This method empties only
        /// the page map; MinAdr and MaxAdr keep their values unless Clear is called first.
        /// </summary>
        public string FillBufferWithHexFile(string file)
        {
            UInt32 Adr_High = 0;
            byte[] Buffer = new byte[5];
            Datas.Clear();
            try
            {
                using (var fs = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    byte v_EoF = 0x00;
                    while (true)
                    {
                        if (fs.Read(Buffer, 0, 1) != 1)
                            return "FILE READ ERROR";
                        // Every record must start with ':'. Any other byte, for example the '\r'
                        // of a blank line, ends parsing with the format error.
                        if (Buffer[0] != ':') return "Hex File in wrong format";
                        byte bDatLen = ReadByte(fs);
                        byte Checksum = bDatLen;
                        byte HighOffset = ReadByte(fs);
                        Checksum = (byte)(Checksum + HighOffset);
                        byte LowOffset = ReadByte(fs);
                        Checksum = (byte)(Checksum + LowOffset);
                        var Adr = (uint)(HighOffset * 256 + LowOffset);
                        byte wRecTyp = ReadByte(fs);
                        Checksum = (byte)(Checksum + wRecTyp);
                        switch (wRecTyp)
                        {
                            case 4:
                                byte ah = ReadByte(fs);
                                byte al = ReadByte(fs);
                                // Example: ah = 0x00 and al = 0x01 give Adr_High = 0x00010000.
                                // ORing in the 16-bit record offset then yields the full 32-bit
                                // address.
                                Adr_High = (uint)(ah * 256 + al) * 65536;
                                Checksum = (byte)(Checksum + ah + al);
                                break;
                            case 0:
                                for (uint i = 0; i < bDatLen; i++)
                                {
                                    byte Data = ReadByte(fs);
                                    Checksum = (byte)(Checksum + Data);
                                    SetValue(Adr_High | Adr, Data);
                                    Adr++;
                                }
                                break;
                            case 1:
                                v_EoF = 1;
                                break;
                            default:
                                for (uint i = 0; i < bDatLen; i++)
                                    Checksum = (byte)(Checksum + ReadByte(fs));
                                break;
                        }
                        Checksum = (byte)(Checksum + ReadByte(fs));
                        if (Checksum != 0)
                            return "Hex File corrupt";
                        // Skips the rest of the line through '\n'. After the end-of-file record
                        // only one byte is read before leaving.
                        do
                        {
                            if (fs.Read(Buffer, 0, 1) != 1)
                                break;
                        }
                        while ((Buffer[0] != '\n') && (v_EoF == 0));

                        if (v_EoF == 1)
                            break;
                    }
                }
            }
            catch
            {
                // Also catches the exceptions thrown by ReadByte for a truncated file or non-hex
                // characters, so those cases report this text too.
                return "Open File Error";
            }

            return "";
        }

        /// <summary>
        /// Reads two ASCII hex digits and returns their value, for example "1F" gives 0x1F. A short
        /// read throws ArgumentException, and a non-hex character makes Convert.ToByte throw.
        /// </summary>
        static private byte ReadByte(System.IO.FileStream stream)
        {
            byte[] Data = new byte[5];
            if (stream.Read(Data, 0, 2) != 2)
            {
                throw new ArgumentException("FILE ERROR !");
            }
            return Convert.ToByte(string.Format("{0}{1}", Convert.ToChar(Data[0]), Convert.ToChar(Data[1])), 16);


        }

    }

}
