using System;

using System.Windows.Forms ;
using System.Runtime.InteropServices;

namespace SerialNET
{
  #region *** 1.) WIN32 Api declarations and package globals ***

	/// <summary>
	/// Each wrapper picks the coredll (CE) or kernel32 (desktop) import from Platform and turns the
	/// native nonzero or zero result into true or false.
	/// </summary>
	internal class Win32
	{
        // windows error codes
        internal const int ERROR_SUCCESS          = 0;
        internal const int ERROR_NO_MORE_ITEMS    = 259;
        internal const int ERROR_IO_PENDING       = 997;

        // windows error codes
        internal const int ERROR_FILE_NOT_FOUND   = 2;
        internal const int ERROR_PATH_NOT_FOUND   = 3;
        internal const int ERROR_SHARING_VIOLATION= 32;
        internal const int ERROR_FILE_EXISTS      = 80;
        internal const int ERROR_ACCESS_DENIED    = 5;
        internal const int ERROR_INVALID_PARAMETER= 87;
        internal const int ERROR_INVALID_HANDLE   = 6;
        internal const int ERROR_BROKEN_PIPE      = 109;
        internal const int ERROR_NO_DATA          = 232;
        internal const int ERROR_HANDLE_EOF       = 38;
        internal const int ERROR_DEV_NOT_EXIST    = 55;
        internal const int ERROR_FILENAME_EXCED_RANGE = 206;


        // windows IO handle CreateFile constants
        internal const int OPEN_EXISTING          = 3;
        /// <summary>
        /// 0x80000000 does not fit in int. unchecked keeps the bit pattern, giving a negative int
        /// that native code reads as the same DWORD.
        /// </summary>
        internal const int GENERIC_READ           = unchecked((int)0x80000000);
        internal const int GENERIC_WRITE          = unchecked((int)0x40000000);
        internal const int FILE_ATTRIBUTE_NORMAL  = 0X80;
        internal const int FILE_FLAG_OVERLAPPED   = 0X40000000;

        // windows COM PORT CONTROL CONSTANTS
        internal const int MAXDWORD = -1;

        internal const int RESETDEV = 7;

        /// <summary>
        /// The codes here and the CLRBREAK group below are values for the status argument of
        /// EscapeCommFunction.
        /// </summary>
        internal const int SETXOFF     = 1;
        internal const int SETXON      = 2;
        internal const int SETRTS      = 3;
        /// <summary>
        /// RTS_CONTROL_* and DTR_CONTROL_* are mode values for the two-bit fields in DCB Flags, not
        /// EscapeCommFunction codes; shift them as described at DTCflags.
        /// </summary>
        internal const int RTS_CONTROL_ENABLE      = 1;
        internal const int RTS_CONTROL_TOGGLE      = 3; 
        internal const int CLRRTS      = 4;
        internal const int RTS_CONTROL_DISABLE      = 0;

        internal const int RTS_CONTROL_HANDSHAKE  = 2;

        internal const int SETDTR      = 5;
        internal const int DTR_CONTROL_ENABLE      = 1;
        internal const int CLRDTR      = 6;
        internal const int DTR_CONTROL_DISABLE      = 0;

        internal const int DTR_CONTROL_HANDSHAKE  = 2;



        // COM PORT EVENT MASK         
		internal static int EV_ALL              = 0;
        internal const int EV_BREAK            = 0x0040  ; // Break detected on input
        internal const int EV_CTS              = 0x0008  ; // CTS changed state
        internal const int EV_DSR              = 0x0010  ; // DSR changed state
        internal const int EV_ERR              = 0x0080  ; // Line status error occurred ( for CE )
        internal const int EV_PERR             = 0x0200  ; // printer error occured ( for XP )
        internal const int EV_EVENT1           = 0x0800  ; // Provider - specific event 1
        internal const int EV_EVENT2           = 0x1000  ; // Provider - specific event 2
        internal const int EV_POWER            = 0x2000;  // Power Notification ( for CE )
        internal const int EV_RLSD             = 0x0020  ; // RLSD changed state
        internal const int EV_RING             = 0x0100  ; // Ring detected 
        internal const int EV_RXCHAR           = 0x0001  ; // Any Character received
        internal const int EV_RXFLAG           = 0x0002  ; // Received certain character
        internal const int EV_RX80FULL         = 0x0400  ; // Receive buffer is 80 percent full
        internal const int EV_TXEMPTY          = 0x0004  ; // Transmit buffer is empty

