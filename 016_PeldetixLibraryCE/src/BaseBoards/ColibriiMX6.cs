/*
 * Base-board support for Colibri modules of the TdxLib iMX6 and T20 families. The constructor
 * creates one GPIO object per board pin and throws on any other family, and the overrides drive
 * backlight, relays, LED and the ADS1240 chip select through those pins. DoSystemCheck is the
 * start-up sequence: its steps may set bMissingConfig, a changed configuration then leads to a
 * message and a reboot unless AutoInstall is set, and finally the temperature thread and the
 * display are started. Other members fix COM port numbers and folder paths, read the board version
 * from three input pins, write USB serial registry values and launch Update.exe for reboots and
 * splash-screen updates.
 */
using System;
using System.Text;
using Microsoft.Win32;
using System.Threading;
using System.IO;
using Peldetix.Library.CE.Misc;
using System.Diagnostics;
using Peldetix.Library.CE.Settings;
using System.Runtime.InteropServices;
using Microsoft.WindowsCE.Forms;
using Peldetix.Library.CE.Res;
using System.Security.Principal;
using Peldetix.Library.CE.Forms;


namespace Peldetix.Library.CE.BaseBoards
{
    public abstract class ColibriiMX6 : BaseBoard
    {
        /// <summary>
        /// Registry path under HKEY_LOCAL_MACHINE, returned by USBSerialClassKey and opened by
        /// SetRegistry4ActiveSync.
        /// </summary>
        public const string _USBSerialClassKey="\\Drivers\\USB\\FunctionDrivers\\Serial_Class";


        #region dll

        /// <summary>
        /// P/Invoke into coredll for looking up a top-level window handle by class or title.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern IntPtr FindWindow(string className, string windowName);

        #endregion


        #region Fields


        //T20 ____________________________________________________________________________________________________________
        //hardware GPIOs
        GPIO GPO_Backlight1;
        GPIO GPO_Backlight2;
        GPIO GPO_BacklightOn;
        GPIO GPO_Relais1;
        GPIO GPO_Relais2;
        GPIO GPI_Version0;
        GPIO GPI_Version1;
        GPIO GPI_Version2;

        GPIO GPI_Res_1;     //reserved
        GPIO GPI_IO1;
        GPIO GPI_IO2;
        GPIO GPI_BootInput;

        GPIO GPO_Led;

        GPIO GPI_CTS1;
        GPIO GPI_CTS2;

        /// <summary>
        /// Chip-select output for the converter read by BBTemp; SetADS1240CS writes it inverted.
        /// </summary>
        GPIO GPO_ADS1240_CS;
        //_________________



        protected abstract void CreateFirmwareShortcut();

        /// <summary>
        /// Marker file whose existence makes StartActiveSync skip its work.
        /// </summary>
        private const string FILEMARK = @"\Mark.mark";

        private const uint WM_COMMAND = 0x0111;

        #region GPIO - routines

        /// <summary>
        /// Files passed to CheckResources near the start of DoSystemCheck.
        /// </summary>
        public string[] GetResourceFileListT20 = { "Wallpaper.bmp" };

        #endregion

        /// <summary>
        /// Built on the first SetBacklight call and reused afterwards; element 0 is bit 0.
        /// </summary>
        GPIO[] grpBackLight;    //Only T20 - PixCir

        #endregion


