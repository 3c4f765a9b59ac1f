/*
 * Wraps the Windows CE FindWindowW call so that a failed window lookup raises a WinAPIException
 * instead of returning a zero handle.
 */
namespace OpenNETCF.Win32
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public class Windows
    {
        /// <summary>
        /// The private constructor prevents instances, so callers use the static members only.
        /// </summary>
        private Windows()
        {
        }

        [DllImport("coredll.dll", EntryPoint = "FindWindowW", SetLastError = true)]
        private static extern IntPtr FindWindowCE(string lpClassName, string lpWindowName);
        public static IntPtr FindWindow(string lpClassName, string lpWindowName)
        {
            IntPtr zero = IntPtr.Zero;
            zero = FindWindowCE(lpClassName, lpWindowName);
            // A zero handle means no window matched.
            if (zero == IntPtr.Zero)
            {
                throw new WinAPIException("Failed to find Window");
            }
            return zero;
        }
    }
}
