// Stand-in for the Toradex CE libraries (TdxAllLibraries: Coproc, Sysinfo, Gpio, Spi and their common types).
// The code names these wrappers in Peldetix.Library.CE (TdxLib.Coproc, TdxCommon, gpio, spi), where the vendor's
// wrapper sources stood; so does this stand-in. There is no Toradex module on this machine: the SoC is unknown,
// no configuration value is found, GPIO levels are kept in memory and SPI transfers read back zeros.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Peldetix.Library.CE
{
    public class TdxCommon
    {
        public enum ParamStorageType
        {
            StoreVolatile = 0,
            StoreToRegistry = 1
        }

        public struct tVersion
        {
            public uint Major;
            public uint Minor;
            public uint Build;
        }
    }

    public static class TdxLib
    {
        public class TdxCommon : Peldetix.Library.CE.TdxCommon
        {
        }

        public static class Coproc
        {
            public enum eSoc
            {
                Soc_Unknown = 0,
                Soc_PXA = 1,
                Soc_PXA270 = 2,
                Soc_PXA300 = 3,
                Soc_PXA310 = 4,
                Soc_PXA320 = 5,
                Soc_TEGRA = 10,
                Soc_TEGRA2 = 11,
                Soc_TEGRA3 = 12,
                Soc_IMX = 20,
                Soc_IMX6S = 21,
                Soc_IMX6DL = 22,
                Soc_IMX6D = 23,
                Soc_IMX6Q = 24
            }

            public static eSoc Cop_GetSoc()
            {
                return eSoc.Soc_Unknown;
            }

            /// <summary>
            /// The version is left as passed in, unlike the real call, which fills in the version
            /// numbers.
            /// </summary>
            public static void Cop_GetVersion(ref TdxCommon.tVersion version)
            {
            }
        }

        public static class Sysinfo
        {
            public static IntPtr Sys_Init()
            {
                return new IntPtr(1);
            }

            public static void Sys_Deinit(IntPtr hdl)
            {
            }

            /// <summary>Returns the number of values found: none here.</summary>
            public static int Sys_GetConfigInt(IntPtr hdl, string name, ref uint value)
            {
                return 0;
            }

            public static int Sys_GetConfigString(IntPtr hdl, string name, StringBuilder value, uint size)
            {
                // As with Sys_GetConfigInt, nothing is found here and the buffer is left
                // untouched.
                return 0;
            }
        }
    }

    public static class gpio
    {
        public enum tIoLevel
        {
            ioLow = 0,
            ioHigh = 1
        }

        public enum tIoDirection
        {
            ioInput = 0,
            ioOutput = 1
        }

        public enum tIoAltFn
        {
            ioAltFnGpio = -1
        }

        /// <summary>A pin: number and numbering scheme.</summary>
        public struct uIo
        {
            public uIo(ushort number, ushort type)
            {
                GenericDefinition = ((uint)type << 16) | number;
            }

            public uint GenericDefinition;

            public override string ToString()
            {
                return "IO" + (GenericDefinition & 0xFFFF);
            }
        }

        private static readonly Dictionary<uint, tIoLevel> _levels = new Dictionary<uint, tIoLevel>();

        public static IntPtr Gpio_Init(string name)
        {
            return new IntPtr(1);
        }

        public static bool Gpio_Open(IntPtr hdl)
        {
            return true;
        }

        public static uIo Gpio_NormalizeIo(IntPtr hdl, uIo io)
        {
            return io;
        }

        public static bool Gpio_ConfigureAsGpio(IntPtr hdl, uIo io)
        {
            return true;
        }

        public static bool Gpio_SetDir(IntPtr hdl, uIo io, tIoDirection dir)
        {
            return true;
        }

        public static bool Gpio_SetConfigString(IntPtr hdl, uIo io, string config, string name, TdxCommon.ParamStorageType storage)
        {
            return true;
        }

        public static bool Gpio_SetLevel(IntPtr hdl, uIo io, tIoLevel level)
        {
            lock (_levels)
                _levels[io.GenericDefinition] = level;
            return true;
        }

        public static tIoLevel Gpio_GetLevel(IntPtr hdl, uIo io)
        {
            lock (_levels)
            {
                tIoLevel level;
                // A pin never set through Gpio_SetLevel reads ioLow here, whereas the real library
                // reads the pin's physical level.
                return _levels.TryGetValue(io.GenericDefinition, out level) ? level : tIoLevel.ioLow;
            }
        }
    }

    public static class spi
    {
        public static IntPtr Spi_Init(string name)
        {
            return new IntPtr(1);
        }

        public static bool Spi_SetConfigInt(IntPtr hdl, string name, uint value, TdxCommon.ParamStorageType storage)
        {
            return true;
        }

        public static bool Spi_Open(IntPtr hdl)
        {
            return true;
        }

        public static void Spi_Deinit(IntPtr hdl)
        {
        }

        /// <summary>Fills the receive buffer with zeros (no device on the bus).</summary>
        public static int Spi_ReadWrite(IntPtr hdl, IntPtr rx, IntPtr tx, uint frames)
        {
            for (int i = 0; i < frames; i++)
                Marshal.WriteInt32(rx, i * 4, 0);
            return (int)frames;
        }
    }
}
