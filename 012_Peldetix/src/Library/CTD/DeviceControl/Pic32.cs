/*
 * Turns an Intel HEX text file into a contiguous byte image in memory. Loading makes two passes
 * over the file. The first pass, GetLenghtOfHexFile, finds the lowest and the one-past-highest
 * data address. The buffer is then sized from that range, and the second pass,
 * FillBufferWithHexFileOffset, writes each data byte at its address minus the lowest address. The
 * parsers share ReadByte for their two-character hex fields and report problems as returned
 * strings, with "" meaning success. FillBufferWithHexFileDebug writes a counter test pattern into
 * a buffer instead of file data.
 */
using System;
using System.IO;
using System.IO.Ports;

using Peldetix.Library.CE;
using Peldetix.Library.CTD.DeviceControl;

namespace Peldetix.Library.CTD.DeviceControl
{
    public class Pic32_Prog
    {
        #region Constructor

        public Pic32_Prog()
        { }

        #endregion
    }

    public  class Pic32_HexFile
    {
        #region Public Methods And Properties

       /// <summary>
       /// Image built by Load_File: index 0 holds the byte at the lowest data address in the file,
       /// and gaps between records keep the fill pattern written by FillBufferWithHexFileOffset.
       /// </summary>
       public  byte [] BinBuffer;

       private void Load_File (string filename)
       {
           uint MemAdress_max, MemAdress_min, address;
           ushort CheckSum = 0;
           uint buffsize;
           string ERROR = null;

           
           // First pass: only the address range is gathered here, so the buffer can be allocated
           // before any data is copied; a non-empty error string becomes an ArgumentException.
           ERROR = clHexFile.GetLenghtOfHexFile(filename, out MemAdress_max, out MemAdress_min);
           if (ERROR != "")
           {
               throw new ArgumentException(ERROR);
           }
           // adresse_max is one past the last data byte, so the difference is the byte count; for
           // example, one 16-byte record at 0x1000 gives 0x1010 - 0x1000 = 16.
           buffsize = MemAdress_max - MemAdress_min;
           if (buffsize == 0)
           {
               throw new ArgumentException("Hex file null  !!!");
           }
           BinBuffer = new byte[buffsize];
                      
           address = MemAdress_min;
           // Second pass with the same file, using the lowest address as the offset so that
           // address MemAdress_min lands at BinBuffer[0].
           clHexFile.FillBufferWithHexFileOffset(filename,ref BinBuffer,ref CheckSum,address);
       }

        #endregion
        #region Pic Hex File Tool
        
        public static class clHexFile
        {
            /// <summary>
            /// fill the buffer with the Hex file content, starting at offset_adress !
            /// </summary>
            public static string FillBufferWithHexFileOffset(string file, ref byte[] buffer, ref ushort CheckSum,uint offset_adress)
            {
                byte ADRESH = 0;
                byte ADRESL = 0;
                byte nb_of_bytes = 0;
                byte tmp;
                byte done = 0;
                byte sum;
                byte type = 0;
                uint offset = 0;
                uint i, memaddress;
                byte[] tab = new byte[5];
                try
                {// init  buffer
                    // Pre-fills the buffer four bytes at a time with FF FF FF 00, so addresses no
                    // record covers keep that pattern; when the length is not a multiple of four,
                    // the write just past the end throws and the empty catch ends the fill after
                    // every element has been set.
                    for (i = 0; i < buffer.GetLength(0);)
                    {
                        buffer[i++] = 0xFF;
                        buffer[i++] = 0xFF;
                        buffer[i++] = 0xFF;
                        buffer[i++] = 0x00;
                    }
                }
                catch (Exception)
                {
                }
                try
                {
                    using (FileStream thefile = new FileStream(file, FileMode.Open, FileAccess.Read))
                    {

                        do
                        {
                            // Each record must begin with ':'; running out of file before the
                            // end-of-file record is reached also stops the parse here.
                            if (thefile.Read(tab, 0, 1) != 1)
                            {
                                return "FILE READ ERROR";
                            }
                            if (tab[0] != ':')
                            {
                                return "Hex File in wrong format";
                            }

                            nb_of_bytes = ReadByte(thefile);
                            // The running sum is kept in a byte, so it wraps modulo 256; the
                            // record's count, address, type and data bytes plus its checksum byte
                            // must add up to 0.
                            sum = (byte)nb_of_bytes;


                            ADRESH = ReadByte(thefile);
                            sum = (byte)(sum + ADRESH);

                            ADRESL = ReadByte(thefile);
                            sum = (byte)(sum + ADRESL);


                            // The 16-bit record address is added to the upper address set by the
                            // latest type 04 record; for example, offset 0x1D000000 with ADRESH
                            // 0x01 and ADRESL 0x20 gives 0x1D000120.
                            memaddress = (uint)(offset + ADRESH * 256 + ADRESL);
                            type = ReadByte(thefile);
                            sum = (byte)(sum + type);

                            // Type 04 (extended linear address) carries the upper 16 bits of later
                            // addresses, so the value is multiplied by 65536; this branch reads
                            // exactly two bytes whatever the count field says.
                            if (type == 0x04)
                            {
                                ADRESH = ReadByte(thefile);
                                ADRESL = ReadByte(thefile);
                                offset = (uint)(((ADRESH * 256) + ADRESL) * (65536));
                                sum = (byte)(sum + (byte)(ADRESH + ADRESL));

                            }
                            else if (type == 0x00)
                            {
                                // Rejects a record whose last byte would fall past the buffer end;
                                // with offset_adress 0x1000 and a 16-byte buffer, a 16-byte record
                                // at 0x1000 gives 16, which is not greater than 16 and passes.
                                if ((memaddress + nb_of_bytes - offset_adress) > buffer.GetLength(0))
                                {
                                    return "File too long";
                                }


                                for (i = 0; i < nb_of_bytes; i++)
                                {
                                    tmp = (byte)ReadByte(thefile);
                                    sum = (byte)(sum + tmp);
                                    buffer[memaddress - offset_adress] = tmp;
                                    memaddress++;
                                }
                            }
                            else if (type == 0x01)
                            {
                                // Type 01 marks end of file and ends the outer loop after its
                                // checksum is checked.
                                done = 1;
                            }
                            else
                            {
                                // Any other record type is skipped, but its bytes still go into
                                // the checksum.
                                for (i = 0; i < nb_of_bytes; i++)
                                    sum = (byte)(sum + ReadByte(thefile));
                            }

                            sum = (byte)(sum + ReadByte(thefile));
                            if (sum != 0)
                            {
                                return "Hex File corrupt";
                            }

                            // Consumes the rest of the line up to and including '\n', so CR/LF
                            // endings work; after the end record only one further character is
                            // read.
                            do
                            {
                                if (thefile.Read(tab, 0, 1) != 1) break;
                            }
                            while (tab[0] != '\n' && done == 0);

                        } while (done == 0);
                    }
                }
                catch { return "Open File Error"; }

                return "";
            }

