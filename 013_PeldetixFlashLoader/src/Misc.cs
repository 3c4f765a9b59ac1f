/*
 * Loads S-record firmware images into the shared FlashData buffer and runs the serial dialogue
 * that finds a connected device and brings it into its flash boot loader. LoadFlashData checks
 * each record with Check_SREC_CRC and copies its bytes through ExtractData_SREC. ClearFlashData
 * fills the buffer with 0xFF, the value that FindHighestDataByte and the programming code treat as
 * empty. Serial exchanges go through SendCommand and RecString on FormMain.MSComm1, and the
 * messages are written out by LogText. CallMonitor runs detection in order: FindDevicePresent
 * classifies the responder, CallMon switches an application into the monitor, DetectFBLVersion
 * reads the version, and CallFBL1xx2xx sets ModeFBL and the baud rate.
 */
using System;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows.Forms;

namespace Peldetix.FlashLoader
{
    [Microsoft.VisualBasic.CompilerServices.StandardModule()]
	sealed class Misc
	{
		
		public const int FlashSize = 0x80000;
		/// <summary>
		/// Indexed by device address and sized FlashSize + 1, so addresses 0 through 0x80000
		/// inclusive are valid. ExtractData_SREC, ClearFlashData and FindHighestDataByte all use
		/// FlashSize as the last valid index.
		/// </summary>
		public static byte[] FlashData = new byte[FlashSize + 1];
		/// <summary>
		/// Stop flag. ProgData_200 sets it when no data is loaded, FBLProgrammData_2xx clears it on
		/// entry and checks it inside its send loop.
		/// </summary>
		public static bool Break;
		
		public static short FBLVersionMajor;
		public static short FBLVersionMinor;
		/// <summary>
		/// Combined version number, major * 100 + minor, so 2.05 becomes 205. The range 100 to 199
		/// selects FBL 1xx handling, and 200 and above selects FBL 2xx.
		/// </summary>
		public static short FBLVersionNum;
		public static string FBLVersionText;
		public static string AppVersionText;
		public static string FBLVersion;
		public static string FBLBoard;
		public static string FBLFlashType;
		public static int FBLFlashBegin;
		public static int FBLFlashSize;
		public static int FBLCRC16;
		
		//========= Timer Tick 50ms
		public static short Timer50ms_Timer1;
		/// <summary>
		/// Mirrors the last choice made by SetCommToHighSpeed: true for 38400 baud, false for
		/// 19200.
		/// </summary>
		public static bool HighSpeedMode;
		
		public static short ModeFBL; //0 unknown, 1=normal FBL 1xx 2=FBL 2xx
		