        #region Konstruktor/Destruktor
        public ColibriiMX6()
        {
            // Only the two TdxLib families get pin objects; any other family throws, so every pin
            // field is assigned once construction succeeds.
            switch (Family)
            {
            case ColibriFamily.TdxLib_iMX6:
            case ColibriFamily.TdxLib_T20:
                GPO_Backlight1 = new GPIO("Backlight1", 59, GPIO.IoType.Output, "SODIMM59", 0); //set low
                GPO_Backlight2 = new GPIO("Backlight2", 73, GPIO.IoType.Output, "SODIMM73", 0);	// set low
                GPO_BacklightOn = new GPIO("BacklightOn", 71, GPIO.IoType.Output, "SODIMM71", 1); //dark
                GPO_Relais1 = new GPIO("Relais1", 75, GPIO.IoType.Output, "SODIMM75", 0); //Low
                GPO_Relais2 = new GPIO("Relais2", 77, GPIO.IoType.Output, "SODIMM77", 0); //Low
                GPI_Version0 = new GPIO("Vers0", 135, GPIO.IoType.Input, "SODIMM135", 0);	//Low
                GPI_Version1 = new GPIO("Vers1", 133, GPIO.IoType.Input, "SODIMM133", 0);
                GPI_Version2 = new GPIO("Vers2", 127, GPIO.IoType.Input, "SODIMM127", 0);

                GPI_IO1 = new GPIO("IO1", 79, GPIO.IoType.Input, "SODIMM79", 0);		//Low
                GPI_IO2 = new GPIO("IO2", 81, GPIO.IoType.Input, "SODIMM81", 0);		//Low
                GPI_BootInput = new GPIO("BootInput", 85, GPIO.IoType.Input, "SODIMM85", 0);	//Low	Hackverbindung für Kernel
                GPI_Res_1 = new GPIO("Res1", 55, GPIO.IoType.Input, "SODIMM55", 0);	//Low	Pull up 10k

                GPO_Led = new GPIO("Led", 69, GPIO.IoType.Output, "SODIMM69", 1);      //High
                GPI_CTS1 = new GPIO("CTS1", 25, GPIO.IoType.InputPullUp, "SODIMM25", 0);
                GPI_CTS2 = new GPIO("CTS2", 32, GPIO.IoType.InputPullUp, "SODIMM32", 0);
                GPO_ADS1240_CS = new GPIO("ADSCS", 86, GPIO.IoType.Output, "SODIMM86", 1);		//low
                break;

            default:
                throw new NotImplementedException("use Wrong CPU");
            }
        }


        #region Destruktor
        ~ColibriiMX6()
        {
            // Clears the shared GPIO handler instance when this object is finalized.
            ColibriGPIOHandler.GetInstance = null;
        }
        #endregion
        #endregion



        #region static

        [DllImport("coredll.dll")]
        public static extern int SendMessage(IntPtr hWnd, uint WM_COMMAND, int wParamStatus, int lParamStatus);
        #endregion



        #region property

        /// <summary>
        /// shortcut, true if Hardware => Family = TdxLib_T20/iMX6
        /// </summary>
        public bool isT20iMX6
        {
            get
            {
                // Constant true; the actual family test is in the static isCpuT20iMX6.
                return true;
            }
        }
        /// <summary>
        /// shortcut
        /// </summary>
        public ColibriFamily Family
        {
            get
            {
                return Colibri.GetKernelInfo.Family;
            }
        }




        #endregion


        #region BaseBoard property

        public static bool isColibriPXA
        {
            get
            {
                return Colibri.isColibriPXA;
            }

        }


        public override bool IsActualBoard
        {
            get
            {
                // Depends only on the kernel family reported by Colibri, not on any pin state.
                return isCpuT20iMX6;
            }
        }

        public static bool isCpuT20iMX6
        {
            get
            {
                return Colibri.GetKernelInfo.Family == ColibriFamily.TdxLib_iMX6 || Colibri.GetKernelInfo.Family == ColibriFamily.TdxLib_T20;
            }
        }

        public override string USBSerialClassKey
        {
            get
            {
                return _USBSerialClassKey;
            }
        }

        #endregion


        #region BaseBoard protected

        protected virtual void SetDIO()
        {
            // Initializes the GPIO pins through the GPIO class; DoSystemCheck calls this before
            // CheckBoardVersion.
            GPIO.InitAll();


            return;

        }

        /// <summary>
        /// performs all common tasks
        /// </summary>
        /// <param name="AutoInstall"></param>
        /// <param name="Config"></param>
        public override void DoSystemCheck(bool AutoInstall, Config Config)
        {

            // Set to true by any step below that reports a changed setting, and checked once all
            // steps have run.
            bool bMissingConfig = false;


            SetInterface(true);
            UpdateRentTime();
            CheckResources(GetResourceFileListT20);  //Hier müssen alle Files deklariert werden


            SetLocation(ref bMissingConfig);
            SetTimeZone(ref bMissingConfig);
            SetWallPaper(ref bMissingConfig);

            SetDIO();
            CheckBoardVersion();


            DisableExplorer("ShowSys", 0, ref bMissingConfig);
            DisableExplorer("ViewAll", 0, ref bMissingConfig);
            DisableExplorer("ShowExt", 0, ref bMissingConfig);
            SetDesktopSymbols(ref bMissingConfig);
            SetAutoHide(ref bMissingConfig);

            // ActiveSync starts only when the config asks for it, and StartActiveSync itself does
            // nothing once its marker file exists.
            if (Config.ActiveSync)
            {
                StartActiveSync();
            }

            // Touch calibration and the firmware shortcut are skipped during an automatic install.
            if (!AutoInstall)
                SetTouchScreenCalib(ref bMissingConfig);

            if (!AutoInstall)
                CreateFirmwareShortcut();

            SetSIPDisable(true);
            DoAppSysCheck(ref bMissingConfig);


            // A changed configuration leads to a reboot, but not during an automatic install.
            // Reboot only launches the update tool and returns after two seconds, so the steps
            // below still run.
            if (bMissingConfig && !AutoInstall)
            {
                WinCE.Suspend();
                MessageBox1.Show(LibCERes.SystemCheck_SystemConfigurationHasChanged, LibCERes.SystemCheck_SystemConfigurationHasChangedTitle);
                Reboot(true);
            }


            // Starts the temperature thread; because of the thread's one-second delay, readings
            // begin after this method has returned.
            BBTemp.StartADS1240();

            GPO_Led.Set(true);
            InitializeDisplay();        //ein Thread, der nach 10 sec Splicklogo ausschaltet und ev. Ext.Disply aufruft

            return;
        }



