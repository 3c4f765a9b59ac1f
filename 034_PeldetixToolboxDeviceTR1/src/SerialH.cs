/*
 * Wraps a toolbox Serial port for a line-based command protocol. Any input still waiting is
 * discarded before a command is sent with a carriage-return terminator. Replies are collected byte
 * by byte until a byte below 16 arrives, and that byte is read as the status code. ExecCmd pairs
 * one send with one receive, while RecData can also be called alone to pick up a further reply.
 * Waits are polled in TimeSliceWait steps with Thread.Sleep, so the calls block the calling
 * thread.
 */
using System.Threading;

// raw serial interface
using System.Windows.Forms;
using System.IO.Ports;


namespace Peldetix.Toolbox.Device.TR1
{
	public class SerialH
	{
		/// <summary>
		/// RecData casts any reply byte below 16 to this type, including values not listed here; 13
		/// is the carriage return that also ends a reply.
		/// </summary>
		public enum GALDAVIK_Responds:int
		{
			GALDAVIK_Ok=1,
			GALDAVIK_Fail=2,
			GALDAVIK_Range=3,
			GALDAVIK_NoResult=4,
			GALDAVIK_Ovld=5,
			GALDAVIK_Calib=6,
			GALDAVIK_Terminator=13,
			GALDAVIK_ParityErr=14,
			GALDAVIK_Error=15,					// private use
			GALDAVIK_NoCom=16,
		}

		public Peldetix.Toolbox.Library.Communication.Serial _SerDrv;
		/// <summary>
		/// Default reply timeout in milliseconds, split into polls of TimeSliceWait milliseconds
		/// each.
		/// </summary>
		public int TimeOutRecData=100;
		public int TimeSliceWait=10;
		public char Term='\r';

		public SerialH(Peldetix.Toolbox.Library.Communication.Serial ser)
		{
			_SerDrv=ser;
		}

		/// <summary>
		/// Drops bytes already waiting so that a stale reply is not read as the answer to the next
		/// command; errors are swallowed.
		/// </summary>
		public void ClearReadBuffer()
		{
			try
			{
				if (_SerDrv.BytesToRead!=0)
						_SerDrv.ReadExisting();
			}
			catch
			{}
		}

		/// <summary>
		/// This overload puts the address byte in front as a character and appends no terminator.
		/// </summary>
		public void SendCmd(byte adr, string data)
		{
			ClearReadBuffer();
			if (_SerDrv.IsOpen)
				_SerDrv.Write(((char)adr).ToString()+data);
		}

		public void SendCmd(string Cmd)
		{
			ClearReadBuffer();
			if (_SerDrv.IsOpen)
				_SerDrv.Write(Cmd+Term);
		}

		public GALDAVIK_Responds ExecCmd(string CmdSend, out string Resp)
		{
			return ExecCmd(CmdSend, out Resp, TimeOutRecData);
		}

		public GALDAVIK_Responds ExecCmd(string CmdSend)
		{
			string dummy;
			return ExecCmd(CmdSend, out dummy, TimeOutRecData);
		}

		public GALDAVIK_Responds ExecCmd(string CmdSend, out string Resp, int TimeOut)
		{
			SendCmd(CmdSend);
			return RecData(out Resp, TimeOut);
		}

		public GALDAVIK_Responds RecData(out string t)
		{
			return RecData(out t, TimeOutRecData);
		}

		/// <summary>
		/// The wait budget counts only idle polls and is not reset when bytes arrive: 100 ms with
		/// 10 ms slices allows 10 empty polls before the timeout, and a timeout shorter than one
		/// slice still allows one. Each byte is appended to t except 254, which marks a parity
		/// error and adds "?". The first byte below 16 becomes the status and ends the loop.
		/// </summary>
		public GALDAVIK_Responds RecData(out string t, int TimeOut)
		{
			char c=(char) 0xFF;
			int TimeCnt;
			bool Parity=false;
			GALDAVIK_Responds responseCode = GALDAVIK_Responds.GALDAVIK_Error;

			TimeCnt=TimeOut/TimeSliceWait;	// calc number of waits
			if (TimeCnt==0) TimeCnt=1;
			Parity=false;

			try 
			{
				// t is assigned before every return, so callers get text and never null.
				t="";
				if (!_SerDrv.IsOpen)
				{
					t="NoCom";
					return GALDAVIK_Responds.GALDAVIK_NoCom;
				}

				do 
				{
					if (_SerDrv.BytesToRead>0)
					{
						c = (char)_SerDrv.ReadByte();
						if (c<(char)16)
							responseCode=(GALDAVIK_Responds)c;
						else if (c==(char)254)	//Parity
						{
							Parity=true;
							t+="?";
						}
						else
							t += (char) c;					
					}
					else
					{
						if (TimeCnt==0)	// time out .... clean line an return with error
						{
							// clean line
							_SerDrv.ReadExisting();
							// On timeout the remaining input is discarded, and the text gathered
							// so far stays in t.
							return GALDAVIK_Responds.GALDAVIK_Error;
						}
						TimeCnt--;
						c=(char) 0xFF;
						Thread.Sleep(TimeSliceWait);				// data not ready
					}
				} while (c>=(char)16);

				// Bytes after the status byte are discarded, and a parity mark takes precedence
				// over the received status.
				_SerDrv.ReadExisting();
				if (Parity)
					return GALDAVIK_Responds.GALDAVIK_ParityErr;
				else
					return responseCode;
			}
			catch 
			{
				t="Fail";
				return GALDAVIK_Responds.GALDAVIK_Error;
			}
		}

		public bool IsOpen
		{
			get { return _SerDrv.IsOpen; }
		}
	}
}
