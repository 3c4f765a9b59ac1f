using System;
using System.IO;
using Microsoft.Win32;
using System.Threading;

using RayLib = Peldetix.Library;
using RayDataAdapt = Peldetix.DataAdapter;

namespace Peldetix.Library.CE.BaseBoards
{
    public abstract class NetDCU8 : BaseBoard
    {
        #region USBPRNBidir - Needed WinCE 6

        public const string _USBSerialClassKey_old = @"\Drivers\BuiltIn\USBFN";
        public const string _USBSerialClassKey = @"\Drivers\USB\FunctionDrivers\USBSER_Class";

        #endregion

        private const string PORT_NAME = "DIO1:";

        public const string _PathDisk = @"\FFSDISK\";

        private int _hPort = 0;
        public NetDCU8()
        {
            OpenPort();
        }

        ~NetDCU8()
        {
            ClosePort();
        }

        public static bool isNetDCU8
        {
            get
            {
                if (!CEPorts.PortIsValidNoEx(PORT_NAME)) return false;
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"\Ident");
                string name = (string)rk.GetValue("OrigName");
                if (String.IsNullOrEmpty(name)) return false;

                return name.StartsWith("NetDCU8");
            }
        }

        public override bool IsActualBoard
        {
            get { return isNetDCU8; }
        }

        protected uint DIOBacklight = 0x00000080;
        protected uint DIOBacklight2 = 0x00000040;
        protected uint DIOBacklight3 = 0x00000020;
        protected uint DIORelais2 = 0x00000004;
        protected uint DIOFlash = 0x00000002;
        protected uint DIOInterface = 0x00000001;

        protected uint DIOBoard1 = 0x00040000;
        protected uint DIOBoard2 = 0x00020000;
        protected uint DIOBoard3 = 0x00010000;

        protected uint DIOJ21_2 = 0x00000800;
        protected uint DIOJ21_3 = 0x00000400;

        #region IO-Werte

        public abstract void SetDIO(ref bool bMissingConfig);

        public void SetDIO(ref bool bMissingConfig,
            int DIO_USEASIO,
            int DIO_DATADIR,
            int DIO_DATAINIT,
            int DIO_PORT)
        {

            int hKey = 0;
            hKey = RayLib.CE.Registry.OpenKey(RayLib.CE.Registry.RootKey.HKEY_LOCAL_MACHINE, @"\Drivers\BuiltIn\DigitalIO");

            int UseAsIO = RayLib.CE.Registry.QueryValueInteger(hKey, "UseAsIO");
            if (UseAsIO != DIO_USEASIO)
            {
                bMissingConfig = true;
                if (!RayLib.CE.Registry.SetValue(hKey, "UseAsIO", DIO_USEASIO))
                    RayLib.CE.Forms.MessageBox1.Show(String.Format(Res.LibCERes.SystemCheck_DigitalIOSetError, "UseAsIO"),
                        Res.LibCERes.SystemCheck_DigitalIOSetErrorTitle);
            }

            int DataDir = RayLib.CE.Registry.QueryValueInteger(hKey, "DataDir");
            if (DataDir != DIO_DATADIR)
            {
                bMissingConfig = true;
                if (!RayLib.CE.Registry.SetValue(hKey, "DataDir", DIO_DATADIR))
                    RayLib.CE.Forms.MessageBox1.Show(String.Format(Res.LibCERes.SystemCheck_DigitalIOSetError, "DataDir"),
                        Res.LibCERes.SystemCheck_DigitalIOSetErrorTitle);
            }

            int DataInit = RayLib.CE.Registry.QueryValueInteger(hKey, "DataInit");
            if (DataInit != DIO_DATAINIT)
            {
                bMissingConfig = true;
                if (!RayLib.CE.Registry.SetValue(hKey, "DataInit", DIO_DATAINIT))
                    RayLib.CE.Forms.MessageBox1.Show(String.Format(Res.LibCERes.SystemCheck_DigitalIOSetError, "DataInit"),
                        Res.LibCERes.SystemCheck_DigitalIOSetErrorTitle);
            }

            int Port = RayLib.CE.Registry.QueryValueInteger(hKey, "Port");
            if (Port != DIO_PORT)
            {
                bMissingConfig = true;
                if (!RayLib.CE.Registry.SetValue(hKey, "Port", DIO_PORT))
                    RayLib.CE.Forms.MessageBox1.Show(String.Format(Res.LibCERes.SystemCheck_DigitalIOSetError, "Port"),
                        Res.LibCERes.SystemCheck_DigitalIOSetErrorTitle);
            }

            RayLib.CE.Registry.CloseKey(ref hKey);
        }
        #endregion