        public override void SaveRegistry()
        {
            WinCE.Suspend();

            return;

        }


        public override void SetBacklight(BaseBoard.eDIOBacklight Mode)
        {
            if (grpBackLight == null)
            {
                grpBackLight = new GPIO[]{
                                                                    GPO_Backlight2, //Bit 0
	                                                                GPO_Backlight1	//Bit 1
                                                                    };
            }


            // Writes the bitwise complement of the mode value across the two pins, so the outputs
            // are inverted: a mode value of 1 gives ~1 = -2, whose low two bits are 10.
            GPIO.SetBinary(grpBackLight, ~(int)Mode);


            return;
        }

        public override void SetBacklight(bool On)
        {
            SetBacklight( On ? eDIOBacklight.ON : eDIOBacklight.OFF );

            return;
        }


        public override void SetInterface(bool On)
        {
            return;
        }


        public override void SetRelais1(bool On)
        {
            GPO_Relais1.Set(On);

            return;
        }


        public override void SetRelais2(bool On)
        {
            GPO_Relais2.Set(On);

            return;
        }

        public override void SetBaseBoardLed(bool On)
        {
            // The LED pin is inverted: On writes false.
            GPO_Led.Set(!On);

            return;
        }


        public  bool Input83 //(Schalter 3)
        {
            get
            {
                return GPI_IO1.InLevel;
            }
        }


        public bool Input84	//Schalter 4
        {
            get
            {
                return GPI_IO2.InLevel;
            }

        }

        public override void SetADS1240CS(bool Active)
        {
            // Chip select is active low: Active = true writes false to the pin.
            GPO_ADS1240_CS.Set(!Active);
            return ;
        }

        public override BaseBoardInfo GetBaseBoardInfo
        {
            get
            {
                BaseBoardInfo bbInfo = new BaseBoardInfo();
                bbInfo.Vers = new Version(0, 0);

                //T20 Version changed

                int Ver = GPIO.GetBinary(new GPIO[] { GPI_Version0, GPI_Version1, GPI_Version2 });
                bool Res1 = GPI_Res_1.InLevel;

                switch (Ver)
                {
                case 0:	//221
                    bbInfo.Vers = new Version(0, 0);
                    break;

                // Only code 1 also consults the reserved input, which chooses between two
                // versions.
                case 1: //ET12

                    //T20?
                    if (Res1)// High = 13k
                    {
                        bbInfo.Vers = new Version(10181, 1);

                    }
                    else //Low = <1k
                    {
                        bbInfo.Vers = new Version(10184, 1);

                    }
                    break;

                case 2: //LPDDR2_0002.illu
                    bbInfo.Vers = new Version(10192, 1);
                    break;

                case 4: //test sample Rel1b
                    bbInfo.Vers = new Version(10999, 2);
                    break;

                case 6:	//Rel3
                    bbInfo.Vers = new Version(10199, 3);
                    break;
                }




                // Formats as Major-Minor.00: version 10192.1 gives 10192-1.00, and an unknown code
                // gives 0-0.00.
                bbInfo.RAN = string.Format("{0}-{1}.00", bbInfo.Vers.Major, bbInfo.Vers.Minor);
                return bbInfo;
            }
        }

        public override KernelInfo GetKernelInfo
        {
            get
            {
                return Colibri.GetKernelInfo;
            }
        }


        public override bool TestPorts()
        {
            return true;
        }

        public override int ComPortDevice
        {
            get
            {
                // Fixed COM port numbers for this board: device 2, PC 1, printer 3.
                return 2;
            }
        }

        public override int ComPortPC
        {
            get
            {
                return 1;
            }
        }