        // COM PORT PURGE CONSTANTS
        internal const int PURGE_RXCLEAR          = 0x0008;
        /// <summary>
        /// The purge flags can be combined; 0x000C clears both the receive and transmit buffers.
        /// </summary>
        internal const int PURGE_TXCLEAR          = 0x0004;

        // COM PORT MODEM STATUS CONSTANTS
        internal const int MS_RLSD_ON              = 0x0080;
        /// <summary>
        /// Bits of the status word filled by GetCommModemStatus; test each one with &amp;.
        /// </summary>
        internal const int MS_RING_ON		      = 0x0040;
        internal const int MS_DSR_ON			      = 0x0020;
        internal const int MS_CTS_ON			      = 0x0010;

        // COM DEVICE READ AND WRITE EVENT CONSTANTS
        internal static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
        internal const int CLRBREAK		          = 9;
        internal const int CLRIR		              = 11;
        internal const int SETBREAK		          = 8;
        internal const int SETIR		              = 10;
        /// <summary>
        /// Root key of the machine-wide registry, for the registry calls of SerialNET.Port.
        /// </summary>
        internal const uint HKEY_LOCAL_MACHINE    = 0x80000002;
        /// <summary>
        /// The DCB flag bits of DTCflags as plain values, for code that builds the Flags word itself.
        /// </summary>
        internal const uint fBinary               = (uint)DTCflags.fBinary;
        internal const uint fParity               = (uint)DTCflags.fParity;
        internal const uint fOutX                 = (uint)DTCflags.fOutX;
        internal const uint fInX                  = (uint)DTCflags.fInX;
        /// <summary>
        /// Passed by pointer to native code. C# structs default to sequential layout, so the five
        /// fields must stay in this order and stay 32-bit.
        /// </summary>
        internal struct COMMTIMEOUTS
	    {
		    public	int  ReadIntervalTimeout ;
		    public	int  ReadTotalTimeoutMultiplier ;
		    public	int  ReadTotalTimeoutConstant ;
		    public	int  WriteTotalTimeoutMultiplier ;
		    public	int WriteTotalTimeoutConstant ;
	    };

	    /// <summary>
	    /// Passed by pointer to GetCommState and SetCommState, so field order and sizes must match
	    /// the native DCB exactly. Do not reorder, add or remove fields.
	    /// </summary>
	    [StructLayout(LayoutKind.Sequential)]
	    internal struct DCB 
	    {
		    /* DCB Length */
		    public	uint DCBlength;

		    /* Baudrate at which running       */
		    public	uint BaudRate;

		    /* Flags */
		    public	uint Flags;

            /* reserved */
            public ushort wReserved ;

            /* Minimum free space in input buffer before XON */
            public	ushort XonLim;

            /* Minimum free space before XOFF */
		    public	ushort XoffLim;

		    public	byte ByteSize;
		    public	byte Parity;
		    public	byte StopBits;
		    public	byte XonChar;
		    public	byte XoffChar;
		    public	byte ErrorChar;
		    public	byte EofChar;
		    public	byte EvtChar;
            public ushort wReserved1 ;
		};

	    /// <summary>
	    /// Layout handed to native overlapped I/O; the memory holding it must not move until the
	    /// operation completes.
	    /// </summary>
	    [StructLayout(LayoutKind.Sequential)]
	    internal unsafe struct OVERLAPPED 
	    {
		    public	int Internal;
		    public	int InternalHigh;
		    public	int Offset;
		    public	int OffsetHigh;
		    public	IntPtr hEvent;
	    };

	
		/// <summary>
		/// Bit values for the DCB Flags field. DTR control is a two-bit field at bits 4-5 and RTS
		/// control a two-bit field at bits 12-13, so a control mode n is stored as n&lt;&lt;4 or
		/// n&lt;&lt;12. For example, DTR handshake 2 becomes 32 and RTS toggle 3 becomes 0x3000.
		/// </summary>
		[Flags]
        internal enum DTCflags
		{        fBinary           = 1,
		        fParity           = 2,
		        fOutxCtsFlow      = 4,
		        fOutxDsrFlow      = 8,
		        fDtrControlEnable          = 16, 
		        fDtrControlHandshake       = 32, 
		        fDsrSensitivity   = 64,
		        fTXContinueOnXoff = 128,
		        fOutX             = 256,
		        fInX              = 512,
		        fNull             = 2048,
		        fAbortOnError     = 0x4000,
		        fRtsControlEnable  = 0x1000,
		        fRtsControlHandshake  = 0x2000,
                /// <summary>
                /// Equals fRtsControlEnable | fRtsControlHandshake, so clear both bits before
                /// setting a different RTS mode.
                /// </summary>
                fRtsControlToggle		  = 0x3000 ,
		        fErrorChar        = 1024,
		}