		//==========  SREC loader constants =========================
		public static void ExtractData_SREC(ref string line, ref int Adr)
		{
			int i;
			Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
			try {
				// `line` holds the data hex pairs followed by the two checksum digits, so stopping
				// at Length - 2 skips the checksum. Example: a 16-byte S1 record leaves 34
				// characters, so i runs 1, 3, ..., 31 and writes 16 bytes. Adr is ref, so the
				// caller sees the next free address.
				int loopTo = line.Length - 2;
				for (i = 1; i <= loopTo; i += 2) {
					FlashData[Adr] =  Conversions.ToByte("&h" + Strings.Mid(line, i, 2));
					Adr += 1;
					// Stops once Adr passes the last valid index, and any further bytes of the
					// record are dropped without error.
					if (Adr > FlashSize) {
						return;
					}
				}
			} catch (Exception exc) {
                // A hex parse error or an out-of-range address ends this record quietly. Bytes
                // already written stay in FlashData, and LoadFlashData goes on with the next line.
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(exc);
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
			}
		}
		//==========  Load S-Record file (.a20) into FlashData =========================
		/// <summary>
		/// Reads S1, S2 and S3 records into FlashData at their addresses; other records (S0, S8,
		/// S9) only pass the check. A record that fails Check_SREC_CRC stops reading: it goes to
		/// the log and the result is false, as for a file that cannot be read.
		/// </summary>
		public static bool LoadFlashData(ref string FileName)
		{
			string line;
			int Adr;
			string data;
			Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
			try {
				// Bytes of FlashData that no record covers keep their previous values, because
				// nothing here clears the buffer.
				using (System.IO.StreamReader sr = new System.IO.StreamReader(FileName, System.Text.Encoding.ASCII)) {
					while (!sr.EndOfStream) {
						// Trim removes surrounding whitespace, so the length test in
						// Check_SREC_CRC sees only record characters.
						line = sr.ReadLine().Trim();
						if (Check_SREC_CRC(ref line)) {
							string s = "SREC CRC Error: " + line;
							LogText(ref s);
							return false;
						}
						// Address width follows the record type: S1 4, S2 6, S3 8 hex digits;
						// the data starts right after the address.
						switch (Strings.Left(line, 2)) {
							case "S1":
								Adr = Conversions.ToInteger("&h" + Strings.Mid(line, 5, 4));
								data = Strings.Mid(line, 9);
								ExtractData_SREC(ref data, ref Adr);
								break;
							case "S2":
								Adr = Conversions.ToInteger("&h" + Strings.Mid(line, 5, 6));
								data = Strings.Mid(line, 11);
								ExtractData_SREC(ref data, ref Adr);
								break;
							case "S3":
								Adr = Conversions.ToInteger("&h" + Strings.Mid(line, 5, 8));
								data = Strings.Mid(line, 13);
								ExtractData_SREC(ref data, ref Adr);
								break;
						}
					}
				}
				return true;
			} catch (Exception exc) {
				// A failure to open or read the file, or a non-hex address field, ends up here and
				// gives false.
				Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(exc);
				Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
				return false;
			}
		}
		/// <summary>
		/// True means a bad record: the length is not (count + 2) * 2 characters, or the byte sum
		/// from the count field through the checksum is not 0xFF in its low 8 bits.
		/// </summary>
		public static bool Check_SREC_CRC(ref string Record)
		{
			int i;
			int Cnt;
			int Sum;
			try {
				// The count is the number of bytes after the count field: address, data and
				// checksum. The record text is "S", a type digit, two count digits, then Cnt hex
				// pairs, which gives the length (Cnt + 2) * 2.
				Cnt = Conversions.ToInteger("&h" + Strings.Mid(Record, 3, 2));
				if (Strings.Len(Record) != (Cnt + 2) * 2) {
					return true;
				}
				Sum = 0;
				// Example: "S1030000FC" has count 3 and length 10. The sum 03 + 00 + 00 + FC is
				// 0xFF, so the record is accepted.
				for (i = 3; i <= Strings.Len(Record); i += 2) {
					Sum += Conversions.ToInteger("&h" + Strings.Mid(Record, i, 2));
				}
				return (Sum & 0xff) != 0xff;
			} catch (Exception exc) {
				Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(exc);
				Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
				// A parse failure, such as non-hex characters, also counts as a bad record.
				return true;
			}
		}
		/// <summary>
		/// Fills all FlashSize + 1 bytes with 0xFF. EmptyByteArray and FindHighestDataByte treat
		/// 0xFF as no data, so calling this before LoadFlashData keeps the gaps between records
		/// from being programmed.
		/// </summary>
		public static void ClearFlashData()
		{
			int i = 0;
			do {
				FlashData[i] = 0xff;
				i += 1;
			} while (i <= FlashSize);
        }