            /// <summary>
            /// Scans the whole file without storing data and returns through the out parameters the
            /// lowest data-record start address and one past the highest data-record end address;
            /// record parsing and checksum rules match FillBufferWithHexFileOffset.
            /// </summary>
            public static string GetLenghtOfHexFile(string file, out uint adresse_max, out uint adresse_min)
            {
                byte ADRESH = 0;
                byte ADRESL = 0;
                byte nb_of_bytes = 0;
                byte tmp;
                byte done = 0;
                byte sum;
                byte type = 0;
                uint offset = 0;
                uint i, memaddress;
                byte[] tab = new byte[5];

                adresse_max = 0;
                // Starts at uint.MaxValue so that the first data record always lowers it.
                adresse_min = uint.MaxValue;

                try
                {
                    using (FileStream thefile = new FileStream(file, FileMode.Open, FileAccess.Read))
                    {

                        offset = 0;
                        do
                        {
                            if (thefile.Read(tab, 0, 1) != 1)
                            {
                                return "File Read error";
                            }
                            if (tab[0] != ':')
                            {
                                return "Hex File in wrong format";
                            }

                            nb_of_bytes = ReadByte(thefile);
                            sum = (byte)nb_of_bytes;


                            ADRESH = ReadByte(thefile);
                            sum = (byte)(sum + ADRESH);

                            ADRESL = ReadByte(thefile);
                            sum = (byte)(sum + ADRESL);


                            memaddress = (uint)(offset + ADRESH * 256 + ADRESL);
                            type = ReadByte(thefile);
                            sum = (byte)(sum + type);

                            if (type == 0x04)
                            {
                                ADRESH = ReadByte(thefile);
                                ADRESL = ReadByte(thefile);
                                offset = (uint)(((ADRESH * 256) + ADRESL) * (65536));
                                sum = (byte)(sum + (byte)(ADRESH + ADRESL));

                            }
                            else if (type == 0x00)
                            {
                                // Only the start of each data record can be the minimum, since the
                                // record's bytes run upward from it.
                                if (memaddress < adresse_min)
                                    adresse_min = memaddress;
                                for (i = 0; i < nb_of_bytes; i++)
                                {
                                    tmp = (byte)ReadByte(thefile);
                                    sum = (byte)(sum + tmp);
                                    memaddress++;
                                }
                                // memaddress has been advanced past every data byte, so the
                                // maximum is exclusive; a 4-byte record at 0x20 gives 0x24.
                                if (memaddress > adresse_max)
                                    adresse_max = memaddress;
                            }
                            else if (type == 0x01)
                            {
                                done = 1;
                            }
                            else
                            {
                                for (i = 0; i < nb_of_bytes; i++)
                                    sum = (byte)(sum + ReadByte(thefile));
                            }

                            tmp = (byte)ReadByte(thefile);
                            sum = (byte)(sum + tmp);
                            if (sum != 0)
                            {
                                return "Hex File corrupt";
                            }

                            do
                            {
                                if (thefile.Read(tab, 0, 1) != 1) break;
                            }
                            while (tab[0] != '\n' && done == 0);

                        } while (done == 0);
                        return "";
                    }
                }
                catch (Exception e)
                { return "Open File Error"; }

            }