		#region internal static platform handling members

        /// <summary>
        /// Stays Platform.None until Platform is first read.
        /// </summary>
        private static Platform m_platform = Platform.None ;
		
		internal static Platform Platform
		{
			get
			{
				// Platform.None means not yet probed. After the first access the result is cached
				// in m_platform, so later calls do no probing.
				if ( m_platform == Platform.None )
				{
					try 
					{
						// Only whether the coredll import can be bound matters; the tick count
						// itself is discarded. On desktop Windows coredll is not present, so the
						// call throws, and that is how the desktop path is chosen.
						Win32.GetTickCountCE() ;
					} // try
					catch ( System.Exception )
					{
						// Any exception selects the desktop path, not just a missing library.
						m_platform = Platform.WinXP ;
						return m_platform;
					} // catch

					m_platform = Platform.WinCE ;
				} // if ( m_platform == Platform.None )

				return m_platform ;
			}
		}
		/// <summary>
		/// EV_ALL stays 0 until this runs, so call it before passing EV_ALL to SetCommMask. 0x139
		/// is RING|RLSD|DSR|CTS|RXCHAR (0x100+0x20+0x10+0x08+0x01); CE adds EV_POWER (0x2000),
		/// giving 0x2139.
		/// </summary>
		internal static void SetEV_ALL()
		{
			if ( Platform == Platform.WinCE ) 
				Win32.EV_ALL = 0x2139 ;
			else
				Win32.EV_ALL = 0x139 ;

		}
		/// <summary>
		/// Read it right after the failing native call. The imports set SetLastError=true so that
		/// the marshaller keeps the value for Marshal.GetLastWin32Error.
		/// </summary>
		internal static int GetLastError()
		{
			// same method for XP and CE
			return Marshal.GetLastWin32Error() ;
		}

        #endregion internal static platform handling members

		#region  importing of win32 functions

		// CommPort control functions

        /// <summary>setting timeout parameters of the comm device</summary>
        /// <param name="handle">handle to com device</param>
        /// <param name="cto">pointer to timeout structure</param>

		internal static unsafe bool SetCommTimeouts(IntPtr handle, Win32.COMMTIMEOUTS * cto)
		{
			// same method for XP and CE
			if ( Platform == Platform.WinCE ) 
				return 0 != Win32.SetCommTimeoutsCE( handle, cto ) ;
			else
				return 0 != Win32.SetCommTimeoutsXP( handle, cto ) ;
			
		} // SetCommTimeouts
        /// <summary>setting line parameters of the comm device</summary>
        /// <param name="handle">handle to com device</param>
        /// <param name="dcb">pointer to dcb structure</param>

		internal static unsafe bool SetCommState(IntPtr handle, Win32.DCB * dcb)
		{
			// same method for XP and CE
			if ( Platform == Platform.WinCE ) 
				return 0 != Win32.SetCommStateCE( handle, dcb ) ;
			else
				return 0 != Win32.SetCommStateXP( handle, dcb ) ;

		} // SetCommState
		
        /// <summary>sets event mask</summary>
        /// <param name="handle">handle to com device</param>
        /// <param name="mask">event mask</param>
		internal static bool SetCommMask(IntPtr handle,int mask)
		{
			// same method for XP and CE
			if ( Platform == Platform.WinCE ) 
				return  0 != Win32.SetCommMaskCE( handle, mask ) ;
			else
				return 0 != Win32.SetCommMaskXP ( handle, mask ) ;
				
		} // SetCommMask
		
        /// <summary>sets the buffer sizes of the com port
        /// </summary>
        /// <param name="handle">handle to com device</param>
        /// <param name="dwInQueue">size of buffer</param>
        /// <param name="dwOutQueue">size of buffer</param>

