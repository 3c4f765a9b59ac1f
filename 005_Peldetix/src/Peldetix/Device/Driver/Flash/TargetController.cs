/*
 * Maps a target board to the settings a flash loader uses for it: serial parameters, command
 * strings and controller type, and from the controller the flash size, flash area and block
 * layout. AutoDetectDevice derives a board and controller from a hex file name. The constructors
 * pass a board to ReInit, which clears the commands, fills in the board's settings and installs
 * the ConfigRAN and ExtractInfo delegates. When a RAN is given, ConfigRAN then runs and may pick
 * the controller. FlashSize, GetFlashArea and GetFlashBlocks read whatever H8Controller that
 * leaves, and ExtractInfo turns a version string into an FWInfo.
 */
using System;
using System.IO.Ports;
using System.Linq;

namespace Peldetix.Device.Driver.Flash
{
    public class TargetController
    {
        /// <summary>
        /// Result of AutoDetectDevice: a board paired with the controller chosen for it.
        /// </summary>
        public struct sDetectDevice
        {
            public eTargetBoard Board;
            public eH8Controller Controller;

            public sDetectDevice(eTargetBoard board, eH8Controller controller)
            {
                Board = board;
                Controller = controller;
            }
        }

        /// <summary>
        /// Aliases share the numeric value of their target, so a switch case on one member also
        /// matches every alias of it; WR50 has the value of WR14 (1) and Nothing that of unkn (0).
        /// </summary>
        public enum eTargetBoard
        {
            unkn,
            WR14,
            TRMarkIII,
            WR50_UU,
            WR50_PCU,
            TR1,
            WRMux,
            /// <summary>
            /// WRMuxA equals WRMux (6), so WRMuxB continues the implicit count at 7.
            /// </summary>
            WRMuxA = WRMux,
            WRMuxB,
            WRMuxC,
            WRMuxD,
            CAPO25_Main,
            CAPO25_OOC,
            CTT1,
            mATOS_Main,
            /// <summary>
            /// The explicit 14 is the value the implicit count already gives here, so TR4 follows
            /// as 15.
            /// </summary>
            mATOS_TR = 14,
            TR4,
            // Namen, unter denen die Firmwares (CT1, Capo, TR, WR50) dieselben Boards aufrufen
            Nothing = unkn,
            MSP = CTT1,
            CapoSL = CAPO25_Main,
            Capo50V = CAPO25_OOC,
            TR = TRMarkIII,
            WR50 = WR14,
            WrMux_A = WRMuxA,
            WrMux_B = WRMuxB,
            WrMux_C = WRMuxC,
            WrMux_D = WRMuxD,
        };

        public enum eBootLoaderStart
        {
            RxDCommand,
            OnChip,
            notdefined,
        };

        /// <summary>
        /// Aliases share values with the members above: H8_3069F and H8_38069 equal RX210_F52106,
        /// and H8_3048F and RX_70F3503 equal RX660_F56604, so FlashSize and the other switches
        /// treat them alike.
        /// </summary>
        public enum eH8Controller
        {
            unkn,
            H8_3687,
            RX210_F52106,
            RX660_F56604,
            // Namen aus der CT1- und der Capo-Firmware (RAN 80066/80059 = RX210, 80102/80100 = RX660)
            H8_3069F = RX210_F52106,
            H8_38069 = RX210_F52106,
            H8_3048F = RX660_F56604,
            RX_70F3503 = RX660_F56604,
        };

        /// <summary>
        /// Set per board in ReInit; the CAPO25, CTT1, mATOS and TR4 cases do not set it, so it
        /// keeps its earlier value there.
        /// </summary>
        public int QuartzFrequency;

        public string BoardName;

        /// <summary>
        /// ReInit clears all seven command strings before the board case fills them, so an empty
        /// one was not set for the current board. Cmd_StartBoot0 is set only for TR1, and
        /// Cmd_SwitchOn, Cmd_IntPwrOff and Cmd_IntPwrOn only for WR14.
        /// </summary>
        public string Cmd_StartBoot0 = "";
        public string Cmd_StartBoot = "";
        public string Cmd_ResetH8 = "";
        public string Cmd_SwitchOn = "";
        public string Cmd_IntPwrOff = "";
        public string Cmd_IntPwrOn = "";
        public string Cmd_GetVersion = "";

