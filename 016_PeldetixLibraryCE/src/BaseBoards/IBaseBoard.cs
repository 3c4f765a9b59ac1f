/*
 * Declares the contract for a base board: storage paths, COM port numbers, output switches, system
 * and registry setup, kernel and board information, and reboot. It also provides a static slot
 * that holds the board in use. ActualBaseBoard.ActBaseBoard is null until something assigns it, so
 * callers that reach the hardware through it need that assignment first.
 */
using System;
using System.Text;
using Peldetix.Library.CE.Settings;

namespace Peldetix.Library.CE.BaseBoards
{
    /// <summary>
    /// Gemeinsame Schnittstelle aller Baseboards (BaseBoard und seine Ableitungen); die Firmwares
    /// erweitern sie zu ihrem IBoard. ActualBaseBoard.ActBaseBoard hält das laufende Board.
    /// </summary>
    public interface IBaseBoard
    {
        /// <summary>
        /// The paths are returned as strings; NullBoard builds the folder paths by appending to
        /// PathFirmware and builds the export paths with Path.Combine.
        /// </summary>
        string PathAppExe { get; }
        string PathFirmware { get; }
        string PathConfig { get; }
        string PathDisk { get; }
        string PathSDCard { get; }
        string PathUSBKey { get; }
        string PathUSBExportReport { get; }
        string PathUSBExportCSV { get; }
        string PathUpdate { get; }
        bool isT20iMX6 { get; }

        void InitializeDisplay();
        System.Drawing.Color SetNewColor(System.Drawing.Color valColor);
        void ShutDown();
        void CheckBoardVersion();
        /// <summary>
        /// The setup members below pass a ref flag named bMissingConfig; NullBoard's DoSystemCheck
        /// starts it as false and passes it to DoAppSysCheck.
        /// </summary>
        void DoSystemCheck(bool AutoInstall, Config Config);
        bool IsActualBoard { get; }
        void SetRegistry4ActiveSync(bool ActiveSync, string ProductName, int ComPortUSB, int ProductId);
        void InstallNewUSBDriver(ref bool bMissingConfig, UsbFn usbfn);
        void SaveRegistry();
        /// <summary>
        /// Two overloads: one takes a backlight mode, the other is on/off. NullBoard maps true to
        /// Bright and false to Dark.
        /// </summary>
        void SetBacklight(BaseBoard.eDIOBacklight Mode);
        void SetBacklight(bool On);
        void SetInterface(bool On);
        void SetRelais1(bool On);
        void SetRelais2(bool On);
        void SetBaseBoardLed(bool On);
        void SetADS1240CS(bool Active);
        KernelInfo GetKernelInfo { get; }
        BaseBoardInfo GetBaseBoardInfo { get; }
        bool TestPorts();
        /// <summary>
        /// Port numbers are ints; NullBoard returns -1 for every port because it has none.
        /// </summary>
        int ComPortDevice { get; }
        int ComPortPC { get; }
        int ComPortPrinter { get; }
        int ComPortUSBSerial { get; }
        string USBSerialClassKey { get; }
        void DoAppSysCheck(ref bool bMissingConfig);
        void SetWallPaper(ref bool bMissingConfig);
        void SetLocation(ref bool bMissingConfig);
        void SetTimeZone(ref bool bMissingConfig);
        void DisableExplorer(string RegValue, int Val, ref bool bMissingConfig);
        void SetDesktopSymbols(ref bool bMissingConfig);
        void SetAutoHide(ref bool bMissingConfig);
        void SetUSBPrinter(string dstPathD, ref bool bMissingConfig);
        void SetTouchScreenCalib(ref bool bMissingConfig);
        void UpdateLaunchList(ref bool bMissingConfig);
        void CheckResources(string[] Res);
        void Reboot(bool cold, int delay);
        void Reboot(bool cold);
        void UpdateSplashScreen(string File);
        bool IsCF20Platform();
        void GetImageInfo(StringBuilder sb);
    }

    /// <summary>
    /// Das laufende Board; von der Board-Erkennung der Firmware gesetzt.
    /// </summary>
    public static class ActualBaseBoard
    {
        /// <summary>
        /// A plain static auto-property with no locking; it stays null until assigned.
        /// </summary>
        public static IBaseBoard ActBaseBoard { get; set; }
    }
}
