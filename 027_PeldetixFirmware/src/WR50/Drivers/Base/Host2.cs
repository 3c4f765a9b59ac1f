/*
 * Opens one serial host port at construction and writes text lines to it. The constructor chooses
 * either 9600 baud with XOn/XOff or 38400 baud without handshake, opens the port, and records
 * whether it opened. When the port did not open, because the number was -1 or any setup step
 * threw, every other method does nothing or reports no data.
 */
using System;
using System.Text;
using Peldetix.Library.CE.SerialPort;
using Peldetix.Library.CE.SerialPort.WR;
using Peldetix.Firmware.WR50.Drivers;
using Parity = System.IO.Ports.Parity;
using StopBits = System.IO.Ports.StopBits;
using Handshake = System.IO.Ports.Handshake;



namespace Peldetix.Firmware.WR50.Drivers.Base
{
    public class Host2
    {
        /// <summary>
        /// Becomes true only after Open succeeds, and it is never reset afterwards.
        /// </summary>
        private bool _PortOpen;
        /// <summary>
        /// Liefert true, wenn der Port vom Device geöffnet wird.
        /// </summary>
        public bool IsPortOpen()
        {
            return _PortOpen;
        }

		private SerialPort _portHost;
        /// <summary>
        /// Der neue Serielle Port vom Device, mit einem kleinen Puffer.
        /// </summary>
        public SerialPort PortHost { get { return _portHost; } }

		SerialPortMessageProvider provider;
		static char[] delimiterChars = { '\r', '\n' };

		StringBuilder sb = new StringBuilder(128);
		/// <summary>
		/// Serialises WriteLine calls so that lines from different threads are not interleaved on
		/// the port.
		/// </summary>
		object mutex=new object();


		public Host2(int ComPort, bool Seba)
		{
			InitializeSerialPort(ComPort,Seba);
        }
        private void InitializeSerialPort(int ComPort, bool Seba)
        {
			if (ComPort == -1) return;


			try
			{
				provider = new SerialPortMessageProvider();

				_portHost = new SerialPort(provider);
				_portHost.ComPort = ComPort;
				// Seba selects 9600 baud with software flow control. Otherwise the port runs at
				// 38400 baud with no handshake.
				if (Seba)
				{
					_portHost.BaudRate = 9600;
					_portHost.Parity = Parity.None;
					_portHost.DataBits = 8;
					_portHost.StopBits = StopBits.One;
					_portHost.Handshake = Handshake.XOnXOff;
				}
				else
				{
					_portHost.BaudRate = 38400;
					_portHost.Parity = Parity.None;
					_portHost.DataBits = 8;
					_portHost.StopBits = StopBits.One;
					_portHost.Handshake = Handshake.None;
				}
				// The provider is re-read from the port, so the buffer settings below apply to the
				// instance the port actually uses.
				provider = (SerialPortMessageProvider)_portHost._provider;

				provider.SerPort.Encoding = Encoding.UTF8;


				provider._port.ReadTimeout = -1;
				provider._port.ReadBufferSize = 8192;
				provider._port.WriteBufferSize = 16384;



				_portHost.Open();
				_PortOpen = provider.SerPort.IsOpen;
			}
			catch
			{
			}
        }

		/// <summary>
		/// Returns false rather than throwing when the port is not open.
		/// </summary>
		public bool HasData()
		{
			if (_PortOpen)
			{
				return (provider._port.BytesToRead > 0);
			}
			return false;
		}

		public int InBufferSize()
		{
			if (_PortOpen)
			{
				return (provider._port.BytesToRead);
			}
			return 0;
		}

        /// <summary>
        /// Data is split on CR and LF, and each non-empty piece is sent followed by CR LF. For
        /// example, "A\r\n\r\nB" sends "A\r\n" then "B\r\n", so blank lines are dropped. The Ω sign
        /// becomes "Ohm" and μ becomes 'u'.
        /// </summary>
        public void WriteLine(string Data)
        {
			if (_PortOpen)
			{
				lock (mutex)
				{
					string[] words = Data.Split(delimiterChars);
					// Because the try encloses the whole loop, the first failed write abandons the
					// remaining pieces without any error reaching the caller.
					try
					{

						foreach (string s in words)
						{
							if (!string.IsNullOrEmpty(s))
							{
								_portHost.Write(s.TrimEnd(delimiterChars).Replace("Ω", "Ohm").Replace('μ', 'u'));
								_portHost.Write("\r");
								_portHost.Write("\n");
							}
						}
					}
					catch
					{
					}
				}
            }
        }
    }
}
