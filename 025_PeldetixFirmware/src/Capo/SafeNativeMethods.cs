/*
 * Imports the Windows CE coredll SHCreateShortcut function, which creates a shortcut file pointing
 * at a target path and returns true on success.
 */
namespace Peldetix.Firmware.Capo {
	using System.Linq.Expressions;
	using System.Runtime.InteropServices;
	public static class SafeNativeMethods { [DllImport("coredll.dll", EntryPoint = "SHCreateShortcut")] public static extern bool SHCreateShortcut(string shortcut, string target); }
}
