// Stand-in for the instrument side of FlashLoader (013): the running application and its flash
// boot loader (FBL 1.xx or 2.xx), answering the commands FlashLoader sends, with a flash image
// that programming, erase, blank check and the CRC query really work on.
//
// Application ("*1"): CR -> "*1"; GV -> name stored at 0x4100; GV 1 -> "CRC xxxx" of the
//   application area; GS -> "GS <serial>"; XX 9151 unlocks; XMon -> boot loader ("**").
// Boot loader ("**"): CR -> "**"; Q -> "FBL x.yy ..."; Y -> baud text; X -> normal speed;
//   R -> start the application ("#0 Run", or "#1 not started" without a vector block at 0x4000);
//   C<n>/D<n>text display lines; 1.xx: P -> S-record mode; 2.xx: M -> programming mode ("##").
// 2.xx programming ("##"): I -> "I,FBL x.yy,board,type,begin,size"; A + 3 address bytes + CR ->
//   "0x0....."; Q + 16 data bytes (no reply); EA erase -> "#0"; B blank check; Z -> "0x" + CRC.
// 1.xx S-records: S1/S2/S3 data; SE erases blocks and, like S7/S8/S9, ends the transfer ->
//   "S9 Code: n" (n = 0 ok);
//   a bad record -> "Error Code: 1" and records are skipped up to the end record; SS9 -> "**".
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Peldetix.Stubs.BootLoaderDevice
{
    public enum Mode { Application, Monitor, Programming, SRecords }

    public class Device
    {
        public const int FlashSize = 0x80000;
        public const int AppStart = 0x4000;
        const int NameAdr = 0x4100;

        public readonly byte[] Flash = new byte[FlashSize];
        public readonly string[] Display = new string[10];
        public Mode Mode;
        public int Baud = 19200;
        /// <summary>Boot loader version times 100, e.g. 205 for 2.05.</summary>
        public readonly int FblVersion;
        public readonly string SerialNumber;
        public TextWriter Log = TextWriter.Null;

        readonly StringBuilder line = new StringBuilder();
        bool unlocked;
        int rawCount;          // raw bytes still expected after 'A' or 'Q'
        char rawKind;
        readonly byte[] raw = new byte[16];
        int rawPos;
        int address;
        bool addressReply;
        int srecError;

        public Device(int fblVersion, string serialNumber)
        {
            FblVersion = fblVersion;
            SerialNumber = serialNumber;
            for (int i = 0; i < FlashSize; i++)
                Flash[i] = 0xFF;
            // Without an application (no vector block) the boot loader stays active.
            Mode = AppPresent() ? Mode.Application : Mode.Monitor;
        }

        string VersionText => string.Format(CultureInfo.InvariantCulture, "{0}.{1:00}", FblVersion / 100, FblVersion % 100);
        bool Fbl2 => FblVersion >= 200;

        public bool AppPresent()
        {
            for (int i = AppStart; i < AppStart + 16; i++)
                if (Flash[i] != 0xFF)
                    return true;
            return false;
        }

        /// <summary>CRC-16 (polynomial 0x1021, start 0xFFFF, MSB first) over [start, end).</summary>
        public int Crc(int start, int end)
        {
            int crc = 0xFFFF;
            for (int i = start; i < end; i++)
            {
                crc ^= Flash[i] << 8;
                for (int b = 0; b < 8; b++)
                    crc = (crc & 0x8000) != 0 ? ((crc << 1) ^ 0x1021) & 0xFFFF : (crc << 1) & 0xFFFF;
            }
            return crc;
        }

        /// <summary>Takes one received byte; returns the reply to send, or null.</summary>
        public string Receive(byte b)
        {
            if (rawCount > 0)
                return RawByte(b);
            char c = (char)b;
            if (line.Length == 0 && (Mode == Mode.Monitor || Mode == Mode.Programming))
            {
                string r;
                if (Immediate(c, out r))
                    return r;
            }
            if (c == '\n')
                return null;
            if (c != '\r')
            {
                line.Append(c);
                return null;
            }
            string cmd = line.ToString();
            line.Length = 0;
            Log.WriteLine("RX [{0}] {1}", Mode, cmd);
            string reply;
            switch (Mode)
            {
                case Mode.Application: reply = AppLine(cmd); break;
                case Mode.Monitor: reply = MonitorLine(cmd); break;
                case Mode.Programming: reply = ProgLine(cmd); break;
                default: reply = SRecLine(cmd); break;
            }
            return reply == null ? null : reply + "\r\n";
        }

        bool Immediate(char c, out string reply)
        {
            reply = null;
            switch (c)
            {
                case 'Q':
                    if (Mode == Mode.Programming)
                    {
                        rawKind = 'Q'; rawCount = 16; rawPos = 0;
                        return true;
                    }
                    reply = "FBL " + VersionText + " stand-in\r\n";
                    break;
                case 'A':
                    if (Mode != Mode.Programming)
                        return false;
                    rawKind = 'A'; rawCount = 3; rawPos = 0;
                    return true;
                case 'Y':
                    if (!Fbl2)
                        return false;
                    Baud = 38400;
                    reply = "Baud 38400\r\n";
                    break;
                case 'X':
                    Baud = 19200;
                    reply = "Baud 19200\r\n";
                    break;
                case 'M':
                    if (!Fbl2)
                        return false;
                    Mode = Mode.Programming;
                    reply = "##\r\n";
                    break;
                case 'P':
                    if (Fbl2 || Mode != Mode.Monitor)
                        return false;
                    Mode = Mode.SRecords;
                    srecError = 0;
                    reply = "FBL " + VersionText + " waiting for S-records\r\n";
                    break;
                case 'R':
                    if (AppPresent())
                    {
                        Mode = Mode.Application;
                        unlocked = false;
                        Baud = 19200;
                        reply = "#0 Run\r\n";
                    }
                    else
                        reply = "#1 not started\r\n";
                    break;
                default:
                    return false;
            }
            Log.WriteLine("RX [{0}] {1} -> {2}", Mode, c, reply.Trim());
            return true;
        }

        string RawByte(byte b)
        {
            raw[rawPos++] = b;
            if (--rawCount > 0)
                return null;
            if (rawKind == 'A')
            {
                address = (raw[0] << 16) | (raw[1] << 8) | raw[2];
                addressReply = true;
            }
            else
            {
                for (int i = 0; i < 16 && address + i < FlashSize; i++)
                    Flash[address + i] = raw[i];
                address += 16;
            }
            return null;
        }

        string AppLine(string cmd)
        {
            switch (cmd)
            {
                case "": return "*1";
                case "GV": return ReadName();
                case "GV 1": return "CRC " + Crc(AppStart, FlashSize).ToString("X4", CultureInfo.InvariantCulture);
                case "GS": return "GS " + SerialNumber;
                case "XX 9151": unlocked = true; return "*0 ok";
                case "XMon":
                    if (!unlocked)
                        return "*2 locked";
                    Mode = Mode.Monitor;
                    return "**";
                default: return "*2 unknown";
            }
        }

        string ReadName()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = NameAdr; i < NameAdr + 32 && Flash[i] != 0 && Flash[i] != 0xFF; i++)
                sb.Append((char)Flash[i]);
            return sb.ToString();
        }

        string MonitorLine(string cmd)
        {
            string r = DisplayLine(cmd);
            return r ?? "**";
        }

        string DisplayLine(string cmd)
        {
            if (cmd.Length < 2 || (cmd[0] != 'C' && cmd[0] != 'D') || !char.IsDigit(cmd[1]))
                return null;
            int n = cmd[1] - '0';
            Display[n] = cmd[0] == 'C' ? "" : cmd.Substring(2).TrimEnd('\b');
            Log.WriteLine("Display {0}: {1}", n, Display[n]);
            return "#0";
        }

        string ProgLine(string cmd)
        {
            if (cmd.Length == 0)
            {
                if (!addressReply)
                    return null;
                addressReply = false;
                return "0x" + address.ToString("X6", CultureInfo.InvariantCulture);
            }
            switch (cmd)
            {
                case "I":
                    return string.Format(CultureInfo.InvariantCulture, "I,FBL {0},stand-in,Flash,{1:X},{2:X}", VersionText, AppStart, FlashSize);
                case "EA":
                    for (int i = AppStart; i < FlashSize; i++)
                        Flash[i] = 0xFF;
                    return "#0";
                case "B":
                    for (int i = AppStart; i < FlashSize; i++)
                        if (Flash[i] != 0xFF)
                            return "not Blank";
                    return "Blank";
                case "Z":
                    return "0x" + Crc(AppStart, FlashSize).ToString("X4", CultureInfo.InvariantCulture);
            }
            return DisplayLine(cmd) ?? "#1 unknown";
        }

        string SRecLine(string cmd)
        {
            if (cmd.Length == 0)
                return null;
            if (cmd == "SS9")
            {
                Mode = Mode.Monitor;
                return "**";
            }
            byte[] rec = ParseRecord(cmd);
            char type = cmd.Length > 1 ? cmd[1] : '?';
            if (type == '7' || type == '8' || type == '9')
            {
                Mode = Mode.Monitor;
                return "S9 Code: " + srecError.ToString(CultureInfo.InvariantCulture);
            }
            if (srecError != 0)
                return null;  // skipping up to the end record
            if (rec == null)
            {
                srecError = 1;
                return "Error Code: 1";
            }
            if (type == 'E')
            {
                int n = (rec[1] << 8) | rec[2];
                for (int k = 0; k < n && 3 + k < rec.Length - 1; k++)
                    EraseBlock(rec[3 + k]);
                // The erase record ends the transfer like an end record.
                Mode = Mode.Monitor;
                return "S9 Code: 0";
            }
            int alen = type == '1' ? 2 : type == '2' ? 3 : type == '3' ? 4 : 0;
            if (alen == 0)
                return null;  // S0 header
            int adr = 0;
            for (int k = 0; k < alen; k++)
                adr = (adr << 8) | rec[1 + k];
            for (int k = 1 + alen; k < rec.Length - 1 && adr < FlashSize; k++)
                Flash[adr++] = rec[k];
            return null;
        }

        /// <summary>
        /// Blocks 1 to 7 of the 1.xx flash: 0x8000 bytes each from 0x4000; block 7 runs to 0x40000.
        /// </summary>
        void EraseBlock(int b)
        {
            if (b < 1 || b > 7)
                return;
            int start = AppStart + (b - 1) * 0x8000;
            int end = b == 7 ? 0x40000 : start + 0x8000;
            for (int i = start; i < end; i++)
                Flash[i] = 0xFF;
        }

        /// <summary>Bytes from the count field through the checksum, or null for a bad record.</summary>
        static byte[] ParseRecord(string rec)
        {
            try
            {
                int count = Convert.ToInt32(rec.Substring(2, 2), 16);
                if (rec.Length != (count + 2) * 2)
                    return null;
                byte[] b = new byte[count + 1];
                int sum = 0;
                for (int i = 0; i <= count; i++)
                {
                    b[i] = Convert.ToByte(rec.Substring(2 + 2 * i, 2), 16);
                    sum += b[i];
                }
                return (sum & 0xFF) == 0xFF ? b : null;
            }
            catch (FormatException) { return null; }
            catch (ArgumentException) { return null; }
        }

        /// <summary>Loads an S-record file (.a20) into the flash, as if programmed earlier.</summary>
        public void LoadImage(string path)
        {
            foreach (string l in File.ReadAllLines(path))
            {
                string t = l.Trim();
                byte[] rec = t.Length > 4 ? ParseRecord(t) : null;
                int alen = rec == null ? 0 : t[1] == '1' ? 2 : t[1] == '2' ? 3 : t[1] == '3' ? 4 : 0;
                int adr = 0;
                for (int k = 0; k < alen; k++)
                    adr = (adr << 8) | rec[1 + k];
                for (int k = 1 + alen; alen > 0 && k < rec.Length - 1 && adr < FlashSize; k++)
                    Flash[adr++] = rec[k];
            }
            Mode = AppPresent() ? Mode.Application : Mode.Monitor;
        }
    }
}