		internal static bool SetupComm(IntPtr handle,int dwInQueue,int dwOutQueue)
		{
			// same method for XP and CE
			if ( Platform == Platform.WinCE ) 
				return 0 != Win32.SetupCommCE( handle, dwInQueue,dwOutQueue) ;
			else
				return 0 != Win32.SetupCommXP(handle,dwInQueue,dwOutQueue) ;
	
		} // SetupComm
        
        /// <summary>resets the dtr / rts / break / transmission  line of the com port
        /// <para>see separate documentation for EscapeCommFunction api</para></summary>
        /// <param name="handle">handle to com device</param>
        /// <param name="status">one of the constant as above</param>
        
		internal static bool EscapeCommFunction(IntPtr handle, int status)
		{
			// same method for XP and CE
			if ( Platform == Platform.WinCE ) 
				return 0 != Win32.EscapeCommFunctionCE( handle, status ) ;
			else
				return 0 != Win32.EscapeCommFunctionXP( handle, status ) ;
			
		} // EscapeCommFunction
        /// <summary>purges the buffer contents of the com port
        /// </summary>
        /// <param name="handle">handle to com device</param>
        /// <param name="status">one of the constant as above</param>

		internal static bool PurgeComm(IntPtr handle,int status)
		{
			// same method for XP and CE
			if ( Platform == Platform.WinCE ) 
				return 0 != Win32.PurgeCommCE( handle, status) ;

			else
				return 0 != Win32.PurgeCommXP( handle, status) ;

		} // PurgeComm
        /// <summary>retrieves the modem status lines of the com port
        /// </summary>
        /// <param name="handle">handle to com device</param>
        /// <param name="status">reference to the modemstatus</param>

		internal static bool GetCommModemStatus(IntPtr handle,ref int status)
		{
			// same method for XP and CE
			if ( Platform == Platform.WinCE ) 
				return 0 != Win32.GetCommModemStatusCE( handle, ref status) ;
			else
				return 0 != Win32.GetCommModemStatusXP( handle, ref status) ;

		} // GetCommModemStatus
        /// <summary>retrieves the current dcb structure of the com port
        /// </summary>
        /// <param name="handle">handle to com device</param>
        /// <param name="dcb">pointer to the dcb structure</param>
     
		internal static unsafe bool GetCommState(IntPtr handle,Win32.DCB * dcb)
		{
			// same method for XP and CE
			if ( Platform == Platform.WinCE ) 
				return 0 != Win32.GetCommStateCE( handle, dcb) ;
			else
				return 0 != Win32.GetCommStateXP( handle, dcb) ;

		} // GetCommState
        /// <summary>retrieves the current timeout structure of the com port
        /// </summary>
        /// <param name="handle">handle to com device</param>
        /// <param name="cto">pointer to the timeout structure</param>
     
		internal static unsafe bool GetCommTimeouts(IntPtr handle,Win32.COMMTIMEOUTS * cto)
		{
			// same method for XP and CE
			if ( Platform == Platform.WinCE ) 
				return 0 != Win32.GetCommTimeoutsCE( handle, cto) ;
			else
				return 0 != Win32.GetCommTimeoutsXP( handle, cto) ;

		} // GetCommTimeouts


		// CommPort Event and Buffer control functions


		internal static bool WaitCommEvent(IntPtr handle, ref int mask)
		{
			// Waits on the calling thread until an event in the current mask occurs. On CE a null
			// OVERLAPPED does this; the desktop handle is opened overlapped, so there a pending
			// wait is finished with GetOverlappedResult.
			unsafe 
			{
				if ( Platform == Platform.WinCE ) 
					// wait for event without overlapped ( as signal is implemented in xp as well as ce )
					return 0 != Win32.WaitCommEventCE( handle ,ref mask, (Win32.OVERLAPPED *) 0 );

				Win32.OVERLAPPED overlapped = new Win32.OVERLAPPED();
				int transferred = 0;
				if ( 0 != Win32.WaitCommEventXP( handle ,ref mask, &overlapped ) )
					return true;
				return GetLastError() == ERROR_IO_PENDING && GetOverlappedResult( handle, &overlapped, ref transferred, true );

			} // unsafe
		} // WaitCommEvent


		// Common serial device Read and Write methods