        public override int ComPortPrinter
        {
            get
            {
                return 3;
            }
        }




        public override int ComPortUSBSerial
        {
            get
            {
                //new USB if
                if (Colibri.GetKernelInfo.Family == ColibriFamily.TdxLib_iMX6)
                {
                    return 9;
                }
                else
                {
                    return 4;
                }
            }
        }

        public override void InstallNewUSBDriver(ref bool bMissingConfig, UsbFn usbfn)
        {
            return;
        }

        public override void SetRegistry4ActiveSync(bool ActiveSync, string ProductName, int ComPortUSB, int ProductId)
        {
            // Opened writable; when the key is missing, only a message is shown and nothing is
            // written.
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(USBSerialClassKey, true);
            if (rk == null)
            {
                MessageBox1.Show("rk ist null");
                return;
            }

            // ActiveSync mode writes generic identity values and removes any serial number. The
            // other mode writes the product name, the configured serial number, vendor id 0x16D0
            // and the given product id, and stores IClass as a two-entry multi-string instead of a
            // single string.
            if (ActiveSync)
            {
                rk.SetValue("Manufacturer", "Generic Manufacturer (PROTOTYPE--Remember to change idVendor)", RegistryValueKind.String);
                rk.SetValue("Product", "Generic Serial (PROTOTYPE--Remember to change idVendor)", RegistryValueKind.String);
                rk.SetValue("Index", ComPortUSB, RegistryValueKind.DWord);
                rk.DeleteValue("SerialNumber", false);
                rk.SetValue("idVendor", 1118, RegistryValueKind.DWord); //Bsp 1118
                rk.SetValue("idProduct", 206, RegistryValueKind.DWord); //Bsp 206
                rk.SetValue("IClass", "{CC5195AC-BA49-48a0-BE17-DF6D1B0173DD}", RegistryValueKind.String);
                //Hexadezimal!!
                //IClass  "{CC5195AC-BA49-48A0-BE17-DF6D1B0173DD}"		Activesync
                //IClass  "{C375C787-B721-4B8E-B67F-A112D5C0A404}"		Bluetooth
            }
            else
            {
                rk.SetValue("Manufacturer", "Peldetix", RegistryValueKind.String);
                rk.SetValue("Product", ProductName, RegistryValueKind.String);
                rk.SetValue("Index", ComPortUSB, RegistryValueKind.DWord);	//com number of USB-Host-Port
                rk.SetValue("SerialNumber", Config._config.SerialNumberDash);
                rk.SetValue("idVendor", 0x16D0, RegistryValueKind.DWord); //Bsp 1118
                rk.SetValue("idProduct", ProductId, RegistryValueKind.DWord); //Bsp 206

                rk.SetValue("IClass", new string[] { "{CC5195AC-BA49-48a0-BE17-DF6D1B0173DD}", "{C375C787-B721-4b8e-B67F-A112D5C0A404}" }, RegistryValueKind.MultiString);
                //Hexadezimal!!
                //IClass  "{CC5195AC-BA49-48A0-BE17-DF6D1B0173DD}"		Activesync
                //IClass  "{C375C787-B721-4B8E-B67F-A112D5C0A404}"		Bluetooth 

            }

            rk.Close();

        }


        public void SetSIPDisable(bool Disable)
        {
            int val = Disable ? 1 : 0;

            // OpenSubKey returns null if the SIP key is missing, and then nothing is written.
            // The value is written only when it differs, to avoid needless registry writes.
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"ControlPanel\SIP", true);
            if (rk == null)
                return;
            // A missing Disabled value reads as 0, so the first call with Disable true writes 1.
            int diss = (int)rk.GetValue("Disabled", 0);

            if (diss != val)
            {
                rk.SetValue("Disabled", val);
            }

        }


        #endregion




        #region Folder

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


        public string PathUSBExportReport
        {
            get
            {
                // Path.Combine joins the relative subfolder onto the drive root, which already
                // ends in a backslash, without doubling the separator.
                return System.IO.Path.Combine(PathUSBKey, @"Peldetix\Reports");
            }
        }

        public string PathUSBExportCSV
        {
            get
            {
                return System.IO.Path.Combine(PathUSBKey, @"Peldetix\Export");
            }
        }

        #endregion


        #region splash screen

        public override void InitializeDisplay()
        {
            // Runs on its own thread so the caller is not held for the ten-second wait; the
            // taskbar is hidden both before and after the display is shown.
            Thread th = new Thread
                        (
                        () =>
                        {
                            WinCE.SetTaskBarVisibility(false);
                            Thread.Sleep(10 * 1000);

                            ColibriDisplay.ShowDisplayColibri();
                            WinCE.SetTaskBarVisibility(false);
                        }
            );
            th.Start();

            return;
        }
        #endregion



