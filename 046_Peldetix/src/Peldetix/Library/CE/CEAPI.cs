/*
 * Declares P/Invoke bindings to the Windows CE coredll.dll file functions and the constants they
 * need. CEPorts uses them to treat a device as a file: it opens it with CreateFile, positions it
 * with SetFilePointer, moves bytes with ReadFile and WriteFile, and releases it with CloseHandle.
 * Handles are passed as Int32 throughout.
 */
using System;
using System.Runtime.InteropServices;

namespace Peldetix.Library.CE
{
	internal class CEAPI
	{
		// -- Constants

		// -- return value for failure of the priot function return type
		public const Int32 INVALID_HANDLE_VALUE = -1;

		// -- seek method when using SetFilePointer
		public const Int32 FILE_BEGIN = 0;

		// -- file access constants
		public const UInt32 GENERIC_READ = 0x80000000;
		public const UInt32 GENERIC_WRITE = 0x40000000;
		/// <summary>
		/// With OPEN_EXISTING, CreateFile fails rather than creating anything when the device name
		/// is absent.
		/// </summary>
		public const Int32 OPEN_EXISTING = 3;

		[DllImport("coredll.dll")]
		public static extern bool CloseHandle(Int32 hObject);

		/// <summary>
		/// On failure this returns INVALID_HANDLE_VALUE, and the cause is then read through
		/// GetLastError.
		/// </summary>
		[DllImport("coredll.dll")]
		public static extern Int32 CreateFile(string lpFileName, UInt32 dwDesiredAccess, Int32 dwShareMode, Int32 lpSecurityAttributes, Int32 dwCreationDisposition, Int32 dwFlagsAndAttributes, Int32 hTemplateFile);

		[DllImport("coredll.dll")]
		public static extern Int32 GetLastError();

		[DllImport("coredll.dll")]
		public static extern bool ReadFile(Int32 hFile, Byte[] lpBuffer, Int32 nNumberOfBytesToRead, ref Int32 lpNumberOfBytesRead, Int32 lpOverlapped);

		/// <summary>
		/// Callers pass IntPtr.Zero for the high part, so offsets are 32-bit distances from the
		/// start.
		/// </summary>
		[DllImport("coredll.dll")]
		public static extern Int32 SetFilePointer(Int32 hFile, Int32 nDistanceToMove, IntPtr nDistanceToMoveHigh, UInt32 dwMoveMethod);

		[DllImport("coredll.dll")]
		public static extern bool WriteFile(Int32 hFile, Byte[] lpBuffer, Int32 nNumberOfBytesToWrite, ref Int32 lpNumberOfBytesWritten, Int32 lpOverlapped);
	}

}
