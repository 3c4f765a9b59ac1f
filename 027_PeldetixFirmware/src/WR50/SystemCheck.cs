/*
 * Brings a WR50 device's system settings to a fixed state at startup, then tidies up files that
 * earlier installs left behind. One method walks through locale, time zone, registry entries for
 * startup, wallpaper, digital I/O, Explorer, ActiveSync, taskbar and the USB printer driver, plus
 * touchscreen calibration. Each check compares the current value with the required one, writes it
 * only when it differs, and records that in a single ConfigChanged flag. When the flag is set and
 * this is not an automatic install, the device is suspended, the user is told and a reboot is
 * requested. After that come CAB cleanup, a free-space warning and the desktop shortcut.
 */
using System;
using Peldetix.Library.CE;
using System.IO;
using System.Reflection;
using System.Threading;

namespace Peldetix.Firmware.WR50
{
    /// <summary>
    /// Stateless static class; every setting it enforces is read from and written to the registry
    /// or the file system on each call.
    /// </summary>
    public static class SystemCheck
    {
        #region Public Static Methods

        /// <summary>
        /// Runs the interactive variant, so touchscreen calibration and the reboot on changes are
        /// both allowed.
        /// </summary>
        public static void Check()
        {
            Check(false);
        }

        /// <summary>
        /// AutoInstall true skips touchscreen calibration and the suspend-and-reboot step, but all
        /// registry and file corrections are still written. A failed write shows a message box and
        /// the remaining checks still run.
        /// </summary>
        public static void Check(bool AutoInstall)
        {
            // Set by every check that had to correct something; it decides the reboot near the end
            // and gates the DataInit check further down.
            bool ConfigChanged = false;

            // The driver instance is kept because its base-board version is read later for the
            // DataInit value.
            Peldetix.Firmware.WR50.Drivers.DigitalIO DigitalIODriver = Peldetix.Firmware.WR50.Drivers.DigitalIO.GetInstance();
            DigitalIODriver.SetInterfaceOn();

            Peldetix.Library.CE.WinCE.SetSystemMemoryKB(1800);

            RentTime RT = RentTime.GetInstance();
            RT.UpdateRentTime();

            // Locale and time zone are rewritten only when they differ from the required LCID 1033
            // and zone name, so an already configured device does not reboot.
            if (Peldetix.Library.CE.WinCE.GetLCID() != 1033)
            {
                ConfigChanged = true;
                Peldetix.Library.CE.WinCE.SetLCID(1033);
            }
            if (Peldetix.Library.CE.WinCE.GetTZI().StandardName != "GMT Standard Time")
            {
                ConfigChanged = true;
                Peldetix.Library.CE.WinCE.SetTZI("GMT Standard Time");
            }

            // The value is treated as present only when it reads as a non-empty string. Its
            // companion Depend99 is then deleted as well, and each delete that fails is reported
            // on its own.
            int hRegKey = Registry.OpenKey(Peldetix.Library.CE.Registry.RootKey.LOCAL_MACHINE, "\\Init");

            string aKey = Registry.QueryValueString(hRegKey, "Launch99");
            if (aKey != null && 0 < aKey.Length)
            {
                ConfigChanged = true;
                if (!Registry.DeleteValue(hRegKey, "Launch99"))
                {
                    System.Windows.Forms.MessageBox.Show(string.Format(MainRes.SystemCheck_RegistryKeyDeleteError, "\\Init\\Launch99"), MainRes.SystemCheck_RegistryKeyDeleteErrorTitle);
                }
                if (!Registry.DeleteValue(hRegKey, "Depend99"))
                {
                    System.Windows.Forms.MessageBox.Show(string.Format(MainRes.SystemCheck_RegistryKeyDeleteError, "\\Init\\Depend99"), MainRes.SystemCheck_RegistryKeyDeleteErrorTitle);
                }
            }

            // The handle is closed before the variable is reused for the next key.
            Registry.CloseKey(ref hRegKey);
            hRegKey = Registry.OpenKey(Peldetix.Library.CE.Registry.RootKey.CURRENT_USER, "\\ControlPanel\\Desktop");

            string aDesktopWallpaper = Registry.QueryValueString(hRegKey, "wallpaper");

            // On a device without the Wallpaper2 file, the first run extracts it and sets
            // ConfigChanged, while the registry points at the Windows default bitmap. The next run
            // finds the file and switches the registry value to it.
            if (FileSystem.FileExists("\\FFSDISK\\WR50_FIRMWARE\\Peldetix.Wallpaper2.bmp"))
            {
                // This correction does not set ConfigChanged, so it alone never triggers the
                // reboot prompt. Suspend is called here directly instead.
                if (aDesktopWallpaper != "\\FFSDISK\\WR50_FIRMWARE\\Peldetix.Wallpaper2.bmp")
                {
                    Registry.SetValue(hRegKey, "wallpaper", "\\FFSDISK\\WR50_FIRMWARE\\Peldetix.Wallpaper2.bmp");
                    WinCE.Suspend();
                    try
                    {
                        // Older wallpaper files are removed once the new one is in use. Any
                        // exception, such as the file being missing, is swallowed so the check
                        // carries on.
                        File.Delete("\\FFSDISK\\WR50_FIRMWARE\\Peldetix.Wallpaper.bmp");
                        File.Delete("\\FFSDISK\\WR50_FIRMWARE\\Peldetix.Wallpaper1.bmp");
                    }
                    catch
                    {
                        //DO NOTHING
                    }
                }
            }
            else
            {
                try
                {
                    Registry.SetValue(hRegKey, "wallpaper", "\\WINDOWS\\WINDOWSCE.BMP");

                    // Extracts the embedded Wallpaper1.bmp resource under the Wallpaper2 name.
                    // Only a successful save marks the configuration as changed.
                    if (!Peldetix.Library.CE.Resources.ResourceManager.SaveResourceAsFile(Assembly.GetExecutingAssembly(), "Wallpaper1.bmp", "\\FFSDISK\\WR50_FIRMWARE\\Peldetix.Wallpaper2.bmp"))
                    {
                        System.Windows.Forms.MessageBox.Show(MainRes.SystemCheck_WallpaperCreateError, MainRes.SystemCheck_WallpaperCreateErrorTitle);
                    }
                    else
                    {
                        ConfigChanged = true;
                    }
                }
                catch (Exception)
                {
                    // Any exception from the registry write or the extraction ends up here, so the
                    // wallpaper steps never abort the rest of the check.
                    System.Windows.Forms.MessageBox.Show(MainRes.SystemCheck_WallpaperDeleteError, MainRes.SystemCheck_WallpaperDeleteErrorTitle);
                }
            }

            Registry.CloseKey(ref hRegKey);

            // Stays 0 unless the base board reports major version 3, and it is the value DataInit
            // must hold.
            int ResetBit = 0;
            hRegKey = Registry.OpenKey(Peldetix.Library.CE.Registry.RootKey.LOCAL_MACHINE, "\\Drivers\\BuiltIn\\DigitalIO");
            int aDigitalIOUseAsIO = Registry.QueryValueInteger(hRegKey, "UseAsIO");
            // UseAsIO and DataDir are compared against fixed constants, and only a mismatch causes
            // a write.
            if (aDigitalIOUseAsIO != 462055)
            {
                ConfigChanged = true;
                if (!Registry.SetValue(hRegKey, "UseAsIO", 462055))
                {
                    System.Windows.Forms.MessageBox.Show(string.Format(MainRes.SystemCheck_DigitalIOSetError, "UseAsIO"), MainRes.SystemCheck_DigitalIOSetErrorTitle);
                }
            }
            int aDigitalIODataDir = Registry.QueryValueInteger(hRegKey, "DataDir");
            if (aDigitalIODataDir != 231)
            {
                ConfigChanged = true;
                if (!Registry.SetValue(hRegKey, "DataDir", 231))
                {
                    System.Windows.Forms.MessageBox.Show(string.Format(MainRes.SystemCheck_DigitalIOSetError, "DataDir"), MainRes.SystemCheck_DigitalIOSetErrorTitle);
                }
            }
            // DataInit is checked only when nothing earlier in this run changed. After a boot that
            // corrected locale, wallpaper, UseAsIO or DataDir, DataInit waits for the next run.
            // Port and the later checks come after this test and so cannot hold it back.
            if (!ConfigChanged)
            {
                // Example: with board version 3.x and a stored DataInit of 0, ResetBit becomes 64,
                // the value 64 is written and ConfigChanged is set. With any other major version
                // the required value is 0.
                if (DigitalIODriver.GetBaseBoardVersion().Major == 3)
                {
                    ResetBit = 64;
                }
                int aDigitalIODataInit = Registry.QueryValueInteger(hRegKey, "DataInit");
                if (aDigitalIODataInit != ResetBit)
                {
                    ConfigChanged = true;
                    if (!Registry.SetValue(hRegKey, "DataInit", ResetBit))
                    {
                        System.Windows.Forms.MessageBox.Show(string.Format(MainRes.SystemCheck_DigitalIOSetError, "DataInit"), MainRes.SystemCheck_DigitalIOSetErrorTitle);
                    }
                }
            }
            int aDigitalIOPort = Registry.QueryValueInteger(hRegKey, "Port");
            if (aDigitalIOPort != 0)
            {
                ConfigChanged = true;
                if (!Registry.SetValue(hRegKey, "Port", 0))
                {
                    System.Windows.Forms.MessageBox.Show(string.Format(MainRes.SystemCheck_DigitalIOSetError, "Port"), MainRes.SystemCheck_DigitalIOSetErrorTitle);
                }
            }

            Registry.CloseKey(ref hRegKey);

            // ShowSys, ViewAll and ShowExt must all be 0, and each one is corrected and reported
            // on its own.
            hRegKey = Registry.OpenKey(Peldetix.Library.CE.Registry.RootKey.LOCAL_MACHINE, "\\Explorer");
            int aExplorerShowSys = Registry.QueryValueInteger(hRegKey, "ShowSys");
            if (aExplorerShowSys != 0)
            {
                ConfigChanged = true;
                if (!Registry.SetValue(hRegKey, "ShowSys", 0))
                {
                    System.Windows.Forms.MessageBox.Show(string.Format(MainRes.SystemCheck_ExplorerSetError, "ShowSys"), MainRes.SystemCheck_ExplorerSetErrorTitle);
                }
            }
            int aExplorerViewAll = Registry.QueryValueInteger(hRegKey, "ViewAll");
            if (aExplorerViewAll != 0)
            {
                ConfigChanged = true;
                if (!Registry.SetValue(hRegKey, "ViewAll", 0))
                {
                    System.Windows.Forms.MessageBox.Show(string.Format(MainRes.SystemCheck_ExplorerSetError, "ViewAll"), MainRes.SystemCheck_ExplorerSetErrorTitle);
                }
            }
            int aExplorerShowExt = Registry.QueryValueInteger(hRegKey, "ShowExt");
            if (aExplorerShowExt != 0)
            {
                ConfigChanged = true;
                if (!Registry.SetValue(hRegKey, "ShowExt", 0))
                {
                    System.Windows.Forms.MessageBox.Show(string.Format(MainRes.SystemCheck_ExplorerSetError, "ShowExt"), MainRes.SystemCheck_ExplorerSetErrorTitle);
                }
            }

            Registry.CloseKey(ref hRegKey);

            // AutoCnct is enforced only when the application config enables ActiveSync; otherwise
            // the key is left untouched.
            if (Config.GetInstance.ActiveSync)
            {
                hRegKey = Registry.OpenKey(Peldetix.Library.CE.Registry.RootKey.CURRENT_USER, "\\ControlPanel\\Comm");
                int aActiveSyncAutoCnct = Registry.QueryValueInteger(hRegKey, "AutoCnct");
                if (aActiveSyncAutoCnct != 1)
                {
                    ConfigChanged = true;
                    if (!Registry.SetValue(hRegKey, "AutoCnct", (int)1))
                    {
                        System.Windows.Forms.MessageBox.Show(string.Format(MainRes.SystemCheck_ActiveSyncSetError, 1), MainRes.SystemCheck_ActiveSyncSetErrorTitle);
                    }
                }
                Registry.CloseKey(ref hRegKey);
            }

            // The two values named by these GUIDs are deleted whenever they hold a non-empty
            // string.
            hRegKey = Registry.OpenKey(Peldetix.Library.CE.Registry.RootKey.LOCAL_MACHINE, "\\Explorer\\Desktop");
            string aExplorerDesktop_MyComputerClass = Registry.QueryValueString(hRegKey, "{000214A0-0000-0000-C000-000000000046}");
            if (aExplorerDesktop_MyComputerClass != null && 0 < aExplorerDesktop_MyComputerClass.Length)
            {
                ConfigChanged = true;
                if (!Registry.DeleteValue(hRegKey, "{000214A0-0000-0000-C000-000000000046}"))
                {
                    System.Windows.Forms.MessageBox.Show(string.Format(MainRes.SystemCheck_RegistryKeyExplorerDesktopSetError, "{000214A0-0000-0000-C000-000000000046}"), MainRes.SystemCheck_RegistryKeyExplorerDesktopSetErrorTitle);
                }
            }
            string aExplorerDesktop_AllFoldersClass = Registry.QueryValueString(hRegKey, "{000214A1-0000-0000-C000-000000000046}");
            if (aExplorerDesktop_AllFoldersClass != null && 0 < aExplorerDesktop_AllFoldersClass.Length)
            {
                ConfigChanged = true;
                if (!Registry.DeleteValue(hRegKey, "{000214A1-0000-0000-C000-000000000046}"))
                {
                    System.Windows.Forms.MessageBox.Show(string.Format(MainRes.SystemCheck_RegistryKeyExplorerDesktopSetError, "{000214A1-0000-0000-C000-000000000046}"), MainRes.SystemCheck_RegistryKeyExplorerDesktopSetErrorTitle);
                }
            }
            Registry.CloseKey(ref hRegKey);

            hRegKey = Registry.OpenKey(Peldetix.Library.CE.Registry.RootKey.LOCAL_MACHINE, "\\Software\\Microsoft\\Shell\\AutoHide");
            // A zero handle means the open failed, so the key is created before its default value
            // is read.
            if (0 == hRegKey)
            {
                Registry.KeyDisposition aDisposition = Registry.KeyDisposition.REG_CREATED_NEW_KEY;
                hRegKey = Registry.CreateKey(Peldetix.Library.CE.Registry.RootKey.LOCAL_MACHINE, "\\Software\\Microsoft\\Shell\\AutoHide", string.Empty, ref aDisposition);
            }
            // The unnamed default value must be the string "1". A missing, empty or different
            // value is overwritten.
            string aExplorerTaskbarAutohide = Registry.QueryValueString(hRegKey, string.Empty);
            if (aExplorerTaskbarAutohide == null || aExplorerTaskbarAutohide.Length <= 0 || aExplorerTaskbarAutohide != "1")
            {
                ConfigChanged = true;
                if (!Registry.SetValue(hRegKey, string.Empty, "1"))
                {
                    System.Windows.Forms.MessageBox.Show(MainRes.SystemCheck_TaskbarSetError, MainRes.SystemCheck_TaskbarSetErrorTitle);
                }
            }
            Registry.CloseKey(ref hRegKey);

            // The current driver path is read before the DLL check so it can be compared with the
            // expected path below.
            hRegKey = Registry.OpenKey(Peldetix.Library.CE.Registry.RootKey.LOCAL_MACHINE, "\\Drivers\\USB\\ClientDrivers\\Printer_Class");
            string currentValue = Registry.QueryValueString(hRegKey, "Dll");

            // The driver DLL is extracted from the assembly's embedded resources only when the
            // file is missing, and a successful extraction alone marks a change.
            if (!File.Exists("FFSDISK\\usbprn.dll"))
            {
                if (!Peldetix.Library.CE.Resources.ResourceManager.SaveResourceAsFile(Assembly.GetExecutingAssembly(), "usbprn.dll", "FFSDISK\\usbprn.dll"))
                {
                    System.Windows.Forms.MessageBox.Show(MainRes2.SystemCheck_USBPrnCreateError, MainRes2.Status_Error);
                }
                else
                {
                    ConfigChanged = true;
                }
            }

            // The timeouts, the LPT prefix and the Dll path are written together, and only when
            // the stored Dll path differs. The key is created first if opening it returned zero.
            if ("FFSDISK\\usbprn.dll" != currentValue)
            {
                if (0 == hRegKey)
                {
                    Registry.KeyDisposition aDisposition = Registry.KeyDisposition.REG_CREATED_NEW_KEY;
                    hRegKey = Registry.CreateKey(Peldetix.Library.CE.Registry.RootKey.LOCAL_MACHINE, "\\Drivers\\USB\\ClientDrivers\\Printer_Class", string.Empty, ref aDisposition);
                }
                Registry.SetValue(hRegKey, "WriteTimeoutConstant", 1000);
                Registry.SetValue(hRegKey, "WriteTimeoutMultiplier", 50);
                Registry.SetValue(hRegKey, "ReadTimeoutConstant", 100);
                Registry.SetValue(hRegKey, "ReadTimeoutMultiplier", 10);
                Registry.SetValue(hRegKey, "SoftResetTimeout", 2000);
                Registry.SetValue(hRegKey, "DeviceIdTimeout", 2000);
                Registry.SetValue(hRegKey, "PortStatusTimeout", 2000);
                Registry.SetValue(hRegKey, "Prefix", "LPT");
                Registry.SetValue(hRegKey, "Dll", "FFSDISK\\usbprn.dll");
                ConfigChanged = true;
            }

            // The load-client key uses the upper-case value name DLL, and it is created and set
            // the same way when its path differs.
            hRegKey = Registry.OpenKey(Peldetix.Library.CE.Registry.RootKey.LOCAL_MACHINE, "\\Drivers\\USB\\LoadClients\\Default\\Default\\7_1\\Printer_Class");
            currentValue = Registry.QueryValueString(hRegKey, "Dll".ToUpper());

            if ("FFSDISK\\usbprn.dll" != currentValue)
            {
                if (0 == hRegKey)
                {
                    Registry.KeyDisposition aDisposition = Registry.KeyDisposition.REG_CREATED_NEW_KEY;
                    hRegKey = Registry.CreateKey(Peldetix.Library.CE.Registry.RootKey.LOCAL_MACHINE, "\\Drivers\\USB\\LoadClients\\Default\\Default\\7_1\\Printer_Class", string.Empty, ref aDisposition);
                }
                Registry.SetValue(hRegKey, "Dll".ToUpper(), "FFSDISK\\usbprn.dll");
                ConfigChanged = true;
            }

            // Calibration needs the user at the screen, so it is skipped during automatic
            // installs. It is started only when CalibrationData is null or empty.
            if (!AutoInstall)
            {
                hRegKey = Registry.OpenKey(Peldetix.Library.CE.Registry.RootKey.LOCAL_MACHINE, "\\HARDWARE\\DEVICEMAP\\TOUCH");
                string CalibrationData = Registry.QueryValueString(hRegKey, "CalibrationData");
                if (string.IsNullOrEmpty(CalibrationData))
                {
                    //Force Calibration of TS
                    if (WinCE.CalibrateTouchscreen())
                    {
                        // A successful calibration counts as a change, so an interactive run then
                        // reaches the reboot step.
                        ConfigChanged = true;
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(MainRes.Debug_CalibrateTouchscreenFailedText, MainRes.Debug_CalibrateTouchscreenFailedTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    }
                }
            }

            // Suspend runs before the message box, and the reboot is requested only after the user
            // dismisses it.
            if (ConfigChanged && !AutoInstall)
            {
                WinCE.Suspend();
                System.Windows.Forms.MessageBox.Show(MainRes.SystemCheck_SystemConfigurationHasChanged, MainRes.SystemCheck_SystemConfigurationHasChangedTitle);
                WinCE.Reboot();
            }

            //Clear CAB Directory
            if (Directory.Exists("\\FFSDISK\\CAB"))
            {
                // The directory is emptied first because Directory.Delete without the recursive
                // flag throws on a non-empty directory.
                FileSystem.ClearDirectory("\\FFSDISK\\CAB");
                Directory.Delete("\\FFSDISK\\CAB");

                Thread.Sleep(100); //WE FORCE THE TIME FOR ALL WRITE OPERATIONS TO FINISH
            }

            // Removes the update package left by a previous update, if one exists.
            if (File.Exists("\\ffsdisk\\wr50_update\\wr50.cab"))
            {
                File.Delete("\\ffsdisk\\wr50_update\\wr50.cab");
            }

            WinCE.MemInfo aFFSDISKMemInfo = new WinCE.MemInfo("FFSDISK");
            double aFreeMB = aFFSDISKMemInfo.lpTotalNumberOfFreeMB;
            // Warns when less than 4 MB is free on FFSDISK. For example, 3.5 MB shows the caution,
            // while exactly 4.0 MB does not.
            if (aFreeMB < 4)
            {
                Peldetix.Library.CE.Forms.MessageBox2.Show(MainRes2.Status_Caution, MainRes2.SystemCheck_NoMemory, System.Windows.Forms.MessageBoxButtons.OK);
            }

            // The assembly's CodeBase is wrapped in double quotes so a path with spaces stays a
            // single shortcut target. The shortcut is recreated on every run that gets this far.
            WinCE.CreateShortcut("\\Windows\\Desktop\\WR50.lnk", string.Format("\"{0}\"", Assembly.GetExecutingAssembly().GetName().CodeBase));
        }

        #endregion
    }
}
