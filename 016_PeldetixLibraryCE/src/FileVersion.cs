using System;
using System.Runtime.InteropServices;

namespace Peldetix.Library.CE
{
    public class FileVersion
    {

        [DllImport("coredll", EntryPoint = "GetFileVersionInfo")]
        private static extern bool GetFileVersionInfo(string filename,uint handle,uint len,IntPtr buffer);

        [DllImport("coredll", EntryPoint = "GetFileVersionInfoSize")]
        private static extern uint GetFileVersionInfoSize(string filename, ref uint handle);

        [DllImport("coredll", EntryPoint = "VerQueryValue")]
        private static extern bool VerQueryValue(IntPtr buffer, string subblock, ref IntPtr blockbuffer, ref uint len);

        [DllImport("coredll", EntryPoint = "LocalAlloc")]
        private static extern IntPtr LocalAlloc(int flags, uint size);

        [DllImport("coredll", EntryPoint = "LocalFree")]
        private static extern void LocalFree(IntPtr ptr);


        public static Version GetFileVersion(string filename)
        {
            uint zero = 0;
            // zero receives the handle value that GetFileVersionInfo takes back below.
            uint versionInfoSize = GetFileVersionInfoSize(filename, ref zero);
            // Flag 0 asks for fixed memory, whose handle is the pointer used directly below; freed
            // on every path.
            IntPtr buffer = LocalAlloc(0, versionInfoSize);
            bool rc = GetFileVersionInfo(filename, zero, versionInfoSize, buffer);

            UInt16 maj = default(UInt16);
            UInt16 min = default(UInt16);
            UInt16 majminor = default(UInt16);
            UInt16 minminor = default(UInt16);

            // If either call fails, all four parts stay 0.
            if (rc)
            {
                uint len = 0;
                IntPtr block = System.IntPtr.Zero;
                // The root path "\\" yields the fixed file info block. Bytes 8-11 hold the high
                // version dword and bytes 12-15 the low one, each stored low half first, so offset
                // 10 is major, 8 minor, 14 build and 12 revision.
                rc = VerQueryValue(buffer, "\\", ref block, ref len);
                if (rc)
                {
                    min = (UInt16)Marshal.ReadInt16(block, 8);
                    maj = (UInt16)Marshal.ReadInt16(block, 10);
                    minminor = (UInt16)Marshal.ReadInt16(block, 12);
                    majminor = (UInt16)Marshal.ReadInt16(block, 14);
                }
            }

            LocalFree(buffer);

            // The parts are read as unsigned 16-bit values, so one above 32767 stays positive
            // for Version.
            return new Version(maj, min, majminor, minminor);
        }
    }
}