        static string appName;
        /// <summary>
        /// Returns the text stored at 0x4100 (16640) in FlashData, reading one character per byte.
        /// </summary>
        public static string LoadAppNameFromSRec()
		{
			string functionReturnValue = "";
			int Adr;
			short Cnt;
			Adr = 16640;
			Cnt = 0;
			appName = "";
			// Reads a zero-terminated name at 16640, at most 17 characters; the shared field appName
			// is reset on each call.
			while (FlashData[Adr] != 0) {
				appName += Conversions.ToString(Strings.Chr(FlashData[Adr]));
				Cnt += 1;
				if (Cnt > 16) {
					break;
				}
				Adr += 1;
			}
			functionReturnValue = appName;
			return functionReturnValue;
		}
		//========================  Searc for last byte != 0x00 (for FBL20x)
		public static int FindHighestDataByte()
		{
			int functionReturnValue = 0;
			int i;
			// Scans down from the top for the last byte that is not 0xFF. Index 0 is never tested,
			// so a buffer that is 0xFF from 1 upward returns 0. ProgData_200 uses the result as
			// the end of the data to program.
			for (i = FlashSize; i > 0; i--) {
				if (FlashData[i] != 0xff) {
					break;
				}
			}
			functionReturnValue = i;
			return functionReturnValue;
		}

