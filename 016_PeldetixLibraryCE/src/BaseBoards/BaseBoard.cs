using System;
using Peldetix.Library.CE.Drivers;
using System.Text;
using Peldetix.Library.CE.Settings;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Res;
using Peldetix.Library.CE.Resources;
using System.Drawing;



namespace Peldetix.Library.CE.BaseBoards
{
  /*!  \class BaseBoard
   *   \brief Abstract Basisklasse für das BoardSpecificInterface
   *
   *   Diese Klasse bietet eine Interface für die Entwicklung applikationsspezifischer Interfaces.
   *   Jede Hardwareplatform muss von dieser Klasse Ableiten um funktional zu sein.
   *
   *   Um eine Hardwarebaseboard hinzuzufügen muss man dieses von dieser Klasse erben und implementieren dazu Kommt das Singeltonpattern als zusätzliches Interface.
   *   Somit kann überprüft werden ob das BaseBoard schon im Speicher ist oder nicht um keinen doppelten Code im Speicher zu haben.
   *   Instanziiert wird von der PeldeTix.Systemadapter Klasse.
   *   Bisher von Peldetix definierte Boards sind zwischen 30060 Und 30100.
   */


    abstract public class BaseBoard
    {
        public enum eDIOBacklight : int
        {
            Dark,
            Dusk,
            Dawn,
            Bright,

            // Namen der Board-Klassen für dieselben Stufen
            Off = Dark,
            OFF = Dark,
            ON = Bright,
            Full = Bright
        }
        public string PathAppExe
        {
            get;
            private set;
        }

        public BaseBoard()
        {
            // CodeBase gives the path of the executing assembly, so this is the folder the library
            // was loaded from, always with a trailing backslash.
            string codeBase = System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase;
            // Desktop frameworks give a file URI (file:///...), CE a plain path.
            Uri uri;
            if (Uri.TryCreate(codeBase, UriKind.Absolute, out uri) && uri.IsFile)
                codeBase = uri.LocalPath;
            PathAppExe = System.IO.Path.GetDirectoryName(codeBase) + @"\";
        }

        public virtual string PathFirmware
        {
            get { return PathAppExe; }
        }


        #region Defines for Settings

        /// <summary>
        /// These names are also the names of embedded resources; SetUSBPrinter, for example, writes
        /// usbprn.dll from the resource with that name.
        /// </summary>
        public string[] GetResourceFileList = {
                                             "sc2410usbfn.dll", 
                                             "serialusbfn2.dll",
                                             "usbprn.dll",
                                             "Wallpaper.bmp"
                                         };
        #endregion

        #region VirtualMethods

        public virtual void InitializeDisplay()
        {
        }


        public virtual System.Drawing.Color SetNewColor(System.Drawing.Color valColor)
        {
            return valColor;
        }

        public virtual void ShutDown()
        {
        }

        #endregion


        #region Abstract Methods

        /*!
            \brief Überprüft die Boardversion und führt board spezifische Einstellungen durch. Muss aufgerufen werden zum boardstart
            \pre Muss vor CEMesser aufgerufen werden !!!.
            \return Nichts
        */
        abstract public void CheckBoardVersion();

        /*!
            \brief Überprüft die Systemeinstellungen und führt Anpassungen durch. Muss aufgerufen werden zum boardstart
            \return Nichts
        */
        abstract public void DoSystemCheck(bool AutoInstall, Config Config);
        abstract public bool IsActualBoard { get;}
        abstract protected void UpdateRentTime();
        abstract public void SetRegistry4ActiveSync(bool ActiveSync, string ProductName, int ComPortUSB, int ProductId);
        #region Wallpaper

        abstract protected string WallPaperPath { get; }
        abstract protected string WallPaperResourceName { get; }
        
        abstract protected string[] WallPaperRemove { get;  }

        #endregion

        /*!
            \brief Installiert einen neuen ActiveSync Treiber für Das Platformbaseboard.
            \return Nichts
        */
        abstract public void InstallNewUSBDriver(ref bool bMissingConfig,UsbFn usbfn);
        /*!
          \brief Speichert die Registryeinstellung permanent in die Registry.
          \return Nichts
        */
        abstract public void SaveRegistry();
        /*!
           \brief Setzt die Hintergrundbeleuchtung auf die angegebene Stufe.
           \return Nichts
           \param Mode Helligkeitsstufe der HG.
        */
        abstract public void SetBacklight( eDIOBacklight Mode);
       
