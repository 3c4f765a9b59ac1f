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
	/// Singleton driver that checks firmware files, loads them into a flash image in memory and
	/// programs the device over the serial port through one of two boot loader protocols.
	/// </summary>
	public class FlashBootLoader : DriverBase
	{
		private FlashBootLoader()
		{
			this.mblnSimulation = false;
			// The flash image covers indices 0 to 524288 inclusive, hence one byte more than 512
			// KiB. ClearFlashData and FindHighestDataByte rely on that exact upper bound.
			this.mabytFlashData = new byte[524289];
			this.mblnMonitorStarted = false;
			this.mblnDisableHighSpeed = false;
			this.mblnIgnoreExecutingFlag = false;
			this.mblnUseFBL1 = false;
			this.menmDownloadError = FlashBootEnums.DOWNLOAD_ERROR.DLES_NO_ERROR;
			this.sblnHighSpeed_SetHighSpeedDownload = false;
			this.sstrSettings_SetHighSpeedDownload = string.Empty;
			this.serialPort = base.SerialPort;
			// Sets 19200 baud. SetHighSpeedDownload later switches between this rate and 38400.
			this.ConfigureSerialPort(base.SerialPort);
			this.logWriter = Peldetix.Toolbox.Library.Common.LogWriter.getInstance();
		}
		/// <summary>
		/// Double-checked locking. The field is volatile, so a second thread never sees a
		/// half-built instance.
		/// </summary>
		public static FlashBootLoader GetInstance()
		{
			if (FlashBootLoader.instance == null)
			{
				object obj = FlashBootLoader.mLock;
				lock (obj)
				{
					if (FlashBootLoader.instance == null)
					{
						FlashBootLoader.instance = new FlashBootLoader();
					}
				}
			}
			return FlashBootLoader.instance;
		}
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
		public FlashBootEnums.DOWNLOAD_ERROR DownloadError
		{
			get
			{
				return this.menmDownloadError;
			}
		}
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
		/// Returns true only when a full download finished. Missing files, invalid files and a
		/// monitor that is not ready raise FirmwareException instead of returning false. In
		/// simulation mode, only timed status events are raised and the port is never used.
		/// </summary>
		public bool Download(string FileName)
		{
			int i = 0;
			int num = 0;
			bool flag = false;
			string text = string.Empty;
			bool flag2 = false;
			bool flag3 = false;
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
				if (File.Exists(FileName))
				{
					EventHandler<DownloadStatusEventArgs> eventHandler3 = this.firmwareDownloadStatusHandler;
					if (eventHandler3 != null)
					{
						eventHandler3(this, new DownloadStatusEventArgs(0, new int?(1), MainRes.STEP_2_DESCRIPTION));
					}
					// The ignore flag is set only around the file check and reset right after it.
					this.mblnIgnoreExecutingFlag = true;
					DateTime fileDate = DateTime.FromOADate(0.0);
					FlashBootEnums.FILE_TYPE file_TYPE = FlashBootEnums.FILE_TYPE.FT_UNKNOWN;
					this.GetFileInformation(FileName, ref flag, ref file_TYPE, ref i, ref fileDate, ref text);
					this.mblnIgnoreExecutingFlag = false;
					if (flag)
					{
						EventHandler<DownloadStatusEventArgs> eventHandler4 = this.firmwareDownloadStatusHandler;
						if (eventHandler4 != null)
						{
							eventHandler4(this, new DownloadStatusEventArgs(1, new int?(1), MainRes.STEP_2_DESCRIPTION));
						}
						FlashBootEnums.MONITOR_TYPE monitor_TYPE = FlashBootEnums.MONITOR_TYPE.MT_NOT_SUPPORTED;
						// Puts the device into its monitor or programming mode and chooses the
						// protocol version. When the monitor is ready but the type is neither
						// version, no download runs and the method returns false.
						this.CheckMonitorStatus(ref flag2, ref monitor_TYPE);
						if (flag2)
						{
							if (monitor_TYPE == FlashBootEnums.MONITOR_TYPE.MT_VER_1)
							{
								flag3 = this.StartDownload1(FileName, file_TYPE);
							}
							else if (monitor_TYPE == FlashBootEnums.MONITOR_TYPE.MT_VER_2)
							{
								flag3 = this.StartDownload2(FileName, file_TYPE);
							}
							if (flag3 && this.firmwareDownloadStatusHandler != null)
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
				// The simulated progress loop runs 51 times (0, 2, ..., 100), about 12.75 seconds
				// at 250 ms each.
				num = 0;
				while (num <= 100)
				{
					EventHandler<DownloadStatusEventArgs> eventHandler9 = this.firmwareDownloadStatusHandler;
					if (eventHandler9 != null)
					{
						eventHandler9(this, new DownloadStatusEventArgs(0, new int?(0), MainRes.STEP_5_DESCRIPTION));
					}
					Thread.Sleep(250);
					num += 2;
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
				flag3 = true;
			}
			return flag3;
		}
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
			string text = string.Empty;
			this.GetFileInformation(filename, ref FileIsValid, ref FileType, ref FileSize, ref FileDate, ref text);
			return FileIsValid;
		}
		[SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.IO.FileInfo", Justification = "only used inside this class")]
		[SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", MessageId = "fileInfo")]
		public void GetFileInformation(string FileName, ref bool FileIsValid, ref FlashBootEnums.FILE_TYPE FileType, ref int FileSize, ref DateTime FileDate, ref string Application)
		{
			try
			{
				string text = string.Empty;
				int num = 0;
				string text2 = string.Empty;
				byte b = 0;
				int num2 = 0;
				if (File.Exists(FileName))
				{
					this.flashFileInfo = new FileInfo(FileName);
					text2 = this.flashFileInfo.Extension;
					// The extension comparison is case-sensitive, so ".A20" counts as unknown.
					switch (text2)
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
					num = FileSystem.FreeFile();
					FileSystem.FileOpen(num, FileName, OpenMode.Binary, OpenAccess.Default, OpenShare.Default, -1);
					if (FileType != FlashBootEnums.FILE_TYPE.FT_UNKNOWN)
					{
						if (FileType == FlashBootEnums.FILE_TYPE.FT_HEX)
						{
							// VB file positions are 1-based. For a hex file, the first byte must
							// be 83, the character every S-record line begins with.
							FileSystem.FileGet(num, ref b, 1L);
							if (b != 83)
							{
								FileType = FlashBootEnums.FILE_TYPE.FT_UNKNOWN;
							}
						}
						if (FileType == FlashBootEnums.FILE_TYPE.FT_BIN)
						{
							// For a binary file, the first 4-byte integer must equal the marker
							// that ConvertToBinaryFile writes at position 1.
							FileSystem.FileGet(num, ref num2, 1L);
							if (num2 != 305419896)
							{
								FileType = FlashBootEnums.FILE_TYPE.FT_UNKNOWN;
							}
						}
						FileSystem.FileClose(new int[]
						{
							num
						});
						if (FileType != FlashBootEnums.FILE_TYPE.FT_UNKNOWN)
						{
							FileSize = (int)new FileInfo(FileName).Length;
							FileDate = new FileInfo(FileName).LastWriteTime;
							if (this.LoadFlashData(FileName, FileType))
							{
								// The application name sits at image address 16640. Only a name
								// starting with "SPY " (case-insensitive) makes the file valid.
								text = this.GetStringFromFlashData(16640, 16);
								Application = text;
								if (Strings.Left(text, "SPY ".Length).ToUpper() == "SPY ".ToUpper())
								{
									FileIsValid = true;
								}
							}
							this.ClearFlashData();
						}
					}
					FileSystem.FileClose(new int[]
					{
						num
					});
				}
				else
				{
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
			bool flag = false;
			FlashBootEnums.FILE_TYPE file_TYPE = FlashBootEnums.FILE_TYPE.FT_UNKNOWN;
			int num = 0;
			DateTime date_TIME = DateTime.FromOADate(0.0);
			string text = string.Empty;
			this.GetFileInformation(FileName, ref flag, ref file_TYPE, ref num, ref date_TIME, ref text);
			FileIsValid = flag;
			FileType = file_TYPE;
			FileSize = num;
			FileDate = date_TIME;
			Application = text;
		}
		public string GetVersion()
		{
			string result = string.Empty;
			try
			{
				string text = string.Empty;
				if (!this.mblnSimulation)
				{
					// An empty reply leaves the result as an empty string rather than throwing.
					text = this.SendCommand("GV F");
					if (text.Length > 0)
					{
						result = text.Trim();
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
			bool flag = false;
			FlashBootEnums.FILE_TYPE fILE_TYPE = FlashBootEnums.FILE_TYPE.FT_UNKNOWN;
			int num = 0;
			DateTime date_TIME = DateTime.FromOADate(0.0);
			string text = string.Empty;
			string text2 = string.Empty;
			CRC cRC = null;
			int num2 = 0;
			int num3 = 0;
			int num4 = 0;
			try
			{
				this.GetFileInformation(FirmwareHexFile, ref flag, ref fILE_TYPE, ref num, ref date_TIME, ref text);
				if (flag && fILE_TYPE == FlashBootEnums.FILE_TYPE.FT_HEX && this.LoadFlashData(FirmwareHexFile, fILE_TYPE))
				{
					// Strips the 4-character extension (".a20") and appends the resource extension
					// without its first character. The file is assumed to end in a dot plus three
					// letters.
					text2 = string.Format("{0}{1}", Strings.Left(FirmwareHexFile, FirmwareHexFile.Length - 4), Strings.Mid(MainRes.SPF_FILE_TYPE, 2));
					num3 = this.FindHighestDataByte();
					cRC = new CRC();
					// The CRC covers addresses 16384 up to the highest non-erased byte. Example:
					// if the highest byte is at 20000, the length is 3616.
					num4 = cRC.CalcCRC(16384, num3 - 16384, this.mabytFlashData);
					cRC = null;
					num2 = FileSystem.FreeFile();
					FileSystem.FileOpen(num2, text2, OpenMode.Binary, OpenAccess.Default, OpenShare.Default, -1);
					checked
					{
						// Zero-fills the first 64 header positions first, so gaps between fields
						// are defined.
						for (int i = 1; i <= 64; i++)
						{
							FileSystem.FilePutObject(num2, 0, Conversion.Int(i));
						}
						FileSystem.FilePutObject(num2, 305419896, Conversion.Int(1));
						FileSystem.FilePutObject(num2, 256, Conversion.Int(5));
						FileSystem.FilePutObject(num2, 65, Conversion.Int(9));
						FileSystem.FilePutObject(num2, 16384, Conversion.Int(13));
						FileSystem.FilePutObject(num2, num3 - 16384, Conversion.Int(17));
						FileSystem.FilePutObject(num2, num4, Conversion.Int(21));
						FileSystem.FilePutObject(num2, "Peldetix Firmware", Conversion.Int(33));
						FileSystem.FilePutObject(num2, text, 0L);
						FileSystem.FilePutObject(num2, 0, Conversion.Int(64));
						// Data is written from 16384 through highest + 2.
						for (int j = 16384; j <= num3 + 2; j++)
						{
							FileSystem.FilePutObject(num2, this.mabytFlashData[j], 0L);
						}
						FileSystem.FileClose(new int[]
						{
							num2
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
		/// Fills the image from the file and returns true only if the file passed its check. Hex
		/// files fail on the first line with a bad checksum or bad data. Binary files fail when the
		/// stored CRC differs from the one computed over the loaded range.
		/// </summary>
		private bool LoadFlashData(string strFileName, FlashBootEnums.FILE_TYPE enmFileType)
		{
			bool flag = false;
			int num = 0;
			int num2 = 0;
			int num3 = 0;
			CRC cRC = null;
			int num4 = 0;
			int num5 = 0;
			int num6 = 0;
			string text = string.Empty;
			int num7 = 0;
			bool flag2 = false;
			bool flag3 = false;
			checked
			{
				try
				{
					try
					{
						this.ClearFlashData();
						num = FileSystem.FreeFile();
						if (enmFileType == FlashBootEnums.FILE_TYPE.FT_HEX)
						{
							FileSystem.FileOpen(num, strFileName, OpenMode.Input, OpenAccess.Default, OpenShare.Default, -1);
							do
							{
								// Lines other than S1, S2 and S3 (headers, counts, terminators)
								// pass the checksum check but store nothing. A checksum failure
								// stops reading and leaves the result false.
								text = FileSystem.LineInput(num);
								if (!this.CheckSRECCRC(text))
								{
									flag2 = false;
									break;
								}
								flag3 = false;
								string text2 = text.Substring(0, 2);
								switch (text2)
								{
								case "S1":
									flag3 = true;
									// Address width follows the record type: S1 uses 4 hex digits,
									// S2 uses 6, S3 uses 8. Data starts right after the address
									// field.
									num7 = Convert.ToInt32(text.Substring(4, 4), 16);
									flag2 = this.ExtractData(text.Substring(8), num7);
									break;
								case "S2":
									flag3 = true;
									num7 = Convert.ToInt32(text.Substring(4, 6), 16);
									flag2 = this.ExtractData(text.Substring(10), num7);
									break;
								case "S3":
									flag3 = true;
									num7 = Convert.ToInt32(text.Substring(4, 8), 16);
									flag2 = this.ExtractData(text.Substring(12), num7);
									break;
								}
								if (flag3 && !flag2)
								{
									break;
								}
							}
							while (!FileSystem.EOF(num));
							FileSystem.FileClose(new int[]
							{
								num
							});
						}
						else if (enmFileType == FlashBootEnums.FILE_TYPE.FT_BIN)
						{
							FileSystem.FileOpen(num, strFileName, OpenMode.Binary, OpenAccess.Read, OpenShare.Default, -1);
							FileSystem.FileGet(num, ref num2, 21L);
							FileSystem.FileGet(num, ref num4, 17L);
							FileSystem.FileGet(num, ref num5, 13L);
							FileSystem.Seek(num, 65L);
							// Reads length + 1 bytes, start through start + length inclusive, into
							// the image at their own addresses.
							for (num7 = num5; num7 <= num5 + num4; num7++)
							{
								FileSystem.FileGet(num, ref this.mabytFlashData[num7], -1L);
							}
							FileSystem.FileClose(new int[]
							{
								num
							});
							num6 = this.FindHighestDataByte();
							cRC = new CRC();
							// The CRC is computed up to the highest non-FF byte, not the stored
							// length, so trailing FF bytes in the file do not change it.
							num3 = cRC.CalcCRC(num5, num6 - num5, this.mabytFlashData);
							cRC = null;
							flag2 = (num3 == num2);
						}
						if (flag2)
						{
							flag = true;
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
					FileSystem.FileClose(new int[]
					{
						num
					});
				}
				return flag;
			}
		}
		/// <summary>
		/// Sets every image byte to 255, the erased-flash value. FindHighestDataByte treats that
		/// value as empty.
		/// </summary>
		private void ClearFlashData()
		{
			for (int i = 0; i <= 524288; i = checked(i + 1))
			{
				this.mabytFlashData[i] = byte.MaxValue;
			}
		}
		/// <summary>
		/// An S-record line is valid when its length equals (count + 2) * 2 characters and the byte
		/// sum from the count field through the checksum, masked to 8 bits, is 255. Example: count
		/// 0x13 = 19 requires a 42-character line. Malformed hex throws FirmwareException.
		/// </summary>
		private bool CheckSRECCRC(string strLine)
		{
			bool result = false;
			int num = 0;
			checked
			{
				try
				{
					int length = strLine.Length;
					string value = strLine.Substring(2, 2);
					int num2 = Convert.ToInt32(value, 16);
					num = 0;
					if (length == (num2 + 2) * 2)
					{
						for (int i = 2; i < length; i += 2)
						{
							num += Convert.ToInt32(strLine.Substring(i, 2), 16);
						}
						if ((num & 255) == 255)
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
		private bool ExtractData(string strLine, int lngAdr)
		{
			bool result = false;
			checked
			{
				try
				{
					// The last two hex digits are the record checksum and are not stored.
					int num = strLine.Length - 2;
					for (int i = 0; i < num; i += 2)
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
		/// Returns the index of the last byte that is not 255, or 0 when the image is entirely
		/// erased.
		/// </summary>
		private int FindHighestDataByte()
		{
			int num = 524288;
			checked
			{
				while (num > 0)
				{
					if (this.mabytFlashData[num] != 255)
					{
						break;
					}
					num--;
				}
				return num;
			}
		}
		/// <summary>
		/// Stops at a zero byte. With a nonzero limit, the condition allows up to lngMaxLen + 1
		/// characters, so a limit of 16 reads at most 17. A limit of 0 means no limit.
		/// </summary>
		private string GetStringFromFlashData(int lngAdr, int lngMaxLen)
		{
			StringBuilder stringBuilder = new StringBuilder();
			int num = lngAdr;
			checked
			{
				while ((int)this.mabytFlashData[lngAdr] > 0 && (lngAdr - num <= lngMaxLen || lngMaxLen == 0))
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
		/// Sends an empty line and reads whatever arrives, up to 10 retries, then throws. Reply
		/// markers: "*1" means application, "**" means monitor, "##" means programming mode. With
		/// no marker, it tries 38400 baud with "M" and falls back to 19200 if that fails.
		/// </summary>
		private FlashBootEnums.DEVICE_STATUS GetDeviceStatus()
		{
			FlashBootEnums.DEVICE_STATUS result = FlashBootEnums.DEVICE_STATUS.DS_NOT_FOUND;
			int num = 0;
			string text;
			do
			{
				text = this.SendCommand(string.Empty, true, false, 2000);
				Thread.Sleep(100);
				text = this.serialPort.ReadExisting();
				checked
				{
					num++;
				}
				if (num > 10)
				{
					throw new FirmwareException("");
				}
			}
			while (text.Length == 0);
			if (text.IndexOf("*1") >= 0)
			{
				result = FlashBootEnums.DEVICE_STATUS.DS_APPLICATION;
			}
			else if (text.IndexOf("**") >= 0)
			{
				result = FlashBootEnums.DEVICE_STATUS.DS_MONITOR;
			}
			else if (text.IndexOf("##") >= 0)
			{
				result = FlashBootEnums.DEVICE_STATUS.DS_PROG_MODE;
			}
			else
			{
				this.SetHighSpeedDownload(true);
				text = this.SendCommand("M", true, true, 500);
				if (text.IndexOf("##") >= 0)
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
		private void CheckMonitorStatus(ref bool blnReady, ref FlashBootEnums.MONITOR_TYPE enmType)
		{
			int num = 0;
			FlashBootEnums.DEVICE_STATUS device_STATUS = FlashBootEnums.DEVICE_STATUS.DS_NOT_FOUND;
			string text = string.Empty;
			FlashBootEnums.DEVICE_STATUS deviceStatus = this.GetDeviceStatus();
			if (deviceStatus == FlashBootEnums.DEVICE_STATUS.DS_NOT_FOUND)
			{
				enmType = FlashBootEnums.MONITOR_TYPE.MT_NOT_SUPPORTED;
			}
			else if (deviceStatus == FlashBootEnums.DEVICE_STATUS.DS_APPLICATION)
			{
				// Tries up to three times to switch from the application into the monitor.
				num = 3;
				do
				{
					this.StartMonitor();
					num--;
					device_STATUS = this.GetDeviceStatus();
				}
				while (device_STATUS != FlashBootEnums.DEVICE_STATUS.DS_MONITOR && num != 0);
				if (device_STATUS == FlashBootEnums.DEVICE_STATUS.DS_MONITOR)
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
			// Only a device that is not already in programming mode asks the monitor for its
			// version here. Versions 100 to 199 select protocol 1. Version 200 and above selects
			// protocol 2 once "M" answers "##".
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
						text = this.SendCommand("Y", false, true, 500);
						// The baud rate is raised only if the device's reply to "Y" contains
						// "384".
						if (text.IndexOf(384.ToString(CultureInfo.InvariantCulture)) >= 0)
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
						text = this.SendCommand("X", false, true, 500);
						this.WriteDisplay2("Mode  ", 6);
					}
					text = this.SendCommand("M", false, true, 500);
					if (text.IndexOf("##") >= 0)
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
			long num = 0L;
			int num2 = 0;
			string str = string.Empty;
			int num3 = 0;
			int num4 = 0;
			string text = this.SendCommand("Q", false, true, 2000);
			int num5 = text.IndexOf("FBL") + 1;
			checked
			{
				if (num5 > 0)
				{
					num2 = Strings.InStr(num5 + 5, text, " ", CompareMethod.Binary);
					if (num2 > 0)
					{
						str = Strings.Mid(text, num5 + 4, num2 - num5 - 4);
						if (str.IndexOf('.') >= 0)
						{
							num3 = Convert.ToInt32(double.Parse(str.Split(new char[]
							{
								'.'
							})[0]));
							num4 = Convert.ToInt32(double.Parse(str.Split(new char[]
							{
								'.'
							})[1]));
						}
					}
				}
				num = (long)(num3 * 100 + num4);
				// UseFBL1 overrides the reported version so that protocol 1 is always chosen.
				if (this.mblnUseFBL1)
				{
					num = 100L;
				}
				return num;
			}
		}
		private void StartMonitor()
		{
			this.SendCommand("XX 9151", true);
			this.SendCommand("XMon", true);
			Thread.Sleep(200);
			this.mblnMonitorStarted = true;
		}
		public string ToHex2(byte bytDataByte)
		{
			return Strings.Right("00" + bytDataByte.ToString("X"), 2);
		}
		/// <summary>
		/// Each character is sent as one byte from its code. The receive loop ends at the first CR
		/// or LF or when the timeout runs out. The timeout is counted down only while no bytes are
		/// waiting, so a steady stream of input can extend the wait. Trailing CR and then LF are
		/// trimmed, but not a CRLF pair in the reverse order.
		/// </summary>
		private string SendCommand(string strCommand, bool blnSendTermination, bool blnReceiveData, int intTimeout)
		{
			string text = string.Empty;
			checked
			{
				if (blnSendTermination)
				{
					strCommand += "\r";
				}
				int num = strCommand.Length;
				byte[] array = new byte[num];
				for (int i = 0; i <= num - 1; i++)
				{
					array[i] = (byte)Strings.Asc(Strings.Mid(strCommand, i + 1, 1).ToCharArray()[0]);
				}
				if (blnReceiveData)
				{
					// Stale input is discarded only when a reply is expected, so an earlier unread
					// reply cannot be taken for this one.
					this.serialPort.DiscardInBuffer();
				}
				this.serialPort.Write(array, 0, array.Length);
				if (blnReceiveData)
				{
					Thread.Sleep(100);
					int num2 = intTimeout;
					text = string.Empty;
					char c = '\0';
					do
					{
						if (this.serialPort.BytesToRead > 0)
						{
							int num3 = this.serialPort.ReadByte();
							c = (char)num3;
							text += c.ToString(CultureInfo.InvariantCulture);
						}
						else
						{
							Thread.Sleep(5);
							num2 -= 5;
						}
					}
					while (num2 >= 0 && c != '\r' && c != '\n');
					text += this.serialPort.ReadExisting();
					text = text.TrimEnd(new char[]
					{
						'\r'
					});
					text = text.TrimEnd(new char[]
					{
						'\n'
					});
				}
				return text;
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
		/// Changes the baud rate only when the requested mode differs from the last one set. A port
		/// rate changed elsewhere is not tracked.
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
		/// Protocol 2 sequence: erase, program, verify, reboot. A failed erase or program throws.
		/// The image is cleared only on success, because the throws skip that step.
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
		private bool EraseFlash2()
		{
			bool result = false;
			if (this.CheckProgMode2())
			{
				string text = this.SendCommand("EA", true, true, 8000);
				// Erase counts as successful only on a "#0" reply followed by a blank check
				// without "not" in its answer.
				if (text.IndexOf("#0") >= 0 && this.BlankCheck2())
				{
					result = true;
				}
			}
			return result;
		}
		private bool BlankCheck2()
		{
			this.serialPort.ReadExisting();
			string text = this.SendCommand("B", true, true, 2500);
			return text.IndexOf("not") + 1 == 0;
		}
		private bool ProgFlash2(string strFileName, FlashBootEnums.FILE_TYPE enmFileType)
		{
			bool result = false;
			// Programs everything after the first 16 bytes, then checks the CRC. The 16 bytes at
			// 16384 are written last and the CRC is checked again. The returned value comes from
			// that second check alone.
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
			string text = this.SendCommand("M", true, true, 500);
			return text.IndexOf("##") >= 0;
		}
		private bool ProgFlashData2(string strFileName, FlashBootEnums.FILE_TYPE enmFileType, int intMode)
		{
			bool result = false;
			int num = 0;
			if (intMode == 0)
			{
				if (this.LoadFlashData(strFileName, enmFileType))
				{
					num = this.FindHighestDataByte();
					checked
					{
						// Images whose highest byte lies below 16400 are rejected.
						if (num >= 16400 && this.ProgramData2(16400, num - 16400))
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
		/// Sends Cnt / 16 + 1 blocks of 16 bytes, each prefixed with "Q". Example: Cnt 100 gives 7
		/// blocks, 112 bytes, covering the last byte. Any byte received during the transfer counts
		/// as an error and throws.
		/// </summary>
		private bool ProgramData2(int lngAdr, int Cnt, bool blnNoDisplayOutput)
		{
			double num = 0.0;
			string text = string.Empty;
			bool flag = false;
			byte[] array = new byte[16];
			checked
			{
				int num2 = Cnt / 16 + 1;
				if (num2 > 0)
				{
					num = unchecked(100.0 / (double)num2);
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
				for (int i = 1; i <= num2; i++)
				{
					this.serialPort.Write("Q");
					for (int j = 0; j <= 15; j++)
					{
						array[j] = this.mabytFlashData[lngAdr + j];
					}
					this.serialPort.Write(array, 0, array.Length);
					lngAdr += 16;
					if (this.serialPort.BytesToRead > 0)
					{
						flag = true;
						this.serialPort.ReadExisting();
						throw new FirmwareException(MainRes.UNKNOWN_ERROR);
					}
					else
					{
						// Reports progress and pumps the UI every 128 blocks, starting with block
						// 1.
						if (i % 128 == 1 && !blnNoDisplayOutput)
						{
							if (this.firmwareDownloadStatusHandler != null)
							{
								int num3 = int.Parse(string.Format("{0:F0}", unchecked((double)i * num)));
								this.firmwareDownloadStatusHandler(this, new DownloadStatusEventArgs(num3, new int?(100), MainRes.STEP_4_DESCRIPTION));
							}
							if (!blnNoDisplayOutput)
							{
								this.WriteDisplay2(string.Format("Progress: {0:F0} % ", unchecked((double)i * num)), 7, false);
							}
							Application.DoEvents();
						}
					}
				}
				Thread.Sleep(1000);
				if (!flag)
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
		/// Sends the address as three raw bytes (high, middle, low). Example: 16400 is sent as
		/// 0x00, 0x40, 0x10. Returns true only if the hex value after "0x" in the reply echoes that
		/// address.
		/// </summary>
		private bool SetProgAdr2(int lngAdr)
		{
			bool result = false;
			int num = 0;
			checked
			{
				string command = string.Format("A{0}{1}{2}", new object[]
				{
					Strings.Chr((lngAdr & 16711680) / 65536),
					Strings.Chr((lngAdr & 65280) / 256),
					Strings.Chr(lngAdr & 255)
				});
				string text = this.SendCommand(command, true, true, 500);
				int num2 = text.IndexOf("0x0");
				if (num2 >= 0)
				{
					num = Convert.ToInt32(text.Substring(num2 + 2), 16);
				}
				else
				{
					num = -1;
				}
				result = (num == lngAdr);
				Thread.Sleep(50);
				return result;
			}
		}
		private bool Reboot2()
		{
			// A "#1" reply means the reboot was refused. On success the port returns to 19200 baud
			// so it can talk to the restarted application.
			string text = this.SendCommand("R", false, true, 150);
			if (text.IndexOf("#1") >= 0)
			{
				return false;
			}
			this.SetHighSpeedDownload(false);
			return true;
		}
		private bool CheckCRC2(int intMode)
		{
			byte[] array = new byte[17];
			int num = 0;
			if (this.firmwareDownloadStatusHandler != null)
			{
				this.firmwareDownloadStatusHandler(this, new DownloadStatusEventArgs(0, new int?(100), MainRes.STEP_2_DESCRIPTION));
			}
			CRC cRC = new CRC();
			this.GetFlashSize2(ref num);
			checked
			{
				if (intMode == 0)
				{
					// Before the first 16 bytes are programmed, the device still holds 255 there.
					// The local copy is blanked temporarily so both CRCs cover the same content,
					// then restored.
					for (int i = 0; i <= 15; i++)
					{
						array[i] = this.mabytFlashData[16384 + i];
						this.mabytFlashData[16384 + i] = byte.MaxValue;
					}
				}
				// The CRC runs from 16384 to the flash size reported by "I". If that query fails,
				// the size stays 0 and the length becomes negative.
				int num2 = cRC.CalcCRC(16384, num - 16384, this.mabytFlashData);
				if (intMode == 0)
				{
					for (int i = 0; i <= 15; i++)
					{
						this.mabytFlashData[16384 + i] = array[i];
					}
				}
				int flashCRC = this.GetFlashCRC2();
				if (flashCRC == num2)
				{
					this.WriteDisplay2("CRC " + flashCRC.ToString(CultureInfo.InvariantCulture) + " ok", 8, true);
					return true;
				}
				this.WriteDisplay2("CRC " + flashCRC.ToString(CultureInfo.InvariantCulture) + " failed", 8, true);
				return false;
			}
		}
		private bool GetFlashSize2(ref int lngFlashSize)
		{
			bool result = false;
			if (this.CheckProgMode2())
			{
				string text = this.SendCommand("I", true, true, 500);
				if (text.StartsWith("I"))
				{
					// The flash size is the sixth comma-separated field of the "I" reply, in hex.
					lngFlashSize = Convert.ToInt32(text.Split(new char[]
					{
						','
					})[5], 16);
					result = true;
				}
			}
			return result;
		}
		private int GetFlashCRC2()
		{
			int result = 0;
			string text = this.SendCommand("Z", true, true, 2500);
			checked
			{
				int num = text.IndexOf("0x") + 1;
				if (num > 0)
				{
					// Parses the hex digits after "0x". Returns 0 when the reply has none.
					result = Convert.ToInt32(text.Substring(num + 1), 16);
				}
				return result;
			}
		}
		/// <summary>
		/// Display lines are 1-based and limited to 1 to 8 for callers, but sent 0-based. Text is
		/// terminated with a zero byte.
		/// </summary>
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
		/// Protocol 1 erase. An "S9" echo means the device is still skipping records and has to be
		/// stopped. Success requires "Code: 0" in the reply.
		/// </summary>
		private bool EraseFlash1()
		{
			bool result = false;
			this.SendCommand("P", true, true, 2500);
			Thread.Sleep(500);
			string text = this.SendCommand("SE0A000701020304050607D2", true, true, 5000);
			if (text.IndexOf("S9") >= 0)
			{
				this.StopSkipping1();
			}
			if (text.IndexOf("Code: 0") >= 0)
			{
				result = true;
			}
			return result;
		}
		/// <summary>
		/// Repeats "SS9" until the reply has "##" or "**" or about 3 seconds pass. The deadline
		/// comparison uses TickCount directly, so a wrap of the tick counter affects it.
		/// </summary>
		private void StopSkipping1()
		{
			string text = string.Empty;
			int num = unchecked(Environment.TickCount + 3000);
			int num2;
			do
			{
				text = this.SendCommand("SS9", true, true, 2500);
				Application.DoEvents();
				if (text.IndexOf("##") >= 0)
				{
					break;
				}
				num2 = ((Environment.TickCount <= num) ? 0 : -1);
			}
			while ((num2 | ((text.IndexOf("**") >= 0) ? 1 : 0)) == 0);
		}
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
		/// <summary>
		/// Mode 0 loads the file and sends everything from 16400 on. Mode 1 sends the 16 bytes at
		/// 16384 from the image already loaded, so it must follow mode 0.
		/// </summary>
		private bool ProgFlashData1(string strFileName, FlashBootEnums.FILE_TYPE enmFileType, int intMode)
		{
			bool result = false;
			int num = 0;
			if (intMode == 0)
			{
				if (this.LoadFlashData(strFileName, enmFileType))
				{
					num = this.FindHighestDataByte();
					checked
					{
						if (num >= 16400 && this.ProgramData1(16400, num - 16400))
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
		private bool ProgramData1(int lngAdr, int Cnt, bool blnNoDisplayOutput)
		{
			double num = 0.0;
			string text = string.Empty;
			bool flag = false;
			string strData = string.Empty;
			checked
			{
				int num2 = Cnt / 16 + 1;
				if (num2 > 0)
				{
					num = unchecked(100.0 / (double)num2);
				}
				Thread.Sleep(1000);
				this.SendCommand("P", false, true, 2000);
				Thread.Sleep(1000);
				if (!blnNoDisplayOutput && this.firmwareDownloadStatusHandler != null)
				{
					this.firmwareDownloadStatusHandler(this, new DownloadStatusEventArgs(0, new int?(100), MainRes.STEP_4_DESCRIPTION));
				}
				// Each block becomes one S2 record with no reply read. Any incoming byte is taken
				// as an error.
				for (int i = 1; i <= num2; i++)
				{
					strData = string.Empty;
					for (int j = 0; j <= 15; j++)
					{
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
								this.firmwareDownloadStatusHandler(this, new DownloadStatusEventArgs(i, new int?(Convert.ToInt32(i * num)), MainRes.STEP_4_DESCRIPTION));
							}
							Application.DoEvents();
						}
					}
				}
				Thread.Sleep(500);
				if (!flag)
				{
					// The S9 record ends the transfer. If it is echoed back, skipping mode is
					// stopped.
					text = this.SendCommand("S9030000FC", true, true, 2000);
					if (text.IndexOf("S9") >= 0)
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
		/// Builds an S2 record: count 0x14 = 20 (3 address bytes, 16 data bytes, 1 checksum), then
		/// the address as 6 hex digits, then data. The checksum is 255 minus the low byte of the
		/// sum. An empty string is returned if the record fails its own check. strData must hold at
		/// least 16 characters with codes up to 255.
		/// </summary>
		public string MakeSRECString1(int lngAdr, string strData)
		{
			string result = string.Empty;
			string text = "S214";
			int num = 20;
			checked
			{
				byte b = (byte)((long)Conversion.Int((double)lngAdr / Math.Pow(2.0, 16.0)) & 255L);
				text += this.ToHex2(b);
				num += (int)b;
				b = (byte)((long)Conversion.Int((double)lngAdr / Math.Pow(2.0, 8.0)) & 255L);
				text += this.ToHex2(b);
				num += (int)b;
				b = (byte)(lngAdr & 255);
				text += this.ToHex2(b);
				num += (int)b;
				for (int i = 1; i <= 16; i++)
				{
					b = (byte)Strings.Asc(Strings.Mid(strData, i, 1).ToCharArray()[0]);
					text += this.ToHex2(b);
					num += (int)b;
				}
				text += this.ToHex2((byte)(255 - (num & 255)));
				unchecked
				{
					if (this.CheckSRECCRC(text))
					{
						result = text;
					}
					return result;
				}
			}
		}
		private bool Reboot1()
		{
			string text = this.SendCommand("R", false, true, 150);
			return text.IndexOf("not") + 1 == 0;
		}
		protected override void ConfigureSerialPort(Serial port)
		{
			port.SetPortSettings(19200, 8, StopBits.One, Parity.None, Handshake.None);
			this.serialPort.WriteBufferSize = 512;
			this.serialPort.ReadBufferSize = 10240;
			this.serialPort.WriteTimeout = 1000;
			this.serialPort.ReadTimeout = 2000;
			this.serialPort.NewLine = "\r";
		}
		protected override void ConfigureUsbPort(out string firmwareAssembly, out int tcpPort, out int timeoutSecons)
		{
			throw new NotImplementedException("Not supported option");
		}
		private static volatile FlashBootLoader instance = null;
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
		private bool sblnHighSpeed_SetHighSpeedDownload;
		private string sstrSettings_SetHighSpeedDownload;
		private ILogWriter logWriter;
		private FlashBootEnums.DOWNLOAD_ERROR menmDownloadError;
		private SerialPort serialPort;
		private FileInfo flashFileInfo;
		private EventHandler<DownloadStatusEventArgs> firmwareDownloadStatusHandler;
		private EventHandler<DriverErrorEventArgs> driverErrorHandler;
		private EventHandler<DownloadStatusEventArgs> firmwareDownloadErrorHandler;
		private EventHandler abortUpdateHandler;
		private static object mLock = new object();
	}
}