        /// <summary>
        /// Baud rate and parity for one serial link; each board fills the three fields below with
        /// one of these.
        /// </summary>
        public struct SerParameter
        {
            public int Baudrate;
            public Parity Parity;

            public SerParameter(int _baud, Parity _parity)
            {
                Baudrate = _baud;
                Parity = _parity;
            }
        }

        /// <summary>
        /// ReInit does not reset these: WR50_PCU sets only SP_Device, and WR50_UU leaves SP_PSOC,
        /// so the unset ones keep their earlier values.
        /// </summary>
        public SerParameter SP_PSOC;
        public SerParameter SP_Device;
        public SerParameter SP_Transfer;

        public eH8Controller H8Controller;
        public eBootLoaderStart BootloaderStart;

        /// <summary>
        /// Configures the board and then hands RAN to ConfigRAN; a negative RAN skips that step.
        /// </summary>
        public TargetController(eTargetBoard ctr, int RAN)
        {
            ReInit(ctr, RAN);
        }

        /// <summary>
        /// Passes -1, so ConfigRAN does not run, and boards whose case sets H8Controller to unkn
        /// stay unkn until ReInit is called again with a RAN.
        /// </summary>
        public TargetController(eTargetBoard ctr)
        {
            ReInit(ctr, -1);
        }

        /// <summary>detects the target board and controller from the hex file name</summary>
        /// <param name="HexFileName">name of the hex file</param>
        public static sDetectDevice AutoDetectDevice(string HexFileName)
        {
            // Checks run in order and the first match wins. The first six need the number at the
            // start of the name, so "10156_x.hex" gives TR1 with H8_3687 while "x_10156.hex" gives
            // unkn. A name holding two known numbers takes the earlier check.
            if (HexFileName.StartsWith("10122"))
                return new sDetectDevice(eTargetBoard.WR50_UU, eH8Controller.H8_3687);
            if (HexFileName.StartsWith("10123"))
                return new sDetectDevice(eTargetBoard.WR50_PCU, eH8Controller.H8_3687);
            if (HexFileName.StartsWith("10156"))
                return new sDetectDevice(eTargetBoard.TR1, eH8Controller.H8_3687);
            if (HexFileName.StartsWith("80040"))
                return new sDetectDevice(eTargetBoard.WRMux, eH8Controller.H8_3687);
            if (HexFileName.StartsWith("80041"))
                return new sDetectDevice(eTargetBoard.WR14, eH8Controller.H8_3687);
            if (HexFileName.StartsWith("80045"))
                return new sDetectDevice(eTargetBoard.TRMarkIII, eH8Controller.H8_3687);
            // From here the number may appear anywhere and selects the controller as well as the
            // board, using the same RAN pairs as ReInit; e.g. "fw_80100.hex" gives CAPO25_Main
            // with RX660_F56604.
            if (HexFileName.Contains("80059"))
                return new sDetectDevice(eTargetBoard.CAPO25_Main, eH8Controller.RX210_F52106);
            if (HexFileName.Contains("80100"))
                return new sDetectDevice(eTargetBoard.CAPO25_Main, eH8Controller.RX660_F56604);
            if (HexFileName.Contains("80061"))
                return new sDetectDevice(eTargetBoard.CAPO25_OOC, eH8Controller.RX210_F52106);
            if (HexFileName.Contains("80101"))
                return new sDetectDevice(eTargetBoard.CAPO25_OOC, eH8Controller.RX660_F56604);
            if (HexFileName.Contains("80066"))
                return new sDetectDevice(eTargetBoard.CTT1, eH8Controller.RX210_F52106);
            if (HexFileName.Contains("80102"))
                return new sDetectDevice(eTargetBoard.CTT1, eH8Controller.RX660_F56604);
            if (HexFileName.Contains("80072"))
                return new sDetectDevice(eTargetBoard.mATOS_Main, eH8Controller.RX210_F52106);
            if (HexFileName.Contains("80097"))
                return new sDetectDevice(eTargetBoard.mATOS_Main, eH8Controller.RX660_F56604);
            if (HexFileName.Contains("80073"))
                return new sDetectDevice(eTargetBoard.mATOS_TR, eH8Controller.RX210_F52106);
            if (HexFileName.Contains("80098"))
                return new sDetectDevice(eTargetBoard.mATOS_TR, eH8Controller.RX660_F56604);
            if (HexFileName.Contains("80099"))
                return new sDetectDevice(eTargetBoard.TR4, eH8Controller.RX660_F56604);
            // No known number matched, so both board and controller are unkn.
            return new sDetectDevice(eTargetBoard.unkn, eH8Controller.unkn);
        }