        /*!
         \brief Setzt die Hintergrundbeleuchtung auf hell oder nicht.
         \return Nichts
         \param On setzt die HG hell wenn gleich True.
          */
        abstract public void SetBacklight(bool On);



        #region CR7
        /*!
            \brief Schaltet die externe Barcodeschnittstelle Ein oder Aus
            \return Nichts
            \param On schaltet die Barcodeschnittstelle ein wenn gleich True.
        */
        abstract public void SetInterface(bool On);
        /*!
            \brief Schaltet das Relais 1 am DIO1 Ein oder Aus
            \return Nichts
            \param On schaltet das Relais 1 ein wenn gleich True.
        */
        abstract public void SetRelais1(bool On);
        /*!
            \brief Schaltet das Relais 2 am DIO1 Ein oder Aus
            \return Nichts
            \param On schaltet das Relais 2 ein wenn gleich True.
        */
        abstract public void SetRelais2(bool On);

        /*!
           \brief Schaltet die Status LED am Mainboard Ein oder Aus
           \return Nichts
           \param On schaltet die Status LED am Mainboard ein wenn gleich True.
       */
        abstract public void SetBaseBoardLed(bool On);

        /*!
          \brief Setzt den CS für das ADS1240 Chip. Wenn Active True ist wird der Chip selektiert.
          \return Nichts
          \param Active selektiert den ADS1240 wenn gleich True.
          
      */
        abstract public void SetADS1240CS(bool Active);


        #endregion CR7


        abstract public KernelInfo GetKernelInfo { get;}
        abstract public BaseBoardInfo GetBaseBoardInfo { get;}
       
        #endregion

        #region Ports

        abstract public bool TestPorts();

        abstract public int ComPortDevice
        {
            get;
        }

        abstract public int ComPortPC
        {
            get;
        }

        abstract public int ComPortPrinter
        {
            get;
        }

        /// <summary>
        /// Liefert den USB Com Port (sollte primär verwendet werden)
        /// </summary>
        abstract public int ComPortUSBSerial
        {
            get;
        }

        /// <summary>
        /// Liefert den USB ClassKey des Com Port (evtl bei ShellExecuteEx.Run mit /e den richtigen ActiveSync-Mainpoint setzen!)
        /// </summary>
        abstract public string USBSerialClassKey
        {
            get;
        }

        #endregion

        #region Events

        abstract public void DoAppSysCheck(ref bool bMissingConfig);

        #endregion

        #region Boardspecific Systemcheck Methods

        /// <summary>
        /// Setzt den Defaultwallpaper.
        /// </summary>
        /// <param name="bMissingConfig">Wenn True gefehlt wurde.</param>
        /// <returns></returns>
        public void SetWallPaper(ref bool bMissingConfig)
        {
            //Wallpaper
            int hKey = Registry.OpenKey(Registry.RootKey.HKEY_CURRENT_USER, "\\ControlPanel\\Desktop");
            string wallpaper=Registry.QueryValueString(hKey, "wallpaper");
            if (FileSystem.FileExists(WallPaperPath))
            {
                // Changing the registry value is followed by a suspend, presumably so the shell
                // picks it up; other bitmaps are deleted only after that, and only when the value
                // actually changed.
                if (wallpaper != WallPaperPath)
                {
                    // bMissingConfig is never set in this method, so a wallpaper change does not
                    // count as a missing setting.
                    Registry.SetValue(hKey, "wallpaper", WallPaperPath);
                    WinCE.Suspend();
                    //delete other bmp's
                    foreach (string file in WallPaperRemove)
                        FileSystem.FileDelete(file);
                }


            }else
            {
                try 
                {
                    // The registry first points at the stock bitmap, and then the board's bitmap
                    // is written out; the next check then finds the file and switches the value to
                    // it.
                    Registry.SetValue(hKey, "wallpaper", @"\WINDOWS\WINDOWSCE.BMP");
                    ResourceManager.SaveResourceAsFile(WallPaperResourceName, WallPaperPath);
                }

                catch (Exception e)
                {
                    //Fehler beim löschen von Windows.bmp
                    string Error = e.Message;
                    MessageBox1.Show(LibCERes.SystemCheck_WallpaperDeleteError, LibCERes.SystemCheck_WallpaperDeleteErrorTitle);
                }
            }

            Registry.CloseKey(ref hKey);
         
        }
        /// <summary>
        /// Setzt das Locale-Setting auf Englisch (USA).
        /// </summary>
        /// <param name="bMissingConfig">Wenn True gefehlt wurde.</param>
        /// <returns></returns>
        public void SetLocation(ref bool bMissingConfig)
        {
            // 1033 is the LCID for English (United States).
            const int LCID_EN_US = 1033;

			if (WinCE.GetLCID()!=LCID_EN_US) 
			{
				bMissingConfig=true;
				WinCE.SetLCID(LCID_EN_US);
			}
        }
        /// <summary>
        /// Setzt den TimeZone-Setting auf GMT Standard Time.
        /// </summary>
        /// <param name="bMissingConfig">Wenn True gefehlt wurde.</param>
        /// <returns></returns>
        public void SetTimeZone(ref bool bMissingConfig)
        {
            // The zone is compared by its standard name only, so any zone with another
            // StandardName is replaced.
            if (WinCE.GetTZI().StandardName != "GMT Standard Time")
            {
                bMissingConfig = true;
                WinCE.SetTZI("GMT Standard Time");
            }
        }

