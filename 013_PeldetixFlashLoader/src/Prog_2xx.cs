/*
 * Programs an FBL 2xx device from Misc.FlashData over the serial port and verifies the result by
 * CRC. ProgAll_200 confirms program mode with FBLProgrammMode and reads the device limits with
 * LoadFBLInfo200. It then programs the main area from 0x4010 upward and checks the CRC with the
 * 16-byte boot block at 0x4000 blanked. After that it writes the boot block and checks again.
 * FBLProgrammData_2xx sends 16-byte blocks after an "A" address command, skips blocks that are all
 * 0xFF, and rewinds whenever the device sends anything back.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows.Forms;
using System.Drawing;

namespace Peldetix.FlashLoader
{
	[Microsoft.VisualBasic.CompilerServices.StandardModule()]
	sealed partial class Prog_2xx
	{
		/// <summary>
		/// Four hex digits plus "h", set by CheckCRC and used in the log lines of ProgAll_200.
		/// </summary>
		public static string FBL_CRC_HexStr;
		public static string RAM_CRC_HexStr;
		static bool GoAhead;
		static string hhex;
		/// <summary>
		/// Returns true on a CRC mismatch. A device that is not in program mode is logged and gives
		/// false. The CRC2 result sets the final value, so it replaces the outcome of the CRC1
		/// check.
		/// </summary>
		public static bool ProgAll_200()
		{
			bool functionReturnValue = false;
			short typ;
			string s;
			
			if (FBLProgrammMode()) {
				
				LoadFBLInfo200();
				
				//==== First Proggramm Main Data (0)
				typ = 0;
				ProgData_200(ref typ);
				typ = 0;
				if (CheckCRC(ref typ) != 0) {
					s = "CRC1: Fail " + FBL_CRC_HexStr + " <> RAM:" + RAM_CRC_HexStr;
					Misc.LogText(ref s);
					functionReturnValue = true;
				} else {
					s = "CRC1: OK " + FBL_CRC_HexStr;
					Misc.LogText(ref s);
					
					//==== Then Bootblock
					if (! Misc.Break) {
						typ = 1;
						ProgData_200(ref typ);
					}
				}
				
				//==== All Done check CRC
				typ = 1;
				if (CheckCRC(ref typ) != 0) {
					s = "CRC2: Fail " + FBL_CRC_HexStr + " <> RAM:" + RAM_CRC_HexStr;
					Misc.LogText(ref s);
					functionReturnValue = true;
				} else {
					s = "CRC2: OK " + FBL_CRC_HexStr;
					Misc.LogText(ref s);
					functionReturnValue = false;
				}
			} else {
				s = "Not in Programm Mode";
				Misc.LogText(ref s);
			}
			return functionReturnValue;
		}
		public static void ProgData_200(ref short i)
		{
			FormMain instance = My.MyProject.Forms.FormMain;
			
			instance.Cursor = Cursors.WaitCursor;
			int highestAdr;
			int startAdr;
			int count;
			// A highest address below 0x4010 (16400) counts as no loaded file. Main data (i = 0)
			// runs from 0x4010 up to the highest non-0xFF byte; any other i writes the 16-byte
			// boot block at 0x4000.
			highestAdr = Misc.FindHighestDataByte();
			if (highestAdr < 16400) {
				highestAdr = 16400;
				Microsoft.VisualBasic.Interaction.MsgBox("No File loaded", MsgBoxStyle.Exclamation);
				Misc.Break = true;
			} else if (i == 0) {
				startAdr = 16400;
				// Example: a highest byte at 0x12345 gives count 0xE335. FBLProgrammData_2xx then
				// uses 3636 blocks, which reach up to 0x1234F and include that byte.
				count = highestAdr - 16400;
				FBLProgrammData_2xx(ref startAdr, ref count);
			} else {
				startAdr = 16384;
				// 16 bytes make two blocks in FBLProgrammData_2xx, so the block at 0x4010 is sent
				// again after the boot block.
				count = 16;
				FBLProgrammData_2xx(ref startAdr, ref count);
			}
			instance.Cursor = Cursors.Default;
		}
		public static void FBLProgrammData_2xx(ref int SAdr, ref int Cnt)
		{
			
			//Program Flash with Loaded Data
			//SAdr = source start address
			//Cnt  = Numver of byte to program
			string received;
			double percentPerBlock = 0;
			int blockCount;
			bool setAdr;
			int i;
			short errcnt;
			FormMain instance = My.MyProject.Forms.FormMain;
			
			errcnt = 10;
			Misc.Break = false;
			
			string s = "PROG200: " + Conversion.Hex(SAdr) + "," + Conversion.Hex(Cnt);
			Misc.LogText(ref s);
			
			//First fill the Progress bar
			
			blockCount = Cnt / 16 + 1;
			if (blockCount != 0) {
				percentPerBlock = 100.0 / blockCount;
			}
			FBLSetPrgAdr(ref SAdr);
			setAdr = true;
			int loopTo = blockCount;
			short displayLine = 0;
			bool clearLine = false;
			for (i = 1; i <= loopTo; i++) {
				//===================== Send 16 Bytens
				if (EmptyByteArray(Misc.FlashData, SAdr, 16)) {
					//make auxiliay point
					setAdr = true;
				} else {
					if (setAdr) {
						FBLSetPrgAdr(ref SAdr);
					}
					setAdr = false;
					instance.MSComm1.Write("Q");
					FBLSendData(ref Misc.FlashData, SAdr, 16);
				}
				
				//alway add 16 to SAdr to skip this block
				SAdr += 16;
				
				while (true) {
					//if read buffer not empty, there is communication problem
					if (instance.MSComm1.BytesToRead > 0) {
						received = instance.MSComm1.ReadExisting();
						instance.MSComm1.DiscardOutBuffer();
						errcnt -= 1;
						if (errcnt < 0) {
							goto Done;
						}
						// Twenty 0xFF bytes are sent, and whatever comes back within 200 ms is
						// discarded.
						instance.MSComm1.Write(new string(Strings.Chr(255), 20));
						while (instance.MSComm1.BytesToWrite > 0) {
							System.Threading.Thread.Sleep(2);
						} //delay the characters
						System.Threading.Thread.Sleep(200);
						received = instance.MSComm1.ReadExisting();
						// SAdr is already past the current block, so the code rewinds two blocks.
						// Example at i = 5: SAdr drops from start + 80 to start + 48 and i to 3,
						// so the loop's i++ resends blocks 4 and 5. Below i = 3 it restarts from
						// the first block.
						if (i < 3) {
							SAdr -= i * 16;
							i = 0;
						} else {
							SAdr -= 32;
							i -= 2;
						}
						setAdr = true;
						s = "Prog200: ReProg 0x" + Strings.Right("00000" + Conversion.Hex(SAdr), 5);
						Misc.LogText(ref s);
					}
					if (Misc.Break) {
						s = "User Break";
						Misc.LogText(ref s);
						s = "Prog: User Break   ";
						displayLine = 6;
						clearLine = true;
						FBLWriteText(ref s, ref displayLine, ref clearLine);
						goto Done;
					}
					// The check loop ends once at most 4 bytes wait in the output buffer. The loop
					// below then waits the same way while pumping events.
					if ((instance.MSComm1.BytesToWrite <= 4)) {
						break;
					}
				}
				while (instance.MSComm1.BytesToWrite > 4) {
					System.Windows.Forms.Application.DoEvents();
					System.Threading.Thread.Sleep(1);
				}
				// Progress is shown on the first block and every 256 blocks after that. The
				// remaining-time estimate allows 0.00577 s per block.
				if (i % 256 == 1) {
					instance.Lbl_Remaining.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0}% done (Remaining Time {1:0} sec)", i * percentPerBlock, (blockCount - i) * 0.00577);
					s = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Prog: {0:0}%", i * percentPerBlock);
					displayLine = 6;
					clearLine = false;
					FBLWriteText(ref s, ref displayLine, ref clearLine);
					System.Windows.Forms.Application.DoEvents();
				}
			}
			
			//Update Text at end
			s = "Prog: Finished  ";
			// displayLine is set again before each FBLWriteText call because that method changes
			// its ref argument.
			displayLine = 6;
			clearLine = true;
			FBLWriteText(ref s, ref displayLine, ref clearLine);
			
			Done: ;
			instance.Lbl_Remaining.Text = "";
		}
		/// <summary>
		/// Sends one character at a time and waits until each has left the buffer. Any incoming
		/// byte discards the pending output and ends the send early.
		/// </summary>
		public static void FBLSendData(ref string data)
		{
			short i;
			SerPort comm = My.MyProject.Forms.FormMain.MSComm1;
			comm.ReceivedBytesThreshold = 1;
			GoAhead = false;
			for (i = 0; i <= Strings.Len(data) - 1; i++) {
				comm.Write(data.ToCharArray(), i, 1);
				if (comm.BytesToRead > 0) {
					comm.DiscardOutBuffer();
					System.Threading.Thread.Sleep(1);
					return;
				}
				while (comm.BytesToWrite > 0) {
					System.Windows.Forms.Application.DoEvents();
				}
				if (! GoAhead) {
					System.Windows.Forms.Application.DoEvents();
				}
				GoAhead = false;
			}
		}
		/// <summary>
		/// this sends a block of a byte array over the serial port.
		/// </summary>
		/// <param name="data">data to be sent.</param>
		/// <param name="Start">Offset of the first byte in data.</param>
		/// <param name="length">Number of bytes to send.</param>
		public static void FBLSendData(ref byte[] data, int Start, int length)
		{
			SerPort comm = My.MyProject.Forms.FormMain.MSComm1;
			comm.ReceivedBytesThreshold = 1;
			GoAhead = false;
			comm.Write(data, Start, length);
			// Incoming bytes are taken as an error, so pending output is dropped. The check loop
			// in FBLProgrammData_2xx then sees the waiting input and rewinds.
			if (comm.BytesToRead > 0) {
				comm.DiscardOutBuffer();
				System.Threading.Thread.Sleep(1);
			} else {
				while (comm.BytesToWrite > 0) {
					
					//wait until all bytes have been sent
					System.Windows.Forms.Application.DoEvents();
				}
				comm = null;
			}
		}
		
		public static void CharSended()
		{
		}
		public static void FBLSetPrgAdr(ref int Adr)
		{
			
			//Adjust Prog Address
			short hexPos;
			int AdrResp;
			string s;
			byte[] adrBytes = new byte[4];
			short TimeOut;
			
			FormMain instance = My.MyProject.Forms.FormMain;
			instance.MSComm1.Write("A");
			
			// The address goes out as three bytes, high byte first, so 0x4010 is sent as 00 40 10.
			// SendCommand then adds a CR and reads the echo.
			adrBytes[0] = (byte) ((Adr & 0xff0000) / 65536);
			adrBytes[1] = (byte) ((Adr & 0xff00) / 256);
			adrBytes[2] = (byte) (Adr & 0xff);
			
			instance.MSComm1.Write(adrBytes, 0, 3);

			s = "";
			TimeOut = 10;
			s = Misc.SendCommand(ref s, ref TimeOut);

			// The echo is parsed from "0x0" onward, so "0x04010" gives 0x4010. A reply without
			// "0x0" gives -1. A mismatch only beeps, and programming goes on.
			hexPos = (short) (Strings.InStr(s, "0x0", CompareMethod.Binary));
			if (hexPos != 0) {
				AdrResp = Conversions.ToInteger("&h0" + Strings.Mid(s, hexPos + 2));
			} else {
				AdrResp = -1;
			}
			if ((AdrResp != Adr)) {
				Interaction.Beep();
			}
		}
		/// <summary>
		/// Runs only in program mode. "EA" gets up to 5 s. A "#0" reply leads to a blank check,
		/// "#1" returns without a log line, and any other reply is logged as an error.
		/// </summary>
		public static void FBLEraseFlash_2xx()
		{
			string s;
			string logPrefix = "FlashErase200:";
			if (! FBLProgrammMode()) {
				return;
			}
			
			s = "EA";
			short TimeOut = 50;
			s = Misc.SendCommand(ref s, ref TimeOut);
			if (Strings.InStr(s, "#0", CompareMethod.Binary) != 0) {
				if (FBLBlankCheck_2xx()) {
					s = logPrefix + "Flash Blank";
					Misc.LogText(ref s);
				} else {
					s = logPrefix + "Flash not Blank";
					Misc.LogText(ref s);
				}
			} else if (Strings.InStr(s, "#1", CompareMethod.Binary) != 0) {
				return;
			} else {
				s = logPrefix + "Error:" + s;
				Misc.LogText(ref s);
			}
		}
		public static bool FBLBlankCheck_2xx()
		{
			string s;
			
			My.MyProject.Forms.FormMain.MSComm1.DiscardInBuffer();
			
			s = "B";
			short TimeOut = 50;
			s = Misc.SendCommand(ref s, ref TimeOut);
			// Only a reply containing "not" means not blank. An empty reply after a timeout is
			// reported as blank.
			if (Strings.InStr(s, "not", CompareMethod.Binary) != 0) {
				return false;
			} else {
				return true;
			}
		}
		public static void FBLWriteText(ref string text, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue((short)0)] ref short line, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(false)] ref bool clr)
		{
			
			//Write a text to the Display
			string s;
			short TimeOut;
			if (line == 0) {
				line = 9;
			} else {
				line -= 1;
			}
			if (clr) {
				s = "C" + Conversions.ToString(line);
				TimeOut = 2;
				Misc.SendCommand(ref s, ref TimeOut);
			}
			s = "D" + Conversions.ToString(line) + text + Conversions.ToString(Strings.Chr(8));
			TimeOut = 2;
			Misc.SendCommand(ref s, ref TimeOut);
		}
		public static short CheckCRC(ref short typ)
		{
			short functionReturnValue = 0;
			
			//calculates CRC of the FLash Data and Checks it to the PUR Crc
			//typ = 0: bootblock is cleared for the calculation
			
			byte[] savedBytes = new byte[16 + 1];
			short i;
			int ramCrc;
			int crc;
			CRC_Calc.MakeCRCLookUpTable();
			
			//clear Bootsector
			if (typ == 0) {
				for (i = 0; i <= 15; i++) {
					savedBytes[i] = Misc.FlashData[16384 + i];
					Misc.FlashData[16384 + i] = 0xff;
				}
			}
			
			int CRCRamStart = 0x4000;
			// The range runs from 0x4000 up to Misc.FBLFlashSize, so LoadFBLInfo200 must have set
			// that field first.
			int CRCRamSize = Misc.FBLFlashSize - 0x4000;
			ramCrc = CRC_Calc.CalcCRC(ref CRCRamStart, ref CRCRamSize, ref Misc.FlashData);
			
			//restore bootblock
			if (typ == 0) {
				for (i = 0; i <= 15; i++) {
					Misc.FlashData[16384 + i] = savedBytes[i];
				}
			}
			
			//CalcCRC PUR and compace to Result
			crc = FBLCRCCheck();
			if (crc == ramCrc) {
				functionReturnValue = 0; //OK
			} else {
				functionReturnValue = 1; //Compare fail
			}
			// Hex values are padded to four digits, so 0x1A gives "001Ah".
			FBL_CRC_HexStr = Strings.Right("000" + Conversion.Hex(crc), 4) + "h";
			RAM_CRC_HexStr = Strings.Right("000" + Conversion.Hex(ramCrc), 4) + "h";
			
			My.MyProject.Forms.FormMain.Label11[0].Text = "RAM: " + RAM_CRC_HexStr;
			My.MyProject.Forms.FormMain.Label11[1].Text = "FBL: " + FBL_CRC_HexStr;
			
			return functionReturnValue;
		}
	    public static void LoadFBLInfo200()
	    {
	        string info;
	        string versionNumber;
	        if (FBLProgrammMode()) {
	            info = "I";
	            short TimeOut = 10;
	            info = Misc.SendCommand(ref info, ref TimeOut);
	            // The reply to "I" is split on commas. Fields 1 to 5 are the version text, board,
	            // flash type, flash begin and flash size, the last two in hex. The second word of
	            // the version text holds the number, so "X 2.05" gives FBLVersionNum 205.
	            if (string.CompareOrdinal(Strings.Mid(info, 1, 1), "I") == 0) {
	                Misc.FBLVersion = Strings.Split(info, ",", -1, CompareMethod.Binary)[1];
	                Misc.FBLBoard = Strings.Split(info, ",", -1, CompareMethod.Binary)[2];
	                Misc.FBLFlashType = Strings.Split(info, ",", -1, CompareMethod.Binary)[3];
	                Misc.FBLFlashBegin = Conversions.ToInteger("&H" + Strings.Split(info, ",", -1, CompareMethod.Binary)[4]);
	                Misc.FBLFlashSize = Conversions.ToInteger("&H" + Strings.Split(info, ",", -1, CompareMethod.Binary)[5]);
	                versionNumber = Strings.Split(Misc.FBLVersion, " ", -1, CompareMethod.Binary)[1];
	                Misc.FBLVersionMajor = Conversions.ToShort(Strings.Split(versionNumber, ".", -1, CompareMethod.Binary)[0]);
	                Misc.FBLVersionMinor = Conversions.ToShort(Strings.Split(versionNumber, ".", -1, CompareMethod.Binary)[1]);
	                Misc.FBLVersionNum = (short) (Misc.FBLVersionMajor * 100 + Misc.FBLVersionMinor);
	                // The size is shown in KiB, so 0x80000 gives "512k".
	                info = Misc.FBLVersion + " on " + Misc.FBLBoard + " Type " + Misc.FBLFlashType + " Size: " + Conversions.ToString(Misc.FBLFlashSize / 1024.0) + "k";
	                Misc.LogText(ref info);
	            }
	        }
	    }
        public static bool FBLProgrammMode()
		{
			string s;
			s = "M";
			short TimeOut = 10;
			s = Misc.SendCommand(ref s, ref TimeOut);
			// "##" is the program-mode prompt, also checked by FindDevicePresent and
			// CallFBL1xx2xx.
			if (Strings.InStr(s, "##", CompareMethod.Binary) != 0) {
				return true;
			} else {
				return false;
			}
		}
		public static bool FBLRun_200()
		{
			bool functionReturnValue = false;
			
			string s;
			
			My.MyProject.Forms.FormMain.MSComm1.DiscardInBuffer();
			
			// "R" is sent, then after 240 ms a 200 ms read follows. A reply with "#1" counts as
			// failure and gives true; otherwise the port goes back to 19200 baud.
			My.MyProject.Forms.FormMain.MSComm1.Write("R");
			
			s = "RUN: Run Application";
			Misc.LogText(ref s);
			
			short Arg1 = 3;
			Misc.Wait_n_50ms(ref Arg1);

			Arg1 = 2;
			s = Misc.RecString(ref Arg1);
			if (Strings.InStr(s, "#1", CompareMethod.Binary) != 0) {
				s = "RUNFail" + s;
				Misc.LogText(ref s);
				functionReturnValue = true;
			} else {
				bool HighSpeed = false;
				Misc.SetCommToHighSpeed(ref HighSpeed);
				functionReturnValue = false;
			}
			return functionReturnValue;
		}
		//==============================
		public static bool EmptyByteArray(byte[] arr, int offset, int count)
		{
			// True when the count bytes starting at offset are all 0xFF; a count of 0 gives true.
			bool erg = true;
			int i;
			int loopTo = count - 1;
			for (i = 0; i <= loopTo; i++) {
				if (! (arr[i + offset] == 0xff))
					erg = false;
			}
			return erg;
		}
		
	}
}