        /// <summary>
        /// Keeps only characters with codes 0x20 to 0x7F, so CR, LF and other control bytes from
        /// device replies disappear. The line then goes to the log file, if one is open, and to
        /// List1.
        /// </summary>
        public static void LogText(ref string text)
        {
            string ch;
            short i;
            short len;

            string printable = "";
            len = (short) (Strings.Len(text));
            for (i = 1; i <= len; i++) {
                ch = Strings.Mid(text, i, 1);
                if (string.CompareOrdinal(ch, Conversions.ToString(Strings.Chr(0x1F))) > 0 & string.CompareOrdinal(ch, Conversions.ToString(Strings.Chr(128))) < 0) {
                    printable += ch;
                }
            }

            if (My.MyProject.Forms.FormMain.LogFile != null) My.MyProject.Forms.FormMain.LogFile.WriteLine(printable);
            My.MyProject.Forms.FormMain.List1.Items.Add(printable);
            // List1 keeps the newest 100 entries by removing the oldest. Selecting the last entry
            // scrolls it into view.
            if (My.MyProject.Forms.FormMain.List1.Items.Count > 100)
                My.MyProject.Forms.FormMain.List1.Items.RemoveAt(0);

            My.MyProject.Forms.FormMain.List1.SelectedIndex = My.MyProject.Forms.FormMain.List1.Items.Count - 1;
        }
        //================================  Wait_n_50ms ========= Modified for Timer
        public static void Wait_n_50ms(ref short wait)
		{
            long start;
			long deadline;
			// The deadline is wait * 80 ms ahead, so wait = 10 gives 800 ms. DoEvents keeps the
			// form responsive while the loop sleeps in 10 ms steps.
			start = Environment.TickCount;
			deadline = Environment.TickCount + wait * 80;
			do {
                System.Windows.Forms.Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			} while (Environment.TickCount < deadline);
			long ms = Environment.TickCount - start;
		}
		//================================
		public static string RecString(ref short TimeOut)
		{
			
			//Listen to serial port for $TimeOut *100ms
			string reply;
			// TimeOut counts in 100 ms units, so 40 gives 4 s.
			long deadline = Environment.TickCount + TimeOut * 100;
			reply = string.Empty;
			do {
				string newData = My.MyProject.Forms.FormMain.MSComm1.ReadExisting();
				reply += newData;
				System.Threading.Thread.Sleep(2);
				// The timeout only ends the loop after a read that brought nothing. A device that
				// keeps sending therefore holds the loop open until a CR or LF arrives. On this
				// path the text is returned untrimmed.
				if (String.IsNullOrEmpty(newData) && Environment.TickCount > deadline)
					return reply;
			} while (!((Strings.InStr(reply, "\r", CompareMethod.Binary) | Strings.InStr(reply, "\n", CompareMethod.Binary)) != 0));
			// With an empty char array, TrimEnd strips trailing whitespace, which removes the CR
			// or LF that ended the loop.
			reply = reply.TrimEnd(new char[] { });
			
			return reply;
		}
		//================================
		public static string SendCommand(ref string cmd, ref short TimeOut)
		{
			
			//Send a command and kook for echo
			string reply;
			// A CR is always appended, so an empty cmd sends just CR, which callers use as a
			// probe. The whole exchange repeats for as long as the reply contains "*7", with no
			// limit on attempts.
			do {
				My.MyProject.Forms.FormMain.MSComm1.Write(cmd + "\r");
				reply = RecString(ref TimeOut);
			} while (Strings.InStr(reply, "*7", CompareMethod.Binary) != 0);
			return reply;
		}
		//================================
		public static void FindAppInfo()
		{
			
			//Get SN and Cpu Info
            FormMain instance = My.MyProject.Forms.FormMain;
            // The labels are reset first, so values from an earlier device do not remain when the
            // port is closed or a query gets no answer.
            instance.lblEquipApp.Text = "???";
            instance.lblEquipVers.Text = "???";
            instance.lblEquipSN.Text = "???";
            instance.lblEqupFBL.Text = "???";
			
			FBLVersionText = "???";
			AppVersionText = "???";
			
			if (!My.MyProject.Forms.FormMain.MSComm1.IsOpen)
				return;
			
			string s;
			string reply;
			string fblVersion;
			
			s = "";
			short TimeOut = 40;
			reply = SendCommand(ref s, ref TimeOut);
			
			//cmd OK?
			if (Strings.InStr(reply, "*1", CompareMethod.Binary) != 0) {
				s = "GV";
				TimeOut = 40;
				reply = SendCommand(ref s, ref TimeOut);
				if (Strings.Len(reply) > 0)
					instance.lblEquipApp.Text = reply;
				s = "GV 1";
				TimeOut = 40;
				reply = SendCommand(ref s, ref TimeOut);
				if (Strings.Len(reply) > 0) {
					AppVersionText = reply;
					instance.lblEquipVers.Text = reply;
				}
				s = "GS";
				TimeOut = 40;
				reply = SendCommand(ref s, ref TimeOut);
				if (Strings.InStr(reply, "GS", CompareMethod.Binary) != 0)
					instance.lblEquipSN.Text = Strings.Mid(reply, Strings.InStr(reply, "GS", CompareMethod.Binary) + 3);
				s = "Appl:" + instance.lblEquipApp.Text + "," + instance.lblEquipSN.Text;
				LogText(ref s);
			} else {
				
				//Get FBL Info
				if (Strings.InStr(reply, "**", CompareMethod.Binary) != 0) {
					instance.MSComm1.Write("Q");
					TimeOut = 40;
					reply = RecString(ref TimeOut);
					if (Strings.InStr(reply, "FBL", CompareMethod.Binary) != 0) {
						// Takes 4 characters starting 4 after the "F", so "FBL 2.05" gives "2.05".
						fblVersion = Strings.Mid(reply, Strings.InStr(reply, "FBL", CompareMethod.Binary) + 4, 4);
						FBLVersionText = fblVersion;
                        instance.lblEqupFBL.Text = fblVersion;
						s = "Appl:" + fblVersion;
						LogText(ref s);
					}
				}
			}
		}
		//================================
		/// <summary>
		/// Return Values: 0 = No Device    
		/// 1 = Main Application
		/// 2 = FBL
		/// 3 = Prog Mode
		/// </summary>
		/// <returns></returns>
		public static short FindDevicePresent()
		{
			
			//Find out is any Device or which Device is there
			short functionReturnValue = 0;
			// Stale input is discarded and the first probe's reply is thrown away, so only the
			// reply to the second bare CR is classified.
			My.MyProject.Forms.FormMain.MSComm1.DiscardInBuffer();
			
			string s;
			short TimeOut;
			s = "";
			TimeOut = 40;
			s = SendCommand(ref s, ref TimeOut);
			
			//send '' to Application and Look for ** or *1
			s = "";
			TimeOut = 40;
			s = SendCommand(ref s, ref TimeOut);
			
			if (Strings.InStr(s, "*1", CompareMethod.Binary) != 0) {
				functionReturnValue = 1;
			} else if (Strings.InStr(s, "**", CompareMethod.Binary) != 0) {
				functionReturnValue = 2;
			} else {
				
				if (Strings.InStr(s, "##", CompareMethod.Binary) != 0) {
					functionReturnValue = 3;
				} else {
					//try with higher speed
					bool HighSpeed = true;
					Misc.SetCommToHighSpeed(ref HighSpeed);
					
					My.MyProject.Forms.FormMain.MSComm1.Write("M");
					TimeOut = 10;
					s = Misc.RecString(ref TimeOut);
					if (Strings.InStr(s, "##", CompareMethod.Binary) != 0) {
						functionReturnValue = 3;
					} else {
						HighSpeed = false;
						Misc.SetCommToHighSpeed(ref HighSpeed);
					}
					
				}
			}
			s = string.Format(System.Globalization.CultureInfo.InvariantCulture, "FindDevicePresent: {0}", functionReturnValue);
			LogText(ref s);
			return functionReturnValue;
		}
        public static void CallMonitor()
        {
            // Detection always starts at 19200 baud.
            bool HighSpeed = false;
			SetCommToHighSpeed(ref HighSpeed);
			
			switch (FindDevicePresent()) {
				//=== nothing Detected
				
				case 0:
					
					Microsoft.VisualBasic.Interaction.MsgBox("Equipment not found", MsgBoxStyle.Exclamation);
                    string s = "FindDevice: no Device found";
					LogText(ref s);
					return;
					
					
					//=== Find Main Application
				case 1:
                    s = "FindDevice: Application found";
					LogText(ref s);
					FindAppInfo();
					// CallMon asks the application to start the monitor. The switch gets two
					// attempts, each checked for the boot loader answer (result 2), before the
					// user is told it failed.
					CallMon();
					System.Threading.Thread.Sleep(500);
					
					if (FindDevicePresent() != 2) {
						CallMon();
						if (FindDevicePresent() != 2) {
							Microsoft.VisualBasic.Interaction.MsgBox("Could not find FBL Monitor", MsgBoxStyle.Exclamation);
							return;
						}
					}
					
					break; //goto detect FBL Version
					
					
					
					//=== Application in FBL Mode, detect version already
				case 2:
                    s = "FindDevice: FBL allready started";
					LogText(ref s);
					FindAppInfo();
					break;
					
					
					
					//=== FBL in Prog Mode
				case 3:
                    // In program mode the device already answers the "I" query in LoadFBLInfo200.
                    // The version comes from there, and the later version detection and mode setup
                    // are skipped.
                    s = "FindDevice: Monitor in ProgMode";
					LogText(ref s);
					Prog_2xx.LoadFBLInfo200();
					if (Misc.FBLVersionNum >= 200) {
						Misc.ModeFBL = 2;
					}
                    
					return;
					
			}
			
			//Detect FBL Version
			DetectFBLVersion();
			
			//Determine FBL 1xx or FBL 2xx
			CallFBL1xx2xx();
			
		}
		
