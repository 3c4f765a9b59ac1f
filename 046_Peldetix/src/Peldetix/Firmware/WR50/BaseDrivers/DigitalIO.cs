/*
 * Holds one handle to the DIO1: device, opened in the constructor and closed in the finalizer.
 * Single-byte reads and writes at a given index go through CEPorts on that shared handle, so they
 * work only between construction and finalization.
 */
using System;
using Peldetix.Library.CE;

namespace Peldetix.Firmware.WR50.BaseDrivers
{
	/// <summary>
	/// WR50 Digital I/O board driver.
	/// </summary>

	public class DigitalIO
	{

        #region Private Declarations

        private const string PORT_NAME = "DIO1:";
		// -- handle to open port
		private Int32 _hPort = 0;

		#endregion


		#region Constructors

		public DigitalIO()
		{
			// CEPorts.OpenPort throws when the device cannot be opened, so construction fails
			// instead of leaving a zero handle.
			OpenPort();
		}

		#endregion


		#region Destructors

		~DigitalIO()
		{
			ClosePort();
		}

		#endregion


		#region Privates

		private void ClosePort()
		{
			// -- attempt to close the port
			CEPorts.ClosePort(this._hPort);

			// -- reset the handle
			this._hPort = 0;
		}

		private void OpenPort()
		{
			// -- open the port
			this._hPort = CEPorts.OpenPort(PORT_NAME);
		}

		#endregion


        #region Publics

        public bool IsPortAvailable()
        {
            return CEPorts.PortIsValid(PORT_NAME);
        }

        public byte ReadPort(Int32 nPortIndex)
        {
            // CEPorts seeks to nPortIndex, then reads exactly one byte, throwing on any other
            // count.
            return CEPorts.ReadPort(_hPort, nPortIndex);
        }

        public bool WritePort(Int32 nPortIndex, byte Value)
        {
            return CEPorts.WritePort(_hPort, nPortIndex, Value);
        }      
        #endregion

	}

}
