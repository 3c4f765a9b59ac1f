using System;
using System.Threading;

namespace Peldetix.Firmware.WR50.Drivers
{
	/// <summary>
	/// Diese Klasse realisiert den Zugriff auf I/O-Pins der der Carbon-Einheit.
	/// </summary>
	public class DigitalIO
	{
		private BaseDrivers.DigitalIO _driver = null;
		/// <summary>
		/// Single shared instance, so every caller uses the same base driver handle.
		/// </summary>
		private static DigitalIO _this = null;

		#region Constructor and Deconstructor
		private DigitalIO()
		{
			_driver = new Peldetix.Firmware.WR50.BaseDrivers.DigitalIO();
		}

		/// <summary>
		/// Diese Methode stellt einen Zugriff auf den Singleton zur Verfügung.
		/// </summary>
		/// <returns></returns>
		public static DigitalIO GetInstance()
		{
			// The instance is created lazily on first access.
			if (_this == null)
			{
				_this = new DigitalIO();
			}
			return _this;
		}

#pragma warning disable 1591
		~DigitalIO()
		{
			_driver = null;
		}
#pragma warning restore 1591

		#endregion

		#region Class Specification

		/// <summary>
		/// Gibt die Belegung aller Pins zurück.
		/// </summary>
		/// <returns></returns>
		public Int32 GetPortAll()
		{
			// Das hintere Byte wird mit 65536 multipliziert
			Int32 Value = _driver.ReadPort(2) << 16;

			// Das mittlere Byte wird mit 256 multipliziert
			Value += _driver.ReadPort(1) << 8;

			// Das vordere Byte hat mit 1 zu multipliziert
			Value += _driver.ReadPort(0);

			// Combines the three port bytes into one 24-bit value, e.g. bytes 0x12 (index 2), 0x34
			// (index 1) and 0x56 (index 0) give 0x123456.
			return Value;
		}

		/// <summary>
		/// Ermittelt für einen angegebenen I/O-Pin den Wert.
		/// </summary>
		/// <param name="Port">I/O-Pine-Auswahl.</param>
		/// <returns>True, wenn I/O-Pin gesetzt ist.</returns>
		public bool GetPort(DigitalIOPort Port)
		{
			// Pin auslesen
			Byte Value = _driver.ReadPort(GetPortIndex(Port));

			// I/O-Pin-Wert testen
			return (Value & GetPortValue(Port)) > 0;
		}

		/// <summary>
		/// Setz/Löscht die I/O-Pins.
		/// </summary>
		/// <param name="Port">I/O-Pins.</param>
		/// <param name="Value">Zustand.</param>
		public void SetPort(DigitalIOPort Port, bool Value)
		{
			// Index ermitteln
			Int32 Index = GetPortIndex(Port);

			// Aktuellen Zustand auslesen
			Byte Data = _driver.ReadPort(Index);

			// Änderung durchführen
			Int32 Mask;
			// Read-modify-write, so the other pins in the same port byte keep their current state.
			if (Value)
				Mask = Data | GetPortValue(Port);
			else
				Mask = Data & (255 ^ GetPortValue(Port));

			// Daten zurückschreiben
			_driver.WritePort(Index, (Byte)Mask);
		}

		/// <summary>
		/// Schaltet den Backlight des Displays aus.
		/// </summary>
		public void SetBacklightOff()
		{
			SetBacklight(false);
		}

		/// <summary>
		/// Schaltet den Backlight des Displays ein.
		/// </summary>
		public void SetBacklightOn()
		{
			SetBacklight(true);
		}

