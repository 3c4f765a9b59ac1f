/*
 * Flashes a target controller over one shared SerialPort and parses the S-record image it writes.
 * The Loader constructor opens the port and picks a controller type, either from the image file
 * name or by querying the running firmware, then creates a matching boot-loader and loader pair
 * that both use the same port. Programm runs the fixed sequence: reopen the port, rebuild the
 * loaders, load the boot loader, parse the file into a MotHex buffer, start the flash loader,
 * download, then reset the board and close the port. The port's baud rate and parity are switched
 * per phase: SP_PSOC for board commands, SP_Transfer after the flash loader starts, and SP_Device
 * for talking to the running firmware. MotHex fills a 0xFF buffer from S1/S2/S3 records, flags the
 * blocks holding data, and reads a name, RAN and version record near the end of the buffer.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.IO.Ports;
using System.Globalization;
using System.Threading;
using Peldetix.Device.Driver.Flash;

namespace Peldetix.Device.Driver.Flash
{
    public class Loader
    {
        /// <summary>
        /// Static, so every Loader instance raises the same event and subscribers see progress from
        /// all of them.
        /// </summary>
        public static event EventHandler<ProgressEventArgs> EventProgress;
        public static void OnProgress(object sender, ProgressEventArgs args)
        {
            if(EventProgress != null)
                EventProgress(sender, args);
        }
        public string PortName { get; set; }
        /// <summary>
        /// If this is null or empty, the constructor asks the device for its RAN instead.
        /// GetVersion also uses the first five characters of this file name as a fallback RAN.
        /// </summary>
        public string A20Filename;
        public string A20Prog;
        /// <summary>
        /// One port object is passed into every loader instance. Each phase changes its baud rate
        /// and parity on the same object.
        /// </summary>
        readonly SerialPort  ser = new SerialPort();
        /// <summary>
        /// Supplies the image buffer (data) and performs DownloadA20Prog.
        /// </summary>
        private ILoader Ldr_Pg;
        /// <summary>
        /// Used for starting the boot loader, downloading the flash loader and sending the board
        /// power and reset commands.
        /// </summary>
        private IBootloader Ldr_Fl;
        public TargetController Board;
        private readonly ShowData sd;

        /// <summary>
        /// OpenSerialPort must run before any query, because ser.PortName is set only there.
        /// </summary>
        public Loader(string _SerPort, TargetController Board, string a20FileName)
        {
            A20Filename = a20FileName;
            this.Board = Board;
            sd = new ShowData();
            PortName = _SerPort;
            OpenSerialPort();

            if(string.IsNullOrEmpty(A20Filename))
            {
                // GetRanFromDevice returns an empty FWInfo when the board has no version command
                // or no ExtractInfo delegate.
                FWInfo fwi = GetRanFromDevice();
                var selDev = TargetController.AutoDetectDevice(fwi.RAN);
                switch (selDev.Controller)
                {
                    case TargetController.eH8Controller.RX210_F52106:
                    case TargetController.eH8Controller.RX660_F56604:
                        Board.H8Controller = selDev.Controller;
                        break;
                    // An unknown controller needs a boot loader before DetectRXCPU can run, so an
                    // RX660 pair is created for probing. LoadLoaderInstance below replaces it for
                    // RX210 or RX660 results.
                    case TargetController.eH8Controller.unkn:
                        Ldr_Fl = new RXBootloader_RX660(ser, Board);
                        Ldr_Pg = new RXLoader_RX660(ser, Board);
                        switch (DetectRXCPU())
                        {
                            case RXBootloader_RX660.eBootloaderStart.RX660:
                                    Board.H8Controller = TargetController.eH8Controller.RX660_F56604;
                                    break;
                            case RXBootloader_RX660.eBootloaderStart.RX210:
                                    Board.H8Controller = TargetController.eH8Controller.RX210_F52106;
                                    break;
                            default:
                                Board.H8Controller = TargetController.eH8Controller.unkn;
                                break;
                        }
                        break;
                }
            }
            else
            {
                var fl = TargetController.AutoDetectDevice(Path.GetFileName(A20Filename));
                // A controller already set on the board wins over the one guessed from the file
                // name.
                if(Board.H8Controller == TargetController.eH8Controller.unkn)
                    Board.H8Controller = fl.Controller;
            }
            // For a controller outside the three handled cases, Ldr_Pg and Ldr_Fl keep their
            // earlier values, either the probing pair or null.
            LoadLoaderInstance();
        }

        /// <summary>
        /// Passing a null file name makes the main constructor detect the controller from the
        /// device.
        /// </summary>
        public Loader(string _SerPort, TargetController Board) : this(_SerPort,Board,null)
        {

        }

        /// <summary>
        /// Each call builds a new pair bound to ser, discarding the previous loader state. Programm
        /// and SetDevice call it again so the pair matches the current Board.H8Controller.
        /// </summary>
        private void LoadLoaderInstance()
        {
            switch (Board.H8Controller)
            {
                case TargetController.eH8Controller.H8_3687:
                    Ldr_Pg = new TinyLoader(ser, Board);
                    Ldr_Fl = new TinyBootloader(ser, Board);
                    break;
                case TargetController.eH8Controller.RX210_F52106:
                    Ldr_Pg = new RXLoader_RX210(ser, Board);
                    Ldr_Fl = new RXBootloader_RX210(ser, Board);
                    break;
                case TargetController.eH8Controller.RX660_F56604:
                    Ldr_Pg = new RXLoader_RX660(ser, Board);
                    Ldr_Fl = new RXBootloader_RX660(ser, Board);
                    break;
            }
        }

        /// <summary>
        /// Any failure, including a string too short for GetA20VersionShort, yields 0f.
        /// </summary>
        public static float GetA20Version(string strA20)
        {
            try
            {
                return float.Parse(GetA20VersionShort(strA20), NumberStyles.Float,CultureInfo.InvariantCulture);
            }
            catch
            {
                return 0f;
            }
        }
        public static string GetA20VersionShort(string strA20)
        {
            // Takes four characters after the last '-'. For example, "fw-1.25x" gives "1.25". With
            // no '-', LastIndexOf returns -1, so reading starts at index 0. Fewer than four
            // remaining characters make Substring throw.
            return strA20.Substring(strA20.LastIndexOf('-') + 1, 4);
        }
        

        public void OpenSerialPort()
        {
            // The port is closed first so the new settings apply on the next Open.
            if (ser.IsOpen) ser.Close();
            try
            {
                ser.PortName = PortName;

                ser.BaudRate = Board.SP_Device.Baudrate;
                ser.Parity = Board.SP_Device.Parity;
                ser.DataBits = 8;
                ser.StopBits = StopBits.One;
                ser.Encoding = Encoding.Default;

                ser.WriteBufferSize = 8*1024;
                ser.ReadBufferSize = 8*1024;

                ser.Open();
            }
            catch (Exception)
            {
                // A failure to open is only logged, so callers carry on with a closed port.
                sd.Add(string.Format("Could not open Serport {0}", ser.PortName));
            }
        }
        public void CloseSerialPort()
        {
            ser.Close();
        }

        /// <summary>
        /// The order matters. The file must be parsed into Ldr_Pg.data before StartLoader hands
        /// that buffer to the flash loader, and before DownloadA20Prog writes it.
        /// </summary>
        public bool Programm()
        {
            if (sd == null)
                return false;
            try
            {
                sd.Add("Boot Loader starting..");
                OpenSerialPort();
                // Rebuilding here makes the loaders match any controller change made since
                // construction.
                LoadLoaderInstance();
                Ldr_Fl.LoadBootLoaderFromResources(sd);
                Load_Files();
                Ldr_Pg.data.ShowUsedBlocks(sd.Add, Board.GetFlashArea.Start, Board.FlashSize);
                StartLoader(Ldr_Pg.data);

                Ldr_Pg.DownloadA20Prog();
                sd.Add("Programm written to Flash !!");
                return true;
            }
            catch (Exception e)
            {
                // On any exception the message is logged, then a 3-second pause, and the method
                // returns false.
                sd.Add(e.Message);
                Thread.Sleep(3000);
                return false;
            }
            finally
            {
                // When a loader exists, the board is powered and reset out of the bootloader, even
                // after a failure, before the port is closed.
                if (Ldr_Fl != null)
                    RunProgramm();
                CloseSerialPort();
            }
        }

        /// <summary>
        /// Requires Ldr_Fl to be set; the constructor creates the RX660 pair just before calling
        /// this. RunProgramm afterwards resets the board out of the boot loader, so detection
        /// leaves the target running.
        /// </summary>
        public RXBootloader_RX660.eBootloaderStart DetectRXCPU()
        {
            Ldr_Fl.OpenCom();
            // The baud rate and parity switch to the PSOC settings only after OpenCom, so these
            // values are the ones in force for the commands that follow.
            ser.BaudRate = Board.SP_PSOC.Baudrate;
            ser.Parity = Board.SP_PSOC.Parity;

            Thread.Sleep(50);
            Ldr_Fl.StartBootLoader();
            // The boot-loader answer read from the port decides which RX variant is reported.
            RXBootloader_RX660.eBootloaderStart ret = RXBootloader_RX660.BootLoaderStart(ser);
            RunProgramm();

            Ldr_Fl.CloseCom();
            return ret;
        }

        /// <summary>
        /// The boot loader is started and the flash loader downloaded using the PSOC settings. The
        /// port then switches to the transfer settings that the later download uses.
        /// </summary>
        public void StartLoader(IMotHex data)
        {
            Ldr_Fl.OpenCom();
            ser.BaudRate = Board.SP_PSOC.Baudrate;
            ser.Parity = Board.SP_PSOC.Parity;
            string Board_name = Board.BoardName;

            Ldr_Fl.StartBootLoader();
            Ldr_Fl.SetParameter();
            Ldr_Fl.LoadFlashLoader(sd,data);
            ser.BaudRate = Board.SP_Transfer.Baudrate;
            ser.Parity = Board.SP_Transfer.Parity;
            // Boards whose names start with CAPO, CTT1 or mATOS, compared case-insensitively, skip
            // the GetInfo query and its messages.
            if (!Board_name.StartsWith("CAPO", StringComparison.InvariantCultureIgnoreCase) &&
               !Board_name.StartsWith("CTT1", StringComparison.InvariantCultureIgnoreCase) &&
               !Board_name.StartsWith("mATOS", StringComparison.InvariantCultureIgnoreCase))
            {
                if (Ldr_Fl.GetInfo())
                {
                    sd.Add("Flash Loader loaded and started");
                    sd.ShowFLParameter(Ldr_Fl.Info);
                }
                else
                    sd.Add("No Answer !!");
            }
            OnProgress(this, new ProgressEventArgs(-1));
        }

        /// <summary>
        /// Turns internal power on, then sends the reset command through the PSOC settings. Errors
        /// from these commands are logged and CloseCom still runs, but an exception from OpenCom is
        /// not caught here.
        /// </summary>
        private void RunProgramm()
        {
            Ldr_Fl.OpenCom();
            ser.BaudRate = Board.SP_PSOC.Baudrate;
            ser.Parity = Board.SP_PSOC.Parity;
            try
            {
                Ldr_Fl.SendPSOCCommand(Board.Cmd_IntPwrOn);
                Ldr_Fl.SendPSOCCommand(Board.Cmd_ResetH8);
                sd.Add("Boot Loader stopped - Programm started");
            }
            catch (Exception e)
            {
                sd.Add(e.ToString());
            }
            Ldr_Fl.CloseCom();
        }
        /// <summary>
        /// Unlike the Programm path, failures here are logged rather than thrown.
        /// </summary>
        public void Load_FlashLoader_From_Resource()
        {
            try
            {
                Ldr_Fl.LoadBootLoaderFromResources(sd);
            }
            catch (Exception e)
            {
                sd.Add(e.ToString());
            }
        }
        private void Load_Files()
        {
            sd.Add(string.Format("Load File {0}", A20Filename));
            Ldr_Pg.data.LoadFlashData(A20Filename);
            // The RAN read from the image's version record configures the board before the flash
            // loader starts.
            Board.ConfigRAN(Ldr_Pg.data.RXVersion.RAN);
        }
        /// <summary>
        /// Needs Ldr_Pg to be set. The board is configured from the image's RAN, or, when that is
        /// 0, from the file name. For example, "12345_fw.mot" gives ConfigRAN(12345). A non-numeric
        /// or too-short name falls back to ConfigRAN(0).
        /// </summary>
        public string GetVersion()
        {
            string ret = string.Empty;
            if (Ldr_Pg.data.RXVersion.RAN == 0)
            {
                try
                {
                    string onlyFile = Path.GetFileName(A20Filename);
                    if (!(string.IsNullOrEmpty(onlyFile)))
                    {
                        string ranStr = onlyFile.Substring(0,5);
                        Board.ConfigRAN(Convert.ToInt32(ranStr));
                    }
                }
                catch
                {
                    Board.ConfigRAN(0);
                }
            }
            else
            {
                Board.ConfigRAN(Ldr_Pg.data.RXVersion.RAN);
            }

            // Without a version command nothing is sent and the result is an empty string.
            if(Board.Cmd_GetVersion=="")
                return "";
            TargetController.SerParameter oldParameter;
            oldParameter.Parity = ser.Parity;
            oldParameter.Baudrate = ser.BaudRate;
            System.Text.Encoding oldEncoding = ser.Encoding;
            try
            {
                // The query runs with SP_Device settings. The port's parity, baud rate and
                // encoding are saved first and restored afterwards.
                if (ser.IsOpen)
                    ser.Close();

                ser.Parity = Board.SP_Device.Parity;
                ser.BaudRate = Board.SP_Device.Baudrate;
                ser.Encoding = Encoding.Default;

                ser.Open();
                ser.DiscardInBuffer();
                Thread.Sleep(10);
                ser.Write(Board.Cmd_GetVersion);
                // The fixed 500 ms wait gives the firmware time to answer, since only bytes
                // already received are read.
                Thread.Sleep(500);
                // Mono: ReadExisting wartet ohne ReadTimeout, bis etwas ankommt
                ret = ser.BytesToRead > 0 ? ser.ReadExisting() : string.Empty;
                ser.Close();
            }
            catch   { }
            // The port is always left closed on return, even if it was open before the call.
            if (ser.IsOpen)
                ser.Close();
            ser.Parity = oldParameter.Parity;
            ser.BaudRate = oldParameter.Baudrate;
            ser.Encoding = oldEncoding;
            return ret;
        }

        /// <summary>
        /// Returns ExtractInfo's result for whatever was received, which may be an empty string.
        /// </summary>
        public FWInfo GetRanFromDevice()
        {
            if (Board.Cmd_GetVersion == "" || Board.ExtractInfo == null)
            {
                return new FWInfo();
            }

            string ret = string.Empty;
            TargetController.SerParameter oldParameter;
            oldParameter.Parity = ser.Parity;
            oldParameter.Baudrate = ser.BaudRate;
            System.Text.Encoding oldEncoding = ser.Encoding;
            try
            {
                if (ser.IsOpen)
                    ser.Close();

                ser.Parity = Board.SP_Device.Parity;
                ser.BaudRate = Board.SP_Device.Baudrate;
                ser.Encoding = Encoding.Default;

                ser.Open();
                ser.DiscardInBuffer();
                Thread.Sleep(10);
                // The command is sent twice. Any reply to the first send within 50 ms is
                // discarded, so only the answer to the second send is parsed.
                ser.Write(Board.Cmd_GetVersion);
                Thread.Sleep(50);
                if (ser.BytesToRead > 0)
                    ser.ReadExisting();
                ser.Write(Board.Cmd_GetVersion);
                Thread.Sleep(50);
                ret = ser.BytesToRead > 0 ? ser.ReadExisting() : string.Empty;
                ser.Close();
            }
            catch   { }
            if (ser.IsOpen)
                ser.Close();
            ser.Parity = oldParameter.Parity;
            ser.BaudRate = oldParameter.Baudrate;
            ser.Encoding = oldEncoding;
            return Board.ExtractInfo(ret);
        }

        /// <summary>
        /// Without an ExtractInfo delegate, the info is built from the board name and a parsed
        /// version, with an empty RAN.
        /// </summary>
        public FWInfo GetFWInfo()
        {
            if(Board.ExtractInfo != null)
                return Board.ExtractInfo(GetVersion());
            else
            {
                FWInfo fwi = new FWInfo
                {
                    Name = Board.BoardName,
                    RAN = "",
                    Vers = GetVersionShort(),
                };
                return fwi;
            }
        }

        /// <summary>
        /// GetVersion is tried a second time when the first answer is empty.
        /// </summary>
        public string GetVersionShort()
        {
            string strVersion = GetVersion();
            if(strVersion == string.Empty)
                strVersion = GetVersion();

            FWInfo fwi;
            if(Board.ExtractInfo != null)
            {
                fwi = (Board.ExtractInfo(strVersion));
                return fwi.Vers;
            }
            string version = "0.0";
            try
            {
                // The version is the second comma-separated field with trailing 'À' and 'ð'
                // characters trimmed. For example, "FW,1.05À" gives "1.05". A reply with no comma
                // gives "0.0".
                string[] parts = strVersion.Split(',');
                if (parts.Length > 1)
                {
                    version = parts[1].TrimEnd('À', 'ð');
                }
                else
                {
                    return version;  // "0.0"
                }
            }
            catch
            {
                version = "0.0";
            }
            return version;
        }

        /// <summary>
        /// Reads one line ending in "\r" with a 500 ms read timeout. Any exception, including the
        /// timeout, returns the text "Timeout".
        /// </summary>
        public string SendCmdTR(string Cmd)
        {
            string ret;
            TargetController.SerParameter oldParameter;
            oldParameter.Parity = ser.Parity;
            oldParameter.Baudrate = ser.BaudRate;
            try
            {
                if (ser.IsOpen)
                    ser.Close();
                ser.Parity = Board.SP_Device.Parity;
                ser.BaudRate = Board.SP_Device.Baudrate;
                // ReadTimeout and NewLine set here stay on the port after the call; only parity
                // and baud rate are restored below.
                ser.ReadTimeout = 500;
                ser.NewLine = "\r";
                ser.Open();
                ser.DiscardInBuffer();
                Thread.Sleep(10);
                ser.Write(Cmd);
                Thread.Sleep(100);
                ret = ser.ReadLine();
                ser.Close();
            }
            catch   
            {
                ret = "Timeout";
            }
            if (ser.IsOpen)
                ser.Close();
            ser.Parity = oldParameter.Parity;
            ser.BaudRate = oldParameter.Baudrate;
            return ret;
        }

        /// <summary>
        /// Reinitialises the board, then recreates the loaders so they match the controller that
        /// ReInit sets.
        /// </summary>
        public void SetDevice(TargetController.eTargetBoard tmpBoard, int ran)
        {
            Board.ReInit(tmpBoard, ran);
            LoadLoaderInstance();
        }
    }

    /// <summary>
    /// Holds an image buffer indexed by address minus DataOffset, plus one used flag per BlockSize
    /// bytes.
    /// </summary>
    public class MotHex : IMotHex
    {
        public uint DataOffset { get; set; }
        public byte[] Arr { get; set; }
        public uint BlockSize { get; set;}
        public bool[] Blocks { get; set; }
        public int UsedBlocks { get; set; }
        public uint BlocksPerLine { get; set; }
        public strRXVersion RXVersion { get; set; }

        /// <summary>
        /// Only block sizes 128 and 256 are accepted; anything else throws before a buffer exists.
        /// </summary>
        public MotHex(uint DataBufferSize, uint Offset, uint BlockSize)
        {
            switch (BlockSize)
            {
                case 128:
                case 256:
                    DataOffset = Offset;
                    this.BlockSize = BlockSize;
                    BlocksPerLine = 16;
                    CreateBuffer(DataBufferSize);
                    RXVersion = new strRXVersion();
                    break;
                default:
                    throw new ArgumentException("Blocksize [128,256]");
            }
        }

        /// <summary>
        /// At most 256 KiB. The buffer starts as all 0xFF, which CheckBlocks treats as unused. For
        /// example, 256 KiB with 256-byte blocks gives 1024 block flags.
        /// </summary>
        private void CreateBuffer(uint DataBufferSize)
        {
            const uint maxSizeAllowed = 256 * 1024;
            if (DataBufferSize > maxSizeAllowed)
                throw new Exception("Buffer to big");
            Arr = new byte[DataBufferSize];
            for (int i = 0; i < Arr.Length; i++)
                Arr[i] = 0xff;

            Blocks = new bool[DataBufferSize/BlockSize];
            for (int i = 0; i < Blocks.Length; i++)
                Blocks[i] = false;
        }

        /// <summary>
        /// Throws when the file does not exist.
        /// </summary>
        public void LoadFlashData(string FileName)
        {
            if (!(File.Exists(FileName)))
                throw new Exception("File not found");
            var srecin = new StreamReader(FileName);
            LoadFlashData(srecin);
            srecin.Close();
        }

        /// <summary>
        /// Each line is upper-cased, and a bad length or checksum aborts the load. The loop ends
        /// after the line at which the stream reports its end. Block flags and the version record
        /// are computed only after all lines are read.
        /// </summary>
        public void LoadFlashData(StreamReader srecin)
        {
            if (srecin == null)
                return;
            while (true)
            {
                string line = srecin.ReadLine().ToUpper();
                if (!(Check_SREC_CRC(line)))
                    throw new Exception("CRC Error");
                uint exit_adr;
                switch (line.Substring(0, 2))
                {
                    case "S0":
                        break;
                    case "S1":
                        // S1 has a 16-bit address in characters 4–7, and data starts at character
                        // 8. An address below DataOffset wraps around as a uint, so
                        // ExtractData_SREC throws "Databuffer too small".
                        exit_adr = (uint)GetHexByte(line, 4) << 8;
                        exit_adr += GetHexByte(line, 6);
                        ExtractData_SREC(line, 8, exit_adr - DataOffset);
                        break;
                    case "S2":
                        // S2 has a 24-bit address in characters 4–9, and data starts at character
                        // 10.
                        exit_adr = ((uint)GetHexByte(line, 4) << 16);
                        exit_adr += ((uint)GetHexByte(line, 6) << 8);
                        exit_adr += (GetHexByte(line, 8));
                        ExtractData_SREC(line, 10, exit_adr - DataOffset);
                        break;
                    case "S3":
                        // S3 has a 32-bit address in characters 4–11, and data starts at character
                        // 12.
                        exit_adr = ((uint)GetHexByte(line, 4) << 24);
                        exit_adr += ((uint)GetHexByte(line, 6) << 16);
                        exit_adr += ((uint)GetHexByte(line, 8) << 8);
                        exit_adr += (uint)GetHexByte(line, 10);
                        ExtractData_SREC(line, 12, exit_adr - DataOffset);
                        break;
                    // Termination records, the S0 header and any other record type are checked but
                    // store no data.
                    case "S7":
                        break;
                    case "S8":
                        break;
                    case "S9":
                        break;
                }
                if (srecin.EndOfStream)
                    break;
            }
            CheckBlocks();
            extractRXVersion();
        }

        //Checks if data are contained in the file for this address
        //True if data are contained
        public bool IfBlockUsed(uint adr)
        {
            if (adr >= Arr.Length)
                return false;
            return Blocks[adr / BlockSize];
        }

        /// <summary>
        /// A block counts as used when any of its bytes differs from 0xFF. Data bytes that are
        /// themselves 0xFF cannot be told apart from empty flash.
        /// </summary>
        private void CheckBlocks()
        {
            UsedBlocks = 0;
            for(uint i = 0; i < Arr.Length; i += BlockSize)
            {
                for (int r = 0; r < BlockSize; r++)
                {
                    if(Arr[i + r] != 0xff)
                    {
                        Blocks[i / BlockSize] = true;
                        UsedBlocks++;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// The record sits 0x90 bytes before the buffer end. It holds a name of up to 8 characters
        /// ending at a zero byte, then RAN in bytes 8–11 and the version in bytes 12–15, both
        /// little-endian. Only the low 24 bits of each are kept; for example, bytes 39 30 00 00
        /// give RAN 12345.
        /// </summary>
        public void extractRXVersion()
        {
            StringBuilder sb = new StringBuilder();
            int endOverview = Arr.Length - 0x90;
            for (int i = 0; i < 8; i++)
            {
                char z = (char)Arr[endOverview + i];
                if (z == 0)
                    break;
                sb.Append(z);
            }
            long vers = Arr[endOverview + 12] + (Arr[endOverview + 13] << 8) + (Arr[endOverview + 14] << 16) + (Arr[endOverview + 15] << 24);
            long ran = Arr[endOverview + 8] + (Arr[endOverview + 9] << 8) + (Arr[endOverview + 10] << 16) + (Arr[endOverview + 11] << 24);
            RXVersion.Name = sb.ToString();
            RXVersion.RAN = (int)(ran &  0x00ffffff);
            RXVersion.Vers = (int)(vers & 0x00ffffff);
        }

        /// <summary>
        /// The count byte covers the address, data and checksum bytes, so a line must be
        /// (count+2)*2 characters long. The low byte of the sum of count, address, data and
        /// checksum must be 0xFF. For example, "S1030000FC" has length 10 = (3+2)*2 and a sum of
        /// 03+00+00+FC = 0xFF.
        /// </summary>
        private bool Check_SREC_CRC(string line)
        {
            try
            {
                int len = line.Length;
                int num = GetHexByte(line, 2);//len :2*(Byte)
                int CRC = 0;
                if (len != (num + 2) * 2)
                    return false;
                for (int i = 2; i < len; i += 2)
                    CRC += GetHexByte(line, i);
                if ((CRC & 0xff) != 0xff)
                    return false;
            }
            catch
            {
                // Bad hex or a short line counts as a checksum failure, not a parse error.
                return false;
            }
            return true;
        }
        private void ExtractData_SREC(string line, int first, uint adr)
        {
            // The last two characters hold the checksum and are not stored.
            int last = line.Length - 2;
            for (int i = first; i < last; i += 2)
            {
                if (adr >= Arr.Length)
                    throw new Exception("Databuffer too small");
                Arr[adr] = GetHexByte(line, i);
                adr++;
            }
        }
        private byte GetHexDigit(char c)
        {
            if (c >= '0' && c <= '9')
                return (byte)(c - '0');
            if (c >= 'A' && c <= 'F')
                return (byte)(c - 'A' + 10);
            if (c >= 'a' && c <= 'f')
                return (byte)(c - 'a' + 10);
            throw new Exception("Hex ?");
        }
        /// <summary>
        /// The first character is the high nibble. For example, "3F" gives 3*16+15 = 63.
        /// </summary>
        private byte GetHexByte(string s, int begin)
        {
            return (byte)((GetHexDigit(s[begin]) * 16) + (GetHexDigit(s[begin + 1])));
        }
        public void ShowUsedBlocks(Action<string> NewData, uint StartAdr, uint Size)
        {
            for (int adr = 0; adr < Blocks.Length/BlocksPerLine; adr++)
            {
                int offs = adr * (int)BlocksPerLine;
                string line = string.Format("0x{0}:", ((offs * BlockSize) + DataOffset).ToString("X4"));
                StringBuilder dispLine = new StringBuilder();
                for (int i = 0; i < BlocksPerLine; i++)
                {
                    try
                    {
                        int pos = offs + i;
                        if (pos < Blocks.Length)
                            dispLine.Append(Blocks[pos] ? "1" : "0");
                    }
                    catch
                    {
                        //ignored
                    }
                }
                if (NewData != null && dispLine.ToString().IndexOf("1") >= 0)
                    NewData(line + dispLine.ToString());
            }
        }
    }

    /// <summary>
    /// Filled by extractRXVersion; RAN feeds Board.ConfigRAN in Loader.
    /// </summary>
    public class strRXVersion
    {
        public string Name;
        public int RAN;
        public int Vers;
    }

	public interface IMotHex
    {
        void LoadFlashData(StreamReader srecin);
        void LoadFlashData(string Filename);
        bool IfBlockUsed(uint adr);
        void extractRXVersion();
        void ShowUsedBlocks(Action<string> NewData, uint StartAdr, uint Size);
        int UsedBlocks { get; }
        strRXVersion RXVersion { get; }
        uint BlocksPerLine { get; set; }
        uint DataOffset { get; }
        uint BlockSize { get; }
        byte[] Arr { get; }
        bool[] Blocks { get; }
    }

    internal interface ILoader
    {
        IMotHex data { get; set; }
        void CloseCom();
        void LoadInfo(byte[] Resp);
        void OpenCom();

        bool RecData(out byte[] Data, int Count, int timeOut);
        void SendString(string str);

        strLoaderInfo Info { get; set; }
        void DownloadA20Prog();
    }

    interface IBootloader
    {
        System.IO.StreamReader GetBootLoader();
        void LoadBootLoaderFromResources(ShowData sd);
        void LoadFlashLoader(ShowData sd, IMotHex data);
        void SendPSOCCommand(string cmd);
        void SetParameter();
        void StartBootLoader();
        void OpenCom();
        bool GetInfo();
        bool GetInfo(TinyBootloader ldr);
        strLoaderInfo Info { get; set; }
        void CloseCom();
    }

    /// <summary>
    /// Carries either a numeric Progress or a Message. StartLoader raises it with -1.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        public int Progress;
        public string Message;

        public ProgressEventArgs(int progress)
        {
            Progress = progress;
        }

        public ProgressEventArgs(string message)
        {
            Message = message;
        } 
    }

}
