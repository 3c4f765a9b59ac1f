/*
 * Collects board and processor information for the module through the TdxLib native wrappers.
 * GetSysInfo opens a Sysinfo handle, reads a fixed set of configuration values, decodes the packed
 * product word and releases the handle again; each read falls back to zero or empty text when it
 * reports no data. GetKernelInfo builds a KernelInfo from that result plus the SoC reported by
 * Coproc. The is*CPU helpers and GetColibriFamily query the SoC on every call and turn any
 * exception into false or a fallback answer.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Peldetix.Library.CE.BaseBoards
{
    /// <summary>
    /// All members are static and no instance state is kept, so each call reads the hardware
    /// afresh.
    /// </summary>
    public class ColibriTdxLib
    {
        /// <summary>
        /// Board names indexed by the product ID taken from bits 31..16 of the PID8 value. The 44
        /// entries run from index 0 to 43, and gaps such as 18 and 19 are "Unknown". The final
        /// "Unknown" is also the catch-all, because GetSysInfo clamps any ID of 43 or more to the
        /// last index.
        /// </summary>
        private static string[] ProdNames = {
                                                "Unknown",
                                                "Colibri_PXA270_312MHz",
                                                "Colibri_PXA270_520MHz",
                                                "Colibri_PXA320_806MHz",
                                                "Colibri_PXA300_208MHz",
                                                "Colibri_PXA310_624MHz",
                                                "Colibri_PXA320IT_806MHz",
                                                "Colibri_PXA300_208MHz_XT",
                                                "Colibri_PXA270_M_312MHz",
                                                "Colibri_PXA270_M_520MHz",
                                                "Colibri_VF50_128MB",
                                                "Colibri_VF61_256MB",
                                                "Colibri_VF61_256MB_IT",
                                                "Colibri_VF50_128MB_IT",
                                                "Colibri_iMX6S_256MB",
                                                "Colibri_iMX6DL_512MB",
                                                "Colibri_iMX6S_256MB_IT",
                                                "Colibri_iMX6DL_512MB_IT",
                                                "Unknown",
                                                "Unknown",
                                                "Colibri_T20_1_0GHz",
                                                "Colibri_T20_512MB",
                                                "Colibri_T20_512MB_IT",
                                                "Colibri_T30_1GB",
                                                "Colibri_T20_256MB_IT",
                                                "Apalis_T30_2GB",
                                                "Apalis_T30_1GB",
                                                "Apalis_iMX6Q_1GB",
                                                "Apalis_iMX6Q_2GB_IT",
                                                "Apalis_iMX6D_512MB",
                                                "Colibri_T30_1GB_IT",
                                                "Apalis_T30_1GB_IT",
                                                "Colibri_iMX7S_256MB",
                                                "Colibri_iMX7D_512MB",
                                                "Apalis_TK1_2GB",
                                                "Apalis_iMX6D_1GB_IT",
                                                "Colibri_iMX6ULL_256MB",
                                                "Colibri_iMX8QM_4GB",
                                                "Colibri_iMX8X_xGB",
                                                "Colibri_iMX7D_1GB",
                                                "Colibri_iMX6ULL_512MB_WB_IT",
                                                "Colibri_iMX7D_512MB_EPDC",
                                                "Apalis_TK1_4GB",
                                                "Unknown",
                                             };
        /// <summary>
        /// Structure of system information.
        /// </summary>
        public struct TdxLibSysInfo
        {
            /// <summary>
            /// BSP version (from configuration).
            /// </summary>
            public System.Version BspVers;
            /// <summary>
            /// EBoot version (from configuration).
            /// </summary>
            public System.Version EBootVers;
            /// <summary>
            /// The R/W memory size [MB].
            /// </summary>
            public int RamMB;
            /// <summary>
            /// The Flash memory size [MB].
            /// </summary>
            public int FlashMB;
            /// <summary>
            /// The build date string (reported by EBoot).
            /// </summary>
            public string BuildDate;
            /// <summary>
            /// The Ethernet MAC Address.
            /// </summary>
            public string MAC;
            /// <summary>
            /// The Product ID..
            /// </summary>
            public int PID;
            /// <summary>
            /// The Serial Number.
            /// </summary>
            public uint Serial;
            /// <summary>
            /// The Product ID Version.
            /// </summary>
            public System.Version PIDVers;
            /// <summary>
            /// Assembly option ("" = no modification, A = Option A)
            /// </summary>
            public char AssemblyOption;
            /// <summary>
            /// Entry of ProdNames chosen by PID, or the last "Unknown" entry when PID is past the
            /// table.
            /// </summary>
            public string BoardName;
        }
        /// <summary>
        /// Builds a fresh KernelInfo on each read, so every access repeats the full Sysinfo and
        /// Coproc queries. Unlike the is*CPU helpers it has no try/catch, so an exception from
        /// GetSysInfo or Cop_GetSoc reaches the caller.
        /// </summary>
        public static KernelInfo GetKernelInfo
        {
            get
            {
                KernelInfo ki = new KernelInfo();
                TdxLibSysInfo sysinfo = GetSysInfo();
                ki.Name = sysinfo.BoardName;
                // BspVers is never null here because ReadVersion returns 0.0 when the value is
                // missing.
                ki.Version = sysinfo.BspVers.ToString();
                // Assumes BuildDate has at least 11 characters, with the date in the first 10.
                // Shorter or empty text, as on a failed read, gives partial or empty fields.
                ki.Date = sysinfo.BuildDate.Length >= 10 ? sysinfo.BuildDate.Substring(0, 10) : sysinfo.BuildDate;
                // Everything from index 11 on becomes the time, and the character at index 10 is
                // dropped. With exactly 11 characters the time is empty.
                ki.Time = sysinfo.BuildDate.Length >= 11 ? sysinfo.BuildDate.Substring(11) : String.Empty;
                TdxLib.Coproc.eSoc cpuSoc = TdxLib.Coproc.Cop_GetSoc();
                // SoCs not listed here leave Freq, CPUName and Family as the new KernelInfo had
                // them. The frequencies are fixed texts per family and are not read from the
                // hardware.
                switch (cpuSoc)
                {
                    case TdxLib.Coproc.eSoc.Soc_PXA270:
                        ki.Freq = "312 MHz";
                        ki.CPUName = "PXA270";
                        ki.Family = ColibriFamily.PXA270;
                        break;
                    case TdxLib.Coproc.eSoc.Soc_IMX6S:
                    case TdxLib.Coproc.eSoc.Soc_IMX6DL:
                    case TdxLib.Coproc.eSoc.Soc_IMX6D:
                    case TdxLib.Coproc.eSoc.Soc_IMX6Q:
                        ki.Freq = "2x800 MHz";
                        ki.CPUName = "iMX6";
                        ki.Family = ColibriFamily.TdxLib_iMX6;
                        break;
                    case TdxLib.Coproc.eSoc.Soc_TEGRA2:
                        ki.Freq = "2x1000 MHz";
                        ki.CPUName = "T20";
                        // Tegra 2 maps to TdxLib_T20 here, while GetColibriFamily returns
                        // ColibriFamily.T20 for the same SoC, so the two results cannot be
                        // compared directly.
                        ki.Family = ColibriFamily.TdxLib_T20;
                        break;
                }
                // Formats the board revision as major.minor followed by the assembly letter.
                // PIDVers 1.1 with option 'B' gives "1.1B"; with no PID8 value the result is "0.0"
                // plus a space.
                ki.CPUBoard = String.Format("{0}.{1}{2}", sysinfo.PIDVers.Major, sysinfo.PIDVers.Minor, sysinfo.AssemblyOption);
                ki.CPUSN = sysinfo.Serial;
                return ki;
            }

        }
        /// <summary>
        /// Read version of loaded libraries.
        /// </summary>
        /// <returns></returns>
        public static System.Version GetVersionTdxAllLibrary()
        {
            // The fields are preset to zero, so a struct the call leaves untouched reads as
            // version 0.0. Only Major and Minor reach the result; Build is dropped.
            TdxLib.TdxCommon.tVersion vers = new TdxLib.TdxCommon.tVersion();
            vers.Major = 0;
            vers.Minor = 0;
            vers.Build = 0;
            TdxLib.Coproc.Cop_GetVersion(ref vers);
            return new System.Version((int)vers.Major, (int)vers.Minor);
        }

        /// <summary>
        /// Returns true only for the four i.MX6 variants. Any other SoC, or an exception from the
        /// native call, gives false.
        /// </summary>
        public static bool isIMX6CPU()
        {
            try
            {
                TdxLib.Coproc.eSoc cpuSoc = TdxLib.Coproc.Cop_GetSoc();
                switch (cpuSoc)
                {
                    case TdxLib.Coproc.eSoc.Soc_IMX6S:
                    case TdxLib.Coproc.eSoc.Soc_IMX6DL:
                    case TdxLib.Coproc.eSoc.Soc_IMX6D:
                    case TdxLib.Coproc.eSoc.Soc_IMX6Q:
                        return true;
                }
            }
            catch { }
            return false;
        }
        /// <summary>
        /// True only when the SoC is Tegra 2; exceptions are swallowed and read as false.
        /// </summary>
        public static bool isT20CPU()
        {
            try
            {
                TdxLib.Coproc.eSoc cpuSoc = TdxLib.Coproc.Cop_GetSoc();
                if (cpuSoc == TdxLib.Coproc.eSoc.Soc_TEGRA2)
                {
                    return true;
                }
            }
            catch { }
            return false;
        }
        /// <summary>
        /// True only for PXA270; any exception from Cop_GetSoc yields false.
        /// </summary>
        public static bool isPXA270()
        {
            try
            {
                TdxLib.Coproc.eSoc cpuSoc = TdxLib.Coproc.Cop_GetSoc();
                if (cpuSoc == TdxLib.Coproc.eSoc.Soc_PXA270)
                {
                    return true;
                }
            }
            catch { }
            return false;
        }
        /// <summary>
        /// Get the Colibri family of the CPU.
        /// </summary>
        /// <returns></returns>
        public static ColibriFamily GetColibriFamily()
        {
            try
            {
                TdxLib.Coproc.eSoc cpuSoc = TdxLib.Coproc.Cop_GetSoc();
                switch (cpuSoc)
                {
                    case TdxLib.Coproc.eSoc.Soc_IMX6S:
                    case TdxLib.Coproc.eSoc.Soc_IMX6DL:
                    case TdxLib.Coproc.eSoc.Soc_IMX6D:
                    case TdxLib.Coproc.eSoc.Soc_IMX6Q:
                        return ColibriFamily.TdxLib_iMX6;
                    case TdxLib.Coproc.eSoc.Soc_PXA270:
                        return ColibriFamily.PXA270;
                    case TdxLib.Coproc.eSoc.Soc_TEGRA2:
                        return ColibriFamily.T20;
                }
            }
            catch { }
            // Unrecognised SoCs and failed queries also land on T20, so a T20 result does not
            // prove that a Tegra 2 was detected.
            return ColibriFamily.T20;
        }
        /// <summary>
        /// Read system information
        /// </summary>
        /// <returns></returns>
        public static TdxLibSysInfo GetSysInfo()
        {
            // Every field is assigned on every path below, using zero, 0.0 or empty text when a
            // read fails, so callers never see null strings or versions.
            TdxLibSysInfo myinfo = new TdxLibSysInfo();
            int pid;

            // Open API.
            IntPtr hdl = TdxLib.Sysinfo.Sys_Init();

            // Read number of main-memory [MB].
            uint res = 0;
            // A result greater than zero counts as success. The variable res is reused for each
            // integer read and is only consulted on success.
            if (TdxLib.Sysinfo.Sys_GetConfigInt(hdl, "RamMB", ref res) > 0)
            {
                myinfo.RamMB = (int)res;

            }
            else
            {

                myinfo.RamMB = 0;
            }

            // Read number of Flash-memory [MB].
            if (TdxLib.Sysinfo.Sys_GetConfigInt(hdl, "FlashMB", ref res) > 0)
            {
                myinfo.FlashMB = (int)res;
            }
            else
            {
                myinfo.FlashMB = 0;
            }

            myinfo.BspVers = ReadVersion(hdl, "BSPVersion");
            myinfo.EBootVers = ReadVersion(hdl, "EBootVersion");

            // PID8 packs several fields: bits 31..16 hold the product ID, bits 15..12 the major
            // revision, bits 11..8 the minor revision and bits 7..0 the assembly option index. For
            // example, 0x00161101 gives PID 22, PIDVers 1.1 and option index 1, which becomes 'B'.
            if (TdxLib.Sysinfo.Sys_GetConfigInt(hdl, "PID8", ref res) > 0)
            {
                pid = (int)res;
                myinfo.PIDVers = new Version((pid >> 12) & 0x0f, (pid >> 8) & 0x0f);
                myinfo.PID = (pid >> 16) & 0xffff;
                // Indices 0 to 19 map to the letters 'A' to 'T'; larger values are shown as '_'.
                if ((pid & 0xff) < 20)
                {
                    myinfo.AssemblyOption = (char)('A' + (pid & 0xff));
                }
                else
                {
                    myinfo.AssemblyOption = '_';
                }
            }
            else
            {
                myinfo.PIDVers = new Version(0, 0);
                myinfo.PID = 0;
                // A space rather than '_' marks that PID8 could not be read at all.
                myinfo.AssemblyOption = ' ';
            }

            // Math.Min clamps IDs past the table to its last entry, "Unknown", while PID 22
            // selects "Colibri_T20_512MB_IT". The ID cannot be negative because it is masked to 16
            // bits.
            myinfo.BoardName = ProdNames[Math.Min(myinfo.PID, ProdNames.Length - 1)];

            // Read serial number
            if (TdxLib.Sysinfo.Sys_GetConfigInt(hdl, "Serial8", ref res) > 0)
            {
                myinfo.Serial = res;
            }
            else
            {
                myinfo.Serial = 0;
            }

            // Read build date
            System.Text.StringBuilder sb = new System.Text.StringBuilder(1024);
            if (TdxLib.Sysinfo.Sys_GetConfigString(hdl, "BuildDate", sb, 1024) > 0)
            {
                myinfo.BuildDate = sb.ToString();
            }
            else
            {
                myinfo.BuildDate = String.Empty;
            }

            // Read Ethernet MAC Address
            if (TdxLib.Sysinfo.Sys_GetConfigString(hdl, "Mac", sb, 1024) > 0)
            {
                myinfo.MAC = sb.ToString();
            }
            else
            {
                myinfo.MAC = String.Empty;
            }

            // Release API.
            TdxLib.Sysinfo.Sys_Deinit(hdl);

            return myinfo;
        }
        /// <summary>
        /// Reads a packed version from one config integer: the top byte is the major number, the
        /// next byte the minor number, and the low 16 bits are ignored. For example, 0x01050000
        /// gives 1.5. A failed read returns 0.0.
        /// </summary>
        private static System.Version ReadVersion(IntPtr hdl, string parameter)
        {
            uint res = 0;
            if (TdxLib.Sysinfo.Sys_GetConfigInt(hdl, parameter, ref res) > 0)
            {
                int v;
                // The unchecked cast keeps all 32 bits even above int.MaxValue. The uint casts
                // below then shift without sign extension, so a top byte of 0x80 or more still
                // gives a positive major.
                unchecked
                {
                    v = (int)res;
                }
                int major = (int)((uint)v >> 24);
                // Shifting left by 8 drops the major byte, and the unsigned shift right by 24
                // leaves bits 23..16.
                int minor = (int)((uint)(v << 8) >> 24);
                return new Version(major, minor);
            }
            return new Version(0, 0);

        }
    }
}