		/// <summary>
		/// Setz den Backlight des Displays (Basis-Board 3.0).
		/// </summary>
		public void SetBacklightBBV3(eWR14Display Mode)
		{
			// Each mode maps to one combination of the two backlight pins; any value outside the
			// four listed cases leaves both pins unchanged.
			switch(Mode)
			{
				case eWR14Display.Dark:
					SetPort(DigitalIOPort.Backlight, true);
					SetPort(DigitalIOPort.Backlight2, true);
					break;
				case eWR14Display.Dusk:
					SetPort(DigitalIOPort.Backlight, true);
					SetPort(DigitalIOPort.Backlight2, false);
					break;
				case eWR14Display.Dawn:
					SetPort(DigitalIOPort.Backlight, false);
					SetPort(DigitalIOPort.Backlight2, true);
					break;
				case eWR14Display.Bright:
					SetPort(DigitalIOPort.Backlight, false);
					SetPort(DigitalIOPort.Backlight2, false);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Setz den Backlight des Displays.
		/// </summary>
		/// <param name="On">True, wenn Backlight eingeschaltet werden soll.</param>
		public void SetBacklight(bool On)
		{
			// Version feststellen
			if (GetBaseBoardVersion().Major == 3)
			{
				// On board revision 3, "on" selects Dawn (Backlight cleared, Backlight2 set) and
				// "off" selects Dark (both pins set).
				if (On)
					SetBacklightBBV3(eWR14Display.Dawn);
				else
					SetBacklightBBV3(eWR14Display.Dark);
			}
			else
			{
				// On other board revisions the backlight pin is inverted: the pin is cleared to
				// turn the light on.
				SetPort(DigitalIOPort.Backlight, !On);
			}

		}

		/// <summary>
		/// Setz I/O Pin zum Flash-Kondensator.
		/// </summary>
		/// <param name="On">True, wenn Pin gesetzt werden soll.</param>
		public void SetFlash(bool On)
		{
			SetPort(DigitalIOPort.Flash, On);
		}

		/// <summary>
		/// Setz I/O Pin zum Relais #2.
		/// </summary>
		/// <param name="On">True, wenn Pin gesetzt werden soll.</param>
		public void SetExt2(bool On)
		{
			SetPort(DigitalIOPort.Relais2, On);
		}

		/// <summary>
		/// Löscht den I/O Pin zur Interface-Aktivität.
		/// </summary>
		public void SetInterfaceOff()
		{
			SetPort(DigitalIOPort.Interface, false);
		}

		/// <summary>
		/// Setz den I/O Pin zur Interface-Aktivität.
		/// </summary>
		public void SetInterfaceOn()
		{
			SetPort(DigitalIOPort.Interface, true);
		}

		/// <summary>
		/// Setz den I/O Pin zur Interface-Aktivität.
		/// </summary>
		/// <param name="On">True, wenn Pin gesetzt werden soll.</param>
		public void SetInterface(bool On)
		{
			SetPort(DigitalIOPort.Interface, On);
		}

		/// <summary>
		/// Ermittelt den aktuellen Input a J21-2.
		/// </summary>
		/// <returns></returns>
		public bool GetInputJ21_2()
		{
			return GetPort(DigitalIOPort.J21_2);
		}

		/// <summary>
		/// Ermittelt den aktuellen Input a J21-3.
		/// </summary>
		/// <returns></returns>
		public bool GetInputJ21_3()
		{
			return GetPort(DigitalIOPort.J21_3);
		}

		/// <summary>
		/// Gibt die Version des Basis-Boards zurück.
		/// </summary>
		/// <returns></returns>
		public System.Version GetBaseBoardVersion()
		{
			// Pins auslesen
			bool BineroPin1 = GetPort(DigitalIOPort.Board1);
			// The three board pins form a revision code: 111 is 1.0, 110 is 2.0 and 101 is 3.0.
			bool BineroPin2 = GetPort(DigitalIOPort.Board2);
			// Any other combination returns version 0.0, so the callers that check Major == 3
			// treat an unknown board like the older boards.
			bool BineroPin3 = GetPort(DigitalIOPort.Board3);

			// Testen auf 1.0
			if (BineroPin1 && BineroPin2 && BineroPin3)
				return new Version(1, 0);
			// Testen auf 2.0
			else if (BineroPin1 && BineroPin2 && !BineroPin3)
				return new Version(2, 0);
			// Testen auf 3.0
			else if (BineroPin1 && !BineroPin2 && BineroPin3)
				return new Version(3, 0);
			// Unbekannt
			else
				return new Version(0, 0);
		}

		/// <summary>
		/// Prüft, ob die I/O-Pins korrekt gesetzt werden.
		/// </summary>
		/// <returns>True, wenn die I/O-Pins korrekt gesetzt werden.</returns>
		public bool TestPorts()
		{
			// Basis-Board 3.0
			if (GetBaseBoardVersion().Major == 3)
			{
				// Zuerst einzelne I/O-Pins testen
				if (!TestPort(DigitalIOPort.Relais2, DigitalIOPort.J21_2))
					return false;
				// Each output must be wired back to its input (Relais2 to J21-2, Flash to J21-3);
				// the test stops at the first pair that fails.
				if (!TestPort(DigitalIOPort.Flash, DigitalIOPort.J21_3))
					return false;
				
				// Backlight-Modi nacheinander durchschalten
				SetPort(DigitalIOPort.Backlight, true);
				// The two backlight pins are cycled through all four combinations with a 2 s pause
				// after each of the first three, so the self-test takes at least 6 s plus the pin
				// tests.
				SetPort(DigitalIOPort.Backlight2, true);
				Thread.Sleep(2000);

				SetPort(DigitalIOPort.Backlight, false);
				SetPort(DigitalIOPort.Backlight2, true);
				Thread.Sleep(2000);

				SetPort(DigitalIOPort.Backlight, true);
				SetPort(DigitalIOPort.Backlight2, false);
				Thread.Sleep(2000);

				// The sequence ends with both backlight pins cleared, which leaves the backlight
				// in its brightest mode after the test.
				SetPort(DigitalIOPort.Backlight, false);
				SetPort(DigitalIOPort.Backlight2, false);
				return true;
			}
			else
			{
				// Zuerst einzelne I/O-Pins testen
				if (!TestPort(DigitalIOPort.Flash, DigitalIOPort.J21_2))
					return false;
				if (!TestPort(DigitalIOPort.Flash, DigitalIOPort.J21_3))
					return false;
				return true;
			}
		}

		/// <summary>
		/// Testet einen Ausgangs-Pin über einen Eingangs-Pin.
		/// </summary>
		/// <param name="setPort">I/O-Pin zum setzen.</param>
		/// <param name="getPort">I/O-Pin zum auslesen des setzen.</param>
		/// <returns>True, wenn die I/O-Pins korrekt gesetzt werden.</returns>
		private bool TestPort(DigitalIOPort setPort, DigitalIOPort getPort)
		{
			// Einlesen des Pins
			DigitalIO pins = GetInstance();

			// Setzen muss am Eingang 0 ergeben
			pins.SetPort(setPort, true);
			// Gives the looped-back input 100 ms to settle before it is read.
			System.Threading.Thread.Sleep(100);
			// The loopback is inverting: a set output must read as 0 on the input, and a cleared
			// output as 1.
			if (pins.GetPort(getPort))
				return false;

			// Löschen muss am Eingang 1 ergeben
			pins.SetPort(setPort, false);
			System.Threading.Thread.Sleep(100);
			// The output is left cleared after a successful test as well as after a failure at
			// this step.
			if (!pins.GetPort(getPort))
				return false;

			// Testen i.O.
			return true;
		}

		/// <summary>
		/// Ermittelt den Index für eine Port-Wert.
		/// </summary>
		/// <param name="Port">Port-Wert.</param>
		/// <returns></returns>
		private int GetPortIndex(DigitalIOPort Port)
		{
			Int32 Index;
			// Selects the port byte from the bit position, e.g. Board1 (0x00040000) gives index 2,
			// J21_2 (0x00000800) gives index 1, and Flash (0x00000002) gives index 0.
			if ((Int32)Port > 65535)
				Index = 2;
			else if ((Int32)Port > 255)
				Index = 1;
			else
				Index = 0;
			return Index;
		}

		/// <summary>
		/// Ermittelt den echten Wert aus einem Port.
		/// </summary>
		/// <param name="Port">Port.</param>
		/// <returns></returns>
		private byte GetPortValue(DigitalIOPort Port)
		{
			Int32 Index = GetPortIndex(Port);
			// Shifts the pin's bit down into its own port byte, e.g. Board1 becomes 0x04 and J21_3
			// becomes 0x04.
			return (byte)(((Int32)Port) >> Index*8);
		}

		#endregion
	}

	/// <summary>
	/// Zuordnung der I/O-Pins zu den Port-Bits.
	/// </summary>
	[FlagsAttribute]
	public enum DigitalIOPort : uint
	{
		/// <summary>
		/// Each value is a single bit: bits 0 to 7 are port byte 0, bits 8 to 15 are byte 1, and
		/// bits 16 to 23 are byte 2.
		/// </summary>
		None = 0,
		Backlight = 0x00000080,
		Backlight2 = 0x00000040,
		Backlight3 = 0x00000020,
		Relais2 = 0x00000004,
		Flash = 0x00000002,
		Interface = 0x00000001,
		Board1 = 0x00040000,
		Board2 = 0x00020000,
		Board3 = 0x00010000,
		J21_2 = 0x00000800,
		J21_3 = 0x00000400
	}

	/// <summary>
	/// Display-Modus (nur BBv3.0)
	/// </summary>
	public enum eWR14Display : int
	{
		///<summary>
		///!Backlight, !Backlight2, Dunkel.
		///</summary>
		Dark = 0,//                 !Backlight, !Backlight2, Dunkel.
		
		///<summary>
		///!Backlight, Backlight2, Dämmerung.
		///</summary>
		Dusk = 1,//                 !Backlight, Backlight2, Dämmerung.
		
		///<summary>
		///Backlight, !Backlight2, Morgengrauen.
		///</summary>
		Dawn = 2,//                 Backlight, !Backlight2, Morgengrauen.
		
		///<summary>
		///Backlight, Backlight2, Hell.
		///</summary>
		Bright = 3,//  Backlight, Backlight2, Hell.
	}
}