		internal static unsafe bool ReadFile(IntPtr handle, 
			byte* bytes_ptr, 				// note: pinning of the byte array has to be done outside!!!
			int numBytesToRead, 
			ref int numBytesRead, 
			Win32.OVERLAPPED * overlapped )
		{
			// bytes_ptr must point to pinned memory holding at least numBytesToRead bytes, because
			// the native call writes into it directly.
			unsafe
			{
				if ( Platform == Platform.WinCE ) 
				{
					Win32.GetLastError();
					return   0 != Win32.ReadFileCE(handle, bytes_ptr, numBytesToRead, ref numBytesRead, overlapped ) ;
				}
				else
					return   0 != Win32.ReadFileXP(handle, bytes_ptr, numBytesToRead, ref numBytesRead, overlapped ) ;
			}
		}


		internal static unsafe bool WriteFile(IntPtr handle, 
			byte[] bytes, 		// note: pinning of the byte array is done inside... as WriteFile will copy the element in any case
			int numBytesToWrite, 
			ref int numBytesWritten, 
			Win32.OVERLAPPED * overlapped)
		{
			// fixed pins bytes only until this method returns; for a null or empty array the
			// pointer is null. numBytesToWrite must not exceed bytes.Length.
			fixed(byte * bytes_ptr = bytes )
			{

				if ( Platform == Platform.WinCE )
				{
                    Win32.GetLastError();
					return 0 != Win32.WriteFileCE(handle, bytes_ptr, numBytesToWrite, ref numBytesWritten, overlapped ) ;

				}
				else
					return 0 !=  Win32.WriteFileXP(handle, bytes_ptr, numBytesToWrite, ref numBytesWritten, overlapped ) ;		
             			
			} // fixed

		} //  WriteFile


		// overlapped results are only available for XP
		internal static unsafe bool GetOverlappedResult(IntPtr handle, 
			Win32.OVERLAPPED * overlapped, 
			ref int bytesTransfered, 
			bool Wait)
		{
			// On CE this always returns false without calling native code. GetLastError then
			// reports whatever the previous call left, so overlapped completion can only be
			// collected on the desktop path.
			if ( Platform == Platform.WinCE )
				return false ;
			else
				return 0 != Win32.GetOverlappedResultXP(handle, overlapped, ref bytesTransfered, Wait ? 1 : 0 ) ;

		} // GetOverlappedResult



		// CreateFile - CloseHandle for opening and closing of serial devices

		internal static IntPtr CreateFile(string lpFileName, 
			int dwDesiredAccess, 
			int dwShareMode, 
			IntPtr securityAttrs, 
			int dwCreationDisposition, 
			int dwFlagsAndAttributes, 
			IntPtr hTemplateFile)
		{
			// Failure is signalled by INVALID_HANDLE_VALUE (-1), not IntPtr.Zero, so compare the
			// result with that.
			if ( Platform == Platform.WinCE )
				return Win32.CreateFileCE(lpFileName, dwDesiredAccess, dwShareMode, securityAttrs, dwCreationDisposition, dwFlagsAndAttributes, hTemplateFile) ;
			else
				return Win32.CreateFileXP(lpFileName, dwDesiredAccess, dwShareMode, securityAttrs, dwCreationDisposition, dwFlagsAndAttributes, hTemplateFile) ;

		} // CreateFile

		internal static bool CloseHandle(IntPtr handle)
		{
			if ( Platform == Platform.WinCE )
				return 0 != Win32.CloseHandleCE( handle ) ;
			else
				return 0 != Win32.CloseHandleXP( handle ) ;

		} // CloseHandle

		

		#region import statements


		// wait for event call from CE coredll
		[DllImport("coredll", EntryPoint="WaitCommEvent", SetLastError=true)]
		unsafe private static extern int WaitCommEventCE(IntPtr handle, ref int lpEvtMask, Win32.OVERLAPPED * lpOverlapped)  ;

		// wait for event call from XP kernel32.dll
		[DllImport("kernel32", EntryPoint="WaitCommEvent", SetLastError=true)]
		unsafe private static extern int WaitCommEventXP(IntPtr handle, ref int lpEvtMask, Win32.OVERLAPPED * lpOverlapped)  ;



