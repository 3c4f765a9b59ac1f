/*
 * Opens a handle to the DIO1: port on construction, passes each byte read or write at a port index
 * through that handle, and closes it in the finalizer.
 */
using System;
using Peldetix.Library.CE;

namespace Peldetix.Firmware.WR50.BaseDrivers
{
	/// <summary>
	/// Zugriff auf den Treiber der digitalen I/O-Ports.
	/// </summary>
	public class DigitalIO
	{
		private const string PORT_NAME = "DIO1:";
		private Int32 _hPort;

		public DigitalIO()
		{
			OpenPort();
		}

		~DigitalIO()
		{
			ClosePort();
		}

		public bool IsPortAvailable()
		{
			// Checks the port name, not the handle held in _hPort.
			return CEPorts.PortIsValid(PORT_NAME);
		}

		public byte ReadPort(Int32 nPortIndex)
		{
			return CEPorts.ReadPort(_hPort, nPortIndex);
		}

		public bool WritePort(Int32 nPortIndex, Byte Value)
		{
			return CEPorts.WritePort(_hPort, nPortIndex, Value);
		}

		private void OpenPort()
		{
			_hPort = CEPorts.OpenPort(PORT_NAME);
		}

		private void ClosePort()
		{
			CEPorts.ClosePort(_hPort);
			_hPort = 0;
		}


	}
}
