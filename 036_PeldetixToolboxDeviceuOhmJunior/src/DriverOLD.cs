/*
 * Supplies the fixed serial-link settings that the legacy driver base reads through overridden
 * properties: driver class name, baud rate, parity, data bits, stop bits, protocol, termination
 * and read timeout.
 */
using Peldetix.Toolbox.Device.uOhmJunior.Resources;
using Peldetix.Toolbox.Library.Legacy;

namespace Peldetix.Toolbox.Device.uOhmJunior
{
	public class DriverOLD : LegacyDriver
	{
        protected override string DriverClassName
        {
            get { return "uOhmJunior.Driver"; }
        }

        /// <summary>
        /// Every getter here returns a constant, giving 19200 baud with 8 data bits and 1 stop bit.
        /// </summary>
        protected override int BaudRate
        {
            get { return 19200; }
        }

        protected override byte Parity
        {
            get { return 0; }
        }

        protected override byte DataBits
        {
            get { return 8; }
        }

        protected override float StopBits
        {
            get { return 1; }
        }

        protected override byte Protocol
        {
            get { return 0; }
        }

        protected override int Termination
        {
            get { return 13; }
        }

        protected override int ReadTimeout
        {
            get { return 5000; }
        }
	}
}