        #region OWN 

        public void SetAutoHide(ref bool bMissingConfig)
        {
            //Default: Auto hide= 1 unless OnTop =1
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"\SOFTWARE\Microsoft\Shell\AutoHide");
            // A missing key or missing default value counts as wrong, because the fallbacks given
            // to GetValue are the unwanted values. The key opened here is read-only, so the
            // correction is written through CreateSubKey.
            if (key == null || key.GetValue("", "0").ToString() != "1")
            {
                Registry.LocalMachine.CreateSubKey(@"\SOFTWARE\Microsoft\Shell\AutoHide").SetValue("", "1");
                bMissingConfig = true;
            }
            if (key != null)
            {
                key.Close();
            }

            key = Registry.LocalMachine.OpenSubKey(@"\SOFTWARE\Microsoft\Shell\OnTop");
            // Same check for OnTop, whose required value is 0.
            if (key == null || key.GetValue("", "1").ToString() != "0")
            {
                Registry.LocalMachine.CreateSubKey(@"\SOFTWARE\Microsoft\Shell\OnTop").SetValue("", "0");
                bMissingConfig = true;
            }
            if (key != null)
            {
                key.Close();
            }
        }


        void Mark(string Name)
        {
            // Creates or overwrites the named file with the single line mark.
            using (StreamWriter sw = new StreamWriter(Name))
            {
                sw.WriteLine("mark");
            }
        }


        public void StartActiveSync()
        {

            // The marker is written before the thread starts, so once it exists every later call
            // returns immediately.
            if (File.Exists(FILEMARK))
                return;

            Mark(FILEMARK);

            Thread th = new Thread
                        (
                        () =>
                        {
                            // On iMX6 the thread waits five seconds before launching the shell.
                            if ( ActualBaseBoard.ActBaseBoard.GetKernelInfo.Family == ColibriFamily.TdxLib_iMX6 )
                                Thread.Sleep(5000);

                            Process p = new Process { StartInfo = { FileName = @"\windows\explorer.exe", Arguments = "" } };
                            p.Start();


                            // Records the hide call's result and the elapsed milliseconds in a
                            // file name: a result of 0 after 1200 ms creates TmoutA0_1200.
                            int sysTimeStart = Environment.TickCount;
                            int r = WinCE.SetTaskBarVisibility(false, 10000);
                            Mark("TmoutA" + r.ToString() + "_" + (Environment.TickCount - sysTimeStart).ToString());
                        }
                        );
            th.Start();
            return;

        }

        #endregion




        #region OS function

        public override void Reboot(bool cold)
        {
            // Update.exe receives /rc for a cold reboot and /r otherwise; the two-second sleep
            // gives the started process time before control returns.
            RunUpdateTool((cold == true) ? "/rc" : "/r");

            Thread.Sleep(2000);
            return;
        }


        /// <summary>
        /// Updates the splash screen.
        /// </summary>
        /// <param name="File">The file.</param>
        public override void UpdateSplashScreen(string File)
        {

            RunUpdateTool("/C " + File);
        }


        public static void RunUpdateTool(string cmd)
        {
            // Starts the process without waiting for it to finish.
            Process p = new Process { StartInfo = { FileName = @"Update.exe", Arguments = cmd } };
            p.Start();

            return;
        }

        public override void GetImageInfo(StringBuilder sb)
        {
            KernelInfo KInfo = GetKernelInfo;

            // Each line ends with CRLF, and a blank line separates the kernel block from the CPU
            // block.
            sb.Append("Kernel:\r\n");
            sb.Append(string.Format(" Vers:   {0}\r\n", KInfo.Version));
            sb.Append(string.Format(" Date:   {0}\r\n", KInfo.Date));
            sb.Append(string.Format(" Image:  {0}\r\n", KInfo.SDImage));
            sb.Append("\r\n");
            sb.Append("CPU\r\n");
            sb.Append(string.Format(" Board:  {0}\r\n", KInfo.Name));
            sb.Append(string.Format(" CPU:    {0} {1}\r\n", KInfo.CPUName, KInfo.Freq));
            sb.Append(string.Format(" HW:     {0}\r\n", KInfo.CPUBoard));
            sb.Append(string.Format(" SN:     {0}\r\n", KInfo.CPUSN));
            sb.Append("\r\n");

            return;
        }

        #endregion


    }
}