        #region LaunchList
        public void UpdateLaunchList(ref bool bMissingConfig)
        {
            int hKey = RayLib.CE.Registry.OpenKey(RayLib.CE.Registry.RootKey.HKEY_LOCAL_MACHINE, @"\Init");
            string value = RayLib.CE.Registry.QueryValueString(hKey, "Launch99");
            if (value != null)
                if (value.Length > 0)
                {
                    bMissingConfig = true;
                    if (!RayLib.CE.Registry.DeleteValue(hKey, "Launch99"))
                        RayLib.CE.Forms.MessageBox1.Show(String.Format(Res.LibCERes.SystemCheck_RegistryKeyDeleteError, @"\Init\Launch99"),
                            Res.LibCERes.SystemCheck_RegistryKeyDeleteErrorTitle);
                    if (!RayLib.CE.Registry.DeleteValue(hKey, "Depend99"))
                        RayLib.CE.Forms.MessageBox1.Show(String.Format(Res.LibCERes.SystemCheck_RegistryKeyDeleteError, @"\Init\Depend99"),
                            Res.LibCERes.SystemCheck_RegistryKeyDeleteErrorTitle);
                }

            RayLib.CE.Registry.CloseKey(ref hKey);
        }
        #endregion

        public override void InstallNewUSBDriver(ref bool bMissingConfig, UsbFn usbfn)
        {
            // ist schon eingestellt
            if (Microsoft.Win32.Registry.LocalMachine.OpenSubKey(_USBSerialClassKey) != null) return;

            // nur benötigt, um den Status von ActiveSync zu ermitteln
            bool b_AuthentAutomatisch =
                (1 == Convert.ToInt32(
                Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"\ControlPanel\Comm")
                .GetValue("AutoCnct")));

            SetUSBSerialFunction(ref bMissingConfig);