        /// <summary>reinitialize the data by an enum of the target board</summary>
        /// <param name="ctr">eTargetBoard</param>
        public void ReInit(eTargetBoard ctr, int RAN)
        {
            // Commands are cleared first so that none from an earlier board carries over.
            // BoardName, QuartzFrequency, the serial parameters and BootloaderStart are not
            // cleared, and they keep their previous values wherever a case does not set them.
            Cmd_StartBoot0 = "";
            Cmd_StartBoot = "";
            Cmd_ResetH8 = "";
            Cmd_SwitchOn = "";
            Cmd_IntPwrOff = "";
            Cmd_IntPwrOn = "";
            Cmd_GetVersion = "";

            eBoard = ctr;
            // Defaults that the switch may override: the H8_3687 controller, a ConfigRAN that
            // ignores its argument, and TinyExtractFWInfo as the parser. A board with no case,
            // such as unkn, keeps all of them.
            H8Controller = eH8Controller.H8_3687;
            ConfigRAN = (int r) =>
            {
            };
            ExtractInfo = TinyExtractFWInfo;


            // Aliases reach the case for their value: ReInit(WR50) runs the WR14 case and
            // ReInit(WrMux_A) runs the WRMux case.
            switch (ctr)
            {
                case eTargetBoard.TR1:
                    BoardName = "TR1";
                    QuartzFrequency = 18432000;
                    SP_PSOC = new SerParameter(19200, Parity.None);
                    SP_Device = new SerParameter(19200, Parity.None);
                    SP_Transfer = new SerParameter(19200, Parity.None);
                    BootloaderStart = eBootLoaderStart.RxDCommand;
                    Cmd_StartBoot0 = "ez1\r";
                    Cmd_StartBoot = "zzzzzzzzzzzzzzzzzzzzzzzzzzzStartFlashBootLoader\r\0";
                    Cmd_ResetH8 =   "zzzzzzzzzzzzzzzzzzzzzzzzzzzResetH8Controller\r\0";
                    Cmd_GetVersion = "gvl\r";
                    break;
                case eTargetBoard.TRMarkIII:
                    QuartzFrequency = 16000000;
                    SP_PSOC = new SerParameter(19200, Parity.Space);
                    SP_Device = new SerParameter(19200, Parity.Space);
                    SP_Transfer = new SerParameter(38400, Parity.None);
                    BoardName = "TRMk3";
                    BootloaderStart = eBootLoaderStart.RxDCommand;
                    Cmd_StartBoot = "\rStartFlashBootLoader\r";
                    Cmd_ResetH8 = "\rResetH8Controller\r";
                    Cmd_GetVersion = "?v1\r";
                    break;
                case eTargetBoard.WRMux:
                case eTargetBoard.WRMuxB:
                case eTargetBoard.WRMuxC:
                case eTargetBoard.WRMuxD:
                    QuartzFrequency = 16000000;
                    SP_PSOC = new SerParameter(19200, Parity.Space);
                    SP_Device = new SerParameter(19200, Parity.None);
                    SP_Transfer = new SerParameter(38400, Parity.None);
                    BoardName = "WRMux";
                    BootloaderStart = eBootLoaderStart.RxDCommand;
                    Cmd_StartBoot = "\rStartFlashBootLoader\r";
                    Cmd_ResetH8 = "\rResetH8Controller\r";
                    // WRMuxA has the value of WRMux, so it takes the first inner case.
                    switch (ctr)
                    {
                        case eTargetBoard.WRMux: Cmd_GetVersion = "ÀW\r"; break;
                        case eTargetBoard.WRMuxB: Cmd_GetVersion = "ÁW\r"; break;
                        case eTargetBoard.WRMuxC: Cmd_GetVersion = "ÂW\r"; break;
                        case eTargetBoard.WRMuxD: Cmd_GetVersion = "ÃW\r"; break;
                    }
                    break;
                case eTargetBoard.WR14:
                    BoardName = "WR14";
                    QuartzFrequency = 19660800;
                    SP_PSOC = new SerParameter(19200, Parity.Space);
                    SP_Device = new SerParameter(19200, Parity.Space);
                    SP_Transfer = new SerParameter(38400, Parity.None);
                    BootloaderStart = eBootLoaderStart.RxDCommand;
                    Cmd_StartBoot = "                                                  StartFlashBootLoader\r";
                    Cmd_ResetH8 =  "                                                  ResetH8Controller\r";
                    Cmd_SwitchOn =  "                                                  RaiseNMI\r";
                    Cmd_IntPwrOff = "                                                  IntPowerOff2\r";
                    Cmd_IntPwrOn =  "                                                  IntPowerOn2\r";
                    Cmd_GetVersion = "Mv1\r";
                    break;
                // Both WR50 boards set BootloaderStart to notdefined and fill only part of the
                // serial parameters.
                case eTargetBoard.WR50_PCU:
                    QuartzFrequency = 16000000;
                    BoardName = "WRPCU";
                    BootloaderStart = eBootLoaderStart.notdefined;
                    SP_Device = new SerParameter(19200, Parity.Space);
                    Cmd_GetVersion = "MUnlockAll\rMv1\r";
                    break;
                case eTargetBoard.WR50_UU:
                    QuartzFrequency = 4952000;
                    BoardName = "WRUU";
                    SP_Device = new SerParameter(19200, Parity.Space);
                    SP_Transfer = new SerParameter(19200, Parity.None);
                    BootloaderStart = eBootLoaderStart.notdefined;
                    Cmd_GetVersion = "@UnlockAll\r@v1\r";
                    break;
                case eTargetBoard.CAPO25_Main:
                    // Stays unkn until ConfigRAN gets a matching RAN; until then FlashSize returns
                    // 0, while GetFlashArea and GetFlashBlocks take their default branches.
                    H8Controller = eH8Controller.unkn;
                    SP_PSOC = new SerParameter(38400, Parity.Space);
                    SP_Device = new SerParameter(19200, Parity.Space);
                    SP_Transfer = new SerParameter(38400, Parity.None);
                    BootloaderStart = eBootLoaderStart.RxDCommand;
                    BoardName = "CapoMain";
                    Cmd_GetVersion = "Ggv\r";
                    Cmd_StartBoot = "\rStartFlashBootLoader1\r";
                    Cmd_ResetH8   = "\rResetRXController1\r";
                    // RAN 0 only clears Cmd_GetVersion and leaves H8Controller unkn, while 80059
                    // or 80100 pick the controller. Any other value throws NotImplementedException
                    // out of the constructor or ReInit. E.g. ReInit(CAPO25_Main, 80100) makes
                    // FlashSize 0x80000.
                    ConfigRAN = (r) =>
                    {
                        switch (r)
                        {
                            case 0: Cmd_GetVersion = ""; break;
                            case 80059: H8Controller = eH8Controller.RX210_F52106; break;
                            case 80100: H8Controller = eH8Controller.RX660_F56604; break;
                            default: throw new NotImplementedException("not valid");
                        }
                    };
                    // RXExtractFWInfo needs at least four comma-separated fields, where
                    // TinyExtractFWInfo needs two.
                    ExtractInfo = RXExtractFWInfo;
                    break;
                case eTargetBoard.CAPO25_OOC:
                    H8Controller = eH8Controller.unkn;
                    BoardName = "CapoOOC";
                    SP_PSOC = new SerParameter(38400, Parity.Space);
                    SP_Device = new SerParameter(19200, Parity.Space);
                    SP_Transfer = new SerParameter(38400, Parity.None);
                    BootloaderStart = eBootLoaderStart.RxDCommand;
                    Cmd_GetVersion = "Ogv\r";
                    Cmd_StartBoot = "\rStartFlashBootLoader0\r";
                    Cmd_ResetH8   = "\rResetRXController0\r";
                    // Same rules as the CAPO25_Main case, with 80061 and 80101 as the accepted
                    // RANs.
                    ConfigRAN = (r) =>
                    {
                        switch (r)
                        {
                            case 0: Cmd_GetVersion = ""; break;
                            case 80061: H8Controller = eH8Controller.RX210_F52106; break;
                            case 80101: H8Controller = eH8Controller.RX660_F56604; break;
                            default: throw new NotImplementedException("not valid");
                        }
                    };
                    ExtractInfo = RXExtractFWInfo;
                    break;
                case eTargetBoard.CTT1:
                    H8Controller = eH8Controller.unkn;
                    SP_PSOC = new SerParameter(38400, Parity.Space);
                    SP_Device = new SerParameter(19200, Parity.Space);
                    SP_Transfer = new SerParameter(76800, Parity.None);
                    BootloaderStart = eBootLoaderStart.RxDCommand;
                    BoardName = "CTT1Main";
                    Cmd_GetVersion = "Ggv\r";
                    Cmd_StartBoot = "\rStartFlashBootLoader3\r";
                    Cmd_ResetH8 = "\rResetRXController3\r";
                    // Same rules as the CAPO25 cases, with 80066 and 80102 as the accepted RANs.
                    ConfigRAN = (r) =>
                    {
                        switch (r)
                        {
                            case 0: Cmd_GetVersion = ""; break;
                            case 80066: H8Controller = eH8Controller.RX210_F52106; break;
                            case 80102: H8Controller = eH8Controller.RX660_F56604; break;
                            default: throw new NotImplementedException("not valid");
                        }
                    };
                    ExtractInfo = RXExtractFWInfo;
                    break;
                case eTargetBoard.mATOS_Main:
                    H8Controller = eH8Controller.unkn;
                    SP_PSOC = new SerParameter(38400, Parity.Space);
                    SP_Device = new SerParameter(500000, Parity.Space);
                    SP_Transfer = new SerParameter(500000, Parity.None);
                    BootloaderStart = eBootLoaderStart.RxDCommand;
                    BoardName = "mAtosMain";
                    Cmd_GetVersion = "wgv\r";
                    Cmd_StartBoot = "\rStartFlashBootLoader80072\r";
                    Cmd_ResetH8 = "\rResetRXController80072\r";
                    // Same rules as the CAPO25 cases, with 80072 and 80097 as the accepted RANs.
                    ConfigRAN = (r) =>
                    {
                        switch (r)
                        {
                            case 0: Cmd_GetVersion = ""; break;
                            case 80072: H8Controller = eH8Controller.RX210_F52106; break;
                            case 80097: H8Controller = eH8Controller.RX660_F56604; break;
                            default: throw new NotImplementedException("RAN not valid");
                        }
                    };
                    ExtractInfo = RXExtractFWInfo;
                    break;
                case eTargetBoard.mATOS_TR:
                    H8Controller = eH8Controller.unkn;
                    SP_PSOC = new SerParameter(38400, Parity.Space);
                    SP_Device = new SerParameter(500000, Parity.Space);
                    SP_Transfer = new SerParameter(500000, Parity.None);
                    BootloaderStart = eBootLoaderStart.RxDCommand;
                    BoardName = "mAtosTR";
                    Cmd_GetVersion = "tgv\r";
                    Cmd_StartBoot = "\rStartFlashBootLoader80073\r";
                    Cmd_ResetH8 = "\rResetRXController80073\r";
                    // Same rules as the CAPO25 cases, with 80073 and 80098 as the accepted RANs.
                    ConfigRAN = (r) =>
                    {
                        switch (r)
                        {
                            case 0: Cmd_GetVersion = ""; break;
                            case 80073: H8Controller = eH8Controller.RX210_F52106; break;
                            case 80098: H8Controller = eH8Controller.RX660_F56604; break;
                            default: throw new NotImplementedException("RAN not valid");
                        }
                    };
                    ExtractInfo = RXExtractFWInfo;
                    break;
                case eTargetBoard.TR4:
                    // Unlike the other RX boards, TR4 sets its controller directly, so FlashSize
                    // is 0x80000 even without a RAN. Its ConfigRAN accepts only 0 and 80099.
                    H8Controller = eH8Controller.RX660_F56604;
                    SP_PSOC = new SerParameter(38400, Parity.Space);
                    SP_Device = new SerParameter(500000, Parity.Space);
                    SP_Transfer = new SerParameter(500000, Parity.None);
                    BootloaderStart = eBootLoaderStart.RxDCommand;
                    BoardName = "TR4Main";
                    Cmd_GetVersion = "tgv\r";
                    Cmd_StartBoot = "\rStartFlashBootLoader80099\r";
                    Cmd_ResetH8 = "\rResetRXController80099\r";
                    ConfigRAN = (r) =>
                    {
                        switch (r)
                        {
                            case 0: Cmd_GetVersion = ""; break;
                            case 80099: H8Controller = eH8Controller.RX660_F56604; break;
                            default: throw new NotImplementedException("RAN not valid");
                        }
                    };
                    ExtractInfo = RXExtractFWInfo;
                    break;
            }
            // Runs after the switch, so the delegate installed by the board's case is the one that
            // receives the RAN.
            if (RAN >= 0)
                ConfigRAN(RAN);
        }

