/*
 * Base for units addressed over the serial bus through SerP. A unit's address is combined with
 * fixed high nibbles to form its send address and the three reply codes that end a command.
 * CmdExecute sends the derived class's WRMuxCommand when the unit is present and has pending work,
 * gathers the reply text in sbInBuffer and sets boolWorking and boolResultOK, which callers poll.
 * QueryExecResp and QueryDin parse identification and input or jumper replies into FW, HW, SN, Din
 * and Jumper.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;

namespace Peldetix.Library.CE.SerialPort.WR
{
	public abstract class WRMUXUnit
	{
		/// <summary>
		/// Both CmdExecute and QueryDin do nothing while this is false.
		/// </summary>
		public bool boolPresent = false;
		public bool boolWorking = false;
		public bool boolResultOK = false;
		public char cAdr;
		public byte bAdr;
		public byte RecOk;
		public byte RecFail;
		public byte RecRange;
		public byte SndAdr;
		/// <summary>
		/// Timeouts counted by CmdExecute; past 3 the pending command is dropped.
		/// </summary>
		public byte ErrCnt;
		public int ExecTimeOut = 250;

		public int SN = 0;

		[FlagsAttribute]
		public enum eInputDin
		{
			Di2 = 1,
			Di3 = 2,
			Di4 = 4,
			TC1 = 8,
			TC2 = 0x10
		}

		[FlagsAttribute]
		public enum eJumper
		{
			Jp1 = 1,
			Jp2 = 2,
			Jp3 = 4,
			Jp4 = 8,
			Jp5 = 0x10,
			Jp6 = 0x20
		}

		/// <summary>
		/// Space-separated names of the set flags, or "- " when none is set.
		/// </summary>
		public static string DinString(eInputDin j)
		{
			StringBuilder sb = new StringBuilder();
			if (j == 0) sb.Append("- ");
			if ((j & eInputDin.Di2) != 0) sb.Append("Di2 ");
			if ((j & eInputDin.Di3) != 0) sb.Append("Di3 ");
			if ((j & eInputDin.Di4) != 0) sb.Append("Di4 ");
			if ((j & eInputDin.TC1) != 0) sb.Append("TC1 ");
			if ((j & eInputDin.TC2) != 0) sb.Append("TC2 ");
			return sb.ToString();
		}

		public static string JumperString(eJumper j)
		{
			StringBuilder sb = new StringBuilder();
			if (j == 0) sb.Append("- ");
			// Jp1 is printed as "Protect", not by its name.
			if ((j & eJumper.Jp1) != 0) sb.Append("Protect ");
			if ((j & eJumper.Jp2) != 0) sb.Append("Jp2 ");
			if ((j & eJumper.Jp3) != 0) sb.Append("Jp3 ");
			if ((j & eJumper.Jp4) != 0) sb.Append("Jp4 ");
			if ((j & eJumper.Jp5) != 0) sb.Append("Jp5 ");
			if ((j & eJumper.Jp6) != 0) sb.Append("Jp6 ");
			return sb.ToString();
		}

		public class RANVers
		{
			public string Name;
			public string RAN;
			string _Vers;
			float _fVers;
			public string Vers {
				get
				{
					return _Vers;
				}
				// Also sets fVers from the text in invariant culture, so "1.05" gives 1.05f; text
				// that fails to parse gives 0.
				set
				{
					_Vers = value;

					try
					{
						fVers = Convert.ToSingle(Vers, System.Globalization.CultureInfo.InvariantCulture);
					}
					catch
					{
						fVers = 0.00f;
					}
				}
			}
			public float fVers {
				get
				{
					return _fVers;
				}
				set
				{
					_fVers = value;
				}
			}
			public RANVers()
			{
				Clear();
			}
			public string ToStringShort()
			{
				return string.Format("{0}-{1}", RAN, Vers);
			}
			public override string ToString()
			{
				return string.Format("{0},{1}-{2}", Name,RAN, Vers);
			}
			public void Clear()
			{
				RAN = "";
				Vers = "0.00";
				Name = "";
			}
		}

		public RANVers FW = new RANVers();
		public RANVers HW = new RANVers();

		public eInputDin Din;
		public eJumper Jumper;

		public StringBuilder sbInBuffer = new StringBuilder();
		public WRMUXUnit(char A, byte Adr)
		{
			cAdr = A;
			FW.Clear();
			HW.Clear();
			SN = 0;
			// For Adr = 1: RecOk 0xF1, RecFail 0xE1, RecRange 0xD1, SndAdr 0xC1.
			RecOk = (byte)(Adr | 0xf0);
			RecFail = (byte)(Adr | 0xe0);
			RecRange = (byte)(Adr | 0xd0);
			SndAdr = (byte)(Adr | 0xC0);

			QueryCmd = new byte[3];
			QueryCmd[0] = SndAdr;
			QueryCmd[1] = (byte)'?';
			QueryCmd[2] = Term;
			
			WRMuxQueryInputs = new byte[3];
			WRMuxQueryInputs[0] = SndAdr;
			WRMuxQueryInputs[1] = (byte)'$';
			WRMuxQueryInputs[2] = Term;
		}

		/// <summary>
		/// Clears FW and HW first, then parses only a reply whose first character is the unit's
		/// letter. It returns true only for a null or empty reply; a parsed reply and one that
		/// throws both return false.
		/// </summary>
		public bool QueryExecResp(string resp)
		{
			try
			{
				this.HW.Clear();
				this.FW.Clear();

				if (string.IsNullOrEmpty(resp)) return true;

				if (resp[0] == cAdr)
				{
					{
						// Comma fields: 1 serial number, 2 to 4 firmware name, RAN and version, 5
						// and 6 hardware RAN and version, 7 inputs, 8 jumpers; an exception
						// partway leaves earlier fields set.
						string[] sp = resp.ToString().Split(',');
						SN = Convert.ToInt32(sp[1]);
						FW.Name = sp[2];
						FW.RAN = sp[3];
						FW.Vers = sp[4];
						HW.Name = "MUX Ctlr";
						HW.RAN = sp[5];
						HW.Vers = sp[6];
						Din = (eInputDin)(Convert.ToInt32(sp[7]) & 0x3F);
						Jumper = (eJumper)(Convert.ToInt32(sp[8]) & 0x3F);
					}

				}
			}
			catch
			{
				return false;
			}

			return false;
		}

		public bool SomeThingToDo
		{
			get
			{
				return ax;
			}
			set
			{
				ax = value;
			}
		}
		private bool ax = false;

		public abstract byte[] WRMuxCommand {
			get;
		}

		public bool CmdExecute(SerP _port)
		{
			if (boolPresent && SomeThingToDo)
			{
				sbInBuffer.Length = 0;
				int TimeOut = ExecTimeOut;
				byte[] cmd = WRMuxCommand;
				// Drops stale input first; SerP still passes interrupt codes found in it to
				// CheckByte.
				_port.ReadExisting();
				_port.Write(cmd);
				int inRx;
				do
				{
					if (_port.BytesToRead == 0)
					{
						Thread.Sleep(5);
						// Only idle time counts: each empty poll takes 5, so ExecTimeOut 250
						// allows about 50 empty polls.
						TimeOut -= 5;
						inRx = -1;
					}
					else
					{
						// SerP.ReadByte hands every byte to CheckByte, so interrupt codes arriving
						// during the reply are still handled; bytes of 0x80 and above other than
						// the reply codes are not added to the text.
						inRx = _port.ReadByte();
						if (inRx == RecRange)
							sbInBuffer.Append("*21 MuxError Range");
						else if (inRx == RecFail)
							sbInBuffer.Append("*22 MuxError Fail");
						else if (inRx < 0x80)
							sbInBuffer.Append((char)inRx);
					}
					if (TimeOut < 0) break;
				} while (inRx != RecOk && inRx != RecFail && inRx != RecRange);

				// Any reply code ends the command; only RecOk counts as success, and true here
				// means a reply code arrived.
				if (inRx == RecOk || inRx == RecFail || inRx == RecRange)
				{
					SomeThingToDo = false;
					boolWorking = false;
					boolResultOK = inRx == RecOk;
					return true;
				}
				// After more than three timeouts the command is dropped with a failed result;
				// ErrCnt stays at 3, so while it holds that value any further timeout drops the
				// command too.
				ErrCnt += 1;
				if (ErrCnt > 3)
				{
					ErrCnt = 3;
					SomeThingToDo = false;
					boolResultOK = false;
					boolWorking = false;
				}
				return false;
			}
			return false;
		}

		public byte[] QueryCmd;
		public byte[] WRMuxQueryInputs;
		public const byte Term = 0xd;

		public bool QueryDin(SerP _port)
		{
			// Needs a present unit with firmware 1.05 or later; otherwise it waits 10 ms and
			// reports no change.
			if (!boolPresent || FW.fVers < 1.05f)
			{
				System.Threading.Thread.Sleep(10);
				return false;
			}
			_port.ReadExisting();
			_port.Write(WRMuxQueryInputs);
			System.Threading.Thread.Sleep(10);
			string resp = _port.ReadExisting();
			// Expects two data bytes followed by RecOk and reads both through a 0x3F mask; returns
			// true only when inputs or jumpers differ from the stored values.
			if (resp.Length > 2 && resp[2] == RecOk)
			{
				eInputDin newDin = (eInputDin)(resp[0] & 0x3F);
				eJumper newJ = (eJumper)(resp[1] & 0x3F);
				bool bChanged = newDin != Din || !(newJ == Jumper);
				Din = newDin;
				Jumper = newJ;
				return bChanged;
			}
			return false;
		}
		
		public override string ToString()
		{
			return base.ToString() + cAdr +","+ boolPresent;
		}
	}
}
