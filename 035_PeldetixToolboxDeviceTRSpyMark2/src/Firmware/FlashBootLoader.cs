/*
 * Updates a device's firmware over a serial link through its flash boot loader, using one
 * process-wide instance. Download checks the file and uses the device's reply markers to bring it
 * into monitor or programming mode. It then picks the version 1 or version 2 protocol from the
 * monitor version and erases, programs, verifies and reboots. Both protocols share one in-memory
 * flash image, filled by LoadFlashData from an S-record (.a20) or binary (.spf) file, and one
 * serial port whose speed switches between 19200 and 38400 baud. Progress goes out through
 * FirmwareDownloadStatus, failures as FirmwareException, and a simulation flag swaps the device
 * work for timed fake progress.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Peldetix.Toolbox.Library.AddIn.Firmware_Update;
using Peldetix.Toolbox.Library.Common;
using Peldetix.Toolbox.Library.Communication;
using Peldetix.Toolbox.Library.Driver;
using Peldetix.Toolbox.Library.Driver.DriverEventHandling;
using Peldetix.Toolbox.Library.Driver.ExceptionHandling;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Peldetix.Toolbox.Device.TRSpyMark2.Resources;
namespace Peldetix.Toolbox.Device.TRSpyMark2.Firmware
{
	/// <summary>
	/// Holds a single flash image and serial port per process, so only one download at a time can
	/// use this object; every protocol step reads and writes the shared mabytFlashData buffer.
	/// </summary>
	public class FlashBootLoader : DriverBase
	{
		/// <summary>
		/// Private so that GetInstance is the only way to obtain the object.
		/// </summary>
		private FlashBootLoader()
		{
			this.mblnSimulation = false;
			// The image covers addresses 0 to 524288 inclusive; file data is written to it at the
			// addresses found in the file.
			this.mabytFlashData = new byte[524289];
			this.mblnMonitorStarted = false;
			this.mblnDisableHighSpeed = false;
			this.mblnIgnoreExecutingFlag = false;
			this.mblnUseFBL1 = false;
			this.menmDownloadError = FlashBootEnums.DOWNLOAD_ERROR.DLES_NO_ERROR;
			this.sblnHighSpeed_SetHighSpeedDownload = false;
			this.sstrSettings_SetHighSpeedDownload = string.Empty;
			// serialPort must be assigned before ConfigureSerialPort runs, because that method
			// sets buffer sizes and timeouts through this field.
			this.serialPort = base.SerialPort;
			this.ConfigureSerialPort(base.SerialPort);
			this.logWriter = Peldetix.Toolbox.Library.Common.LogWriter.getInstance();
		}
		/// <summary>
		/// Double-checked locking: the volatile instance field is tested once without the lock for
		/// speed and again inside it, so two threads calling at once cannot both construct an
		/// instance.
		/// </summary>
		public static FlashBootLoader GetInstance()
		{
			if (FlashBootLoader.instance == null)
			{
				lock (FlashBootLoader.mLock)
				{
					if (FlashBootLoader.instance == null)
					{
						FlashBootLoader.instance = new FlashBootLoader();
					}
				}
			}
			return FlashBootLoader.instance;
		}
		/// <summary>
		/// When true, CheckMonitorStatus sends "X" instead of "Y" to a version 2 monitor and never
		/// switches the port to 38400 baud.
		/// </summary>
		public bool DisableHighSpeedDownload
		{
			get
			{
				return this.mblnDisableHighSpeed;
			}
			set
			{
				this.mblnDisableHighSpeed = value;
			}
		}
		/// <summary>
		/// Only ProgramData1 sets this, and only on its non-throwing failure path; other failures
		/// are reported by exceptions instead.
		/// </summary>
		public FlashBootEnums.DOWNLOAD_ERROR DownloadError
		{
			get
			{
				return this.menmDownloadError;
			}
		}
		/// <summary>
		/// When true, GetMonitorVersion reports 100 whatever the device says, which forces the
		/// version 1 protocol.
		/// </summary>
		public bool UseFBL1
		{
			get
			{
				return this.mblnUseFBL1;
			}
			set
			{
				this.mblnUseFBL1 = value;
			}
		}
		/// <summary>
		/// Replaces the port used by every later command; it does not rerun ConfigureSerialPort on
		/// the new port.
		/// </summary>
		internal SerialPort CommPortInstance
		{
			set
			{
				this.serialPort = value;
			}
		}
		internal bool Simulation
		{
			set
			{
				this.mblnSimulation = value;
			}
		}
		/// <summary>
		/// Runs the whole update and returns true only when the chosen protocol reports success; a
		/// missing or invalid file, or a monitor that is not ready, ends in FirmwareException.
		/// Status events carry a progress value, a step count and a step description, and each
		/// event is raised with 0 when a step starts and 1 when it ends.
		/// </summary>
		public bool Download(string FileName)
		{
			int fileSize = 0;
			int progress = 0;
			bool fileIsValid = false;
			string appName = string.Empty;
			bool monitorReady = false;
			bool downloadComplete = false;
			if (!this.mblnSimulation)
			{
				EventHandler<DownloadStatusEventArgs> eventHandler = this.firmwareDownloadStatusHandler;
				if (eventHandler != null)
				{
					eventHandler(this, new DownloadStatusEventArgs(0, new int?(1), MainRes.STEP_1_DESCRIPTION));
				}
				EventHandler<DownloadStatusEventArgs> eventHandler2 = this.firmwareDownloadStatusHandler;
				if (eventHandler2 != null)
				{
					eventHandler2(this, new DownloadStatusEventArgs(1, new int?(1), MainRes.STEP_1_DESCRIPTION));
				}
				// A missing file and a file that fails validation both raise the same
				// FIRMWARE_FILE_NOT_FOUND message.
				if (File.Exists(FileName))
				{
					EventHandler<DownloadStatusEventArgs> eventHandler3 = this.firmwareDownloadStatusHandler;
					if (eventHandler3 != null)
					{
						eventHandler3(this, new DownloadStatusEventArgs(0, new int?(1), MainRes.STEP_2_DESCRIPTION));
					}
					this.mblnIgnoreExecutingFlag = true;
					DateTime fileDate = DateTime.FromOADate(0.0);
					FlashBootEnums.FILE_TYPE fileType = FlashBootEnums.FILE_TYPE.FT_UNKNOWN;
					// Validation also loads and then clears the flash image; the chosen protocol
					// reloads the file itself later.
					this.GetFileInformation(FileName, ref fileIsValid, ref fileType, ref fileSize, ref fileDate, ref appName);
					this.mblnIgnoreExecutingFlag = false;
					if (fileIsValid)
					{
						EventHandler<DownloadStatusEventArgs> eventHandler4 = this.firmwareDownloadStatusHandler;
						if (eventHandler4 != null)
						{
							eventHandler4(this, new DownloadStatusEventArgs(1, new int?(1), MainRes.STEP_2_DESCRIPTION));
						}
						FlashBootEnums.MONITOR_TYPE monitorType = FlashBootEnums.MONITOR_TYPE.MT_NOT_SUPPORTED;
						// monitorType starts as MT_NOT_SUPPORTED, which makes CheckMonitorStatus
						// ask the device for its monitor version unless it is already in
						// programming mode.
						this.CheckMonitorStatus(ref monitorReady, ref monitorType);
						if (monitorReady)
						{
							// A ready monitor whose type is neither version leaves
							// downloadComplete false, so the method returns false without an
							// exception.
							if (monitorType == FlashBootEnums.MONITOR_TYPE.MT_VER_1)
							{
								downloadComplete = this.StartDownload1(FileName, fileType);
							}
							else if (monitorType == FlashBootEnums.MONITOR_TYPE.MT_VER_2)
							{
								downloadComplete = this.StartDownload2(FileName, fileType);
							}
							if (downloadComplete && this.firmwareDownloadStatusHandler != null)
							{
								this.firmwareDownloadStatusHandler(this, new DownloadStatusEventArgs(1, new int?(1), Resources.MainRes.STEP_8_DESCRIPTION));
							}
						}
						else
						{
							throw new FirmwareException(MainRes.MONITOR_NOT_READY_OR_NOT_SUPPORTED);
						}
					}
					else
					{
						throw new FirmwareException(MainRes.FIRMWARE_FILE_NOT_FOUND);
					}
				}
				else
				{
					throw new FirmwareException(MainRes.FIRMWARE_FILE_NOT_FOUND);
				}
			}
			else
			{
				// Simulation path: no file or port is touched, and the fixed sleeps add up to
				// roughly 25 seconds.
				EventHandler<DownloadStatusEventArgs> eventHandler5 = this.firmwareDownloadStatusHandler;
				if (eventHandler5 != null)
				{
					eventHandler5(this, new DownloadStatusEventArgs(0, new int?(0), MainRes.STEP_1_DESCRIPTION));
				}
				Thread.Sleep(1000);
				EventHandler<DownloadStatusEventArgs> eventHandler6 = this.firmwareDownloadStatusHandler;
				if (eventHandler6 != null)
				{
					eventHandler6(this, new DownloadStatusEventArgs(0, new int?(0), MainRes.STEP_2_DESCRIPTION));
				}
				Thread.Sleep(2000);
				EventHandler<DownloadStatusEventArgs> eventHandler7 = this.firmwareDownloadStatusHandler;
				if (eventHandler7 != null)
				{
					eventHandler7(this, new DownloadStatusEventArgs(0, new int?(0), MainRes.STEP_3_DESCRIPTION));
				}
				Thread.Sleep(3500);
				EventHandler<DownloadStatusEventArgs> eventHandler8 = this.firmwareDownloadStatusHandler;
				if (eventHandler8 != null)
				{
					eventHandler8(this, new DownloadStatusEventArgs(0, new int?(0), MainRes.STEP_4_DESCRIPTION));
				}
				Thread.Sleep(1200);
				progress = 0;
				// Steps by 2 from 0 to 100 inclusive, so 51 events at 250 ms each, about 12.75
				// seconds.
				while (progress <= 100)
				{
					EventHandler<DownloadStatusEventArgs> eventHandler9 = this.firmwareDownloadStatusHandler;
					if (eventHandler9 != null)
					{
						eventHandler9(this, new DownloadStatusEventArgs(0, new int?(0), MainRes.STEP_5_DESCRIPTION));
					}
					Thread.Sleep(250);
					progress += 2;
				}
				EventHandler<DownloadStatusEventArgs> eventHandler10 = this.firmwareDownloadStatusHandler;
				if (eventHandler10 != null)
				{
					eventHandler10(this, new DownloadStatusEventArgs(0, new int?(0), MainRes.STEP_6_DESCRIPTION));
				}
				Thread.Sleep(2000);
				EventHandler<DownloadStatusEventArgs> eventHandler11 = this.firmwareDownloadStatusHandler;
				if (eventHandler11 != null)
				{
					eventHandler11(this, new DownloadStatusEventArgs(0, new int?(0), MainRes.STEP_8_DESCRIPTION));
				}
				Thread.Sleep(2500);
				downloadComplete = true;
			}
			return downloadComplete;
		}
		/// <summary>
		/// Only raises OnAbortUpdate; nothing in this class stops a running download in response.
		/// </summary>
		public void AbortUpdate()
		{
			EventHandler eventHandler = this.abortUpdateHandler;
			if (eventHandler != null)
			{
				eventHandler(this, EventArgs.Empty);
			}
		}
		[SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.IO.FileInfo", Justification = "only used inside this class")]
		public bool GetFileInformation(string filename)
		{
			bool FileIsValid = false;
			FlashBootEnums.FILE_TYPE FileType = FlashBootEnums.FILE_TYPE.FT_UNKNOWN;
			int FileSize = 0;
			DateTime FileDate = DateTime.Now;
			string AppName = string.Empty;
			this.GetFileInformation(filename, ref FileIsValid, ref FileType, ref FileSize, ref FileDate, ref AppName);
			return FileIsValid;
		}
		[SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.IO.FileInfo", Justification = "only used inside this class")]
		[SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", MessageId = "fileInfo")]
		public void GetFileInformation(string FileName, ref bool FileIsValid, ref FlashBootEnums.FILE_TYPE FileType, ref int FileSize, ref DateTime FileDate, ref string Application)
		{
			try
			{
				string appName = string.Empty;
				int fileNumber = 0;
				string extension = string.Empty;
				byte firstByte = 0;
				int fileMarker = 0;
				if (File.Exists(FileName))
				{
					this.flashFileInfo = new FileInfo(FileName);
					extension = this.flashFileInfo.Extension;
					// The extension comparison is case-sensitive, so ".A20" is treated as unknown.
					switch (extension)
					{
					case ".a20":
						FileType = FlashBootEnums.FILE_TYPE.FT_HEX;
						break;
					case ".spf":
						FileType = FlashBootEnums.FILE_TYPE.FT_BIN;
						break;
					default:
						FileType = FlashBootEnums.FILE_TYPE.FT_UNKNOWN;
						break;
					}
					fileNumber = FileSystem.FreeFile();
					// The file is opened through VB file numbers; FreeFile picks an unused number
					// and FileGet positions count from 1.
					FileSystem.FileOpen(fileNumber, FileName, OpenMode.Binary, OpenAccess.Default, OpenShare.Default, -1);
					if (FileType != FlashBootEnums.FILE_TYPE.FT_UNKNOWN)
					{
						if (FileType == FlashBootEnums.FILE_TYPE.FT_HEX)
						{
							// S-record files are accepted only when their first byte equals a
							// fixed value.
							FileSystem.FileGet(fileNumber, ref firstByte, 1L);
							if (firstByte != 83)
							{
								FileType = FlashBootEnums.FILE_TYPE.FT_UNKNOWN;
							}
						}
						if (FileType == FlashBootEnums.FILE_TYPE.FT_BIN)
						{
							// Binary files must start with a fixed 4-byte marker, the same value
							// ConvertToBinaryFile writes at position 1.
							FileSystem.FileGet(fileNumber, ref fileMarker, 1L);
							if (fileMarker != 305419896)
							{
								FileType = FlashBootEnums.FILE_TYPE.FT_UNKNOWN;
							}
						}
						FileSystem.FileClose(new int[]
						{
							fileNumber
						});
						if (FileType != FlashBootEnums.FILE_TYPE.FT_UNKNOWN)
						{
							FileSize = (int)new FileInfo(FileName).Length;
							FileDate = new FileInfo(FileName).LastWriteTime;
							// LoadFlashData also verifies the record checksums or the stored CRC,
							// so a corrupt file leaves FileIsValid false.
							if (this.LoadFlashData(FileName, FileType))
							{
								// The application name is read from a fixed address inside the
								// loaded image, not from the file name.
								appName = this.GetStringFromFlashData(FlashBootLoaderCommands.FLASH_ADR_APPNAME, 16);
								Application = appName;
								if (Strings.Left(appName, FlashBootLoaderCommands.FLASH_APPNAME_COMPARE.Length).ToUpper() == FlashBootLoaderCommands.FLASH_APPNAME_COMPARE.ToUpper())
								{
									FileIsValid = true;
								}
							}
							// Refills the image with 0xFF so that no data from a merely inspected
							// file remains in the shared buffer.
							this.ClearFlashData();
						}
					}
					FileSystem.FileClose(new int[]
					{
						fileNumber
					});
				}
				else
				{
					// On a missing file only FileIsValid is written; the other ref parameters keep
					// what the caller passed in.
					FileIsValid = false;
				}
			}
			catch (FirmwareException ex)
			{
				throw ex;
			}
			catch (Exception ex2)
			{
				throw new FirmwareException("GET_FILE_INFO_ERROR", ex2);
			}
		}
		[SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.IO.FileInfo", Justification = "only used inside this class")]
		public void GetFileInformation_VBScript(string FileName, ref bool FileIsValid, ref FlashBootEnums.FILE_TYPE FileType, ref int FileSize, ref DateTime FileDate, ref string Application)
		{
			bool fileIsValid = false;
			FlashBootEnums.FILE_TYPE fileType = FlashBootEnums.FILE_TYPE.FT_UNKNOWN;
			int fileSize = 0;
			DateTime fileDate = DateTime.FromOADate(0.0);
			string appName = string.Empty;
			this.GetFileInformation(FileName, ref fileIsValid, ref fileType, ref fileSize, ref fileDate, ref appName);
			FileIsValid = fileIsValid;
			FileType = fileType;
			FileSize = fileSize;
			FileDate = fileDate;
			Application = appName;
		}
		/// <summary>
		/// Asks the connected boot loader for its version string and returns it trimmed, or an
		/// empty string when the reply is empty; communication errors become FirmwareException.
		/// </summary>
		public string GetVersion()
		{
			string result = string.Empty;
			try
			{
				string reply = string.Empty;
				if (!this.mblnSimulation)
				{
					reply = this.SendCommand(FlashBootLoaderCommands.CMD_GET_FLASH_BOOT_LOADER_VERSION);
					if (reply.Length > 0)
					{
						result = reply.Trim();
					}
				}
				else
				{
					result = "FBL 2.0 (Simulation)";
				}
			}
			catch (Exception ex)
			{
				throw new FirmwareException("Failed to determine Firmware-Version", ex);
			}
			return result;
		}
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		public bool ConvertToBinaryFile(string FirmwareHexFile)
		{
			bool result = false;
			bool fileIsValid = false;
			FlashBootEnums.FILE_TYPE fileType = FlashBootEnums.FILE_TYPE.FT_UNKNOWN;
			int fileSize = 0;
			DateTime fileDate = DateTime.FromOADate(0.0);
			string appName = string.Empty;
			string binaryFileName = string.Empty;
			CRC crc = null;
			int fileNumber = 0;
			int highestAdr = 0;
			int calculatedCrc = 0;
			try
			{
				this.GetFileInformation(FirmwareHexFile, ref fileIsValid, ref fileType, ref fileSize, ref fileDate, ref appName);
				if (fileIsValid && fileType == FlashBootEnums.FILE_TYPE.FT_HEX && this.LoadFlashData(FirmwareHexFile, fileType))
				{
					// Assumes a four-character extension such as ".a20"; the new extension is
					// taken from the resource string without its first character.
					binaryFileName = string.Format("{0}{1}", Strings.Left(FirmwareHexFile, FirmwareHexFile.Length - 4), Strings.Mid(MainRes.SPF_FILE_TYPE, 2));
					highestAdr = this.FindHighestDataByte();
					crc = new CRC();
					// The CRC covers the image from 16384 up to the highest non-0xFF byte. With a
					// highest address of 20000, for example, it starts at 16384 and has length
					// 3616.
					calculatedCrc = crc.CalcCRC(16384, highestAdr - 16384, this.mabytFlashData);
					crc = null;
					fileNumber = FileSystem.FreeFile();
					FileSystem.FileOpen(fileNumber, binaryFileName, OpenMode.Binary, OpenAccess.Default, OpenShare.Default, -1);
					checked
					{
						// Writes zero at positions 1 to 64 before the header fields are written
						// over them.
						for (int i = 1; i <= 64; i++)
						{
							FileSystem.FilePutObject(fileNumber, 0, Conversion.Int(i));
						}
						FileSystem.FilePutObject(fileNumber, 305419896, Conversion.Int(1));
						FileSystem.FilePutObject(fileNumber, 256, Conversion.Int(5));
						FileSystem.FilePutObject(fileNumber, 65, Conversion.Int(9));
						FileSystem.FilePutObject(fileNumber, 16384, Conversion.Int(13));
						FileSystem.FilePutObject(fileNumber, highestAdr - 16384, Conversion.Int(17));
						FileSystem.FilePutObject(fileNumber, calculatedCrc, Conversion.Int(21));
						FileSystem.FilePutObject(fileNumber, "Peldetix Firmware", Conversion.Int(33));
						// Position 0 means the current file position, so the application name
						// follows the text written at position 33.
						FileSystem.FilePutObject(fileNumber, appName, 0L);
						FileSystem.FilePutObject(fileNumber, 0, Conversion.Int(64));
						// Data bytes from 16384 up to two bytes past the highest used address are
						// appended after the header.
						for (int j = 16384; j <= highestAdr + 2; j++)
						{
							FileSystem.FilePutObject(fileNumber, this.mabytFlashData[j], 0L);
						}
						FileSystem.FileClose(new int[]
						{
							fileNumber
						});
						result = true;
					}
				}
			}
			catch (Exception ex)
			{
				throw new FirmwareException("Convert to Binary File failed", ex);
			}
			return result;
		}
		/// <summary>
		/// Clears the image and then fills it from the file. An S-record file is accepted when
		/// every line passes its checksum and the data records parse. A binary file is accepted
		/// when the CRC recomputed over the loaded image equals the CRC stored in its header.
		/// </summary>
		private bool LoadFlashData(string strFileName, FlashBootEnums.FILE_TYPE enmFileType)
		{
			bool result = false;
			int fileNumber = 0;
			int storedCrc = 0;
			int calculatedCrc = 0;
			CRC crc = null;
			int dataLength = 0;
			int startAdr = 0;
			int highestAdr = 0;
			string line = string.Empty;
			int adr = 0;
			bool dataValid = false;
			bool isDataRecord = false;
			checked
			{
				try
				{
					try
					{
						// Clearing first makes every address the file does not set read as 0xFF,
						// which FindHighestDataByte relies on.
						this.ClearFlashData();
						fileNumber = FileSystem.FreeFile();
						if (enmFileType == FlashBootEnums.FILE_TYPE.FT_HEX)
						{
							FileSystem.FileOpen(fileNumber, strFileName, OpenMode.Input, OpenAccess.Default, OpenShare.Default, -1);
							do
							{
								line = FileSystem.LineInput(fileNumber);
								// One bad line checksum rejects the whole file.
								if (!this.CheckSRECCRC(line))
								{
									dataValid = false;
									break;
								}
								isDataRecord = false;
								// S1, S2 and S3 records carry 2-, 3- and 4-byte addresses, so
								// their data starts at character 8, 10 and 12. Other record types
								// are read past without touching the image or dataValid.
								string recordType = line.Substring(0, 2);
								switch (recordType)
								{
								case "S1":
									isDataRecord = true;
									adr = Convert.ToInt32(line.Substring(4, 4), 16);
									dataValid = this.ExtractData(line.Substring(8), adr);
									break;
								case "S2":
									isDataRecord = true;
									adr = Convert.ToInt32(line.Substring(4, 6), 16);
									dataValid = this.ExtractData(line.Substring(10), adr);
									break;
								case "S3":
									isDataRecord = true;
									adr = Convert.ToInt32(line.Substring(4, 8), 16);
									dataValid = this.ExtractData(line.Substring(12), adr);
									break;
								}
								// Lines are read until end of file; the result reflects the last
								// data record read. A file with no data records leaves dataValid
								// false.
								if (isDataRecord && !dataValid)
								{
									break;
								}
							}
							while (!FileSystem.EOF(fileNumber));
							FileSystem.FileClose(new int[]
							{
								fileNumber
							});
						}
						else if (enmFileType == FlashBootEnums.FILE_TYPE.FT_BIN)
						{
							FileSystem.FileOpen(fileNumber, strFileName, OpenMode.Binary, OpenAccess.Read, OpenShare.Default, -1);
							// Header values are read out of order by absolute position; the data
							// then starts at position 65.
							FileSystem.FileGet(fileNumber, ref storedCrc, 21L);
							FileSystem.FileGet(fileNumber, ref dataLength, 17L);
							FileSystem.FileGet(fileNumber, ref startAdr, 13L);
							FileSystem.Seek(fileNumber, 65L);
							// Reads dataLength + 1 bytes, one per address, from startAdr through
							// startAdr + dataLength.
							for (adr = startAdr; adr <= startAdr + dataLength; adr++)
							{
								FileSystem.FileGet(fileNumber, ref this.mabytFlashData[adr], -1L);
							}
							FileSystem.FileClose(new int[]
							{
								fileNumber
							});
							highestAdr = this.FindHighestDataByte();
							crc = new CRC();
							calculatedCrc = crc.CalcCRC(startAdr, highestAdr - startAdr, this.mabytFlashData);
							crc = null;
							dataValid = (calculatedCrc == storedCrc);
						}
						if (dataValid)
						{
							result = true;
						}
					}
					catch (FirmwareException ex)
					{
						throw ex;
					}
					catch (Exception ex2)
					{
						throw new FirmwareException("LOAD_FLASH_ERROR", ex2);
					}
				}
				finally
				{
					// Runs on every exit so that the file number is released even when parsing
					// throws.
					FileSystem.FileClose(new int[]
					{
						fileNumber
					});
				}
				return result;
			}
		}
		/// <summary>
		/// Fills addresses 0 to FLASH_SIZE inclusive with 0xFF, the value the rest of the code
		/// treats as unused flash.
		/// </summary>
		private void ClearFlashData()
		{
			for (int i = 0; i <= FlashBootLoaderCommands.FLASH_SIZE; i = checked(i + 1))
			{
				this.mabytFlashData[i] = byte.MaxValue;
			}
		}
		/// <summary>
		/// Checks one S-record line: the length must equal (count + 2) * 2 characters. Each byte
		/// after the record type, including the count and the checksum byte, is summed, and the low
		/// 8 bits must be 255. For "S9030000FC" the sum is 0x03 + 0x00 + 0x00 + 0xFC = 0xFF.
		/// </summary>
		private bool CheckSRECCRC(string strLine)
		{
			bool result = false;
			int sum = 0;
			checked
			{
				try
				{
					int length = strLine.Length;
					// A line shorter than four characters or with non-hex digits throws here and
					// is rethrown as CHECKSUM_VERIFY_FAILED.
					int byteCount = Convert.ToInt32(strLine.Substring(2, 2), 16);
					sum = 0;
					if (length == (byteCount + 2) * 2)
					{
						for (int i = 2; i < length; i += 2)
						{
							sum += Convert.ToInt32(strLine.Substring(i, 2), 16);
						}
						if ((sum & 255) == 255)
						{
							result = true;
						}
					}
				}
				catch (Exception ex)
				{
					throw new FirmwareException("CHECKSUM_VERIFY_FAILED", ex);
				}
				return result;
			}
		}
		/// <summary>
		/// Stores each hex pair at consecutive addresses starting at lngAdr, leaving out the final
		/// pair, which is the record checksum. An address past the end of the image throws and is
		/// wrapped as EXTRCT_DATA_ERROR.
		/// </summary>
		private bool ExtractData(string strLine, int lngAdr)
		{
			bool result = false;
			checked
			{
				try
				{
					int dataEnd = strLine.Length - 2;
					for (int i = 0; i < dataEnd; i += 2)
					{
						this.mabytFlashData[lngAdr] = (byte)Convert.ToInt32(strLine.Substring(i, 2), 16);
						lngAdr++;
					}
					result = true;
				}
				catch (Exception ex)
				{
					throw new FirmwareException("EXTRCT_DATA_ERROR", ex);
				}
				return result;
			}
		}
		/// <summary>
		/// Scans down from FLASH_SIZE to the last byte that is not 0xFF; an image that is all 0xFF
		/// returns 0.
		/// </summary>
		private int FindHighestDataByte()
		{
			int highestAdr = FlashBootLoaderCommands.FLASH_SIZE;
			checked
			{
				while (highestAdr > 0)
				{
					if (this.mabytFlashData[highestAdr] != 255)
					{
						break;
					}
					highestAdr--;
				}
				return highestAdr;
			}
		}
		/// <summary>
		/// Builds a string from consecutive image bytes, stopping at the first zero byte or once
		/// the offset from the start passes lngMaxLen. A lngMaxLen of 0 means no length limit.
		/// </summary>
		private string GetStringFromFlashData(int lngAdr, int lngMaxLen)
		{
			StringBuilder stringBuilder = new StringBuilder();
			int startAdr = lngAdr;
			checked
			{
				while ((int)this.mabytFlashData[lngAdr] > 0 && (lngAdr - startAdr <= lngMaxLen || lngMaxLen == 0))
				{
					stringBuilder.Append(Strings.Chr((int)this.mabytFlashData[lngAdr]));
					lngAdr++;
				}
				return stringBuilder.ToString();
			}
		}
		private string GetStringFromFlashData(int lngAdr)
		{
			return this.GetStringFromFlashData(lngAdr, 0);
		}
		/// <summary>
		/// Sends a bare CR and reads whatever the device has sent by 100 ms later, retrying until
		/// something arrives. After ten empty reads, the eleventh pass throws FirmwareException.
		/// The reply is then classified by marker: "*1" application, "**" monitor, "##" programming
		/// mode.
		/// </summary>
		private FlashBootEnums.DEVICE_STATUS GetDeviceStatus()
		{
			FlashBootEnums.DEVICE_STATUS result = FlashBootEnums.DEVICE_STATUS.DS_NOT_FOUND;
			int attempts = 0;
			string reply;
			do
			{
				reply = this.SendCommand(string.Empty, true, false, 2000);
				Thread.Sleep(100);
				// The reply from SendCommand is not used because it was called without receiving;
				// the port buffer is read directly instead.
				reply = this.serialPort.ReadExisting();
				checked
				{
					attempts++;
				}
				if (attempts > 10)
				{
					throw new FirmwareException("");
				}
			}
			while (reply.Length == 0);
			if (reply.IndexOf("*1") >= 0)
			{
				result = FlashBootEnums.DEVICE_STATUS.DS_APPLICATION;
			}
			else if (reply.IndexOf("**") >= 0)
			{
				result = FlashBootEnums.DEVICE_STATUS.DS_MONITOR;
			}
			else if (reply.IndexOf("##") >= 0)
			{
				result = FlashBootEnums.DEVICE_STATUS.DS_PROG_MODE;
			}
			else
			{
				// If no marker matched, the device may still be in programming mode at high speed,
				// so "M" is tried at 38400 baud. The port drops back to 19200 if "##" does not
				// come back.
				this.SetHighSpeedDownload(true);
				reply = this.SendCommand("M", true, true, 500);
				if (reply.IndexOf("##") >= 0)
				{
					result = FlashBootEnums.DEVICE_STATUS.DS_PROG_MODE;
				}
				else
				{
					this.SetHighSpeedDownload(false);
				}
			}
			return result;
		}
		/// <summary>
		/// Leaves blnReady untouched when the device is not found, so callers must start it as
		/// false. Programming mode means version 2 at once. Otherwise the monitor version decides:
		/// below 100 unsupported, 100 to 199 version 1, 200 and above version 2 after "M" answers
		/// "##".
		/// </summary>
		private void CheckMonitorStatus(ref bool blnReady, ref FlashBootEnums.MONITOR_TYPE enmType)
		{
			int attempts = 0;
			FlashBootEnums.DEVICE_STATUS monitorStatus = FlashBootEnums.DEVICE_STATUS.DS_NOT_FOUND;
			string reply = string.Empty;
			FlashBootEnums.DEVICE_STATUS deviceStatus = this.GetDeviceStatus();
			if (deviceStatus == FlashBootEnums.DEVICE_STATUS.DS_NOT_FOUND)
			{
				enmType = FlashBootEnums.MONITOR_TYPE.MT_NOT_SUPPORTED;
			}
			else if (deviceStatus == FlashBootEnums.DEVICE_STATUS.DS_APPLICATION)
			{
				// From the application, up to three StartMonitor calls are made, each followed by
				// a fresh status check.
				attempts = 3;
				do
				{
					this.StartMonitor();
					attempts--;
					monitorStatus = this.GetDeviceStatus();
				}
				while (monitorStatus != FlashBootEnums.DEVICE_STATUS.DS_MONITOR && attempts != 0);
				if (monitorStatus == FlashBootEnums.DEVICE_STATUS.DS_MONITOR)
				{
					blnReady = true;
				}
			}
			else if (deviceStatus == FlashBootEnums.DEVICE_STATUS.DS_MONITOR)
			{
				blnReady = true;
			}
			else if (deviceStatus == FlashBootEnums.DEVICE_STATUS.DS_PROG_MODE)
			{
				enmType = FlashBootEnums.MONITOR_TYPE.MT_VER_2;
				blnReady = true;
			}
			// Because of this check, the version query runs whenever the caller passed
			// MT_NOT_SUPPORTED and the device was not already in programming mode, and it
			// overrides blnReady set above.
			if (enmType == FlashBootEnums.MONITOR_TYPE.MT_NOT_SUPPORTED)
			{
				long monitorVersion = this.GetMonitorVersion();
				if (monitorVersion < 100L)
				{
					enmType = FlashBootEnums.MONITOR_TYPE.MT_NOT_SUPPORTED;
					blnReady = false;
					return;
				}
				if (monitorVersion >= 100L && monitorVersion <= 199L)
				{
					enmType = FlashBootEnums.MONITOR_TYPE.MT_VER_1;
					blnReady = true;
					return;
				}
				if (monitorVersion >= 200L)
				{
					if (!this.mblnDisableHighSpeed)
					{
						reply = this.SendCommand("Y", false, true, 500);
						// Switches the port to 38400 baud only if the reply to "Y" contains a
						// specific number; otherwise the port stays at its current speed.
						if (reply.IndexOf(384.ToString(CultureInfo.InvariantCulture)) >= 0)
						{
							this.SetHighSpeedDownload(true);
						}
						Thread.Sleep(100);
						this.WriteDisplay2(string.Format("TRSpy2 DLL v{0}.{1}.{2}", new object[]
						{
							FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileMajorPart,
							FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileMinorPart,
							FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FilePrivatePart
						}), 5);
						this.WriteDisplay2("Mode H", 6);
					}
					else
					{
						reply = this.SendCommand("X", false, true, 500);
						this.WriteDisplay2("Mode  ", 6);
					}
					reply = this.SendCommand("M", false, true, 500);
					if (reply.IndexOf("##") >= 0)
					{
						enmType = FlashBootEnums.MONITOR_TYPE.MT_VER_2;
						blnReady = true;
						return;
					}
					enmType = FlashBootEnums.MONITOR_TYPE.MT_NOT_SUPPORTED;
					blnReady = false;
				}
			}
		}
		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
		[SuppressMessage("Microsoft.Reliability", "CA2201:DoNotRaiseReservedExceptionTypes")]
		private long GetMonitorVersion()
		{
			long version = 0L;
			int spacePos = 0;
			string versionText = string.Empty;
			int major = 0;
			int minor = 0;
			string reply = this.SendCommand("Q", false, true, 2000);
			int fblPos = reply.IndexOf("FBL") + 1;
			checked
			{
				if (fblPos > 0)
				{
					spacePos = Strings.InStr(fblPos + 5, reply, " ", CompareMethod.Binary);
					if (spacePos > 0)
					{
						versionText = Strings.Mid(reply, fblPos + 4, spacePos - fblPos - 4);
						if (versionText.IndexOf('.') >= 0)
						{
							major = Convert.ToInt32(double.Parse(versionText.Split(new char[]
							{
								'.'
							})[0]));
							minor = Convert.ToInt32(double.Parse(versionText.Split(new char[]
							{
								'.'
							})[1]));
						}
					}
				}
				version = (long)(major * 100 + minor);
				if (this.mblnUseFBL1)
				{
					version = 100L;
				}
				return version;
			}
		}
		/// <summary>
		/// Sends two fixed commands, each ending in CR, and waits 200 ms before the caller checks
		/// the device status again.
		/// </summary>
		private void StartMonitor()
		{
			this.SendCommand("XX 9151", true);
			this.SendCommand("XMon", true);
			Thread.Sleep(200);
			this.mblnMonitorStarted = true;
		}
		/// <summary>
		/// Pads to two upper-case hex digits, so 10 becomes "0A" and 255 becomes "FF".
		/// </summary>
		public string ToHex2(byte bytDataByte)
		{
			return Strings.Right("00" + bytDataByte.ToString("X"), 2);
		}
		/// <summary>
		/// Writes the command as one byte per character. When receiving, it clears old input first
		/// so the reply belongs to this command, waits 100 ms, then reads byte by byte until CR or
		/// LF arrives or the timeout is used up. Only the 5 ms idle waits count against intTimeout,
		/// so reading time is not counted. Anything still buffered is appended, then trailing CRs
		/// and after them trailing LFs are removed.
		/// </summary>
		private string SendCommand(string strCommand, bool blnSendTermination, bool blnReceiveData, int intTimeout)
		{
			string reply = string.Empty;
			checked
			{
				if (blnSendTermination)
				{
					strCommand += "\r";
				}
				int commandLength = strCommand.Length;
				byte[] commandBytes = new byte[commandLength];
				for (int i = 0; i <= commandLength - 1; i++)
				{
					commandBytes[i] = (byte)Strings.Asc(Strings.Mid(strCommand, i + 1, 1).ToCharArray()[0]);
				}
				if (blnReceiveData)
				{
					// Must come before the write; discarding afterwards could throw away the start
					// of the reply.
					this.serialPort.DiscardInBuffer();
				}
				this.serialPort.Write(commandBytes, 0, commandBytes.Length);
				if (blnReceiveData)
				{
					Thread.Sleep(100);
					int timeLeft = intTimeout;
					reply = string.Empty;
					char receivedChar = '\0';
					do
					{
						if (this.serialPort.BytesToRead > 0)
						{
							receivedChar = (char)this.serialPort.ReadByte();
							reply += receivedChar.ToString(CultureInfo.InvariantCulture);
						}
						else
						{
							Thread.Sleep(5);
							timeLeft -= 5;
						}
					}
					while (timeLeft >= 0 && receivedChar != '\r' && receivedChar != '\n');
					reply += this.serialPort.ReadExisting();
					// Trailing CRs are removed first and trailing LFs second, so a reply ending in
					// CR LF keeps its CR.
					reply = reply.TrimEnd(new char[]
					{
						'\r'
					});
					reply = reply.TrimEnd(new char[]
					{
						'\n'
					});
				}
				return reply;
			}
		}
		private string SendCommand(string strCommand, bool blnSendTermination, bool blnReceiveData)
		{
			return this.SendCommand(strCommand, blnSendTermination, blnReceiveData, 500);
		}
		private string SendCommand(string strCommand, bool blnSendTermination)
		{
			return this.SendCommand(strCommand, blnSendTermination, true, 500);
		}
		private string SendCommand(string strCommand)
		{
			return this.SendCommand(strCommand, true, true, 500);
		}
		/// <summary>
		/// Changes the baud rate only when the requested mode differs from the cached one, which
		/// starts as low speed to match the 19200 set in ConfigureSerialPort.
		/// </summary>
		private void SetHighSpeedDownload(bool blnHighSpeed)
		{
			int baudRate = this.serialPort.BaudRate;
			if (blnHighSpeed != this.sblnHighSpeed_SetHighSpeedDownload)
			{
				this.sblnHighSpeed_SetHighSpeedDownload = blnHighSpeed;
				if (blnHighSpeed)
				{
					this.serialPort.BaudRate = 38400;
					return;
				}
				this.serialPort.BaudRate = 19200;
			}
		}
		/// <summary>
		/// Version 2 sequence: erase and blank check, then program and verify, then reboot. The
		/// flash image is cleared only on success, because each failure throws before reaching
		/// ClearFlashData.
		/// </summary>
		private bool StartDownload2(string strFileName, FlashBootEnums.FILE_TYPE enmFileType)
		{
			bool result = false;
			EventHandler<DownloadStatusEventArgs> firmwareDownloadStatus = this.firmwareDownloadStatusHandler;
			if (firmwareDownloadStatus != null)
			{
				firmwareDownloadStatus(this, new DownloadStatusEventArgs(0, new int?(1), MainRes.STEP_3_DESCRIPTION));
			}
			if (this.EraseFlash2())
			{
				EventHandler<DownloadStatusEventArgs> firmwareDownloadStatus2 = this.firmwareDownloadStatusHandler;
				if (firmwareDownloadStatus2 != null)
				{
					firmwareDownloadStatus2(this, new DownloadStatusEventArgs(1, new int?(1), MainRes.STEP_3_DESCRIPTION));
				}
				EventHandler<DownloadStatusEventArgs> firmwareDownloadStatus3 = this.firmwareDownloadStatusHandler;
				if (firmwareDownloadStatus3 != null)
				{
					firmwareDownloadStatus3(this, new DownloadStatusEventArgs(0, new int?(1), MainRes.STEP_4_DESCRIPTION));
				}
				if (this.ProgFlash2(strFileName, enmFileType) && this.Reboot2())
				{
					result = true;
				}
				else
				{
					throw new FirmwareException(MainRes.UPDATE_ERROR);
				}
			}
			else
			{
				throw new FirmwareException(MainRes.FIRMWARE_NOT_ERASED);
			}
			this.ClearFlashData();
			return result;
		}
		/// <summary>
		/// Requires programming mode, then allows up to 8 seconds for the erase reply, which must
		/// contain "#0" and be followed by a successful blank check.
		/// </summary>
		private bool EraseFlash2()
		{
			bool result = false;
			if (this.CheckProgMode2())
			{
				string reply = this.SendCommand("EA", true, true, 8000);
				if (reply.IndexOf("#0") >= 0 && this.BlankCheck2())
				{
					result = true;
				}
			}
			return result;
		}
		/// <summary>
		/// Stale input is dropped first; the flash counts as blank when the reply to "B" does not
		/// contain "not".
		/// </summary>
		private bool BlankCheck2()
		{
			this.serialPort.ReadExisting();
			string reply = this.SendCommand("B", true, true, 2500);
			return reply.IndexOf("not") + 1 == 0;
		}
		/// <summary>
		/// Programs in two passes. Mode 0 writes the image from 16400 upward and checks the CRC
		/// with the first 16 bytes still erased; mode 1 then writes the 16 bytes at 16384. The
		/// return value comes from the final CheckCRC2(1).
		/// </summary>
		private bool ProgFlash2(string strFileName, FlashBootEnums.FILE_TYPE enmFileType)
		{
			bool result = false;
			if (this.CheckProgMode2())
			{
				if (this.ProgFlashData2(strFileName, enmFileType, 0))
				{
					if (this.CheckCRC2(0))
					{
						this.ProgFlashData2(string.Empty, enmFileType, 1);
						result = true;
					}
					else
					{
						result = false;
					}
					result = this.CheckCRC2(1);
				}
				else
				{
					throw new FirmwareException(MainRes.COMMUNICATIONERROR);
				}
			}
			else
			{
				throw new FirmwareException(MainRes.COMMUNICATIONERROR);
			}
			return result;
		}
		private bool CheckProgMode2()
		{
			string reply = this.SendCommand("M", true, true, 500);
			return reply.IndexOf("##") >= 0;
		}
		/// <summary>
		/// Mode 0 loads the file and programs from 16400, which is 16 bytes past 16384, so the
		/// first block is held back. An image whose highest used byte lies below 16400 fails. Mode
		/// 1 writes only that held-back block from the image already loaded.
		/// </summary>
		private bool ProgFlashData2(string strFileName, FlashBootEnums.FILE_TYPE enmFileType, int intMode)
		{
			bool result = false;
			int highestAdr = 0;
			if (intMode == 0)
			{
				if (this.LoadFlashData(strFileName, enmFileType))
				{
					highestAdr = this.FindHighestDataByte();
					checked
					{
						if (highestAdr >= 16400 && this.ProgramData2(16400, highestAdr - 16400))
						{
							result = true;
						}
					}
				}
			}
			else if (this.ProgramData2(16384, 16, true))
			{
				result = true;
			}
			return result;
		}
		/// <summary>
		/// Sends blocks of 16 bytes, each preceded by "Q", starting at the address set by
		/// SetProgAdr2. blockCount = Cnt / 16 + 1, so Cnt 16 sends 2 blocks and Cnt 31 also sends
		/// 2. Any byte arriving from the device after a block throws UNKNOWN_ERROR. Progress goes
		/// out on blocks 1, 129, 257 and so on, as i * 100 / blockCount percent.
		/// </summary>
		private bool ProgramData2(int lngAdr, int Cnt, bool blnNoDisplayOutput)
		{
			double percentPerBlock = 0.0;
			string text = string.Empty;
			bool transferFailed = false;
			byte[] block = new byte[16];
			checked
			{
				int blockCount = Cnt / 16 + 1;
				if (blockCount > 0)
				{
					percentPerBlock = unchecked(100.0 / (double)blockCount);
				}
				this.SetProgAdr2(lngAdr);
				if (!blnNoDisplayOutput)
				{
					this.WriteDisplay2("Prog: Download  ", 7, true);
				}
				this.serialPort.ReadExisting();
				Thread.Sleep(1000);
				if (!blnNoDisplayOutput && this.firmwareDownloadStatusHandler != null)
				{
					this.firmwareDownloadStatusHandler(this, new DownloadStatusEventArgs(0, new int?(100), MainRes.STEP_4_DESCRIPTION));
				}
				for (int i = 1; i <= blockCount; i++)
				{
					// The device is not asked to acknowledge each block; unexpected input checked
					// after the write is the only error signal.
					this.serialPort.Write("Q");
					for (int j = 0; j <= 15; j++)
					{
						block[j] = this.mabytFlashData[lngAdr + j];
					}
					this.serialPort.Write(block, 0, block.Length);
					lngAdr += 16;
					if (this.serialPort.BytesToRead > 0)
					{
						transferFailed = true;
						this.serialPort.ReadExisting();
						throw new FirmwareException(MainRes.UNKNOWN_ERROR);
					}
					else
					{
						if (i % 128 == 1 && !blnNoDisplayOutput)
						{
							if (this.firmwareDownloadStatusHandler != null)
							{
								int percent = int.Parse(string.Format("{0:F0}", unchecked((double)i * percentPerBlock)));
								this.firmwareDownloadStatusHandler(this, new DownloadStatusEventArgs(percent, new int?(100), MainRes.STEP_4_DESCRIPTION));
							}
							if (!blnNoDisplayOutput)
							{
								this.WriteDisplay2(string.Format("Progress: {0:F0} % ", unchecked((double)i * percentPerBlock)), 7, false);
							}
							// Keeps the Windows Forms message loop running during the long
							// blocking transfer.
							Application.DoEvents();
						}
					}
				}
				Thread.Sleep(1000);
				if (!transferFailed)
				{
					if (!blnNoDisplayOutput)
					{
						if (this.firmwareDownloadStatusHandler != null)
						{
							this.firmwareDownloadStatusHandler(this, new DownloadStatusEventArgs(0, new int?(100), MainRes.STEP_8_DESCRIPTION));
						}
						this.WriteDisplay2("Prog: Finished  ", 7, true);
					}
					return true;
				}
				if (!blnNoDisplayOutput)
				{
					this.WriteDisplay2("Prog: Failed    ", 7, true);
					throw new FirmwareException(MainRes.COMMUNICATIONERROR);
				}
				return false;
			}
		}
		private bool ProgramData2(int lngAdr, int Cnt)
		{
			return this.ProgramData2(lngAdr, Cnt, false);
		}
		/// <summary>
		/// Sends "A" followed by the address as three raw bytes, high to low: 16400 gives the bytes
		/// 0, 64 and 16. The transfer counts as confirmed when the hex number after "0x" in the
		/// reply equals the address; a reply without "0x0" counts as a mismatch.
		/// </summary>
		private bool SetProgAdr2(int lngAdr)
		{
			bool result = false;
			int echoedAdr = 0;
			checked
			{
				string command = string.Format("A{0}{1}{2}", new object[]
				{
					Strings.Chr((lngAdr & 16711680) / 65536),
					Strings.Chr((lngAdr & 65280) / 256),
					Strings.Chr(lngAdr & 255)
				});
				string reply = this.SendCommand(command, true, true, 500);
				int hexPos = reply.IndexOf("0x0");
				if (hexPos >= 0)
				{
					echoedAdr = Convert.ToInt32(reply.Substring(hexPos + 2), 16);
				}
				else
				{
					echoedAdr = -1;
				}
				result = (echoedAdr == lngAdr);
				Thread.Sleep(50);
				return result;
			}
		}
		/// <summary>
		/// A reply containing "#1" counts as a failed reboot. On success the port returns to 19200
		/// baud for the restarted device.
		/// </summary>
		private bool Reboot2()
		{
			string reply = this.SendCommand("R", false, true, 150);
			if (reply.IndexOf("#1") >= 0)
			{
				return false;
			}
			this.SetHighSpeedDownload(false);
			return true;
		}
		private bool CheckCRC2(int intMode)
		{
			byte[] savedBytes = new byte[17];
			int flashSize = 0;
			if (this.firmwareDownloadStatusHandler != null)
			{
				this.firmwareDownloadStatusHandler(this, new DownloadStatusEventArgs(0, new int?(100), MainRes.STEP_2_DESCRIPTION));
			}
			CRC crc = new CRC();
			this.GetFlashSize2(ref flashSize);
			checked
			{
				if (intMode == 0)
				{
					for (int i = 0; i <= 15; i++)
					{
						savedBytes[i] = this.mabytFlashData[16384 + i];
						this.mabytFlashData[16384 + i] = byte.MaxValue;
					}
				}
				int calculatedCrc = crc.CalcCRC(16384, flashSize - 16384, this.mabytFlashData);
				if (intMode == 0)
				{
					for (int i = 0; i <= 15; i++)
					{
						this.mabytFlashData[16384 + i] = savedBytes[i];
					}
				}
				int flashCRC = this.GetFlashCRC2();
				if (flashCRC == calculatedCrc)
				{
					this.WriteDisplay2("CRC " + flashCRC.ToString(CultureInfo.InvariantCulture) + " ok", 8, true);
					return true;
				}
				this.WriteDisplay2("CRC " + flashCRC.ToString(CultureInfo.InvariantCulture) + " failed", 8, true);
				return false;
			}
		}
		/// <summary>
		/// The flash size is the sixth comma-separated field of the reply to "I", read as hex;
		/// without programming mode or an "I" reply, lngFlashSize is left unchanged.
		/// </summary>
		private bool GetFlashSize2(ref int lngFlashSize)
		{
			bool result = false;
			if (this.CheckProgMode2())
			{
				string reply = this.SendCommand("I", true, true, 500);
				if (reply.StartsWith("I"))
				{
					lngFlashSize = Convert.ToInt32(reply.Split(new char[]
					{
						','
					})[5], 16);
					result = true;
				}
			}
			return result;
		}
		/// <summary>
		/// Takes the hex digits after the first "0x" in the reply to "Z"; returns 0 when there is
		/// none.
		/// </summary>
		private int GetFlashCRC2()
		{
			int result = 0;
			string reply = this.SendCommand("Z", true, true, 2500);
			checked
			{
				int hexPos = reply.IndexOf("0x") + 1;
				if (hexPos > 0)
				{
					result = Convert.ToInt32(reply.Substring(hexPos + 1), 16);
				}
				return result;
			}
		}
		private void WriteDisplay2(string strText, int intLine, bool blnClear)
		{
			if (intLine < 1)
			{
				intLine = 1;
			}
			if (intLine > 8)
			{
				intLine = 8;
			}
			checked
			{
				intLine--;
				if (blnClear)
				{
					this.SendCommand("C" + intLine.ToString(CultureInfo.InvariantCulture), false, true, 500);
				}
				this.SendCommand(string.Concat(new string[]
				{
					"D",
					intLine.ToString(CultureInfo.InvariantCulture),
					strText,
					Strings.Chr(0).ToString()
				}), false, true, 200);
			}
		}
		private void WriteDisplay2(string strText, int intLine)
		{
			this.WriteDisplay2(strText, intLine, false);
		}
		/// <summary>
		/// Version 1 sequence: erase, program, then reboot. A failed erase throws, while a failed
		/// reboot just returns false; the image is cleared in both of those cases.
		/// </summary>
		private bool StartDownload1(string strFileName, FlashBootEnums.FILE_TYPE enmFileType)
		{
			bool result = false;
			if (this.firmwareDownloadStatusHandler != null)
			{
				this.firmwareDownloadStatusHandler(this, new DownloadStatusEventArgs(0, new int?(1), MainRes.ERASE_FLASH));
			}
			if (this.EraseFlash1())
			{
				if (this.firmwareDownloadStatusHandler != null)
				{
					this.firmwareDownloadStatusHandler(this, new DownloadStatusEventArgs(0, new int?(1), MainRes.STEP_3_DESCRIPTION));
				}
				if (this.ProgFlash1(strFileName, enmFileType))
				{
					if (this.Reboot1())
					{
						result = true;
					}
				}
			}
			else
			{
				throw new FirmwareException(string.Format(MainRes.BOOT_LOADER_NOT_SUPPORTED, new object[0]));
			}
			this.ClearFlashData();
			return result;
		}
		/// <summary>
		/// Sends "P", waits, then a fixed erase record; an "S9" in the reply triggers
		/// StopSkipping1. Success requires "Code: 0" in the reply.
		/// </summary>
		private bool EraseFlash1()
		{
			bool result = false;
			this.SendCommand("P", true, true, 2500);
			Thread.Sleep(500);
			string reply = this.SendCommand("SE0A000701020304050607D2", true, true, 5000);
			if (reply.IndexOf("S9") >= 0)
			{
				this.StopSkipping1();
			}
			if (reply.IndexOf("Code: 0") >= 0)
			{
				result = true;
			}
			return result;
		}
		/// <summary>
		/// Repeats "SS9" for about 3 seconds, measured with Environment.TickCount, until the reply
		/// holds "##" or "**" or time runs out.
		/// </summary>
		private void StopSkipping1()
		{
			string reply = string.Empty;
			int deadline = unchecked(Environment.TickCount + 3000);
			int timedOut;
			do
			{
				reply = this.SendCommand("SS9", true, true, 2500);
				Application.DoEvents();
				if (reply.IndexOf("##") >= 0)
				{
					break;
				}
				timedOut = ((Environment.TickCount <= deadline) ? 0 : -1);
			}
			while ((timedOut | ((reply.IndexOf("**") >= 0) ? 1 : 0)) == 0);
		}
		/// <summary>
		/// Mode 0 loads the file and programs from 16400; mode 1 then writes the first 16 bytes at
		/// 16384 from the same image. A failure in either pass throws COMMUNICATIONERROR.
		/// </summary>
		private bool ProgFlash1(string strFileName, FlashBootEnums.FILE_TYPE enmFileType)
		{
			bool result = false;
			if (this.ProgFlashData1(strFileName, enmFileType, 0))
			{
				if (this.ProgFlashData1(strFileName, enmFileType, 1))
				{
					result = true;
				}
				else
				{
					throw new FirmwareException(MainRes.COMMUNICATIONERROR);
				}
			}
			else
			{
				throw new FirmwareException(MainRes.COMMUNICATIONERROR);
			}
			return result;
		}
		private bool ProgFlashData1(string strFileName, FlashBootEnums.FILE_TYPE enmFileType, int intMode)
		{
			bool result = false;
			int highestAdr = 0;
			if (intMode == 0)
			{
				if (this.LoadFlashData(strFileName, enmFileType))
				{
					highestAdr = this.FindHighestDataByte();
					checked
					{
						if (highestAdr >= 16400 && this.ProgramData1(16400, highestAdr - 16400))
						{
							result = true;
						}
					}
				}
			}
			else if (this.ProgramData1(16384, 16, true))
			{
				result = true;
			}
			return result;
		}
		/// <summary>
		/// Enters programming with "P" and sends each 16-byte block as an S2 record from
		/// MakeSRECString1, ending in CR, without waiting for a reply. Any input from the device
		/// after a block throws. After all blocks, an S9 end record is sent. Progress events go out
		/// on blocks 1, 65, 129 and so on, with the block number first and the percentage as the
		/// second value.
		/// </summary>
		private bool ProgramData1(int lngAdr, int Cnt, bool blnNoDisplayOutput)
		{
			double percentPerBlock = 0.0;
			string reply = string.Empty;
			bool transferFailed = false;
			string strData = string.Empty;
			checked
			{
				int blockCount = Cnt / 16 + 1;
				if (blockCount > 0)
				{
					percentPerBlock = unchecked(100.0 / (double)blockCount);
				}
				Thread.Sleep(1000);
				this.SendCommand("P", false, true, 2000);
				Thread.Sleep(1000);
				if (!blnNoDisplayOutput && this.firmwareDownloadStatusHandler != null)
				{
					this.firmwareDownloadStatusHandler(this, new DownloadStatusEventArgs(0, new int?(100), MainRes.STEP_4_DESCRIPTION));
				}
				for (int i = 1; i <= blockCount; i++)
				{
					strData = string.Empty;
					for (int j = 0; j <= 15; j++)
					{
						// Each byte becomes one character so that MakeSRECString1 can turn it back
						// into its byte value with Asc.
						strData += Strings.Chr((int)this.mabytFlashData[lngAdr + j]).ToString(CultureInfo.InvariantCulture);
					}
					this.SendCommand(this.MakeSRECString1(lngAdr, strData), true, false);
					lngAdr += 16;
					if (this.serialPort.BytesToRead > 0)
					{
						throw new FirmwareException(MainRes.UNKNOWN_ERROR);
					}
					else
					{
						if (i % 64 == 1 && !blnNoDisplayOutput)
						{
							if (this.firmwareDownloadStatusHandler != null)
							{
								this.firmwareDownloadStatusHandler(this, new DownloadStatusEventArgs(i, new int?(Convert.ToInt32(i * percentPerBlock)), MainRes.STEP_4_DESCRIPTION));
							}
							Application.DoEvents();
						}
					}
				}
				Thread.Sleep(500);
				if (!transferFailed)
				{
					reply = this.SendCommand("S9030000FC", true, true, 2000);
					if (reply.IndexOf("S9") >= 0)
					{
						this.StopSkipping1();
					}
					return true;
				}
				if (!blnNoDisplayOutput)
				{
					this.menmDownloadError = FlashBootEnums.DOWNLOAD_ERROR.DLES_COMMUNICATION_ERROR;
					if (this.firmwareDownloadStatusHandler != null)
					{
						this.firmwareDownloadStatusHandler(this, new DownloadStatusEventArgs(0, new int?(0), MainRes.ERROR));
					}
				}
				return false;
			}
		}
		private bool ProgramData1(int lngAdr, int Cnt)
		{
			return this.ProgramData1(lngAdr, Cnt, false);
		}
		/// <summary>
		/// Builds an S2 record for 16 data bytes: "S214", three address bytes high to low, the
		/// data, then a checksum of 255 minus the low 8 bits of the sum. That sum starts at 20, the
		/// count byte. For address 16400 the address part is "004010". If the finished record fails
		/// CheckSRECCRC, an empty string is returned.
		/// </summary>
		public string MakeSRECString1(int lngAdr, string strData)
		{
			string result = string.Empty;
			string record = "S214";
			int sum = 20;
			checked
			{
				// Conversion.Int rounds down, so dividing by 2^16 and masking with 255 leaves bits
				// 16 to 23 of the address.
				byte dataByte = (byte)((long)Conversion.Int((double)lngAdr / Math.Pow(2.0, 16.0)) & 255L);
				record += this.ToHex2(dataByte);
				sum += (int)dataByte;
				dataByte = (byte)((long)Conversion.Int((double)lngAdr / Math.Pow(2.0, 8.0)) & 255L);
				record += this.ToHex2(dataByte);
				sum += (int)dataByte;
				dataByte = (byte)(lngAdr & 255);
				record += this.ToHex2(dataByte);
				sum += (int)dataByte;
				for (int i = 1; i <= 16; i++)
				{
					dataByte = (byte)Strings.Asc(Strings.Mid(strData, i, 1).ToCharArray()[0]);
					record += this.ToHex2(dataByte);
					sum += (int)dataByte;
				}
				record += this.ToHex2((byte)(255 - (sum & 255)));
				unchecked
				{
					if (this.CheckSRECCRC(record))
					{
						result = record;
					}
					return result;
				}
			}
		}
		/// <summary>
		/// "R" with a 150 ms reply window; the reboot counts as successful unless the reply
		/// contains "not".
		/// </summary>
		private bool Reboot1()
		{
			string reply = this.SendCommand("R", false, true, 150);
			return reply.IndexOf("not") + 1 == 0;
		}
		/// <summary>
		/// Sets 19200 baud, 8 data bits, one stop bit, no parity and no handshake; CR is the line
		/// ending.
		/// </summary>
		protected override void ConfigureSerialPort(Serial port)
		{
			port.SetPortSettings(19200, 8, StopBits.One, Parity.None, Handshake.None);
			this.serialPort.WriteBufferSize = 512;
			this.serialPort.ReadBufferSize = 10240;
			this.serialPort.WriteTimeout = 1000;
			this.serialPort.ReadTimeout = 2000;
			this.serialPort.NewLine = "\r";
		}
		/// <summary>
		/// USB connections are not available for this device; any call throws.
		/// </summary>
		protected override void ConfigureUsbPort(out string firmwareAssembly, out int tcpPort, out int timeoutSecons)
		{
			throw new NotImplementedException("Not supported option");
		}
		private static volatile FlashBootLoader instance = null;
		/// <summary>
		/// The add and remove accessors are synchronized on the instance, so subscribing from
		/// another thread cannot lose a handler.
		/// </summary>
		public event EventHandler<DownloadStatusEventArgs> FirmwareDownloadStatus
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.firmwareDownloadStatusHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.firmwareDownloadStatusHandler -= value;
			}
		}
		public event EventHandler<DriverErrorEventArgs> DriverError
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.driverErrorHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.driverErrorHandler -= value;
			}
		}
		public event EventHandler<DownloadStatusEventArgs> FirmwareDownloadError
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.firmwareDownloadErrorHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.firmwareDownloadErrorHandler -= value;
			}
		}
		public event EventHandler OnAbortUpdate
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.abortUpdateHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.abortUpdateHandler -= value;
			}
		}
		private const int STEPS = 8;
		private bool mblnSimulation;
		private byte[] mabytFlashData;
		private bool mblnMonitorStarted;
		private bool mblnDisableHighSpeed;
		private bool mblnIgnoreExecutingFlag;
		private bool mblnUseFBL1;
		/// <summary>
		/// Cached current speed mode for SetHighSpeedDownload; false means 19200 baud.
		/// </summary>
		private bool sblnHighSpeed_SetHighSpeedDownload;
		private string sstrSettings_SetHighSpeedDownload;
		private ILogWriter logWriter;
		private FlashBootEnums.DOWNLOAD_ERROR menmDownloadError;
		private SerialPort serialPort;
		private FileInfo flashFileInfo;
		/// <summary>
		/// The same delegate is read directly by every method that reports progress; the
		/// FirmwareDownloadStatus event is the only way to change it.
		/// </summary>
		private EventHandler<DownloadStatusEventArgs> firmwareDownloadStatusHandler;
		private EventHandler<DriverErrorEventArgs> driverErrorHandler;
		private EventHandler<DownloadStatusEventArgs> firmwareDownloadErrorHandler;
		private EventHandler abortUpdateHandler;
		/// <summary>
		/// Lock object used only while creating the singleton.
		/// </summary>
		private static object mLock = new object();
	}
}
