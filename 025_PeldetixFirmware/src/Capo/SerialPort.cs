using System;

using Peldetix.Library.CE.SerialPort;


namespace Peldetix.Firmware.Capo
{
    /// <summary>
    /// Serielle Schnittstelle der Firmware; Startup TESTBOARD prüft damit den Druckeranschluss.
    /// </summary>
    public class SerialPort : Peldetix.Library.CE.SerialPort.SerialPort
	{
		public SerialPort(Peldetix.Library.CE.SerialPort.ISerialPortProvider Provider) : 
			base(Provider)
		{
		}
    }
}
