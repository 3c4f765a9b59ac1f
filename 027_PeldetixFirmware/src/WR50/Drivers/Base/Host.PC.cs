/*
 * Wraps an optional serial link to a PC host. The constructor reads the port number and line
 * settings from Config, opens the port, and records in _PortOpen whether it can be used. Every
 * public read and write checks that flag first. If the port number is 0, Open fails or setup
 * throws, these calls return empty or zero, or do nothing.
 */
using System;
using Peldetix.Library.CE.SerialPort;

namespace Peldetix.Firmware.WR50.Drivers.Base
{
	public class HostXX
	{
		private	bool			_PortOpen = false;
		private	SerialPort		_portHost;

		public HostXX()
		{
			InitializeSerialPort();
		}

		private void InitializeSerialPort()
		{
			try{
				Config cfg			= Config.GetInstance();
				int    iComPortPC	= cfg.ComPortPC;
				// A port number of 0 turns the link off, and no SerialPort is created.
				_PortOpen			= (iComPortPC != 0);
				if(_PortOpen)
				{
					_portHost					= new SerialPort(new SerialPortStandardProvider());
					_portHost.ComPort			= iComPortPC;
					// When bDranoniaMR50 is set, the port runs at 9600 baud with hardware flow
					// control; otherwise it runs at 38400 baud with no handshake. Both use 8 data
					// bits, no parity and one stop bit.
					if (cfg.bDranoniaMR50)
					{
						_portHost.BaudRate          = 9600;
						_portHost.Parity            = SerialParity.None;
						_portHost.DataBits          = 8;
						_portHost.StopBits          = SerialStopBits.One;
						_portHost.Handshake         = SerialHandshake.HardwareFlow;
					}
					else
					{
						_portHost.BaudRate          = 38400;
						_portHost.Parity            = SerialParity.None;
						_portHost.DataBits          = 8;
						_portHost.StopBits          = SerialStopBits.One;
						_portHost.Handshake         = SerialHandshake.None;
					}

					if( _portHost.Open()==false)
						_PortOpen = false;
				}
			}
			catch
			{
				_PortOpen = false;
			}
		}

		public bool HasData()
		{
			if(!_PortOpen) return false;
			return _portHost.InBufferCount>0;
		}
		public int InBufferSize()
		{
			if(!_PortOpen) return 0;
			return _portHost.InBufferCount;
		}

		public string ReadLine()
		{
			if(!_PortOpen) return string.Empty;
			return _portHost.ReadLineLF(200);
		}
			
		public void WriteLine(string Data)
		{
			if(!_PortOpen) return;
			// Splitting on CR and LF turns "a\r\nb" into "a", "" and "b". Empty pieces are
			// skipped, so each non-empty line goes out once, ending in CR LF.
			char[] splitChars = new char[] {'\r', '\n'};
			string[] arrayS = Data.Split(splitChars);
			foreach(string sLine in arrayS)
			{
				if(!string.IsNullOrEmpty(sLine))
				{
					// The sign Ω is sent as "Ohm" and μ is sent as "u".
					_portHost.Write(sLine.TrimEnd(splitChars).Replace("Ω", "Ohm").Replace('μ', 'u'));
					_portHost.Write("\r");
					_portHost.Write("\n");
				}
			}
		}

		public void WriteLine(params object[] Parameter)
		{
			if(!_PortOpen) return;
			string sOutPutParameter = string.Empty;
			// Null arguments are dropped, and each other value is followed by one space, so (1,
			// null, "V") sends the single line "1 V ".
			foreach(object o in Parameter) if(o!=null){ sOutPutParameter += o.ToString()+" ";}
			WriteLine(sOutPutParameter);
		}

		protected bool IsPortOpen()
		{
			return _PortOpen;
		}

		protected void ClearBuffer()
		{
			if(!_PortOpen) return;
			_portHost.ClearBuffers();
		}
	}

}