		public static void CallMon()
		{
			
			//send mode Switch, wait a while
			string s;
			short i;
            // Each command gets a 3 s reply window and is followed by a pause of 10 * 80 = 800 ms
            // from Wait_n_50ms.
            i = 30;
            s = "XX 9151";
			SendCommand(ref s, ref i);
            i = 10;
            Misc.Wait_n_50ms(ref i);
			
			//Call Monitor
			s = "XMon";
			i = 30;
			s = SendCommand(ref s, ref i);
            i = 10;
            Misc.Wait_n_50ms(ref i);
			
		}
		
		public static void DetectFBLVersion()
		{
			string reply;
			string fblVersion;
			short i;
			// The answer to "Q" is read twice, up to 4 s each time, and joined, so text after the
			// first line ending is searched too.
			My.MyProject.Forms.FormMain.MSComm1.Write("Q");
			i = 40;
			reply = RecString(ref i);
			i = 40;
			reply = reply + RecString(ref i);
			if (Strings.InStr(reply, "FBL", CompareMethod.Binary) != 0) {
				fblVersion = Strings.Mid(reply, Strings.InStr(reply, "FBL", CompareMethod.Binary));
				i = (short) (Strings.InStr(fblVersion, "\r", CompareMethod.Binary));
				if (i != 0)
					fblVersion = Strings.Left(fblVersion, i - 2);
				FBLVersionText = fblVersion;
				// Characters 5 to 8 hold the version. For "FBL 2.05" that gives "2.05", major 2
				// and minor 5, so FBLVersionNum becomes 205.
				fblVersion = Strings.Mid(fblVersion, 5, 4);
				FBLVersionMajor = Conversions.ToShort(Strings.Split(fblVersion, ".", -1, CompareMethod.Binary)[0]);
				FBLVersionMinor = Conversions.ToShort(Strings.Split(fblVersion, ".", -1, CompareMethod.Binary)[1]);
                My.MyProject.Forms.FormMain.lblEqupFBL.Text = fblVersion;
			} else {
				// Without "FBL" in the reply the version is 0, which CallFBL1xx2xx maps to ModeFBL
				// 0.
				FBLVersionMajor = 0;
				FBLVersionMinor = 0;
			}
			FBLVersionNum = (short) (FBLVersionMajor * 100 + FBLVersionMinor);
			
			string s = string.Format(System.Globalization.CultureInfo.InvariantCulture, "FBL Version {0:0.00} {1}", FBLVersionNum, reply);
			LogText(ref s);
		}