		[DllImport("coredll", EntryPoint="ReadFile", SetLastError=true)]
		unsafe private static extern int ReadFileCE(IntPtr handle, 
											byte * bytes_ptr, 		// note: bytes has to be pinned outside...
											int numBytesToRead, 
											ref int numBytesRead, 
											Win32.OVERLAPPED * overlapped )  ;
		[DllImport("kernel32", EntryPoint="ReadFile", SetLastError=true)]
		unsafe private static extern int ReadFileXP(IntPtr handle, 
											byte * bytes_ptr, 		// note: bytes has to be pinned outside...
											int numBytesToRead, 
											ref int numBytesRead, 
											Win32.OVERLAPPED * overlapped )  ;

		[DllImport("coredll", EntryPoint="WriteFile", SetLastError=true)]
		unsafe private static extern int WriteFileCE(IntPtr handle, 
												 byte * bytes, 		// note: pinning of the byte array is done inside... as WriteFile will copy the element in any case
												 int numBytesToRead, 
												 ref int numBytesWritten, 
												 Win32.OVERLAPPED * overlapped)  ;
		[DllImport("kernel32", EntryPoint="WriteFile", SetLastError=true)]
		unsafe private static extern int WriteFileXP(IntPtr handle, 
			byte * bytes, 		// note: pinning of the byte array is done inside... as WriteFile will copy the element in any case
			int numBytesToWrite, 
			ref int numBytesWritten, 
			Win32.OVERLAPPED * overlapped)  ;


		

		/// <summary>
		/// The string is marshalled as UTF-16 for CreateFile on CE.
		/// </summary>
		[DllImport("coredll", EntryPoint="CreateFile", SetLastError=true, CharSet=CharSet.Unicode)]
		private static extern IntPtr CreateFileCE(string lpFileName, 
			int dwDesiredAccess, 
			int dwShareMode, 
			IntPtr securityAttrs, 
			int dwCreationDisposition, 
			int dwFlagsAndAttributes, 
			IntPtr hTemplateFile);
		/// <summary>
		/// CharSet.Auto picks the wide-character entry point on NT-based Windows.
		/// </summary>
		[DllImport("kernel32", EntryPoint="CreateFile", SetLastError=true, CharSet=CharSet.Auto)]
		private static extern IntPtr CreateFileXP(string lpFileName, 
			int dwDesiredAccess, 
			int dwShareMode, 
			IntPtr securityAttrs, 
			int dwCreationDisposition, 
			int dwFlagsAndAttributes, 
			IntPtr hTemplateFile);


		[DllImport("coredll", EntryPoint="CloseHandle", SetLastError=true)]
		private static extern Int32 CloseHandleCE (IntPtr handle);

		[DllImport("kernel32", EntryPoint="CloseHandle", SetLastError=true)]
		private static extern Int32 CloseHandleXP (IntPtr handle);



		/// <summary>
		/// Bound to oleaut32 only and not routed through Platform like the other imports.
		/// </summary>
		[DllImport("oleaut32.dll")]
		internal static extern int SysFreeString(IntPtr bstr);

		[DllImport("kernel32", EntryPoint="GetOverlappedResult", SetLastError=true)]
		unsafe private static extern Int32 GetOverlappedResultXP (IntPtr handle, Win32.OVERLAPPED * overlapped, ref int bytesTransfered, Int32 Wait);



		/// <summary>
		/// No SetLastError here, because it is used only as the platform probe in Platform.
		/// </summary>
		[DllImport("coredll", EntryPoint="GetTickCount")]
		static extern Int32 GetTickCountCE();

		[DllImport("coredll", EntryPoint="SetCommMask", SetLastError=true)]
		static extern Int32 SetCommMaskCE(IntPtr handle, Int32 dwEvtMask) ;
		[DllImport("kernel32", EntryPoint="SetCommMask", SetLastError=true)]
		static extern Int32 SetCommMaskXP(IntPtr handle, Int32 dwEvtMask) ;


		[DllImport("coredll", EntryPoint="SetCommTimeouts", SetLastError=true)]
		unsafe static extern Int32 SetCommTimeoutsCE(IntPtr handle, Win32.COMMTIMEOUTS * c);
		[DllImport("kernel32", EntryPoint="SetCommTimeouts", SetLastError=true)]
		unsafe static extern Int32 SetCommTimeoutsXP(IntPtr handle, Win32.COMMTIMEOUTS * c);

		[DllImport("coredll", EntryPoint="GetCommTimeouts", SetLastError=true)]
		unsafe static extern Int32 GetCommTimeoutsCE(IntPtr handle, Win32.COMMTIMEOUTS * c);
		[DllImport("kernel32", EntryPoint="GetCommTimeouts", SetLastError=true)]
		unsafe static extern Int32 GetCommTimeoutsXP(IntPtr handle, Win32.COMMTIMEOUTS * c);

