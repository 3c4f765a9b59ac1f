/*
 * Builds S-record text for the flash driver tests: single records with correct checksums, and a
 * whole RX image with header, data, version record and end record. It also has helpers that write
 * text to a file or wrap lines in a reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace FlashDriver.Tests
{
    /// <summary>Small S-record images for the tests.</summary>
    static class SRec
    {
        public static string Rec(int type, uint adr, byte[] data)
        {
            // Address width follows the record type: S0, S1 and S9 use two bytes, S2 and S8 use
            // three, and every other type uses four, high byte first.
            int alen = type == 1 || type == 9 || type == 0 ? 2 : type == 2 || type == 8 ? 3 : 4;
            List<byte> body = new List<byte>();
            for (int i = alen - 1; i >= 0; i--)
                body.Add((byte)(adr >> (8 * i)));
            body.AddRange(data);
            // The count byte covers address, data and checksum and is itself summed; e.g. Rec(1,
            // 0x0010, {1, 2}) sums 0x05+0x10+0x01+0x02 = 0x18, checksum 0xFF-0x18 = E7, giving
            // S10500100102E7.
            int sum = body.Count + 1;
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("S{0}{1:X2}", type, body.Count + 1);
            foreach (byte b in body)
            {
                sb.AppendFormat("{0:X2}", b);
                sum += b;
            }
            sb.AppendFormat("{0:X2}", 0xFF - (sum & 0xFF));
            return sb.ToString();
        }

        /// <summary>RX image: data at start, the version record (name, RAN, version) at 0xFFFFFF70.</summary>
        public static string RxImage(uint start, byte[] data, string name, int ran, int vers)
        {
            // The name goes at 0, the RAN at 8 and the version at 12, in BitConverter byte order;
            // a name fits only in its first eight bytes before the RAN.
            byte[] rec = new byte[16];
            Encoding.ASCII.GetBytes(name).CopyTo(rec, 0);
            BitConverter.GetBytes(ran).CopyTo(rec, 8);
            BitConverter.GetBytes(vers).CopyTo(rec, 12);
            return string.Join("\r\n", Rec(0, 0, Encoding.ASCII.GetBytes("test")), Rec(3, start, data),
                Rec(3, 0xFFFFFF70, rec), Rec(7, start, new byte[0])) + "\r\n";
        }

        public static string Write(string dir, string fileName, string content)
        {
            string path = Path.Combine(dir, fileName);
            File.WriteAllText(path, content);
            return path;
        }

        public static StreamReader Reader(params string[] lines)
        {
            // Lines are joined with CRLF and end with one, the same layout RxImage builds.
            return new StreamReader(new MemoryStream(Encoding.ASCII.GetBytes(string.Join("\r\n", lines) + "\r\n")));
        }
    }
}
