/*
 * Supplies a base board with no hardware. The output setters only store the requested state in
 * properties with private setters, so the last request stays readable. Each port number is -1, and
 * the registry, driver, check and reboot members do nothing. The drive paths are folders under
 * PathFirmware. Kernel data comes from the shared Colibri detection. A concrete subclass still has
 * to provide CreateFirmwareShortcut.
 */
using System;
using System.IO;
using Peldetix.Library.CE.Settings;

namespace Peldetix.Library.CE.BaseBoards
{
    /// <summary>
    /// Baseboard ohne Hardware: wird verwendet, wenn kein bekanntes Board erkannt wurde.
    /// Ein- und Ausgänge haben keine Wirkung (Relais- und Backlight-Zustand werden nur gehalten),
    /// die Systemprüfung ändert nichts. Die Laufwerke des Geräts liegen als Ordner
    /// "FlashDisk", "SD Card" und "USB HD" neben der Anwendung.
    /// </summary>
    public abstract class NullBoard : BaseBoard
    {
        protected NullBoard()
        {
        }

        protected abstract void CreateFirmwareShortcut();

        #region Zustand der Ausgänge
        /// <summary>
        /// These hold the last value passed to the matching setter; they start as false, or as the
        /// default enum value for Backlight.
        /// </summary>
        public bool Relais1 { get; private set; }
        public bool Relais2 { get; private set; }
        public bool BaseBoardLed { get; private set; }
        public bool Interface { get; private set; }
        public eDIOBacklight Backlight { get; private set; }
        #endregion

        /// <summary>
        /// Constant false: this board never reports itself as isT20iMX6.
        /// </summary>
        public bool isT20iMX6
        {
            get { return false; }
        }

        #region Ordner
        public string PathDisk
        {
            // Built by plain concatenation, so PathFirmware must end with a separator; for
            // example, "\Program\" gives "\Program\FlashDisk\".
            get { return PathFirmware + @"FlashDisk\"; }
        }

        public string PathSDCard
        {
            get { return PathFirmware + @"SD Card\"; }
        }

        public string PathUSBKey
        {
            get { return PathFirmware + @"USB HD\"; }
        }

        public string PathUSBExportReport
        {
            // Path.Combine adds the separator itself, so the result is "...\USB
            // HD\Peldetix\Reports" with no trailing backslash, unlike the drive folders above.
            get { return Path.Combine(PathUSBKey, @"Peldetix\Reports"); }
        }

        /// <summary>
        /// Ordner der Firmware-Updates (wie auf den Geräten PathDisk\UPDATE\).
        /// </summary>
        public virtual string PathUpdate
        {
            // Virtual so that a derived board can move it; by default it is UPDATE under PathDisk,
            // with a trailing backslash.
            get { return PathDisk + @"UPDATE\"; }
        }

        public string PathUSBExportCSV
        {
            get { return Path.Combine(PathUSBKey, @"Peldetix\Export"); }
        }
        #endregion

        /// <summary>
        /// Always true, so any check of IsActualBoard accepts this board.
        /// </summary>
        public override bool IsActualBoard
        {
            get { return true; }
        }

        public override void CheckBoardVersion()
        {
        }

        /// <summary>
        /// Both parameters are ignored, and the missing-config flag is a local that is thrown away,
        /// so nothing is installed or reported.
        /// </summary>
        public override void DoSystemCheck(bool AutoInstall, Config Config)
        {
            bool bMissingConfig = false;
            DoAppSysCheck(ref bMissingConfig);
        }

        public override void DoAppSysCheck(ref bool bMissingConfig)
        {
        }

        protected override void UpdateRentTime()
        {
        }

        public override void SetRegistry4ActiveSync(bool ActiveSync, string ProductName, int ComPortUSB, int ProductId)
        {
        }

        public override void InstallNewUSBDriver(ref bool bMissingConfig, UsbFn usbfn)
        {
        }

        public override void SaveRegistry()
        {
        }

        public void UpdateLaunchList(ref bool bMissingConfig)
        {
        }

        public void SetAutoHide(ref bool bMissingConfig)
        {
        }

        public override void SetBacklight(eDIOBacklight Mode)
        {
            Backlight = Mode;
        }

        public override void SetBacklight(bool On)
        {
            // true becomes Bright and false becomes Dark; other modes are reachable only through
            // the overload that takes a mode.
            Backlight = On ? eDIOBacklight.Bright : eDIOBacklight.Dark;
        }

        public override void SetInterface(bool On)
        {
            Interface = On;
        }

        public override void SetRelais1(bool On)
        {
            Relais1 = On;
        }

        public override void SetRelais2(bool On)
        {
            Relais2 = On;
        }

        public override void SetBaseBoardLed(bool On)
        {
            BaseBoardLed = On;
        }

        public override void SetADS1240CS(bool Active)
        {
        }

        public override KernelInfo GetKernelInfo
        {
            // Delegates to Colibri's cached detection; on a machine without a module this gives
            // Family Unknown and Version "0.0".
            get { return Colibri.GetKernelInfo; }
        }

        public override BaseBoardInfo GetBaseBoardInfo
        {
            // Returns a new object on every read, with version 0.0 and the default RAN, so changes
            // to the returned object are lost.
            get { return new BaseBoardInfo(); }
        }

        public override bool TestPorts()
        {
            // Always reports that the port test did not pass, since there are no ports to test.
            return false;
        }

        #region Ports: keine Schnittstellen
        public override int ComPortDevice
        {
            // -1 is returned for each port in this region because the board has no serial
            // interfaces.
            get { return -1; }
        }

        public override int ComPortPC
        {
            get { return -1; }
        }

        public override int ComPortPrinter
        {
            get { return -1; }
        }

        public override int ComPortUSBSerial
        {
            get { return -1; }
        }

        public override string USBSerialClassKey
        {
            get { return string.Empty; }
        }
        #endregion

        /// <summary>
        /// Only the one-argument Reboot is overridden here; the overload with a delay keeps the
        /// base implementation.
        /// </summary>
        public override void Reboot(bool cold)
        {
        }
    }
}