        /// <summary>
        /// Disabled den Explorer anhand der Übergebenen Variabeln.
        /// </summary>
        /// <param name="RegValue">Zu bearbeitender Registeintrag.</param>
        /// <param name="Val">Wert zm schreiben.</param>
        /// <param name="bMissingConfig">Wenn True gefehlt wurde.</param>
        /// <returns></returns>
        public void DisableExplorer(string RegValue, int Val, ref bool bMissingConfig)
        {
            int hKey = Registry.OpenKey(Registry.RootKey.HKEY_LOCAL_MACHINE, "\\Explorer");
            int iVal;
            iVal = Registry.QueryValueInteger(hKey, RegValue); 
            // A value that is missing or unreadable is treated as different from Val, as far as
            // QueryValueInteger returns something other than Val for it; the flag is then set even
            // when the write fails.
            if (iVal != Val)
            {
                bMissingConfig=true;
                if (!Registry.SetValue(hKey,RegValue,Val))
                {
                    MessageBox1.Show(string.Format(LibCERes.SystemCheck_ExplorerSetError, RegValue), LibCERes.SystemCheck_ExplorerSetErrorTitle);
                }
            }

            Registry.CloseKey(ref hKey);

        }

        /// <summary>
        /// Aktiviert das automatische Verbinden von ActiveSync.
        /// </summary>
        /// <param name="enable">True to enable</param>
        /// <param name="bMissingConfig">Wenn True gefehlt wurde.</param>
        /// <returns></returns>
        [Obsolete("Wird in WR nicht mehr verwendet", true)]
        protected void SetActiveSync(bool enable, ref bool bMissingConfig)
        {
            if (enable)
            {
               int hKey = Registry.OpenKey(Registry.RootKey.HKEY_CURRENT_USER, "\\ControlPanel\\Comm");
                int iVal;
                iVal = Registry.QueryValueInteger(hKey, "AutoCnct"); 
	            if (iVal!=1)
	            {
		            bMissingConfig=true;
		            if (!Registry.SetValue(hKey,"AutoCnct",1))
		            {
			            MessageBox1.Show(string.Format(LibCERes.SystemCheck_ActiveSyncSetError, 1), LibCERes.SystemCheck_ActiveSyncSetErrorTitle);
		            }
	            }
                Registry.CloseKey(ref hKey);
            }
        }

        /// <summary>
        /// Setzt die Desktopsymbole.
        /// </summary>
        /// <param name="bMissingConfig">Wenn True gefehlt wurde.</param>
        /// <returns></returns>
        public void SetDesktopSymbols(ref bool bMissingConfig )
        {
	        int hKey=Registry.OpenKey(Registry.RootKey.HKEY_LOCAL_MACHINE,"\\Explorer\\Desktop");
	        string recordVal;
	        recordVal=Registry.QueryValueString(hKey,"{000214A0-0000-0000-C000-000000000046}");
            // Each of the two desktop values is deleted only if it holds a non-empty string; an
            // empty or absent value is left alone and does not count as missing.
            if (recordVal!=null && recordVal.Length >0)
            {
		        bMissingConfig=true;
		        if (!Registry.DeleteValue(hKey,"{000214A0-0000-0000-C000-000000000046}"))
		        {
			        MessageBox1.Show(string.Format(LibCERes.SystemCheck_RegistryKeyExplorerDesktopSetError,"{000214A0-0000-0000-C000-000000000046}"), LibCERes.SystemCheck_RegistryKeyExplorerDesktopSetErrorTitle);
		        }
	        }

	        recordVal=Registry.QueryValueString(hKey, "{000214A1-0000-0000-C000-000000000046}");
	        if (recordVal!=null && recordVal.Length>0)
            {
		        bMissingConfig=true;
                if (!Registry.DeleteValue(hKey, "{000214A1-0000-0000-C000-000000000046}"))
		        {
			        MessageBox1.Show(string.Format(LibCERes.SystemCheck_RegistryKeyExplorerDesktopSetError, "{000214A1-0000-0000-C000-000000000046}"), LibCERes.SystemCheck_RegistryKeyExplorerDesktopSetErrorTitle);
		        }
	        }
            Registry.CloseKey(ref hKey);
        }

