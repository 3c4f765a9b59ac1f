/*
 * Exposes one native function from T20Support2.dll, which returns an int, through P/Invoke.
 */
using System.Runtime.InteropServices;


namespace Peldetix.Library.CTD
{
    public static class NativeMethods
    {
        [DllImport("T20Support2.dll")]
        public static extern int T20NumProc();
    }

}
