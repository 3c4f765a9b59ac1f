using System;
using System.Text;
using Peldetix.Library.CE;
using Peldetix.Library.CE.Res;
using Peldetix.Library.CE.Misc;

namespace Peldetix.Library.CE.DeviceControl
{
	/// <summary>
	/// Liste von TriggerReadMessage-Bits (1Fxx0000)
	/// </summary>
	public class BoolFlagGroup
	{
		/// <summary>
		/// Ergebnis von ScanBits. ResetError (Name der CT1-Firmware) ist Error: ein Fehler-Flag
		/// ist gesetzt und muss mit ErrorResetCode quittiert werden. None: keine Auswertung
		/// (z. B. falsche Länge, vom Aufrufer geliefert).
		/// </summary>
		public enum eScanResponse { InvalidData, Error, ok, None, ResetError = Error, Ok = ok };

		private uint MaskError;
		private uint MaskWarning;

		private BoolFlag[] _grp;

		public BoolFlagGroup(BoolFlag[] grp)
		{
			Group = grp;
		}

		public BoolFlag[] Group
		{
			get { return _grp; }
			// Masks are ORed into the existing fields and never cleared, so assigning a new array
			// keeps bits from the previous one.
			set
			{
				_grp = value;
				foreach (BoolFlag bf in value)
				{
					if (bf.IsErrorFlag)
					{ MaskError |= bf.Mask; }
					if (bf.ErrCl == BoolFlag.ErrorClass.Warnung)
					{ MaskWarning |= bf.Mask; }
				}
			}
		}

		/// <summary>
		/// Static, so it sets the byte marker for all groups: bit 7 set when true, otherwise bit 6
		/// set and bit 7 clear.
		/// </summary>
		public static bool Bit7 = false;

		/// <summary>
		/// Konvertiert 4 Byte zu einem 32Bit uint
		/// </summary>
		/// <param name="Data"></param>
		/// <returns></returns>
		public static uint DataBit2uint(char[] Data)
		{
			// Data[0] is the most significant byte and only the low 8 bits of each char count;
			// {0x41,0x42,0x43,0x44} gives 0x41424344. Fewer than 4 chars give 0.
			if (Data.Length >= 4)
			{
				uint B0 = (uint)Data[0] & 0xff;
				uint B1 = (uint)Data[1] & 0xff;
				uint B2 = (uint)Data[2] & 0xff;
				uint B3 = (uint)Data[3] & 0xff;
				return (((((B0 << 8) + B1) << 8) + B2) << 8) + B3;
			}

			return 0;
		}

		/// <summary>
		/// Formatiert Zeichen so, dass dieses nie unter Bit 1 fällt
		/// und im Fehlerfall Bit 3 immer gesätzt ist
		/// MSB first
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		private static char FmtChar(uint x)
		{
			// With Bit7 values below 0x80 get 0x80 added (0x05 becomes 0x85) and larger
			// values pass unchanged; otherwise 0x40 is always added (0x05 becomes 0x45).
			if (Bit7)
			{
				if (x < 0x80)
				{
					x |= 0x80;
				}
			}
			else
			{
				x |= 0x40;
			}

			return (char)(x & 0xff);
		}


		/// <summary>
		/// Macht aus einem 32Bit uint 4 Ascii-Zeichen
		/// </summary>
		/// <param name="code"></param>
		/// <returns></returns>
		public static string uint2DataBit(uint code)
		{
			StringBuilder s = new StringBuilder();

			s.Append(FmtChar((code >> 24) & 0xff));
			s.Append(FmtChar((code >> 16) & 0xff));
			s.Append(FmtChar((code >> 8) & 0xff));
			s.Append(FmtChar(code & 0xff));

			return s.ToString();
		}

		/// <summary>
		/// Mask of all error-class flags that are currently set.
		/// </summary>
		public uint ErrorResetCode()
		{
			uint Code = 0;
			foreach (BoolFlag Bit in Group)
			{
				if (Bit.IsErrorFlag)
				{
					if (Bit.Value)
					{
						Code |= Bit.Mask;
					}
				}
			}
			return Code;
		}

		/// <summary>
		/// AI-Beantwortung auf TriggerRead-Message
		/// </summary>
		/// <param name="Data"></param>
		public BoolFlagGroup.eScanResponse ScanBits(char[] Data)
		{
			// Bool-Werte aktualisieren
			uint DataCode = DataBit2uint(Data);
			// If any byte lacks its marker, no flag is updated. The marker is then stripped, e.g.
			// 0x41404040 becomes 0x01000000.
			if (Bit7)
			{
				if ((DataCode & 0x80808080) != 0x80808080)  // Bit 7 in jedem Byte gesätzt
				{
					return BoolFlagGroup.eScanResponse.InvalidData;
				}
				DataCode &= 0x7f7f7f7f;
			}
			else
			{
				if ((DataCode & 0xC0C0C0C0) != 0x40404040)  // Bit 6 in jedem Byte gesätzt und Bit 7 nicht
				{
					return BoolFlagGroup.eScanResponse.InvalidData;
				}
				DataCode &= 0x3f3f3f3f;
			}

			bool ErrorFlag = false;
			// Every flag is read even after an error is found, so change events fire for all of
			// them.
			foreach (BoolFlag Bit in Group)
			{
				Bit.ReadBit(DataCode);
				if (Bit.IsErrorFlag)
				{
					ErrorFlag = ErrorFlag || Bit.Value;
				}
			}

			if (!ErrorFlag)
			{
				return BoolFlagGroup.eScanResponse.ok;
			}

			return BoolFlagGroup.eScanResponse.Error;
		}
	}

