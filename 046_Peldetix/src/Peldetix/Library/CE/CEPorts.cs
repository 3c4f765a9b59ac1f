using System;

namespace Peldetix.Library.CE
{
	public class CEPorts
	{
		public static void ClosePort(Int32 hPort)
		{
			// -- close the port
			if(!CEAPI.CloseHandle(hPort))
			{
				// -- throw exception
				Exception e = new Exception("Unable to close port '" + hPort.ToString() +
					"': " + System.Convert.ToString(CEAPI.GetLastError()));
				// -- throw it
				throw(e);
			}
		}

		/// <summary>
		/// Opens for reading and writing with share mode 0, so another open of the same device can
		/// fail while this handle is held. A failure throws with the last error code.
		/// </summary>
		public static Int32 OpenPort(string PortName)
		{
			// -- local storage
			Int32 hPort = CEAPI.INVALID_HANDLE_VALUE;

			// -- open the port
			hPort = CEAPI.CreateFile(PortName, CEAPI.GENERIC_READ | CEAPI.GENERIC_WRITE, 0, 0, CEAPI.OPEN_EXISTING, 0 , 0);

			// -- was an error encountered
			if(hPort == CEAPI.INVALID_HANDLE_VALUE)
			{
				// -- throw exception
				Exception e = new Exception("Failed to open port '" + PortName +
					"': " + System.Convert.ToString(CEAPI.GetLastError()));
				// -- throw it
				throw(e);
			}
			else
                return hPort;
            
		}

        /// <summary>
        /// Probes by opening for write and closing the handle at once. Error 55 gives false, and
        /// any other open failure throws.
        /// </summary>
        public static bool PortIsValid(string PortName)
		{
			// -- local storage
			Int32 hPort = CEAPI.INVALID_HANDLE_VALUE;

			// -- open the port
			hPort = CEAPI.CreateFile(PortName, CEAPI.GENERIC_WRITE, 0, 0, CEAPI.OPEN_EXISTING, 0 , 0);

			// -- was an error encountered
			if(hPort == CEAPI.INVALID_HANDLE_VALUE)
			{
				// -- ignore ERROR_BAD_NET_NAME
				if(CEAPI.GetLastError() == 55)
					// -- return failure
					return false;

				// -- throw exception
				Exception e = new Exception("Failed to open port '" + PortName +
					"': " + System.Convert.ToString(CEAPI.GetLastError()));
				// -- throw it
				throw(e);
			}
			else
			{
				// -- close the port
				CEAPI.CloseHandle(hPort);

				// -- return success
				return true;
			}

		}

        public static byte ReadPort(Int32 hPort, Int32 nPortIndex)
		{
			// -- local storage
			Int32 lpNumberOfBytesRead = 0;
			// Reads one byte per call. Any count other than exactly one throws instead of
			// returning the buffer's initial zero.
			Byte[] Buffer = new Byte[1];

			// -- seek
			CEAPI.SetFilePointer(hPort, nPortIndex, IntPtr.Zero, 0);

			// -- read port
			if(!CEAPI.ReadFile(hPort, Buffer, 1, ref lpNumberOfBytesRead, 0))
			{
				// -- throw exception
				Exception e = new Exception("Failed to read port '" + hPort.ToString() +
					"': " + System.Convert.ToString(CEAPI.GetLastError()));
				// -- throw it
				throw(e);
			}

			// -- truncation
			if(lpNumberOfBytesRead != 1)
			{
				// -- throw exception
				Exception e = new Exception("BYTE block size specified but " + 
					System.Convert.ToString(lpNumberOfBytesRead) + 
					" bytes returned");
				// -- throw it
				throw(e);
			}
			else
				return Buffer[0];
		}

		/// <summary>
		/// Returns true on success and throws on every failure, so it never returns false.
		/// </summary>
		public static bool WritePort(Int32 hPort, Int32 nPortIndex, byte Value)
		{
			// -- local storage
			Int32 nNumberOfBytesWritten = 1;
			Byte[] Buffer = {Value};

			// -- seek
			CEAPI.SetFilePointer(hPort, nPortIndex, IntPtr.Zero, 0);

			// -- write port
			if(!CEAPI.WriteFile(hPort, Buffer, 1, ref nNumberOfBytesWritten, 0))
			{
				// -- throw exception
				Exception e = new Exception("Unable to write to port '" + hPort.ToString() + 
					"': " + System.Convert.ToString(CEAPI.GetLastError()));
				// -- throw it
				throw(e);
			}

			return true;

		}
	}
}