        /// <summary>
        /// Pairs a number with a name; ToString returns only the name.
        /// </summary>
        public struct NumString
        {
            public int n;
            public string name;

            public NumString(int n, string name)
            {
                this.n = n;
                this.name = name;
            }
            public override string ToString()
            {
                return name;
            }
        }


        /// <summary>
        /// Flash size in bytes for each controller; unkn gives 0. Aliases map through their values,
        /// so H8_3069F gives 0x40000.
        /// </summary>
        public uint FlashSize
        {
            get
            {
                switch (H8Controller)
                {
                    default: return 0;

                    case eH8Controller.H8_3687:
                        return 0xE000;
                    case eH8Controller.RX210_F52106:
                        return 0x40000;
                    case eH8Controller.RX660_F56604:
                        return 0x80000;    // 512KB

                }
            }
        }

        public struct sFlashBlock
        {
            public uint Start;
            public uint Size;

            public sFlashBlock(uint start, uint size)
            {
                Start = start;
                Size = size;
            }

            /// <summary>
            /// Inclusive last address: Start 0x0400 with Size 0x400 gives 0x07FF, and the RX660
            /// area 0xFFF80000 - 1 + 0x80000 gives 0xFFFFFFFF.
            /// </summary>
            public uint End { get { return Start - 1 + Size; } }
        }