            /// <summary>
            /// Same scan as the overload above, but it tracks only the exclusive end address of the
            /// highest data record.
            /// </summary>
            public static string GetLenghtOfHexFile(string file, out uint adresse_max)
            {
                byte ADRESH = 0;
                byte ADRESL = 0;
                byte nb_of_bytes = 0;
                byte tmp;
                byte done = 0;
                byte sum;
                byte type = 0;
                uint offset = 0;
                uint i, memaddress;
                byte[] tab = new byte[5];

                adresse_max = 0;

                try
                {
                    using (FileStream thefile = new FileStream(file, FileMode.Open, FileAccess.Read))
                    {

                        offset = 0;
                        do
                        {
                            if (thefile.Read(tab, 0, 1) != 1)
                            {
                                return "File Read error";
                            }
                            if (tab[0] != ':')
                            {
                                return "Hex File in wrong format";
                            }

                            nb_of_bytes = ReadByte(thefile);
                            sum = (byte)nb_of_bytes;


                            ADRESH = ReadByte(thefile);
                            sum = (byte)(sum + ADRESH);

                            ADRESL = ReadByte(thefile);
                            sum = (byte)(sum + ADRESL);


                            memaddress = (uint)(offset + ADRESH * 256 + ADRESL);
                            type = ReadByte(thefile);
                            sum = (byte)(sum + type);

                            if (type == 0x04)
                            {
                                ADRESH = ReadByte(thefile);
                                ADRESL = ReadByte(thefile);
                                offset = (uint)(((ADRESH * 256) + ADRESL) * (65536));
                                sum = (byte)(sum + (byte)(ADRESH + ADRESL));

                            }
                            else if (type == 0x00)
                            {

                                for (i = 0; i < nb_of_bytes; i++)
                                {
                                    tmp = (byte)ReadByte(thefile);
                                    sum = (byte)(sum + tmp);
                                    memaddress++;
                                }
                                // The end of each data record is compared, so records in any order
                                // still give the largest end.
                                if (memaddress > adresse_max)
                                    adresse_max = memaddress;
                            }
                            else if (type == 0x01)
                            {
                                done = 1;
                            }
                            else
                            {
                                for (i = 0; i < nb_of_bytes; i++)
                                    sum = (byte)(sum + ReadByte(thefile));
                            }

                            tmp = (byte)ReadByte(thefile);
                            sum = (byte)(sum + tmp);
                            if (sum != 0)
                            {
                                return "Hex File corrupt";
                            }

                            do
                            {
                                if (thefile.Read(tab, 0, 1) != 1) break;
                            }
                            while (tab[0] != '\n' && done == 0);

                        } while (done == 0);
                        return "";
                    }
                }
                catch (Exception e)
                { return "Open File Error"; }

            }

            /// <summary>
            /// Reads two ASCII characters and parses them as one hex byte, so "1F" gives 31; a
            /// short read throws ArgumentException, and non-hex characters make Convert.ToByte
            /// throw FormatException, which the callers catch.
            /// </summary>
            static byte ReadByte(FileStream stream)
            {
                byte[] content = new byte[5];

                if (stream.Read(content, 0, 2) != 2)
                {
                    throw   new ArgumentException("FILE ERROR !");
                }
                return Convert.ToByte(string.Format("{0}{1}", Convert.ToChar(content[0]), Convert.ToChar(content[1])), 16);
            }


            /// <summary>
            /// Writes a test pattern from start toward stop in four-byte groups: 0x00, then the
            /// counter shifted right by 8, then by 4, then the low byte; counter 0x123 gives 00 01
            /// 12 23.
            /// </summary>
            public static bool FillBufferWithHexFileDebug(ref byte[] buffer,int start , int stop)
            {
                int i;
                int counter=0;
                try
                {
                    // The bound is checked only per group, so when stop - start is not a multiple
                    // of four, up to three bytes past stop are written; running off the buffer end
                    // throws into the empty catch.
                    for (i = start; i < stop; )
                    {
                        buffer[i++] = (byte)0x00;
                        buffer[i++] = (byte)((counter >> 8) & 0xFF);
                        buffer[i++] = (byte)((counter >> 4) & 0xFF);
                        buffer[i++] = (byte)(counter++ & 0xFF);
                    }
                }
                catch (Exception)
                {
                }
                // The result is true whether or not the loop was cut short by an exception.
                return true; 
            }
        




        #endregion
        
        }



    }
}