        /// <summary>
        /// Setzt den Taskbar Setting auf Hide.
        /// </summary>
        /// <param name="bMissingConfig">Wenn True gefehlt wurde.</param>
        /// <returns></returns>
        public void SetAutoHide(ref bool bMissingConfig)
        {
            int hKey = Registry.OpenKey(Registry.RootKey.HKEY_LOCAL_MACHINE, "\\Software\\Microsoft\\Shell\\AutoHide");
            Registry.KeyDisposition disp;
	        // A handle of 0 means the key could not be opened, so the key is created before it is
	        // read; the default (unnamed) value must be the string "1".
	        if (hKey==0)
	        {
                disp = Registry.KeyDisposition.REG_CREATED_NEW_KEY;
                hKey = Registry.CreateKey(Registry.RootKey.HKEY_LOCAL_MACHINE, "\\Software\\Microsoft\\Shell\\AutoHide", string.Empty, ref disp);
	        }

            string recordVal;
            recordVal = Registry.QueryValueString(hKey, string.Empty);
            // The null and length checks are redundant with the comparison to "1", but they also
            // cover a null value.
            if (recordVal == null || recordVal.Length == 0 || recordVal != "1")
            {
                bMissingConfig = true;
                if (!Registry.SetValue(hKey, string.Empty, "1"))
                {
                    MessageBox1.Show(LibCERes.SystemCheck_TaskbarSetError, LibCERes.SystemCheck_TaskbarSetErrorTitle);
                } 
            }
            Registry.CloseKey(ref hKey);
            
        }

        /// <summary>
        /// Setzt den USB Drucker.
        /// </summary>
        /// <param name="dstPathD">Systempfad</param>
        /// <param name="bMissingConfig">Wenn True gefehlt wurde.</param>
        /// <returns></returns>
        public void SetUSBPrinter(string dstPathD, ref bool bMissingConfig)
        {
            string wPackagePath = System.IO.Path.Combine(dstPathD,"usbprn.dll");

            int hKey = Registry.OpenKey(Registry.RootKey.HKEY_LOCAL_MACHINE, "\\Drivers\\USB\\ClientDrivers\\Printer_Class");
            string recordVal = Registry.QueryValueString(hKey, "Dll");

	        //usbprn.dll schreiben
	        if (!System.IO.File.Exists(wPackagePath))
	        {
		        if (!ResourceManager.SaveResourceAsFile("usbprn.dll",wPackagePath))
		        {
			        MessageBox1.Show(LibCERes.SystemCheck_USBPRNCreateError, LibCERes.SystemCheck_USBPRNCreateErrorTitle);
		        }
		        bMissingConfig=true; 
            }

	        //*** ClientDrivers\USB\Printer_Class:
	        if (wPackagePath!=recordVal)
	        {
                // The key is created only when the Dll value differs from the expected path, so a
                // missing key with a matching path can't occur; 0 from OpenKey means it is absent.
                if (hKey == 0)
                {
                    Registry.KeyDisposition disp = Registry.KeyDisposition.REG_CREATED_NEW_KEY;
                    hKey = Registry.CreateKey(Registry.RootKey.HKEY_LOCAL_MACHINE, "\\Drivers\\USB\\ClientDrivers\\Printer_Class", string.Empty, ref disp);
                }
                // All timeout and prefix values are rewritten only when the Dll path differs, so a
                // changed timeout with a correct path is not corrected.
                Registry.SetValue(hKey, "WriteTimeoutConstant", 1000);
                Registry.SetValue(hKey, "WriteTimeoutMultiplier", 50);
                Registry.SetValue(hKey, "ReadTimeoutConstant", 100);
                Registry.SetValue(hKey, "ReadTimeoutMultiplier", 10);
                Registry.SetValue(hKey, "SoftResetTimeout", 2000);
                Registry.SetValue(hKey, "DeviceIdTimeout", 2000);
                Registry.SetValue(hKey, "PortStatusTimeout", 2000);
                Registry.SetValue(hKey, "Prefix", "LPT");
                Registry.SetValue(hKey, "Dll", wPackagePath);
                bMissingConfig = true;
            }

	        //*** LoadClients\Default\Default\7:
            hKey = Registry.OpenKey(Registry.RootKey.HKEY_LOCAL_MACHINE, "\\Drivers\\USB\\LoadClients\\Default\\Default\\7\\Printer_Class");
            // The value name is queried in upper case under LoadClients, unlike the mixed-case
            // "Dll" under ClientDrivers.
            recordVal = Registry.QueryValueString(hKey, "Dll".ToUpper());
	        if (wPackagePath!=recordVal)
	        {
                if (hKey == 0)
                {
                    Registry.KeyDisposition disp = Registry.KeyDisposition.REG_CREATED_NEW_KEY;
                    hKey = Registry.CreateKey(Registry.RootKey.HKEY_LOCAL_MACHINE, "\\Drivers\\USB\\LoadClients\\Default\\Default\\7\\Printer_Class", string.Empty, ref disp);
                }
                Registry.SetValue(hKey, "Dll".ToUpper(), wPackagePath);
                bMissingConfig=true; 
            }

	        //*** LoadClients\Default\Default\7_1:
            hKey = Registry.OpenKey(Registry.RootKey.HKEY_LOCAL_MACHINE, "\\Drivers\\USB\\LoadClients\\Default\\Default\\7_1\\Printer_Class");
	        recordVal=Registry.QueryValueString(hKey,"Dll".ToUpper());
	        if (wPackagePath!=recordVal)
	        {
                if (hKey == 0)
                {
                    Registry.KeyDisposition disp = Registry.KeyDisposition.REG_CREATED_NEW_KEY;
                    hKey = Registry.CreateKey(Registry.RootKey.HKEY_LOCAL_MACHINE, "\\Drivers\\USB\\LoadClients\\Default\\Default\\7_1\\Printer_Class", string.Empty, ref disp);
                }
                Registry.SetValue(hKey, "Dll".ToUpper(), wPackagePath);
                bMissingConfig=true; 
            }

            //Mehrere Drucker löschen:
            if (PrinterUSB.GetAllPrinters().Count > 1)
            {
                PrinterUSB.DeleteAllPrinters();
                WinCE.Suspend();
            }

        }