	public class BoolFlag
	{
		public delegate void DelOnChange(BoolFlag bf);

		/// <summary>
		/// Art des Flags. NoMsg..Info geben die Schwere an. MAIN, LVR und TRAFO (CT1) geben die
		/// Baugruppe an; dort bestimmt die Kategorie der Nachricht (TRM_pos) die Schwere.
		/// </summary>
		public enum ErrorClass { NoMsg, Fehler, Warnung, Info, MAIN, LVR, TRAFO };

		/// <summary>
		/// True für Fehler-Flags: Klasse Fehler, oder eine Baugruppen-Klasse (MAIN, LVR, TRAFO)
		/// mit einer Nachricht der Kategorie Error oder Exception.
		/// </summary>
		public bool IsErrorFlag
		{
			get
			{
				if (ErrCl == ErrorClass.Fehler)
					return true;
				if (ErrCl >= ErrorClass.MAIN && TRM_pos != null)
					return TRM_pos.Cat == DCMessage.eMessageCat.Error || TRM_pos.Cat == DCMessage.eMessageCat.Exception;
				return false;
			}
		}

		public ErrorClass ErrCl;
		public DelOnChange OnChange, OnChangeSet;
		public static DelOnChange OnChangeDefault;


		public DCMessage.ErrorCode TRM_pos;
		public DCMessage.ErrorCode TRM_neg;

		/// <summary>
		/// abhängig von Value wird die richtige Nachricht ausgewählt
		/// wird sonst meist in OnDisplayMessages verwendet
		/// </summary>
		public DCMessage.ErrorCode TRM
		{
			// Picks the message code that matches the current Value.
			get
			{
				if (!Value)
				{
					return TRM_neg;
				}
				else
				{
					return TRM_pos;
				}
			}
		}

		public bool ValueChanged { get; set; }
		public bool ValueLatched { get; set; }

		/// <summary>
		/// letzter Wert von Value
		/// </summary>
		public bool Value { get; private set; }
		private bool Value_1 { get; set; }

		public bool _AuxBool = false;
		public uint Mask;
		public string Name;
		public string sTextPos;
		public string sTextNeg;
		public string sText
		{
			get
			{
				// Falls back to "True" or "False" when the matching text is null.
				string s = (Value) ? sTextPos : sTextNeg;
				if (s == null)
				{
					return Value.ToString();
				}
				else
				{
					return s;
				}
			}
		}

		public BoolFlag(byte _ByteNum, byte _BitNum, string _Name, ErrorClass w, DCMessage.ErrorCode TRpos, DCMessage.ErrorCode TRneg, string pos, string neg)
			: this(_ByteNum, _BitNum, _Name, w, TRpos, TRneg)
		{
			sTextPos = pos;
			sTextNeg = neg;
		}

		public BoolFlag(byte _ByteNum, byte _BitNum, string _Name, ErrorClass w, DCMessage.ErrorCode pos, DCMessage.ErrorCode neg)
			: this(_ByteNum, _BitNum, _Name, w)
		{
			TRM_pos = pos;
			TRM_neg = neg;
		}

		/// <summary>
		/// Flag mit einer Nachricht für beide Flanken.
		/// </summary>
		public BoolFlag(byte _ByteNum, byte _BitNum, string _Name, ErrorClass w, DCMessage.ErrorCode msg)
			: this(_ByteNum, _BitNum, _Name, w, msg, msg)
		{
		}

		public BoolFlag(byte _ByteNum, byte _BitNum, string _Name, ErrorClass w)
		{
			Value = false;
			Name = _Name;
			// Byte 0 is the most significant; byte 1, bit 2 gives 1 << (2 + 16) = 0x00040000.
			Mask = (uint)1 << ((int)_BitNum + ((3 - _ByteNum) * 8));
			ErrCl = w;
		}

		/// <summary>
		/// ValueLatched is set only on a rising edge and ValueChanged on any change; neither is
		/// cleared here. Events fire in the order OnChangeSet (rising edge only), OnChange, then
		/// the static OnChangeDefault.
		/// </summary>
		public void ReadBit(bool newvalue)
		{
			Value_1 = Value;
			Value = newvalue;

			if (Value & !Value_1)
			{
				ValueLatched = true;
			}
			if (Value != Value_1)
			{
				ValueChanged = true;
				if (Value)
				{
					FireOnChangeSet();
				}
				FireOnChange();
				FireOnChangeDefault();
			}
		}

		public void FireOnChangeDefault()
		{
			if (OnChangeDefault != null)
			{
				OnChangeDefault(this);
			}
		}

		public void FireOnChange()
		{
			if (OnChange != null)
			{
				OnChange(this);
			}
		}

		public void FireOnChangeSet()
		{
			if (OnChangeSet != null)
			{
				OnChangeSet(this);
			}
		}

		public void ReadBit(uint Data)
		{

			ReadBit((Data & this.Mask) != 0);

		}

		public override string ToString()
		{
			return Name + " " + Value.ToString();
		}
	}
}