        public sFlashBlock GetFlashArea
        {
            get
            {
                // Unlike FlashSize, the default branch, which unkn also takes, returns an area of
                // 0xE000 bytes at address 0 rather than an empty one.
                switch (H8Controller)
                {
                    case eH8Controller.RX660_F56604:
                        return new sFlashBlock(0xFFF80000, 0x80000);
                    case eH8Controller.RX210_F52106:
                        return new sFlashBlock(0xFFFC0000, 0x40000);
                    default:
                        return new sFlashBlock(0, 0xE000);
                }
            }
        }
        #region 3687 Blocks
        /// <summary>
        /// Seven contiguous blocks from 0 to 0xDFFF: four of 0x400, then 0x7000, 0x4000 and 0x2000.
        /// Together they sum to 0xE000, the H8_3687 FlashSize.
        /// </summary>
        readonly sFlashBlock[] Blocks3687 = new sFlashBlock[] { new sFlashBlock(0, 0x0400), new sFlashBlock(0x0400, 0x400), new sFlashBlock(0x0800, 0x400), new sFlashBlock(0x0C00, 0x400), new sFlashBlock(0x1000, 0x7000), new sFlashBlock(0x8000, 0x4000), new sFlashBlock(0xC000, 0x2000) };

        #endregion

        #region RX660 Blocks
        /// <summary>
        /// Listed from the top address down: eight 8 KB blocks cover 0xFFFF0000 to 0xFFFFFFFF and
        /// fourteen 32 KB blocks cover 0xFFF80000 to 0xFFFEFFFF. That is 512 KB in all, matching
        /// FlashSize and GetFlashArea for RX660_F56604.
        /// </summary>
        readonly sFlashBlock[] BlocksRX660 = new sFlashBlock[] {
            new sFlashBlock(0xFFFFE000,    8*1024),
            new sFlashBlock(0xFFFFC000,    8*1024),
            new sFlashBlock(0xFFFFA000,    8*1024),
            new sFlashBlock(0xFFFF8000,    8*1024),
            new sFlashBlock(0xFFFF6000,    8*1024),
            new sFlashBlock(0xFFFF4000,    8*1024),
            new sFlashBlock(0xFFFF2000,    8*1024),
            new sFlashBlock(0xFFFF0000,    8*1024),
            new sFlashBlock(0xFFFE8000,   32*1024),
            new sFlashBlock(0xFFFE0000,   32*1024),
            new sFlashBlock(0xFFFD8000,   32*1024),
            new sFlashBlock(0xFFFD0000,   32*1024),
            new sFlashBlock(0xFFFC8000,   32*1024),
            new sFlashBlock(0xFFFC0000,   32*1024),
            new sFlashBlock(0xFFFB8000,   32*1024),
            new sFlashBlock(0xFFFB0000,   32*1024),
            new sFlashBlock(0xFFFA8000,   32*1024),
            new sFlashBlock(0xFFFA0000,   32*1024),
            new sFlashBlock(0xFFF98000,   32*1024),
            new sFlashBlock(0xFFF90000,   32*1024),
            new sFlashBlock(0xFFF88000,   32*1024),
            new sFlashBlock(0xFFF80000,   32*1024)
        };

