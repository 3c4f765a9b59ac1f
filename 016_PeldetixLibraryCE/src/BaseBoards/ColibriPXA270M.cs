/*
 * Adapts the shared base-board contract to a Colibri PXA270 module by binding named GPIO pins to
 * the module's pin numbers, then driving backlight, relays and version inputs through them. The
 * constructor reads the CPU family from the kernel info and builds the pin set for that family.
 * DoSystemCheck runs a fixed chain of configuration steps that share one bMissingConfig flag; if
 * any step sets it outside auto-install, the device shows a message and cold-reboots. It ends by
 * starting InitializeDisplay, which shows the display after a delay on its own thread. Board
 * identity is read from three version inputs plus the Res1 input.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using Microsoft.Win32;
using Peldetix.Library.CE.Settings;
using Peldetix.Library.CE.Forms;

namespace Peldetix.Library.CE.BaseBoards
{
    public abstract class ColibriPxa270M : BaseBoard
    {
        public const string _USBSerialClassKey = "\\Drivers\\USB\\FunctionDrivers\\Serial_Class";

        protected abstract void CreateFirmwareShortcut();

        private GPIO GPO_Backlight1;
        private GPIO GPO_Backlight2;
        private GPIO GPO_BacklightOn;
        private GPIO GPO_Relais1;
        private GPIO GPO_Relais2;
        private GPIO GPI_Version0;
        private GPIO GPI_Version1;
        private GPIO GPI_Version2;

        private GPIO GPI_Res_1; // GP19 for PXA270,GP78 for PXA320

        private GPIO GPI_IO1;
        private GPIO GPI_IO2;

        // as input, with stand alone switch to change boot mode
        //   1.) switch open - reset start without serial module manager
        //   2.) switch close - serial module manager will be started

        // if input high, will be connected to a PC and get ready to receive sw update
        // if input low, final start
        private GPIO GPI_BootInput;

        /// <summary>
        /// Each access returns the shared handler singleton; the finalizer below sets that
        /// singleton to null.
        /// </summary>
        protected ColibriGPIOHandler GPIOHandler
        {
            get { return ColibriGPIOHandler.GetInstance; }
        }

        /// <summary>
        /// Read from the kernel info on every access; the constructor, isPXA270 and isPXA320 all
        /// branch on it.
        /// </summary>
        public ColibriFamily Family
        {
            get { return Colibri.GetKernelInfo.Family; }
        }

        public bool isPXA270
        {
            get { return Family == ColibriFamily.PXA270; }
        }

        public bool isPXA320
        {
            get { return Family == ColibriFamily.PXA320; }
        }

        /// <summary>
        /// Only the PXA270 branch of the constructor assigns this, and it stays false there if the
        /// kernel version can't be parsed; SetNewColor consults it for every color.
        /// </summary>
        private bool XlateColor { get; set; }

        /// <summary>
        /// Builds one GPIO object per signal for the detected family; the second argument is the
        /// family-specific pin number, which is why the same signal gets different numbers in each
        /// case.
        /// </summary>
        public ColibriPxa270M()
        {
            switch (Family)
            {
                case ColibriFamily.PXA270:
                    //SODIIMM ------ GPIO ---------X-------- X31
                    //SODIIMM59   FFUART_RXD      X          X46  GPO_Backlight1              12
                    //SODIIMM73   CIF_RXD2        X          X88  GPO_Backlight2              52
                    //SODIIMM71   CIF_TXD2        X          X89  GPO_BacklightOn             81
                    //SODIIMM75   CIF_TNV         X          X94  GPO_Relais1                 53
                    //SODIIMM77   I2S_SYSCLK      X          X97  GPO_Rel2                    82
                    //SODIIMM79   BTUART_RXD      X          X93  GPI_IO1 ? In83              83
                    //SODIIMM81   RST_CKEN        X          X91  GPI_IO2 ? In84              84
                    //SODIIMM85   GPO20           X         X103  GPI_BootInput (de)         107

                    //SODIIMM55   SSPSCLK         X         X55      GPI_Res_1                          19

                    //SODIIMM135  STD_AD1    X          X59   GPI_Version0                       35
                    //SODIIMM133  STD_AD3    X          X63   GPI_Version1                       37
                    //SODIIMM127  STD_AD2    X          X65   GPI_Version2                       36

                    GPIO.AllGPIO.Clear();
                    GPO_Backlight1 = new GPIO("Backlight1", 12, GPIO.IoType.Output, "SODIMM59", 0);
                    GPO_Backlight2 = new GPIO("Backlight2", 52, GPIO.IoType.Output, "SODIMM73", 0);
                    GPO_BacklightOn = new GPIO("BacklightOn", 81, GPIO.IoType.Output, "SODIMM71", 1);
                    GPO_Relais1 = new GPIO("Relais1", 53, GPIO.IoType.Output, "SODIMM75", 0);
                    GPO_Relais2 = new GPIO("Relais2", 82, GPIO.IoType.Output, "SODIMM77", 0);
                    GPI_Version0 = new GPIO("Vers0", 35, GPIO.IoType.Input, "SODIMM135", 0);
                    GPI_Version1 = new GPIO("Vers1", 37, GPIO.IoType.Input, "SODIMM133", 0);
                    GPI_Version2 = new GPIO("Vers2", 36, GPIO.IoType.Input, "SODIMM127", 0);
                    GPI_IO1 = new GPIO("IO1", 83, GPIO.IoType.Input, "SODIMM79", 0);
                    GPI_IO2 = new GPIO("IO2", 84, GPIO.IoType.Input, "SODIMM81", 0);
                    GPI_BootInput = new GPIO("BootInput", 107, GPIO.IoType.Input, "SODIMM85", 0);
                    GPI_Res_1 = new GPIO("Res1", 19, GPIO.IoType.Input, "SODIMM55", 0);
                    try
                    {
                        // The kernel version string is parsed as a float, e.g. "3.5" gives 3.5 <
                        // 3.7, so translation is on; a string that can't be converted lands in the
                        // empty catch and leaves translation off.
                        float v = Convert.ToSingle(GetKernelInfo.Version);
                        XlateColor = v < 3.7f; //Found out: Colors need to be translated 5:6:5 -> 5:5:5
                    }
                    catch
                    {
                    }
                    break;
                case ColibriFamily.PXA320:
                    //GPIO 14 :[SODIMM 59] Backlight1
                    //GPIO 76 :[SODIMM 73] Backlight2
                    //GPIO 49 :[SODIMM 71] BacklightOn
                    //GPIO 59 :[SODIMM 75] Relais1

                    //GPIO 95 :[SODIMM 135] Version 0
                    //GPIO 94 :[SODIMM 133] Version 1
                    //GPIO 26 :[SODIMM 127] Version 2
                    //GPIO 53 :[SODIMM 79] IO1
                    //GPIO 62 :[SODIMM 81] IO2
                    //GPIO 57 :[SODIMM 85] BootInput
                    //GPIO 78 :[SODIMM 55] Res_1
                    GPIO.AllGPIO.Clear();
                    GPO_Backlight1 = new GPIO("Backlight1", 14, GPIO.IoType.Output, "SODIMM59", 0);
                    GPO_Backlight2 = new GPIO("Backlight2", 76, GPIO.IoType.Output, "SODIMM73", 0);
                    GPO_BacklightOn = new GPIO("BacklightOn", 49, GPIO.IoType.Output, "SODIMM71", 1);
                    GPO_Relais1 = new GPIO("Relais1", 59, GPIO.IoType.Output, "SODIMM75", 0);
                    GPI_Version0 = new GPIO("Vers0", 95, GPIO.IoType.Input, "SODIMM135", 0);
                    GPI_Version1 = new GPIO("Vers1", 94, GPIO.IoType.Input, "SODIMM133", 0);
                    GPI_Version2 = new GPIO("Vers2", 26, GPIO.IoType.Input, "SODIMM127", 0);
                    GPI_IO1 = new GPIO("IO1", 53, GPIO.IoType.Input, "SODIMM79", 0);
                    GPI_IO2 = new GPIO("IO2", 62, GPIO.IoType.Input, "SODIMM81", 0);
                    GPI_BootInput = new GPIO("BootInput", 57, GPIO.IoType.Input, "SODIMM85", 0);
                    GPI_Res_1 = new GPIO("Res1", 78, GPIO.IoType.Input, "SODIMM55", 0);
                    throw new NotImplementedException("Muss noch überprüft werden");
                case ColibriFamily.T20:
                    // T20 modules are refused here, so an instance of this class is never created
                    // on one.
                    throw new NotSupportedException("Use T20 Baseboard driver");
            }
        }

        /// <summary>
        /// Clears the shared handler singleton when this board object is collected, so the next
        /// GPIOHandler access no longer sees the old instance.
        /// </summary>
        ~ColibriPxa270M()
        {
            ColibriGPIOHandler.GetInstance = null;
        }

        public static bool isColibriPXA
        {
            get
            {
                return Colibri.isColibriPXA;
            }
        }

        public override bool IsActualBoard
        {
            get { return isCpuPXA; }
        }


        /// <summary>
        /// Requires both the Colibri PXA check and a kernel CPU name of exactly "PXA270" or
        /// "PXA320"; IsActualBoard reports this value.
        /// </summary>
        public static bool isCpuPXA
        {
            get
            {
                return isColibriPXA && (Colibri.GetKernelInfo.CPUName == "PXA270" || Colibri.GetKernelInfo.CPUName == "PXA320");
            }
        }

        /// <summary>
        /// Initialises every registered GPIO; it is virtual so derived boards can add their own pin
        /// setup inside DoSystemCheck.
        /// </summary>
        protected virtual void SetDIO()
        {
            GPIO.InitAll();
        }


        /// <summary>
        /// Each Set* and DisableExplorer step can raise bMissingConfig through its ref argument.
        /// Touch calibration and the firmware shortcut are skipped in auto-install mode, so an
        /// unattended run needs no user input.
        /// </summary>
        public override void DoSystemCheck(bool AutoInstall, Config Config)
        {
            bool bMissingConfig = false;
            SetInterface(true);
            UpdateRentTime();
            CheckResources(GetResourceFileList);
            SetLocation(ref bMissingConfig);
            SetTimeZone(ref bMissingConfig);
            SetWallPaper(ref bMissingConfig);
            SetDIO();
            DisableExplorer("ShowSys", 0, ref bMissingConfig);
            DisableExplorer("ViewAll", 0, ref bMissingConfig);
            DisableExplorer("ShowExt", 0, ref bMissingConfig);
            SetDesktopSymbols(ref bMissingConfig);
            SetAutoHide(ref bMissingConfig);
            SetUSBPrinter(PathDisk, ref bMissingConfig);

            if (!AutoInstall)
            {
                SetTouchScreenCalib(ref bMissingConfig);
            }
            DoAppSysCheck(ref bMissingConfig);

            // The reboot happens only outside auto-install, so an unattended install never stops
            // at the message box; the steps after this block run only when no reboot took place.
            if (bMissingConfig && !AutoInstall)
            {
                WinCE.Suspend();
                MessageBox1.Show(Res.LibCERes.SystemCheck_SystemConfigurationHasChanged, Res.LibCERes.SystemCheck_SystemConfigurationHasChangedTitle);

                WinCE.ColdReboot();
            }

            if (!AutoInstall)
            {
                CreateFirmwareShortcut();
            }

            // Holen "WaterMarker"-Wert im Registry
            RegistryKey rk = Registry.LocalMachine.OpenSubKey("Drivers\\BuiltIn\\Serial1", true);
            if (rk == null)
            {
                MessageBox1.Show(@"[HKLM\Drivers\BuiltIn\Serial1] is null");
            }
            else
            {
                // A missing value reads as 32, so any device without the entry is treated as
                // needing the update to 1.
                int x = (int)rk.GetValue("WaterMarker", 32);

                if (x != 1)
                {
                    bMissingConfig = true;
                    rk.SetValue("WaterMarker", 1, RegistryValueKind.DWord);
                }
            }

            // Called last, so the delayed display thread starts only after all configuration is
            // written.
            InitializeDisplay();
        }

        public override void SaveRegistry()
        {
            WinCE.Suspend();
        }

        /// <summary>
        /// The backlight array is built once on first use and then reused. The mode value is
        /// bit-inverted before it is written across the two backlight outputs, and the array order
        /// fixes which output takes which bit, so reordering it changes the brightness levels.
        /// </summary>
        public override void SetBacklight(BaseBoard.eDIOBacklight Mode)
        {
            if (grpBackLight == null)
                grpBackLight = new GPIO[] { GPO_Backlight2, GPO_Backlight1 };

            GPIO.SetBinary(grpBackLight, ~(int)Mode);
        }

        /// <summary>
        /// Maps the boolean onto the two extreme modes, so both overloads share the same pin logic.
        /// </summary>
        public override void SetBacklight(bool On)
        {
            SetBacklight(On ? eDIOBacklight.Full : eDIOBacklight.Off);
        }

        public override void SetInterface(bool On)
        {
        }

        public override void SetRelais1(bool On)
        {
            GPO_Relais1.Set(On);
        }

        public override void SetRelais2(bool On)
        {
            GPO_Relais2.Set(On);
        }

        /// <summary>
        /// Reports the live level of the IO1 input pin each time it is read.
        /// </summary>
        public bool Input83
        {
            get
            {
                return GPI_IO1.InLevel;
            }
        }

        public bool Input84
        {
            get
            {
                return GPI_IO2.InLevel;
            }
        }

        public override void SetBaseBoardLed(bool On)
        {
        }

        private GPIO[] grpBackLight;

        /// <summary>
        /// The three version inputs are combined into one number. 0 and any value above 2 keep
        /// Version(0, 0); 1 picks the variant from the Res1 level; 2 maps to a fixed version.
        /// </summary>
        public override BaseBoardInfo GetBaseBoardInfo
        {
            get
            {
                BaseBoardInfo boardInfo = new BaseBoardInfo();
                boardInfo.Vers = new Version(0, 0);
                int iVersion = GPIO.GetBinary(new GPIO[] { GPI_Version0, GPI_Version1, GPI_Version2 });

                bool GenIO = GPI_Res_1.InLevel; //res1 = 0 => IO1 - IO4 are digital I/O, res1 = 1 => IO1 = Analog In

                switch (iVersion)
                {
                    case 0x00:
                        boardInfo.Vers = new Version(0, 0); //( unkonwn ) );
                        break;
                    case 0x01:
                        if (GenIO)
                        {
                            boardInfo.Vers = new Version(10181, 1); //( MK_2C_SKS );
                        }
                        else
                        {
                            boardInfo.Vers = new Version(10184, 1); //( MK_2C_SKS_ANALOG ) ; 
                        }
                        break;
                    case 0x02:
                        boardInfo.Vers = new Version(10184, 2); //( MK_2C_SKS_ANALOG2 );
                        break;
                }
                // The RAN string is built from major and minor, e.g. Version(10184, 2) gives
                // "10184-2.00" and the unknown case gives "0-0.00".
                boardInfo.RAN = string.Format("{0}-{1}.00", boardInfo.Vers.Major, boardInfo.Vers.Minor);
                return boardInfo;
            }
        }

        public override KernelInfo GetKernelInfo
        {
            get { return Colibri.GetKernelInfo; }
        }


        public override bool TestPorts()
        {
            return true;
        }

        /// <summary>
        /// These fixed port numbers are board constants and are the same on every call.
        /// </summary>
        public override int ComPortDevice
        {
            get { return 2; }
        }

        public override int ComPortPC
        {
            get { return 1; }
        }

        public override int ComPortPrinter
        {
            get { return 3; }
        }

        public override int ComPortUSBSerial
        {
            get { return 4; }
        }

        public override void InstallNewUSBDriver(ref bool bMissingConfig, UsbFn usbfn)
        {
        }

        /// <summary>
        /// Writes the identity values under the key from USBSerialClassKey and closes it. If the
        /// key can't be opened, nothing is written and only a message box is shown.
        /// </summary>
        public override void SetRegistry4ActiveSync(bool ActiveSync, string ProductName, int ComPortUSB, int ProductId)
        {

            RegistryKey rk = Registry.LocalMachine.OpenSubKey(USBSerialClassKey, true);
			if (rk != null) {
				rk.SetValue("Manufacturer", "Peldetix", RegistryValueKind.String);
				rk.SetValue("Product", ProductName, RegistryValueKind.String);
				rk.SetValue("Index", ComPortUSB, RegistryValueKind.DWord);

				// ActiveSync mode uses fixed vendor and product IDs and one interface class.
				// Otherwise a different vendor ID, the caller's product ID and two interface
				// classes are written.
				if (ActiveSync)
				{
					rk.SetValue("idVendor", 0x45e, RegistryValueKind.DWord);
					rk.SetValue("idProduct", 0xce, RegistryValueKind.DWord);
					rk.SetValue("IClass", new string[] { "{CC5195AC-BA49-48a0-BE17-DF6D1B0173DD}" }, RegistryValueKind.MultiString);
				}
				else
				{
					rk.SetValue("idVendor", 0x16d0, RegistryValueKind.DWord);
					rk.SetValue("idProduct", ProductId, RegistryValueKind.DWord);
					rk.SetValue("IClass", new string[] { "{CC5195AC-BA49-48a0-BE17-DF6D1B0173DD}", "{C375C787-B721-4b8e-B67F-A112D5C0A404}" }, RegistryValueKind.MultiString);
				}

				rk.Close();
			}
			else {
				MessageBox1.Show("rk2 ist null");
			}
        }

        public override string USBSerialClassKey
        {
            get { return _USBSerialClassKey; }
        }

        public string PathDisk
        {
            get
            {
                return @"\FlashDisk\";
            }
        }

        public string PathSDCard
        {
            get
            {
                return @"\SD Card\";
            }
        }

        public string PathUSBKey
        {
            get
            {
                return @"\USB HD\";
            }
        }

        /// <summary>
        /// Kein Tegra-T20/iMX6-Modul.
        /// </summary>
        public bool isT20iMX6
        {
            get { return false; }
        }

        /// <summary>
        /// Combines the USB key root with a relative subfolder, giving a path under "\USB HD\".
        /// </summary>
        public string PathUSBExportReport
        {
            get { return System.IO.Path.Combine(PathUSBKey, @"Peldetix\Reports"); }
        }

        public string PathUSBExportCSV
        {
            get { return System.IO.Path.Combine(PathUSBKey, @"Peldetix\Export"); }
        }

        /// <summary>
        /// The 5-second sleep runs on a separate thread, so the caller returns at once.
        /// ShowDisplayColibri and hiding the task bar happen only after that delay, on that thread.
        /// </summary>
        public override void InitializeDisplay()
        {
            System.Threading.Thread initThread = new System.Threading.Thread( new System.Threading.ThreadStart(()=>
            {
                System.Threading.Thread.Sleep(5000);
                ColibriDisplay.ShowDisplayColibri();
		        WinCE.SetTaskBarVisibility(false);
            }
            ));
            initThread.Start();
        }

        /// <summary>
        /// Only the green channel is halved, e.g. (200, 200, 200) becomes (200, 100, 200); red,
        /// blue and alpha are passed through.
        /// </summary>
        public override System.Drawing.Color SetNewColor(System.Drawing.Color valColor)
        {
            if (XlateColor)
            {
                return System.Drawing.Color.FromArgb(valColor.R, valColor.G >> 1, valColor.B);
            }
            else
            {
                return valColor;
            }
        }


        /// <summary>
        /// cold selects WinCE.ColdReboot; false selects the normal WinCE.Reboot.
        /// </summary>
        public override void Reboot(bool cold)
        {
            if (cold) { WinCE.ColdReboot(); } else { WinCE.Reboot(); }
        }
    }
}
