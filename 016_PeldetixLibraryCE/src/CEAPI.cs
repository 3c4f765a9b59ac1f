/*
 * Declares Windows CE core-library entry points for opening, positioning, reading, writing and
 * closing a device by name, plus the Win32 constants callers pass to them; handles travel as plain
 * int values.
 */
using System;
using System.Runtime.InteropServices;

namespace Peldetix.Library.CE
{
	/// <summary>
	/// Zusammenfassung für CEAPI.
	/// </summary>
	internal class CEAPI
	{
		public const uint GENERIC_READ = 0x80000000;
		public const uint GENERIC_WRITE = 0x40000000;
		public const int OPEN_EXISTING = 3;
		/// <summary>
		/// CreateFile signals failure with this value, so a returned handle is compared against it
		/// before use.
		/// </summary>
		public const int INVALID_HANDLE_VALUE = -1;

		public const int FILE_BEGIN = 0;

		[DllImport("coredll.dll")]
		public static extern bool WriteFile(int hFile, byte[] lpBuffer, int nNumberOfBytesToWrite, ref int lpNumberOfBytesWritten, int lpOverlapped);
		[DllImport("coredll.dll")]
		public static extern bool ReadFile(int hFile, byte[] lpBuffer, int nNumberOfBytesToRead, ref int lpNumberOfBytesRead, int lpOverlapped);
		[DllImport("coredll.dll")]
		public static extern int CreateFile(string lpFileName, uint dwDesiredAccess, int dwShareMode, int lpSecurityAttributes, int dwCreationDisposition, int dwFlagsAndAttributes, int hTemplateFile);
		/// <summary>
		/// Passing IntPtr.Zero as the high part limits moves to the 32-bit offset in
		/// nDistanceToMove.
		/// </summary>
		[DllImport("coredll.dll")]
		public static extern int SetFilePointer(int hFile, int nDistanceToMove, IntPtr nDistanceToMoveHigh, uint dwMoveMethod);
		[DllImport("coredll.dll")]
		public static extern bool CloseHandle(int hObject);
		[DllImport("coredll.dll")]
		public static extern int GetLastError();
	}
}
