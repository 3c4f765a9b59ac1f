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
            // A file without a version resource gives a size of 0 and ends as version 0.0.0.0.
            uint versionInfoSize = GetFileVersionInfoSize(filename, ref zero);
            // Flag 0 asks for fixed memory, whose handle is the pointer used directly below; freed
            // on every path.
            IntPtr buffer = LocalAlloc(0, versionInfoSize);
            bool rc = GetFileVersionInfo(filename, zero, versionInfoSize, buffer);

            Int16 maj = default(Int16);
            Int16 min = default(Int16);
            Int16 majminor = default(Int16);
            Int16 minminor = default(Int16);

            if (rc)
            {
                uint len = 0;
                IntPtr block = System.IntPtr.Zero;
                rc = VerQueryValue(buffer, "\\", ref block, ref len);
                if (rc)
                {
                    // Low halves come first in each 32-bit word: offset 8 is minor, 10 major, 12
                    // build, 14 revision.
                    min = Marshal.ReadInt16(block, 8);
                    maj = Marshal.ReadInt16(block, 10);
                    minminor = Marshal.ReadInt16(block, 12);
                    majminor = Marshal.ReadInt16(block, 14);
                }
            }

            LocalFree(buffer);

            // A part above 32767 read as Int16 comes out negative, and Version throws on negative
            // parts.
            return new Version(maj, min, majminor, minminor);
        }
    }
}