		[DllImport("coredll", EntryPoint="GetCommState", SetLastError=true)]
		unsafe static extern Int32 GetCommStateCE(IntPtr handle, Win32.DCB * dcb);
		[DllImport("kernel32", EntryPoint="GetCommState", SetLastError=true)]
		unsafe static extern Int32 GetCommStateXP(IntPtr handle, Win32.DCB * dcb);


		[DllImport("coredll", EntryPoint="SetCommState", SetLastError=true)]
		unsafe static extern Int32 SetCommStateCE(IntPtr handle, Win32.DCB * dcb);

		[DllImport("kernel32", EntryPoint="SetCommState", SetLastError=true)]
		unsafe static extern Int32 SetCommStateXP(IntPtr handle, Win32.DCB * dcb);



		[DllImport("coredll", EntryPoint="SetupComm", SetLastError=true)]
		private static extern Int32 SetupCommCE(IntPtr handle, Int32 dwInQueue, Int32 dwOutQueue) ;
		[DllImport("kernel32", EntryPoint="SetupComm", SetLastError=true)]
		private static extern Int32 SetupCommXP(IntPtr handle, Int32 dwInQueue, Int32 dwOutQueue) ;



		[DllImport("coredll", EntryPoint="EscapeCommFunction", SetLastError=true)]
		static extern Int32 EscapeCommFunctionCE(IntPtr handle, Int32 status) ;
		[DllImport("kernel32", EntryPoint="EscapeCommFunction", SetLastError=true)]
		static extern Int32 EscapeCommFunctionXP(IntPtr handle, Int32 status) ;


		[DllImport("coredll", EntryPoint="PurgeComm", SetLastError=true)]
		static extern Int32 PurgeCommCE(IntPtr handle, Int32 flags);
		[DllImport("kernel32", EntryPoint="PurgeComm", SetLastError=true)]
		static extern Int32 PurgeCommXP(IntPtr handle, Int32 flags);



		[DllImport("coredll", EntryPoint="GetCommModemStatus", SetLastError=true)]
		unsafe static extern Int32 GetCommModemStatusCE(IntPtr handle, ref int status);
		[DllImport("kernel32", EntryPoint="GetCommModemStatus", SetLastError=true)]
		unsafe static extern Int32 GetCommModemStatusXP(IntPtr handle, ref int status);


	
		#endregion


		#endregion  importing of win32 functions
	} // class Win32
  #endregion *** 1.) WIN32 Api declarations and package globals ***

  #region *** 2.) parser class ***
	internal partial class SerialParser
	{
		#region byte / string conversion
		
		internal static string ByteArrayToString(byte[] byte_arr,int bytes_len)
		{

			char[] act_char_arr = new char[bytes_len];
			byte act_ch = (byte)0x00 ;
			for ( int i=0; i < bytes_len; ++i)
			{
				act_ch = byte_arr[i];
				/* avoid crash during conversion */
				act_char_arr[i] = ( act_ch == 0x00 ) ? (char)(0x100) : (char)act_ch ;
			}
			
			return new string( act_char_arr );
		} // ByteArrayToString
	

		/// <summary>
		/// Null gives an empty array. Each char keeps only its low byte, so U+0100 comes back as
		/// 0x00 and round-trips with ByteArrayToString; U+20AC becomes 0xAC.
		/// </summary>
		internal static byte[] StringToByteArray(string str)
		{
			int act_len = ( null == str ) ? 0 : str.Length ;
			char[] char_arr = ( null == str ) ? null : str.ToCharArray() ;
			byte[] byte_arr = new byte[ act_len ] ;
			char act_ch = (char) 0x00 ;
			for ( int i=0; i < act_len; ++i)
			{
				act_ch = char_arr[i];
				// The cast drops the high byte without an error in the default unchecked context.
				byte_arr[i] = (byte) act_ch ;
			}
			
			return byte_arr;

		} // StringToByteArray
		#endregion



		#region private debugging helper function
		
		private void m_throw( string msg )
		{
			throw new Exception( msg ) ;
		} /* m_throw */


		#endregion private debugging helper function

	} // class parser
  #endregion
}
