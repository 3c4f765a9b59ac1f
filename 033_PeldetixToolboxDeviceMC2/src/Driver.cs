/*
 * Supplies the fixed serial-line settings that the legacy driver base reads for this device: 19200
 * baud, 8 data bits, no parity, one stop bit, and carriage-return termination.
 */
using System.IO.Ports;

using Peldetix.Toolbox.Library;
using Peldetix.Toolbox.Library.Legacy;


namespace Peldetix.Toolbox.Device.MC2
{
	public class Driver : LegacyDriver
	{
		#region Public Properties
		protected override string DriverClassName
		{
			get
			{
				return "MC2.Driver";
			}
		}

		protected override int BaudRate
		{
			get
			{
				// The device and the host must use the same value here, because the framing
				// settings below only work when the speeds agree.
				return 19200;
			}
		}

		protected override byte Parity
		{
			get
			{
				return 0; //None
			}
		}

		protected override byte DataBits
		{
			get
			{
				return 8;
			}
		}

		protected override float StopBits
		{
			get
			{
				return 1f;
			}
		}

		protected override byte Protocol
		{
			get
			{
				return 0; //No Protocol
			}
		}

		protected override int Termination
		{
			get
			{
				// The value is returned as the numeric character code, not as a char or a string.
				return 13; //CR
			}
		}

		protected override int ReadTimeout
		{
			get
			{
				return 5000;
			}
		}
		#endregion
	}
}
