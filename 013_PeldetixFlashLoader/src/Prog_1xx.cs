/*
 * Talks to a version 1.xx flash bootloader over the main form's serial port. To program, it sends
 * "P", streams flash contents as 16-byte S2 records and closes with an S9 record, then looks for
 * "Code: 0" in the reply. ProgAll_100 loads fixed flash info, programs the data above 0x4010 and
 * then the 16 bytes at 0x4000, and returns false. Erasing, starting the application and
 * StopSkipping each use the same port.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows.Forms;
using Peldetix.FlashLoader.My;

namespace Peldetix.FlashLoader
{
    [global::Microsoft.VisualBasic.CompilerServices.StandardModule()]
    sealed class Prog_1xx {
        private const bool FBLMonitorMode = true;

        public static bool ProgAll_100()
        {
            bool ProgAll_100Res = false;
            LoadFBLInfo100();
            short tmp = 0;
            // A value of 0 selects the range from 0x4010 up to the highest data byte. A value of 1
            // selects only the 16 bytes at 0x4000.
            ProgData_100(ref tmp);
            tmp = 1;
            ProgData_100(ref tmp);
            ProgAll_100Res = false;
            return ProgAll_100Res;
        }

        public static void ProgData_100(ref short i)
        {
            FormMain F = MyProject.Forms.FormMain;

            F.Cursor = Cursors.WaitCursor;

            int baseAdr = Misc.FindHighestDataByte();

            // A result below 0x4010 means there is no data past the 16-byte block at 0x4000, so
            // nothing is programmed and Misc.Break is set.
            if (baseAdr < 16384 + 16)
            {
                baseAdr = 16384 + 16;
                Interaction.MsgBox("No File loaded", MsgBoxStyle.Exclamation, null);
                string logErr = "No Data File loaded";
                Misc.LogText(ref logErr);
                Misc.Break = true;
            } else {
                if (i == 0)
                {
                    int low_addr = 16384 + 16;
                    // For example, baseAdr 0x4410 gives 0x400 (1024) bytes starting at 0x4010.
                    int num_of_Bytes = baseAdr - 16384 - 16;
                    FBLProgrammData_1xx(ref low_addr, ref num_of_Bytes);
                }
                else
                {
                    int low_addr = 16384;
                    int num_of_Bytes = 16;
                    FBLProgrammData_1xx(ref low_addr, ref num_of_Bytes);
                }
            }
            F.Cursor = Cursors.Default;
        }

        public static void FBLProgrammData_1xx(ref int SAdr, ref int Cnt)
        {
            FormMain F = MyProject.Forms.FormMain;
            int NumRec;
            string Temp;
            string Data16;
            double Step = 0;
            int i;
            short j;
            string buf;
            bool Flags_Break;

            Misc.Break = false;
            Flags_Break = false;

            string log = "PROG100:" + Conversion.Hex(SAdr) + "," + Conversion.Hex(Cnt);
            Misc.LogText(ref log);
            Data16 = new string(Strings.Chr(0xFF), 16);
            // One record more than Cnt / 16 is sent. Cnt 1024 gives 65 records, and Step is 100 /
            // 65, about 1.54 percent each.
            NumRec = Cnt / 16 + 1;
            if (NumRec != 0) Step = 100.0 / NumRec;
            F.MSComm1.Write("P");
            // Wait a little to ensure FBL recognizes P
            j = 10;
            buf = Misc.RecString(ref j);
            // Dropping any earlier reply here means that a byte arriving during the loop signals a
            // bootloader response.
            F.MSComm1.DiscardInBuffer();
            for (i = 1; i <= NumRec; i++)
            {
                Temp = "";
                for (j = 0; j <= 15; j++)
                {
                    Temp += Strings.Chr(Misc.FlashData[SAdr + j]);
                }
                // Blocks of sixteen 0xFF bytes are not sent, but SAdr still advances past them.
                if (Strings.StrComp(Temp, Data16, CompareMethod.Binary) != 0)
                {
                    F.MSComm1.Write(Make_SREC_Str(ref SAdr, ref Temp));
                    F.MSComm1.Write("\r");
                }
                SAdr = SAdr + 16;
                // Any byte received while streaming ends the loop early.
                if (F.MSComm1.BytesToRead > 0)
                {
                    Flags_Break = true;
                    break;
                }
                if (Misc.Break)
                {
                    log = "User Break";
                    Misc.LogText(ref log);
                    Flags_Break = true;
                    break;
                }
                // Waits, pumping UI messages, while more than half the output buffer is still
                // pending.
                while ((F.MSComm1.BytesToWrite * 2) > F.MSComm1.WriteBufferSize)
                    Application.DoEvents();
                // Progress is refreshed on records 1, 129, 257 and so on. The time estimate
                // assumes 0.022 s per record, so 64 remaining records show 1.408 s.
                if ((i % 128) == 1)
                {
                    F.Lbl_Remaining.Text = string.Format(global::System.Globalization.CultureInfo.InvariantCulture, "{0:F0}% done (Remaining Time {1} s", i * Step, (NumRec - i) * 0.022);
                    Application.DoEvents();
                }
            }
            // The S9 record with address zero ends the transfer.
            F.MSComm1.Write("S9030000FC\r");
            // Wait for FBL
            do
            {
                Application.DoEvents();
            } while (F.MSComm1.BytesToWrite > 0);
            // Give FBL more time to confirm.
            j = 10;
            Misc.Wait_n_50ms(ref j);
            buf = F.MSComm1.ReadExisting();
            // Check for Reply from FBL
            if (Strings.InStr(buf, "Code: 0", CompareMethod.Binary) > 0)
            {
                // All ok
                log = "ok";
                Misc.LogText(ref log);
            } else if (Strings.InStr(buf, "S9", CompareMethod.Binary) > 0) {
                // A reply with "S9" but without "Code: 0" counts as failure. The whole reply is
                // logged, then the text before "Skipping" is logged again; InStr is 1-based, so
                // Mid keeps i - 1 characters.
                StopSkipping();
                log = "Fail: " + buf;
                Misc.LogText(ref log);
                i = Strings.InStr(buf, "Skipping", CompareMethod.Binary);
                if (i > 0)
                    buf = Strings.Mid(buf, 1, i - 1);
                Misc.LogText(ref buf);
            }
        }

        public static void FBLEraseFlash_1xx()
        {
            string buf = "";
            int i;
            string Adr;
            FormMain F = MyProject.Forms.FormMain;
            Adr = "FlashErase100:";
            // Only major version 1 is handled; any other version only shows a message box.
            if (Misc.FBLVersionMajor == 1)
            {
                // Request the bootloader to enter erase mode
                F.MSComm1.Write("P");
                // A bit of wait to open the erase state.
                short t = 2;
                Misc.Wait_n_50ms(ref t);
                // Clear any incoming data
                t = 3;
                // Whatever RecString returns here is discarded.
                string dmp = Misc.RecString(ref t);
                // Request the FBL to erase target blocks 1, 2, 3, 4, 5, 6, 7
                F.MSComm1.Write("SE0A000701020304050607D2\r");
                Adr += "Block 1..7 ";
                // Give the FBL a little more time
                t = 10;
                Misc.Wait_n_50ms(ref t);
                // This may take a while. Query status until termination criteria met.
                i = 0;
                // Reads up to 31 times, or until the reply contains "Error", "S9" or "Fehler".
                do
                {
                    t = 3;
                    buf = buf + Misc.RecString(ref t);
                    i += 1;
                } while (!(Strings.InStr(buf, "Error", CompareMethod.Binary) > 0 || Strings.InStr(buf, "S9", CompareMethod.Binary) > 0 || Strings.InStr(buf, "Fehler", CompareMethod.Binary) > 0 || i > 30));
                // Get remaining received characters (if any)
                buf += F.MSComm1.ReadExisting();
                if (Strings.InStr(buf, "S9", CompareMethod.Binary) > 0) StopSkipping();
                if (Strings.InStr(buf, "Code: 0", CompareMethod.Binary) > 0)
                {
                    Adr += "Erased";
                    Misc.LogText(ref Adr);
                } else {
                    // Up to the first 30 characters of the reply are appended to the log line.
                    Adr += "not erased" + Strings.Left(buf, 30);
                    Misc.LogText(ref Adr);
                }
            } else {
                Interaction.MsgBox("Wrong FBL", MsgBoxStyle.Exclamation, "Failure");
            }
        }

        public static string Make_SREC_Str(ref int Adr, ref string Data)
        {
            // In the S2 record the count 0x14 (20) covers 3 address bytes, 16 data bytes and 1
            // checksum byte. The sum therefore starts at 20 because the count byte is included in
            // it.
            string Record = "S214";
            short CRC = 20;
            int i;
            byte b;
            // Address
            b = (byte)((Adr / 65536) & 0xFF);
            Record = Record + ToHex2(ref b);
            CRC = (short)(CRC + b);
            b = (byte)((Adr / 256) & 0xFF);
            Record = Record + ToHex2(ref b);
            CRC = (short)(CRC + b);
            b = (byte)(Adr & 0xFF);
            Record = Record + ToHex2(ref b);
            CRC = (short)(CRC + b);
            // 16 Data Bytes
            for (i = 0; i <= 15; i++)
            {
                // Each character's code becomes one data byte, so Data must hold at least 16
                // characters.
                b = (byte)Strings.Asc(Strings.Mid(Data, i + 1, 1));
                Record = Record + ToHex2(ref b);
                CRC = (short)(CRC + b);
            }
            // CRC
            b = (byte)(255 - (CRC & 0xFF));
            Record = Record + ToHex2(ref b);
            // Check record integrity
            if (Misc.Check_SREC_CRC(ref Record))
                Interaction.Beep();
            return Record;
        }

        public static string ToHex2(ref byte b)
        {
            // Pads to two hex digits, so 0x0A becomes "0A".
            return Strings.Right("00" + Conversion.Hex(b), 2);
        }

        public static void StopSkipping()
        {
            long ts;
            string buf;
            // Sets a deadline 3 seconds from now, in ticks.
            ts = DateTime.Now.Ticks + 3000 * TimeSpan.TicksPerMillisecond;
            do
            {
                MyProject.Forms.FormMain.MSComm1.Write("SS9\r");
                System.Threading.Thread.Sleep(100);
                buf = MyProject.Forms.FormMain.MSComm1.ReadExisting();
                Application.DoEvents();
                // "##" returns at once, while "**" or passing the deadline ends the loop.
                if (Strings.InStr(buf, "##", CompareMethod.Binary) != 0)
                    return;
            } while (!(DateTime.Now.Ticks > ts || Strings.InStr(buf, "**", CompareMethod.Binary) != 0));
        }

        public static void FBLRun_100()
        {
            FormMain F = MyProject.Forms.FormMain;
            // Old input is discarded so that only the reply to "R" is checked.
            F.MSComm1.DiscardInBuffer();
            F.MSComm1.Write("R");
            string rep;
            string log = "RUN: Run Application";
            Misc.LogText(ref log);
            short l = 3;
            Misc.Wait_n_50ms(ref l);
            l = 2;
            rep = Misc.RecString(ref l);
            // A reply containing "not" is logged as a failed start.
            if (Strings.InStr(rep, "not", CompareMethod.Binary) != 0)
            {
                log = "RUNFail" + rep;
                Misc.LogText(ref log);
            }
        }

        public static void LoadFBLInfo100()
        {
            Misc.FBLVersion = "FBL 1.xx";
            Misc.FBLBoard = "???";
            Misc.FBLFlashType = "???";
            Misc.FBLFlashBegin = 0x4000;
            // Flash is treated as 0x40000 bytes (256 KiB) starting at 0x4000.
            Misc.FBLFlashSize = 0x40000;
            Misc.LogText(ref Misc.FBLVersion);
        }
    }
}
