using System;
using System.IO;
using Microsoft.VisualBasic;
using WR50;
using WR50.config;

namespace WR50.config
{
    /// <summary>
    /// Static helper that queries each WR50 module over the WR50 command interface and writes the
    /// replies as labelled lines into a plain text setup report.
    /// </summary>
    internal static class SaveConfigFile
    {
        /// <summary>
        /// Report file name; WerteSpeichern combines it with the directory of the executing
        /// assembly rather than the current working directory.
        /// </summary>
        private const string SetupFile = "WR50Setup.txt";

        /// <summary>
        /// Saves the setup of the modules as a text report beside the program (WR50Setup.txt,
        /// overwritten each time): UUa, UUb and UUc, then IU and PCU, each under its own heading.
        /// </summary>
        public static void WerteSpeichern()
        {
            string file = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), SetupFile);
            // Passing false as the append flag truncates any existing report, so a run that fails
            // part way leaves only the lines written up to that point.
            StreamWriter fs = new StreamWriter(file, false);
            // The finally block closes the writer even when a module query throws, so any lines
            // already written are flushed to disk.
            try
            {
                // The header stamp uses DateTime.ToString with no format, so its layout follows
                // the culture of the machine that runs the program.
                fs.WriteLine("WR50 Setup " + DateTime.Now.ToString());
                // The address is held in a byte variable because WR50UU and IU take it by ref, and
                // a cast expression cannot be passed by ref.
                byte adr = (byte)WR50.Modules.ModUUa;
                fs.WriteLine("[UUa]");
                WR50UU(ref adr, ref fs);
                adr = (byte)WR50.Modules.ModUUb;
                fs.WriteLine("[UUb]");
                WR50UU(ref adr, ref fs);
                adr = (byte)WR50.Modules.ModUUc;
                fs.WriteLine("[UUc]");
                WR50UU(ref adr, ref fs);
                adr = (byte)WR50.Modules.ModIU;
                fs.WriteLine("[IU]");
                IU(ref adr, ref fs);
                fs.WriteLine("[PCU]");
                // PCU takes its address parameter by value, so the enum cast can be passed
                // directly here.
                PCU((byte)WR50.Modules.ModPCU, ref fs);
            }
            finally
            {
                fs.Close();
            }
        }

        // PCU lesen
        static void PCU(byte ModPCU, ref StreamWriter fs)
        {
            string Test = "";  // Antwort holen

            // Each of the three queries sets AdrWR to 77 and resets cmd and crc before sending,
            // because SendCmd receives all three by ref and may change them.
            byte AdrWR = 77;
            string cmd = "v1\r";
            bool crc = true;
            WR50.SendCmd(ref AdrWR, ref cmd, ref crc);
            // crc is set to true again after SendCmd, so RecData always starts from true whatever
            // SendCmd left in the variable.
            crc = true;
            // A line is written only when the reply ends with GALDAVIK_Terminator; any other result
            // skips that label, so the report can lack lines without any error being raised.
            if (WR50.RecData(ref Test, ref crc) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
                fs.WriteLine("Version              : " + Test);

            AdrWR = 77;
            cmd = "m7\r";
            crc = true;
            WR50.SendCmd(ref AdrWR, ref cmd, ref crc);
            crc = true;
            if (WR50.RecData(ref Test, ref crc) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
                fs.WriteLine("Umax                 : " + Test);

            AdrWR = 77;
            cmd = "m6\r";
            crc = true;
            WR50.SendCmd(ref AdrWR, ref cmd, ref crc);
            crc = true;
            if (WR50.RecData(ref Test, ref crc) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
                fs.WriteLine("Imax                 : " + Test);
        }

        /// <summary>
        /// Sends seven queries in fixed order to the address given by AdrUU: firmware version,
        /// remark, two version fields and the three gains A, B and C. Each reply that ends with the
        /// terminator becomes one labelled line. The same routine serves UUa, UUb and UUc, so the
        /// three report sections share identical labels.
        /// </summary>
        static void WR50UU(ref byte AdrUU, ref StreamWriter fs)
        {
            // Test is reused for every reply; lines are written only after a terminated read, so a
            // skipped query leaves its label out instead of repeating an earlier value.
            string Test = "";

            string cmd = "v1\r";
            bool crc = true;
            WR50.SendCmd(ref AdrUU, ref cmd, ref crc);
            crc = true;
            if (WR50.RecData(ref Test, ref crc) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
                fs.WriteLine("Firmware Version     : " + Test);

            cmd = "t\r";
            crc = true;
            WR50.SendCmd(ref AdrUU, ref cmd, ref crc);
            crc = true;
            if (WR50.RecData(ref Test, ref crc) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
                fs.WriteLine("Remark               : " + Test);

            cmd = "vb\r";
            crc = true;
            WR50.SendCmd(ref AdrUU, ref cmd, ref crc);
            crc = true;
            if (WR50.RecData(ref Test, ref crc) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
                fs.WriteLine("Version WR50-UU      : " + Test);

            cmd = "vc\r";
            crc = true;
            WR50.SendCmd(ref AdrUU, ref cmd, ref crc);
            crc = true;
            if (WR50.RecData(ref Test, ref crc) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
                fs.WriteLine("WR50-UU Nr.          : " + Test);

            cmd = "ga\r";
            crc = true;
            WR50.SendCmd(ref AdrUU, ref cmd, ref crc);
            crc = true;
            if (WR50.RecData(ref Test, ref crc) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
                fs.WriteLine("Gain A               : " + Test);

            cmd = "gb\r";
            crc = true;
            WR50.SendCmd(ref AdrUU, ref cmd, ref crc);
            crc = true;
            if (WR50.RecData(ref Test, ref crc) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
                fs.WriteLine("Gain B               : " + Test);

            cmd = "gc\r";
            crc = true;
            WR50.SendCmd(ref AdrUU, ref cmd, ref crc);
            crc = true;
            if (WR50.RecData(ref Test, ref crc) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
                fs.WriteLine("Gain C               : " + Test);
        }

        /// <summary>
        /// Queries the IU module for its type, versions, serial number, power supply data, both
        /// shunts and the temperature adjustment. The shunt and temperature replies are
        /// comma-separated and are split before they are written.
        /// </summary>
        static void IU(ref byte ModIU, ref StreamWriter fs)
        {
            string Test = "";

            // The "vt" reply is written with "WR50-" in front of it, so a reply of "10" appears as
            // "WR50-10".
            string cmd = "vt\r";
            bool crc = true;
            WR50.SendCmd(ref ModIU, ref cmd, ref crc);
            crc = true;
            if (WR50.RecData(ref Test, ref crc) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
                fs.WriteLine("WR50-Typ             : WR50-" + Test);

            cmd = "v1\r";
            crc = true;
            WR50.SendCmd(ref ModIU, ref cmd, ref crc);
            crc = true;
            if (WR50.RecData(ref Test, ref crc) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
                fs.WriteLine("Version Firmware     : " + Test);

            cmd = "vb\r";
            crc = true;
            WR50.SendCmd(ref ModIU, ref cmd, ref crc);
            crc = true;
            if (WR50.RecData(ref Test, ref crc) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
                fs.WriteLine("Version PCU          : " + Test);

            cmd = "vn\r";
            crc = true;
            WR50.SendCmd(ref ModIU, ref cmd, ref crc);
            crc = true;
            if (WR50.RecData(ref Test, ref crc) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
                fs.WriteLine("SN WR50              : " + Test);

            cmd = "vc\r";
            crc = true;
            WR50.SendCmd(ref ModIU, ref cmd, ref crc);
            crc = true;
            if (WR50.RecData(ref Test, ref crc) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
                fs.WriteLine("PCU Nr.              : " + Test);

            cmd = "vp\r";
            crc = true;
            WR50.SendCmd(ref ModIU, ref cmd, ref crc);
            crc = true;
            if (WR50.RecData(ref Test, ref crc) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
                fs.WriteLine("Version Power Supply : " + Test);

            cmd = "t\r";
            crc = true;
            WR50.SendCmd(ref ModIU, ref cmd, ref crc);
            crc = true;
            if (WR50.RecData(ref Test, ref crc) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
                fs.WriteLine("Remark Power Supply  : " + Test);

            cmd = "ga\r";
            crc = true;
            WR50.SendCmd(ref ModIU, ref cmd, ref crc);
            crc = true;
            if (WR50.RecData(ref Test, ref crc) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
            {
                // The reply is split at commas, with part 1 written as the value and part 0 as the
                // adjustment; for a reply such as "12,500", the value line shows 500 and the
                // adjustment line shows 12.
                fs.WriteLine("mOhm Shunt Value     : " + Strings.Split(Test, ",")[1]);
                fs.WriteLine("mOhm Shunt Adjustment: " + Strings.Split(Test, ",")[0]);
            }

            cmd = "gb\r";
            crc = true;
            WR50.SendCmd(ref ModIU, ref cmd, ref crc);
            crc = true;
            if (WR50.RecData(ref Test, ref crc) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
            {
                // Same layout as the mOhm shunt, so this reply also needs at least one comma for
                // index 1 to exist.
                fs.WriteLine("kOhm Shunt Value     : " + Strings.Split(Test, ",")[1]);
                fs.WriteLine("kOhm Shunt Adjustment: " + Strings.Split(Test, ",")[0]);
            }

            cmd = "gt\r";
            crc = true;
            WR50.SendCmd(ref ModIU, ref cmd, ref crc);
            crc = true;
            // Only the first comma-separated field is written; any further fields in the
            // temperature reply are dropped.
            if (WR50.RecData(ref Test, ref crc) == WR50.GALDAVIK_Responds.GALDAVIK_Terminator)
                fs.WriteLine("Temp Adjustment      : " + Strings.Split(Test, ",")[0]);
        }
    }
}