            // Einstellungen von "phoneact" lesen aus Registry
            usbfn.SetActiveSyncConnection(
                b_AuthentAutomatisch,
                (string)Microsoft.Win32.Registry.LocalMachine.OpenSubKey(_USBSerialClassKey_old)
                .GetValue("Product", "Winding Resistance, xxx-xxx"));
        }
        public override string USBSerialClassKey
        {
            get { return _USBSerialClassKey; }
        }

        public override void SetRegistry4ActiveSync(
            bool ActiveSync, string ProductName, int ComPortUSB, int ProductId)
        {
            Microsoft.Win32.RegistryKey rk_usbfn2 =
                Microsoft.Win32.Registry.LocalMachine.OpenSubKey(_USBSerialClassKey_old, true);

            Microsoft.Win32.RegistryKey rk_serfn2 =
                Microsoft.Win32.Registry.LocalMachine.OpenSubKey(_USBSerialClassKey, true);

            Microsoft.Win32.RegistryKey rk_usb =
                Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"\Drivers\USB\FunctionDrivers", true);

            // Einstellungen von "phoneact" schreiben
            if (rk_serfn2 != null)
            {
                rk_serfn2.SetValue("Manufacturer", "Peldetix", Microsoft.Win32.RegistryValueKind.String);
                rk_serfn2.SetValue("Product", ProductName, Microsoft.Win32.RegistryValueKind.String);
                rk_serfn2.SetValue("Index", ComPortUSB, Microsoft.Win32.RegistryValueKind.DWord);

                if (ActiveSync)
                {
                    rk_usbfn2.SetValue("dll", "usbfn_ser.dll");
                    rk_usb.DeleteValue("DefaultClientDriver", false);
                    rk_usbfn2.SetValue("idVendor", 0x045E, Microsoft.Win32.RegistryValueKind.DWord);
                    rk_usbfn2.SetValue("idProduct", 0xce, Microsoft.Win32.RegistryValueKind.DWord);
                    rk_serfn2.SetValue("IClass", new[] { @"{CC5195AC-BA49-48a0-BE17-DF6D1B0173DD}" }, Microsoft.Win32.RegistryValueKind.MultiString);
                }
                else
                {
                    rk_usbfn2.DeleteValue("dll", false);
                    rk_usb.SetValue("DefaultClientDriver", "USBSER_Class");
                    rk_serfn2.SetValue("idVendor", 0x16d0, Microsoft.Win32.RegistryValueKind.DWord);
                    rk_serfn2.SetValue("idProduct", ProductId, Microsoft.Win32.RegistryValueKind.DWord);
                    rk_serfn2.SetValue("IClass", new[] { @"{CC5195AC-BA49-48a0-BE17-DF6D1B0173DD}", @"{C375C787-B721-4b8e-B67F-A112D5C0A404}" }, Microsoft.Win32.RegistryValueKind.MultiString);
                }
            }
            else
                RayLib.CE.Forms.MessageBox1.Show("rk2 ist null");

            rk_usbfn2.Close();
            if (rk_serfn2 != null)
                rk_serfn2.Close();
            rk_usb.Close();
        }

        public static void SetUSBSerialFunction(ref bool bMissingConfig)
        {
            string srcFunctionDriver = Path.Combine(_PathDisk, "sc2410usbfn.dll");
            string srcSerialClass = Path.Combine(_PathDisk, "serialusbfn2.dll");

            // Funktionstreiber auf dem Device in den Speicher beordern
            if (!File.Exists(srcFunctionDriver))
                if (!RayLib.CE.Resources.ResourceManager.SaveResourceAsFile("sc2410usbfn.dll", srcFunctionDriver))
                    RayLib.CE.Forms.MessageBox1.Show(Res.LibCERes.SystemCheck_USBSer1,
                        Res.LibCERes.SystemCheck_USBPRNCreateErrorTitle);

            if (!File.Exists(srcSerialClass))
                if (!RayLib.CE.Resources.ResourceManager.SaveResourceAsFile("serialusbfn2.dll", srcSerialClass))
                    RayLib.CE.Forms.MessageBox1.Show(Res.LibCERes.SystemCheck_USBSer2,
                        Res.LibCERes.SystemCheck_USBPRNCreateErrorTitle);

            bMissingConfig = true;

            // veralteten Schlüssel loeschen:
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(_USBSerialClassKey_old, true);
            rk.DeleteValue("dll");
            rk.Close();

            // Treiber für Funktionsschicht anlegen:
            Microsoft.Win32.RegistryKey rk1 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"\Drivers\BuiltIn\", true);
            rk1.CreateSubKey("SC2410USBFN");
            rk1.Close();
            Microsoft.Win32.RegistryKey rk2 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"\Drivers\BuiltIn\SC2410USBFN", true);
            rk2.SetValue("Dll", "\\ffsdisk\\SC2410USBFn.dll");
            rk2.SetValue("Prefix", "UFN");
            rk2.SetValue("Priority256", 100, Microsoft.Win32.RegistryValueKind.DWord);
            rk2.SetValue("IoBase", unchecked((int)0xB1400000), Microsoft.Win32.RegistryValueKind.DWord);
            rk2.SetValue("IoLen", 4096, Microsoft.Win32.RegistryValueKind.DWord);
            rk2.SetValue("Irq", 25, Microsoft.Win32.RegistryValueKind.DWord);
            rk2.SetValue("BusIoctl", 0x2A0048, Microsoft.Win32.RegistryValueKind.DWord);
            rk2.SetValue("IClass", new[] { @"{E2BDC372-598F-4619-BC50-54B3F7848D35}=%b", @"{6F40791D-300E-44E4-BC38-E0E63CA8375C}=%b" }, Microsoft.Win32.RegistryValueKind.MultiString);
            rk2.SetValue("Order", 123, Microsoft.Win32.RegistryValueKind.DWord);
            rk2.Close();

            // USB-Driver
            Microsoft.Win32.RegistryKey rk3 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"\Drivers\USB", true);
            rk3.CreateSubKey("FunctionDrivers");
            rk3.Close();
            Microsoft.Win32.RegistryKey rk0 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"\Drivers\USB\FunctionDrivers", true);
            rk0.SetValue("DefaultClientDriver", "USBSER_Class");
            rk0.CreateSubKey("USBSER_Class");
            rk0.Close();

            Microsoft.Win32.RegistryKey rk4 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(_USBSerialClassKey, true);
            rk4.SetValue("Dll", "\\ffsdisk\\serialusbfn2.dll");
            rk4.SetValue("DeviceName", "USBFNS2:");
            rk4.SetValue("Prefix", "COM");
            rk4.SetValue("DeviceArrayIndex", 1, Microsoft.Win32.RegistryValueKind.DWord);
            rk4.SetValue("RxBufferSize", 16384, Microsoft.Win32.RegistryValueKind.DWord);
            rk4.SetValue("IClass", new[] { @"{CC5195AC-BA49-48a0-BE17-DF6D1B0173DD}", @"{C375C787-B721-4b8e-B67F-A112D5C0A404}" }, Microsoft.Win32.RegistryValueKind.MultiString);
            rk4.SetValue("idVendor", 0x16d0, Microsoft.Win32.RegistryValueKind.DWord);
            rk4.SetValue("Manufacturer", "Peldetix GmbH");
            rk4.SetValue("idProduct", 0x05a8, Microsoft.Win32.RegistryValueKind.DWord);
            rk4.SetValue("Product", "Winding Resistance, xxx-xxx");
            rk4.SetValue("bcdDevice", 0x90, Microsoft.Win32.RegistryValueKind.DWord);
            rk4.SetValue("Tsp", "Unimodem.dll");
            rk4.SetValue("DeviceType", 0, Microsoft.Win32.RegistryValueKind.DWord);
            rk4.SetValue("Index", 4, Microsoft.Win32.RegistryValueKind.DWord);
            rk4.Close();
        }

        public override void DoSystemCheck(bool AutoInstall, RayLib.CE.Settings.Config Config)
        {
#if !DEBUG
            bool bMissingConfig = false; // Statusmeldung: Einstellungen wurden korrigiert

            // einstellen, damit unter WinCE Desktop die Geräte verfügbar werden
            SetInterface(true);
            UpdateRentTime();

            // prüft Resourcen und installiert falls nötig
            CheckResources(GetResourceFileList);

            // am Wichtigsten, sonst Abstürze:
            SetLocation(ref bMissingConfig);

            // am Wichtigsten, damit im Officemode der Peldetix-Desktop angezeigt wird
            SetTimeZone(ref bMissingConfig);

            // notwendig
            UpdateLaunchList(ref bMissingConfig);

            // Peldetix-Desktop
            SetWallPaper(ref bMissingConfig);

            // digitale I/O`s einstellen
            SetDIO(ref bMissingConfig);

            // keine versteckten Dateien, Dateiendungen und Windowsdateien anzeigen
            DisableExplorer("ShowSys", 0, ref bMissingConfig);
            DisableExplorer("ViewAll", 0, ref bMissingConfig);
            DisableExplorer("ShowExt", 0, ref bMissingConfig);

            // Verknüpfungen auf Desktop und LogOn einrichten (Scanmode, ifactorn.exe)
            SetDesktopSymbols(ref bMissingConfig);

            // Autohide der Taskbar einstellen
            SetAutoHide(ref bMissingConfig);

            // Treiber für USB-Printer anlegen
            SetUSBPrinter(PathDisk, ref bMissingConfig);

            // USB-Driver Serial/USB
            InstallNewUSBDriver(ref bMissingConfig, new UsbFn(this, 0x05a7));

            // soll nicht mit installiert werden, da es dafür eine eigene Funktion gibt
            if (!AutoInstall) SetTouchScreenCalib(ref bMissingConfig);

            DoAppSysCheck(ref bMissingConfig);

            // und letzte Änderungen speichern, wenn keine automatische Installation läuft
            if (bMissingConfig && !AutoInstall)
            {
                WinCE.Suspend();
                Forms.MessageBox1.Show(Res.LibCERes.SystemCheck_SystemConfigurationHasChanged,
                    Res.LibCERes.SystemCheck_SystemConfigurationHasChangedTitle);
                WinCE.Reboot();
            }

            // Menü-Verknüpfung anlegen, wenn keine automatische Installation läuft
            if (!AutoInstall)
            {
                // Datenspeicher volllaufen?
                double ram = WinCE.GetMemoryInfo("FFSDISK").lpTotalNumberOfFreeMB;
                if (ram < 4.0)
                    Forms.MessageBox2.Show(Res.LibCERes.SystemCheck_NoMemoryTitle,
                        Res.LibCERes.SystemCheck_NoMemory,
                        System.Windows.Forms.MessageBoxButtons.OK);

                CreateFirmwareShortcut();
            }
#endif
        }

        public override void SaveRegistry()
        {
            Peldetix.Library.CE.WinCE.Suspend();
        }

        private void OpenPort()
        {
            // Öffnen des Port
            _hPort = CEPorts.OpenPort(PORT_NAME);
        }

        private void ClosePort()
        {
            if (_hPort != 0)
            {
                CEPorts.ClosePort(_hPort);
                _hPort = 0;
            }
        }

        public byte ReadPort(int nPortIndex)
        {
            return CEPorts.ReadPort(_hPort, nPortIndex);
        }

        public bool WritePort(int nPortIndex, byte Value)
        {
            return CEPorts.WritePort(_hPort, nPortIndex, Value);
        }


        private byte GetPortValue(uint Port)
        {
            int Index = GetPortIndex(Port);
            return (byte)(Port >> (Index * 8));
        }

        private int GetPortIndex(uint Port)
        {
            if (Port > 0xFFFF) return 2;
            if (Port > 0xFF) return 1;
            return 0;
        }

        public void SetPort(uint Port, bool Value)
        {
            int Index = GetPortIndex(Port);
            byte Value1 = ReadPort(Index);
            int Value2 = 0;
            if (Value)
                Value2 = Value1 | GetPortValue(Port);
            else
                Value2 = Value1 & (0xFF ^ GetPortValue(Port));
            WritePort(Index, (Byte)Value2);
        }

        public bool GetPort(uint Port)
        {
            byte Value = ReadPort(GetPortIndex(Port));
            return (Value & GetPortValue(Port)) != 0;
        }

        public override void SetBacklight(eDIOBacklight Mode)
        {
            switch (Mode)
            {
                case eDIOBacklight.Dark:
                    SetPort(DIOBacklight, true);
                    SetPort(DIOBacklight2, true);
                    break;
                case eDIOBacklight.Dusk:
                    SetPort(DIOBacklight, true);
                    SetPort(DIOBacklight2, false);
                    break;
                case eDIOBacklight.Dawn:
                    SetPort(DIOBacklight, false);
                    SetPort(DIOBacklight2, true);
                    break;
                case eDIOBacklight.Bright:
                    SetPort(DIOBacklight, false);
                    SetPort(DIOBacklight2, false);
                    break;
            }
        }

        public override void SetBacklight(bool On)
        {
            if (GetBaseBoardInfo.Vers.Major == 3)
            {
                if (On)
                    SetBacklight(eDIOBacklight.Dawn);
                else
                    SetBacklight(eDIOBacklight.Dark);
            }
            else
                SetPort(DIOBacklight, !On);
        }

        public override void SetBaseBoardLed(bool On)
        {
        }

        /// <summary>
        /// Das NetDCU8-Board hat keinen ADS1240; der Chip-Select hat keine Wirkung.
        /// </summary>
        public override void SetADS1240CS(bool Active)
        {
        }

        public override void SetInterface(bool On)
        {
            SetPort(DIOInterface, On);
        }

        public override void SetRelais1(bool On)
        {
            SetPort(DIOFlash, On);
        }

        public override void SetRelais2(bool On)
        {
            SetPort(DIORelais2, On);
        }

        public bool InputJ21_2
        {
            get { return GetPort(DIOJ21_2); }
        }

        public bool InputJ21_3
        {
            get { return GetPort(DIOJ21_3); }
        }

        public override BaseBoardInfo GetBaseBoardInfo
        {
            get
            {
                bool board1 = GetPort(DIOBoard1);
                bool board2 = GetPort(DIOBoard2);
                bool board3 = GetPort(DIOBoard3);

                BaseBoardInfo Info = new BaseBoardInfo();
                Info.Vers = new Version(0, 0);
                Info.RAN = "00000-0.00";

                if (board1 && board2 && board3)
                {
                    Info.Vers = new Version(1, 0);
                    Info.RAN = "10146-1.00";
                }
                else if (board1 && board2 && (!board3))
                {
                    Info.Vers = new Version(2, 0);
                    Info.RAN = "10146-2.00";
                }
                else if (board1 && (!board2) && board3)
                {
                    Info.Vers = new Version(3, 0);
                    Info.RAN = "10172-2.00";
                }
                return Info;
            }
        }

        public override KernelInfo GetKernelInfo
        {
            get
            {
                KernelInfo kernelInfo = new KernelInfo();
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"\Platform");
                if (rk == null)
                    return kernelInfo;
                kernelInfo.Name = rk.GetValue("Name", "").ToString();
                kernelInfo.Version = rk.GetValue("KernelVersion", "").ToString();
                kernelInfo.Date = rk.GetValue("KernelVersionDate", "").ToString();
                kernelInfo.Time = rk.GetValue("KernelVersionTime", "").ToString();
                kernelInfo.CPUName = "NetDCU8";
                kernelInfo.Freq = "300MHz";
                kernelInfo.CPUBoard = "0.0";
                kernelInfo.CPUSN = 0;
                return kernelInfo;
            }
        }

        /// <summary>
        /// Schreibt und liest einen Port und testet damit die Leitung / Port
        /// </summary>
        protected bool TestPort(uint setPort, uint getPort)
        {
            // Set
            SetPort(setPort, true);
            System.Threading.Thread.Sleep(100);

            // Get
            if (GetPort(getPort))
                return false;

            // Set
            SetPort(setPort, false);
            System.Threading.Thread.Sleep(100);

            // Get
            if (!GetPort(getPort))
                return false;

            return true;
        }

        protected abstract void CreateFirmwareShortcut();

        public override int ComPortDevice
        {
            get
            {
                return 1;
            }
        }

        public override int ComPortPC
        {
            get
            {
                BaseBoardInfo Info = GetBaseBoardInfo;
                if (Info.Vers.Major == 1)
                    return 3;
                else
                    return 2;
            }
        }

        public override int ComPortPrinter
        {
            get
            {
                BaseBoardInfo Info = GetBaseBoardInfo;
                if (Info.Vers.Major == 1)
                    return 2;
                else
                    return 3;
            }
        }

        public override int ComPortUSBSerial
        {
            get
            {
                return 4;
            }
        }

        public string PathDisk
        {
            get { return _PathDisk; }
        }

        public string PathSDCard
        {
            get { return @"\Storage Card\"; }
        }

        public string PathUSBKey
        {
            get { return @"\Hard disk\"; }
        }

        /// <summary>
        /// Kein Tegra-T20/iMX6-Modul.
        /// </summary>
        public bool isT20iMX6
        {
            get { return false; }
        }

        public string PathUSBExportReport
        {
            get { return System.IO.Path.Combine(PathUSBKey, @"Peldetix\Reports"); }
        }

        public string PathUSBExportCSV
        {
            get { return System.IO.Path.Combine(PathUSBKey, @"Peldetix\Export"); }
        }

        public override void Reboot(bool cold)
        {
            if (cold)
                WinCE.ColdReboot();
            else
                WinCE.Reboot();
        }

    }
}
