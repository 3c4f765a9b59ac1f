using System;

namespace Peldetix.Library.CE
{
	public class CEPorts
	{
		/// <summary>
		/// test ob com-Port schon vorhanden -> exception
		/// </summary>
		/// <param name="PortName">com1:</param>
		/// <returns></returns>
		public static bool PortIsValid(string PortName)
		{
			int hPort = -1;
			// Share mode 0 asks for exclusive access, so a port held open elsewhere fails to open
			// here.
			hPort = CEAPI.CreateFile(PortName, CEAPI.GENERIC_WRITE, 0, 0, CEAPI.OPEN_EXISTING, 0, 0);

			if (hPort == CEAPI.INVALID_HANDLE_VALUE)
			{
				// Only error code 55 yields false; any other failure to open throws.
				if (CEAPI.GetLastError() == 55)
				{
					return false;
				}
				else
				{
					Exception ex = new Exception("Failed to open port '" + PortName + "': " + Convert.ToString(CEAPI.GetLastError()));
					throw ex;
				}
			}

			// The handle is closed at once; this only checks the port.
			CEAPI.CloseHandle(hPort);
			return true;
		}

		/// <summary>
		/// test ob com-Port schon vorhanden (ohne Exception)
		/// </summary>
		/// <param name="PortName">com1:</param>
		/// <returns></returns>
		public static bool PortIsValidNoEx(string PortName)
		{
			int hPort = -1;
			hPort = CEAPI.CreateFile(PortName, CEAPI.GENERIC_WRITE, 0, 0, CEAPI.OPEN_EXISTING, 0, 0);

			if (hPort == CEAPI.INVALID_HANDLE_VALUE)
			{
				return false;
			}

			CEAPI.CloseHandle(hPort);
			return true;
		}

		/// <summary>
		/// Öffnet den Compoter und gibt ein handle zurück
		/// </summary>
		/// <param name="PortName">com1:</param>
		/// <returns></returns>
		public static int OpenPort(string PortName)
		{

			int hPort = -1;
			// Opened for reading and writing.
			hPort = CEAPI.CreateFile(PortName, CEAPI.GENERIC_READ | CEAPI.GENERIC_WRITE, 0, 0, CEAPI.OPEN_EXISTING, 0, 0);

			if (hPort == CEAPI.INVALID_HANDLE_VALUE)
			{
				Exception ex = new Exception("Failed to open port '" + PortName + "': " + Convert.ToString(CEAPI.GetLastError()));
				throw ex;

			}
			return hPort;
		}

		/// <summary>
		/// Schließt den gegebenen Hadle
		/// </summary>
		/// <param name="hPort"></param>
		public static void ClosePort(int hPort)
		{
			if (!CEAPI.CloseHandle(hPort))
			{
				Exception ex = new Exception("Unable to close port '" + hPort.ToString() + "': " + Convert.ToString(CEAPI.GetLastError()));
				throw ex;

			}
		}

		/// <summary>
		/// Liest ein Byte ein
		/// </summary>
		/// <param name="hPort"></param>
		/// <param name="nPortIndex"></param>
		/// <returns></returns>
		public static byte ReadPort(int hPort, int nPortIndex)
		{
			int nBytesRead = 0;
			byte[] Temp = new byte[1];

			// Each call seeks from the start to nPortIndex, so the handle's current position never
			// carries between calls.
			CEAPI.SetFilePointer(hPort, nPortIndex, IntPtr.Zero, CEAPI.FILE_BEGIN);
			if (!CEAPI.ReadFile(hPort, Temp, 1, ref nBytesRead, 0))
			{
				Exception ex = new Exception("Failed to read port '" + hPort.ToString() + "': " + Convert.ToString(CEAPI.GetLastError()));
				throw ex;

			}
			// A successful ReadFile that returns no byte still throws.
			if (nBytesRead != 1)
			{
				Exception ex = new Exception("BYTE block size specified but " + Convert.ToString(nBytesRead) + " bytes returned");
				throw ex;

			}
			return Temp[0];
		}

		/// <summary>
		/// Schreibt ein Byte
		/// </summary>
		/// <param name="hPort"></param>
		/// <param name="nPortIndex"></param>
        /// <param name="Value"></param>
		public static bool WritePort(int hPort, int nPortIndex, byte Value)
		{
			int nBytesWritten = 1;
            byte[] val = new byte[] { Value };

			CEAPI.SetFilePointer(hPort, nPortIndex, IntPtr.Zero, CEAPI.FILE_BEGIN);
            if (!CEAPI.WriteFile(hPort, val, 1, ref nBytesWritten, 0))
			{
				Exception ex = new Exception("Unable to write to port '" + hPort.ToString() + "': " + Convert.ToString(CEAPI.GetLastError()));
				throw ex;

			}
			// Returns true or throws; never returns false.
			return true;
		}

		/// <summary>
		/// Schreibt ein byte[]
		/// </summary>
		/// <param name="hPort"></param>
		/// <param name="Value"></param>
		/// <returns></returns>
		public static bool WritePort(int hPort, byte[] Value)
		{
			int nBytesWritten = 1;

			// The array is always written from offset 0.
			CEAPI.SetFilePointer(hPort, 0, IntPtr.Zero, CEAPI.FILE_BEGIN);
			if (!CEAPI.WriteFile(hPort, Value, Value.Length, ref nBytesWritten, 0))
			{
				Exception ex = new Exception("Unable to write to port '" + hPort.ToString() + "': " + Convert.ToString(CEAPI.GetLastError()));
				throw ex;
			}
			return (true);
		}
	}
}
