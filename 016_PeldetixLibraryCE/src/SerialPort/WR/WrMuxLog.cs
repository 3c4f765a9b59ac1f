/*
 * Turns logged serial traffic into readable lines in a shared static builder. Bytes are appended
 * as text; ESC becomes "Esc", CR becomes a literal \n, other control or high bytes become
 * eAdrCmdWR names or hex. When Rw switches to false, or an ESC arrives with Rw false, the line is
 * appended to LogFileName, handed to WriteLog and cleared. A switch to true, or an ESC with Rw
 * true, inserts " -> ". Nothing is logged while Disable is true, which is its initial value.
 */
using System;

namespace Peldetix.Library.CE.SerialPort.WR
{
    public static class WrMuxLog 
    {
        public delegate void delWriteLog(System.Text.StringBuilder sb);
        public static delWriteLog WriteLog;
        public static string LogFileName;

        private static bool LastRw = false;
        private static System.Text.StringBuilder sbl = new System.Text.StringBuilder();
        private static byte LastByte_1;
        private static byte LastByte_2;
        public static bool Disable = true;

        public static void LogBuffer(bool Rw, System.Text.StringBuilder sb)
        {
            if (Disable) return;
            LogBuffer(Rw, sb.ToString());
        }

        public static void LogBuffer(bool Rw, string s)
        {
            if (Disable) return;
            char ch;
            foreach (char c in s)
            {
                ch = c;
                // Each char is truncated to its low byte before being logged.
                LogBuffer(Rw, (byte)ch);
            }
        }

        public static void LogBuffer(bool Rw, byte[] arr)
        {
            if (Disable) return;
            foreach (byte b in arr) LogBuffer(Rw, b);
        }

        public static void LogBuffer(bool Rw, byte b)
        {
            if (Disable) return;
            // LastRw starts false, so the first true byte inserts " -> " and the first false byte
            // flushes an empty line.
            if ((Rw != LastRw) || (b == 0x1b))
            {
                if (Rw == false)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(LogFileName))
                        {
                            // The file is opened in append mode for each flush. Errors are
                            // swallowed, and WriteLog still receives the line.
                            using (System.IO.StreamWriter Log = new System.IO.StreamWriter(LogFileName, true))
                            {
                                Log.WriteLine(sbl.ToString());
                            }
                        }
                    }
                    catch {  }

                    if (WriteLog != null) WriteLog(sbl);
                    sbl.Length = 0;
                }
                else sbl.Append(" -> ");
            }

            LastRw = Rw;

            if (b == 0x1b) sbl.Append("Esc ");
            else if (b == 0x0d) sbl.Append(@"\n");
            else if (b < 32 || b >= 128)
            {
                if (Enum.IsDefined(typeof(eAdrCmdWR), b))
                {
                    // A command byte equal to the previous byte is shown as '*', one equal to the
                    // byte before that as '#', and any other as its enum name between spaces.
                    if (b == LastByte_1) sbl.Append('*');
                    else if (b == LastByte_2) sbl.Append('#');
                    else
                    {
                        sbl.Append(" ");
                        sbl.Append((eAdrCmdWR)b);
                        sbl.Append(" ");
                    }
                }
                else
                {
                    // A value undefined in eAdrCmdWR, for example 5, prints as "0x05 ".
                    sbl.Append("0x"); sbl.Append(b.ToString("X2")); sbl.Append(" ");
                }
            }
            else sbl.Append((char)b);

            // The last two bytes are tracked for the '*' and '#' shorthand, across lines and
            // directions.
            LastByte_2 = LastByte_1;
            LastByte_1 = b;

        }
    }
}