        #endregion

        public sFlashBlock[] GetFlashBlocks
        {
            get
            {
                // RX210_F52106 gets an empty array, and every other value, unkn included, gets the
                // 3687 layout. The stored arrays themselves are returned, not copies, so callers
                // share them.
                switch (H8Controller)
                {
                    case eH8Controller.RX660_F56604:
                        return BlocksRX660;
                    case eH8Controller.RX210_F52106:
                        return new sFlashBlock[0];
                    default:
                        return Blocks3687;
                }
            }
        }

        /// <summary>
        /// The board exactly as passed to the last ReInit; since aliases share values, after
        /// ReInit(WR50) it compares equal to WR14.
        /// </summary>
        public eTargetBoard eBoard;



        public delegate void delConfigRAN(int RAN);
        /// <summary>
        /// Every ReInit sets this, either to a no-op or to the board's RAN switch, so after
        /// construction it is not null unless a caller assigns null.
        /// </summary>
        public delConfigRAN ConfigRAN = null;

        private FWInfo TinyExtractFWInfo(string s)
        {
            var info = new FWInfo();
            try
            {
                // Takes the second comma-separated field as the version and trims trailing 'À' and
                // 'ð' characters; e.g. "abc,1.05" gives Vers "1.05". With no comma, or on any
                // exception such as a null s, the result keeps empty strings and fVers 0.
                string[] sa = s.Split(',');
                if (sa.Length > 1)
                {
                    info.Vers = sa[1].TrimEnd('À', 'ð');
                }
            }
            catch { }
            return info;
        }
        public delegate FWInfo delExtractInfo(string Vers);
        /// <summary>
        /// ReInit sets this to TinyExtractFWInfo, or to RXExtractFWInfo for the CAPO25, CTT1, mATOS
        /// and TR4 boards.
        /// </summary>
        public delExtractInfo ExtractInfo = null;

        private FWInfo RXExtractFWInfo(string s)
        {
            var info = new FWInfo();
            try
            {
                // Field 0 is ignored, and fields 1 to 3 become Name, RAN and Vers; e.g.
                // "x,Main,80059,1.20" gives Vers "1.20" and fVers 1.2. Fewer than four fields
                // return an empty FWInfo.
                string[] sa = s.Split(',');
                if (sa.Length < 4)
                    return info;
                info.Vers = sa[3];
                info.RAN = sa[2];
                info.Name = sa[1];
                // The invariant culture makes a dot decimal separator parse whatever the system
                // locale is. If parsing fails, the catch keeps the three strings already set and
                // leaves fVers at 0.
                info.fVers = float.Parse(info.Vers, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch { }
            return info;
        }
    }
}
