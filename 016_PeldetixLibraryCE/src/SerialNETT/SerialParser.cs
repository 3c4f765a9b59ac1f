/*
 * Converts between byte arrays and strings, one byte per char, for the serial code.
 */
using System;
using System.IO.Ports;

namespace SerialNETT
{
    class SerialParser
    {
        internal SerialParser() { }
        internal static string ByteArrayToString(byte[] byte_arr, int bytes_len)
        {
            char[] byte2_chr_arr = new char[bytes_len];
            byte temp_byte = 0;
            for (int i = 0; i < bytes_len; i++)
            {
                temp_byte = byte_arr[i];
                // Zero bytes become U+0100 instead of NUL; StringToByteArray casts that back to
                // byte 0, so zeros survive a round trip.
                byte2_chr_arr[i] = (char)((temp_byte == 0) ? 0x0100 : temp_byte);
            }
            string out_str = new string(byte2_chr_arr);
            return out_str;
        }//end method
        private void m_throw(string msg)
        {
            throw new Exception(msg);

        }//end method
        internal static byte[] StringToByteArray(string str)
        {
            // A null string yields an empty array; each char keeps only its low byte, so U+0141
            // becomes 0x41.
            int str_len = (str == null) ? 0 : str.Length;
            char[] chars = (str == null) ? null : str.ToCharArray();
            byte[] byte_arr = new byte[str_len];
            char temp_c = '\x0000';
            for (int i = 0; i < str_len; i++)
            {
                temp_c = chars[i];
                byte_arr[i] = (byte)temp_c;
            }//next
            return byte_arr;
        }//end method
    }//class
}//eof namespace