        /// <summary>
        /// Kalibriert den Touch Screen.
        /// </summary>
        /// <param name="bMissingConfig">Wenn True gefehlt wurde.</param>
        /// <returns></returns>
        public void SetTouchScreenCalib(ref bool bMissingConfig)
        {                
	        //Touchscreen kalibrieren ?
            int hKey = Registry.OpenKey(Registry.RootKey.HKEY_LOCAL_MACHINE, "\\HARDWARE\\DEVICEMAP\\TOUCH");
            string recordValStr;
            recordValStr = Registry.QueryValueString(hKey, "CalibrationData");
            // Calibration runs only when the stored data is exactly an empty string; a null result
            // from a missing key or value does not trigger it.
            if (recordValStr == string.Empty)
            {
                if (WinCE.CalibrateTouchscreen())
                {
                    bMissingConfig = true;
                }
                else
                {
                    MessageBox1.Show(LibCERes.Debug_CalibrateTouchscreenFailedText, LibCERes.Debug_CalibrateTouchscreenFailedTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
            }
        }

        #endregion

        /// <summary>
        /// Prüft ob die im Config aufgeführten Ressource vorhanden sind. Pfade sind Fix und müssen deshalb angepasst werden.
        /// </summary>
        /// <param name="Res">RessourceFile zum überprüfen.</param>
        /// <returns></returns>
        public void CheckResources(string[] Res)
        {
            // A null array is ignored; the results of the existence checks are not used.
            if (Res != null)
            {
                foreach (string s in Res)
                {
                    ResourceManager.ResourceFileExists(s);
                }

            }
        }


        

        /// <summary>
        /// Returns at once; the reboot runs on a new thread after delay milliseconds, using the
        /// board's Reboot(bool).
        /// </summary>
        public void Reboot(bool cold, int delay)
        {
            new System.Threading.Thread(delegate()
            {
                System.Threading.Thread.Sleep(delay);
                Reboot(cold);
            }).Start();
        }
        public virtual void UpdateSplashScreen(string File)
        {
        }
        /// <summary>
        /// Boards that are not CF 2.0 platforms must override this, because the base always returns
        /// true.
        /// </summary>
        public virtual bool IsCF20Platform()
        {
            return true;
        }
        public virtual void GetImageInfo(StringBuilder sb)
        {
        }

        abstract public void Reboot(bool cold);

    }

}