        public static void SetCommToHighSpeed(ref bool t)
        {
            // Both settings use 8 data bits, no parity and one stop bit; only the baud rate
            // differs. The 100 ms sleep comes after the change, before the next write.
            SerPort comm = My.MyProject.Forms.FormMain.MSComm1;
            if (t) {
                //====== speed up
                comm.BaudRate = 38400;
                comm.Parity = System.IO.Ports.Parity.None;
                comm.DataBits = 8;
                comm.StopBits = System.IO.Ports.StopBits.One;
                comm.Encoding = System.Text.Encoding.Default;
                HighSpeedMode = true;
                System.Threading.Thread.Sleep(100);
            } else {
                //=== normal speed
                comm.BaudRate = 19200;
                comm.Parity = System.IO.Ports.Parity.None;
                comm.DataBits = 8;
                comm.StopBits = System.IO.Ports.StopBits.One;
                comm.Encoding = System.Text.Encoding.Default;
                HighSpeedMode = false;
                System.Threading.Thread.Sleep(100);
            }
        }
        public static void CallFBL1xx2xx()
		{
			string reply;
			short i;
			bool HighSpeed;
			
			//Determine FBL 1xx or FBL 2xx
			if (Misc.FBLVersionNum >= 100 & Misc.FBLVersionNum <= 199) {
				Misc.ModeFBL = 1;
				
				
			} else if (Misc.FBLVersionNum >= 200) {
				HighSpeed = false;
				Misc.SetCommToHighSpeed(ref HighSpeed);
				
				// The reply to "Y" is read after 6 * 80 = 480 ms. If it contains "384", this side
				// switches to 38400 baud; otherwise it stays at 19200.
				My.MyProject.Forms.FormMain.MSComm1.Write("Y");
				i = 6;
				Misc.Wait_n_50ms(ref i);
				i = 10;
				reply = Misc.RecString(ref i);
				if (Strings.InStr(reply, "384", CompareMethod.Binary) != 0) {
					HighSpeed = true;
					Misc.SetCommToHighSpeed(ref HighSpeed);
				}
				
				i = 4;
				Misc.Wait_n_50ms(ref i);
				string s = "Mode H";
				i = 5;
				HighSpeed = true;
				Prog_2xx.FBLWriteText(ref s, ref i, ref HighSpeed);
				My.MyProject.Forms.FormMain.MSComm1.Write("M");
				i = 10;
				reply = Misc.RecString(ref i);
				if (Strings.InStr(reply, "##", CompareMethod.Binary) != 0) {
					Misc.ModeFBL = 2;
				} else {
                    Misc.ModeFBL = 0;
				}
				
			} else {
				
				Misc.ModeFBL = 0;
			}
			
		}
		
	}
}
