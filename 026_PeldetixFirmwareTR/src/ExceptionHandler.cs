/*
 * Shows exception text in a modal StringViewer. The viewer gets the device serial number, an
 * exception folder under the board's USB key path, and the universal printer's PrintDiagnostics.
 */
using System;
using Peldetix.Library.CE.Forms;
using Peldetix.Firmware.BaseBoards;
using Peldetix.Firmware.Drivers.Prt;

namespace Peldetix.Firmware.TR
{
    public static class ExceptionHandler
    {
        private static readonly string SaveDirRoot = ActualBoard.GetBoard.PathUSBKey;
        private static readonly string SaveDir = SaveDirRoot + @"PELDETIX\EXCEPTIONS\";

        internal static void ShowException(string ExceptionTitle, string StackTrace)
        {
            StringViewer sv = new StringViewer(ExceptionTitle, StackTrace, StringSaver.FileNameExcept, GetSerialNumber(), SaveDir
                , UniversalPrinter.GetInstance.PrintDiagnostics
                );
            sv.ShowDialog();
        }
        internal static void ShowException(string ExceptionTitle, Exception e)
        {
            // The message and stack trace are joined with no separator between them.
            StringViewer sv = new StringViewer(ExceptionTitle, e.Message + e.StackTrace, StringSaver.FileNameExcept, GetSerialNumber(), SaveDir
                , UniversalPrinter.GetInstance.PrintDiagnostics
                );
            sv.ShowDialog();
        }
        /// <summary>
        /// Returns an empty string when Config is null or reading it throws, so reporting an
        /// exception does not itself fail on missing configuration.
        /// </summary>
        private static string GetSerialNumber()
        {
            string SerialNumber = "";
            try
            {
                if (Config.GetInstance != null)
                    SerialNumber = Config.GetInstance.SerialNumber;
            }
            catch { }
            return SerialNumber;
        }
    }
}
